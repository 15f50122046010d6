/*
 * Runs an NGUI window for a point-collection event. ShowWnd picks one of three modes: team editing
 * with an energy display, a ready screen that lists three defender teams, or a results screen.
 * Init loads the event's bonus tables and the saved team picks. SetReadyWnd and SetRankingDatas
 * fill their panels from data passed in, and most button handlers check input locally before
 * posting a request packet. The parts share m_BattleHeroUID (the four chosen heroes),
 * m_RankingDatas (used by both the top-three board and the scrolling full list) and
 * m_PointCollectionDataList (the bonus tables).
 */
using TELRELIN;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Text;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Nearly every public field is a scene reference grouped by the Header attributes, and none of
/// them is null-checked before use.
/// </summary>
public class PointCollectionWnd : GeneralWnd<PointCollectionWnd>
{
    //UI#
    [Header("MainEditWnd")]
    public GameObject m_MainEditWnd;
    public GameObject m_GetAPBtn;
    public UILabel m_APTimeLabel;
    public UILabel m_EndTimeLabel;
    public UILabel m_RankLabel;
    public UILabel m_PointLabel;
    public UILabel m_RecordLabel;
    public GameObject m_BattleHeroEditBtn;
    public GameObject m_GetDefBtn;
    public GameObject m_StrengthObj;
    public UILabel m_StrengthLabel;

    [Header("ReadyWnd")]
    public GameObject m_ReadyWnd;
    public GameObject m_WinCountObj;
    public UILabel m_WinCountLabel;
    /// <summary>
    /// Played only when the win streak reaches 10 or more, in SetReadyWnd.
    /// </summary>
    public TweenAlpha m_WinCountTweenA;
    public TweenScale m_WinCountTweenS;
    public GameObject m_StartBattleBtn;

    [Header("ClearMainWnd")]
    public GameObject m_ClearMainWnd;
    public GameObject m_ForJPClear;
    public GameObject m_ForOtherClear;

    public UILabel m_ClearRankLabel;
    public UILabel m_ClearPointLabel;
    public UILabel m_ClearRecordLabel;
    /// <summary>
    /// The colour also acts as state: grey means no reward can be claimed, and OnGetRankRecord
    /// refuses clicks while it is grey.
    /// </summary>
    public UISprite m_ClearGetRewardSprite;
    public UILabel m_ClearTalkLabel;
    public TweenAlpha m_ClearTalkLTween;
    public TweenAlpha m_ClearTalkSTween;
    public UISprite m_ClearHeroPic;
    public TweenPosition m_ClearHeroTween;
    public UILabel m_ClearName;
    public UILabel m_ClearPoint;
    public UISprite m_ClearPicSprite;
    public TweenPosition m_ClearPaperTween;

    [Header("BtnPipes")]
    public GameObject m_BtnPipes;
    public GameObject m_RuleBtn;
    public GameObject m_RankingBtn;
    public GameObject m_BonusBtn;

    [Header("ShowAllTypeWnd")]
    public GameObject m_ShowAllTypeWnd;
    /// <summary>
    /// Played forwards when the rule, bonus or ranking panel opens, and backwards by
    /// CloseShowAllTypeWnd; ShowAllTypeCallBack reacts when either direction ends.
    /// </summary>
    public TweenPosition m_ShowAllTypeTween;

    [Header("RuleTypeWnd")]
    public GameObject m_RuleTypeWnd;
    public GameObject m_RuleObj;
    public GameObject m_RuleBG;
    public UILabel m_RuleLabel;

    [Header("RankingBoardTypeWnd")]
    public GameObject m_RankingBoardTypeWnd;
    public GameObject m_TopThreeWnd;
    public UILabel m_MyRankLabel;

    public UILabel m_ChampionTalkLabel;
    public TweenAlpha m_ChampionTalkLTween;
    public TweenAlpha m_ChampionTalkSTween;
    public UISprite m_ChampionHeroPic;
    public UISprite m_ChampionLabelPic;
    public TweenPosition m_ChampionHeroTween;
    public UILabel m_ChampionName;
    public UILabel m_ChampionPoint;
    public TweenPosition m_ChampionPaperTween;
    public TweenPosition m_ChampionWordTweenP;
    public TweenAlpha m_ChampionWordTweenA;
    public TweenScale m_ChampionWordTweenS;

    /// <summary>
    /// Slot 0 shows rank 2 and slot 1 shows rank 3; the champion uses the separate m_Champion*
    /// fields.
    /// </summary>
    public TopThreeObj[] m_TopThreeObjs;

    public GameObject m_ShowAllBtn;
    public GameObject m_AllRankingWnd;
    public GameObject m_RankingArea;
    /// <summary>
    /// Its panel's clip range is the visible window that UpdateWidges uses to decide which ranking
    /// rows are enabled.
    /// </summary>
    public UIDraggablePanel m_RankingReset;
    public GameObject m_GoToRankBtn;
    public GameObject m_GoToTopBtn;
    public UILabel m_OnMyRankLabel; 

    [Header("ChangeBonusTypeWnd")]
    public GameObject m_ChangeBonusTypeWnd;
    public UIGrid m_PointCollectionItemGrid;
    public GameObject m_OpenChangeBonusWnd;
    public UISprite m_OpenChangeBonusSprite;
    public GameObject m_OpenRecordBonusWnd;
    public UISprite m_OpenRecordBonusSprite;
    public UILabel m_BonusTipLabel;

    public GameObject m_BannerObj;
    /// <summary>
    /// Start picks one of these four banners by country, and GetPic replaces it when the downloaded
    /// banner arrives.
    /// </summary>
    public Texture2D m_BannerTW;
    public Texture2D m_BannerJP;
    public Texture2D m_BannerCH;
    public Texture2D m_BannerTI;
    public UITexture m_TexTitle;

    //DATA##
    public UISprite[] m_APSprite = new UISprite[4];

    /// <summary>
    /// Each of these four-slot arrays is indexed the same way as m_BattleHeroUID.
    /// </summary>
    public GameObject[] m_BattleHeroObj = new GameObject[4];
    public UISprite[] m_BattleHeroFace = new UISprite[4];
    public UILabel[] m_BattleHeroLvLabel = new UILabel[4];
    public UISprite[] m_BattleHeroRankSprite = new UISprite[4];
    /// <summary>
    /// Particle objects created for the team faces; SetBattleHero destroys them all before it
    /// rebuilds.
    /// </summary>
    public List<GameObject> m_BattleHeroParticles = new List<GameObject>();

    public GameObject[] m_DefBtn = new GameObject[3];
    public UISprite[] m_DefBG = new UISprite[3];
    public UILabel[] m_DefNameLabel = new UILabel[3];
    public UILabel[] m_DefRankLabel = new UILabel[3];
    public UILabel[] m_DefPointLabel = new UILabel[3];
    public UILabel[] m_DefStrengthLabel = new UILabel[3];
    /// <summary>
    /// Twelve slots are three defender teams of four heroes each, addressed as team * 4 + position.
    /// </summary>
    public UISprite[] m_ShowDefenderHeroFace = new UISprite[12];
    public UILabel[] m_ShowDefenderLvLabel = new UILabel[12];
    public UISprite[] m_ShowDefenderRankSprite = new UISprite[12];
    public List<GameObject> m_DefHeroParticles = new List<GameObject>();

    public bool m_bOnGetDef;
    /// <summary>
    /// Unique IDs of the four chosen heroes, where 0 means an empty slot. Positions 1 and 2 are
    /// swapped relative to the order the party window uses.
    /// </summary>
    public long[] m_BattleHeroUID = new long[4];
    private byte m_cPosNum;
    //下載圖片存的Path
    private string m_PicURL = string.Empty;
    // Temp DATA
    private List<_POINTCOLLECTIONDATA_> m_PointCollectionDataList;
    /// <summary>
    /// Hero and group data for whoever is shown as champion, refreshed in SetTopThreeData.
    /// </summary>
    private _HERODATA_ m_ChampionHeroData;
    private _HEROGROUPDATA_ m_ChampionHeroGroupData;
    /// <summary>
    /// Bonus boards under m_PointCollectionItemGrid, destroyed and recreated on every tab switch.
    /// </summary>
    private List<PointCollectionBonusItemBoard> m_PointCollectionItemList = new List<PointCollectionBonusItemBoard>();
    /// <summary>
    /// Replaced by SetRankingDatas; index 0 is the champion, and 1 and 2 feed the two top-three
    /// slots.
    /// </summary>
    private List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    /// <summary>
    /// Held in creation order, which is not rank order, so lookups by rank go through Find.
    /// </summary>
    private List<RankingObj> m_RankingObjList = new List<RankingObj>();
    /// <summary>
    /// True while the ranking board is meant to be open; ShowAllTypeCallBack uses it to choose
    /// between playing and resetting the champion tweens.
    /// </summary>
    private bool m_IsRankingBoardOpen = false;
    /// <summary>
    /// False from the start of the ranking open animation until ChampionTalkTweenCallBack;
    /// OnShowAllBtn ignores clicks in between.
    /// </summary>
    private bool m_IsRankingBoardOpenFinish = true;
    /// <summary>
    /// Index of the chosen defender team: -1 for none, 0 to 2 for a team.
    /// </summary>
    private int m_WhitchIChoose = -1;
    /// <summary>
    /// Rank from Init, shown in the ranking-bonus tab tip; it keeps its old value when Init gets 0.
    /// </summary>
    private int myRank = 0;
    /// <summary>
    /// Rank from the latest ranking response, used by the full list's label and the go-to-my-rank
    /// button.
    /// </summary>
    private int tempRank = 0;
    /// <summary>
    /// True shows the ranking-reward tab and false the points-reward tab. Each tab handler returns
    /// early when its tab is already showing.
    /// </summary>
    private bool m_PointCollectionBonusWndType = true;

    #region MONO INHERITANCE
    /// <summary>
    /// Registers the click handlers once per instance and sets the country banner.
    /// </summary>
    private void Start()
    {
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleBtn;
        UIEventListener.Get(m_RankingBtn).onClick += OnRankingBtn;
        UIEventListener.Get(m_ShowAllBtn).onClick += OnShowAllBtn;
        UIEventListener.Get(m_BonusBtn).onClick += OnBonusBtn;
        UIEventListener.Get(m_BattleHeroEditBtn).onClick += OnBattleHeroEditBtn;
        UIEventListener.Get(m_GetDefBtn).onClick += OnGetDefBtn;
        UIEventListener.Get(m_GetAPBtn).onClick += OnGetAPBtn;
        UIEventListener.Get(m_StartBattleBtn).onClick += OnStartBattleBtn;
        UIEventListener.Get(m_OpenChangeBonusWnd).onClick += OnOpenChangeBonusWnd;
        UIEventListener.Get(m_OpenRecordBonusWnd).onClick += OnOpenRecordBonusWnd;
        UIEventListener.Get(m_ClearGetRewardSprite.gameObject).onClick += OnGetRankRecord;
        // Plain assignment here replaces any existing handlers on these two buttons, unlike the +=
        // used above.
        UIEventListener.Get(m_GoToRankBtn).onClick = GotoYourRankObj;
        UIEventListener.Get(m_GoToTopBtn).onClick = GotoTopRankObj;
        foreach (GameObject go in m_DefBtn)
            UIEventListener.Get(go).onClick += OnDefBtn;

        if (GData.CheckCountry_JP())
            m_TexTitle.mainTexture = m_BannerJP;
        else if (GData.CheckCountry_CH())
            m_TexTitle.mainTexture = m_BannerCH;
        else if (GData.CheckCountry_TI())
            m_TexTitle.mainTexture = m_BannerTI;
        else
            m_TexTitle.mainTexture = m_BannerTW;
    }

    /// <summary>
    /// Redraws the energy icons and countdown every frame from lAP, the server tick at which energy
    /// becomes full.
    /// </summary>
    private void Update()
    {
        // Once server time has reached lAP, all four icons are lit and the countdown shows zero.
        if (GData.PlayerParams.GetServerTimeTicks() >= GData.PlayerParams.m_MyPointCollectionData.lAP)
        {
            m_APTimeLabel.text = "00:00:00";
            foreach (UISprite sprite in m_APSprite)
            {
                if (sprite.spriteName != "Energy_on")
                    sprite.spriteName = "Energy_on";
            }
        }
        else
        {
            // Each energy point takes two hours, 60 * 120 seconds, so the number still missing is
            // the remaining time divided by two hours.
            long lRemainTimeTick = GData.PlayerParams.m_MyPointCollectionData.lAP - GData.PlayerParams.GetServerTimeTicks();
            // For example, 5 hours remaining gives 5 / 2 = 2 in integer division, so 3 - 2 = 1,
            // and only icon 0 is lit.
            long iDivingPower = 3 - lRemainTimeTick / (60 * 120 * TimeSpan.TicksPerSecond);
            for (int i = 0; i < 4; ++i)
            {
                if (iDivingPower > i)
                {
                    // The sprite name is checked first so the scale is only set when the state
                    // changes; lit icons are drawn at 28 and unlit ones at 24.
                    if (m_APSprite[i].spriteName != "Energy_on")
                    {
                        m_APSprite[i].spriteName = "Energy_on";
                        m_APSprite[i].transform.localScale = new Vector3(28, 28, 1);
                    }
                }
                else
                {
                    if (m_APSprite[i].spriteName != "Energy_off")
                    {
                        m_APSprite[i].spriteName = "Energy_off";
                        m_APSprite[i].transform.localScale = new Vector3(24, 24, 1);
                    }
                }
            }
            // Takes off the two-hour blocks that are not counted, leaving the time to the next
            // point. In the 5-hour example, 5 - (3 - 1) * 2 = 1 hour, shown as 01:00:00.
            lRemainTimeTick -= (3 - iDivingPower) * (60 * 60 * TimeSpan.TicksPerSecond) * 2;
            // The tick count is formatted as a DateTime, so only the hour, minute and second parts
            // of a span under a day come out right.
            m_APTimeLabel.text = new System.DateTime(lRemainTimeTick).ToString("HH:mm:ss");
        }
    }

   

    /// <summary>
    /// Shows the rule panel and hides the other two panels that share the sliding window.
    /// </summary>
    private void OnRuleBtn(GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);

        float fRulePosY = 280;
        m_RuleObj.transform.localPosition = new Vector3(0, fRulePosY, 0);
        m_RuleLabel.text = _STRINGDATA_.GetString(9007);

        // The background height is 50 plus the label's rendered height, which is its relative size
        // times its scale. For example, 10 lines at scale 24 give 50 + 240 = 290.
        m_RuleBG.transform.localScale = new Vector3(606, 50 + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1);

        m_ShowAllTypeTween.Play(true);

        // Registers the panel with the back-key stack so the back button can close it.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_RULE);
    }

    /// <summary>
    /// Only sends the ranking request; nothing is drawn until SetRankingDatas receives the list.
    /// </summary>
    private void OnRankingBtn(GameObject obj)
    {
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetRanking { eType = 4 }); 
    }

    /// <summary>
    /// Switches from the top-three view to the full ranking list.
    /// </summary>
    private void OnShowAllBtn(GameObject obj)
    {
        // Ignored while the ranking board's opening tween chain is still running.
        if (!m_IsRankingBoardOpenFinish) return;

        m_OnMyRankLabel.text = (tempRank > 0) ? string.Format(_STRINGDATA_.GetString(9017), tempRank) : _STRINGDATA_.GetString(8107);
        // The jump button appears only for ranks 1 to 100, which are the ranks that can have a row
        // in the list.
        m_GoToRankBtn.SetActive((tempRank > 0 && tempRank <= 100));

        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(true);

        UpdateRankingObjList();

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_RANKING_ALL);
    }
    
    /// <summary>
    /// Rebuilds the full ranking list from m_RankingDatas and scrolls it back to the top. Rows are
    /// created disabled, and UpdateWidges then enables and fills only the visible ones.
    /// </summary>
    private void UpdateRankingObjList()
    {
        //SCROLL BOX要重算#
        m_RankingReset.panel.clipRange = new Vector4(0, 0, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        // The clip offset and panel position are reset together so the list starts at its first
        // row.
        m_RankingReset.gameObject.transform.localPosition = new Vector3(0, -70, 0);
        // Removing any SpringPanel stops an unfinished spring motion from pulling the panel away
        // from the reset position.
        SpringPanel sp = m_RankingReset.gameObject.GetComponent<SpringPanel>();
        if (sp != null)
            UnityEngine.Object.Destroy(sp);

        //清除#
        if (m_RankingObjList.Count != 0)
        {
            foreach (RankingObj obj in m_RankingObjList)
            {
                DestroyObject(obj.gameObject);
            }
            m_RankingObjList.Clear();
        }
        //重新建立#
        for (int j = 0; j < 8; j++)
        {
            RankingObj r = null;
            for (int i = 0; ; i++)
            {
                int index = i * 8 + j;
                if (index >= m_RankingDatas.Count)
                    break;
                // Rows are 105 units apart going down, so index 3 sits at y = -315.
                Vector3 pos = new Vector3(0, 0 - 105 * index, 0);
                // The first row of each stream is created new; each later row is cloned from the
                // row before it in the same stream.
                if (r == null)
                {
                    r = RankingObj.Create(m_RankingArea.transform, pos, m_RankingDatas[index]);
                    m_RankingObjList.Add(r);
                }
                else
                {
                    r = RankingObj.Clone(r, pos, m_RankingDatas[index]);
                    m_RankingObjList.Add(r);
                }
                // Disabled rows are left for UpdateWidges, which calls SetData when a row first
                // becomes visible.
                r.enabled = false;
            }
        }
        UpdateWidges();
    }

    /// <summary>
    /// Keeps row culling current while the full list is shown, for example during dragging.
    /// </summary>
    void LateUpdate()
    {
        if (m_AllRankingWnd.activeSelf)
        {
            if (m_RankingReset.panel.CheckVisibility)
            {
                UpdateWidges();
            }
        }
    }

    /// <summary>
    /// Enables only the rows whose m_Center falls inside the panel's clip rectangle, widened by
    /// 52.5 (half a row) at top and bottom. The rectangle is shifted by m_RankingArea's y so it
    /// matches row coordinates.
    /// </summary>
    private void UpdateWidges()
    {
        float fWndLeft = m_RankingReset.panel.clipRange.x - m_RankingReset.panel.clipRange.z / 2;
        float fWndRight = m_RankingReset.panel.clipRange.x + m_RankingReset.panel.clipRange.z / 2;
        // For example, with clip y at 0, clip height 600 and the area at 0, the range is -352.5 to
        // 352.5, so rows 0 to 3 (down to y = -315) are enabled and row 4 at -420 is not.
        float fWndTop = m_RankingReset.panel.clipRange.y - m_RankingReset.panel.clipRange.w / 2 - 52.5f - m_RankingArea.transform.localPosition.y;
        float fWndBottom = m_RankingReset.panel.clipRange.y + m_RankingReset.panel.clipRange.w / 2 + 52.5f - m_RankingArea.transform.localPosition.y;
        foreach (RankingObj r in m_RankingObjList)
        {
            bool bLastActive = r.enabled;
            r.enabled = (r.m_Center.x >= fWndLeft) && (r.m_Center.x <= fWndRight) && (r.m_Center.y >= fWndTop) && (r.m_Center.y <= fWndBottom);

            // Data is pushed only when a row goes from disabled to enabled, so rows that stay
            // visible are not refilled every frame.
            if (!bLastActive && r.enabled)
            {
                r.SetData();
            }
            if (r.enabled)
            {
                r.transform.localPosition = r.m_Center;
            }
        }
        m_RankingReset.panel.Refresh();
    }

    /// <summary>
    /// Opens the bonus panel on the points-reward tab.
    /// </summary>
    private void OnBonusBtn(GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(true);

        // This builds the boards only when the ranking tab was the one showing. If the points tab
        // is already current it returns, and the boards built last time stay.
        OnOpenChangeBonusWnd(null);

        m_ShowAllTypeTween.Play(true);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_CHANGE_BONUS);
    }

    /// <summary>
    /// Destroys the current bonus boards and builds new ones for the selected tab, using the
    /// RANKING_BONUS or INTEGRAL_BONUS entry of the event data.
    /// </summary>
    private void OnOpenPointCollectionBonusWnd()
    {
        if (m_PointCollectionItemList.Count != 0)
        {
            foreach (PointCollectionBonusItemBoard obj in m_PointCollectionItemList)
            {
                DestroyObject(obj.gameObject);
            }
            // Detaching the children as well means the grid's Reposition below does not count the
            // destroyed boards.
            m_PointCollectionItemGrid.gameObject.transform.DetachChildren();
            m_PointCollectionItemList.Clear();
        }
        if (m_PointCollectionBonusWndType)
        {
            _POINTCOLLECTIONDATA_ data =
                        m_PointCollectionDataList.Find(r => r.eType == _POINTCOLLECTIONDATA_.Type.RANKING_BONUS);
            // If the event has no table of this type, the grid is left empty.
            if (data == null)
                return;
            for (int i = 0; i < data.iTargets.Count(); ++i)
            {
                _SPECIALITEMDATA_ special_item_data = _SPECIALITEMDATA_.GetData((uint)data.iBonus[i]);
                // A bonus with no special-item data stops the list at that row.
                if (special_item_data == null)
                    break;

                string iTargetsRange = string.Empty;
                if (i == 0)
                    iTargetsRange = string.Format(_STRINGDATA_.GetString(9041), data.iTargets[i]);
                else
                {
                    // Targets are rank upper bounds, so a range runs from the previous bound plus
                    // one. For targets 1, 2, 3, 10 the labels are 1, 2, 3 and 4-10.
                    if (data.iTargets[i - 1] + 1 == data.iTargets[i])
                        iTargetsRange = string.Format(_STRINGDATA_.GetString(9041), data.iTargets[i]);
                    else
                        iTargetsRange = string.Format(_STRINGDATA_.GetString(9041), (data.iTargets[i - 1] + 1) + "-" + data.iTargets[i]);
                }

                PointCollectionBonusItemBoard pointCollectionItem = PointCollectionBonusItemBoard.Create(m_PointCollectionItemGrid.transform,
                                                                                                        Vector3.zero,
                                                                                                        true,
                                                                                                        iTargetsRange,
                                                                                                        (uint)data.iBonus[i],
                                                                                                        0,
                                                                                                        i,
                                                                                                        OnGetItemData);
                m_PointCollectionItemList.Add(pointCollectionItem);
            }
        }
        else
        {
            _POINTCOLLECTIONDATA_ data =
                        m_PointCollectionDataList.Find(r => r.eType == _POINTCOLLECTIONDATA_.Type.INTEGRAL_BONUS);
            if (data == null)
                return;
            for (int i = 0; i < data.iTargets.Count(); ++i)
            {
                // A zero target marks an unused row and produces no board.
                if (data.iTargets[i] == 0) continue;

                // Reward i is tracked by bit i of uGetFlag; for example, i = 3 checks mask 8.
                long uVal = Convert.ToInt64(Math.Pow(2, i));
                // Board states: 0 for points not yet reached, 1 for reached but unclaimed, 2 for
                // already claimed.
                byte iType = 0;
                if (data.iTargets[i] <= GData.PlayerParams.m_MyPointCollectionData.iPoint)
                {
                    if ((GData.PlayerParams.m_MyPointCollectionData.uGetFlag & uVal) == 0)
                        iType = 1;
                    else
                        iType = 2;
                }

                PointCollectionBonusItemBoard pointCollectionItem = PointCollectionBonusItemBoard.Create(m_PointCollectionItemGrid.transform,
                                                                                                        Vector3.zero,
                                                                                                        false,
                                                                                                        data.iTargets[i] + _STRINGDATA_.GetString(9033),
                                                                                                        (uint)data.iBonus[i],
                                                                                                        iType,
                                                                                                        i,
                                                                                                        OnGetItemData);
                m_PointCollectionItemList.Add(pointCollectionItem);
            }
        }
        m_PointCollectionItemGrid.Reposition();
    }

    /// <summary>
    /// Click callback from a bonus board, where iGetValue is the board's row index. It always
    /// checks against the points-reward table before sending a claim.
    /// </summary>
    private void OnGetItemData(int iGetValue)
    {
        _POINTCOLLECTIONDATA_ data =
                        m_PointCollectionDataList.Find(r => r.eType == _POINTCOLLECTIONDATA_.Type.INTEGRAL_BONUS);

        if (data == null)
            return;
        // Rows with a non-positive target or bonus are ignored.
        if (data.iTargets[iGetValue] <= 0 || data.iBonus[iGetValue] <= 0)
            return;
        // Too few points shows an alert, and no request is sent.
        if (data.iTargets[iGetValue] > GData.PlayerParams.m_MyPointCollectionData.iPoint)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9022));
            return;
        }

        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetPointCollectionAccItem { want_id = iGetValue });
    }

    /// <summary>
    /// Opens the party editor with slots 1 and 2 swapped. GetSelectHero swaps them back, so
    /// m_BattleHeroUID keeps its own order.
    /// </summary>
    private void OnBattleHeroEditBtn(GameObject obj)
    {
        long[] selectHero = new long[4];
        selectHero[0] = m_BattleHeroUID[0];
        selectHero[1] = m_BattleHeroUID[2];
        selectHero[2] = m_BattleHeroUID[1];
        selectHero[3] = m_BattleHeroUID[3];
        // The -300 z value puts the party window in front of this one.
        AlertPartyWnd.Create(transform, new Vector3(0, 0, -300), selectHero, AlertPartyWnd.EDIT_PARTY_TYPE.NEW_PVP_CHALLENGER, 0);
    }

    /// <summary>
    /// Submits the team to get defender choices. All four slots must hold a hero; otherwise an
    /// alert is shown and nothing is sent.
    /// </summary>
    private void OnGetDefBtn(GameObject obj)
    {
        // The flag is set before the team check, so it stays true even when the request is
        // refused.
        m_bOnGetDef = true;
        List<long> sendHeroUIDArray = new List<long>();
        foreach (long n in m_BattleHeroUID)
        {
            if (n == 0) continue;

            sendHeroUIDArray.Add(n);
        }
        if (sendHeroUIDArray.Count != 4)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9011));
            return;
        }
        for (int i = 0; i < 4; ++i)
        {
            // Saves the four IDs under keys PointCollection0 to PointCollection3, which Init reads
            // back to restore the team.
            PlayerPrefs.SetString("PointCollection" + i, sendHeroUIDArray[i].ToString());
        }
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetPointCollectionDef { lHeroIDs = sendHeroUIDArray.ToArray() });
    }

    /// <summary>
    /// Asks the player to confirm an energy purchase. The cost shown is one item 301 if any is
    /// owned, otherwise the price of special product 9501.
    /// </summary>
    public void OnGetAPBtn(GameObject obj)
    {
        string iv = string.Empty;
        _ITEMDATA_ itemData = _ITEMDATA_.GetData(301);
        uint useHalfHourPoint = GData.PlayerParams.GetSpecialProduct(9501).uShopProductPrice;
        DB_ITEM_DATA db_itemData = GData.PlayerParams.FindItem(301);
        if (db_itemData != null && db_itemData.uNum > 0)
            iv = itemData.pName + "*1";
        else
            iv = _STRINGDATA_.GetString(102) + useHalfHourPoint;

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(9018), iv), BuyAP, null);
    }

    /// <summary>
    /// Same prompt as the click handler above, but it takes no GameObject and uses string 9013 as
    /// the message format instead of 9018.
    /// </summary>
    public void OnGetAPBtn()
    {
        string iv = string.Empty;
        _ITEMDATA_ itemData = _ITEMDATA_.GetData(301);
        uint useHalfHourPoint = GData.PlayerParams.GetSpecialProduct(9501).uShopProductPrice;
        DB_ITEM_DATA db_itemData = GData.PlayerParams.FindItem(301);
        if (db_itemData != null && db_itemData.uNum > 0)
            iv = itemData.pName + "*1";
        else
            iv = _STRINGDATA_.GetString(102) + useHalfHourPoint;

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(9013), iv), BuyAP, null);
    }

    /// <summary>
    /// Sends the purchase only if the player owns item 301 or has points at least equal to product
    /// 9501's price; otherwise it shows an alert.
    /// </summary>
    private void BuyAP()
    {
        uint useHalfHourPoint = GData.PlayerParams.GetSpecialProduct(9501).uShopProductPrice;
        DB_ITEM_DATA db_itemData = GData.PlayerParams.FindItem(301);
        if ((db_itemData != null && db_itemData.uNum > 0) || (uint)GData.PlayerParams.GetPoints() >= useHalfHourPoint)
        {
            TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_BuyPointCollectionAP { });
        }
        else
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(1216));
    }

    /// <summary>
    /// Starts a battle against the chosen defender team; m_WhitchIChoose must be 0, 1 or 2.
    /// </summary>
    private void OnStartBattleBtn(GameObject obj)
    {
        if (m_WhitchIChoose < 0 || m_WhitchIChoose > 2)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9027));
            return;
        }
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_PointCollectionCreateBattle { selete_id = m_WhitchIChoose });
    }

    /// <summary>
    /// Switches the bonus panel to the points-reward tab and rebuilds its boards. The tip shows the
    /// player's current points.
    /// </summary>
    private void OnOpenChangeBonusWnd(GameObject obj)
    {
        if (m_PointCollectionBonusWndType == false) return;

        m_BonusTipLabel.text = _STRINGDATA_.GetString(9031) + GData.PlayerParams.m_MyPointCollectionData.iPoint;
        m_OpenRecordBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19", true);
        m_OpenChangeBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
        m_PointCollectionBonusWndType = false;
        OnOpenPointCollectionBonusWnd();
    }

    /// <summary>
    /// Switches to the ranking-reward tab. The tip shows myRank, which stays 0 until Init receives
    /// a nonzero rank.
    /// </summary>
    private void OnOpenRecordBonusWnd(GameObject obj)
    {
        if (m_PointCollectionBonusWndType == true) return;

        m_BonusTipLabel.text = _STRINGDATA_.GetString(9030)  + myRank;
        m_OpenRecordBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
        m_OpenChangeBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19", true);
        m_PointCollectionBonusWndType = true;
        OnOpenPointCollectionBonusWnd();
    }

    /// <summary>
    /// Claims the end-of-event rank reward unless the button is greyed out.
    /// </summary>
    private void OnGetRankRecord(GameObject obj)
    {
        if (m_ClearGetRewardSprite.color == Color.grey)
            return;
        TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_GetPointCollectionRankReward { });
    }

    /// <summary>
    /// Array.IndexOf gives -1 for an unknown button. ClickDefObj then marks every team as off and
    /// stores -1, which OnStartBattleBtn rejects.
    /// </summary>
    private void OnDefBtn(GameObject go)
    {
        ClickDefObj(Array.IndexOf(m_DefBtn, go));
    }

    /// <summary>
    /// Highlights one defender card and records it as the battle target.
    /// </summary>
    private void ClickDefObj(int cPosNum)
    {
        if (cPosNum >= m_DefBtn.Length)
            return;
        for (int i = 0; i < m_DefBG.Count(); ++i)
        {
            if (i == cPosNum)
                m_DefBG[i].spriteName = "Def_on";
            else
                m_DefBG[i].spriteName = "Def_off";
        }
        this.m_WhitchIChoose = cPosNum;
    }

    #endregion

    #region PUBLIC FUNCTIONS
    /// <summary>
    /// Receives the party editor's result. It undoes the slot 1 and 2 swap made in
    /// OnBattleHeroEditBtn, then refreshes the team display and strength. heroList must hold at
    /// least four entries.
    /// </summary>
    public void GetSelectHero(List<DB_HERO_DATA> heroList)
    {
        long[] selectHero = new long[4];
        selectHero[0] = heroList[0].lUniqID;
        selectHero[1] = heroList[2].lUniqID;
        selectHero[2] = heroList[1].lUniqID;
        selectHero[3] = heroList[3].lUniqID;
        for (int i = 0; i < 4; i++)
        {
            m_BattleHeroUID[i] = 0;
            if (selectHero[i] != 0)
                m_BattleHeroUID[i] = selectHero[i];
        }
        SetBattleHero();
        SetStrength();
    }

    /// <summary>
    /// Sums the strength of each selected hero, built as a battle hero with the player's current
    /// tech bonuses applied.
    /// </summary>
    private void SetStrength()
    {
        List<uint> tech = new List<uint>();
        foreach (var n in GData.PlayerParams.m_TechDatas)
        {
            tech.Add(n.Value.uTechID);
        }
        int strength = 0;
        foreach (long huid in m_BattleHeroUID)
        {
            DB_HERO_DATA heroData = GData.PlayerParams.GetHeroDataBylUniqID(huid);
            // Empty slots, unknown heroes and heroes with uXID 0 add nothing to the total.
            if (heroData == null)
                continue;
            if (heroData.uXID == 0)
                continue;

            CHero cHero = new CHero(heroData, _WORKSHOPDATA_.GetTechBonus(tech.ToArray()), 0, BattleCalc.TeamIndex(false));
            strength += CalculationsData.GetHeroStrength(cHero.nHPMax, cHero.nATK, cHero.nDEF, cHero.nLevel);
        }
        m_StrengthLabel.text = _STRINGDATA_.GetString(9003) + strength;
    }

    /// <summary>
    /// Fills the top-three board and starts its slide-in. With no entries, a placeholder champion
    /// taken from string data is shown instead.
    /// </summary>
    private void SetTopThreeData(string sChampionTalk, int iMyRank)
    {
        // Stored for the full ranking list, which is built later by OnShowAllBtn.
        tempRank = iMyRank;
        m_MyRankLabel.text = (iMyRank > 0) ? string.Format(_STRINGDATA_.GetString(9017), iMyRank) : "[ff0000]" + _STRINGDATA_.GetString(8107);
        if (m_RankingDatas.Count >= 1)
        {
            m_ChampionTalkLabel.text = sChampionTalk;
            m_ChampionHeroData = _HERODATA_.GetData(m_RankingDatas[0].uMainHeroID);
            m_ChampionHeroGroupData = _HEROGROUPDATA_.GetData(m_ChampionHeroData.uPicid);
            m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(m_RankingDatas[0].uMainHeroID), null, null, true);
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            // The picture's final spot is the base point (-202, -519) plus the group's centre
            // offset; for example, nCenterX = 30 gives x = -172.
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            float x = m_ChampionHeroPic.transform.localPosition.x;
            // The picture is then moved off to x = -1400 so the champion tween can slide it from
            // there back to its final x.
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(x, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionName.text = m_RankingDatas[0].sNameString;
            m_ChampionPoint.text = m_RankingDatas[0].sConditionValueString;
        }
        else
        {
            m_ChampionTalkLabel.text = _STRINGDATA_.GetString(9020);
            // String 9019 holds a hero ID, except when it equals "31013". In that case a fixed
            // resource path and the group data for that ID are used.
            if (_STRINGDATA_.GetString(9019) != "31013")
            {
                m_ChampionHeroData = _HERODATA_.GetData(Convert.ToUInt32(_STRINGDATA_.GetString(9019)));
                m_ChampionHeroGroupData = _HEROGROUPDATA_.GetData(m_ChampionHeroData.uPicid);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(Convert.ToUInt32(_STRINGDATA_.GetString(9019))), null, null, true);
                m_ChampionName.text = m_ChampionHeroData.pName;
            }
            else
            {
                m_ChampionHeroGroupData = _HEROGROUPDATA_.GetData(31013);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic("ResDATA/MERC/31013/", null, null, true);
                m_ChampionName.text = _STRINGDATA_.GetString(7400);
            }
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            float x = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(x, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            // With no real champion there is no score to show.
            m_ChampionPoint.text = "???";
        }

        if (m_RankingDatas.Count >= 2)
        {
            m_TopThreeObjs[0].SetData(m_RankingDatas[1].uMainHeroID, m_RankingDatas[1].sNameString, m_RankingDatas[1].sLevelString, m_RankingDatas[1].sConditionString, m_RankingDatas[1].sConditionValueString);
            m_TopThreeObjs[0].gameObject.SetActive(true);
        }
        else  m_TopThreeObjs[0].gameObject.SetActive(false);

        if (m_RankingDatas.Count >= 3)
        {
            m_TopThreeObjs[1].SetData(m_RankingDatas[2].uMainHeroID, m_RankingDatas[2].sNameString, m_RankingDatas[2].sLevelString, m_RankingDatas[2].sConditionString, m_RankingDatas[2].sConditionValueString);
            m_TopThreeObjs[1].gameObject.SetActive(true);
        }
        else  m_TopThreeObjs[1].gameObject.SetActive(false);

        // Marks the board as open and its animation as unfinished before the slide begins, so
        // OnShowAllBtn waits for the whole chain.
        m_IsRankingBoardOpen = true;
        m_IsRankingBoardOpenFinish = false;
        m_ShowAllTypeTween.Play(true);
    }

    /// <summary>
    /// Sets the window up for one event. type 0 gives the main editing view and type 2 the results
    /// view; any other type only loads the data and starts the banner download.
    /// </summary>
    public void Init(int iActID, byte type, RANKING_DATA cChampionData, string sChampionTalk, long lEndTime, int iMyRank, int iBannerPic)
    {
        m_PointCollectionDataList = _POINTCOLLECTIONDATA_.GetPointCollectionDataByType((uint)iActID);
        // Builds the banner URL from the resource loader's base URL and the banner number, for
        // example AnnouncePic/7.png for 7.
        m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + iBannerPic + ".png";
        StartCoroutine("GetPic");
        if (type == 0)
        {
            ShowWnd(0);
            DateTime endTime = new DateTime(lEndTime);
            DateTime nowTime = new DateTime(GData.PlayerParams.GetServerTimeTicks());
            // Time left until the event ends. Under an hour only the minutes are shown; otherwise
            // days and hours. For example, 1 day 5 hours 20 minutes shows 1 and 5.
            TimeSpan diffTime = endTime - nowTime;
            if (diffTime.Days == 0 && diffTime.Hours == 0)
            {
                m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(9042), diffTime.Minutes);
            }
            else
            {
                m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(9038), diffTime.Days, diffTime.Hours);
            }
            // A rank of 0 means unranked; myRank then keeps its previous value.
            if (iMyRank != 0)
            {
                m_RankLabel.text = string.Format(_STRINGDATA_.GetString(9039), iMyRank);
                myRank = iMyRank;
            }
            else
            {
                m_RankLabel.text = _STRINGDATA_.GetString(8107);
            }
            m_PointLabel.text = GData.PlayerParams.m_MyPointCollectionData.iPoint + _STRINGDATA_.GetString(9033);
            int iWin = 0;
            int iLose = 0;
            // The win and loss counts are parsed out of the sRecord string.
            CalculationsData.GetPointCollectionRecord(GData.PlayerParams.m_MyPointCollectionData.sRecord, ref iWin, ref iLose);
            m_RecordLabel.text = string.Format(_STRINGDATA_.GetString(9040), iWin, iLose);

            // Restores the team saved by OnGetDefBtn. Missing or "0" entries, and IDs no longer
            // among the player's heroes, become empty slots.
            for (int i = 0; i < 4; ++i)
            {
                string sr = PlayerPrefs.GetString("PointCollection" + i);
                if (sr == string.Empty || sr == "0")
                    m_BattleHeroUID[i] = 0;
                else
                {
                    DB_HERO_DATA heroData = GData.PlayerParams.GetHeroDataBylUniqID(Convert.ToInt64(sr));
                    if (heroData == null)
                        m_BattleHeroUID[i] = 0;
                    else
                        m_BattleHeroUID[i] = heroData.lUniqID;
                }
            }

            SetBattleHero();
            SetStrength();
        }
        else if (type == 2)
        {
            ShowWnd(2);
            m_ForJPClear.SetActive(true);
            m_ForOtherClear.SetActive(false);
            if (iMyRank != 0)
            {
                m_ClearRankLabel.text = string.Format(_STRINGDATA_.GetString(9039), iMyRank);
                myRank = iMyRank;
            }
            else
            {
                m_ClearRankLabel.text = _STRINGDATA_.GetString(8107);
            }
            m_ClearPointLabel.text = GData.PlayerParams.m_MyPointCollectionData.iPoint + _STRINGDATA_.GetString(9033);
            int iWin = 0;
            int iLose = 0;
            CalculationsData.GetPointCollectionRecord(GData.PlayerParams.m_MyPointCollectionData.sRecord, ref iWin, ref iLose);
            m_ClearRecordLabel.text = string.Format(_STRINGDATA_.GetString(9040), iWin, iLose);
            // An iPlace of 0 means no final place, so there is no reward to claim.
            if (GData.PlayerParams.m_MyPointCollectionData.iPlace == 0)
                m_ClearGetRewardSprite.color = Color.grey;
            else
            {
                _POINTCOLLECTIONDATA_ data =
                        m_PointCollectionDataList.Find(r => r.eType == _POINTCOLLECTIONDATA_.Type.RANKING_BONUS);
                int iReward = 0;
                // Bonus targets are scanned in order, and the first one at or above the place
                // wins. With targets 1, 3, 10, place 5 gets the bonus for 10; place 20 gets none,
                // and the button turns grey.
                for (int i = 0; i < data.iTargets.Count(); ++i)
                {
                    if (data.iTargets[i] >= GData.PlayerParams.m_MyPointCollectionData.iPlace)
                    {
                        iReward = data.iBonus[i];
                        break;
                    }
                }
                if (iReward == 0)
                    m_ClearGetRewardSprite.color = Color.grey;
            }
        }
        else return;
        // Reached only for types 0 and 2, since any other type returned above.
        MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
        GData.soundManager.PlayCharaTake();
    }

    /// <summary>
    /// Redraws the four team slots from m_BattleHeroUID and rebuilds their particle effects.
    /// </summary>
    private void SetBattleHero()
    {
        if (m_BattleHeroParticles.Count > 0)
        {
            foreach (var particle in m_BattleHeroParticles)
            {
                // The particles are destroyed immediately so they are gone before the new ones are
                // added below in the same call.
                DestroyImmediate(particle);
            }
            m_BattleHeroParticles.Clear();
        }
        for (int i = 0; i < 4; ++i)
        {
            if (m_BattleHeroUID[i] == 0)
                m_BattleHeroObj[i].SetActive(false);
            else
            {
                DB_HERO_DATA heroData = GData.PlayerParams.GetHeroDataBylUniqID(m_BattleHeroUID[i]);
                if (heroData == null)
                {
                    m_BattleHeroObj[i].SetActive(false);
                    continue;
                }
                m_BattleHeroObj[i].SetActive(true);
                _HERODATA_ cHeroData = _HERODATA_.GetData(heroData.uXID);
                // Missing hero or group data ends the whole pass, so later slots keep what they
                // showed before.
                if (cHeroData == null)
                    return;
                _HEROGROUPDATA_ cHeroGroupData = _HEROGROUPDATA_.GetData(cHeroData.uPicid);
                if (cHeroGroupData == null)
                    return;
                // The face is lowered by the group's nOffsetY plus 68, and its particle effect
                // sits a further 20 units below.
                m_BattleHeroFace[i].transform.localPosition = new Vector3(0, -cHeroGroupData.nOffsetY - 68, -3);
                string url = GData.PlayerParams.GetCharaSDPicID(heroData.uXID, heroData.IsAwakeSDSet()) + "w-00";
                string path = GData.PlayerParams.GetCharaPath(heroData.uXID, heroData.IsAwakeSDSet());
                m_BattleHeroFace[i].LoadAndSetIconExbyCharaSDPic(url, path);
                m_BattleHeroParticles.Add(MainScreen.self.SetHeroParticleObj(cHeroData, m_BattleHeroFace[i].transform.parent, m_BattleHeroFace[i].transform.localPosition - new Vector3(0, 20, 0)));
                m_BattleHeroLvLabel[i].text = string.Format(_STRINGDATA_.GetString(179), heroData.nLevel.ToString());
                m_BattleHeroRankSprite[i].spriteName = _HERODATA_.GetPicName(cHeroData.cRank, GData.GetCountryString());
            }
        }
    }

    public byte GetPosNum()
    {
        return this.m_cPosNum;
    }

    /// <summary>
    /// Returns a new list, so the caller can change it without touching m_BattleHeroUID.
    /// </summary>
    public List<long> GetSelectedHeroUID()
    {
        List<long> selectHero = new List<long>();
        for (int i = 0; i < m_BattleHeroUID.Length; i++)
            selectHero.Add(m_BattleHeroUID[i]);
        return selectHero;
    }
    /// <param name="type">0: 遊戲 1: 備戰狀態 2: 中盤</param>
    public void ShowWnd(byte type)
    {
        // Mode 0 and mode 2 both show the button row and banner; mode 1 keeps only the strength
        // display and the ready window. Other values change nothing.
        switch (type)
        {
            case 0:
                m_MainEditWnd.SetActive(true);
                m_StrengthObj.SetActive(true);
                m_BannerObj.SetActive(true);
                m_BtnPipes.SetActive(true);
                m_ShowAllTypeWnd.SetActive(false);
                m_ReadyWnd.SetActive(false);
                m_ClearMainWnd.SetActive(false);
                break;
            case 1:
                m_MainEditWnd.SetActive(false);
                m_StrengthObj.SetActive(true);
                m_BannerObj.SetActive(false);
                m_BtnPipes.SetActive(false);
                m_ShowAllTypeWnd.SetActive(false);
                m_ReadyWnd.SetActive(true);
                m_ClearMainWnd.SetActive(false);
                break;
            case 2:
                m_MainEditWnd.SetActive(false);
                m_StrengthObj.SetActive(false);
                m_BtnPipes.SetActive(true);
                m_ShowAllTypeWnd.SetActive(false);
                m_ReadyWnd.SetActive(false);
                m_ClearMainWnd.SetActive(true);
                m_BannerObj.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opens the ranking panel on its top-three view with a fresh ranking list. The passed
    /// RANKING_DATA objects are changed in place before they are stored.
    /// </summary>
    public void SetRankingDatas(List<RANKING_DATA> lRankingDatas, string sChampionTalk, int iMyRank)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(false);

        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);

        // The show-all button is hidden when the list is empty.
        m_ShowAllBtn.SetActive(!(lRankingDatas.Count == 0));
        if (GData.CheckCountry_JP())
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion_JP", "uiWordForJP", true);
        else
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion", "ui19", true);

        foreach (RANKING_DATA r in lRankingDatas)
        {
            // Each entry's level text gets string 172 as a prefix, and its condition text is set
            // to string 8921.
            r.sLevelString = _STRINGDATA_.GetString(172) + r.sLevelString;
            r.sConditionString = _STRINGDATA_.GetString(8921);
        }

        m_RankingDatas = lRankingDatas;
        SetTopThreeData(sChampionTalk, iMyRank);
        
        // The ranking entry is added to the back-key stack only if it is not already the current
        // child, so repeat responses do not stack it twice.
        if (BackKeys.self.GetChildType() != BackKeys.BackBtnType.POINTCOLLECTION_RANKING)
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_RANKING);
    }

    /// <summary>
    /// Handles the end of the shared panel tween. On the ranking panel it either starts the
    /// champion slide-in or, after a close, resets every champion tween for the next opening.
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
        // Opening and closing both end here, and only the window's final y tells them apart; below
        // 0 the window is hidden.
        if (m_ShowAllTypeWnd.transform.localPosition.y < 0)
        {
            m_ShowAllTypeWnd.SetActive(false);
        }
    }

    /// <summary>
    /// Second link of the champion animation: after the paper, the champion word plays in position,
    /// alpha and scale.
    /// </summary>
    public void ChampionPaperCallBack()
    {
        m_ChampionWordTweenP.Play(true);
        m_ChampionWordTweenA.Play(true);
        m_ChampionWordTweenS.Play(true);
    }

    /// <summary>
    /// Third link: the champion's talk text fades and scales in.
    /// </summary>
    public void ChampionWordTweenCallBack()
    {
        m_ChampionTalkLTween.Play(true);
        m_ChampionTalkSTween.Play(true);
    }

    /// <summary>
    /// Last link of the chain; it lets OnShowAllBtn respond again.
    /// </summary>
    public void ChampionTalkTweenCallBack()
    {
        m_IsRankingBoardOpenFinish = true;
    }

    /// <summary>
    /// Clearing the open flag first makes ShowAllTypeCallBack reset the champion tweens instead of
    /// replaying them.
    /// </summary>
    public void CloseShowAllTypeWnd()
    {
        m_IsRankingBoardOpen = false;
        m_ShowAllTypeTween.Play(false);
    }

    /// <summary>
    /// Returns from the full list to the top-three view; the row objects are kept until the next
    /// UpdateRankingObjList.
    /// </summary>
    public void CloseAllRankingWnd()
    {
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
    }

    /// <summary>
    /// Shows the ready screen with the three defender teams in defHero, which must hold at least
    /// three entries. The previous choice and particles are cleared first.
    /// </summary>
    public void SetReadyWnd(DB_POINT_COLLECTION_HERO[] defHero)
    {
        ShowWnd(1);
        // The choice resets to none, so the player must pick a card again before OnStartBattleBtn
        // will send anything.
        m_WhitchIChoose = -1;
        foreach (UISprite sp in m_DefBG)
            sp.spriteName = "Def_off";

        if (m_DefHeroParticles.Count > 0)
        {
            foreach (var particle in m_DefHeroParticles)
            {
                DestroyImmediate(particle);
            }
            m_DefHeroParticles.Clear();
        }

        if (GData.PlayerParams.m_MyPointCollectionData.iWinCount > 0)
        {
            m_WinCountObj.SetActive(true);
            m_WinCountLabel.text = string.Format(_STRINGDATA_.GetString(9008), GData.PlayerParams.m_MyPointCollectionData.iWinCount);
            if (GData.PlayerParams.m_MyPointCollectionData.iWinCount >= 10)
            {
                m_WinCountTweenA.Play(true);
                m_WinCountTweenS.Play(true);
            }
        }
        else
        {
            m_WinCountObj.SetActive(false);
        }

        _HERODATA_ cHeroData = null; 
        _HEROGROUPDATA_ cHeroGroupData = null;

        for (int j = 0; j < 3; ++j)
        {
            m_DefNameLabel[j].text = defHero[j].sName;
            m_DefRankLabel[j].text = _STRINGDATA_.GetString(172) + defHero[j].iRank;
            // The points shown are the reward computed from the defender's strength, the current
            // win streak and the card index, plus 50.
            m_DefPointLabel[j].text = _STRINGDATA_.GetString(9002) + (CalculationsData.GetPointCollectionReward(defHero[j].iStrength, GData.PlayerParams.m_MyPointCollectionData.iWinCount, j) + 50); ;
            m_DefStrengthLabel[j].text = _STRINGDATA_.GetString(9009) + defHero[j].iStrength;

            // Positions 0 to 3 take the UF, UB, DF and DB heroes, so team 2's position 1 goes to
            // slot 2 * 4 + 1 = 9.
            for (int i = 0; i < 4; ++i)
            {
                DB_HERO_DATA heroData = new DB_HERO_DATA();
                if (i == 0)
                    heroData = defHero[j].cHeroData_UF;
                if (i == 1)
                    heroData = defHero[j].cHeroData_UB;
                if (i == 2)
                    heroData = defHero[j].cHeroData_DF;
                if (i == 3)
                    heroData = defHero[j].cHeroData_DB;
                cHeroData = _HERODATA_.GetData(heroData.uXID);
                // Heroes without config data are skipped, and that slot keeps what it showed
                // before.
                if (cHeroData == null)
                    continue;
                cHeroGroupData = _HEROGROUPDATA_.GetData(cHeroData.uPicid);
                if (cHeroGroupData == null)
                    continue;
                m_ShowDefenderLvLabel[j * 4 + i].text = string.Format(_STRINGDATA_.GetString(179), heroData.nLevel.ToString());
                m_ShowDefenderHeroFace[j * 4 + i].transform.localPosition = new Vector3(0, -cHeroGroupData.nOffsetY - 68, -3);
                string url = GData.PlayerParams.GetCharaSDPicID(heroData.uXID, heroData.IsAwakeSDSet()) + "w-00";
                string path = GData.PlayerParams.GetCharaPath(heroData.uXID, heroData.IsAwakeSDSet());
                m_ShowDefenderHeroFace[j * 4 + i].LoadAndSetIconExbyCharaSDPic(url, path);
                m_ShowDefenderRankSprite[j * 4 + i].spriteName = _HERODATA_.GetPicName(cHeroData.cRank, GData.GetCountryString());
                m_DefHeroParticles.Add(MainScreen.self.SetHeroParticleObj(cHeroData, m_ShowDefenderHeroFace[j * 4 + i].transform.parent, m_ShowDefenderHeroFace[j * 4 + i].transform.localPosition - new Vector3(0, 20, 0)));
            }
        }
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.POINTCOLLECTION_READY);
    }

    /// <summary>
    /// Plays the results talk text tweens.
    /// </summary>
    public void ClearPaperCallBack()
    {
        m_ClearTalkLTween.Play(true);
        m_ClearTalkSTween.Play(true);
    }

    /// <summary>
    /// After a points reward is claimed, recomputes every board's state from the updated uGetFlag,
    /// then lists the received items in an alert.
    /// </summary>
    public void ReSetChangeBonusTypeWnd(uint item_id)
    {
        _POINTCOLLECTIONDATA_ data =
                        m_PointCollectionDataList.Find(r => r.eType == _POINTCOLLECTIONDATA_.Type.INTEGRAL_BONUS);
        if (data == null)
            return;
        foreach (PointCollectionBonusItemBoard t in m_PointCollectionItemList)
        {
            // m_ReturnValue serves both as the row index into iTargets and as the bit number in
            // uGetFlag.
            long uVal = Convert.ToInt64(Math.Pow(2, t.m_ReturnValue));
            byte iType = 0;
            if (data.iTargets[t.m_ReturnValue] <= GData.PlayerParams.m_MyPointCollectionData.iPoint)
            {
                if ((GData.PlayerParams.m_MyPointCollectionData.uGetFlag & uVal) == 0)
                    iType = 1;
                else
                    iType = 2;
            }
            t.ReSetType(iType);
        }

        string itemNameString = string.Empty;
        _SPECIALITEMDATA_ item_data = _SPECIALITEMDATA_.GetData(item_id);
        if (item_data != null)
        {
            // Duplicate items are counted by item ID, and the SortedList orders them by ID. For
            // example, items 5, 5, 7 give "Ax2. Bx1. ".
            SortedList<uint, int> temp = new SortedList<uint, int>();
            foreach (int iItem_id in item_data.nItem)
            {
                _ITEMDATA_ itemData = _ITEMDATA_.GetData((uint)iItem_id);
                if (itemData == null)
                    continue;
                if (!temp.ContainsKey(itemData.id))
                    temp.Add(itemData.id, 1);
                else
                    temp[itemData.id]++;
            }
            foreach (var n in temp)
            {
                _ITEMDATA_ itemData = _ITEMDATA_.GetData(n.Key);
                itemNameString += itemData.pName + "x" + n.Value + ". ";
            }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(8928), itemNameString));
    }

    /// <summary>
    /// Greys the rank-reward button so it cannot be claimed twice, then lists the received items
    /// one name per entry, without counting duplicates.
    /// </summary>
    public void ReSetClearRankRewardWnd(uint item_id)
    {
        m_ClearGetRewardSprite.color = Color.grey;
        string itemNameString = string.Empty;
        _SPECIALITEMDATA_ item_data = _SPECIALITEMDATA_.GetData(item_id);
        if (item_data != null)
        {
            foreach (int iItem_id in item_data.nItem)
            {
                _ITEMDATA_ itemData = _ITEMDATA_.GetData((uint)iItem_id);
                if (itemData == null)
                    continue;
                itemNameString += itemData.pName + ". ";
            }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(8928), itemNameString));
    }

    /// <summary>
    /// Scrolls the full list to the player's own rank from the last ranking response.
    /// </summary>
    private void GotoYourRankObj(GameObject obj)
    {
        MoveToTarget(tempRank);
    }

    private void GotoTopRankObj(GameObject obj)
    {
        MoveToTarget(1);
    }

    /// <summary>
    /// Scrolls the full list so the row with the given rank sits at the view. With seven rows or
    /// fewer, or when that rank has no row, nothing moves.
    /// </summary>
    private void MoveToTarget(int targetRank)
    {
        if (m_RankingObjList.Count <= 7)
            return;
        RankingObj targetObj = m_RankingObjList.Find(x => x.m_RankingData.iRankingInt == targetRank);
        if (targetObj == null)
            return;
        // Does nothing when the row is already at the clip centre.
        if (targetObj.m_Center.y == m_RankingReset.panel.clipRange.y)
            return;
        // Panel position and clip offset move together in opposite directions, so the row lands in
        // view; the -80 sets where it sits in the window.
        m_RankingReset.gameObject.transform.localPosition = new Vector3(m_RankingReset.gameObject.transform.localPosition.x, -targetObj.m_Center.y - 80, m_RankingReset.gameObject.transform.localPosition.z);
        m_RankingReset.panel.clipRange = new Vector4(m_RankingReset.panel.clipRange.x, targetObj.m_Center.y, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        UpdateWidges();
    }

    /// <summary>
    /// Downloads the event banner from m_PicURL. It replaces the title texture only when there is
    /// no error; on failure the current banner stays.
    /// </summary>
    private IEnumerator GetPic()
    {
        WWW www = new WWW(m_PicURL);
        yield return www;
        if (www.error == null)
        {
            m_TexTitle.mainTexture = www.texture;
        }
    }
    #endregion

}
