/*
 * Drives a challenge event window: it takes the server's per-map records and the event's
 * configuration tables, lays the event's maps out as a shared route that splits into an A branch
 * and a B branch, and lets the player pick a map, read its three quest conditions, replay story
 * talks, pick a party and claim star rewards. SetData must run first, because it fills the
 * configuration entries, map records and star total that ObjShow(true) and its Init call read.
 * Init builds the reward lists and the close-time display, then SetMapObj rebuilds the map grids
 * and picks the map to focus through GoToNewestMap. GoToNewestMap in turn fills the quest area and
 * starts the portrait animation. Bonus boards are created in OnOpenBonusWnd but filled only as
 * UpdateItemWidges finds them inside the clip area, and server replies come back through
 * OnMissionBtn(protocol) and ReSetChangeBonusTypeWnd.
 */
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one challenge event's state between server packets and UI callbacks. In a map record's
/// nConditionFlag, bit value 2 is the one the code tests to open the next map, the memory talk and
/// gated heroes. Bit values 4, 16 and 256 are the three stars.
/// </summary>
public class ChallengeWnd : GeneralWnd<ChallengeWnd>
{
    public GameObject m_HeroPicObj;
    public GameObject m_TalkBlock;
    public UILabel m_Talk;
    public UISprite m_HeroPic;
    public UISprite m_MemoryBtnPic;
    public UISprite m_MemoryBtnPic2;
    public UILabel m_EndTimeLabel;
    public UILabel m_StoryTitle;
    public UILabel m_Quest1;
    public UILabel m_Quest2;
    public UILabel m_Quest3;
    public UIGrid m_AllStoryGrid;
    public UIGrid m_StoryAGrid;
    public UIGrid m_StoryBGrid;
    public UIDraggablePanel m_DraggablePanel;
    public GameObject m_ShowAllTypeWnd;
    public TweenPosition m_ShowAllTypeTween;
    public GameObject m_ChangeBonusTypeWnd;
    public UIDraggablePanel m_ItemBoardReset;
    public GameObject m_StarBonusBtn;
    public UISprite m_StarBonusSprite;
    public GameObject m_AllBonusBtn;
    public UISprite m_AllBonusSprite;
    public Transform m_ItemGrid;
    public UILabel m_BonusTipLabel;
    /// <summary>
    /// Board whose claim button was pressed last, so ClickGetItem can read its reward data and
    /// state.
    /// </summary>
    private ChallengeBonusItemBoard m_GetItemTarget;
    public GameObject m_RuleTypeWnd;
    public GameObject m_OpeningBtn;
    public GameObject m_EndingBtn;
    public UISprite m_EndingPic;
    public UILabel m_RuleLabel;
    public GameObject m_MissionTypeWnd;
    public GameObject m_AllRewardBtn;
    public GameObject m_RewardList;
    public GameObject m_MissionClear;
    public UILabel m_MissionTitle;
    public UILabel m_MissionStatus;
    public UISprite[] m_ItemPic;
    public GameObject[] m_ItemObj;
    public UIGrid m_MissionStatusGrid;
    /// <summary>
    /// Star total across mission results for the current special map, rebuilt by
    /// OnMissionBtn(protocol) and compared with the all-reward thresholds; it is kept apart from
    /// m_TotalStars.
    /// </summary>
    private int m_AllTotalStar;
    public GameObject m_ChallengeBtn;
    public GameObject m_MemoryBtn;
    public GameObject m_RuleBtn;
    public GameObject m_MissionBtn;
    public GameObject m_RewardBtn;
    /// <summary>
    /// Configuration entries picked by cType in SetData: 2 is story A, 3 story B, 1 the hero
    /// picture, 6 the accumulate rewards, 9 the all rewards, 7 and 8 the talk ids for A and B, and
    /// 11 the opening and ending talks. SetMapObj reads the story and talk arrays with the same
    /// index.
    /// </summary>
    TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeStoryA;
    TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeStoryB;
    TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeHeroPic;
    TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeReward;
    TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeAllReward;
    TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeTalkA;
    TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeTalkB;
    TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeOpenEnd;
    /// <summary>
    /// Event end in DateTime ticks, built in SetData from the cType 10 entry; Init compares it with
    /// the server time ticks.
    /// </summary>
    long m_CloseTime;
    /// <summary>
    /// cType 4 entry listing the hero ids allowed in the challenge party, with zeros as empty
    /// positions.
    /// </summary>
    public TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeCanUseHero;
    /// <summary>
    /// cType 5 entry giving, for each position of the allowed-hero list, the map whose record must
    /// carry flag bit 2 before that hero can be used, or 0 for no condition.
    /// </summary>
    public TELRELIN.GameData._CHALLENGEDATA_ m_ChallengeBeforeMap;
    bool m_bShow;
    /// <summary>
    /// True while SetHeroPic runs; ClickMapObj ignores clicks until it is cleared again.
    /// </summary>
    bool m_bAnim;
    /// <summary>
    /// Horizontal spacing between map objects in a grid, also used to place the branch grids past
    /// the shared route.
    /// </summary>
    const float m_MapX = 315f;
    uint m_SpMapID;
    /// <summary>
    /// Stars counted from the map records' three star bits in SetData, compared with the
    /// accumulate-reward thresholds.
    /// </summary>
    int m_TotalStars;
    /// <summary>
    /// Map object currently highlighted; SetQuestArea turns its selection marker on and ClickMapObj
    /// turns it off before switching.
    /// </summary>
    public ChallengeMapObj m_Target;
    public UISprite[] m_StarPics = new UISprite[3];
    /// <summary>
    /// Map objects by map id for the shared route, the A branch and the B branch. Every SetMapObj
    /// call rebuilds them, and GoToNewestMap searches them for the focus target.
    /// </summary>
    Dictionary<uint, ChallengeMapObj> m_StoryAllMaps = new Dictionary<uint, ChallengeMapObj>();
    Dictionary<uint, ChallengeMapObj> m_StoryAMaps = new Dictionary<uint, ChallengeMapObj>();
    Dictionary<uint, ChallengeMapObj> m_StoryBMaps = new Dictionary<uint, ChallengeMapObj>();
    public DB_CHALLENGEMAP_DATA m_NowChallengeMap = new DB_CHALLENGEMAP_DATA();
    /// <summary>
    /// Server map records by map id. SetMapObj and GoToNewestMap add zero-flag placeholders for
    /// maps the server sent nothing for, so later lookups find an entry.
    /// </summary>
    public Dictionary<uint, DB_CHALLENGEMAP_DATA> m_ChallengeMapDatas = new Dictionary<uint, DB_CHALLENGEMAP_DATA>();
    /// <summary>
    /// Allowed hero id to its position in the cType 4 list; the next field maps position to
    /// required map id from the cType 5 list, and CheckHero joins the two through that position.
    /// </summary>
    public Dictionary<uint, int> m_HeroIDs = new Dictionary<uint, int>();
    public Dictionary<int, uint> m_BeforeMapIDs = new Dictionary<int, uint>();
    public DB_CHALLENGE_DATA m_ChallengeData = new DB_CHALLENGE_DATA();
    List<ChallengeBonusItemBoard> m_ItemBoardObjList = new List<ChallengeBonusItemBoard>();
    private List<_SPECIALITEMDATA_> m_AccmulatePointDataList = new List<_SPECIALITEMDATA_>();
    private List<_SPECIALITEMDATA_> m_AllStarDataList = new List<_SPECIALITEMDATA_>();
    /// <summary>
    /// True selects the all-reward list, m_AllTotalStar and uAllStarGetflag; false selects the
    /// accumulate list, m_TotalStars and uGetflag. The value persists between openings of the bonus
    /// panel.
    /// </summary>
    bool m_BonusWndType = true;
    /// <summary>
    /// Mission status rows by map id, destroyed and rebuilt by each CreateStatusObj call.
    /// </summary>
    Dictionary<uint, ChallengeMapStatus> m_StatusObjList = new Dictionary<uint, ChallengeMapStatus>();
    M2C_GetChallengeMissionData m_MissionData = new M2C_GetChallengeMissionData();
    /// <summary>
    /// Party as last written by SetAddEditObj.
    /// </summary>
    DB_HERO_DATA[] m_BattleHeroDBData = new DB_HERO_DATA[4];

    /// <summary>
    /// Prepares the window each time it is shown. It reads m_ChallengeReward, m_ChallengeAllReward
    /// and m_CloseTime, so SetData must have filled them first.
    /// </summary>
    void Init()
    {
        // Each handler is removed before it is added, so the repeated Init calls (one per show)
        // leave exactly one subscription and a click never fires twice.
        UIEventListener.Get(m_ChallengeBtn).onClick -= OnBattleBtn;
        UIEventListener.Get(m_ChallengeBtn).onClick += OnBattleBtn;
        UIEventListener.Get(m_MemoryBtn).onClick -= OnMemoryBtn;
        UIEventListener.Get(m_MemoryBtn).onClick += OnMemoryBtn;
        UIEventListener.Get(m_RuleBtn).onClick -= OnRuleBtn;
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleBtn;
        UIEventListener.Get(m_MissionBtn).onClick -= OnMissionBtn;
        UIEventListener.Get(m_MissionBtn).onClick += OnMissionBtn;
        UIEventListener.Get(m_RewardBtn).onClick -= OnBonusBtn;
        UIEventListener.Get(m_RewardBtn).onClick += OnBonusBtn;
        UIEventListener.Get(m_StarBonusBtn).onClick -= OnOpenStarBonusWnd;
        UIEventListener.Get(m_StarBonusBtn).onClick += OnOpenStarBonusWnd;
        UIEventListener.Get(m_AllBonusBtn).onClick -= OnOpenAllBonusWnd;
        UIEventListener.Get(m_AllBonusBtn).onClick += OnOpenAllBonusWnd;
        UIEventListener.Get(m_AllRewardBtn).onClick -= OnOpenRewardWnd;
        UIEventListener.Get(m_AllRewardBtn).onClick += OnOpenRewardWnd;
        UIEventListener.Get(m_OpeningBtn).onClick -= OpenOpeningTalk;
        UIEventListener.Get(m_OpeningBtn).onClick += OpenOpeningTalk;
        UIEventListener.Get(m_EndingBtn).onClick -= OpenEndingTalk;
        UIEventListener.Get(m_EndingBtn).onClick += OpenEndingTalk;

        // Collects the reward entries whose ids run from uOutpost[0] to uOutpost[1] inclusive, in
        // id order, skipping ids with no data. For a range 3001 to 3005 with 3004 absent, the list
        // holds four entries.
        m_AccmulatePointDataList.Clear();
        for (uint i = 0; i + m_ChallengeReward.uOutpost[0] <= m_ChallengeReward.uOutpost[1]; i++)
        {
            _SPECIALITEMDATA_ tempData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(i + m_ChallengeReward.uOutpost[0]);
            if (tempData != null)
            {
                m_AccmulatePointDataList.Add(tempData);
            }
        }
        // Same walk over the all-reward range; the pName of these entries is read as a star
        // threshold elsewhere.
        m_AllStarDataList.Clear();
        for (uint i = 0; i + m_ChallengeAllReward.uOutpost[0] <= m_ChallengeAllReward.uOutpost[1]; i++)
        {
            _SPECIALITEMDATA_ tempData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(i + m_ChallengeAllReward.uOutpost[0]);
            if (tempData != null)
            {
                m_AllStarDataList.Add(tempData);
            }
        }
        // All overlay sub-panels start hidden; the buttons open them later.
        m_ShowAllTypeWnd.SetActive(false);
        m_RuleTypeWnd.SetActive(false);
        m_MissionTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);

        // The ending talk becomes clickable and white only once server time reaches the close
        // time, while the challenge button is shown only before it, so exactly one of the two is
        // available at any moment.
        m_EndingBtn.GetComponent<Collider>().enabled = GData.PlayerParams.GetServerTimeTicks() >= m_CloseTime;
        m_EndingPic.color = GData.PlayerParams.GetServerTimeTicks() >= m_CloseTime ? Color.white : Color.gray;

        m_ChallengeBtn.SetActive(GData.PlayerParams.GetServerTimeTicks() < m_CloseTime);

        // Remaining time is split into parts: under one hour only minutes are shown, otherwise
        // days and hours. For 1 day 5 hours 20 minutes the second format gets 1 and 5; for 45
        // minutes the first gets 45.
        DateTime closeTime = new DateTime(m_CloseTime);
        DateTime nowTime = new DateTime(GData.PlayerParams.GetServerTimeTicks());
        TimeSpan span = closeTime - nowTime;
        if (span.Days == 0 && span.Hours == 0)
        {
            m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(9042), span.Minutes);
        }
        else
        {
            m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(9038), span.Days, span.Hours);
        }

        // Rebuilds the map grids and picks the focused map, which also fills the quest area.
        SetMapObj();
    }

    /// <summary>
    /// Replays the selected map's ending talk, but only once the map's record has flag bit 2;
    /// otherwise an alert is shown. A map whose config has no ending talk id does nothing.
    /// </summary>
    void OnMemoryBtn(GameObject obj)
    {
        uint conmemory = Convert.ToUInt32(Math.Pow(2, 1));
        if ((m_NowChallengeMap.nConditionFlag & conmemory) == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(10630), null, false);
            return;
        }
        TELRELIN.GameData._CHALLENGEMAPDATA_ mapData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._CHALLENGEMAPDATA_>.GetData(m_NowChallengeMap.uMapID);
        if (mapData != null)
        {
            if (mapData.uEDTalk > 0)
            {
                PlayTalk(mapData.uEDTalk);
            }
        }
    }

    /// <summary>
    /// Builds the starting party for the party editor from the four hero ids saved in PlayerPrefs.
    /// Saved positions 0, 2, 1 and 3 fill slots 0, 1, 2 and 3, which undoes the swap SetAddEditObj
    /// makes when saving, so a saved party comes back in its edited order.
    /// </summary>
    void OnBattleBtn(GameObject obj)
    {
        DB_HERO_DATA[] battleHeroDBData = new DB_HERO_DATA[4];

        long loginID = GData.PlayerParams.m_SelfData.login_id;
        // The loop over the allowed list only decides whether each saved id appears in it. A
        // matching slot is rewritten on each match, so the result does not depend on where in the
        // list the id sits.
        for (int i = 0; i < m_ChallengeCanUseHero.uOutpost.Length; i++)
        {
            if (m_ChallengeCanUseHero.uOutpost[i] != 0)
            {
                if ((uint)GetHeroID(0) == m_ChallengeCanUseHero.uOutpost[i])
                {
                    // The nested conditional yields an empty record when CheckHero fails, the hero
                    // data is missing or the saved id is 0. Otherwise it yields the hero converted
                    // by HeroTurntoDBHero with 80 as its last argument.
                    battleHeroDBData[0] = CheckHero((uint)GetHeroID(0)) ? _GAMEDATA_<uint, _HERODATA_>.GetData((uint)GetHeroID(0)) == null ? new DB_HERO_DATA() : GetHeroID(0) == 0 ? new DB_HERO_DATA() : TELRELIN.GameData.CalculationsData.HeroTurntoDBHero(_GAMEDATA_<uint, _HERODATA_>.GetData((uint)GetHeroID(0)), loginID, 80) : new DB_HERO_DATA();
                }
                if ((uint)GetHeroID(2) == m_ChallengeCanUseHero.uOutpost[i])
                {
                    battleHeroDBData[1] = CheckHero((uint)GetHeroID(2)) ? _GAMEDATA_<uint, _HERODATA_>.GetData((uint)GetHeroID(2)) == null ? new DB_HERO_DATA() : GetHeroID(2) == 0 ? new DB_HERO_DATA() : TELRELIN.GameData.CalculationsData.HeroTurntoDBHero(_GAMEDATA_<uint, _HERODATA_>.GetData((uint)GetHeroID(2)), loginID, 80) : new DB_HERO_DATA();
                }
                if ((uint)GetHeroID(1) == m_ChallengeCanUseHero.uOutpost[i])
                {
                    battleHeroDBData[2] = CheckHero((uint)GetHeroID(1)) ? _GAMEDATA_<uint, _HERODATA_>.GetData((uint)GetHeroID(1)) == null ? new DB_HERO_DATA() : GetHeroID(1) == 0 ? new DB_HERO_DATA() : TELRELIN.GameData.CalculationsData.HeroTurntoDBHero(_GAMEDATA_<uint, _HERODATA_>.GetData((uint)GetHeroID(1)), loginID, 80) : new DB_HERO_DATA();
                }
                if ((uint)GetHeroID(3) == m_ChallengeCanUseHero.uOutpost[i])
                {
                    battleHeroDBData[3] = CheckHero((uint)GetHeroID(3)) ? _GAMEDATA_<uint, _HERODATA_>.GetData((uint)GetHeroID(3)) == null ? new DB_HERO_DATA() : GetHeroID(3) == 0 ? new DB_HERO_DATA() : TELRELIN.GameData.CalculationsData.HeroTurntoDBHero(_GAMEDATA_<uint, _HERODATA_>.GetData((uint)GetHeroID(3)), loginID, 80) : new DB_HERO_DATA();
                }
            }
        }

        // Slots with no allowed hero get an empty record, so the editor receives four non-null
        // entries.
        for (int i = 0; i < 4; i++)
        {
            if (battleHeroDBData[i] == null)
            {
                battleHeroDBData[i] = new DB_HERO_DATA();
            }
        }
        AlertPartyWnd.Create(this.transform, new Vector3(0, 0, -500), battleHeroDBData, AlertPartyWnd.EDIT_PARTY_TYPE.CHALLENGE);
    }

    /// <summary>
    /// Opens the shared overlay on the bonus panel with the tab used last, rebuilds the boards,
    /// slides the overlay in and pushes a back-key entry so the back key can close it.
    /// </summary>
    void OnBonusBtn(GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_MissionTypeWnd.SetActive(false);
        // The all tab sprite is lit when m_BonusWndType is true and the star tab when it is false;
        // this method sets the two to opposite states.
        m_AllBonusSprite.LoadAndSetIconExbyAtlas(m_BonusWndType ? "Bonus_btn_on" : "Bonus_btn_off", "ui19", true);
        m_StarBonusSprite.LoadAndSetIconExbyAtlas(m_BonusWndType ? "Bonus_btn_off" : "Bonus_btn_on", "ui19", true);
        OnOpenChangeBonusWnd();
        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.CHALLENGEWND_REWARDWND);
    }

    /// <summary>
    /// The tip shows the star total that matches the current tab before the boards are rebuilt.
    /// </summary>
    void OnOpenChangeBonusWnd()
    {
        m_BonusTipLabel.text = string.Format(_STRINGDATA_.GetString(10619), m_BonusWndType ? m_AllTotalStar : m_TotalStars);
        OnOpenBonusWnd();
    }

    /// <summary>
    /// Shows the mission panel from the last stored mission packet, slides the overlay in and
    /// pushes the mission back-key entry.
    /// </summary>
    void OnMissionBtn(GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_MissionTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(false);
        CreateStatusObj(m_MissionData.aChallengeMapResults);
        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.CHALLENGEWND_MISSIONWND);
    }

    /// <summary>
    /// Receives the mission results packet. CreateStatusObj reads the stored copy the next time the
    /// mission panel opens, and the all-reward tab compares its thresholds with the total rebuilt
    /// here.
    /// </summary>
    public void OnMissionBtn(M2C_GetChallengeMissionData protocol)
    {
        m_MissionData = protocol;
        m_AllTotalStar = 0;
        Dictionary<uint, int> MissionData = new Dictionary<uint, int>();
        foreach (ChallengeStarData data in m_MissionData.aChallengeMapResults)
        {
            if (data.uSpMapID != m_NowChallengeMap.uSpMapID) continue;
            MissionData[data.uMapID] = data.iTotalCount;
            // The total is reset for each mission packet and rebuilt from its counts. Only
            // results for the current special map are counted.
            m_AllTotalStar += data.iTotalCount;
        }
    }

    /// <summary>
    /// Switches from the mission panel to the bonus panel on the all-reward tab without replaying
    /// the slide. The top back-key entry is replaced rather than stacked, so one back press still
    /// closes the overlay.
    /// </summary>
    void OnOpenRewardWnd(GameObject obj)
    {
        m_ChangeBonusTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_MissionTypeWnd.SetActive(false);
        m_BonusWndType = true;
        m_AllBonusSprite.LoadAndSetIconExbyAtlas(m_BonusWndType ? "Bonus_btn_on" : "Bonus_btn_off", "ui19", true);
        m_StarBonusSprite.LoadAndSetIconExbyAtlas(m_BonusWndType ? "Bonus_btn_off" : "Bonus_btn_on", "ui19", true);
        OnOpenChangeBonusWnd();
        MainScreen.self.m_BackKeys.RemoveOneWnd();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.CHALLENGEWND_REWARDWND);
    }

    /// <summary>
    /// Shows the rule text panel inside the overlay and pushes its back-key entry.
    /// </summary>
    void OnRuleBtn(GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(true);
        m_MissionTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);
        m_RuleLabel.text = _STRINGDATA_.GetString(10636);
        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.CHALLENGEWND_RULEWND);
    }

    /// <summary>
    /// Switches to the accumulate tab. The early return keeps a click on the tab that is already
    /// active from rebuilding the boards.
    /// </summary>
    void OnOpenStarBonusWnd(GameObject obj)
    {
        if (!m_BonusWndType) return;
        m_BonusTipLabel.text = string.Format(_STRINGDATA_.GetString(10619), m_TotalStars);
        m_AllBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19", true);
        m_StarBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
        m_BonusWndType = false;
        OnOpenBonusWnd();
    }

    /// <summary>
    /// Switches back to the all-reward tab, with the same early return when it is already active.
    /// </summary>
    void OnOpenAllBonusWnd(GameObject obj)
    {
        if (m_BonusWndType) return;
        m_BonusTipLabel.text = string.Format(_STRINGDATA_.GetString(10619), m_AllTotalStar);
        m_AllBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
        m_StarBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19", true);
        m_BonusWndType = true;
        OnOpenBonusWnd();
    }

    /// <summary>
    /// Opening and ending talks come from the first and second ids of the cType 11 entry.
    /// </summary>
    void OpenOpeningTalk(GameObject obj)
    {
        PlayTalk(m_ChallengeOpenEnd.uOutpost[0]);
    }

    void OpenEndingTalk(GameObject obj)
    {
        PlayTalk(m_ChallengeOpenEnd.uOutpost[1]);
    }

    /// <summary>
    /// Plays a talk in the shared talk window on MainScreen. The window prefab is loaded, parented
    /// and placed on first use and reused afterwards. A talk id of 0 is ignored.
    /// </summary>
    void PlayTalk(uint talkID)
    {
        if (talkID != 0)
        {
            if (MainScreen.self.m_TalkWnd == null)
            {
                MainScreen.self.m_TalkWnd = GData.dataLoadManager.LoadObject("TalkWnd", "ResGUI/TalkWnd/").GetComponent<TalkWnd>();
                MainScreen.self.m_TalkWnd.transform.parent = MainScreen.self.transform;
                MainScreen.self.m_TalkWnd.transform.localPosition = MainScreen.self.m_TalkWndLocPos;
                NGUITools.SetActive(MainScreen.self.m_TalkWnd.gameObject, true);
            }

            MainScreen.self.m_TalkWnd.ObjShow(true);

            MainScreen.self.m_TalkWnd.MainTalkPlay(talkID, null, false);
        }
    }

    /// <summary>
    /// Re-checks board visibility every frame while the bonus panel is open and its panel's
    /// CheckVisibility flag is set, so boards scrolled into view get filled and placed.
    /// </summary>
    void LateUpdate()
    {
        if (m_ChangeBonusTypeWnd.activeSelf && m_ItemBoardReset.panel.CheckVisibility)
        {
            UpdateItemWidges();
        }
    }

    /// <summary>
    /// A hero is usable when it is on the allowed list and either its position has no required map
    /// or that map's record carries flag bit 2. For allowed ids 501 and 502 at positions 0 and 1
    /// with required maps 0 and 9003, hero 501 is always usable and hero 502 only once map 9003's
    /// record has the bit. Ids not on the list return false.
    /// </summary>
    bool CheckHero(uint HeroID)
    {
        int pos;
        if (m_HeroIDs.TryGetValue(HeroID, out pos))
        {
            uint MapID;
            // The required map is read at the hero's position; a zero there means no condition.
            if (m_ChallengeBeforeMap.uOutpost[pos] == 0)
            {
                return true;
            }
            else if (m_BeforeMapIDs.TryGetValue(pos, out MapID))
            {
                DB_CHALLENGEMAP_DATA tempData = new DB_CHALLENGEMAP_DATA();
                if (m_ChallengeMapDatas.TryGetValue(MapID, out tempData))
                {
                    uint conMemory = Convert.ToUInt32(Math.Pow(2, 1));
                    if ((tempData.nConditionFlag & conMemory) != 0)
                    {
                        return true;
                    }
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Plays the overlay tween backwards; ShowAllTypeCallBack deactivates the overlay afterwards.
    /// </summary>
    public void CloseShowAllTypeWnd()
    {
        m_ShowAllTypeTween.Play(false);
    }

    /// <summary>
    /// Called when the tween finishes. The overlay is deactivated only when its local y is below 0,
    /// so a finish at y 0 or above leaves it active.
    /// </summary>
    public void ShowAllTypeCallBack()
    {
        if (m_ShowAllTypeWnd.transform.localPosition.y < 0)
        {
            m_ShowAllTypeWnd.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the mission panel: the next all-reward tier, its item icons, and one status row per
    /// map of both stories. DestroyImmediate removes the old rows at once, so the grid reposition
    /// at the end sees only the new ones.
    /// </summary>
    public void CreateStatusObj(ChallengeStarData[] datas)
    {
        foreach (var obj in m_StatusObjList.Values)
            GameObject.DestroyImmediate(obj.gameObject);

        m_StatusObjList.Clear();

        // Counts per map for the current special map only; a later result for the same map
        // overwrites an earlier one.
        Dictionary<uint, int> MissionData = new Dictionary<uint, int>();
        foreach(ChallengeStarData data in m_MissionData.aChallengeMapResults)
        {
            if (data.uSpMapID != m_NowChallengeMap.uSpMapID) continue;
            MissionData[data.uMapID] = data.iTotalCount;
        }

        // Finds the first tier whose threshold, read from pName, is above the current total. With
        // thresholds 10, 20 and 30 and a total of 15, the tier at index 1 is chosen, the title
        // gets 2 and the status reads 15/20. With a total of 30 or more no tier is found and the
        // clear marker shows.
        int nowIndex = 0;
        _SPECIALITEMDATA_ GetRewardData = null;
        for (int i = 0; i < m_AllStarDataList.Count; i++)
        {
            if (Convert.ToInt32(m_AllStarDataList[i].pName) > m_AllTotalStar)
            {
                GetRewardData = m_AllStarDataList[i];
                nowIndex = i;
                break;
            }
        }
        m_RewardList.SetActive(GetRewardData != null);
        m_MissionClear.SetActive(GetRewardData == null);
        if (GetRewardData != null)
        {
            m_MissionTitle.text = string.Format(_STRINGDATA_.GetString(10643), nowIndex + 1);
            m_MissionStatus.text = string.Format("{0}/{1}", m_AllTotalStar, GetRewardData.pName);

            List<uint> ItemId = new List<uint>();
            foreach (int id in GetRewardData.nItem)
            {
                ItemId.Add((uint)id);
            }

            // Up to five reward icons are shown; slots past the item count or with missing item
            // data are hidden, so m_ItemPic and m_ItemObj need at least five entries.
            for (int i = 0; i < 5; i++)
            {
                if (ItemId.Count >= (i + 1))
                {
                    _ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ItemId[i]);
                    if (data != null)
                    {
                        m_ItemPic[i].LoadAndSetIconExbyItemIcon(data.pIcon, data.pPath, null, null);
                        m_ItemObj[i].SetActive(true);
                    }
                    else
                    {
                        m_ItemObj[i].SetActive(false);
                    }
                }
                else
                {
                    m_ItemObj[i].SetActive(false);
                }
            }
        }
        else
        {
            // With every tier reached, the title uses the format string without arguments and the
            // status shows the total alone.
            m_MissionTitle.text = _STRINGDATA_.GetString(10643);
            m_MissionStatus.text = m_AllTotalStar.ToString();
        }

        // Rows follow story A then story B order and skip zero ids; a map without results gets a
        // count of 0.
        foreach (uint uID in m_ChallengeStoryA.uOutpost)
        {
            if (uID == 0)
                continue;
            int count = 0;
            if (MissionData.TryGetValue(uID, out count))
            {
                m_StatusObjList.Add(uID, ChallengeMapStatus.Create(m_MissionStatusGrid.transform, uID, count));
            }
            else
            {
                m_StatusObjList.Add(uID, ChallengeMapStatus.Create(m_MissionStatusGrid.transform, uID, 0));
            }
        }
        foreach (uint uID in m_ChallengeStoryB.uOutpost)
        {
            if (uID == 0)
                continue;
            int count = 0;
            if (MissionData.TryGetValue(uID, out count))
            {
                m_StatusObjList.Add(uID, ChallengeMapStatus.Create(m_MissionStatusGrid.transform, uID, count));
            }
            else
            {
                m_StatusObjList.Add(uID, ChallengeMapStatus.Create(m_MissionStatusGrid.transform, uID, 0));
            }
        }
        m_MissionStatusGrid.Reposition();
    }

    /// <summary>
    /// Rebuilds the bonus boards for the current tab. The clip range and position are reset and any
    /// SpringPanel is removed, so a scroll left over from the previous list stops instead of moving
    /// the new one.
    /// </summary>
    void OnOpenBonusWnd()
    {
        m_ItemBoardReset.panel.clipRange = new Vector4(0, -100, m_ItemBoardReset.panel.clipRange.z, m_ItemBoardReset.panel.clipRange.w);
        m_ItemBoardReset.gameObject.transform.localPosition = new Vector3(0, 0, -10);
        SpringPanel p = m_ItemBoardReset.gameObject.GetComponent<SpringPanel>();
        if (p != null)
        {
            Destroy(p);
        }
        // Old boards are destroyed and the list cleared before new ones are made, so
        // UpdateItemWidges only sees the current tab's boards.
        if (m_ItemBoardObjList != null)
        {
            foreach (var iter in m_ItemBoardObjList)
            {
                DestroyObject(iter.gameObject);
            }
            m_ItemBoardObjList.Clear();
        }
        List<_SPECIALITEMDATA_> StarList = new List<_SPECIALITEMDATA_>();
        bool IsCleared = true;
        if (m_BonusWndType)
        {
            StarList = m_AllStarDataList;
        }
        else
        {
            StarList = m_AccmulatePointDataList;
        }

        IsCleared = false;

        // Boards are built column by column over five columns, with index = row * 5 + column, but
        // the y position depends only on the index, 180 units apart. With seven entries, column 0
        // builds indices 0 and 5, column 1 builds 1 and 6, and columns 2 to 4 build one each;
        // index 5 sits at y -900. The first board of each column comes from Create and each later
        // one is cloned from the previous board.
        for (int i = 0; i < 5; i++)
        {
            ChallengeBonusItemBoard tempObj = null;

            int row = 0;
            while (true)
            {
                int index = row * 5 + i;
                if (index >= StarList.Count) break;

                Vector3 BoardPos = new Vector3(0, 0 - 180 * index, 0);
                // State per board: 0 while the threshold in pName is above the total, then 1 if
                // bit 2^index is clear in the claim flags and 2 if it is set. Index 3 tests bit
                // value 8.
                uint bit = Convert.ToUInt32(Math.Pow(2, index));
                byte getType = 0;
                if (m_BonusWndType)
                {
                    if (Convert.ToInt32(StarList[index].pName) <= m_AllTotalStar)
                    {
                        getType = (m_ChallengeData.uAllStarGetflag & bit) == 0 ? (byte)1 : (byte)2;
                    }
                }
                else
                {
                    if (Convert.ToInt32(StarList[index].pName) <= m_TotalStars)
                    {
                        getType = (m_ChallengeData.uGetflag & bit) == 0 ? (byte)1 : (byte)2;
                    }
                }

                if (tempObj == null)
                {
                    var result = ChallengeBonusItemBoard.Create(m_ItemGrid, BoardPos, StarList[index], IsCleared, getType, ClickGetItem);
                    m_ItemBoardObjList.Add(result);
                    tempObj = result;
                }
                else
                {
                    tempObj = ChallengeBonusItemBoard.Clone(tempObj, BoardPos, StarList[index], IsCleared, getType, ClickGetItem);
                    m_ItemBoardObjList.Add(tempObj);
                }

                // 最初は隠しておく
                tempObj.enabled = false;
                ++row;
            }
        }
        // Enables and fills the boards that already lie inside the clip area.
        UpdateItemWidges();
    }

    /// <summary>
    /// Handles a board's claim button. Below the threshold it shows an alert. At or above it, a
    /// claim packet is sent only when the board's state is 1, and a board in state 2 does nothing.
    /// </summary>
    private void ClickGetItem(ChallengeBonusItemBoard obj)
    {
        m_GetItemTarget = obj;
        if (m_BonusWndType)
        {
            if (Convert.ToInt32(m_GetItemTarget.m_SpecialItemData.pName) > m_AllTotalStar)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9022), null);
                return;
            }
            else
            {
                if (m_GetItemTarget.bGetType == 1)
                {
                    // The all-reward claim carries the reward id and the special map id; the
                    // accumulate branch below sends the same fields in its own packet type.
                    NetworkTask.PostPacket(new C2M_GetChallengeAllItem { uItemID = m_GetItemTarget.m_SpecialItemData.id, uSpMapID = m_ChallengeData.uSpMapID });
                }
            }
        }
        else
        {
            if (Convert.ToInt32(m_GetItemTarget.m_SpecialItemData.pName) > m_TotalStars)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9022), null);
                return;
            }
            else
            {
                if (m_GetItemTarget.bGetType == 1)
                {
                    NetworkTask.PostPacket(new C2M_GetChallengeAccItem { uItemID = m_GetItemTarget.m_SpecialItemData.id, uSpMapID = m_ChallengeData.uSpMapID });
                }
            }
        }
    }

    /// <summary>
    /// Enables the boards whose centre lies inside the clip rectangle and disables the rest.
    /// Horizontally the bounds run from x - z/2 to x + z/2. Vertically they run from y - w/2 to y +
    /// w/2, shifted by minus the grid's local y and widened by 81 on each side. For clip (0, -100,
    /// 600, 800) and grid y 0, x runs from -300 to 300 and y from -581 to 381.
    /// </summary>
    void UpdateItemWidges()
    {
        if (m_ItemBoardObjList.Count <= 0)
        {
            return;
        }

        float halfClipRight = m_ItemBoardReset.panel.clipRange.x - (m_ItemBoardReset.panel.clipRange.z / 2);
        float halfClipLeft = m_ItemBoardReset.panel.clipRange.x + (m_ItemBoardReset.panel.clipRange.z / 2);
        float halfClipTop = m_ItemBoardReset.panel.clipRange.y - (m_ItemBoardReset.panel.clipRange.w / 2) - m_ItemGrid.localPosition.y - 81f;
        float halfClipBottom = m_ItemBoardReset.panel.clipRange.y + (m_ItemBoardReset.panel.clipRange.w / 2) - m_ItemGrid.localPosition.y + 81f;

        foreach (var iter in this.m_ItemBoardObjList)
        {
            bool nextEnable = iter.m_Center.x >= halfClipRight && iter.m_Center.x <= halfClipLeft && iter.m_Center.y >= halfClipTop && iter.m_Center.y <= halfClipBottom;
            // Remembers whether the board was enabled before this pass, so its SetData runs only
            // when it goes from disabled to enabled, not every frame.
            bool isChanged = iter.enabled;

            iter.enabled = nextEnable;

            // 画面に出たらセットだ
            if (!isChanged && iter.enabled)
            {
                iter.SetData();
            }

            // Enabled boards are moved to their stored centre on each pass.
            if (iter.enabled)
            {
                iter.transform.localPosition = iter.m_Center;
            }
        }
        // Refresh makes the panel pick up the widgets enabled or moved above.
        m_ItemBoardReset.panel.Refresh();
    }

    /// <summary>
    /// Fills the quest area for a map record: the memory button tint, three star icons from bits 4,
    /// 16 and 256, the title and three quest labels from the map config, then starts the portrait
    /// animation. A map with no config keeps the previous title and labels.
    /// </summary>
    void SetQuestArea(DB_CHALLENGEMAP_DATA data)
    {
        if (m_Target != null)
        {
            m_Target.m_SelectObj.SetActive(true);
        }

        uint conMemory = Convert.ToUInt32(Math.Pow(2, 1));
        uint conStarA = Convert.ToUInt32(Math.Pow(2, 2));
        uint conStarB = Convert.ToUInt32(Math.Pow(2, 4));
        uint conStarC = Convert.ToUInt32(Math.Pow(2, 8));

        m_MemoryBtnPic.color = (data.nConditionFlag & conMemory) == 0 ? Color.gray : Color.white;
        m_MemoryBtnPic2.color = (data.nConditionFlag & conMemory) == 0 ? Color.gray : Color.white;

        m_StarPics[0].LoadAndSetIconExbyAtlas((data.nConditionFlag & conStarA) != 0 ? "MissionMark_L" : "MissionMark_D", "ui25", true);
        m_StarPics[1].LoadAndSetIconExbyAtlas((data.nConditionFlag & conStarB) != 0 ? "MissionMark_L" : "MissionMark_D", "ui25", true);
        m_StarPics[2].LoadAndSetIconExbyAtlas((data.nConditionFlag & conStarC) != 0 ? "MissionMark_L" : "MissionMark_D", "ui25", true);

        TELRELIN.GameData._CHALLENGEMAPDATA_ mapData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._CHALLENGEMAPDATA_>.GetData(data.uMapID);
        if (mapData != null)
        {
            m_StoryTitle.text = mapData.pName;
            SetQuestLabel(mapData.uAchievement1, mapData.uAchievementNum1, m_Quest1);
            SetQuestLabel(mapData.uAchievement2, mapData.uAchievementNum2, m_Quest2);
            SetQuestLabel(mapData.uAchievement3, mapData.uAchievementNum3, m_Quest3);
        }
        
        StartCoroutine(SetHeroPic());
    }

    /// <summary>
    /// Swaps the portrait in three half-second steps: it slides out to x -1000 while the talk fades
    /// out, loads the new portrait and text, slides in to x -250, then fades the talk back in. The
    /// whole swap takes about 1.5 seconds, and m_bAnim blocks map clicks during it.
    /// </summary>
    IEnumerator SetHeroPic()
    {
        m_bAnim = true;
        TweenPosition.Begin(m_HeroPicObj, 0.5f, new Vector3(-1000, m_HeroPicObj.transform.localPosition.y, m_HeroPicObj.transform.localPosition.z));
        TweenAlpha.Begin(m_TalkBlock, 0.5f, 0);
        TweenAlpha.Begin(m_Talk.gameObject, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        // The talk id is read from m_NowChallengeMap after the first wait, not when the coroutine
        // started.
        TELRELIN.GameData._MAINTALKDATA_ talkData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAINTALKDATA_>.GetData(m_NowChallengeMap.uTalkID);
        if (talkData == null) { m_bAnim = false; yield break; }
        Debug.Log(talkData.uHeroID);
        string HeroPic = GData.PlayerParams.GetTalkCharaPic(talkData.uHeroID, talkData.bAwake);
        TELRELIN.GameData._HEROGROUPDATA_ groupData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(talkData.uHeroID);
        if (groupData == null) { m_bAnim = false; yield break; }
        m_HeroPic.LoadAndSetIconExbyCharaPic(HeroPic);
        m_HeroPic.pivot = UIWidget.Pivot.TopLeft;
        // Portrait is placed top-left at (40, -580) shifted by the hero group's centre offset. A
        // talk id or hero id with no data ends the animation early and clears m_bAnim.
        m_HeroPic.transform.localPosition = new Vector3(40, -580, 0) + new Vector3(groupData.nCenterX, groupData.nCenterY, m_HeroPic.transform.localPosition.z);
        m_Talk.text = talkData.pTalk;
        TweenPosition.Begin(m_HeroPicObj, 0.5f, new Vector3(-250, m_HeroPicObj.transform.localPosition.y, m_HeroPicObj.transform.localPosition.z));
        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(m_TalkBlock, 0.5f, 1);
        TweenAlpha.Begin(m_Talk.gameObject, 0.5f, 1);
        yield return new WaitForSeconds(0.5f);
        m_bAnim = false;
    }

    /// <summary>
    /// Writes one quest condition. The second value's meaning depends on the condition: a count for
    /// limit conditions, a hero group id or hero id for named-hero conditions, an EquipAttribType
    /// value shown by its enum name, or an offset added to string id 1172 for group conditions, so
    /// a value of 3 shows string 1175. Failed hero lookups fall back to string 4312, and unknown
    /// conditions clear the label.
    /// </summary>
    void SetQuestLabel(uint quest, uint times, UILabel label)
    {
        TELRELIN.GameData._HEROGROUPDATA_ heroGroup = null;
        TELRELIN.GameData._HERODATA_ heroData = null;
        switch ((TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement)quest)
        {
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.NormalCanGet:
                label.text = TELRELIN.GameData._STRINGDATA_.GetString(10604);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.HeroLimitDie:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10605), times);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.AppointHeroWin:
                // Group conditions resolve the group's uHeroXID to a hero name; a missing group or
                // hero gives the fallback string.
                heroGroup = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(times);
                label.text = heroGroup != null ? TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroGroup.uHeroXID) != null ? String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10606), TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroGroup.uHeroXID).pName) : TELRELIN.GameData._STRINGDATA_.GetString(4312) : TELRELIN.GameData._STRINGDATA_.GetString(4312);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.SkillNotUseForMyTeam:
                label.text = TELRELIN.GameData._STRINGDATA_.GetString(10607);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.SkillNotUseForEnemy:
                label.text = TELRELIN.GameData._STRINGDATA_.GetString(10608);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.UseSkillLimitTimes:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10609), times);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.BubbleUseLimitTimes:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10610), times);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.UseHeroLimitNum:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10611), times);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.EnemyAppointHeroNoDie:
                heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(times);
                label.text = heroData != null ? String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10612), heroData.pName) : TELRELIN.GameData._STRINGDATA_.GetString(4312);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.EnemyAppointHeroNoDieAndHPBiggerThan50:
                heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(times);
                label.text = heroData != null ? String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10613), heroData.pName) : TELRELIN.GameData._STRINGDATA_.GetString(4312);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.EnemyAppointHeroNoDieAndHPBiggerThan75:
                heroData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(times);
                label.text = heroData != null ? String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10614), heroData.pName) : TELRELIN.GameData._STRINGDATA_.GetString(4312);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.LimitRoundKillAllEnemy:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10615), times);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.AppointHeroUnUse:
                heroGroup = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HEROGROUPDATA_>.GetData(times);
                label.text = heroGroup != null ? TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroGroup.uHeroXID) != null ? String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10631), TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetData(heroGroup.uHeroXID).pName) : TELRELIN.GameData._STRINGDATA_.GetString(4312) : TELRELIN.GameData._STRINGDATA_.GetString(4312);
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.AppointTypeWin:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10632), ((TELRELIN.EquipAttribType)times).ToString());
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.AppointTypeUnUse:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10633), ((TELRELIN.EquipAttribType)times).ToString());
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.AppointGroupWin:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10634), TELRELIN.GameData._STRINGDATA_.GetString(1172u + times));
                break;
            case TELRELIN.GameData._CHALLENGEMAPDATA_.Achievement.AppointGroupUnUse:
                label.text = String.Format(TELRELIN.GameData._STRINGDATA_.GetString(10635), TELRELIN.GameData._STRINGDATA_.GetString(1172u + times));
                break;
            default:
                label.text = String.Empty;
                break;
        }
    }

    /// <summary>
    /// Calls Reset on every B branch map object without rebuilding the grid.
    /// </summary>
    public void ResetBMapObj()
    {
        foreach (var i in m_StoryBMaps.Values)
        {
            i.Reset();
        }
    }

    /// <summary>
    /// Rebuilds all map objects and chooses the focus. The shared route holds story A entries up to
    /// the first index where story B has a map; from there the A and B branches run side by side in
    /// separate grids placed after the shared route. A map is open when the map before it carries
    /// flag bit 2.
    /// </summary>
    public void SetMapObj(bool buyBStory = false)
    {
        // After story B is bought, its record as the purchase reply left it in PlayerParams.
        if (buyBStory)
            m_ChallengeData = GData.PlayerParams.m_ChallengeData[m_SpMapID];
        // Scroll position and clip are reset to the start before the layout; GoToNewestMap scrolls
        // from here.
        m_DraggablePanel.panel.clipRange = new Vector4(0, -60, m_DraggablePanel.panel.clipRange.z, m_DraggablePanel.panel.clipRange.w);
        m_DraggablePanel.gameObject.transform.localPosition = new Vector3(0, 0, m_DraggablePanel.gameObject.transform.localPosition.z);
        uint lastMapId = 0;
        uint lastBeforeMapId = 0;
        uint lastMapId2 = 0;
        uint lastMapId3 = 0;
        bool doStoryAll = false;

        // Destroy only takes effect at the end of the frame, so DetachChildren empties the grid
        // now; without it, childCount and Reposition below would still count the old maps.
        if (m_AllStoryGrid.transform.childCount != 0)
        {
            for (int i = 0; i < m_AllStoryGrid.transform.childCount; i++)
            {
                GameObject obj = m_AllStoryGrid.transform.GetChild(i).gameObject;
                GameObject.Destroy(obj);
            }
            m_AllStoryGrid.gameObject.transform.DetachChildren();
        }
        // Origin of the shared route grid; the branch grids are placed relative to it.
        m_AllStoryGrid.gameObject.transform.localPosition = new Vector3(-245, -60, 0);

        if (m_StoryAGrid.transform.childCount != 0)
        {
            for (int i = 0; i < m_StoryAGrid.transform.childCount; i++)
            {
                GameObject obj = m_StoryAGrid.transform.GetChild(i).gameObject;
                GameObject.Destroy(obj);
            }
            m_StoryAGrid.gameObject.transform.DetachChildren();
        }
        if (m_StoryBGrid.transform.childCount != 0)
        {
            for (int i = 0; i < m_StoryBGrid.transform.childCount; i++)
            {
                GameObject obj = m_StoryBGrid.transform.GetChild(i).gameObject;
                GameObject.Destroy(obj);
            }
            m_StoryBGrid.gameObject.transform.DetachChildren();
        }

        m_AllStoryGrid.Reposition();
        m_StoryAGrid.Reposition();
        m_StoryBGrid.Reposition();

        m_StoryAllMaps.Clear();
        m_StoryAMaps.Clear();
        m_StoryBMaps.Clear();

        // Shared route: stops at the first index where story B has a map, or at the first zero A
        // id.
        for (int i = 0; i < m_ChallengeStoryA.uOutpost.Length; i++)
        {
            if (m_ChallengeStoryB.uOutpost[i] != 0)
                break;

            DB_CHALLENGEMAP_DATA mapData = new DB_CHALLENGEMAP_DATA();
            DB_CHALLENGEMAP_DATA mapDataBefore = new DB_CHALLENGEMAP_DATA();
            // A map without a server record gets a zero-flag placeholder, which is stored so later
            // lookups find it and the map shows no progress. Talk ids come from the cType 7 entry
            // at the same index.
            if (!m_ChallengeMapDatas.TryGetValue(m_ChallengeStoryA.uOutpost[i], out mapData))
            {
                mapData = new DB_CHALLENGEMAP_DATA();
                mapData.lAid = GData.PlayerParams.m_SelfData.login_id;
                mapData.uSpMapID = m_SpMapID;
                mapData.uMapID = m_ChallengeStoryA.uOutpost[i];
                mapData.uTalkID = m_ChallengeTalkA.uOutpost[i];
                mapData.nConditionFlag = 0;
                m_ChallengeMapDatas.Add(mapData.uMapID, mapData);
            }
            else
            {
                mapData.uTalkID = m_ChallengeTalkA.uOutpost[i];
            }

            bool isLaunched = true;

            // The first map is always open and becomes the default selection. A later map is
            // closed unless the record before it has flag bit 2; that record exists because the
            // previous iteration stored it.
            if (i == 0)
            {
                m_NowChallengeMap = mapData;
                isLaunched = true;
            }
            else if(m_ChallengeMapDatas.TryGetValue(m_ChallengeStoryA.uOutpost[i - 1], out mapDataBefore))
            {
                uint conSummon = Convert.ToUInt32(Math.Pow(2, 1));
                if ((mapDataBefore.nConditionFlag & conSummon) == 0)
                {
                    isLaunched = false;
                }
            }

            if (mapData.uMapID == 0)
            {
                break;
            }

            // Map objects sit 315 units apart by index.
            ChallengeMapObj mapObj = ChallengeMapObj.Create(m_AllStoryGrid.transform, new Vector3(i * m_MapX, 0, -1), isLaunched, mapData, ClickMapObj, mapDataBefore, true, false);

            if (m_NowChallengeMap == mapData)
            {
                m_Target = mapObj;
            }
            m_StoryAllMaps.Add(mapObj.m_ChallengeMapData.uMapID, mapObj);

            // lastMapId3 tracks the last map with flag bit 2. When the final map has the bit,
            // lastMapId keeps the value set one step earlier, which is that same final map if the
            // map before it also has the bit.
            uint conSummon2 = Convert.ToUInt32(Math.Pow(2, 1));
            if ((mapData.nConditionFlag & conSummon2) != 0)
            {
                lastMapId3 = m_ChallengeStoryA.uOutpost[i];
                // When a map is cleared, the next A map becomes the focus target. The i + 1 lookup
                // is skipped at the last A entry.
                if (i + 1 < m_ChallengeStoryA.uOutpost.Length && m_ChallengeStoryA.uOutpost[i + 1] != 0)
                {
                    lastMapId = m_ChallengeStoryA.uOutpost[i + 1];
                }
            }
        }
        m_AllStoryGrid.Reposition();

        // Branch grids start just past the shared route. With the grid at x -245 and three shared
        // maps, tempPos is -245 + 3 * 315 + 5 = 705; the A branch sits 65 above the route and the
        // B branch 65 below.
        float tempPos = m_AllStoryGrid.transform.localPosition.x + (m_AllStoryGrid.transform.childCount * m_MapX) + 5;
        m_StoryAGrid.transform.localPosition = new Vector3(tempPos, m_AllStoryGrid.transform.localPosition.y + 65, m_AllStoryGrid.transform.localPosition.z);
        m_StoryBGrid.transform.localPosition = new Vector3(tempPos, m_AllStoryGrid.transform.localPosition.y - 65, m_AllStoryGrid.transform.localPosition.z);

        // A branch: only indices where both stories have a map. lastBeforeMapId ends as the last
        // such A map.
        for (int i = 0; i < m_ChallengeStoryA.uOutpost.Length; i++)
        {
            bool isLaunched = true;

            if (m_ChallengeStoryB.uOutpost[i] == 0)
                continue;

            if(m_ChallengeStoryA.uOutpost[i] == 0 && m_ChallengeStoryB.uOutpost[i] != 0)
                continue;

            lastBeforeMapId = m_ChallengeStoryA.uOutpost[i];

            DB_CHALLENGEMAP_DATA mapData = new DB_CHALLENGEMAP_DATA();
            DB_CHALLENGEMAP_DATA mapDataBefore = new DB_CHALLENGEMAP_DATA();
            if (!m_ChallengeMapDatas.TryGetValue(m_ChallengeStoryA.uOutpost[i], out mapData))
            {
                mapData = new DB_CHALLENGEMAP_DATA();
                mapData.lAid = GData.PlayerParams.m_SelfData.login_id;
                mapData.uSpMapID = m_SpMapID;
                mapData.uMapID = m_ChallengeStoryA.uOutpost[i];
                mapData.uTalkID = m_ChallengeTalkA.uOutpost[i];
                mapData.nConditionFlag = 0;
                m_ChallengeMapDatas.Add(mapData.uMapID, mapData);
            }
            else
            {
                mapData.uTalkID = m_ChallengeTalkA.uOutpost[i];
            }
            if (m_ChallengeMapDatas.TryGetValue(m_ChallengeStoryA.uOutpost[i - 1], out mapDataBefore))
            {
                uint conSummon = Convert.ToUInt32(Math.Pow(2, 1));
                if ((mapDataBefore.nConditionFlag & conSummon) == 0)
                {
                    isLaunched = false;
                }
            }
            ChallengeMapObj mapObj = ChallengeMapObj.Create(m_StoryAGrid.transform, new Vector3(i * m_MapX, 0, -1), isLaunched, mapData, ClickMapObj, mapDataBefore, true, false);

            if (m_NowChallengeMap == mapData)
            {
                m_Target = mapObj;
            }
            m_StoryAMaps.Add(mapObj.m_ChallengeMapData.uMapID, mapObj);

            uint conSummon2 = Convert.ToUInt32(Math.Pow(2, 1));
            if ((mapData.nConditionFlag & conSummon2) != 0)
            {
                lastMapId3 = m_ChallengeStoryA.uOutpost[i];
                if (i + 1 < m_ChallengeStoryA.uOutpost.Length && m_ChallengeStoryA.uOutpost[i + 1] != 0)
                {
                    lastMapId = m_ChallengeStoryA.uOutpost[i + 1];
                }
            }
        }
        m_StoryAGrid.Reposition();

        // doStoryAll tells GoToNewestMap which A grid holds lastMapId: true for the shared route,
        // and false for the A branch or when the id is in neither.
        ChallengeMapObj test = null;
        ChallengeMapObj test2 = null;
        if (m_StoryAllMaps.TryGetValue(lastMapId, out test))
        {
            doStoryAll = true;
        }
        if (m_StoryAMaps.TryGetValue(lastMapId, out test2))
        {
            doStoryAll = false;
        }

        // B branch: the first B map opens from the A map just before the split, and each later one
        // from the previous B map.
        for (int i = 0; i < m_ChallengeStoryB.uOutpost.Length; i++)
        {
            bool isLaunched = true;

            if (m_ChallengeStoryB.uOutpost[i] == 0)
                continue;

            DB_CHALLENGEMAP_DATA mapData = new DB_CHALLENGEMAP_DATA();
            if (!m_ChallengeMapDatas.TryGetValue(m_ChallengeStoryB.uOutpost[i], out mapData))
            {
                mapData = new DB_CHALLENGEMAP_DATA();
                mapData.lAid = GData.PlayerParams.m_SelfData.login_id;
                mapData.uSpMapID = m_SpMapID;
                mapData.uMapID = m_ChallengeStoryB.uOutpost[i];
                mapData.uTalkID = m_ChallengeTalkB.uOutpost[i];
                mapData.nConditionFlag = 0;
                m_ChallengeMapDatas.Add(mapData.uMapID, mapData);
            }
            else
            {
                mapData.uTalkID = m_ChallengeTalkB.uOutpost[i];
            }

            DB_CHALLENGEMAP_DATA mapData2 = new DB_CHALLENGEMAP_DATA();

            if (m_ChallengeStoryB.uOutpost[i - 1] == 0)
            {
                if (m_ChallengeMapDatas.TryGetValue(m_ChallengeStoryA.uOutpost[i - 1], out mapData2))
                {
                    uint conSummon = Convert.ToUInt32(Math.Pow(2, 1));
                    if ((mapData2.nConditionFlag & conSummon) == 0)
                    {
                        isLaunched = false;
                    }
                }
            }
            else
            {
                if (m_ChallengeMapDatas.TryGetValue(m_ChallengeStoryB.uOutpost[i - 1], out mapData2))
                {
                    uint conSummon = Convert.ToUInt32(Math.Pow(2, 1));
                    if ((mapData2.nConditionFlag & conSummon) == 0)
                    {
                        isLaunched = false;
                    }
                }
            }

            // With cBuyFlag 1, Create gets true as its seventh argument and an unopened first B
            // map can become the B focus target. Without it, only maps with flag bit 2 move the B
            // target.
            if(m_ChallengeData.cBuyFlag == 1)
            {
                ChallengeMapObj mapObj = ChallengeMapObj.Create(m_StoryBGrid.transform, new Vector3(i * m_MapX, 0, -1), isLaunched, mapData, ClickMapObj, mapData2, true, true);

                if (m_NowChallengeMap == mapData)
                {
                    m_Target = mapObj;
                }

                m_StoryBMaps.Add(mapObj.m_ChallengeMapData.uMapID, mapObj);

                uint conSummon2 = Convert.ToUInt32(Math.Pow(2, 1));
                // Same rule as for A: a map with bit 2 makes the next B map the target, or itself
                // when it is the last one.
                if ((mapData.nConditionFlag & conSummon2) != 0)
                {
                    lastMapId2 = m_ChallengeStoryB.uOutpost[i];
                    if(i + 1 < m_ChallengeStoryB.uOutpost.Length && m_ChallengeStoryB.uOutpost[i + 1] != 0)
                    {
                        lastMapId2 = m_ChallengeStoryB.uOutpost[i + 1];
                    }
                }
                else
                {
                    if(m_ChallengeStoryB.uOutpost[i - 1] == 0)
                    {
                        if(m_ChallengeStoryA.uOutpost[i - 1] != 0)
                        {
                            lastMapId2 = m_ChallengeStoryB.uOutpost[i];
                        }
                    }
                }
            }
            else
            {
                ChallengeMapObj mapObj = ChallengeMapObj.Create(m_StoryBGrid.transform, new Vector3(i * m_MapX, 0, -1), isLaunched, mapData, ClickMapObj, mapData2, false, true);

                if (m_NowChallengeMap == mapData)
                {
                    m_Target = mapObj;
                }

                m_StoryBMaps.Add(mapObj.m_ChallengeMapData.uMapID, mapObj);

                uint conSummon2 = Convert.ToUInt32(Math.Pow(2, 1));
                if ((mapData.nConditionFlag & conSummon2) != 0)
                {
                    lastMapId2 = m_ChallengeStoryB.uOutpost[i];
                    if (i + 1 < m_ChallengeStoryB.uOutpost.Length && m_ChallengeStoryB.uOutpost[i + 1] != 0)
                    {
                        lastMapId2 = m_ChallengeStoryB.uOutpost[i + 1];
                    }
                }
            }
        }
        m_StoryBGrid.Reposition();

        // The result of the last challenge battle, as recorded in PlayerParams, decides the focus.
        uint beforeMapID = GData.PlayerParams.m_LastChallengeMapID;
        bool Win = GData.PlayerParams.m_LastChallengeWin;
        bool FirstWin = GData.PlayerParams.m_LastChallengeFirstWin;
        bool IsStoryA = false;
        bool IsStoryB = false;

        // Checks whether the last battle map belongs to this event's stories.
        if(beforeMapID != 0)
        {
            foreach(uint MapID in m_ChallengeStoryA.uOutpost)
            {
                if(beforeMapID == MapID)
                {
                    IsStoryA = true;
                }
            }
            foreach (uint MapID in m_ChallengeStoryB.uOutpost)
            {
                if (beforeMapID == MapID)
                {
                    IsStoryB = true;
                }
            }
        }

        // A first win focuses the newest open map, while a repeat win or a loss returns to the map
        // just played. A last map outside this event, or none at all, also focuses the newest map.
        if(beforeMapID != 0)
        {
            if (IsStoryA || IsStoryB)
            {
                if (Win)
                {
                    if (FirstWin)
                    {
                        // When the last A branch map is also the last one with bit 2 and story B
                        // is bought, lastMapId is dropped so GoToNewestMap falls through to the B
                        // target. For example, branch A maps 11 and 12 both with the bit give
                        // lastMapId 12, lastMapId3 12 and lastBeforeMapId 12.
                        if(lastBeforeMapId == lastMapId && lastMapId3 == lastMapId && m_ChallengeData.cBuyFlag != 0)
                        {
                            lastMapId = 0;
                        }
                        GoToNewestMap(lastMapId, lastMapId2, doStoryAll);
                    }
                    else
                    {
                        // doStoryA picks the grid holding the played A map. It stays true for a B
                        // map, where GoToNewestMap ignores it because nextMapA is 0.
                        bool doStoryA = true;
                        if (IsStoryA)
                        {
                            ChallengeMapObj allMap = null;
                            ChallengeMapObj aMap = null;
                            if (m_StoryAllMaps.TryGetValue(beforeMapID, out allMap))
                            {
                                doStoryA = true;
                            }
                            if (m_StoryAMaps.TryGetValue(beforeMapID, out aMap))
                            {
                                doStoryA = false;
                            }
                            GoToNewestMap(beforeMapID, 0, doStoryA);
                        }
                        if (IsStoryB)
                        {
                            GoToNewestMap(0, beforeMapID, doStoryA);
                        }
                    }
                }
                else
                {
                    bool doStoryA = true;
                    if (IsStoryA)
                    {
                        ChallengeMapObj allMap = null;
                        ChallengeMapObj aMap = null;
                        if (m_StoryAllMaps.TryGetValue(beforeMapID, out allMap))
                        {
                            doStoryA = true;
                        }
                        if (m_StoryAMaps.TryGetValue(beforeMapID, out aMap))
                        {
                            doStoryA = false;
                        }
                        GoToNewestMap(beforeMapID, 0, doStoryA);
                    }
                    if (IsStoryB)
                    {
                        GoToNewestMap(0, beforeMapID, doStoryA);
                    }
                }
            }
            else
            {
                if (lastBeforeMapId == lastMapId && lastMapId3 == lastMapId && m_ChallengeData.cBuyFlag != 0)
                {
                    lastMapId = 0;
                }
                GoToNewestMap(lastMapId, lastMapId2, doStoryAll);
            }
        }
        else
        {
            if (lastBeforeMapId == lastMapId && lastMapId3 == lastMapId && m_ChallengeData.cBuyFlag != 0)
            {
                lastMapId = 0;
            }
            GoToNewestMap(lastMapId, lastMapId2, doStoryAll);
        }

    }

    /// <summary>
    /// Scrolls to and selects a target map, preferring the A id when both are nonzero; the B id is
    /// used only when story B is bought. With both ids zero it only refreshes the quest area for
    /// the current map. Scrolling happens only when the map object is found in the chosen grid.
    /// </summary>
    public void GoToNewestMap(uint nextMapA, uint nextMapB, bool storyAll)
    {
        if (nextMapA != 0)
        {
            float move_x = 0;

            if (storyAll)
            {
                ChallengeMapObj nextMap = null;
                if (m_StoryAllMaps.TryGetValue(nextMapA, out nextMap))
                {
                    // On the shared route the offset is the grid x plus the map x plus 100, so a
                    // map at x 630 in the grid at -245 gives 485. On the A branch the grid x
                    // cancels out, leaving the map x minus 150.
                    move_x = m_AllStoryGrid.gameObject.transform.localPosition.x + nextMap.gameObject.transform.localPosition.x + 100;
                    m_Target = nextMap;
                }
            }
            else
            {
                ChallengeMapObj nextMap = null;
                if (m_StoryAMaps.TryGetValue(nextMapA, out nextMap))
                {
                    move_x = m_StoryAGrid.gameObject.transform.localPosition.x + nextMap.gameObject.transform.localPosition.x - m_StoryAGrid.gameObject.transform.localPosition.x - 150;
                    m_Target = nextMap;
                }
            }

            // A zero offset means no matching map object was found, so no scroll starts.
            if (move_x != 0)
            {
                StartCoroutine(FocusMap(move_x));
            }

            DB_CHALLENGEMAP_DATA mapData = m_ChallengeMapDatas[nextMapA];

            if (!m_ChallengeMapDatas.TryGetValue(nextMapA, out mapData))
            {
                mapData = new DB_CHALLENGEMAP_DATA();
                mapData.lAid = GData.PlayerParams.m_SelfData.login_id;
                mapData.uSpMapID = m_SpMapID;
                mapData.uMapID = nextMapA;
                mapData.nConditionFlag = 0;
                m_ChallengeMapDatas.Add(mapData.uMapID, mapData);
            }

            // The chosen record becomes the current map, and the quest area is refilled from it.
            m_NowChallengeMap = mapData;
            SetQuestArea(m_NowChallengeMap);
        }
        else if (nextMapB != 0)
        {
            if (m_ChallengeData.cBuyFlag != 0)
            {
                float move_x = 0;
                ChallengeMapObj nextMap = null;
                if (m_StoryBMaps.TryGetValue(nextMapB, out nextMap))
                {
                    move_x = m_StoryBGrid.gameObject.transform.localPosition.x + nextMap.gameObject.transform.localPosition.x - m_StoryBGrid.gameObject.transform.localPosition.x - 150;
                    m_Target = nextMap;
                }

                if (move_x != 0)
                {
                    StartCoroutine(FocusMap(move_x));
                }

                DB_CHALLENGEMAP_DATA mapData = m_ChallengeMapDatas[nextMapB];

                if (!m_ChallengeMapDatas.TryGetValue(nextMapB, out mapData))
                {
                    mapData = new DB_CHALLENGEMAP_DATA();
                    mapData.lAid = GData.PlayerParams.m_SelfData.login_id;
                    mapData.uSpMapID = m_SpMapID;
                    mapData.uMapID = nextMapB;
                    mapData.nConditionFlag = 0;
                    m_ChallengeMapDatas.Add(mapData.uMapID, mapData);
                }

                m_NowChallengeMap = mapData;
                SetQuestArea(m_NowChallengeMap);
            }
        }
        else
        {
            SetQuestArea(m_NowChallengeMap);
        }
    }

    /// <summary>
    /// Waits one frame, then scrolls by moving the panel left by move_x while moving its clip range
    /// right by the same amount, which keeps the clip over the content at its new place. An offset
    /// of 485 moves the panel x by -485 and the clip x by +485.
    /// </summary>
    IEnumerator FocusMap(float move_x)
    {
        yield return null;
        m_DraggablePanel.gameObject.transform.localPosition -= new Vector3(move_x, 0, 0);
        m_DraggablePanel.panel.clipRange += new Vector4(move_x, 0, 0, 0);
    }

    /// <summary>
    /// Selects a clicked map; clicks on the current map or during the portrait animation are
    /// ignored. m_Target must already be set, because its marker is turned off first.
    /// </summary>
    void ClickMapObj(ChallengeMapObj obj)
    {
        if (m_NowChallengeMap == obj.m_ChallengeMapData) 
        {
            return;
        }

        if (m_bAnim)
        {
            return;
        }

        m_Target.m_SelectObj.SetActive(false);
        m_Target = obj;
        m_NowChallengeMap = obj.m_ChallengeMapData;
        SetQuestArea(m_NowChallengeMap);
    }

    /// <summary>
    /// Loads the event from the server's map packet: it replaces all map records, stores the event
    /// record, takes the configuration entries for this special map by cType and counts stars. Call
    /// it before ObjShow(true).
    /// </summary>
    public void SetData(M2C_GetChallengeMapData protocol)
    {
        // The dictionary is rebuilt so records from an earlier packet do not remain.
        m_ChallengeMapDatas.Clear();
        foreach (var i in protocol.aChallengeMaps)
        {
            m_ChallengeMapDatas.Add(i.uMapID, i);
        }
        // m_SpMapID is used for placeholder records and to reread the event record after story B
        // is bought.
        m_SpMapID = protocol.aChallengeData.uSpMapID;

        m_ChallengeData = protocol.aChallengeData;
        List<TELRELIN.GameData._CHALLENGEDATA_> datas = TELRELIN.GameData._CHALLENGEDATA_.GetChallengeDataByType((uint)m_SpMapID);
        foreach (var data in datas)
        {
            if (data.cType == 2)
            {
                m_ChallengeStoryA = data;
            }
            else if (data.cType == 3)
            {
                m_ChallengeStoryB = data;
            }
            else if (data.cType == 1)
            {
                m_ChallengeHeroPic = data;
            }
            else if (data.cType == 6)
            {
                m_ChallengeReward = data;
            }
            else if (data.cType == 4)
            {
                // Allowed hero ids are keyed by id, with their list position as the value and
                // zeros skipped; CheckHero relies on that position.
                m_ChallengeCanUseHero = data;
                m_HeroIDs.Clear();
                for (int i = 0;i < m_ChallengeCanUseHero.uOutpost.Length;i++)
                {
                    if(m_ChallengeCanUseHero.uOutpost[i] != 0)
                    {
                        m_HeroIDs.Add(m_ChallengeCanUseHero.uOutpost[i], i);
                    }
                }
            }
            else if (data.cType == 5)
            {
                // Required maps are keyed by position, nonzero ones only, matching the positions
                // of the allowed heroes.
                m_ChallengeBeforeMap = data;
                m_BeforeMapIDs.Clear();
                for (int i = 0; i < m_ChallengeBeforeMap.uOutpost.Length; i++)
                {
                    if (m_ChallengeBeforeMap.uOutpost[i] != 0)
                    {
                        m_BeforeMapIDs.Add(i, m_ChallengeBeforeMap.uOutpost[i]);
                    }
                }
            }
            else if(data.cType == 7)
            {
                m_ChallengeTalkA = data;
            }
            else if(data.cType == 8)
            {
                m_ChallengeTalkB = data;
            }
            else if(data.cType == 9)
            {
                m_ChallengeAllReward = data;
            }
            else if(data.cType == 10)
            {
                // uOutpost holds year, month and day, so the close time falls at midnight of that
                // day.
                m_CloseTime = new DateTime((int)data.uOutpost[0], (int)data.uOutpost[1], (int)data.uOutpost[2]).Ticks;
            }
            else if(data.cType == 11)
            {
                m_ChallengeOpenEnd = data;
            }
        }

        // Each record adds one star per set bit among 4, 16 and 256, so a map with flags 4 | 256
        // adds 2 and no map adds more than 3.
        DB_CHALLENGEMAP_DATA[] temp = protocol.aChallengeMaps;
        int cnt = 0;
        foreach (var iter in temp)
        {
            uint conStarA = Convert.ToUInt32(Math.Pow(2, 2));
            uint conStarB = Convert.ToUInt32(Math.Pow(2, 4));
            uint conStarC = Convert.ToUInt32(Math.Pow(2, 8));

            if ((iter.nConditionFlag & conStarA) != 0) cnt++;
            if ((iter.nConditionFlag & conStarB) != 0) cnt++;
            if ((iter.nConditionFlag & conStarC) != 0) cnt++;
        }
        m_TotalStars = cnt;

        // 最初に入ったときだけトークを再生する
        if (protocol.bFirstIn)
        {
            PlayTalk(m_ChallengeOpenEnd.uOutpost[0]);
        }
    }

    /// <summary>
    /// Applies a claim result: it stores the new event record, recomputes the state of the board
    /// for itemID on the current tab, and lists the received item names in an alert. An itemID with
    /// no reward data returns after only the record is stored.
    /// </summary>
    public void ReSetChangeBonusTypeWnd(uint itemID , DB_CHALLENGE_DATA challenge)
    {
        m_ChallengeData = challenge;
        _SPECIALITEMDATA_ data = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(itemID);
        if (data == null)
        {
            return;
        }

        if (m_BonusWndType)
        {
            foreach (ChallengeBonusItemBoard iter in m_ItemBoardObjList)
            {
                if (iter.m_SpecialItemData.id == itemID)
                {
                    // The claim bit is 2 raised to the id's offset from the start of the range, so
                    // with a range starting at 3001, item 3004 tests bit value 8.
                    ulong tempInt = Convert.ToUInt32(Math.Pow(2, (itemID - m_ChallengeAllReward.uOutpost[0])));
                    byte tempByte = 0;
                    if (Convert.ToInt32(data.pName) <= m_AllTotalStar)
                    {
                        tempByte = (m_ChallengeData.uAllStarGetflag & tempInt) == 0 ? (byte)1 : (byte)2;
                    }
                    iter.bGetType = tempByte;
                    iter.ReSetType(tempByte);
                }
            }
        }
        else
        {
            foreach (ChallengeBonusItemBoard iter in m_ItemBoardObjList)
            {
                if (iter.m_SpecialItemData.id == itemID)
                {
                    ulong tempInt = Convert.ToUInt32(Math.Pow(2, (itemID - m_ChallengeReward.uOutpost[0])));
                    byte tempByte = 0;
                    if (Convert.ToInt32(data.pName) <= m_TotalStars)
                    {
                        tempByte = (m_ChallengeData.uGetflag & tempInt) == 0 ? (byte)1 : (byte)2;
                    }
                    iter.bGetType = tempByte;
                    iter.ReSetType(tempByte);
                }
            }
        }

        // Item names are joined with ". " after each one, skipping ids that have no item data.
        string tempStr = string.Empty;
        _SPECIALITEMDATA_ getData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(itemID);
        if (getData != null)
        {
            foreach (int num in getData.nItem)
            {
                _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)num);
                if (itemData == null)
                {
                    continue;
                }
                tempStr = tempStr + itemData.pName + ". ";
            }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(10161), tempStr), null);
    }


    #region show

    /// <summary>
    /// Shows or hides the window; hiding only deactivates the object and keeps all state.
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
            // Init runs on every show, so it rebuilds reward lists and maps and re-registers the
            // click handlers each time.
            Init();
        }
        else
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
    }
    #endregion show

    /// <summary>
    /// Reads the saved hero id for a party position from PlayerPrefs, giving 0 when nothing is
    /// saved; the stored text must be a number for Convert.ToInt64.
    /// </summary>
    public long GetHeroID(int pos)
    {
        return Convert.ToInt64(PlayerPrefs.GetString(SVR_DEFINE.PPKEYS_CHALLENGE_HERO + pos.ToString(), "0"));
    }

    /// <summary>
    /// Saves the edited party. Entries 1 and 2 swap on saving, so positions 0 to 3 store heroList
    /// entries 0, 2, 1 and 3, and OnBattleBtn swaps them back. heroList must hold at least four
    /// entries, none null, because each one's uXID is written.
    /// </summary>
    public void SetAddEditObj(List<DB_HERO_DATA> heroList)
    {
        DB_HERO_DATA[] tempArray = new DB_HERO_DATA[4];
        tempArray[0] = heroList[0];
        tempArray[1] = heroList[2];
        tempArray[2] = heroList[1];
        tempArray[3] = heroList[3];

        for (int i = 0; i < 4; i++)
        {
            m_BattleHeroDBData[i] = new DB_HERO_DATA();
            m_BattleHeroDBData[i] = tempArray[i];
            PlayerPrefs.SetString(SVR_DEFINE.PPKEYS_CHALLENGE_HERO + i.ToString(), tempArray[i].uXID.ToString());
        }
    }
}
