/*
 * Shows one quest tied to a hero's feeling record, with its title, comment, reward icons and
 * finish condition, and lets the player claim it. Create loads the singleton window and calls
 * SetHero. SetHero resolves hero data, then group data, then the player's feeling entry, and picks
 * the quest ID by adding the feeling's task progress to the group's base quest ID. SetQuest then
 * fills the labels and shows one of three condition panels through ChangeWndType. It also sets
 * isCanGet, which tints the claim button and gates GetRewardOnClick. m_QuestData and m_HeroFeeling
 * are stored by that chain and read later by the click handlers, ClearQuest, ErrorForNoFP and
 * UpdateItemNum, so those rely on SetQuest having run first.
 */
using UnityEngine;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
public class PrincessQuestWnd : GeneralWnd<PrincessQuestWnd>
{
    /// <summary>
    /// Parallel to m_RewardSprite: slot i shows the item ID in m_QuestData.uItems[i], and clicking
    /// slot i opens that item's tip.
    /// </summary>
    public GameObject[] m_RewardObj = new GameObject[0];
    public UISprite[] m_RewardSprite = new UISprite[0];
    public UILabel m_QuestTitle;
    public UILabel m_QuestComment;
    public GameObject m_ItemWnd;
    public UISprite m_CItemSprite;
    public UILabel m_CItemLabel;


    /// <summary>
    /// 数值Wnd
    /// </summary>
    public GameObject m_CostWnd;
    /// <summary>
    /// The four Need/Now fields are filled only by the NUMERICAL_POINT branch of SetQuest, which
    /// shows m_NumericalWnd.
    /// </summary>
    public UISprite m_CItemSprite_Need;
    public UISprite m_CItemSprite_Now;
    public UILabel m_CItemLabel_Need;
    public UILabel m_CItemLabel_Now;

    /// <summary>
    /// 条件Wnd
    /// </summary>
    public GameObject m_NumericalWnd;
    /// <summary>
    /// Written by every SetQuest branch that calls ChangeWndType(1), which shows m_CostWnd.
    /// </summary>
    public UILabel m_CostLabel;

    /// <summary>
    /// Clicking it opens the tip for m_QuestData.uFinTar1.
    /// </summary>
    public GameObject m_CItemObj;

    public GameObject m_GetRewardBtn;
    public UISprite m_GetRewardSprite;
    public UILabel m_GetRewardLabel;

    DB_HERO_DATA m_PrincessDBData = null;   // 主角数据
    /// <summary>
    /// Feeling entry from GData.PlayerParams.m_HeroFeelings, looked up by the hero's uPicid. Its
    /// uTaskProgres offsets the quest ID, and its numerical and closing-condition fields feed some
    /// finish checks.
    /// </summary>
    DB_HERO_FEELING m_HeroFeeling;
    _QUESTDATA_ m_QuestData;
    /// <summary>
    /// Recomputed by SetQuest and UpdateItemNum. The default branch of SetQuest returns before
    /// assigning it, so it keeps its previous value there.
    /// </summary>
    bool isCanGet = false;
    void Start()
    {
        // Handlers are added with +=, so each Start adds one more subscription to these objects.
        UIEventListener.Get(m_GetRewardBtn).onClick += GetRewardOnClick;

        UIEventListener.Get(m_CItemObj).onClick += OnClickCItem;
        foreach (var item in m_RewardObj)
        {
            UIEventListener.Get(item).onClick += OnClickRewardObj;
        }
    }
    #region 静态
    /// <summary>
    /// Returns the shared m_Self instance. The parent and position are applied only after SetHero
    /// has filled the quest.
    /// </summary>
    public static PrincessQuestWnd Create(Transform parentTrans, Vector3 localPos, DB_HERO_DATA heroDBData)
    {
        PrincessQuestWnd.Create("PrincessQuestWnd", "ResGUI/HeroWnd/");

        NGUITools.SetActive(PrincessQuestWnd.m_Self.gameObject, true);
        PrincessQuestWnd.m_Self.ObjShow(true);
        PrincessQuestWnd.m_Self.SetHero(heroDBData);

        PrincessQuestWnd.m_Self.transform.parent = parentTrans;
        PrincessQuestWnd.m_Self.transform.localPosition = localPos;

        return PrincessQuestWnd.m_Self;
    }
    #endregion

    /// <summary>
    /// A null argument reuses the hero stored by an earlier call. The method returns early, leaving
    /// the last quest shown, when no feeling entry exists or the base quest ID is 0. Example: base
    /// ID 5000 with uTaskProgres 2 gives SetQuest(5002).
    /// </summary>
    public void SetHero(DB_HERO_DATA heroDBData)
    {
        if (heroDBData != null) m_PrincessDBData = heroDBData;
        if (m_PrincessDBData == null) return;
        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_PrincessDBData.uXID);
        _HEROGROUPDATA_ heroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(heroData.uPicid);
        if (!GData.PlayerParams.m_HeroFeelings.ContainsKey(heroData.uPicid)) return;
        m_HeroFeeling = GData.PlayerParams.m_HeroFeelings[heroData.uPicid];
        if (heroGroupData.uHeroQuestID == 0) return;
        SetQuest(heroGroupData.uHeroQuestID + m_HeroFeeling.uTaskProgres);
    }
    /// <summary>
    /// Showing also plays a sound each time, even when the object is already active.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(true);
            }
            GData.soundManager.PlayLvUpTake();
        }
        else
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 领养任务奖励
    /// </summary>
    void GetRewardOnClick(GameObject obj)
    {
        if (isCanGet)
        {
            // The packet carries the feeling's uPic_XID and the current quest's id; nothing on
            // screen changes here.
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_ClearFavorabilityQuest()
            {
                uPicXID = m_HeroFeeling.uPic_XID,
                uQuestID = m_QuestData.id
            });
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(3836U), null, false);
        }
    }


    void OnClickCItem(GameObject go)
    {
        MainScreen.self.OpenItemTip(m_QuestData.uFinTar1);
    }
    void OnClickRewardObj(GameObject go)
    {
        // The position of the clicked object in m_RewardObj selects the matching entry of uItems.
        int index = System.Array.IndexOf(m_RewardObj, go);
       
        MainScreen.self.OpenItemTip(m_QuestData.uItems[index]);


    }
    void SetQuest(uint uQuestID)
    {

        m_QuestData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(uQuestID);

        m_QuestTitle.text = m_QuestData.pName;
        m_QuestComment.text = m_QuestData.pComment;

        // A zero item ID hides its reward slot; any other ID is looked up in item data for its
        // icon.
        for (int i = 0; i < m_RewardObj.Count(); i++)
        {
            if (m_QuestData.uItems[i] != 0)
            {
                m_RewardObj[i].SetActive(true);
                _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_QuestData.uItems[i]);
                m_RewardSprite[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath, null, null);

            }
            else
            {
                m_RewardObj[i].SetActive(false);
            }
        }

        _HERODATA_ heroData = null;
        string lableData = string.Empty;


        // Each finish type picks a panel, computes isCanGet by comparing the player's value with
        // uFinCnt1, and writes the value with NGUI markup "[ff0000]…[-]" so a shortfall shows in
        // red.
        switch (m_QuestData.cFinType1)
        {

            case (int)_QUESTDATA_.FinType.COST_MONEY:
                ChangeWndType(1);
                isCanGet = ((uint)GData.PlayerParams.m_SelfData.nMoney >= m_QuestData.uFinCnt1);
                lableData = isCanGet ? GData.PlayerParams.m_SelfData.nMoney.ToString() : "[ff0000]" + GData.PlayerParams.m_SelfData.nMoney + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3814U) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3815U) + lableData;

                break;
            case (int)_QUESTDATA_.FinType.COST_LINK:
                ChangeWndType(1);
                isCanGet = ((uint)GData.PlayerParams.m_SelfData.nLink >= m_QuestData.uFinCnt1) ;
                lableData = isCanGet ? GData.PlayerParams.m_SelfData.nLink.ToString() : "[ff0000]" + GData.PlayerParams.m_SelfData.nLink + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3816U) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3817U) + lableData;
                break;
            case (int)_QUESTDATA_.FinType.HERO_COLLECT:
                ChangeWndType(1);
                // The hero name is resolved through the group entry for uFinTar1 and its uHeroXID.
                // String 3819 is used when the hero is logged, and 3818 when it is not.
                isCanGet = GData.PlayerParams.IsLogHeroPicID(m_QuestData.uFinTar1);
                
                m_CostLabel.text = isCanGet ? string.Format(_STRINGDATA_.GetString(3819U), new object[] { _GAMEDATA_<uint, _HERODATA_>.GetData(_GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_QuestData.uFinTar1).uHeroXID).pName }) : 
                    string.Format(_STRINGDATA_.GetString(3818U), new object[] { _GAMEDATA_<uint, _HERODATA_>.GetData(_GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_QuestData.uFinTar1).uHeroXID).pName });
                break;
            case (int)_QUESTDATA_.FinType.HERO_LVUP:
                ChangeWndType(1);
                // Takes the highest level among owned heroes whose uPicid equals uFinTar1.
                // Example: matching heroes at levels 12 and 30 give 30; no match gives 0.
                int playerHeroLv = 0;
                foreach (var item in GData.PlayerParams.m_HeroDatas.Values)
                {
                    heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(item.uXID);
                    if (heroData.uPicid == m_QuestData.uFinTar1)
                    {
                        if (item.nLevel > playerHeroLv)
                        {
                            playerHeroLv = item.nLevel;
                        }
                    }
                }
                isCanGet = ((uint)playerHeroLv >= m_QuestData.uFinCnt1);
                lableData = isCanGet ? playerHeroLv.ToString() : "[ff0000]" + playerHeroLv + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3820U) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3821U) + lableData;
                break;
            case (int)_QUESTDATA_.FinType.NUMERICAL_POINT:
                ChangeWndType(2);
                int num = 0;
                // uFinTar1 names the attribute: INT reads iNumericalA, EDU B, STR C, DEX D and APP
                // E. Each case loads the same-named icon from atlas "ui13" into both sprites. An
                // unmatched value leaves num at 0 and the icons unchanged.
                switch (m_QuestData.uFinTar1)
                {
                    case (uint)CharAttriType.CA_INT:
                        num = m_HeroFeeling.iNumericalA;
                        m_CItemSprite_Need.LoadAndSetIconExbyAtlas("INT", "ui13", true);
                        m_CItemSprite_Now.LoadAndSetIconExbyAtlas("INT", "ui13", true);
                        break; 
                    case (int)CharAttriType.CA_EDU:
                        num = m_HeroFeeling.iNumericalB;
                        m_CItemSprite_Need.LoadAndSetIconExbyAtlas("EDU", "ui13", true);
                        m_CItemSprite_Now.LoadAndSetIconExbyAtlas("EDU", "ui13", true);
                        break; 
                    case (int)CharAttriType.CA_STR:
                        num = m_HeroFeeling.iNumericalC;
                         m_CItemSprite_Need.LoadAndSetIconExbyAtlas("STR", "ui13", true);
                        m_CItemSprite_Now.LoadAndSetIconExbyAtlas("STR", "ui13", true);
                        break; 
                    case (int)CharAttriType.CA_DEX:
                        num = m_HeroFeeling.iNumericalD;
                        m_CItemSprite_Need.LoadAndSetIconExbyAtlas("DEX", "ui13", true);
                        m_CItemSprite_Now.LoadAndSetIconExbyAtlas("DEX", "ui13", true);
                        break;
                    case (int)CharAttriType.CA_APP:
                        num = m_HeroFeeling.iNumericalE;
                        m_CItemSprite_Need.LoadAndSetIconExbyAtlas("APP", "ui13", true);
                        m_CItemSprite_Now.LoadAndSetIconExbyAtlas("APP", "ui13", true);
                        break;

                    default:
                        break;
                }
                isCanGet = ((uint)num >= m_QuestData.uFinCnt1);
                lableData = isCanGet ? num.ToString() : "[ff0000]" + num + "[-]";
                m_CItemLabel_Need.text = m_QuestData.uFinCnt1.ToString();
                m_CItemLabel_Now.text = lableData;
                
                break;
            case (int)_QUESTDATA_.FinType.TRAIN_TIME:
                ChangeWndType(1);
                // Compares the feeling's iClosingConditions with uFinCnt1.
                isCanGet = ((uint)m_HeroFeeling.iClosingConditions >= m_QuestData.uFinCnt1);
                lableData = isCanGet ? m_HeroFeeling.iClosingConditions.ToString() : "[ff0000]" + m_HeroFeeling.iClosingConditions + "[-]";
                m_CostLabel.text = _STRINGDATA_.GetString(3824U) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3825U) + lableData;

                break;



            case (int)_QUESTDATA_.FinType.ITEM_COLLECT:
                ChangeWndType(0);
                // The item count is read from GData.PlayerParams.GetItemNum; UpdateItemNum repeats
                // this branch's check and label.
                _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_QuestData.uFinTar1);

                m_CItemSprite.LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath, null, null);

                isCanGet = GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1) >= m_QuestData.uFinCnt1;
                lableData = isCanGet ? GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1).ToString() : "[ff0000]" + GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1) + "[-]";
                m_CItemLabel.text = _STRINGDATA_.GetString(3826U) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3827U) + lableData;
                break;
            default:
                // An unknown finish type shows an alert and returns before the button tint below,
                // so the panels and colors stay as they were.
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(5216U), null, false);
                return;
        }
        // Gray (0.375 per channel) marks an unclaimable quest; white marks a claimable one.
        m_GetRewardSprite.color =isCanGet ? Color.white : new Color(0.375f,0.375f,0.375f);
        m_GetRewardLabel.color = isCanGet ? Color.white : new Color(0.375f, 0.375f, 0.375f);
    }
    /// <summary>
    /// Hides all three panels, then shows one: 0 is the item panel, 1 the cost panel and 2 the
    /// numerical panel. Any other value leaves all three hidden.
    /// </summary>
    void ChangeWndType(byte type)
    {
        m_ItemWnd.SetActive(false);
        m_CostWnd.SetActive(false);
        m_NumericalWnd.SetActive(false);
        switch (type)
        {
            case 0:
                m_ItemWnd.SetActive(true);
                break;
            case 1:
                m_CostWnd.SetActive(true);
                break;
            case 2:
                m_NumericalWnd.SetActive(true);
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// 显示任务完成提示框
    /// </summary>
    public void ClearQuest()
    {
        // When uEDTalk is positive, the shared TalkWnd on MainScreen is created on first use,
        // shown, and given that talk to play, and then BackKeys.self.PlayBack is called. Otherwise
        // an alert is shown with CloseWnd as its callback.
        if (m_QuestData.uEDTalk > 0)
        {
            if (MainScreen.self.m_TalkWnd == null)
            {
                MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
                MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
                MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;

                NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
            }
            MainScreen.self.m_TalkWnd.ObjShow(true);
            MainScreen.self.m_TalkWnd.MainTalkPlay(m_QuestData.uEDTalk, null);
            BackKeys.self.PlayBack(null);
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(3842U), CloseWnd, false);
        }
    }
    public void ErrorForNoFP()
    {
        // iFavorability is divided by 10 as an int, so 350 formats as 35.
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(3829U), m_QuestData.iFavorability/10), null, false);
    }
    void CloseWnd() {
        BackKeys.self.PlayBack(null);
    }
    /// <summary>
    /// 更新物品数量
    /// </summary>
    public void  UpdateItemNum()
    {
        string lableData = string.Empty;
        if (m_QuestData.cFinType1 == (int)_QUESTDATA_.FinType.ITEM_COLLECT)
        {
            isCanGet = GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1) >= m_QuestData.uFinCnt1;
            lableData = isCanGet ? GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1).ToString() : "[ff0000]" + GData.PlayerParams.GetItemNum(m_QuestData.uFinTar1) + "[-]";
            m_CItemLabel.text = _STRINGDATA_.GetString(3826U) + m_QuestData.uFinCnt1 + "\n" + _STRINGDATA_.GetString(3827U) + lableData;
        }
    }
}
