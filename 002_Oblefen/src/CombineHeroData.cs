/*
 * Shows one hero group entry in the combine window. SetData fills the name, an animated SD picture
 * and six feeling labels. When both an item and a hero are given, it also fills an odds label
 * computed from the combine record, CombineWnd's current choice and one selected stat. The first
 * button records this entry as CombineWnd's chosen hero and switches that window to after-choice
 * mode; the second plays the back key.
 */
using UnityEngine;
using TELRELIN.GameData;
using System;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class CombineHeroData : GeneralWnd<CombineHeroData>
{
    public UILabel m_HeroName;
    public UISprite m_HeroBg;
    public UISprite m_Pic;
    public UISpriteAnimation m_Ani;
    public GameObject m_HeroObj;

    public GameObject m_btn1;
    public GameObject m_btn2;

    public UILabel[] m_LabelStatus;
    public UILabel m_CombineOdd;

    /// <summary>
    /// Set by SetData; the first button reads its id.
    /// </summary>
    _HEROGROUPDATA_ m_heroDBData;
	
    void Start()
    {
        UIEventListener.Get(m_btn1.gameObject).onClick += OnHeroClick;
        UIEventListener.Get(m_btn2.gameObject).onClick += OnHeroClick1;
    }

    public void SetData(_HEROGROUPDATA_ heroDBData, UInt32 itemID , UInt32 heroID)
    {
        m_heroDBData = heroDBData;

        m_CombineOdd.text = string.Empty;

        int n = 0;

        _HERODATA_ heroData = _HERODATA_.GetData(m_heroDBData.uHeroXID);
        m_HeroName.text = heroData.pName;
        // The sprite's name holds the group id so SetPicActive can look the group up from the
        // sprite alone.
        m_Pic.gameObject.name = m_heroDBData.id.ToString();

        string sSDID = m_heroDBData.uSDPicID + "w-00";
        m_Pic.LoadAndSetIconExbyCharaSDPic(sSDID, m_heroDBData.pPicPath, SetPicActive, m_Pic, true, true);

        DB_HERO_FEELING feeling;
        if (GData.PlayerParams.m_HeroFeelings.TryGetValue(m_heroDBData.id, out  feeling))
        {
            // Favorability relative to the limit, times 1000. If the limit were 1000 and
            // iFavorability were 25, the label would read 25.0%.
            double fFriendLimit = feeling.iFavorability / (double)TELRELIN.Define.Formula.s_dwFavorabilityLimit * 1000.0;

            m_LabelStatus[0].text = feeling.iNumericalA.ToString();
            m_LabelStatus[1].text = feeling.iNumericalB.ToString();
            m_LabelStatus[2].text = feeling.iNumericalC.ToString();
            m_LabelStatus[3].text = feeling.iNumericalD.ToString();
            m_LabelStatus[4].text = feeling.iNumericalE.ToString();
            m_LabelStatus[5].text = fFriendLimit.ToString("#0.0") + "%";
        }
        else
        {
            // Without a feeling entry, all six labels show zero.
            m_LabelStatus[0].text = "0";
            m_LabelStatus[1].text = "0";
            m_LabelStatus[2].text = "0";
            m_LabelStatus[3].text = "0";
            m_LabelStatus[4].text = "0";
            m_LabelStatus[5].text = "0.0%";
        }

        // The odds appear only when both IDs are nonzero; otherwise the label stays empty.
        if (itemID != 0 && heroID != 0)
        {
            _COMBINEDATA_ combineData = _COMBINEDATA_.GetData(itemID);

            DB_HERO_FEELING Feeling;
            // n stays 0 when the hero has no feeling entry, the record names NIL, or the value
            // matches no case.
            if ((GData.PlayerParams.m_HeroFeelings.TryGetValue(heroID, out Feeling))
                && (combineData.uAppointNumerical != (uint)eNumerical.NIL))
            {
                switch (combineData.uAppointNumerical)//使用指定能力值
                {
                    case (uint)eNumerical.A:
                        n = Feeling.iNumericalA;
                        break;
                    case (uint)eNumerical.B:
                        n = Feeling.iNumericalB;
                        break;
                    case (uint)eNumerical.C:
                        n = Feeling.iNumericalC;
                        break;
                    case (uint)eNumerical.D:
                        n = Feeling.iNumericalD;
                        break;
                    case (uint)eNumerical.E:
                        n = Feeling.iNumericalE;
                        break;
                    case (uint)eNumerical.Favorability:
                        n = Feeling.iFavorability;
                        break;
                    default:
                        break;
                }
            }
            // The odds also read CombineWnd's m_LimitItem and m_ChoiceHeroID, so that window must
            // exist.
            m_CombineOdd.text = _STRINGDATA_.GetString(8641) + 
                CalculationsData.GetCombineOdds(combineData, GeneralWnd<CombineWnd>.m_Self.m_LimitItem,
                GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID, n) + "%";
        }
    }

    void OnHeroClick(GameObject obj)
    {
        // Stores this group as the chosen hero, switches CombineWnd's mode and pushes a back-key
        // entry for that mode.
        GeneralWnd<CombineWnd>.m_Self.m_ChoiceHeroID = m_heroDBData.id;
        GeneralWnd<CombineWnd>.m_Self.ChangeCombinType(CombineWnd.CombineType.AFTERCHOICE);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.COMBINE_WND, BackKeys.BackBtnType.COMBINEAFTERCHOICE);

    }

    void OnHeroClick1(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(null);
    }

    /// <summary>
    /// Load callback that receives the sprite passed to the picture loader. It finds the group
    /// through the sprite's name and animates frames named "&lt;SDPicID&gt;w-" at 8 frames per
    /// second in a loop, continuing from the "w-00" frame loaded first.
    /// </summary>
    void SetPicActive(object obj)
    {
        if (obj == null)
        {
            return;
        }

        UISprite picSprite = obj as UISprite;
        UISpriteAnimation picSpriteAni = picSprite.gameObject.GetComponent<UISpriteAnimation>();
        _HEROGROUPDATA_ heroData = _HEROGROUPDATA_.GetData(Convert.ToUInt32(picSprite.gameObject.name));
        picSpriteAni.namePrefix = heroData.uSDPicID + "w-";
        picSpriteAni.framesPerSecond = 8;
        picSpriteAni.loop = true;
        NGUITools.SetActive(picSpriteAni.gameObject, true);

    }
}
