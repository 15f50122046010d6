/*
 * Drives the casino window, where a player follows two arenas, indexed 0 and 1, through signing
 * up, seeding, betting, the live bracket and the results. Create stores the server's gambler and
 * schedule records, then ObjShow and Init draw the main menu: status labels, schedule hours and
 * per-arena countdown targets, which Update turns into text every frame. Arena buttons set
 * m_nSelectStage and call OpenArena, which either opens a dialog or posts a request. The Open*
 * methods run when replies arrive and switch which area object is active. History and result
 * boards chain tween callbacks, using open flags to choose between playing and resetting the
 * tweens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using DB_CASINO_DATA = TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_DATA;
using DB_SHOP_ITEM_DATA = TELRELIN.Network.Protocols.GameClient.GameServer.DB_SHOP_ITEM_DATA;
using DB_CASINO_REVIEW = TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_REVIEW;
using DB_CASINO_HISTORY = TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_HISTORY;
using DB_CASINO_SCHEDULE_DATA = TELRELIN.Network.Protocols.GameClient.GameServer.DB_CASINO_SCHEDULE_DATA;
using C2M_CasinoGetHistory = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CasinoGetHistory;
using C2M_GetBetFighterData = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBetFighterData;
using C2M_GamblerGetResult = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GamblerGetResult;
using C2M_GamblerGetReward = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GamblerGetReward;
using C2M_GamblerGetReviewData = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GamblerGetReviewData;
using M2C_GetCasinoGamblerData = TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetCasinoGamblerData;
using M2C_GetBetFighterData = TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetBetFighterData;
using M2C_GamblerGetResult = TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GamblerGetResult;
using M2C_GamblerGetReviewData = TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GamblerGetReviewData;

public class CasinoWnd : GeneralWnd<CasinoWnd>
{
    /// <summary>
    /// Root of the arena menu; Init turns it on and the Open* methods that replace it turn it off.
    /// </summary>
    public GameObject m_MainArea;

    public UILabel      m_CasinoCoin;
    public UILabel      m_BestBattle;
    public UILabel[]    m_ArenaTime;
    public UILabel[]    m_ArenaStatus;
    public UILabel[]    m_ArenaLimit;
    public UISprite[]   m_ArenaPics;
    public GameObject[] m_ArenaTimePics;

    public GameObject m_CoinShopBtn;
    public GameObject m_RuleBtn;
    public GameObject m_RankHistoryBtn;
    public GameObject m_FirstArenaBtn;
    public GameObject m_SecondArenaBtn;

    public GameObject m_ShowAllTypeWnd;
    public GameObject m_RankingBoardTypeWnd;
    public GameObject m_SelectHistoryWnd;

    public UILabel m_NowHistoryLabel;
    /// <summary>
    /// History picker labels; their text doubles as the key into HistoryDatas, and SetHistoryDatas
    /// hides every slot whose label text is empty.
    /// </summary>
    public UILabel[] m_HistoryLabel = new UILabel[10];
    public GameObject[] m_HistoryObj = new GameObject[10];
    /// <summary>
    /// History entries keyed by the title built in SetHistoryDatas, such as "5/3 (stage name)", so
    /// two entries with the same date and stage keep only the later one.
    /// </summary>
    private Dictionary<string, DB_CASINO_HISTORY> HistoryDatas = new Dictionary<string, DB_CASINO_HISTORY>();
    /// <summary>
    /// Title of the newest history entry, shown first by SetHistoryData.
    /// </summary>
    private string defaultTitle = string.Empty;

    public UILabel  m_1stTalkLabel;
    public UISprite m_1stHeroPic;
    public UISprite m_1stLabelPic;
    public UILabel m_1stName;
    public UISprite[] m_1stTeamPic = new UISprite[4];

    public UILabel m_2ndTalkLabel;
    public UISprite m_2ndHeroPic;
    public UILabel m_2ndName;
    public UISprite[] m_2ndTeamPic = new UISprite[4];

    public GameObject m_SelectHistoryBtn;
    public GameObject m_BlackBtn;

    /// <summary>
    /// Largest creation tick seen so far; it is a field, so it carries over between calls to
    /// SetHistoryDatas.
    /// </summary>
    private long maxTick = 0;

    public TweenPosition m_HistoryTween;
    public TweenAlpha m_1stTalkLTween;
    public TweenAlpha m_1stTalkSTween;
    public TweenAlpha m_2ndTalkLTween;
    public TweenAlpha m_2ndTalkSTween;
    public TweenPosition m_1stHeroTween;
    public TweenPosition m_1stPaperTween;
    public TweenPosition m_1stWordTweenP;
    public TweenAlpha m_1stWordTweenA;
    public TweenScale m_1stWordTweenS;

    /// <summary>
    /// Tells HistoryCallBack whether to play the opening sequence (true) or reset it (false).
    /// </summary>
    private bool m_IsHistoryBoardOpen = false;

    #region //相關行為資料收集
    public GameObject       m_BetTargetArea;
    public UIGrid           m_DragPanelGrid;
    public UIDraggablePanel m_DragPanel;

    public GameObject m_ArenaReviewArea;
    public UIGrid m_ReviewDragPanelGrid;
    public UIDraggablePanel m_ReviewDragPanel;

    public GameObject m_BattleEndArea;
    public UILabel m_ChampionTalk;
    public UILabel m_ChampionName;
    public UILabel m_LuchyMenberName;
    public UILabel m_GetCoin;
    public UILabel m_BattleChampionGet;
    public UILabel m_LuckMenberGet;
    public UILabel m_TotalGet;
    public UISprite m_ChampionLabelPic;
    public UISprite m_championPic;
    public UISprite m_BetResult;
    public GameObject m_GetRewardBtn;
    public GameObject m_ShowAllReviewBtn;

    public TweenAlpha m_ChampionTalkLTween;
    public TweenAlpha m_ChampionTalkSTween;
    public TweenPosition m_ChampionHeroTween;
    public TweenPosition m_ChampionPaperTween;
    public TweenPosition m_ChampionWordTweenP;
    public TweenAlpha m_ChampionWordTweenA;
    public TweenScale m_ChampionWordTweenS;

    /// <summary>
    /// Tells ShowAllTypeCallBack whether the result board is opening or closing.
    /// </summary>
    private bool m_IsRankingBoardOpen = false;

    public TweenPosition m_ShowAllTypeTween;

    public GameObject       m_CompetitionEventArea;
    
    public GameObject m_BetChangeTypeBtn;
    public GameObject m_BetChangeBackBtn;

    public GameObject m_ChangeReveiwWndBtn;
    #endregion

    /// <summary>
    /// Selected arena: 0 for the first and 1 for the second, used to index m_GamblerDatas and
    /// m_CasinoDatas in every arena action.
    /// </summary>
    public int m_nSelectStage = 0;

    /// <summary>
    /// Rows spawned by OpenBetArea; the list owns them, and they are destroyed before each rebuild.
    /// </summary>
    private List<BetTargetObj> Targets = new List<BetTargetObj>();
    /// <summary>
    /// Rows spawned by OpenReviewArea, handled the same way as Targets.
    /// </summary>
    private List<CasinoBattleReviewObj> Reviews = new List<CasinoBattleReviewObj>();

    public TopEightPlayerObj[] m_TopEight = new TopEightPlayerObj[8];
    /// <summary>
    /// Fighters from the latest bracket reply, kept so that ChangeBetType can rebuild the bet list
    /// without a new request.
    /// </summary>
    private DB_CASINO_DATA[]    m_FighterDatas = new DB_CASINO_DATA[0];
    private DB_CASINO_REVIEW[]  m_ReviewDatas = new DB_CASINO_REVIEW[0];

    public ReviewResultObj[] m_ReviewResultObjs = new ReviewResultObj[7];

    /// <summary>
    /// Server-tick moments that the two arena countdowns run toward, computed in Init.
    /// </summary>
    private long   m_lFirstLimitTime;
    private long   m_lSecondLimitTime;
    
    /// <summary>
    /// Per-arena player records, filled by Create from playerGamblerDataA and playerGamblerDataB.
    /// </summary>
    public DB_CASINO_DATA[]     m_GamblerDatas = new DB_CASINO_DATA[2];
    /// <summary>
    /// Per-arena schedules found by cTimeType 1 and 2; an entry is null when the reply has no
    /// match, and OpenArena and GetStatus check for that.
    /// </summary>
    public DB_CASINO_SCHEDULE_DATA[]            m_CasinoDatas = new DB_CASINO_SCHEDULE_DATA[2];

    /// <summary>
    /// Four hours per arena: sign start, sign end, the hour after the end and the hour before the
    /// start, filled in Init and read by ShowRule.
    /// </summary>
    private byte[] m_FirstScheduleHours = new byte[4];
    private byte[] m_SecondScheduleHours = new byte[4];

    public long[] BattleTeam = new long[4];

    // Use this for initialization
    void Start () 
	{
        // Hooks each button to its handler; the coin shop button goes through MainScreen, which is
        // expected to call OpenCoinShop with the product list.
        UIEventListener.Get(m_CoinShopBtn).onClick              += new UIEventListener.VoidDelegate(MainScreen.self.GetCasinoShopData);
        UIEventListener.Get(m_RuleBtn).onClick                  += new UIEventListener.VoidDelegate(ShowRule);
        UIEventListener.Get(m_RankHistoryBtn).onClick           += new UIEventListener.VoidDelegate(GoToSeeHistory);
        UIEventListener.Get(m_FirstArenaBtn).onClick            += new UIEventListener.VoidDelegate(EnterFirstArena);
        UIEventListener.Get(m_SecondArenaBtn).onClick           += new UIEventListener.VoidDelegate(EnterSecondArena);
        UIEventListener.Get(m_GetRewardBtn).onClick             += new UIEventListener.VoidDelegate(GetReward);
        UIEventListener.Get(m_ShowAllReviewBtn).onClick         += new UIEventListener.VoidDelegate(ShowAllReview);
        UIEventListener.Get(m_SelectHistoryBtn).onClick         += new UIEventListener.VoidDelegate(OpenSelectHistory);
        UIEventListener.Get(m_BlackBtn).onClick                 += new UIEventListener.VoidDelegate(CloseSelectHistory);

        UIEventListener.Get(m_BetChangeTypeBtn).onClick         += new UIEventListener.VoidDelegate(ChangeBetType);
        UIEventListener.Get(m_BetChangeBackBtn).onClick         += new UIEventListener.VoidDelegate(ChangeBetBack);
        UIEventListener.Get(m_ChangeReveiwWndBtn).onClick       += new UIEventListener.VoidDelegate(ChangeReveiwWnd);

        // Every history slot shares one handler, and ClickHistoryObj tells them apart by position.
        foreach (var item in m_HistoryObj)
        {
            UIEventListener.Get(item.gameObject).onClick += new UIEventListener.VoidDelegate(ClickHistoryObj);
        }
	}

    /// <summary>
    /// Leaves the bracket view for a detail list that depends on the selected arena's phase: the
    /// bet list while betting, the full review list while games run.
    /// </summary>
    public void ChangeBetType(GameObject obj)
    {
        if (m_CasinoDatas[m_nSelectStage].getStatus(m_CasinoDatas[m_nSelectStage].cStatus) == DB_CASINO_SCHEDULE_DATA.Status.BET_TARGET)
        {
            // Uses the fighters cached by the last bracket reply instead of asking the server
            // again.
            OpenBetArea(m_FighterDatas);
        }
        else if (m_CasinoDatas[m_nSelectStage].getStatus(m_CasinoDatas[m_nSelectStage].cStatus) == DB_CASINO_SCHEDULE_DATA.Status.GAMING)
        {
            OpenReviewArea(m_ReviewDatas);
            // Hides a separate top-eight review window if one exists, so it cannot cover the
            // review list.
            if (GeneralWnd<TopEightReviewWnd>.m_Self != null)
            {
                GeneralWnd<TopEightReviewWnd>.m_Self.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns from the bet list to the bracket without discarding the spawned rows.
    /// </summary>
    public void ChangeBetBack(GameObject obj)
    {
        m_CompetitionEventArea.SetActive(true);
        m_BetTargetArea.SetActive(false);
    }

    /// <summary>
    /// Returns from the review list to the bracket and hides the top-eight review window as well.
    /// </summary>
    public void ChangeReveiwWnd(GameObject obj)
    {
        m_CompetitionEventArea.SetActive(true);
        m_ArenaReviewArea.SetActive(false);

        if (GeneralWnd<TopEightReviewWnd>.m_Self != null)
        {
            GeneralWnd<TopEightReviewWnd>.m_Self.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update () 
	{
        // Rewrites both countdown labels every frame from server time; once a target has passed,
        // the label stays at zero until Init computes a new target.
        if (GData.PlayerParams.GetServerTimeTicks() >= m_lFirstLimitTime)
        {
            m_ArenaTime[0].text = "00:00:00";
        }
        else
        {
            long RemainTimeTicks = m_lFirstLimitTime - GData.PlayerParams.GetServerTimeTicks();
            // A DateTime built from the remaining ticks prints only the part within one day: 3 h 5
            // min left gives "03:05:00", while 27 h left also gives "03:00:00".
            m_ArenaTime[0].text = new DateTime(RemainTimeTicks).ToString("HH:mm:ss");
        }

        if (GData.PlayerParams.GetServerTimeTicks() >= m_lSecondLimitTime)
        {
            m_ArenaTime[1].text = "00:00:00";
        }
        else
        {
            long RemainTimeTicks = m_lSecondLimitTime - GData.PlayerParams.GetServerTimeTicks();
            // Only the second arena checks for more than a day left, and then shows the raw
            // TotalDays value: 36 hours left prints "1.5".
            if (new TimeSpan(RemainTimeTicks).TotalDays > 1)
            {
                m_ArenaTime[1].text = new TimeSpan(RemainTimeTicks).TotalDays.ToString();
            }
            else
            {
                 m_ArenaTime[1].text = new DateTime(RemainTimeTicks).ToString("HH:mm:ss");
            }
        }
	}

    /// <summary>
    /// Opens the coin shop as a child of the main area and records the back-key pair so that back
    /// returns to this window.
    /// </summary>
    public void OpenCoinShop( DB_SHOP_ITEM_DATA[] aProductDatas )
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_WND, BackKeys.BackBtnType.CASINO_SHOP);

        GeneralWnd<CasinoShopWnd>.Create("CasinoShopWnd", "ResGUI/CasinoWnd/");
        GeneralWnd<CasinoShopWnd>.m_Self.transform.parent = m_MainArea.transform;
        // A z of -100 places the shop in front of the main area.
        GeneralWnd<CasinoShopWnd>.m_Self.transform.position = m_MainArea.transform.position + new Vector3(0, 0, -100);
        NGUITools.SetActive(GeneralWnd<CasinoShopWnd>.m_Self.gameObject, true);

        GeneralWnd<CasinoShopWnd>.m_Self.ObjShow(true, aProductDatas);
    }

    #region //說明區
    /// <summary>
    /// Builds the rule text from the schedule hours that Init filled, so it shows stale or zero
    /// hours if called before Init.
    /// </summary>
    public void ShowRule(GameObject obj)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(_STRINGDATA_.GetString(10302));
        sb.Append("\n");
        // Each line pairs neighbouring hours, cycling [0]→[1]→[2]→[3]→[0]; with a sign window of
        // 10–14 the lines read 10–14, 14–15, 15–09 and 09–10, each labelled with one of strings
        // 10387 to 10390.
        sb.Append(string.Format(_STRINGDATA_.GetString(10386), m_FirstScheduleHours[0].ToString("0#"), m_FirstScheduleHours[1].ToString("0#"), _STRINGDATA_.GetString(10387)));
        sb.Append("\n");
        sb.Append(string.Format(_STRINGDATA_.GetString(10386), m_FirstScheduleHours[1].ToString("0#"), m_FirstScheduleHours[2].ToString("0#"), _STRINGDATA_.GetString(10388)));
        sb.Append("\n");
        sb.Append(string.Format(_STRINGDATA_.GetString(10386), m_FirstScheduleHours[2].ToString("0#"), m_FirstScheduleHours[3].ToString("0#"), _STRINGDATA_.GetString(10389)));
        sb.Append("\n");
        sb.Append(string.Format(_STRINGDATA_.GetString(10386), m_FirstScheduleHours[3].ToString("0#"), m_FirstScheduleHours[0].ToString("0#"), _STRINGDATA_.GetString(10390)));
        sb.Append("\n");
        sb.Append("\n");
        sb.Append(_STRINGDATA_.GetString(10303));
        sb.Append("\n");
        sb.Append(string.Format(_STRINGDATA_.GetString(10386), m_SecondScheduleHours[0].ToString("0#"), m_SecondScheduleHours[1].ToString("0#"), _STRINGDATA_.GetString(10387)));
        sb.Append("\n");
        sb.Append(string.Format(_STRINGDATA_.GetString(10386), m_SecondScheduleHours[1].ToString("0#"), m_SecondScheduleHours[2].ToString("0#"), _STRINGDATA_.GetString(10388)));
        sb.Append("\n");
        sb.Append(string.Format(_STRINGDATA_.GetString(10386), m_SecondScheduleHours[2].ToString("0#"), m_SecondScheduleHours[3].ToString("0#"), _STRINGDATA_.GetString(10389)));
        sb.Append("\n");
        sb.Append(string.Format(_STRINGDATA_.GetString(10386), m_SecondScheduleHours[3].ToString("0#"), m_SecondScheduleHours[0].ToString("0#"), _STRINGDATA_.GetString(10390)));
        sb.Append("\n");
        sb.Append("\n");
        sb.Append(_STRINGDATA_.GetString(10378));
        GuildMoneyTreeRuleObj.Create(transform, new Vector3(0f, 0f, -850f), _STRINGDATA_.GetString(8203), string.Empty, sb.ToString());
    }
    #endregion

    #region //沙坑歷史
    /// <summary>
    /// Only asks for history; the reply is expected to come back through SetHistoryDatas.
    /// </summary>
    public void GoToSeeHistory(GameObject obj)
    {
        C2M_CasinoGetHistory protocol = new C2M_CasinoGetHistory();
        NetworkTask.PostPacket(protocol);
    }

    /// <summary>
    /// Shows the history board: it indexes the entries by title, lists the titles in the picker,
    /// then displays the newest entry.
    /// </summary>
    public void SetHistoryDatas(List<DB_CASINO_HISTORY> lHistoryDatas)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(true);
        m_SelectHistoryWnd.SetActive(false);

        // Loads the Japanese champion label art when the country check says JP, and the default
        // art otherwise.
        if (GData.CheckCountry_JP())
        {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion_JP", "uiWordForJP");
        }
        else
        {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion", "ui19");
        }

        foreach (var item in lHistoryDatas)
        {
            long tempTick = item.lCreateTimeTick;
            int Month = new DateTime(tempTick).Month;
            int Day = new DateTime(tempTick).Day;
            // The title uses month and day from the creation tick plus a stage name string picked
            // as 10301 + cStageType; stage 2 on 3 May gives "5/3 (" + string 10303 + ")".
            string Title = string.Format("{0}/{1} ({2})", Month, Day, _STRINGDATA_.GetString((UInt32)(10301 + item.cStageType)));

            HistoryDatas[Title] = item;

            // Strictly greater, so if two entries share the largest tick, the first one seen
            // becomes the default.
            if (tempTick > maxTick)
            {
                maxTick = tempTick;
                defaultTitle = Title;
            }
        }

        int CountIndex = 0;
        // Labels follow dictionary key order, not date order; only ten labels exist, so more than
        // ten distinct titles would run past the array.
        foreach (var key in HistoryDatas.Keys)
        {
            m_HistoryLabel[CountIndex].text = key;
            CountIndex++;
        }

        // Hides slots that got no title; a slot keeps text from an earlier call because labels are
        // never cleared here.
        for (int i = 0; i < m_HistoryLabel.Length; i++)
        {
            if (m_HistoryLabel[i].text == string.Empty)
            {
                m_HistoryObj[i].SetActive(false);
            }
        }

        SetHistoryData();

        // NULL as the parent type registers the history board without a window to return to.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.CASINO_HISTORY);
    }

    /// <summary>
    /// Fills both sides of the board from the defaultTitle entry, sets up the slide-in of the
    /// first-place portrait, then starts the board tween.
    /// </summary>
    private void SetHistoryData()
    {
        // Throws if defaultTitle was never set, which happens when no history entry has been
        // added.
        DB_CASINO_HISTORY LastHistory = HistoryDatas[defaultTitle];

        m_NowHistoryLabel.text = defaultTitle;
        // 1st
        m_1stTalkLabel.text = LastHistory.pFirstMessage;

        var FirstHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(LastHistory.uFirstMainHeroID);
        // The group record supplies the portrait's centre offset used just below; the code assumes
        // both lookups find data.
        var tempHeroData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(FirstHeroData.uPicid);

        m_1stHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(LastHistory.uFirstMainHeroID), enabled: true);
        m_1stHeroPic.pivot = UIWidget.Pivot.TopLeft;
        // 1st 立繪位置要特別處理
        m_1stHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(tempHeroData.nCenterX, tempHeroData.nCenterY, 0);

        // Keeps the final x, parks the portrait at x = -1400, and has the tween move it from there
        // back to the kept x, so the picture slides in from the left.
        float tempHeroPosX = m_1stHeroPic.transform.localPosition.x;
        m_1stHeroPic.transform.localPosition = new Vector3(-1400, m_1stHeroPic.transform.localPosition.y, m_1stHeroPic.transform.localPosition.z);
        m_1stHeroTween.from = new Vector3(-1400, m_1stHeroPic.transform.localPosition.y, m_1stHeroPic.transform.localPosition.z);
        m_1stHeroTween.to = new Vector3(tempHeroPosX, m_1stHeroPic.transform.localPosition.y, m_1stHeroPic.transform.localPosition.z);

        m_1stName.text = LastHistory.pFirstName;
        // Teammate slots follow the order of the team array; unknown hero ids or missing picture
        // data leave that slot showing what it had before.
        for (int i = 0; i < LastHistory.aFirstTeam.Length; i++)
        {
            var TeammateHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(LastHistory.aFirstTeam[i]);
            if (TeammateHeroData == null)
            {
                continue;
            }

            var TeammatePicData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(TeammateHeroData.uPicid);
            if (TeammatePicData != null)
            {
                string TeammateCharaPic = GData.PlayerParams.GetGroupCharaPic(TeammateHeroData.id);

                m_1stTeamPic[i].LoadAndSetIconExbyMercBall(TeammateCharaPic, TeammatePicData.pBallPath, null);
            }
        }

        // 2nd
        m_2ndTalkLabel.text = LastHistory.pSecondMessage;

        var SecondHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(LastHistory.uSecondMainHeroID);

        // The second-place main hero is drawn as the small sprite: its picture id with "w-00"
        // appended, loaded from the hero's own path.
        string CharaSD = GData.PlayerParams.GetCharaSDPicID(SecondHeroData.id) + "w-00";

        string CharaPath = GData.PlayerParams.GetCharaPath(SecondHeroData.id);
        m_2ndHeroPic.LoadAndSetIconExbyCharaSDPic(CharaSD, CharaPath);

        m_2ndName.text = LastHistory.pSecondName;
        for (int i = 0; i < LastHistory.aSecondTeam.Length; i++)
        {
            var TeammateHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(LastHistory.aSecondTeam[i]);
            if (TeammateHeroData == null)
            {
                continue;
            }

            var TeammatePicData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(TeammateHeroData.uPicid);
            if (TeammatePicData != null)
            {
                string TeammateCharaPic = GData.PlayerParams.GetGroupCharaPic(TeammateHeroData.id);
                m_2ndTeamPic[i].LoadAndSetIconExbyMercBall(TeammateCharaPic, TeammatePicData.pBallPath, null);
            }
        }
        // The flag has to be set before the tween plays, because HistoryCallBack reads it to
        // decide between playing and resetting.
        m_IsHistoryBoardOpen = true;
        m_HistoryTween.Play( true );
    }
    #endregion

    /// <summary>
    /// Each arena button only sets the index that every later arena call uses, then opens that
    /// arena.
    /// </summary>
    public void EnterFirstArena(GameObject obj)
    {
        m_nSelectStage = 0;
        OpenArena();
    }

    public void EnterSecondArena(GameObject obj)
    {
        m_nSelectStage = 1;
        OpenArena();
    }

    /// <summary>
    /// Asks for confirmation first; GetCoin sends the claim only if the player agrees.
    /// </summary>
    public void GetReward(GameObject obj)
    {
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3( 0f, 0f, -1500f ), _STRINGDATA_.GetString(10357), GetCoin);
    }
    private void GetCoin()
    {
        // Sends the selected arena's player and schedule records so the server knows which arena's
        // reward is being claimed.
        NetworkTask.PostPacket(new C2M_GamblerGetReward { playerGamblerData = m_GamblerDatas[m_nSelectStage], casinoTimeData = m_CasinoDatas[m_nSelectStage] });
    }

    /// <summary>
    /// Asks for the selected arena's review data and pushes the review window onto the back-key
    /// stack above the result view.
    /// </summary>
    public void ShowAllReview(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_GamblerGetReviewData { casinoTimeData = m_CasinoDatas[m_nSelectStage] });

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_RESULT, BackKeys.BackBtnType.CASINO_REVIEW);
    }

    #region//流程
    /// <summary>
    /// Builds the singleton window under the parent and copies the server reply in before ObjShow,
    /// because Init reads these arrays straight away.
    /// </summary>
    public static CasinoWnd Create(Transform Parent, M2C_GetCasinoGamblerData protocols)
    {
        GeneralWnd<CasinoWnd>.Create("CasinoWnd", "ResGUI/CasinoWnd/");
        GeneralWnd<CasinoWnd>.m_Self.transform.parent = Parent;
        GeneralWnd<CasinoWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -50f);
        GeneralWnd<CasinoWnd>.m_Self.m_GamblerDatas[0] = protocols.playerGamblerDataA;
        GeneralWnd<CasinoWnd>.m_Self.m_GamblerDatas[1] = protocols.playerGamblerDataB;
        // Find returns null when no schedule has the given cTimeType; that arena then shows as
        // closed.
        GeneralWnd<CasinoWnd>.m_Self.m_CasinoDatas[0] = protocols.casinoTimeDatas.ToList().Find(x => x.cTimeType == 1);
        GeneralWnd<CasinoWnd>.m_Self.m_CasinoDatas[1] = protocols.casinoTimeDatas.ToList().Find(x => x.cTimeType == 2);

        GeneralWnd<CasinoWnd>.m_Self.ObjShow(true);

        return GeneralWnd<CasinoWnd>.m_Self;
    }

    /// <summary>
    /// Only a true argument does anything: it reactivates the object if needed and redraws the menu
    /// through Init.
    /// </summary>
    public void ObjShow( bool bShow )
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            Init();
        }
    }

    /// <summary>
    /// Passes a bet change on to every spawned bet row so that each updates its own state.
    /// </summary>
    public void UpdateBetState()
    {
        foreach (var item in Targets)
        {
            item.UpdateBetState();
        }
    }

    /// <summary>
    /// Redraws the whole menu from the current arrays; callers refresh those arrays beforehand.
    /// </summary>
    public void UpdateData()
    {
        Init();
    }

    /// <summary>
    /// Chooses what an arena tap does from that arena's phase; a missing schedule makes the tap do
    /// nothing.
    /// </summary>
    private void OpenArena()
    {
        if (m_CasinoDatas[m_nSelectStage] == null)
        {
            return;
        }
        switch (m_CasinoDatas[m_nSelectStage].getStatus(m_CasinoDatas[m_nSelectStage].cStatus))
        {
            case DB_CASINO_SCHEDULE_DATA.Status.SIGN:
                // Bit 0x8 of cFlag sends the player to the result request instead of team editing.
                if ((m_GamblerDatas[m_nSelectStage].cFlag & 8) != 0)
                {
                    NetworkTask.PostPacket(new C2M_GamblerGetResult { playerGamblerData = m_GamblerDatas[m_nSelectStage], casinoTimeData = m_CasinoDatas[m_nSelectStage] });
                }
                else
                {
                    long[] HeroUniqIds = new long[4];

                    if (CheckBattleTeam())
                    {
                        if ((HeroUniqIds[0] != 0 || HeroUniqIds[1] != 0 || HeroUniqIds[2] != 0 || HeroUniqIds[3] != 0))
                        {
                            HeroUniqIds[0] = BattleTeam[0];
                            HeroUniqIds[1] = BattleTeam[2];
                            HeroUniqIds[2] = BattleTeam[1];
                            HeroUniqIds[3] = BattleTeam[3];
                        }
                    }
                    else
                    {
                        // The registered team is passed to the party editor in UF, DF, UB, DB
                        // order.
                        HeroUniqIds[0] = m_GamblerDatas[m_nSelectStage].cHeroData_UF.lUniqID;
                        HeroUniqIds[1] = m_GamblerDatas[m_nSelectStage].cHeroData_DF.lUniqID;
                        HeroUniqIds[2] = m_GamblerDatas[m_nSelectStage].cHeroData_UB.lUniqID;
                        HeroUniqIds[3] = m_GamblerDatas[m_nSelectStage].cHeroData_DB.lUniqID;
                    }

                    // The party editor title is string 10310 + cStageType, so the heading depends
                    // on the stage.
                    AlertPartyWnd.Create(this.transform, new Vector3(0f, 0f, -300f), HeroUniqIds, AlertPartyWnd.EDIT_PARTY_TYPE.CASINO, 10310u + m_CasinoDatas[m_nSelectStage].cStageType);

                }
                break;
            case DB_CASINO_SCHEDULE_DATA.Status.SORT_SELECT:
                // During seeding the arena cannot be entered, and only a notice (string 10360) is
                // shown.
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300f), _STRINGDATA_.GetString(10360), null);
                break;
            case DB_CASINO_SCHEDULE_DATA.Status.BET_TARGET:
                // During betting the bracket is requested; OpenCompetitionEvent is expected to
                // handle the reply.
                NetworkTask.PostPacket(new C2M_GetBetFighterData { casinoTimeData = m_CasinoDatas[m_nSelectStage] });
                break;
            case DB_CASINO_SCHEDULE_DATA.Status.GAMING:
                NetworkTask.PostPacket(new C2M_GamblerGetReviewData { casinoTimeData = m_CasinoDatas[m_nSelectStage] });
                // During games the reviews are requested, and the review window is pushed above
                // this window.
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_WND, BackKeys.BackBtnType.CASINO_REVIEW);
                break;
            default:
                // Any other phase acts only when bit 0x8 is set, requesting the result as in the
                // sign-up phase.
                if ((m_GamblerDatas[m_nSelectStage].cFlag & 8) != 0)
                {
                    NetworkTask.PostPacket(new C2M_GamblerGetResult { playerGamblerData = m_GamblerDatas[m_nSelectStage], casinoTimeData = m_CasinoDatas[m_nSelectStage] });
                }
                break;
        }
    }

    /// <summary>
    /// Draws the bracket while games run: it seats the top eight from the first-round reviews, then
    /// marks each decided match with its winner.
    /// </summary>
    public void OpenCombetitionEventForGAMING(M2C_GamblerGetReviewData protocol)
    {
        m_MainArea.SetActive(false);
        m_BetTargetArea.SetActive(false);
        m_ArenaReviewArea.SetActive(false);
        m_BattleEndArea.SetActive(false);

        m_CompetitionEventArea.SetActive(true);

        // Caches both arrays so that ChangeBetType can open the review list later.
        m_FighterDatas = protocol.aTopEightDatas;
        m_ReviewDatas = protocol.ReviewDatas;

        Dictionary<long, DB_CASINO_DATA> GamblerDic = new Dictionary<long, DB_CASINO_DATA>();
        List<DB_CASINO_REVIEW> Ans1 = new List<DB_CASINO_REVIEW>();
        List<DB_CASINO_DATA> PlayerList = new List<DB_CASINO_DATA>();

        // First-round reviews are those whose cGameTime equals exactly 1|2|4|8 = 15.
        int BestBattleFlag = 1
                            | 2
                            | 4
                            | 8;

        foreach (var review in protocol.ReviewDatas)
        {
            if (review.cGameTime == BestBattleFlag)
            {
                Ans1.Add(review);
            }
        }

        // Ordering by cGameRound seats match 1's attacker and defender in slots 0 and 1, match 2's
        // in slots 2 and 3, and so on.
        List<DB_CASINO_REVIEW> ReviewsDatas = Ans1.OrderBy(tar => tar.cGameRound).ToList();

        foreach (var Fighter in m_FighterDatas)
        {
            // Add throws if two fighters share an lAid.
            GamblerDic.Add(Fighter.lAid, Fighter);
        }
        foreach (var Review in ReviewsDatas)
        {
            DB_CASINO_DATA finder = new DB_CASINO_DATA();
            DB_CASINO_DATA finder2 = new DB_CASINO_DATA();

            // Players missing from the fighter list are skipped, which shifts every later player
            // up one slot.
            if (GamblerDic.TryGetValue(Review.lAttack, out finder))
            {
                PlayerList.Add(finder);
            }
            if (GamblerDic.TryGetValue(Review.lDefence, out finder2))
            {
                PlayerList.Add(finder2);
            }
        }

        // Slots are filled in list order; m_TopEight has eight entries, so the list is expected to
        // hold at most eight players.
        for (int i = 0; i < PlayerList.Count; i++)
        {
            m_TopEight[i].UpdateData(PlayerList[i]);
        }

        // Sorting by cGameTime and then cGameRound groups matches by round value and orders them
        // within a round; index i then selects the i-th of the seven result markers.
        var TidyRivew = protocol.ReviewDatas.ToList().OrderBy(tar => (int)tar.cGameTime).ThenBy(tar => tar.cGameRound).ToList();
        for (int i = 0; i < TidyRivew.Count; i++)
        {
            // cResult 0 leaves the marker untouched; 1 credits the attacker and 2 the defender,
            // and only a winner found in GamblerDic is drawn.
            if (TidyRivew[i].cResult != 0)
            {
                m_ReviewResultObjs[i].gameObject.SetActive(true);
                DB_CASINO_DATA TempValue = new DB_CASINO_DATA();

                if (TidyRivew[i].cResult == 1)
                {
                    if (GamblerDic.TryGetValue(TidyRivew[i].lAttack, out TempValue))
                    {
                        m_ReviewResultObjs[i].SetData(TempValue, TidyRivew[i]);
                    }
                }
                else if (TidyRivew[i].cResult == 2)
                {
                    if (GamblerDic.TryGetValue(TidyRivew[i].lDefence, out TempValue))
                    {
                        m_ReviewResultObjs[i].SetData(TempValue, TidyRivew[i]);
                    }
                }
            }
        }

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_WND, BackKeys.BackBtnType.CASINO_COMPETITIONEVENT);
    }
    
    /// <summary>
    /// Draws the bracket for the betting phase: the same seating as the games view, but from the
    /// reply's TopPlayerReview list as given, with no round filter and no result markers.
    /// </summary>
    public void OpenCompetitionEvent(M2C_GetBetFighterData protocol)
    {
        m_MainArea.SetActive(false);
        m_BetTargetArea.SetActive(false);
        m_ArenaReviewArea.SetActive(false);
        m_BattleEndArea.SetActive(false);

        m_CompetitionEventArea.SetActive(true);

        m_FighterDatas = protocol.FighterDatas;
        Dictionary<long, DB_CASINO_DATA> GamblerDic = new Dictionary<long, DB_CASINO_DATA>();
        List<DB_CASINO_REVIEW> Ans1 = protocol.TopPlayerReview.ToList();
        List<DB_CASINO_DATA> PlayerList = new List<DB_CASINO_DATA>();

        List<DB_CASINO_REVIEW> ReviewsDatas = Ans1.OrderBy(tar => tar.cGameRound).ToList();

        foreach (var Fighter in m_FighterDatas)
        {
            GamblerDic.Add(Fighter.lAid, Fighter);
        }
        foreach (var Review in ReviewsDatas)
        {
            DB_CASINO_DATA finder = new DB_CASINO_DATA();
            DB_CASINO_DATA finder2 = new DB_CASINO_DATA();
            if (GamblerDic.TryGetValue(Review.lAttack, out finder))
            {
                PlayerList.Add(finder);
            }
            if (GamblerDic.TryGetValue(Review.lDefence, out finder2))
            {
                PlayerList.Add(finder2);
            }
        }

        for (int i = 0; i < PlayerList.Count; i++)
        {
            m_TopEight[i].UpdateData(PlayerList[i]);
        }

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_WND, BackKeys.BackBtnType.CASINO_COMPETITIONEVENT);
    }

    /// <summary>
    /// Rebuilds the bet list from scratch: old rows are destroyed at once, and one row is then
    /// loaded per fighter under the drag grid.
    /// </summary>
    public void OpenBetArea(DB_CASINO_DATA[] FighterDatas)
    {
        foreach (var obj in Targets)
        {
            // DestroyImmediate removes the old rows in the same frame, so the grid repositions
            // only the new ones.
            DestroyImmediate(obj.gameObject);
        }
        Targets.Clear();
        m_BetTargetArea.SetActive(true);
        m_CompetitionEventArea.SetActive(false);

        foreach (var data in FighterDatas)
        {
            BetTargetObj temp = GData.dataLoadManager.LoadObject("BetTargetObj", "ResGUI/CasinoWnd/").GetComponent<BetTargetObj>();
            temp.gameObject.SetActive(true);
            temp.UpdateData(data);
            temp.transform.parent = m_DragPanelGrid.transform;
            temp.transform.localPosition = Vector3.zero;
            // Each row must point at the drag panel, or dragging on a row would not scroll the
            // list.
            temp.m_DragPanelContent.draggablePanel = m_DragPanel;
            // The row name is a random number padded to nine digits.
            temp.name = Utility.GetRandomInt(65536).ToString("00000000#");
            Targets.Add(temp);
        }

        // Reposition lays out the new rows once they are all parented.
        m_DragPanelGrid.Reposition();
    }

    /// <summary>
    /// Rebuilds the review list like OpenBetArea does, naming each row so that its name encodes the
    /// round and the match.
    /// </summary>
    public void OpenReviewArea(DB_CASINO_REVIEW[] ReviewDatas)
    {
        foreach (var obj in Reviews)
        {
            DestroyImmediate(obj.gameObject);
        }
        Reviews.Clear();
        m_ArenaReviewArea.SetActive(true);
        m_CompetitionEventArea.SetActive(false);

        foreach (var data in ReviewDatas)
        {
            CasinoBattleReviewObj temp = GData.dataLoadManager.LoadObject("CasinoBattleReviewObj", "ResGUI/CasinoWnd/").GetComponent<CasinoBattleReviewObj>();
            temp.gameObject.SetActive(true);
            temp.UpdateData(data);
            temp.transform.parent = m_ReviewDragPanelGrid.transform;
            temp.transform.localPosition = Vector3.zero;
            temp.m_DragPanelContent.draggablePanel = m_ReviewDragPanel;

            // The highest set bit among 32, 16, 8, 4 and 2 picks a round value of 1, 2, 4, 8 or
            // 16; a cGameTime with none of these bits gets 0.
            int Round = 0;
            if ((data.cGameTime & 32) != 0)
            {
                Round = 1;
            }
            else if ((data.cGameTime & 16) != 0)
            {
                Round = 2;
            }
            else if ((data.cGameTime & 8) != 0)
            {
                Round = 4;
            }
            else if ((data.cGameTime & 4) != 0)
            {
                Round = 8;
            }
            else if ((data.cGameTime & 2) != 0)
            {
                Round = 16;
            }

            // Name = round × 100 + cGameRound, zero-padded to nine digits so that string order
            // matches number order: bit 16 with match 3 gives 203, "000000203".
            temp.name = ((Round * 100) + data.cGameRound).ToString("00000000#");
            Reviews.Add(temp);
        }
                                           
        m_ReviewDragPanelGrid.Reposition();
    }

    /// <summary>
    /// Shows the result board; the outcome icon and coin amounts come from the selected arena's
    /// stored player record, not from the reply.
    /// </summary>
    public void OpenResultArea(M2C_GamblerGetResult protocol)
    {
        m_BattleEndArea.SetActive(true);
        // Turns the collider back on, since CloseShowAllTypeWnd turns it off.
        m_BattleEndArea.GetComponent<Collider>().enabled = true;
        if (GData.CheckCountry_JP())
        {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion_JP", "uiWordForJP");
        }
        else
        {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion", "ui19");
        }

        m_ChampionTalk.text = protocol.ChampionTalk;

        var FirstHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(protocol.WinnerData.uMainHeroID);
        var tempHeroData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(FirstHeroData.uPicid);

        m_championPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(protocol.WinnerData.uMainHeroID), enabled: true);
        m_championPic.pivot = UIWidget.Pivot.TopLeft;
        // Places the champion portrait with the same base-plus-offset rule and slide-in from x =
        // -1400 used for the history board.
        m_championPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(tempHeroData.nCenterX, tempHeroData.nCenterY, 0);

        float tempHeroPosX = m_championPic.transform.localPosition.x;
        m_championPic.transform.localPosition = new Vector3(-1400, m_championPic.transform.localPosition.y, m_championPic.transform.localPosition.z);
        m_ChampionHeroTween.from = new Vector3(-1400, m_championPic.transform.localPosition.y, m_championPic.transform.localPosition.z);
        m_ChampionHeroTween.to = new Vector3(tempHeroPosX, m_championPic.transform.localPosition.y, m_championPic.transform.localPosition.z);

        m_ChampionName.text = protocol.WinnerData.sNameString;
        m_LuchyMenberName.text = protocol.LuckierName;

        string BetResultPic = string.Empty;
        // Bits are checked in the order 0x1, 0x2, 0x4, so the first set bit decides the icon: a
        // flag of 0x6 shows Casino_Champion, and none of them shows Casino_BetFailed.
        if ((m_GamblerDatas[m_nSelectStage].cFlag & 0x1) != 0)
        {
            BetResultPic = "Casino_BetSuccess";
        }
        else if ((m_GamblerDatas[m_nSelectStage].cFlag & 0x2) != 0)
        {
            BetResultPic = "Casino_Champion";
        }
        else if ((m_GamblerDatas[m_nSelectStage].cFlag & 0x4) != 0)
        {
            BetResultPic = "Casino_LuckyMenber";
        }
        else
        {
            BetResultPic = "Casino_BetFailed";
        }
        m_BetResult.LoadAndSetIconExbyAtlas(BetResultPic, "ui23");

        m_GetCoin.text = m_GamblerDatas[m_nSelectStage].nBetReward.ToString();
        m_BattleChampionGet.text = m_GamblerDatas[m_nSelectStage].nChampionReward.ToString();
        m_LuckMenberGet.text = m_GamblerDatas[m_nSelectStage].nLuckyReward.ToString();
        // The total is the sum of the three shown rewards: 100 + 50 + 20 displays 170.
        m_TotalGet.text = (m_GamblerDatas[m_nSelectStage].nBetReward + m_GamblerDatas[m_nSelectStage].nChampionReward + m_GamblerDatas[m_nSelectStage].nLuckyReward).ToString();

        // Set before the tween starts, so that ShowAllTypeCallBack plays the champion sequence
        // instead of resetting it.
        m_IsRankingBoardOpen = true;
        m_ShowAllTypeTween.Play( true );

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.CASINO_WND, BackKeys.BackBtnType.CASINO_RESULT);
    }
    #endregion

    // 上陣隊伍 確保用
    public bool CheckBattleTeam()
    {
        // True when the selected arena has no hero registered in any of the four positions,
        // meaning no team has been sent yet.
        return m_GamblerDatas[m_nSelectStage].cHeroData_UF.lUniqID == 0 && 
                m_GamblerDatas[m_nSelectStage].cHeroData_UB.lUniqID == 0 && 
                m_GamblerDatas[m_nSelectStage].cHeroData_DF.lUniqID == 0 && 
                m_GamblerDatas[m_nSelectStage].cHeroData_DB.lUniqID == 0;
    }

    // 初始化
    private void Init()
    {
        // Both status calls come first: besides returning each phase, they write every arena label
        // and icon.
        var FightingStatus = GetStatus(0);
        var RestStatus = GetStatus(1);

        m_MainArea.SetActive(true);
        m_BetTargetArea.SetActive(false);
        m_ArenaReviewArea.SetActive(false);
        m_BattleEndArea.SetActive(false);
        m_CompetitionEventArea.SetActive(false);


        // The flags of both arenas are merged, and the highest known bit picks the best-battle
        // text: 0x18 matches 0x10 first and shows string 10375.
        int AllBestBattleFlags = m_GamblerDatas[0].cBestBattleFlag | m_GamblerDatas[1].cBestBattleFlag;
        string SetBestBattleText = string.Empty;
        if (AllBestBattleFlags == 0)
        {
            SetBestBattleText = _STRINGDATA_.GetString(10372);
        }
        else if ((AllBestBattleFlags & 0x40) != 0)
        {
            SetBestBattleText = _STRINGDATA_.GetString(10377);
        }
        else if ((AllBestBattleFlags & 0x20) != 0)
        {
            SetBestBattleText = _STRINGDATA_.GetString(10376);
        }
        else if ((AllBestBattleFlags & 0x10) != 0)
        {
            SetBestBattleText = _STRINGDATA_.GetString(10375);
        }
        else if ((AllBestBattleFlags & 0x08) != 0)
        {
            SetBestBattleText = _STRINGDATA_.GetString(10374);
        }
        else if (AllBestBattleFlags < 0x08)
        {
            SetBestBattleText = _STRINGDATA_.GetString(10373);
        }

        m_BestBattle.text = _STRINGDATA_.GetString(10365) + SetBestBattleText;

        m_CasinoCoin.text = GData.PlayerParams.m_SelfData.nCasinoCoin.ToString();


        m_FirstScheduleHours[0] = m_CasinoDatas[0].cSignStartHour;
        m_FirstScheduleHours[1] = m_CasinoDatas[0].cSignEndHour;

        // Hour after sign-up ends, wrapping 23 to 0; with an end hour of 14 this is 15.
        if (m_FirstScheduleHours[1] == 23)// 報名時間查表用 第四段
        {
            m_FirstScheduleHours[2] = 0;
        }
        else
        {
            m_FirstScheduleHours[2] = (byte)(m_FirstScheduleHours[1] + 1);
        }

        // Hour before sign-up starts, wrapping 0 to 23; with a start hour of 10 this is 9.
        if (m_FirstScheduleHours[0] == 0)// 報名時間查表用 第一段
        {
            m_FirstScheduleHours[3] = 23;
        }
        else
        {
            m_FirstScheduleHours[3] = (byte)(m_FirstScheduleHours[0] - 1);
        }

        m_SecondScheduleHours[0] = m_CasinoDatas[1].cSignStartHour;
        m_SecondScheduleHours[1] = m_CasinoDatas[1].cSignEndHour;

        if (m_SecondScheduleHours[1] == 23)// 報名時間查表用 第四段
        {
            m_SecondScheduleHours[2] = 0;
        }
        else
        {
            m_SecondScheduleHours[2] = (byte)(m_SecondScheduleHours[1] + 1);
        }

        if (m_SecondScheduleHours[0] == 0)// 報名時間查表用 第一段
        {
            m_SecondScheduleHours[3] = 23;
        }
        else
        {
            m_SecondScheduleHours[3] = (byte)(m_SecondScheduleHours[0] - 1);
        }
        
        // The countdown targets use server time, so they match the server clock and not the device
        // clock.
        DateTime now          = new DateTime(GData.PlayerParams.GetServerTimeTicks());
        List<byte> tempSortHours = new List<byte>();
        // A closed arena counts down to the next sign-up start: today if the current hour is
        // before it, otherwise the same hour tomorrow.
        if (FightingStatus == DB_CASINO_SCHEDULE_DATA.Status.CLOSE)
        {
            if (now.Hour < m_FirstScheduleHours[0])
            {
                m_lFirstLimitTime = (new DateTime(now.Date.Ticks) + new TimeSpan(m_FirstScheduleHours[0], 0, 0)).Ticks;
            }
            else
            {
                // 864000000000 ticks is one day (10,000,000 ticks per second × 86,400 seconds).
                m_lFirstLimitTime = (new DateTime(now.Date.Ticks) + new TimeSpan(m_FirstScheduleHours[0], 0, 0)).Ticks + 864000000000;
            }
            
        }
        else{
            // Otherwise the target is the next of the four schedule hours: with hours 10, 14, 15,
            // 9 sorted to 9, 10, 14, 15 and a current hour of 12, the target is 14:00 today.
            for (int i = 0; i < m_FirstScheduleHours.Length; i++)
            {
                tempSortHours.Add(m_FirstScheduleHours[i]);
            }
            tempSortHours.Sort();
            m_lFirstLimitTime = 0;
            for (int i = 0; i < tempSortHours.Count; i++)
            {
                // Strictly less, so during hour 14 the target moves to 15:00.
                if (now.Hour < tempSortHours[i])
                {
                    m_lFirstLimitTime = (new DateTime(now.Date.Ticks) + new TimeSpan(tempSortHours[i], 0, 0)).Ticks;
                    break;
                }
            }

            // Zero means every hour has passed today, so the target is the earliest hour tomorrow:
            // at 16:00 in the example it is 09:00 tomorrow.
            if (m_lFirstLimitTime == 0)
            {
                m_lFirstLimitTime = (new DateTime(now.Date.Ticks) + new TimeSpan(tempSortHours[0], 0, 0)).Ticks + 864000000000;
            }
        }
        // The list is reused for the second arena, so it has to be emptied first.
        tempSortHours.Clear();

        // Same calculation as above for the second arena.
        if (RestStatus == DB_CASINO_SCHEDULE_DATA.Status.CLOSE)
        {
            if (now.Hour < m_SecondScheduleHours[0])
            {
                m_lSecondLimitTime = (new DateTime(now.Date.Ticks) + new TimeSpan(m_SecondScheduleHours[0], 0, 0)).Ticks;
            }
            else
            {
                m_lSecondLimitTime = (new DateTime(now.Date.Ticks) + new TimeSpan(m_SecondScheduleHours[0], 0, 0)).Ticks + 864000000000;
            }
        }
        else 
        {
            for (int i = 0; i < m_SecondScheduleHours.Length; i++)
            {
                tempSortHours.Add(m_SecondScheduleHours[i]);
            }
            tempSortHours.Sort();
            m_lSecondLimitTime = 0;
            for (int i = 0; i < tempSortHours.Count; i++)
            {
                if (now.Hour < tempSortHours[i])
                {
                    m_lSecondLimitTime = (new DateTime(now.Date.Ticks) + new TimeSpan(tempSortHours[i], 0, 0)).Ticks;
                    break;
                }
            }

            if (m_lSecondLimitTime == 0)
            {
                m_lSecondLimitTime = (new DateTime(now.Date.Ticks) + new TimeSpan(tempSortHours[0], 0, 0)).Ticks + 864000000000;
            }
                
        }
        
    }

    /// <summary>
    /// Writes one arena's limit label, status label and icon for its phase and returns the phase;
    /// the argument is the arena index, not a status value.
    /// </summary>
    private DB_CASINO_SCHEDULE_DATA.Status GetStatus(int nStatus)
    {
        // With no schedule the arena counts as closed; only its status text is set, and its limit
        // label and icon are left unchanged.
        if (m_CasinoDatas[nStatus] == null)
        {
            m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10339);
            return DB_CASINO_SCHEDULE_DATA.Status.CLOSE;
        }

        switch (m_CasinoDatas[nStatus].getStatus(m_CasinoDatas[nStatus].cStatus))
        { 
            case DB_CASINO_SCHEDULE_DATA.Status.SIGN:
                m_ArenaLimit[nStatus].text = _STRINGDATA_.GetString(10381);
                if ( ( m_GamblerDatas[nStatus].cFlag & 0x8 ) != 0 )
                {
                    m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10337);
                    m_ArenaPics[nStatus].LoadAndSetIconExbyAtlas("Casino_Result", "ui23");
                }
                else
                {
                    // During sign-up the text shows whether any hero has been registered; all four
                    // ids zero means none has.
                    if (m_GamblerDatas[nStatus].cHeroData_UF.lUniqID == 0 && m_GamblerDatas[nStatus].cHeroData_UB.lUniqID == 0 && m_GamblerDatas[nStatus].cHeroData_DF.lUniqID == 0 && m_GamblerDatas[nStatus].cHeroData_DB.lUniqID == 0)
                    {
                        m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10331);
                    }
                    else 
                    {
                        m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10332);
                    }
                    m_ArenaPics[nStatus].LoadAndSetIconExbyAtlas("Casino_MenuSignBtn", "ui23");
                }
                break;
            case DB_CASINO_SCHEDULE_DATA.Status.SORT_SELECT:
                m_ArenaLimit[nStatus].text = _STRINGDATA_.GetString(10382);
                m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10333);
                m_ArenaPics[nStatus].LoadAndSetIconExbyAtlas("Casino_MenuPrimaryBtn", "ui23");
                break;
            case DB_CASINO_SCHEDULE_DATA.Status.BET_TARGET:
                m_ArenaLimit[nStatus].text = _STRINGDATA_.GetString(10383);
                // An lBetid of 0 shows the "not yet bet" text, and any other value the "bet
                // placed" text.
                if (m_GamblerDatas[nStatus].lBetid == 0)
                {
                    m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10334);
                }
                else
                {
                    m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10335);
                }
                m_ArenaPics[nStatus].LoadAndSetIconExbyAtlas("Casino_MenuBetBtn", "ui23");
                break;
            case DB_CASINO_SCHEDULE_DATA.Status.GAMING:
                m_ArenaLimit[nStatus].text = _STRINGDATA_.GetString(10380);
                m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10336);
                m_ArenaPics[nStatus].LoadAndSetIconExbyAtlas("Casino_Result", "ui23");
                break;
            case DB_CASINO_SCHEDULE_DATA.Status.CLOSE:
                // Closed arenas hide their countdown and its icon, since there is no phase to
                // count toward.
                m_ArenaTime[nStatus].gameObject.SetActive(false);
                m_ArenaTimePics[nStatus].gameObject.SetActive(false);
                m_ArenaLimit[nStatus].text = _STRINGDATA_.GetString(10385);
                if ((m_GamblerDatas[nStatus].cFlag & 0x8) != 0)
                {
                    m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10337);
                    m_ArenaPics[nStatus].LoadAndSetIconExbyAtlas("Casino_Result", "ui23");
                }
                else
                {
                    m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10339);
                    m_ArenaPics[nStatus].LoadAndSetIconExbyAtlas("Casino_Result", "ui23");
                    // A closed arena without the 0x8 bit is greyed out.
                    m_ArenaPics[nStatus].color = Color.gray;
                }
                break;
            default:
                m_ArenaLimit[nStatus].text = _STRINGDATA_.GetString(10384);
                m_ArenaStatus[nStatus].text = _STRINGDATA_.GetString(10338);
                m_ArenaPics[nStatus].LoadAndSetIconExbyAtlas("Casino_MenuSignBtn", "ui23");
                m_ArenaPics[nStatus].color = Color.gray;
                break;
        }

        return m_CasinoDatas[nStatus].getStatus(m_CasinoDatas[nStatus].cStatus);
    }

    /// <summary>
    /// When the result board is active, plays the champion portrait and paper tweens if the board
    /// is opening, or resets all seven champion tweens if it is closing, ready for the next
    /// opening.
    /// </summary>
    public void ShowAllTypeCallBack()
    {
        if( m_BattleEndArea.activeSelf )
        {
            if ( m_IsRankingBoardOpen )
            {
                m_ChampionHeroTween.Play(true);
                m_ChampionPaperTween.Play(true);
            }
            else
            {
                m_ChampionHeroTween.Reset();
                m_ChampionPaperTween.Reset();
                m_ChampionWordTweenP.Reset();
                m_ChampionWordTweenA.Reset();
                m_ChampionWordTweenS.Reset();
                m_ChampionTalkLTween.Reset();
                m_ChampionTalkSTween.Reset();
            }
        }
    }

    /// <summary>
    /// Starts the next stage of the champion sequence: the title word's move, fade and scale.
    /// </summary>
    public void ChampionPaperCallBack()
    {
        m_ChampionWordTweenP.Play(true);
        m_ChampionWordTweenA.Play(true);
        m_ChampionWordTweenS.Play(true);
    }

    /// <summary>
    /// Final stage of the champion sequence: the talk bubble's two fades.
    /// </summary>
    public void ChampionWordTweenCallBack()
    {
        m_ChampionTalkLTween.Play(true);
        m_ChampionTalkSTween.Play(true);
    }

    /// <summary>
    /// Clears the open flag before playing the tween backwards, so the callback resets the tweens
    /// instead of replaying them; it also disables the collider.
    /// </summary>
    public void CloseShowAllTypeWnd()
    {
        m_IsRankingBoardOpen = false;
         m_ShowAllTypeTween.Play(false);
         m_BattleEndArea.GetComponent<Collider>().enabled = false;
     }

    /// <summary>
    /// History counterpart of ShowAllTypeCallBack, which also resets the second-place talk tweens
    /// when closing.
    /// </summary>
    public void HistoryCallBack()
    {
        if (m_ShowAllTypeWnd.activeSelf)
        {
            if (m_IsHistoryBoardOpen)
            {
                m_1stHeroTween.Play(true);
                m_1stPaperTween.Play(true);
            }
            else
            {
                m_1stHeroTween.Reset();
                m_1stPaperTween.Reset();
                m_1stWordTweenP.Reset();
                m_1stWordTweenA.Reset();
                m_1stWordTweenS.Reset();
                m_1stTalkLTween.Reset();
                m_1stTalkSTween.Reset();
                m_2ndTalkLTween.Reset();
                m_2ndTalkSTween.Reset();
            }
        }
    }

    /// <summary>
    /// Starts the first-place title word tweens, following the paper tween.
    /// </summary>
    public void Show1stPaperCallBack()
    {
        m_1stWordTweenP.Play(true);
        m_1stWordTweenA.Play(true);
        m_1stWordTweenS.Play(true);
    }

    /// <summary>
    /// Starts the talk bubbles of both places together, which ends the history sequence.
    /// </summary>
    public void Show1stWordTweenCallBack()
    {
        m_1stTalkLTween.Play(true);
        m_1stTalkSTween.Play(true);
        m_2ndTalkLTween.Play(true);
        m_2ndTalkSTween.Play(true);
    }
    /// <summary>
    /// Closes the history board the same way: it clears the flag, reverses the tween, hides the
    /// picker and disables the board's collider.
    /// </summary>
    public void CloseHistoryWnd()
    {
        m_IsHistoryBoardOpen = false;
        m_HistoryTween.Play( false );
        m_SelectHistoryWnd.SetActive(false);
        m_ShowAllTypeWnd.GetComponent<Collider>().enabled = false;
    }

    private void ClickHistoryObj(GameObject go)
    {
        // The clicked slot's position in m_HistoryObj selects the label whose text is the
        // dictionary key.
        int HistoryIndex = Array.IndexOf(m_HistoryObj, go); 

        UpdateHistoryData(m_HistoryLabel[HistoryIndex].text);
    }

    private void OpenSelectHistory(GameObject go)
    {
        m_SelectHistoryWnd.SetActive(true);
    }

    private void CloseSelectHistory(GameObject go)
    {
        m_SelectHistoryWnd.SetActive(false);
    }

    /// <summary>
    /// Switches the board to another history entry without replaying the sequence, then closes the
    /// picker.
    /// </summary>
    public void UpdateHistoryData(string str)
    {
        // Empty text belongs to an unused slot and is ignored.
        if (str == string.Empty)
        {
            return;
        }

        // The lookup happens before the same-title check, so an unknown title throws even when it
        // is the one already shown.
        DB_CASINO_HISTORY LastHistory = HistoryDatas[str];
        // Picking the entry already on screen changes nothing, and the picker stays open.
        if (m_NowHistoryLabel.text == str)
        {
            return;
        }
        m_NowHistoryLabel.text = str;
        // 1st
        m_1stTalkLabel.text = LastHistory.pFirstMessage;

        var FirstHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(LastHistory.uFirstMainHeroID);
        var tempHeroData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(FirstHeroData.uPicid);

        m_1stHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(LastHistory.uFirstMainHeroID), enabled: true);
        m_1stHeroPic.pivot = UIWidget.Pivot.TopLeft;
        // 1st 立繪位置要特別處理
        m_1stHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(tempHeroData.nCenterX, tempHeroData.nCenterY, 0);

        m_1stName.text = LastHistory.pFirstName;
        for (int i = 0; i < LastHistory.aFirstTeam.Length; i++)
        {
            var TeammateHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(LastHistory.aFirstTeam[i]);
            if (TeammateHeroData == null)
            {
                continue;
            }

            var TeammatePicData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(TeammateHeroData.uPicid);
            if (TeammatePicData != null)
            {
                string TeammateCharaPic = GData.PlayerParams.GetGroupCharaPic(TeammateHeroData.id);

                m_1stTeamPic[i].LoadAndSetIconExbyMercBall(TeammateCharaPic, TeammatePicData.pBallPath, null);
            }
        }

        // 2nd
        m_2ndTalkLabel.text = LastHistory.pSecondMessage;

        var SecondHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(LastHistory.uSecondMainHeroID);

        // Second place is again drawn as the hero's small sprite with "w-00" appended, as in
        // SetHistoryData.
        string CharaSD = GData.PlayerParams.GetCharaSDPicID(SecondHeroData.id) + "w-00";

        string CharaPath = GData.PlayerParams.GetCharaPath(SecondHeroData.id);
        m_2ndHeroPic.LoadAndSetIconExbyCharaSDPic(CharaSD, CharaPath);

        m_2ndName.text = LastHistory.pSecondName;
        for (int i = 0; i < LastHistory.aSecondTeam.Length; i++)
        {
            var TeammateHeroData = _GAMEDATA_<UInt32, _HERODATA_>.GetData(LastHistory.aSecondTeam[i]);
            if (TeammateHeroData == null)
            {
                continue;
            }

            var TeammatePicData = _GAMEDATA_<UInt32, _HEROGROUPDATA_>.GetData(TeammateHeroData.uPicid);
            if (TeammatePicData != null)
            {
                string TeammateCharaPic = GData.PlayerParams.GetGroupCharaPic(TeammateHeroData.id);
                m_2ndTeamPic[i].LoadAndSetIconExbyMercBall(TeammateCharaPic, TeammatePicData.pBallPath, null);
            }
        }
        m_SelectHistoryWnd.SetActive(false);
    }
}
