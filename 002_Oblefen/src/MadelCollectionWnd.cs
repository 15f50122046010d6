/*
 * Shows one hero's set of special names ("madels"), greys out those whose feeling conditions the
 * hero has not met, marks the one now set, and lets the player set one through a server packet.
 * Start wires the click handlers, and SetHero stores the hero and redraws every slot. A madel
 * click runs EquipMadel, which stores the chosen slot and its data and fills the tip panel. The OK
 * button then runs SetSpecialName, which reads those stored fields. CanUse and GetSpecialNameData
 * are shared by the drawing, tip and OK paths; they map a slot index to a data record and compare
 * five feeling values with five thresholds.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;

public class MadelCollectionWnd : GeneralWnd<MadelCollectionWnd>
{
    /// <summary>
    /// One sprite per slot, and its array index is the slot index passed to GetSpecialNameData.
    /// Slots 0–2 also index the parallel up-level label, background and title arrays.
    /// </summary>
    public UISprite[] m_MadelPics;
    public UILabel[] m_UpLevelMadelLabel;
    public UISprite m_HeroPic;
    /// <summary>
    /// Array position is the slot index, found by Array.IndexOf in EquipMadel, so this order must
    /// match m_MadelPics.
    /// </summary>
    public GameObject[] m_EquipMadels;
    public GameObject m_SelectHero;
    public UISprite[] m_UpLevelMadelBGs;
    public UISprite[] m_UpLevelMadelTitles;
    public HeroSelectWnd_Ver2 m_HeroSelectWnd;
    //说明相关
    public GameObject m_TipObject;
    public UILabel m_TipMadelTitle;
    /// <summary>
    /// Entries 0–2 show the HP, ATK and DEF effects, and entries 3–7 show conditions A to E.
    /// </summary>
    public UILabel[] m_TipValueLabel;
    public GameObject m_OKBtn;
    public UISprite m_OKSprite;
    public UILabel m_OKLabel;
    public GameObject m_ShadowMask;
    //纹章
    public GameObject m_SelectCrest;
    public GameObject m_SelectCrestEffect;

    /// <summary>
    /// Set by SetHero and read by EquipMadel and SetSpecialName, so those handlers rely on a hero
    /// having been set first.
    /// </summary>
    private DB_HERO_DATA m_HeroDBData;
    /// <summary>
    /// Written by EquipMadel and read by SetSpecialName when OK is pressed.
    /// </summary>
    private _SPECIALNAMEDATA_ m_SpecialNameData;
    private int m_SeleteArrayIndex;

    void Start()
    {
        UIEventListener.Get(m_SelectHero).onClick += SelectHero;
        foreach (GameObject madelObj in m_EquipMadels)
        {
            UIEventListener.Get(madelObj).onClick += EquipMadel;
        }
        UIEventListener.Get(m_ShadowMask).onClick += CloseTipObject;
        UIEventListener.Get(m_OKBtn).onClick += SetSpecialName;
        // These ids must stay in step with the ids GetSpecialNameData returns for slots 0, 1 and
        // 2.
        m_UpLevelMadelLabel[0].text = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(13u).sName;
        m_UpLevelMadelLabel[1].text = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(11u).sName;
        m_UpLevelMadelLabel[2].text = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(12u).sName;
    }

    /// <summary>
    /// Callback for the hero picker, which uses only the first hero. A null or empty list leaves
    /// both windows untouched. The picker's back-key entry, added in SelectHero, is removed before
    /// the picker is destroyed.
    /// </summary>
    void SetHero(List<DB_HERO_DATA> list)
    {
        if (list == null || list.Count == 0) return;
        if (m_HeroSelectWnd != null)
        {
            BackKeys.self.RemoveOneWnd();
            Destroy(m_HeroSelectWnd.gameObject);
        }
        SetHero(list[0]);
    }

    public void SetHero(DB_HERO_DATA heroDBData)
    {
        // Hides the markers and the tip first, so only a slot matching the hero's uSPNameXID shows
        // a marker again. If no slot matches, both markers stay hidden.
        m_SelectCrest.SetActive(false);
        m_TipObject.SetActive(false);
        m_SelectCrestEffect.SetActive(false);
        m_HeroDBData = heroDBData;
        ProtoHero protoHero = new ProtoHero(heroDBData);
        string strPic = GData.PlayerParams.GetCharaSDPicID(protoHero.uXID, protoHero.bAwakeSDSet) + "w-00";
        string strCharaPath = GData.PlayerParams.GetCharaPath(protoHero.uXID, protoHero.bAwakeSDSet);
        // SetHeroIcon receives protoHero as its object argument to offset the picture.
        m_HeroPic.LoadAndSetIconExbyCharaSDPic(strPic, strCharaPath, SetHeroIcon, protoHero, false, true);
        for (int i = 0; i < m_MadelPics.Count(); i++)
        {
            // A slot is white when CanUse passes for this hero's picid, and otherwise dimmed to
            // 0.375 on each channel.
            m_MadelPics[i].color = CanUse(i, protoHero.XmlData.uPicid) ? Color.white : new Color(0.375f, 0.375f, 0.375f);
            if (i > 2)
            {
                _SPECIALNAMEDATA_ specialNameData = GetSpecialNameData(i);
                if (specialNameData.id == m_HeroDBData.uSPNameXID)
                {
                    m_SelectCrest.SetActive(true);
                    // Slots 3 and up mark the set name by placing the crest 170 units above that
                    // slot's sprite.
                    m_SelectCrest.transform.localPosition = new Vector3(m_MadelPics[i].transform.position.x, m_MadelPics[i].transform.position.y + 170, -5f);
                }
            }
            else
            {
                _SPECIALNAMEDATA_ specialNameData = GetSpecialNameData(i);
                if (specialNameData.id == m_HeroDBData.uSPNameXID)
                {
                    // Up-level slots use an effect at a fixed position per slot instead, and swap
                    // their background and title sprites.
                    m_SelectCrestEffect.SetActive(true);
                    if (i == 0)
                    {
                        m_SelectCrestEffect.transform.localPosition = new Vector3(-210, 128, 0);
                    }
                    else if (i == 1)
                    {
                        m_SelectCrestEffect.transform.localPosition = new Vector3(8, 28, 0);
                    }
                    else if (i == 2)
                    {
                        m_SelectCrestEffect.transform.localPosition = new Vector3(230, 128, 0);
                    }
                    m_UpLevelMadelBGs[i].spriteName = "Madek_select_block";
                    m_UpLevelMadelTitles[i].spriteName = "Madek_select_Title";
                }
                else
                {
                    // Non-matching slots are reset, so a highlight from the previous hero does not
                    // linger.
                    m_UpLevelMadelBGs[i].spriteName = "Madel_Block";
                    m_UpLevelMadelTitles[i].spriteName = "Name_Block";
                }
            }
        }
    }

    void SelectHero(GameObject go)
    {
        // Opens the picker at z -300, in front of this window, with SetHero(list) as its callback.
        m_HeroSelectWnd = HeroSelectWnd_Ver2.Create(transform, new Vector3(0, 0, -300), HeroSelectWnd_Ver2.WndSize.ROWS_4, 1, HeroSelectWnd_Ver2.FilterType.MADEL_WND, SetHero);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_SORT_NEW);
    }

    /// <summary>
    /// Returns true only when all five feeling values reach their thresholds. For example, with a
    /// threshold A of 10 and a feeling A of 9, the result is false whatever the other four values
    /// are. A hero with no recorded feelings is compared using a freshly constructed
    /// DB_HERO_FEELING, and a slot with no data returns false.
    /// </summary>
    bool CanUse(int iArrayIndex, uint uPicID)
    {
        DB_HERO_FEELING heroFeeling = new DB_HERO_FEELING();

        _SPECIALNAMEDATA_ specialNameData = GetSpecialNameData(iArrayIndex);
        if (specialNameData == null)
        {
            return false;
        }

        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(uPicID))
        {
            heroFeeling = GData.PlayerParams.m_HeroFeelings[uPicID];
        }
        return heroFeeling.iNumericalA >= specialNameData.iCondition_A &&
        heroFeeling.iNumericalB >= specialNameData.iCondition_B &&
        heroFeeling.iNumericalC >= specialNameData.iCondition_C &&
        heroFeeling.iNumericalD >= specialNameData.iCondition_D &&
        heroFeeling.iNumericalE >= specialNameData.iCondition_E;
    }

    /// <summary>
    /// Acts on the slot chosen by the last EquipMadel. It posts the hero's unique id and the chosen
    /// data id when the conditions are met, and otherwise only closes the tip. It redraws nothing
    /// itself.
    /// </summary>
    void SetSpecialName(GameObject go)
    {
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
        // Returns early if no madel has been clicked yet or the hero's data is missing.
        if (m_SpecialNameData == null || heroData == null) return;
        if (CanUse(m_SeleteArrayIndex, heroData.uPicid))
        {
            NetworkTask.PostPacket(new C2M_ChangeSpecialName()
            {
                lHeroID = m_HeroDBData.lUniqID,
                uSPNameXID = m_SpecialNameData.id
            });
        }
        else
        {
            CloseTipObject(null);
        }
    }

    void CloseTipObject(GameObject go)
    {
        m_TipObject.SetActive(false);
    }

    /// <summary>
    /// Changes the active state only when it differs, but the sound plays on every show call.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            GData.soundManager.PlayLvUpTake();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    void SetHeroIcon(object obj)
    {
        ProtoHero hero = obj as ProtoHero;
        if (hero != null)
        {
            // Moves the picture down by the group's nOffsetY. Objects that are not a ProtoHero are
            // ignored.
            m_HeroPic.transform.localPosition = new Vector3(0, -hero.GroupData.nOffsetY, 0);
        }
    }

    void EquipMadel(GameObject go)
    {
        // The index and data are stored before the null check, so m_SeleteArrayIndex updates even
        // when the method returns early.
        int iArrayIndex = System.Array.IndexOf(m_EquipMadels, go);
        m_SpecialNameData = GetSpecialNameData(iArrayIndex);
        m_SeleteArrayIndex = iArrayIndex;

        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_HeroDBData.uXID);
        if (m_SpecialNameData == null || heroData == null) return;
        DB_HERO_FEELING heroFeeling = new DB_HERO_FEELING();

        if (GData.PlayerParams.m_HeroFeelings.ContainsKey(heroData.uPicid))
        {
            heroFeeling = GData.PlayerParams.m_HeroFeelings[heroData.uPicid];
        }
        // The title colour depends on the slot range: 0–2 are yellow, 3–7 are green, and 8 and up
        // have no colour tag.
        if (iArrayIndex < 3)
        {
            m_TipMadelTitle.text = "[ffff00]" + m_SpecialNameData.sName + "[-]";
        }
        else if (iArrayIndex < 8)
        {
            m_TipMadelTitle.text = "[00ff00]" + m_SpecialNameData.sName + "[-]";
        }
        else
        {
            m_TipMadelTitle.text = m_SpecialNameData.sName;
        }
        m_TipValueLabel[0].text = m_SpecialNameData.iEffectHP.ToString();
        m_TipValueLabel[1].text = m_SpecialNameData.iEffectATK.ToString();
        m_TipValueLabel[2].text = m_SpecialNameData.iEffectDEF.ToString();

        // Each condition shows its threshold, wrapped in red when the hero's value is below it.
        // For example, a threshold of 5 with a value of 3 gives "[ff0000]5[-]".
        m_TipValueLabel[3].text = heroFeeling.iNumericalA >= m_SpecialNameData.iCondition_A ? m_SpecialNameData.iCondition_A.ToString() : "[ff0000]" + m_SpecialNameData.iCondition_A + "[-]";
        m_TipValueLabel[4].text = heroFeeling.iNumericalB >= m_SpecialNameData.iCondition_B ? m_SpecialNameData.iCondition_B.ToString() : "[ff0000]" + m_SpecialNameData.iCondition_B + "[-]";
        m_TipValueLabel[5].text = heroFeeling.iNumericalC >= m_SpecialNameData.iCondition_C ? m_SpecialNameData.iCondition_C.ToString() : "[ff0000]" + m_SpecialNameData.iCondition_C + "[-]";
        m_TipValueLabel[6].text = heroFeeling.iNumericalD >= m_SpecialNameData.iCondition_D ? m_SpecialNameData.iCondition_D.ToString() : "[ff0000]" + m_SpecialNameData.iCondition_D + "[-]";
        m_TipValueLabel[7].text = heroFeeling.iNumericalE >= m_SpecialNameData.iCondition_E ? m_SpecialNameData.iCondition_E.ToString() : "[ff0000]" + m_SpecialNameData.iCondition_E + "[-]";

        m_TipObject.SetActive(true);

        // When the conditions are met, the button is blue with the take-off label if this name is
        // already the hero's, and purple with the set label otherwise. When they are not met, it
        // is black, and pressing it only closes the tip.
        if (CanUse(m_SeleteArrayIndex, heroData.uPicid))
        {
            if (m_HeroDBData.uSPNameXID == m_SpecialNameData.id)
            {
                m_OKSprite.spriteName = "BtnBlueSmall";
                m_OKLabel.text = _STRINGDATA_.GetString((uint)STRING.NAMEDIE_TAKEOFF);
            }
            else
            {
                m_OKSprite.spriteName = "BtnPurpleSmall";
                m_OKLabel.text = _STRINGDATA_.GetString((uint)STRING.NAMEDIE_SET);
            }
        }
        else
        {
            m_OKSprite.spriteName = "BtnBlack";
            m_OKLabel.text = _STRINGDATA_.GetString((uint)STRING.NAMEDIE_SET);
        }
    }

    /// <summary>
    /// This switch fixes which data each slot shows, so m_MadelPics, m_EquipMadels and the labels
    /// set in Start must follow its order. The lookup can return null, which CanUse and EquipMadel
    /// check.
    /// </summary>
    _SPECIALNAMEDATA_ GetSpecialNameData(int iArrayIndex)
    {
        uint id = 0;
        switch (iArrayIndex)
        {
            case 0:
                id = 13;
                break;
            case 1:
                id = 11;
                break;
            case 2:
                id = 12;
                break;
            case 3:
                id = 9;
                break;
            case 4:
                id = 6;
                break;
            case 5:
                id = 10;
                break;
            case 6:
                id = 7;
                break;
            case 7:
                id = 8;
                break;
            case 8:
                id = 4;
                break;
            case 9:
                id = 1;
                break;
            case 10:
                id = 5;
                break;
            case 11:
                id = 2;
                break;
            case 12:
                id = 3;
                break;
            default:
                break;
        }
        return _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(id);
    }
}
