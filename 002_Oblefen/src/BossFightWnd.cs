/*
 * Runs the boss-fight window. It lists the bosses the player can attack, shows one selected boss's
 * stats and skills, counts down action points, and opens the rule, ranking, report and bonus
 * sub-panels, which all share one sliding container. ObjShow(true) runs Init, which reads the
 * schedule and the player's boss data from GData.PlayerParams and then shows either the boss list
 * or the post-event clear view. Public Set and ReSet methods take data passed in from other code
 * and fill the matching panel, while click handlers either rebuild a panel locally or post a
 * request packet. Long lists are built as disabled row objects, and LateUpdate enables only the
 * rows that fall inside each panel's clip area.
 */
using UnityEngine;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// The public widget and tween fields are never assigned in this class, so they must be set before
/// Init runs. The private lists below hold the row objects that this class creates and destroys
/// itself.
/// </summary>
public class BossFightWnd : GeneralWnd<BossFightWnd>
{

    public GameObject m_RuleBtn;
    public GameObject m_RankingBtn;
    public GameObject m_UnfoldBtn;
    public GameObject m_GetAPBtn;
    public GameObject m_BattleStartBtn;
    public GameObject m_ShowAllBtn;
    public GameObject m_GuildRankBtn;
    public GameObject m_OpenChangeBonusBtn;
    public GameObject m_PersionBonusBtn;
    public GameObject m_GuildBonusBtn;
    public GameObject m_BonusBtn;
    public GameObject m_ReportBtn;
    public GameObject m_GetRankBonusBtn;
    public GameObject m_GuildRewardbtn;

    public GameObject m_RuleTypeWnd;
    public GameObject m_RuleObj;
    public GameObject m_RuleBG;
    public GameObject m_SpHeroObj;
    public GameObject m_SpHeroBG;
    public GameObject m_SpHeroObjLv2;
    public GameObject m_SpHeroObjLv3;
    public UILabel m_SpHeroLabel1;
    public UILabel m_SpHeroLabel2;
    public UILabel m_SpHeroLabel3;
    public UILabel m_RuleLabel;
    public UIGrid m_SpHeroGrid;
    public UIGrid m_SpHeroGridLv2;
    public UIGrid m_SpHeroGridLv3;

    public GameObject m_PicObj;
    public GameObject m_BossListBG;
    public GameObject m_ApObj;
    public GameObject m_DiscoverObj;
    public GameObject m_JoinObj;
    public GameObject m_PassiveObj;
    public GameObject m_SpHeloTitle;
    public GameObject m_ActObj;
    public GameObject m_ActiveSkillBg;
    public GameObject m_PassiveSkillBg;
    public GameObject m_ActiveObj;
    public GameObject m_PassObj;
    public TweenPosition m_UnfoldArea;
    public UILabel m_HPText;
    public UILabel m_BossName;
    public UILabel m_Level;
    public UILabel m_DiscoverName;
    public UILabel m_ActiveSkillDetail;
    public UILabel m_PassiveSkillDetail;
    public UILabel m_Surivial_Time;
    public UIFilledSprite m_HPBar;
    public UIGrid m_JoinListGrid;
    public UISprite m_JobPic;
    public UISprite m_HeroPic;

    public GameObject m_ClearWnd;
    public GameObject m_ForJPClear;
    public GameObject m_ForOtherClear;
    public UILabel m_EndTimeLabel;
    public UILabel m_ClearRankLabel;
    public UILabel m_ClearGuildRankLabel;
    public UILabel m_ClearPointLabel;
    public UILabel m_ClearTalkLabel;
    public UILabel m_ClearName;
    public UILabel m_ClearPoint;
    public UISprite m_ClearHeroPic;
    public UISprite m_ClearPicSprite;
    public TweenPosition m_ClearHeroTween;
    public TweenPosition m_ClearPaperTween;
    public TweenAlpha m_ClearTalkLTween;
    public TweenAlpha m_ClearTalkSTween;

    public UILabel m_BossLv;
    public UILabel m_Point;
    public UISprite m_UnfoldSprite;
    public UIGrid m_BossListGrid;
    public UILabel m_NoBossLabel;
    public GameObject m_MainEditSign;
    public UIDraggablePanel m_BossList;
    public UIPanel m_BossListPanel;
    public UIDraggablePanel m_ItemBoardReset;
    public GameObject m_ItemBoardArea;

    public GameObject m_ChangeBonusTypeWnd;
    public UILabel m_BonusTipLabel;
    public UISprite m_OpenPersionalBonusSprite;
    public UISprite m_OpenGuildBonusSprite;
    public UISprite m_OpenPointBonusSprite;
    public UISprite m_RankBonusBtnBg;
    public UISprite m_GuildRankBonusBtnBg;

    public GameObject m_TopThreeWnd;
    public GameObject m_AllRankingWnd;
    public GameObject m_RankingArea;
    public GameObject m_GuildRankingArea;
    public GameObject m_GuildRankWnd;
    public GameObject m_RankSign;
    public GameObject m_GuildRankSign;
    public GameObject m_RankingBoardTypeWnd;
    public UILabel m_MyRankLabel;
    public UILabel m_MyGuildRankLabel;
    public UILabel m_GuildPointLabel;
    public UILabel m_ChampionName;
    public UILabel m_ChampionPoint;
    public UILabel m_ChampionTalkLabel;
    public UISprite m_ChampionHeroPic;
    public UISprite m_ChampionLabelPic;
    public TweenAlpha m_ChampionWordTweenA;
    public TweenAlpha m_ChampionTalkLTween;
    public TweenAlpha m_ChampionTalkSTween;
    public TweenScale m_ChampionWordTweenS;
    public TweenPosition m_ChampionHeroTween;
    public TweenPosition m_ChampionPaperTween;
    public TweenPosition m_ChampionWordTweenP;
    public UIDraggablePanel m_RankReset;
    public UIDraggablePanel m_GuildRankReset;
    public TopThreeObj[] m_TopThreeObjs;
    public static string ChampionTalk;

    public GameObject m_GoToRankBtn;
    public GameObject m_GoToTopBtn;

    public UILabel m_OnMyRankLabel;
    /// <summary>
    /// Copy of the player's rank, stored by SetTopThreeData and read by OnShowAllBtn and
    /// GotoYourRankObj; a value of 0 or less means the player has no rank.
    /// </summary>
    private int tempRank;

    public GameObject m_ReportArea;
    public GameObject m_ReportWnd;
    public GameObject m_ReportSign;
    public GameObject m_ReportTitleObj;
    public UILabel m_ReportTitle;
    public UIDraggablePanel m_ReportReset;

    public GameObject m_ArrowObj;
    public GameObject m_BeforeChallenge;
    public GameObject m_ChallengeObj;
    public GameObject m_ShowAllTypeWnd;

    public GameObject m_MainEditWnd;
    public UILabel m_APTimeLabel;
    /// <summary>
    /// Update indexes entries 0 to 3 directly, so the array needs at least four non-null sprites.
    /// </summary>
    public UISprite[] m_APSprite = new UISprite[4];
    public Texture2D m_BannerTW;
    public Texture2D m_BannerJP;
    public Texture2D m_BannerCH;
    public Texture2D m_BannerTI;
    public UITexture m_TexTitle;

    public TweenPosition m_ShowAllTypeTween;

    /// <summary>
    /// Tab selected in the bonus panel. OnOpenBossFightBonusWnd uses it to choose which of the
    /// three bonus lists to lay out.
    /// </summary>
    private BonusType m_Type = BonusType.CHANGEPOINT;

    /// <summary>
    /// Report rows in display order. SetBossReportData replaces this array and reverses it before
    /// UpdateReportList reads it.
    /// </summary>
    public DB_BOSSREPORT_DATA[] m_BossReportData = new DB_BOSSREPORT_DATA[] { };

    /// <summary>
    /// Set to false when SetTopThreeData starts the ranking board animation, and set back to true
    /// only in ChampionTalkTweenCallBack; while it is false, OnShowAllBtn and OnShowGuildRank
    /// return at once.
    /// </summary>
    private bool m_IsRankingBoardOpenFinish = true;
    /// <summary>
    /// ShowAllTypeCallBack plays the champion tweens while this is true and resets them when it is
    /// false; CloseShowAllTypeWnd clears it.
    /// </summary>
    private bool m_IsRankingBoardOpen;
    private bool m_bShow;

    private string m_PicURL = string.Empty;

    private int imyRank;
    private int imyGuildRank;
    private ProtoHero m_PHero;
    /// <summary>
    /// Boss currently shown in the detail view. SetMainHeroPicEx reads its static data again, and
    /// OnBattleStartBtn passes it to the party dialog.
    /// </summary>
    public DB_BOSSFIGHT_DATA ShowedBossData = new DB_BOSSFIGHT_DATA();
    private DB_BOSSFIGHTSCHEDULE_DATA m_BossScheduleData;
    private DB_BOSSFIGHT_DATA m_MyBossData;

    /// <summary>
    /// Static, so the champion stored by SetData is shared by every instance of this window.
    /// </summary>
    public static RANKING_DATA cChampionData = new RANKING_DATA();

    /// <summary>
    /// Filled by SetAddEditObj in the same swapped slot order that it writes to PlayerPrefs.
    /// </summary>
    private DB_HERO_DATA[] m_BattleHeroDBData = new DB_HERO_DATA[4];

    private _HERODATA_ m_ChampionHeroData = null;
    private _HEROGROUPDATA_ m_ChampionHeroGroupData = null;

    private List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    private List<RANKING_DATA> m_GuildRankingDatas = new List<RANKING_DATA>();

    private List<RankingObj> m_RankingObjList = new List<RankingObj>();
    private List<GuildRankObj> m_GuilldRankObjList = new List<GuildRankObj>();
    private List<ReportObj> m_ReportObjList = new List<ReportObj>();
    private List<BossFightBonusItemBoard> m_ItemBoardObjList = new List<BossFightBonusItemBoard>();
    /// <summary>
    /// Boss rows keyed by iAID. SetBossList checks the keys so that a boss already listed is not
    /// added a second time.
    /// </summary>
    private SortedList<long, BossFightObj> m_FightObj = new SortedList<long, BossFightObj>();

    /// <summary>
    /// Shared by every caller of the static SetFaceEffect. Slot 3 holds the cAwaken 2 effect and
    /// slot 4 the cAwaken 1 effect, and the slot index also sets each effect's z offset.
    /// </summary>
    private static GameObject[] g_particleObjs = new GameObject[6];

    /// <summary>
    /// The three bonus lists loaded by SetGiftData; OnOpenBossFightBonusWnd picks one of them by
    /// m_Type.
    /// </summary>
    private List<_SPECIALITEMDATA_> m_PersonalRankDataList = new List<_SPECIALITEMDATA_>();
    private List<_SPECIALITEMDATA_> m_GuildRankDataList = new List<_SPECIALITEMDATA_>();
    private List<_SPECIALITEMDATA_> m_AccmulatePointDataList = new List<_SPECIALITEMDATA_>();

    /// <summary>
    /// Runs each time the window is shown. It copies the current schedule and boss data, chooses
    /// the banner, starts the announcement download, shows either the clear view or the boss list,
    /// loads the bonus lists, and attaches the click handlers.
    /// </summary>
    private void Init()
    {
        GData.soundManager.PlayCharaTake();

        // Both values are read fresh from PlayerParams. Later methods reassign m_MyBossData the
        // same way before they use it, so they always see the data currently stored there.
        m_BossScheduleData = GData.PlayerParams.m_DBBossSchedule;
        m_MyBossData = GData.PlayerParams.m_DBBossFightData;

        // The challenge controls stay hidden until SetMainHeroPic selects a boss.
        m_BattleStartBtn.SetActive(false);
        m_ChallengeObj.SetActive(false);

        m_ForJPClear.SetActive(false);
        m_ForOtherClear.SetActive(false);

        // Sets a banner by country first; GetPic replaces it only if the download succeeds.
        if (GData.CheckCountry_JP())
        {
            m_TexTitle.mainTexture = m_BannerJP;
        }
        else if (GData.CheckCountry_CH())
        {
            m_TexTitle.mainTexture = m_BannerCH;
        }
        else if (GData.CheckCountry_TI())
        {
            m_TexTitle.mainTexture = m_BannerTI;
        }
        else
        {
            m_TexTitle.mainTexture = m_BannerTW;
        }

        // The URL is the resource base URL plus AnnouncePic/ plus iPicID plus .png. The coroutine
        // is started by name, so the string must match the GetPic method name exactly.
        m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + m_BossScheduleData.iPicID.ToString() + ".png";
        StartCoroutine("GetPic");

        // Both values are DateTime ticks (100 ns units), so their difference is the time left
        // until the event clears.
        var cleartime = new DateTime(m_BossScheduleData.lCleartime);
        var nowtime = new DateTime(GData.PlayerParams.GetServerTimeTicks());
        var timesdate = cleartime - nowtime;

        // Once server time reaches the clear time, the list view is replaced by the result view.
        // Before that, the boss list is built and the end label shows the time remaining.
        if (nowtime >= cleartime)
        {
            m_ClearWnd.SetActive(true);
            m_MainEditWnd.SetActive(false);
            SetClearWnd();
        }
        else
        {
            m_ClearWnd.SetActive(false);
            SetBossList();

            // Under one hour only the minutes are shown. Otherwise days and hours are shown and
            // minutes are dropped; for example, 1 day 3 h 20 min displays as 1 and 3.
            if (timesdate.Days == 0 && timesdate.Hours == 0)
            { m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(9042), timesdate.Minutes); }
            else
            { m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(9038), timesdate.Days, timesdate.Hours); }
        }

        // The bonus lists are loaded on every Init, whichever view was chosen above.
        SetGiftData();

        UIEventListener.Get(m_RuleBtn).onClick += OnRuleBtn;
        UIEventListener.Get(m_UnfoldBtn).onClick += OnUnfoldBtn;
        UIEventListener.Get(m_BattleStartBtn).onClick += OnBattleStartBtn;
        UIEventListener.Get(m_GetAPBtn).onClick += OnGetAPBtn;
        UIEventListener.Get(m_RankingBtn).onClick += OnRankingBtn;
        UIEventListener.Get(m_ShowAllBtn).onClick += OnShowAllBtn;
        UIEventListener.Get(m_GuildRankBtn).onClick += OnShowGuildRank;
        UIEventListener.Get(m_ReportBtn).onClick += OnReportBtn;
        UIEventListener.Get(m_OpenChangeBonusBtn).onClick += OnBonusBtn;
        UIEventListener.Get(m_PersionBonusBtn).onClick += OnPersonalBonusBtn;
        UIEventListener.Get(m_GuildBonusBtn).onClick += OnGuildBonusBtn;
        UIEventListener.Get(m_BonusBtn).onClick += OnOpenChangeBonusWnd;
        UIEventListener.Get(m_GetRankBonusBtn).onClick += OnGetRankBonus;
        UIEventListener.Get(m_GuildRewardbtn).onClick += OnGetGuildRankBonus;
        // These two buttons replace their onClick with =, while the handlers above are added with
        // +=.
        UIEventListener.Get(m_GoToRankBtn).onClick = GotoYourRankObj;
        UIEventListener.Get(m_GoToTopBtn).onClick = GotoTopRankObj;
    }

    /// <summary>
    /// Shows or hides the window. When showing, the object is activated before Init because Unity
    /// refuses to start a coroutine on an inactive GameObject, and Init starts GetPic. Hiding only
    /// deactivates the object and leaves every field as it is.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        m_bShow = bShow;
        if (m_bShow)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);
            Init();
        }
        else
        {
            if (gameObject.activeSelf)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes the AP icons and countdown every frame from server time. lApTime is the server
    /// tick at which all four icons turn on; from that moment the label reads 00:00:00.
    /// </summary>
    private void Update()
    {
        if (GData.PlayerParams.GetServerTimeTicks() >= GData.PlayerParams.m_DBBossFightData.lApTime)
        {
            m_APTimeLabel.text = "00:00:00";
            foreach (var item in m_APSprite)
            {
                if (item.spriteName != "Energy_on") item.spriteName = "Energy_on";
            }
        }
        else
        {
            long totalLeftTime = GData.PlayerParams.m_DBBossFightData.lApTime - GData.PlayerParams.GetServerTimeTicks();
            // 600000000 ticks is 60 seconds, so each step is 90 minutes, and apPoint is the number
            // of icons already filled. Example: with 100 minutes left, integer division gives
            // 100/90 = 1, so apPoint = 2 and icons 0 and 1 are on.
            long apPoint = 3 - totalLeftTime / (600000000L * 90);
            for (int i = 0; i < 4; i++)
            {
                if (apPoint > i)
                {
                    // Filled icons are scaled to 28 and empty ones to 24. The name check avoids
                    // reassigning the sprite every frame.
                    if (m_APSprite[i].spriteName != "Energy_on")
                    {
                        m_APSprite[i].spriteName = "Energy_on";
                        m_APSprite[i].transform.localScale = new Vector3(28f, 28f, 1f);
                    }
                }
                else
                {
                    if (m_APSprite[i].spriteName != "Energy_off")
                    {
                        m_APSprite[i].spriteName = "Energy_off";
                        m_APSprite[i].transform.localScale = new Vector3(24f, 24f, 1f);
                    }
                }
            }
            // Removes the whole 90-minute steps still pending, so the label counts down to the
            // next icon. In the example above, 100 - (3 - 2) * 90 leaves 10 minutes, shown as
            // 00:10:00.
            totalLeftTime -= (3 - apPoint) * 600000000 * 90;
            // The remaining ticks are formatted as a clock time counted from DateTime's zero
            // point, which reads correctly as a duration only for values under 24 hours.
            m_APTimeLabel.text = new DateTime(totalLeftTime).ToString("HH:mm:ss");
        }
    }

    /// <summary>
    /// Runs after the frame's scrolling. Each open list whose panel has CheckVisibility set
    /// re-checks which of its rows lie inside the clip area.
    /// </summary>
    private void LateUpdate()
    {
        if (m_AllRankingWnd.activeSelf && m_RankReset.panel.CheckVisibility)
            UpdateWidges();

        if (m_GuildRankWnd.activeSelf && m_GuildRankReset.panel.CheckVisibility)
            UpdateGuildWidges();

        if (m_ReportWnd.activeSelf && m_ReportReset.panel.CheckVisibility)
            UpdataReportWidges();

        if (m_ChangeBonusTypeWnd.activeSelf && m_ItemBoardReset.panel.CheckVisibility)
            UpdataItemWidges();
    }

    /// <summary>
    /// Fills the result view. imyRank and imyGuildRank hold whatever SetData or SetRankingDatas
    /// stored last, and stay 0 if neither has run.
    /// </summary>
    private void SetClearWnd()
    {
        m_MyBossData = GData.PlayerParams.m_DBBossFightData;
        m_EndTimeLabel.text = _STRINGDATA_.GetString(9043);
        m_ForJPClear.SetActive(true);
        m_ForOtherClear.SetActive(false);

        m_ClearGuildRankLabel.text = imyGuildRank.ToString();
        m_ClearRankLabel.text = imyRank.ToString();
        m_ClearPointLabel.text = m_MyBossData.iPoint.ToString();
        // A flag of 0 grays the button. OnGetRankBonus and OnGetGuildRankBonus check the same
        // flags and show a message instead of posting a request.
        if (m_MyBossData.iGetRankflag == 0) m_RankBonusBtnBg.color = Color.gray;
        if (m_MyBossData.iGetGuildRankflag == 0) m_GuildRankBonusBtnBg.color = Color.gray;
    }

    /// <summary>
    /// Builds the boss rows: the player's own boss first, then guild support bosses, then friend
    /// support bosses. Every row needs HP above 0 and server time before its survival time. The
    /// player's own boss also needs bISOpen == 1 and gets a green background. A support boss whose
    /// iAID is already in m_FightObj is skipped, so a boss that appears in both support lists is
    /// shown once.
    /// </summary>
    private void SetBossList()
    {
        m_MyBossData = GData.PlayerParams.m_DBBossFightData;
        // ClearChildObj detaches the old rows immediately, so the child counts read at the end of
        // this method count only the rows just added.
        ClearChildObj(m_BossListGrid.gameObject);
        if (m_MyBossData.iAID != 0)
        {
            m_BossLv.text = string.Format(_STRINGDATA_.GetString(179), m_MyBossData.iBOssLV);
            m_Point.text = string.Format(_STRINGDATA_.GetString(9313), m_MyBossData.iPoint);
            if (m_MyBossData.bISOpen == 1 && GData.PlayerParams.GetServerTimeTicks() < GData.PlayerParams.m_DBBossFightData.lBossSurvivalTime && m_MyBossData.iBossHP > 0)
            {
                var temp = BossFightObj.Create(m_BossListGrid.transform, Vector3.zero, m_MyBossData);
                temp.Updatedata();
                temp.m_Bg.LoadAndSetIconExbyAtlas("green_bg", "ui16");
                m_FightObj.Add(m_MyBossData.iAID, temp);
            }
        }
        else
        {
            // When iAID is 0, the labels show level 1 and 0 points, and no row is added for the
            // player's own boss.
            m_BossLv.text = string.Format(_STRINGDATA_.GetString(179), "1");
            m_Point.text = string.Format(_STRINGDATA_.GetString(9313), "0");
        }

        for (int i = 0; i < GData.PlayerParams.m_BossGuildSupportData.Length; i++)
        {
            if (GData.PlayerParams.GetServerTimeTicks() < GData.PlayerParams.m_BossGuildSupportData[i].lBossSurvivalTime && GData.PlayerParams.m_BossGuildSupportData[i].iBossHP > 0
                && !m_FightObj.ContainsKey(GData.PlayerParams.m_BossGuildSupportData[i].iAID))
            {
                var temp = BossFightObj.Create(m_BossListGrid.transform, Vector3.zero, GData.PlayerParams.m_BossGuildSupportData[i]);
                temp.Updatedata();
                m_FightObj.Add(GData.PlayerParams.m_BossGuildSupportData[i].iAID, temp);
            }
        }

        // The friend list is checked for null before it is read.
        if (GData.PlayerParams.m_BossFriendSupportData != null)
        {
            for (int i = 0; i < GData.PlayerParams.m_BossFriendSupportData.Length; i++)
            {
                if (GData.PlayerParams.GetServerTimeTicks() < GData.PlayerParams.m_BossFriendSupportData[i].lBossSurvivalTime && GData.PlayerParams.m_BossFriendSupportData[i].iBossHP > 0
                    && !m_FightObj.ContainsKey(GData.PlayerParams.m_BossFriendSupportData[i].iAID))
                {
                    var temp = BossFightObj.Create(m_BossListGrid.transform, Vector3.zero, GData.PlayerParams.m_BossFriendSupportData[i]);
                    temp.Updatedata();
                    m_FightObj.Add(GData.PlayerParams.m_BossFriendSupportData[i].iAID, temp);
                }
            }
        }

        // Grid positions are applied once, after every row has been added.
        m_BossListGrid.Reposition();

        // With fewer than two rows, dragging is turned off and the unfold sprite is grayed.
        // OnUnfoldBtn separately needs more than two rows.
        if (m_BossListGrid.transform.childCount < 2)
        {
            m_UnfoldSprite.color = Color.gray;
            m_BossList.enabled = false;
            m_MainEditSign.SetActive(false);
        }

        if (m_BossListGrid.transform.childCount == 0)
            m_NoBossLabel.gameObject.SetActive(true);
        else
            m_NoBossLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the personal, guild and accumulated-point bonus lists from fixed base IDs.
    /// </summary>
    private void SetGiftData()
    {
        m_PersonalRankDataList = CalculationsData.GetBossFightBonusList(95001001);
        m_GuildRankDataList = CalculationsData.GetBossFightBonusList(95002001);
        m_AccmulatePointDataList = CalculationsData.GetBossFightBonusList(95000001);
    }

    /// <summary>
    /// Clears the open flag before playing the container tween backwards, so ShowAllTypeCallBack
    /// resets the champion tweens instead of playing them.
    /// </summary>
    public void CloseShowAllTypeWnd()
    {
        m_IsRankingBoardOpen = false;
        m_ShowAllTypeTween.Play(false);

        m_ReportWnd.SetActive(false);
    }

    /// <summary>
    /// Plays the two talk tweens; ChampionTalkTweenCallBack is the method that marks the opening as
    /// finished.
    /// </summary>
    public void ChampionWordTweenCallBack()
    {
        m_ChampionTalkLTween.Play(true);
        m_ChampionTalkSTween.Play(true);
    }

    /// <summary>
    /// This is the only place that sets m_IsRankingBoardOpenFinish back to true, which unlocks the
    /// full-ranking and guild-ranking buttons.
    /// </summary>
    public void ChampionTalkTweenCallBack()
    {
        m_IsRankingBoardOpenFinish = true;
    }

    /// <summary>
    /// Plays the position, alpha and scale tweens of the champion word together.
    /// </summary>
    public void ChampionPaperCallBack()
    {
        m_ChampionWordTweenP.Play(true);
        m_ChampionWordTweenA.Play(true);
        m_ChampionWordTweenS.Play(true);
    }

    /// <summary>
    /// When the ranking board is active, it either starts the champion hero and paper tweens (board
    /// opening) or resets every champion tween, so the next opening starts from the beginning.
    /// </summary>
    public void ShowAllTypeCallBack()
    {
        if (m_RankingBoardTypeWnd.activeSelf)
        {
            if (m_IsRankingBoardOpen)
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
        // The container is deactivated only when its local y ends below 0.
        if (m_ShowAllTypeWnd.transform.localPosition.y < 0f)
            m_ShowAllTypeWnd.SetActive(false);
    }

    /// <summary>
    /// Downloads the announcement picture from m_PicURL. On any error the country banner set in
    /// Init stays in place.
    /// </summary>
    IEnumerator GetPic()
    {
        WWW www = new WWW(m_PicURL);
        yield return www;
        if (www.error == null)
        {
            m_TexTitle.mainTexture = www.texture;
        }
    }

    /// <summary>
    /// Switches the window to the detail view for one boss. It clears the join list, stores the
    /// boss, looks up its static data by ID and level, then fills HP, name, level, discoverer,
    /// skill texts, joiners, attribute icon, portrait and survival time.
    /// </summary>
    public void SetMainHeroPic(DB_BOSSFIGHT_DATA dbbossdata)
    {
        m_MyBossData = GData.PlayerParams.m_DBBossFightData;
        // Destroy runs only at the end of the frame, so DetachChildren empties the grid at once
        // and the new join rows are counted alone.
        if (m_JoinListGrid.transform.childCount != 0)
        {
            for (int i = 0; i < m_JoinListGrid.transform.childCount; i++)
            {
                var obj = m_JoinListGrid.transform.GetChild(i).gameObject;
                Destroy(obj);
            }
            m_JoinListGrid.gameObject.transform.DetachChildren();
        }
        // Stored before the static lookup, so ShowedBossData changes even when the lookup fails.
        ShowedBossData = dbbossdata;
        var bossdata = CalculationsData.GetBossDataByIDLV(dbbossdata.iBossID, dbbossdata.iBOssLV);
        // On a failed lookup the method returns after clearing the join list, and all other
        // widgets keep their previous content.
        if (bossdata == null) return;
        m_ArrowObj.SetActive(false);
        m_BeforeChallenge.SetActive(false);

        m_PicObj.SetActive(false);
        m_UnfoldBtn.SetActive(false);
        m_BattleStartBtn.SetActive(true);
        m_ChallengeObj.SetActive(true);
        // Moves the controls into the detail layout; Reset puts them back into the list layout.
        m_ApObj.transform.localPosition = new Vector3(0f, -389f, -12f);
        m_BossListBG.transform.localScale = new Vector3(720f, 700f, -5f);
        m_BossListBG.transform.localPosition = new Vector3(0f, -395f, -5f);
        m_UnfoldArea.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        m_HPText.text = dbbossdata.iBossHP.ToString() + "/" + bossdata.nHp.ToString();
        m_BossName.text = bossdata.pName;
        m_Level.text = string.Format(_STRINGDATA_.GetString(179), dbbossdata.iBOssLV.ToString());
        m_DiscoverName.text = dbbossdata.pPlayerName;
        // HP is shown as current/max and as a fill ratio. For example, 2500 of 10000 gives 0.25.
        m_HPBar.fillAmount = (float)dbbossdata.iBossHP / (float)bossdata.nHp;

        var skills = new CSkill[2];
        skills[0] = new CSkill(bossdata.uAfskill);
        skills[1] = new CSkill(bossdata.uArskill);

        // A skill with no SkillData leaves its text empty, and its background keeps its previous
        // height.
        if (skills[0].SkillData == null)
            m_ActiveSkillDetail.text = string.Empty;
        else
        {
            {
                m_ActiveSkillDetail.text = TransData.GetSkillTip(skills[0], bossdata.nAtk, bossdata.nDef, bossdata.nHp, GData.GetCountryString());
                m_ActiveSkillDetail.text += "\n";
                // Background height is 10 plus the label's rendered height (relative size times
                // scale), so it grows with the tip text.
                m_ActiveSkillBg.transform.localScale = new Vector3(354f, 10f + m_ActiveSkillDetail.relativeSize.y * m_ActiveSkillDetail.transform.localScale.y, 1f);
            }
        }
        if (skills[1].SkillData == null)
            m_PassiveSkillDetail.text = string.Empty;
        else
        {
            {
                m_PassiveSkillDetail.text = TransData.GetSkillTip(skills[1], bossdata.nAtk, bossdata.nDef, bossdata.nHp, GData.GetCountryString());
                m_PassiveSkillDetail.text += "\n";
                m_PassiveSkillBg.transform.localScale = new Vector3(354f, 10f + m_PassiveSkillDetail.relativeSize.y * m_PassiveSkillDetail.transform.localScale.y, 1f);
            }
        }

        // Stacks the passive block under the active block, then the discoverer block under the
        // passive block, then the join list 95 below the discoverer. Each step subtracts the
        // height of the block above plus a small gap.
        m_PassiveObj.transform.localPosition = new Vector3(95f, m_ActiveObj.transform.localPosition.y - m_ActiveSkillBg.transform.localScale.y - m_ActObj.transform.localScale.y - 13f, 0f);
        m_DiscoverObj.transform.localPosition = new Vector3(95f, m_PassiveObj.transform.localPosition.y - m_PassiveSkillBg.transform.localScale.y - m_PassObj.transform.localScale.y - 10f, 0f);
        m_JoinObj.transform.localPosition = new Vector3(95f, m_DiscoverObj.transform.localPosition.y - 95f, 0f);

        // pSupport is a comma-separated list of names. Empty pieces are skipped, so "a,,b,"
        // creates two rows.
        var strs = dbbossdata.pSupport.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            if (strs[i] != string.Empty)
            {
                JoinListObj.Create(m_JoinListGrid.transform, Vector3.zero, strs[i]);
            }
        }
        m_JoinListGrid.Reposition();

        // Only attribute values 1, 2 and 3 set an icon; any other value leaves the previous icon
        // showing.
        switch (bossdata.cAttrib)
        {
            case 1:
                m_JobPic.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01");
                break;
            case 2:
                m_JobPic.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01");
                break;
            case 3:
                m_JobPic.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01");
                break;
        }
        // The portrait loads with SetMainHeroPicEx as its callback, and that callback positions it
        // and adds effects.
        m_HeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(bossdata), SetMainHeroPicEx);

        var leavingtime = new DateTime(dbbossdata.lBossSurvivalTime);
        var nowTime = new DateTime(GData.PlayerParams.GetServerTimeTicks());
        var timesdate = leavingtime - nowTime;
        // Hours are shown only when non-zero. Days are never shown, and once the time has passed
        // the label keeps its old text.
        if (nowTime < leavingtime || nowTime < leavingtime)
        {
            if (timesdate.Hours == 0)
            { m_Surivial_Time.text = string.Format(_STRINGDATA_.GetString(9347), timesdate.Minutes); }
            else
            { m_Surivial_Time.text = string.Format(_STRINGDATA_.GetString(9366), timesdate.Hours, timesdate.Minutes); }
        }
    }

    /// <summary>
    /// Callback for the portrait load. It places the picture with a top-left pivot at a base point
    /// shifted by the hero group's centre offset, then adds the awakening look.
    /// </summary>
    void SetMainHeroPicEx(object obj)
    {
        // Unity's null check is also true for a destroyed sprite, so nothing happens if the window
        // was removed before the load finished.
        if (m_HeroPic != null)
        {
            var heroData = CalculationsData.GetBossDataByIDLV(ShowedBossData.iBossID, ShowedBossData.iBOssLV);
            var data = _GAMEDATA_<_HEROGROUPDATA_>.GetData(heroData.uPicID);
            m_HeroPic.pivot = UIWidget.Pivot.TopLeft;
            m_HeroPic.transform.localPosition = new Vector3(110f, -582f, 0f) + new Vector3((float)data.nCenterX, (float)data.nCenterY, 0f);

            switch (heroData.cAwaken)
            {
                case 2:
                    break;
                case 1:
                    // Awakening level 1 gets a 3-pixel outline; level 2 gets no outline.
                    m_HeroPic.effectStyle = UISprite.Effect.Outline;
                    m_HeroPic.effectDistance = new Vector2(3f, 3f);
                    break;
            }

            // Both awakening levels get a face effect placed under the portrait's parent, with any
            // earlier effects cleared first.
            if (heroData.cAwaken == 2 || heroData.cAwaken == 1)
            {
                SetFaceEffect(heroData, m_HeroPic.transform.parent, new Vector3(0f, -100f, -1f), true);
            }
        }
    }

    /// <summary>
    /// Adds the particle effect for a boss's awakening level under the given parent. With bReset
    /// true, every existing effect in the shared slots is destroyed first.
    /// </summary>
    public static void SetFaceEffect(_BOSSFIGHTDATA_ bossData, Transform parent, Vector3 pos, bool bReset)
    {
        if (bReset)
        {
            foreach (var obj in g_particleObjs)
            {
                // DestroyImmediate removes each object at once. The slots are not set to null, but
                // Unity's overloaded null check treats destroyed objects as null, so the placement
                // loop below skips them.
                if (obj != null) DestroyImmediate(obj);
            }
        }
        // Only slots 3 and 4 are written here. Any other cAwaken value loads nothing, so only
        // effects left over from earlier calls get placed.
        switch (bossData.cAwaken)
        {
            case 2:
                g_particleObjs[3] = GData.dataLoadManager.LoadParticleObject("3004");
                break;
            case 1:
                g_particleObjs[4] = GData.dataLoadManager.LoadParticleObject("3003");
                break;
        }

        foreach (var obj in g_particleObjs)
        {
            if (obj != null)
            {
                obj.transform.parent = parent;
                // The slot index sets the z offset: slots 0 to 2 sit at pos, slot 3 at pos with z
                // − 2, and slots 4 and 5 at pos with z + 2.
                obj.transform.localPosition = System.Array.IndexOf(g_particleObjs, obj) <= 2 ? pos :
                                            System.Array.IndexOf(g_particleObjs, obj) == 3 ? pos + new Vector3(0f, 0f, -2f) : pos + new Vector3(0f, 0f, 2f);
                obj.transform.eulerAngles = Vector3.zero;
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                // Every live effect is reparented, reset in rotation and scale, given a
                // ParticleScaler and activated again on each call.
                ParticleScaler.AddParticleScaler(obj);
                obj.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Grays the personal or guild rank reward button, then shows an alert listing the items in the
    /// given special item.
    /// </summary>
    public void ReSetClearRankRewardWnd(uint ItemID, bool Isperson)
    {
        if (Isperson)
        {
            m_RankBonusBtnBg.color = Color.grey;
        }
        else
        {
            m_GuildRankBonusBtnBg.color = Color.gray;
        }

        var BonusItem = string.Empty;
        var SData = _GAMEDATA_<_SPECIALITEMDATA_>.GetData(ItemID);
        if (SData != null)
        {
            // Each item ID in nItem adds "Name. " to the text, so items A and B give "A. B. ".
            // Unknown IDs are skipped, and a missing special item leaves the list empty in the
            // message.
            foreach (var ItemId in SData.nItem)
            {
                var IData = _GAMEDATA_<_ITEMDATA_>.GetData((uint)ItemId);
                if (IData == null)
                {
                    continue;
                }
                else
                {
                    BonusItem += IData.pName + ". ";
                }
            }
        }

        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(8928), BonusItem));
    }

    /// <summary>
    /// Recomputes the state of the bonus board whose special item matches itemID, then shows the
    /// same item-list alert as ReSetClearRankRewardWnd.
    /// </summary>
    public void ReSetChangeBonusTypeWnd(uint itemID)
    {
        m_MyBossData = GData.PlayerParams.m_DBBossFightData;
        var data = _GAMEDATA_<_SPECIALITEMDATA_>.GetData(itemID);
        if (data == null) return;
        foreach (var item in m_ItemBoardObjList)
        {
            if (item.m_SpecialItemData.id == itemID)
            {
                // The bit index is the item ID's offset from 95000001. For example, 95000003 gives
                // 2^2 = 4, which tests bit 2 of uGet_flag.
                long temp = Convert.ToInt64(Math.Pow(2, itemID - 95000001));
                byte BType = 0;
                // pName is parsed as a point threshold, and a non-numeric pName throws
                // FormatException. State 0 means the threshold is not reached, 1 means reached
                // with the bit clear, and 2 means reached with the bit set.
                if (Convert.ToInt32(data.pName) <= m_MyBossData.iPoint)
                {
                    if ((m_MyBossData.uGet_flag & temp) == 0) BType = 1;
                    else BType = 2;
                }
                item.bGetType = BType;
                item.ReSetType(BType);
            }
        }

        var BonusItem = string.Empty;
        var SData = _GAMEDATA_<_SPECIALITEMDATA_>.GetData(itemID);
        if (SData != null)
        {
            foreach (var ItemId in SData.nItem)
            {
                var IData = _GAMEDATA_<_ITEMDATA_>.GetData((uint)ItemId);
                if (IData == null)
                {
                    continue;
                }
                else
                {
                    BonusItem += IData.pName + ". ";
                }
            }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(8928), BonusItem));
    }

    /// <summary>
    /// Rebuilds the bonus board list for the current m_Type. It resets the scroll position,
    /// destroys the old boards, creates one board per entry with its claim state, and enables the
    /// visible ones.
    /// </summary>
    private void OnOpenBossFightBonusWnd()
    {
        m_MyBossData = GData.PlayerParams.m_DBBossFightData;
        // Resets the clip centre and panel position together. It also removes any SpringPanel so a
        // running spring scroll cannot move the panel away from the reset position.
        m_ItemBoardReset.panel.clipRange = new Vector4(0f, 105f, m_ItemBoardReset.panel.clipRange.z, m_ItemBoardReset.panel.clipRange.w);
        m_ItemBoardReset.gameObject.transform.localPosition = new Vector3(0f, -220f, -10f);

        SpringPanel temp = m_ItemBoardReset.gameObject.GetComponent<SpringPanel>();
        if (temp != null) Destroy(temp);

        if (m_ItemBoardObjList.Count != 0)
        {
            foreach (var item in m_ItemBoardObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_ItemBoardObjList.Clear();
        }

        var rankDataList = new List<_SPECIALITEMDATA_>();

        // temptest is false only for the accumulated-point tab and is passed unchanged to every
        // board.
        bool temptest = true;
        switch (m_Type)
        {
            case BonusType.CHANGEPOINT:
                rankDataList = m_AccmulatePointDataList;
                temptest = false;
                break;
            case BonusType.GUILD:
                rankDataList = m_GuildRankDataList;
                break;
            case BonusType.PERSONAL:
                rankDataList = m_PersonalRankDataList;
                break;
        }

        // Rows are built in five chains. Chain i holds indexes i, i+5, i+10 and so on, and each
        // row after the first is cloned from the previous row in its chain. For example, 12
        // entries give chain 0 = 0, 5, 10 and chain 1 = 1, 6, 11. Each row's y is −190 times its
        // index, so screen order follows the index even though m_ItemBoardObjList does not.
        for (int i = 0; i < 5; i++)
        {
            BossFightBonusItemBoard LastRankingObj = null;
            for (int j = 0; j * 5 + i < rankDataList.Count; j++)
            {
                var tempj = j * 5 + i;
                Vector3 pos = new Vector3(0f, -190 * (tempj), 0f);
                // For every tab, the claim bit is the row's list position, so row 3 tests bit 8 of
                // uGet_flag.
                long btemp = Convert.ToInt64(Math.Pow(2, tempj));
                byte BType = 0;
                if (Convert.ToInt32(rankDataList[tempj].pName) <= m_MyBossData.iPoint)
                {
                    if ((m_MyBossData.uGet_flag & btemp) == 0) BType = 1;
                    else BType = 2;
                }
                if (LastRankingObj == null)
                {
                    var tempObj = BossFightBonusItemBoard.Create(m_ItemBoardArea.transform, pos, rankDataList[tempj], temptest, BType);
                    m_ItemBoardObjList.Add(tempObj);
                    LastRankingObj = tempObj;
                }
                else
                {
                    var tempObj = BossFightBonusItemBoard.Clone(LastRankingObj, pos, rankDataList[tempj], temptest, BType);
                    m_ItemBoardObjList.Add(tempObj);
                    LastRankingObj = tempObj;
                }
                // Every row starts disabled; UpdataItemWidges enables the ones inside the clip
                // window and fills their data.
                LastRankingObj.enabled = false;
            }
        }

        UpdataItemWidges();
    }

    /// <summary>
    /// Converts the panel's clip rectangle (centre x, centre y, width, height) into the item area's
    /// coordinates and widens it by 52.5 above and below. Rows with centres inside it are enabled.
    /// For example, with clip y 105, height 400 and area y 0, the range is −147.5 to 357.5, so the
    /// row at 0 is on and the row at −190 is off.
    /// </summary>
    private void UpdataItemWidges()
    {
        float ClipLeft = m_ItemBoardReset.panel.clipRange.x - (m_ItemBoardReset.panel.clipRange.z / 2);
        float ClipRight = m_ItemBoardReset.panel.clipRange.x + (m_ItemBoardReset.panel.clipRange.z / 2);
        float ClipBottom = m_ItemBoardReset.panel.clipRange.y - (m_ItemBoardReset.panel.clipRange.w / 2) - m_ItemBoardArea.transform.localPosition.y - 52.5f;
        float ClipTop = m_ItemBoardReset.panel.clipRange.y + (m_ItemBoardReset.panel.clipRange.w / 2) - m_ItemBoardArea.transform.localPosition.y + 52.5f;
        foreach (var item in m_ItemBoardObjList)
        {
            var temp = item.enabled;
            item.enabled = item.m_Center.x >= ClipLeft && item.m_Center.x <= ClipRight && item.m_Center.y >= ClipBottom && item.m_Center.y <= ClipTop;
            // SetData runs only when a row changes from disabled to enabled, so rows that stay
            // visible while scrolling are not filled again.
            if (temp == false && item.enabled == true) item.SetData();
            if (item.enabled)
            {
                item.transform.localPosition = item.m_Center;
                if (m_Type == BonusType.CHANGEPOINT) item.transform.localPosition = item.m_Center;
            }
        }
        m_ItemBoardReset.panel.Refresh();
    }

    /// <summary>
    /// Opens the report panel: it takes the reports from PlayerParams, shows only the report window
    /// inside the container, builds the rows and slides the container in.
    /// </summary>
    public void SetBossReportData()
    {
        m_BossReportData = GData.PlayerParams.m_BossReportData;
        // Array.Reverse works on the same array instance that PlayerParams holds, so the order
        // stored there is reversed too.
        Array.Reverse(m_BossReportData);
        m_ShowAllTypeWnd.SetActive(true);
        m_ReportWnd.SetActive(true);

        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);
        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(false);
        m_GuildRankWnd.SetActive(false);

        m_ReportTitle.text = string.Format(_STRINGDATA_.GetString(9342), GData.PlayerParams.m_SelfData.pName);
        UpdateReportList();

        m_ShowAllTypeTween.Play(true);
        // Registers the report panel with the back-key stack so the back button can close it.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BOSSFIGHT_REPORT);
    }

    /// <summary>
    /// Rebuilds the report rows in six chains spaced 155 apart, using the same chain scheme as the
    /// bonus boards. The scroll sign is hidden when there are fewer than 5 reports.
    /// </summary>
    private void UpdateReportList()
    {
        m_ReportReset.panel.clipRange = new Vector4(0f, 75f, m_ReportReset.panel.clipRange.z, m_ReportReset.panel.clipRange.w);
        m_ReportReset.gameObject.transform.localPosition = new Vector3(0f, -140f, 0f);

        SpringPanel temp = m_ReportReset.gameObject.GetComponent<SpringPanel>();
        if (temp != null) Destroy(temp);

        if (m_ReportObjList.Count != 0)
        {
            foreach (var item in m_ReportObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_ReportObjList.Clear();
        }

        for (int i = 0; i < 6; i++)
        {
            ReportObj LastRankingObj = null;
            for (int j = 0; j * 6 + i < m_BossReportData.Length; j++)
            {
                var tempj = j * 6 + i;
                Vector3 pos = new Vector3(0f, 0 - 155 * (tempj), 0f);
                if (LastRankingObj == null)
                {
                    var tempObj = ReportObj.Create(m_ReportArea.transform, pos, m_BossReportData[tempj]);
                    m_ReportObjList.Add(tempObj);
                    LastRankingObj = tempObj;
                }
                else
                {
                    var tempObj = ReportObj.Clone(LastRankingObj, pos, m_BossReportData[tempj]);
                    m_ReportObjList.Add(tempObj);
                    LastRankingObj = tempObj;
                }
                LastRankingObj.enabled = false;
            }
        }

        if (m_ReportObjList.Count < 5)
            m_ReportSign.SetActive(false);

        UpdataReportWidges();
    }

    /// <summary>
    /// Uses the same visibility test as UpdataItemWidges, against the report panel and area.
    /// </summary>
    private void UpdataReportWidges()
    {

        float ClipLeft = m_ReportReset.panel.clipRange.x - (m_ReportReset.panel.clipRange.z / 2);
        float ClipRight = m_ReportReset.panel.clipRange.x + (m_ReportReset.panel.clipRange.z / 2);
        float ClipBottom = m_ReportReset.panel.clipRange.y - (m_ReportReset.panel.clipRange.w / 2) - m_ReportArea.transform.localPosition.y - 52.5f;
        float ClipTop = m_ReportReset.panel.clipRange.y + (m_ReportReset.panel.clipRange.w / 2) - m_ReportArea.transform.localPosition.y + 52.5f;
        foreach (var item in m_ReportObjList)
        {
            var temp = item.enabled;
            item.enabled = item.m_Center.x >= ClipLeft && item.m_Center.x <= ClipRight && item.m_Center.y >= ClipBottom && item.m_Center.y <= ClipTop;
            if (temp == false && item.enabled == true) item.SetData();
            if (item.enabled)
            {
                item.transform.localPosition = item.m_Center;
            }
        }
        m_ReportReset.panel.Refresh();

    }

    /// <summary>
    /// Rebuilds the guild ranking rows in eight chains spaced 105 apart, after resetting the
    /// scroll. The scroll sign is hidden when there are fewer than 6 guilds.
    /// </summary>
    private void UpdateGuildRankList()
    {
        m_GuildRankReset.panel.clipRange = new Vector4(0f, 40f, m_GuildRankReset.panel.clipRange.z, m_GuildRankReset.panel.clipRange.w);
        m_GuildRankReset.gameObject.transform.localPosition = new Vector3(0f, -100f, 0f);

        SpringPanel temp = m_GuildRankReset.gameObject.GetComponent<SpringPanel>();
        if (temp != null) Destroy(temp);

        if (m_GuilldRankObjList.Count != 0)
        {
            foreach (var item in m_GuilldRankObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_GuilldRankObjList.Clear();
        }

        for (int i = 0; i < 8; i++)
        {
            GuildRankObj LastRankingObj = null;
            for (int j = 0; j * 8 + i < m_GuildRankingDatas.Count; j++)
            {
                var tempj = j * 8 + i;
                Vector3 pos = new Vector3(0f, 0 - 105 * (tempj), 0f);
                if (LastRankingObj == null)
                {
                    var tempObj = GuildRankObj.Create(m_GuildRankingArea.transform, pos, m_GuildRankingDatas[tempj]);
                    m_GuilldRankObjList.Add(tempObj);
                    LastRankingObj = tempObj;
                }
                else
                {
                    var tempObj = GuildRankObj.Clone(LastRankingObj, pos, m_GuildRankingDatas[tempj]);
                    m_GuilldRankObjList.Add(tempObj);
                    LastRankingObj = tempObj;
                }
                LastRankingObj.enabled = false;
            }
        }

        if (m_GuilldRankObjList.Count < 6)
            m_GuildRankSign.SetActive(false);

        UpdateGuildWidges();
    }

    /// <summary>
    /// Rebuilds the personal ranking rows in eight chains spaced 105 apart, starting from clip y 0
    /// and panel y −70. The scroll sign is hidden when there are fewer than 8 entries.
    /// </summary>
    private void UpdateRankingObjList()
    {
        m_RankReset.panel.clipRange = new Vector4(0f, 0f, m_RankReset.panel.clipRange.z, m_RankReset.panel.clipRange.w);
        m_RankReset.gameObject.transform.localPosition = new Vector3(0f, -70f, 0f);

        SpringPanel temp = m_RankReset.gameObject.GetComponent<SpringPanel>();
        if (temp != null) Destroy(temp);

        if (m_RankingObjList.Count != 0)
        {
            foreach (var item in m_RankingObjList)
            {
                DestroyObject(item.gameObject);
            }
            m_RankingObjList.Clear();
        }

        for (int i = 0; i < 8; i++)
        { 
            RankingObj LastRankingObj = null;
            for (int j = 0; j * 8 + i < m_RankingDatas.Count; j++)
            {
                var tempj = j * 8 + i;
                Vector3 pos = new Vector3(0f, 0 - 105 * (tempj), 0f);
                if (LastRankingObj == null)
                {
                    var tempObj = RankingObj.Create(m_RankingArea.transform, pos, m_RankingDatas[tempj]);
                    m_RankingObjList.Add(tempObj);
                    LastRankingObj = tempObj;
                }
                else
                {
                    var tempObj = RankingObj.Clone(LastRankingObj, pos, m_RankingDatas[tempj]);
                    m_RankingObjList.Add(tempObj);
                    LastRankingObj = tempObj;
                }
                LastRankingObj.enabled = false;
            }
        }

        if (m_RankingObjList.Count < 8)
            m_RankSign.SetActive(false);

        UpdateWidges();
    }

    /// <summary>
    /// Goes back from the full ranking to the top-three view without rebuilding anything.
    /// </summary>
    public void CloseAllRankingWnd()
    {
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
    }

    public void CloseBossGuildRankWnd()
    {
        m_TopThreeWnd.SetActive(true);
        m_GuildRankWnd.SetActive(false);
    }

    /// <summary>
    /// Enables the personal ranking rows that fall inside the clip window, using the same test as
    /// UpdataItemWidges.
    /// </summary>
    private void UpdateWidges()
    {

        float ClipLeft = m_RankReset.panel.clipRange.x - (m_RankReset.panel.clipRange.z / 2);
        float ClipRight = m_RankReset.panel.clipRange.x + (m_RankReset.panel.clipRange.z / 2);
        float ClipBottom = m_RankReset.panel.clipRange.y - (m_RankReset.panel.clipRange.w / 2) - m_RankingArea.transform.localPosition.y - 52.5f;
        float ClipTop = m_RankReset.panel.clipRange.y + (m_RankReset.panel.clipRange.w / 2) - m_RankingArea.transform.localPosition.y + 52.5f;
        foreach (var item in m_RankingObjList)
        {
            var temp = item.enabled;
            item.enabled = item.m_Center.x >= ClipLeft && item.m_Center.x <= ClipRight && item.m_Center.y >= ClipBottom && item.m_Center.y <= ClipTop;
            if (temp == false && item.enabled == true) item.SetData();
            if (item.enabled)
            {
                item.transform.localPosition = item.m_Center;
            }
        }
        m_RankReset.panel.Refresh();

    }

    /// <summary>
    /// Enables the guild ranking rows that fall inside the clip window, using the same test as
    /// UpdataItemWidges.
    /// </summary>
    private void UpdateGuildWidges()
    {

        float ClipLeft = m_GuildRankReset.panel.clipRange.x - (m_GuildRankReset.panel.clipRange.z / 2);
        float ClipRight = m_GuildRankReset.panel.clipRange.x + (m_GuildRankReset.panel.clipRange.z / 2);
        float ClipBottom = m_GuildRankReset.panel.clipRange.y - (m_GuildRankReset.panel.clipRange.w / 2) - m_GuildRankingArea.transform.localPosition.y - 52.5f;
        float ClipTop = m_GuildRankReset.panel.clipRange.y + (m_GuildRankReset.panel.clipRange.w / 2) - m_GuildRankingArea.transform.localPosition.y + 52.5f;
        foreach (var item in m_GuilldRankObjList)
        {
            var temp = item.enabled;
            item.enabled = item.m_Center.x >= ClipLeft && item.m_Center.x <= ClipRight && item.m_Center.y >= ClipBottom && item.m_Center.y <= ClipTop;
            if (temp == false && item.enabled == true) item.SetData();
            if (item.enabled)
            {
                item.transform.localPosition = item.m_Center;
            }
        }
        m_GuildRankReset.panel.Refresh();

    }

    /// <summary>
    /// Opens the ranking board with new data. It shows only the top-three view, shows each list
    /// button only when its list has entries, stores both lists and ranks, and starts the champion
    /// display.
    /// </summary>
    public void SetRankingDatas(List<RANKING_DATA> lRankingDatas, string sChampionTalk, int iMyRank, List<RANKING_DATA> lGuildDatas, int iMyGuildRank)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(false);
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
        m_GuildRankWnd.SetActive(false);
        m_ReportWnd.SetActive(false);

        m_ShowAllBtn.SetActive(lRankingDatas.Count > 0);
        m_GuildRankBtn.SetActive(lGuildDatas.Count > 0);

        if (GData.CheckCountry_JP())
        {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion_JP", "uiWordForJP");
        }
        else
        { 
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion", "ui19");
        }

        // Writes into the RANKING_DATA objects of the list that was passed in, adding the level
        // prefix and replacing the condition text.
        foreach (RANKING_DATA singleData in lRankingDatas)
        {
            singleData.sLevelString = _STRINGDATA_.GetString(172) + singleData.sLevelString; //等級
            singleData.sConditionString = _STRINGDATA_.GetString(9367);
        }

        m_RankingDatas = lRankingDatas;
        m_GuildRankingDatas = lGuildDatas;
        imyGuildRank = iMyGuildRank;

        imyRank = iMyRank;
        SetTopThreeData(sChampionTalk, iMyRank);

        // Adds the ranking entry to the back-key stack only when it is not already the top entry.
        if (BackKeys.self.GetChildType() != BackKeys.BackBtnType.BOSSFIGHT_RANKING)
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BOSSFIGHT_RANKING);
    }

    /// <summary>
    /// Fills the champion and second and third place, then starts the opening animation. The
    /// champion comes from the first list entry, or from fallback string data when the list is
    /// empty.
    /// </summary>
    private void SetTopThreeData(string sChampionTalk, int iMyRank)
    {
        tempRank = iMyRank;
        // An unranked player (rank 0 or less) sees text wrapped in the [ff0000] colour tag.
        m_MyRankLabel.text = (iMyRank > 0) ? string.Format(_STRINGDATA_.GetString(8112), iMyRank) : "[ff0000]" + _STRINGDATA_.GetString(8107);

        if (1 <= m_RankingDatas.Count)
        {
            m_ChampionTalkLabel.text = sChampionTalk;
            m_ChampionHeroData = _GAMEDATA_<_HERODATA_>.GetData(m_RankingDatas[0].uMainHeroID);
            m_ChampionHeroGroupData = _GAMEDATA_<_HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
            m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(m_RankingDatas[0].uMainHeroID, false));
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            // The portrait's resting x is the base point plus the group centre offset. The
            // portrait is then moved to x −1400 and its tween runs from there to the resting x, so
            // it slides in.
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202f, -519f, 0f) + new Vector3((float)m_ChampionHeroGroupData.nCenterX, (float)m_ChampionHeroGroupData.nCenterY, 0f);
            var temp = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400f, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400f, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(temp, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);

            m_ChampionName.text = m_RankingDatas[0].sNameString;
            m_ChampionPoint.text = m_RankingDatas[0].sConditionValueString;
        }
        else
        {
            m_ChampionTalkLabel.text = _STRINGDATA_.GetString(9020);
            // With no ranking, string 9019 is parsed as a hero ID and a non-numeric value throws.
            // If the string equals "31013", that ID's group data and a fixed resource path are
            // used instead.
            if (_STRINGDATA_.GetString(9019) != "31013")
            {
                m_ChampionHeroData = _GAMEDATA_<_HERODATA_>.GetData(Convert.ToUInt32(_STRINGDATA_.GetString(9019)));
                m_ChampionHeroGroupData = _GAMEDATA_<_HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(System.Convert.ToUInt32(_STRINGDATA_.GetString(9019)), false));
                m_ChampionName.text = m_ChampionHeroData.pName;
            }
            else
            {
                m_ChampionHeroGroupData = _GAMEDATA_<_HEROGROUPDATA_>.GetData(31013);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic("ResDATA/MERC/31013/", null, null, true);
                m_ChampionName.text = _STRINGDATA_.GetString(7400);
            }
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202f, -519f, 0f) + new Vector3((float)m_ChampionHeroGroupData.nCenterX, (float)m_ChampionHeroGroupData.nCenterY, 0f);
            var templocal = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400f, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400f, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(templocal, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionPoint.text = "???";
        }

        // Second and third place go into m_TopThreeObjs[0] and [1]; each slot is hidden when its
        // rank is missing.
        if (2 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[0].SetData(m_RankingDatas[1].uMainHeroID, m_RankingDatas[1].sNameString, m_RankingDatas[1].sLevelString, m_RankingDatas[1].sConditionString, m_RankingDatas[1].sConditionValueString);
            m_TopThreeObjs[0].gameObject.SetActive(true);
        }
        else
            m_TopThreeObjs[0].gameObject.SetActive(false);

        if (3 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[1].SetData(m_RankingDatas[2].uMainHeroID, m_RankingDatas[2].sNameString, m_RankingDatas[2].sLevelString, m_RankingDatas[2].sConditionString, m_RankingDatas[2].sConditionValueString);
            m_TopThreeObjs[1].gameObject.SetActive(true);
        }
        else
            m_TopThreeObjs[1].gameObject.SetActive(false);

        // Blocks the list buttons until ChampionTalkTweenCallBack runs, then slides the container
        // in.
        m_IsRankingBoardOpen = true;
        m_IsRankingBoardOpenFinish = false;
        m_ShowAllTypeTween.Play(true);
    }

    /// <summary>
    /// Posts the AP purchase only if the player holds at least one item 401 or has points at least
    /// equal to the product price; otherwise it shows a message. The check runs when the player
    /// confirms the dialog.
    /// </summary>
    private void BuyAP()
    {
        var iCost = GData.PlayerParams.GetSpecialProduct(9601).uShopProductPrice;
        var singleItem = GData.PlayerParams.FindItem(401);
        if ((singleItem != null && singleItem.uNum > 0) || GData.PlayerParams.GetPoints() >= iCost)
        {
            C2M_BuyBossAP step = new C2M_BuyBossAP();
            NetworkTask.PostPacket(step);
        }
        else
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(1216));
    }

    /// <summary>
    /// Stores ranks and champion data from the caller. The rank label is formatted even for rank 0,
    /// unlike in SetTopThreeData.
    /// </summary>
    public void SetData(int myRank, int myGuildRank, RANKING_DATA aChampionData, string aChampionTalk)
    {
        imyRank = myRank;
        imyGuildRank = myGuildRank;
        cChampionData = aChampionData;
        ChampionTalk = aChampionTalk;
        m_MyRankLabel.text = string.Format(_STRINGDATA_.GetString(8112), myRank);
    }

    /// <summary>
    /// Restores the list layout that SetMainHeroPic and OnUnfoldBtn change: picture, unfold button,
    /// arrow, AP position, list background and clip area.
    /// </summary>
    public void Reset()
    {
        m_PicObj.SetActive(true);
        m_UnfoldBtn.SetActive(true);
        m_ArrowObj.SetActive(true);
        m_BeforeChallenge.SetActive(true);
        m_ApObj.transform.localPosition = new Vector3(100f, -70f, -12f);
        m_BossListBG.transform.localPosition = new Vector3(0f, -735f, -5f);
        m_BossListBG.transform.localScale = new Vector3(720f, 680f, -5f);
        m_BossListPanel.clipRange = new Vector4(0f, -65f, 720f, 260f);
        m_ArrowObj.transform.localPosition = new Vector3(0f, -400f, -15f);

        if (!m_BossList.enabled && m_BossListGrid.transform.childCount < 2)
            m_BossList.enabled = true;
    }

    /// <summary>
    /// Adds one icon per hero group ID in a semicolon-separated string. Empty pieces are skipped,
    /// IDs with no group data are ignored, and a non-numeric piece throws FormatException.
    /// </summary>
    private void CreateSPHeroObj(UIGrid m_grid, string HeroID)
    {
        var strs = HeroID.Split(';');
        for (int i = 0; i < strs.Length; i++)
        {
            if (strs[i] == string.Empty) continue;
            var herogroupdata = _GAMEDATA_<_HEROGROUPDATA_>.GetData((uint)Convert.ToInt32(strs[i]));
            if (herogroupdata != null)
            {
                var testobj = GiftObj.Create(m_grid.transform, Vector3.zero, false, herogroupdata.uHeroXID, 1, false);
                testobj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        m_grid.Reposition();
    }

    /// <summary>
    /// Destroys every child but also detaches them at once, because Destroy takes effect only at
    /// the end of the frame and childCount would otherwise still include them.
    /// </summary>
    private void ClearChildObj(GameObject obj)
    {
        if (obj.transform.childCount != 0)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                var tempj = obj.transform.GetChild(i).gameObject;
                Destroy(tempj);
            }
            obj.gameObject.transform.DetachChildren();
        }
    }

    /// <summary>
    /// Returns the first buff's scale as a percentage, e.g. 0.15 becomes 15. Both the skill and its
    /// buff record must exist, or a NullReferenceException is thrown.
    /// </summary>
    public float SetSPHeroTitle(uint m_ID)
    {
        var skill = _GAMEDATA_<_SKILLDATA_>.GetData(m_ID);
        var BuffData = _GAMEDATA_<_BUFFDATA_>.GetData(skill.uBuff1);
        return BuffData.fBuffScale * 100;
    }

    /// <summary>
    /// Builds the rule panel, stacking the Lv3, Lv2 and base special-hero grids from the top and
    /// placing the rule text below them. A level with no IDs, or with IDs that create no icons, is
    /// hidden, and the block below moves up into its place.
    /// </summary>
    private void OnRuleBtn(GameObject obj)
    {
        ClearChildObj(m_SpHeroGrid.gameObject);
        ClearChildObj(m_SpHeroGridLv2.gameObject);
        ClearChildObj(m_SpHeroGridLv3.gameObject);
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);
        m_RuleLabel.text = _STRINGDATA_.GetString(9309);

        m_SpHeroLabel1.text = string.Format(_STRINGDATA_.GetString(9344), SetSPHeroTitle(_SKILLDATA_.BossFightBuffLv1));
        m_SpHeroLabel2.text = string.Format(_STRINGDATA_.GetString(9344), SetSPHeroTitle(_SKILLDATA_.BossFightBuffLv2));
        m_SpHeroLabel3.text = string.Format(_STRINGDATA_.GetString(9344), SetSPHeroTitle(_SKILLDATA_.BossFightBuffLv3));

        if (m_BossScheduleData.spHeroID_Lv3 != string.Empty)
        {
            CreateSPHeroObj(m_SpHeroGridLv3, m_BossScheduleData.spHeroID_Lv3);
            if (m_SpHeroGridLv3.transform.childCount == 0)
            {
                m_SpHeroObjLv2.transform.localPosition = m_SpHeroObjLv3.transform.localPosition;
                m_SpHeroObjLv3.SetActive(false);
            }
            else
            {
                // The icon count is turned into a row count, with five icons per row, rounded up.
                // For example, 7 icons give 2 rows, so Lv2 moves to y 110 − 220 − 20 = −130 and
                // the background height becomes 50 + 240 = 290.
                var temp = m_SpHeroGridLv3.transform.childCount % 5 == 0 ? m_SpHeroGridLv3.transform.childCount / 5 : m_SpHeroGridLv3.transform.childCount / 5 + 1;
                m_SpHeroObjLv2.transform.localPosition = new Vector3(20f, 110 - 110 * temp - 20, -10f);
                m_SpHeroBG.transform.localScale = new Vector3(606f, 50 + 120 * temp, -30);
            }
        }
        else
        {
            m_SpHeroObjLv2.transform.localPosition = m_SpHeroObjLv3.transform.localPosition;
            m_SpHeroObjLv3.SetActive(false);
        }

        if (m_BossScheduleData.spHeroID_Lv2 != string.Empty)
        {
            CreateSPHeroObj(m_SpHeroGridLv2, m_BossScheduleData.spHeroID_Lv2);
            if (m_SpHeroGridLv2.transform.childCount == 0)
            {
                m_SpHeroObj.transform.localPosition = m_SpHeroObjLv2.transform.localPosition;
                m_SpHeroObjLv2.SetActive(false);
            }
            else
            {
                // Each Lv2 row moves the base block 110 lower and adds 25 plus 100 per row to the
                // height the Lv3 step left in the background.
                var temp = m_SpHeroGridLv2.transform.childCount % 5 == 0 ? m_SpHeroGridLv2.transform.childCount / 5 : m_SpHeroGridLv2.transform.childCount / 5 + 1;
                m_SpHeroObj.transform.localPosition = new Vector3(20f, m_SpHeroObjLv2.transform.localPosition.y - 110 * temp - 20f, -10f);
                m_SpHeroBG.transform.localScale = new Vector3(606f, m_SpHeroBG.transform.localScale.y + 25f + 100 * temp, -30f);
            }
        }
        else
        {
            m_SpHeroObj.transform.localPosition = m_SpHeroObjLv2.transform.localPosition;
            m_SpHeroObjLv2.SetActive(false);
        }

        if (m_BossScheduleData.spHeroID != string.Empty)
        {
            CreateSPHeroObj(m_SpHeroGrid, m_BossScheduleData.spHeroID);
            if (m_SpHeroGrid.transform.childCount == 0)
            {
                m_RuleObj.transform.localPosition = new Vector3(0f, m_SpHeroObj.transform.localPosition.y - 10f, -10f);
                m_RuleBG.transform.localScale = new Vector3(606f, 50f + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1f);
                m_SpHeroObj.SetActive(false);
            }
            else
            {
                // The rule text goes 110 per icon row plus 50 below the base block, and the
                // background grows by 50 plus 100 per row.
                var temp = m_SpHeroGrid.transform.childCount % 5 == 0 ? m_SpHeroGrid.transform.childCount / 5 : m_SpHeroGrid.transform.childCount / 5 + 1;
                m_RuleObj.transform.localPosition = new Vector3(0f, m_SpHeroObj.transform.localPosition.y - 110 * temp - 50f, 0f);
                m_RuleBG.transform.localScale = new Vector3(606f, 50f + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1f);
                m_SpHeroBG.transform.localScale = new Vector3(606f, m_SpHeroBG.transform.localScale.y + 50f + 100 * temp, -30f);
            }
        }
        else
        {
            m_RuleObj.transform.localPosition = new Vector3(0f, m_SpHeroObj.transform.localPosition.y - 10f, -10f);
            m_RuleBG.transform.localScale = new Vector3(606f, 50f + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1f);
            m_SpHeroObj.SetActive(false);
        }

        // With no special heroes at any level, every hero block and the title are hidden and the
        // rule text moves to y 150.
        if (m_BossScheduleData.spHeroID == string.Empty && m_BossScheduleData.spHeroID_Lv2 == string.Empty && m_BossScheduleData.spHeroID_Lv3 == string.Empty)
        {
            m_SpHeroObj.SetActive(false);
            m_SpHeroObjLv2.SetActive(false);
            m_SpHeroObjLv3.SetActive(false);
            m_SpHeloTitle.SetActive(false);
            m_RuleBG.transform.localScale = new Vector3(606f, 50f + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1f);
            m_RuleObj.transform.localPosition = new Vector3(0f ,150f , 0f);
        }
        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BOSSFIGHT_RULE);
    }

    /// <summary>
    /// Expands the boss list into the enlarged scroll area. Three or more rows are needed, and with
    /// fewer than four rows the list cannot be dragged.
    /// </summary>
    private void OnUnfoldBtn(GameObject obj)
    {
        if (m_BossListGrid.transform.childCount <= 2) return;
        m_MainEditSign.SetActive(true);
        m_PicObj.SetActive(false);
        m_UnfoldBtn.SetActive(false);
        m_UnfoldArea.Play(true);
        m_BossListBG.transform.localPosition = new Vector3(0f, -700f, -5f);
        m_BossListBG.transform.localScale = new Vector3(720f, 640f, -5f);
        m_BossListPanel.clipRange = new Vector4(0f, -210f, 720f, 550f);
        m_BossListPanel.transform.localPosition = new Vector3(0f, -160f, -10f);
        m_ArrowObj.transform.localPosition = new Vector3(0f, -435f, -15f);

        if (m_BossListGrid.transform.childCount < 4)
        {
            m_BossList.enabled = false;
            m_MainEditSign.SetActive(true);
        }
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.BOSSFIGHTWND, BackKeys.BackBtnType.BOSSFIGHT_UNFOLD);
    }

    /// <summary>
    /// Reads the saved heroes in slot order 0, 2, 1, 3, which reverses the swap SetAddEditObj makes
    /// when saving. The party dialog receives them with the shown boss.
    /// </summary>
    private void OnBattleStartBtn(GameObject obj)
    {
        long[] BossFightId = new long[4];
        BossFightId[0] = GetHeroID(0);
        BossFightId[1] = GetHeroID(2);
        BossFightId[2] = GetHeroID(1);
        BossFightId[3] = GetHeroID(3);
        AlertPartyWnd.Create(transform, new Vector3(0f, 0f, -500f), BossFightId, AlertPartyWnd.EDIT_PARTY_TYPE.BOSS_FIGHT, ShowedBossData);
    }

    private void OnHelpBtn(GameObject obj)
    {

    }

    /// <summary>
    /// Asks for confirmation before BuyAP. The cost shown is one item 401 if the player holds any,
    /// otherwise the product price.
    /// </summary>
    public void OnGetAPBtn(GameObject obj)
    {
        var str = string.Empty;
        
        var itemData = _GAMEDATA_<_ITEMDATA_>.GetData(401);
        var cost = GData.PlayerParams.GetSpecialProduct(9601).uShopProductPrice;
        var item = GData.PlayerParams.FindItem(401);
        if (item != null && item.uNum > 0)
            str = itemData.pName + "*1";
        else
            str = _STRINGDATA_.GetString(102) + cost;
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), string.Format(_STRINGDATA_.GetString(9018), str), BuyAP);
    }

    /// <summary>
    /// Posts a ranking request with eType 7; this method opens no panel itself.
    /// </summary>
    private void OnRankingBtn(GameObject obj)
    {
        C2M_GetRanking step = new C2M_GetRanking();
        step.eType = 7;
        NetworkTask.PostPacket(step);
    }

    /// <summary>
    /// Ignored until the opening animation finishes. The jump-to-my-rank button is shown only for
    /// ranks 1 to 100.
    /// </summary>
    private void OnShowAllBtn(GameObject obj)
    {
        if (!m_IsRankingBoardOpenFinish) return;

        m_OnMyRankLabel.text = tempRank > 0 ? string.Format(_STRINGDATA_.GetString(9017), tempRank) : _STRINGDATA_.GetString(8107);
        m_GoToRankBtn.SetActive(tempRank > 0 && tempRank <= 100);
        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(true);
        UpdateRankingObjList();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BOSSFIGHT_RANKING_ALL);
    }

    private void OnShowGuildRank(GameObject obj)
    {
        if (!m_IsRankingBoardOpenFinish) return;

        m_TopThreeWnd.SetActive(false);
        m_GuildRankWnd.SetActive(true);

        m_MyGuildRankLabel.text = string.Format(_STRINGDATA_.GetString(9329), imyGuildRank);
        // The guild's points come from the list entry at rank − 1, e.g. rank 3 reads index 2. Rank
        // 0, or a rank past the end of the list, shows 0.
        if (imyGuildRank == 0 || imyGuildRank > m_GuildRankingDatas.Count)
            m_GuildPointLabel.text = string.Format(_STRINGDATA_.GetString(9330), 0);
        else
            m_GuildPointLabel.text = string.Format(_STRINGDATA_.GetString(9330), m_GuildRankingDatas[imyGuildRank - 1].sConditionValueString);

        UpdateGuildRankList();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BOSSFIGHT_GUILDRANK);
    }

    /// <summary>
    /// Posts a report request; the panel is built later by SetBossReportData.
    /// </summary>
    private void OnReportBtn(GameObject obj)
    {
        C2M_GetBossReport step = new C2M_GetBossReport();
        NetworkTask.PostPacket(step);
    }

    /// <summary>
    /// Opens the bonus panel on the accumulated-point tab.
    /// </summary>
    private void OnBonusBtn(GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(true);

        OnOpenChangeBonusWnd(null);

        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.BOSSFIGHT_CHANGE_BONUS);
    }

    /// <summary>
    /// Switches to personal rank bonuses; the tip label shows the stored personal rank.
    /// </summary>
    private void OnPersonalBonusBtn(GameObject obj)
    {
        m_Type = BonusType.PERSONAL;
        m_BonusTipLabel.text = string.Format(_STRINGDATA_.GetString(9041), imyRank);

        m_OpenPersionalBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19");
        m_OpenGuildBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19");
        m_OpenPointBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19");
        OnOpenBossFightBonusWnd();
    }

    /// <summary>
    /// Switches to guild rank bonuses; the tip label shows the stored guild rank.
    /// </summary>
    private void OnGuildBonusBtn(GameObject obj)
    {
        m_Type = BonusType.GUILD;
        m_BonusTipLabel.text = string.Format(_STRINGDATA_.GetString(9041), imyGuildRank);

        m_OpenPersionalBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19");
        m_OpenGuildBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19");
        m_OpenPointBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19");
        OnOpenBossFightBonusWnd();
    }

    /// <summary>
    /// Switches to accumulated-point bonuses; the tip label shows the points in m_MyBossData as
    /// last assigned.
    /// </summary>
    private void OnOpenChangeBonusWnd(GameObject obj)
    {
        m_Type = BonusType.CHANGEPOINT;
        m_BonusTipLabel.text = string.Format(_STRINGDATA_.GetString(9330), m_MyBossData.iPoint);

        m_OpenPersionalBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19");
        m_OpenGuildBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19");
        m_OpenPointBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19");
        OnOpenBossFightBonusWnd();
    }

    /// <summary>
    /// Re-reads the boss data and posts the claim only when iGetRankflag is non-zero.
    /// </summary>
    private void OnGetRankBonus(GameObject obj)
    {
        m_MyBossData = GData.PlayerParams.m_DBBossFightData;
        if (m_MyBossData.iGetRankflag == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9046));
            return;
        }
        C2M_GetBossFightRankReward step = new C2M_GetBossFightRankReward();
        NetworkTask.PostPacket(step);
    }

    /// <summary>
    /// Re-reads the boss data and posts the guild claim only when iGetGuildRankflag is non-zero.
    /// </summary>
    private void OnGetGuildRankBonus(GameObject obj)
    {
        m_MyBossData = GData.PlayerParams.m_DBBossFightData;
        if (m_MyBossData.iGetGuildRankflag == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(9046));
            return;
        }
        C2M_GetBossFightGuildRankReward step = new C2M_GetBossFightGuildRankReward();
        NetworkTask.PostPacket(step);
    }

    /// <summary>
    /// Saves the chosen party with slots 1 and 2 swapped; heroList needs at least four entries. For
    /// example, [A, B, C, D] is stored as A, C, B, D, and OnBattleStartBtn reads it back as A, B,
    /// C, D.
    /// </summary>
    public void SetAddEditObj(List<DB_HERO_DATA> heroList)
    {
        var BattleHeros = new DB_HERO_DATA[4];
        BattleHeros[0] = heroList[0];
        BattleHeros[1] = heroList[2];
        BattleHeros[2] = heroList[1];
        BattleHeros[3] = heroList[3];

        for (int i = 0; i < 4; i++)
        {
            m_BattleHeroDBData[i] = new DB_HERO_DATA();
            m_BattleHeroDBData[i] = BattleHeros[i];
            // Each slot's unique ID is stored as text under the shared key plus the slot index,
            // and GetHeroID reads it back.
            PlayerPrefs.SetString(SVR_DEFINE.PPKEYS_BOSS_FIGHT_HERO + i.ToString(), BattleHeros[i].lUniqID.ToString());
        }
    }

    private void GotoYourRankObj(GameObject obj)
    {
        MoveToTarget(tempRank);
    }

    private void GotoTopRankObj(GameObject obj)
    {
        MoveToTarget(1);
    }

    /// <summary>
    /// Scrolls the personal ranking so the row for targetRank sits at the clip centre. Nothing
    /// happens with 7 or fewer rows, when no row has that rank, or when the row is already centred.
    /// </summary>
    private void MoveToTarget(int targetRank)
    {
        if (m_RankingObjList.Count <= 7)
            return;

        var temp = m_RankingObjList.Find(x => x.m_RankingData.iRankingInt == targetRank);

        if (temp == null) return;

        if (temp.m_Center.y == m_RankReset.panel.clipRange.y)
            return;

        // The panel moves one way and the clip centre the other. For example, a row at y −1050
        // gives panel y 970 and clip y −1050.
        m_RankReset.gameObject.transform.localPosition = new Vector3(m_RankReset.gameObject.transform.localPosition.x, -temp.m_Center.y - 80f, m_RankReset.gameObject.transform.localPosition.z);
        m_RankReset.panel.clipRange = new Vector4(m_RankReset.panel.clipRange.x, temp.m_Center.y, m_RankReset.panel.clipRange.z, m_RankReset.panel.clipRange.w);
        UpdateWidges();
    }


    /// <summary>
    /// Returns 0 when the slot was never saved; a stored value that is not a number throws
    /// FormatException.
    /// </summary>
    public long GetHeroID(int pos)
    {
        return Convert.ToInt64(PlayerPrefs.GetString(SVR_DEFINE.PPKEYS_BOSS_FIGHT_HERO + pos.ToString(), "0"));
    }

    /// <summary>
    /// Tabs of the bonus panel; m_Type holds one of these values to choose which bonus list is
    /// shown.
    /// </summary>
    public enum BonusType
    {
        PERSONAL = 0,
        GUILD = 1,
        CHANGEPOINT = 2,
    }
}
