/*
 * Builds and drives an activity panel that lists activity quests, shows progress toward a set of
 * reward quests and sends the player to the screen where each quest is done. ObjShow is the entry
 * point: it fills the quest slots once through Init, then refreshes labels, the progress bar and
 * the reward buttons through UpdateData. QuestDatas is the shared state: one entry per slot, by
 * slot index, read later by UpdateData and OpenMissionWnd. Clicks on a reward button finish the
 * matching quest on the server, and clicks on a quest icon open the matching feature window.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class ActivityWnd : GeneralWnd<ActivityWnd> 
{
    /// <summary>
    /// First id of a run of consecutive reward quests: button i maps to quest id
    /// ACTIVITY_QUEST_START + i, so button 2 is quest 80013.
    /// </summary>
    const uint ACTIVITY_QUEST_START = 80011;

    public UISprite[] m_MissionIcon;

    public UISprite[] m_BtnIcon;

    public UISprite[] m_GiftPic;

    public UISprite m_Slider;

    public UILabel[] m_MissonText;

    public UILabel[] m_MissonCount;

    public UILabel[] m_BtnText;

    private bool m_bInit = false;

    private bool m_bShow;
    /// <summary>
    /// Per-slot player quest records filled by Init; a null entry marks an empty slot, so
    /// UpdateData and OpenMissionWnd must skip nulls.
    /// </summary>
    private List<DB_QUEST_DATA> QuestDatas = new List<DB_QUEST_DATA>();

    private void Start()
    {
        // Reward buttons get colliders here so they can take clicks; mission icons only get click
        // handlers, so they need colliders from elsewhere.
        foreach (var sprite in m_BtnIcon)
        {
            NGUITools.AddWidgetCollider(sprite.gameObject);
        }
        foreach (var sprite in m_BtnIcon)
        {
            UIEventListener.Get(sprite.gameObject).onClick += GetReward;
        }
        foreach (var sprite in m_MissionIcon)
        {
            UIEventListener.Get(sprite.gameObject).onClick += OpenMission;
        }
    }

    /// <summary>
    /// Runs its body once per window lifetime, guarded by m_bInit, so later changes to the player's
    /// quest list are not reflected in the slots.
    /// </summary>
    void Init()
    {
        if (m_bInit == false)
        {
            m_bInit = true;
            _QUESTDATA_ questData;
            // All but the last three slots take type-8 quests; the last three take type-18 quests.
            // With 8 text labels, slots 0-4 take type 8 and slots 5-7 take type 18.
            int allQuestNum = m_MissonText.Length - 3;
            // Collects player quests whose table entry has cType 8, leaving out those at step 3,
            // in the order the dictionary yields its values.
            List<DB_QUEST_DATA> questDatas = GData.PlayerParams.m_QuestData.Values.ToList<DB_QUEST_DATA>().FindAll(x => _GAMEDATA_<uint, _QUESTDATA_>.GetData(x.uQuestID).cType == 8 && x.cStep != 3);
            for (int i = 0; i < allQuestNum; ++i)
            {
                // Fewer matching quests than slots: pad with null so later slots keep their index
                // in QuestDatas.
                if (i >= questDatas.Count)
                {
                    QuestDatas.Add(null);
                    continue;
                }
                questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(questDatas[i].uQuestID);
                if (questData != null)
                {
                    m_MissonText[i].text = questData.pName;
                    m_MissionIcon[i].LoadAndSetIconExbyAtlas(GetPicName(questData), "ui07");
                    QuestDatas.Add(questDatas[i]);
                }
            }
            List<DB_QUEST_DATA> scenarioQuestDatas = GData.PlayerParams.m_QuestData.Values.ToList<DB_QUEST_DATA>().FindAll(x => _GAMEDATA_<uint, _QUESTDATA_>.GetData(x.uQuestID).cType == 18 && x.cStep != 3);
            // Fills the trailing slots from the type-18 list; slot allQuestNum reads list item 0.
            for (int i = allQuestNum; i < m_MissonText.Length; ++i)
            {
                questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(scenarioQuestDatas[i - allQuestNum].uQuestID);
                if (questData != null)
                {
                    m_MissonText[i].text = questData.pName;
                    m_MissionIcon[i].LoadAndSetIconExbyAtlas(GetPicName(questData), "ui07");
                    QuestDatas.Add(scenarioQuestDatas[i - allQuestNum]);
                }
            }
        }
    }
    /// <summary>
    /// Shows or hides the panel. On show, Init must run before UpdateData, because UpdateData
    /// indexes QuestDatas by slot.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (m_bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            MainScreen.self.checkUpdateGDData();
            Init();
            UpdateData();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Refreshes quest progress text, the progress bar width and every reward button from current
    /// player quest data.
    /// </summary>
    public void UpdateData()
    {
        _QUESTDATA_ questData;
        int i = 0;
        int count = 0;
        for (i = 0; i < m_MissonText.Length; i++)
        {
            if (QuestDatas[i] == null)
            {
                continue;
            }
            questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(QuestDatas[i].uQuestID);
            // A step-1 quest shows a fixed string, and the integer in its pComment field adds to
            // the progress total; a pComment that does not parse adds nothing.
            if (QuestDatas[i].cStep == 1)
            {
                m_MissonCount[i].text = _STRINGDATA_.GetString(7641);
                int data;
                if (int.TryParse(questData.pComment, out data))
                {
                    count += data;
                }
            }
            else
            {
                // Other steps show the player's count against the count the table requires, both
                // taken from uFinCnt1.
                m_MissonCount[i].text = string.Format(_STRINGDATA_.GetString(7642),QuestDatas[i].uFinCnt1,questData.uFinCnt1);
            }
        }
        // Bar width grows with count out of 100 on a base of 33: count 50 gives 591 * 50 / 100 +
        // 33 = 328.5.
        m_Slider.transform.localScale = new Vector3(591f * count / 100f + 33f, 27f, 1);
        {
            for (i = 0; i < m_BtnIcon.Length; i++)
            {
                // A button stays clickable only when its quest is missing from player data or at a
                // step other than 1 or 2; this picks the icon variant below.
                bool bChlickable = true;
                questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(ACTIVITY_QUEST_START + (uint)i);
                if (questData != null)
                {
                    m_BtnText[i].text = questData.pName;
                }
                if (GData.PlayerParams.m_QuestData.ContainsKey(ACTIVITY_QUEST_START + (uint)i))
                {
                    // Step 2: swap in a fixed label, remove any pulse tween and restore the
                    // label's scale to the tween's starting value.
                    if (GData.PlayerParams.m_QuestData[ACTIVITY_QUEST_START + (uint)i].cStep == 2)
                    {
                        m_BtnText[i].text = _STRINGDATA_.GetString(7643);
                        TweenScale tween = m_BtnText[i].gameObject.GetComponent<TweenScale>();
                        if (tween != null)
                        {
                            m_BtnText[i].transform.localScale = tween.from;
                            Destroy(tween);
                        }
                        bChlickable = false;
                    }
                    else if (GData.PlayerParams.m_QuestData[ACTIVITY_QUEST_START + (uint)i].cStep == 1)
                    {
                        // Step 1: add a pulsing tween only once, so repeated refreshes do not
                        // stack tweens; from is taken before any growth, so it is the resting
                        // scale.
                        TweenScale tween = m_BtnText[i].gameObject.GetComponent<TweenScale>();
                        if (tween == null)
                        {
                            tween = m_BtnText[i].gameObject.AddComponent<TweenScale>();
                            tween.duration = 0.5f;
                            tween.from = m_BtnText[i].transform.localScale;
                            tween.to = m_BtnText[i].transform.localScale * 1.1f;
                            tween.style = UITweener.Style.PingPong;
                        }
                        bChlickable = false;
                    }
                    
                }
                // Only in this country check are button icons swapped, with the "_B" suffix on
                // clickable buttons.
                if (GData.CheckCountry_JP())
                {
                    switch (i)
                    {
                        case 0:
                            m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnReel" + (bChlickable ? "_B" : string.Empty), "ui07");
                            break;
                        case 1:
                            m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnAP" + ( bChlickable ? "_B" : string.Empty), "ui07");
                            break;
                        case 2:
                            m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnLottery" + (bChlickable ? "_B" : string.Empty), "ui07");
                            break;
                        case 3:
                            m_BtnIcon[i].LoadAndSetIconExbyAtlas("ActBtnPoint" + (bChlickable ? "_B" : string.Empty), "ui07");
                            break;
                    }
                }
                if (questData != null)
                {
                    // The gift picture shows the first item listed on the reward quest, then is
                    // shrunk to 60% in x and y.
                    _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(questData.uItems[0]);
                    m_GiftPic[i].LoadAndSetIconExbyItemIcon(itemData.pIcon, itemData.pPath, null, null);
                    m_GiftPic[i].gameObject.transform.localScale = new Vector3(m_GiftPic[i].gameObject.transform.localScale.x * 0.6f, m_GiftPic[i].gameObject.transform.localScale.y * 0.6f, m_GiftPic[i].gameObject.transform.localScale.z);
                }
            }
        }
    }
    /// <summary>
    /// Returns the position of obj's T component in targetObj, or -1 when obj has no such component
    /// or it is not in the array.
    /// </summary>
    int GetObjIndex<T>(GameObject obj, T[] targetObj) where T : Component {
        int index = 0;
        T item = obj.GetComponent<T>();
        index = System.Array.IndexOf( targetObj, item);
        return index;
    }

    void GetReward(GameObject obj)
    {
        GetReward(GetObjIndex<UISprite>(obj, m_BtnIcon));
    }


    /// <summary>
    /// Gated by CanClickBtn(1). Sends a finish request only when the reward quest exists in player
    /// data at step 1; nothing local changes here.
    /// </summary>
    void GetReward(int i)
    {
        if (!GData.PlayerParams.CanClickBtn(1)) return;
        uint id = ACTIVITY_QUEST_START + (uint)i;
        DB_QUEST_DATA oneQuest;
        if (GData.PlayerParams.m_QuestData.TryGetValue(id, out oneQuest))
        {
            if (oneQuest.cStep == 1)
            {
                NetworkTask.PostPacket(new C2M_FinishQuest() { uQuestIDs = new uint[] { ACTIVITY_QUEST_START + (uint)i } });
                return;
            }
        }

    }

    /// <summary>
    /// Maps a quest's first finish type to its icon name; any type not listed gets "ActIcon10".
    /// </summary>
    string GetPicName(_QUESTDATA_ questData)
    {
        switch (questData.cFinType1)
	        {
            case (byte)_QUESTDATA_.FinType.DRAW_CARD_TIMES:
                return "ActIcon01";
            case (byte)_QUESTDATA_.FinType.RECOVER_AP_TIMES:
                return "ActIcon02";
            case (byte)_QUESTDATA_.FinType.GUILD_MISSION_TIME:
                return "ActIcon03";
            case (byte)_QUESTDATA_.FinType.MELTING_POT_TIMES:
                return "ActIcon04";
            case (byte)_QUESTDATA_.FinType.PUSH_FRIEND_TIMES:
                return "ActIcon05";
            case (byte)_QUESTDATA_.FinType.ADVENTURE_TIMES:
                return "ActIcon06";
            case (byte)_QUESTDATA_.FinType.HERO_LVUP_TIMES:
                return "ActIcon07";
            case (byte)_QUESTDATA_.FinType.MAP_EVENT_TIMES:
                return "ActIcon08";
            case (byte)_QUESTDATA_.FinType.MAP_PASS:
                return "ActIcon09";
            case (byte)_QUESTDATA_.FinType.PVE_TIME:
                return "ActIcon11";
            case (byte)_QUESTDATA_.FinType.PVP_TIME:
                return "ActIcon12";
            case (byte)_QUESTDATA_.FinType.MONEY_TREE_TIMES:
                return "ActIcon13";
            case (byte)_QUESTDATA_.FinType.RANK_UP_TIMES:
                return "ActIcon14";
            case (byte)_QUESTDATA_.FinType.DRAW_CARD_POINT_TIMES:
                return "ActIcon15";
            case (byte)_QUESTDATA_.FinType.ITEM_MELT_TIME:
                return "ActIcon16";
            case (byte)_QUESTDATA_.FinType.EQUIP_CHANGE_TIME:
                return "ActIcon17";
            case (byte)_QUESTDATA_.FinType.HITWALL_TIME:
                return "ActIcon18";
            case (byte)_QUESTDATA_.FinType.POINT_COLLECTION_TIME:
                return "ActIcon19";
            case (byte)_QUESTDATA_.FinType.MAP_TIMES:
                return "ActIcon20";
            case (byte)_QUESTDATA_.FinType.BOSSFIGHT_TIME:
                return "ActIcon21";
            case (byte)_QUESTDATA_.FinType.CASINO_SIGN_TIME:
                return "ActIcon22";
            case (byte)_QUESTDATA_.FinType.CASINO_BET_TIME:
                return "ActIcon23";
            default:
                return "ActIcon10";
	        }
    }
    void OpenMission(GameObject obj)
    {
        OpenMissionWnd(GetObjIndex<UISprite>(obj, m_MissionIcon));
    }
    /// <summary>
    /// Only acts on a filled slot whose quest is at step 0, and routes by the first finish type;
    /// several types share a screen, and unlisted types do nothing.
    /// </summary>
    void OpenMissionWnd(int nIndex) {
        DB_QUEST_DATA questData = QuestDatas[nIndex];
        if (questData != null && questData.cStep == 0) {
            _QUESTDATA_ _questData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(questData.uQuestID);
            switch (_questData.cFinType1)
            {
                case (byte)_QUESTDATA_.FinType.DRAW_CARD_TIMES:
                    OpenDrawCardWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.RECOVER_AP_TIMES:
                    OpenRecoverApWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.GUILD_MISSION_TIME:
                case (byte)_QUESTDATA_.FinType.MONEY_TREE_TIMES:
                    OpenGuildWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.MELTING_POT_TIMES:
                    OpenMeltingPotWnd(false, true);
                    break;
                case (byte)_QUESTDATA_.FinType.PUSH_FRIEND_TIMES:
                    OpenFriendListWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.ADVENTURE_TIMES:
                    OpenAdvantureWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.DRAW_CARD_POINT_TIMES:
                case (byte)_QUESTDATA_.FinType.HERO_LVUP_TIMES:
                case (byte)_QUESTDATA_.FinType.RANK_UP_TIMES:
                case (byte)_QUESTDATA_.FinType.EQUIP_CHANGE_TIME:
                    OpenHeroWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.MAP_EVENT_TIMES:
                    OpenSPEventMapWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.MAP_PASS:
                case (byte)_QUESTDATA_.FinType.MAP_TIMES:
                    OpenMainQuestMapWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.PVE_TIME:
                    OpenPVEWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.PVP_TIME:
                    OpenPVPWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.ITEM_MELT_TIME:
                    OpenItemMeltingPotWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.HITWALL_TIME:
                    OpenHitWallWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.POINT_COLLECTION_TIME:
                    OpenPointCollectionWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.BOSSFIGHT_TIME:
                    OpenBossWnd();
                    break;
                case (byte)_QUESTDATA_.FinType.CASINO_SIGN_TIME:
                case (byte)_QUESTDATA_.FinType.CASINO_BET_TIME:
                    OpenCasinoWnd();
                    break;
                default:
                    break;
            }
        }
    }
    void OpenMeltingPotWnd(bool bCloseWnd, bool bActiveDrawCardBtn = true) {
        // Hides this panel's parent object and registers a back-key step from the main window to
        // the melting pot before opening it.
        gameObject.transform.parent.gameObject.SetActive(false);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND,BackKeys.BackBtnType.HERO_MELTING_POT_WND);
        MainScreen.self.OpenMeltingPotWnd(bCloseWnd, bActiveDrawCardBtn);
    }
    void OpenItemMeltingPotWnd()
    {
        OpenMeltingPotWnd(false, true);
        // Called after the melting pot is opened, so the move acts on the opened window.
        MainScreen.self.m_MeltingPotWnd.MoveToItemMeltingPot();
    }
    void OpenFriendListWnd()
    {
        MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAIN_WND, BackKeys.BackBtnType.FRIEND_WND);
    }
    /// <summary>
    /// Map-based openers share a pattern: pick the first map point of one map type, set it and page
    /// 1 as MapWnd2's static target, open the map window, then advance. Find yields null when no
    /// point has that type.
    /// </summary>
    void OpenSPEventMapWnd() {
        List<_MAPPOINTDATA_> allPoints = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();
        MapWnd2.m_MapPointData = allPoints.Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.EVENTSTAGE);
        MapWnd2.m_NowPage = 1;
        MainScreen.self.OpenMapWndInner(false, false, true);
        GeneralWnd<MapWnd2>.m_Self.ToNextArea();
    }
    void OpenPVPWnd()
    {
        List<_MAPPOINTDATA_> allPoints = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();
        MapWnd2.m_MapPointData = allPoints.Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.VERSUS);
        MapWnd2.m_NowPage = 1;
        // Shows a guide when its flag is unset and the player is level 10 or higher; the map only
        // advances to the area once the flag is set.
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PVP_SYSTEM_GUIDE) == false &&
            GData.PlayerParams.m_SelfData.nLevel >= 10 )
        {
            NewHandWnd.ShowNewHand(43);
        }
        MainScreen.self.OpenMapWndInner(false, false, true);
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PVP_SYSTEM_GUIDE))
        {
            GeneralWnd<MapWnd2>.m_Self.ToNextArea();
        }
    }
    void OpenPVEWnd()
    {
        List<_MAPPOINTDATA_> allPoints = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();
        MapWnd2.m_MapPointData = allPoints.Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.SURVIVAL);
        MapWnd2.m_NowPage = 1;
        MainScreen.self.OpenMapWndInner(false, false, true);
        GeneralWnd<MapWnd2>.m_Self.ToNextArea();
    }
    void OpenHitWallWnd()
    {
        List<_MAPPOINTDATA_> allPoints = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();
        MapWnd2.m_MapPointData = allPoints.Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.HIT_WALL);
        MapWnd2.m_NowPage = 1;
        // Same guide pattern as PVP, with its own flag and a level threshold of 5.
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.HIT_WALL_FIRST) == false &&
            GData.PlayerParams.m_SelfData.nLevel >= 5)
        {
            NewHandWnd.ShowNewHand(52);
        }
        MainScreen.self.OpenMapWndInner(false, false, true);
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.HIT_WALL_FIRST))
        {
            GeneralWnd<MapWnd2>.m_Self.ToNextArea();
        }
    }
    void OpenPointCollectionWnd()
    {
        List<_MAPPOINTDATA_> allPoints = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();
        MapWnd2.m_MapPointData = allPoints.Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.POINT_COLLECTION);
        MapWnd2.m_NowPage = 1;
        MainScreen.self.OpenMapWndInner(false, false, true);
        // Advancing here depends on the FIRST_DRAW_CARD flag rather than a flag for this area.
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD))
        {
            GeneralWnd<MapWnd2>.m_Self.ToNextArea();
        }
    }
    void OpenBossWnd()
    {
        List<_MAPPOINTDATA_> allPoints = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();
        MapWnd2.m_MapPointData = allPoints.Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.BOSS);
        MapWnd2.m_NowPage = 1;
        MainScreen.self.OpenMapWndInner(false, false, true);
        GeneralWnd<MapWnd2>.m_Self.ToNextArea();
    }
    void OpenCasinoWnd()
    {
        List<_MAPPOINTDATA_> allPoints = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList();
        MapWnd2.m_MapPointData = allPoints.Find(x => x.cMapType == _MAPPOINTDATA_.MAP_TYPE.CASINO);
        MapWnd2.m_NowPage = 1;
        MainScreen.self.OpenMapWndInner(false, false, true);
        GeneralWnd<MapWnd2>.m_Self.ToNextArea();

    }
    void OpenMainQuestMapWnd()
    {
        MainScreen.self.OpenMapWnd();
    }
    void OpenAdvantureWnd() {
        MainScreen.self.OpenAdvantureWnd();
    }
    void OpenHeroWnd() {
        MainScreen.self.OpenHeroWnd();
    }
    void OpenGuildWnd() {
        MainScreen.self.EnterGuildWnd();
    }
    void OpenRecoverApWnd()
    {
        // Opens the recover-AP window attached to this panel's parent at z -1500 and registers it
        // under the EVENT_WMD back-key type.
        MainScreen.self.OpenRecoverApWnd(this.transform.parent.gameObject, new Vector3(0f, 0f, -1500f), BackKeys.BackBtnType.EVENT_WMD);

    }
    void OpenDrawCardWnd() {
        MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.CloseActivityWnd);
    }
}
