/*
 * Drives an activity screen with a map-area menu, per-area map buttons, a rule page, a ranking
 * board, and two bonus lists. GetPic runs with the activity-data protocol. It fills the static
 * texture cache shared by all instances, then asks MainScreen to open the window. SetActivityID
 * stores the activity id, the activity data list and the player's activity record, and most click
 * handlers read those fields afterwards. The rule, ranking and bonus sub-windows share the
 * m_ShowAllTypeWnd panel, and each opener enables only its own sub-window. m_ShowAllTypeTween
 * slides that panel, and ShowAllTypeCallBack deactivates it once the tween ends below y 0.
 */
using TELRELIN.GameData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;
using Math = System.Math;

/// <summary>
/// Handlers below read m_ActivityDataList and m_ActivityID without null checks of their own, so
/// they depend on SetActivityID having filled those fields first.
/// </summary>
public class ActivityMapWnd : GeneralWnd<ActivityMapWnd>
{
    #region Inspector設置項
    public GameObject m_RuleBtn;
    public GameObject m_RankingBoardBtn;
    public GameObject m_ChangeBonusBtn;
    public GameObject m_GetBonusBtn;
    public UISprite m_GetBonusBtnPic;

    public UITexture m_Titlepic;
    public UITexture m_Background;

    public UILabel m_MyActivityPoint;
    public UILabel m_MyRank;


    public GameObject m_MapArea;
    public UIGrid m_MapAreaGrid;
    public UIDraggablePanel m_MapAreaDragPanel;
    public UIGrid m_MapGrid;

    public TweenPosition m_ShowAllTypeTween;
    public GameObject m_ShowAllTypeWnd;

    public GameObject m_RuleTypeWnd;
    public GameObject m_RuleObj;
    public GameObject m_RuleBG;
    public GameObject m_LimitHeroObj;
    public GameObject m_LimitHeroBG;
    public UIGrid m_ActivityHeroGrid;
    public UILabel m_ShowAllTypeWnd_MAP;
    public UILabel m_RuleLabel;

    public GameObject m_RankingBoardTypeWnd;
    public GameObject m_TopThreeWnd; // 排行榜前三名窗口
    public GameObject m_AllRankingWnd; // 排行榜完整窗口
    public GameObject m_ShowAllBtn; // 一覧按鈕
    public GameObject m_RankingArea; // ranking通用區域
    public GameObject m_GoToRankBtn; // 跳到自己的排名
    public GameObject m_GoToTopBtn; // 跳到最前面
    public UILabel m_OnMyRankLabel; // 自己的名次
    /// <summary>
    /// Set from the server rank in SetTopThreeData; OnShowAllBtn and GotoYourRankObj read it, and
    /// values of zero or less are treated as having no rank.
    /// </summary>
    private int tempRank; // 紀錄下自己的名次
    public UILabel m_ChampionTalkLabel;
    public UILabel m_ChampionName;
    public UILabel m_ChampionPoint;
    public UILabel m_MyRankLabel;
    public UISprite m_ChampionHeroPic;
    public UISprite m_ChampionLabelPic;

    public TweenAlpha m_ChampionTalkLTween;
    public TweenAlpha m_ChampionTalkSTween;
    public TweenPosition m_ChampionHeroTween;
    public TweenPosition m_ChampionPaperTween;
    public TweenPosition m_ChampionWordTweenP;
    public TweenAlpha m_ChampionWordTweenA;
    public TweenScale m_ChampionWordTweenS;

    public TopThreeObj[] m_TopThreeObjs;
    public UIDraggablePanel m_RankingReset;
    /// <summary>
    /// Set to true by SetTopThreeData and cleared by CloseShowAllTypeWnd. ShowAllTypeCallBack uses
    /// it to tell whether the finished panel tween was an opening, which plays the champion tweens,
    /// or a closing, which resets them.
    /// </summary>
    private bool m_IsRankingBoardOpen;
    private _HEROGROUPDATA_ m_ChampionHeroGroupData;
    private _HERODATA_ m_ChampionHeroData;

    public GameObject m_ChangeBonusTypeWnd;
    public UIGrid m_ActivityBonusItemGrid;
    public GameObject m_OpenChangeBonusWnd;
    public GameObject m_OpenRecordBonusWnd;
    public UISprite m_OpenChangeBonusSprite;
    public UISprite m_OpenRecordBonusSprite;
    public UILabel m_BonusTipLabel;

    public GameObject m_ClearArea;
    public UILabel m_FinalActivityPoint;
    public UILabel m_FinalMyRank;

    #endregion

    #region 活動地圖窗口需要的變數以及設定用靜態變數

    private DB_ACTIVITY_DATA m_MyActivityData = new DB_ACTIVITY_DATA();  //我的活動資料
    private uint m_ActivityID = 0; // 目前開啟的活動窗口ID
    private uint m_uAreaID = 0; //目前開啟的地區ID
    /// <summary>
    /// False from SetTopThreeData until ChampionTalkTweenCallBack ends the champion animation
    /// chain; OnShowAllBtn ignores clicks while it is false.
    /// </summary>
    private bool m_IsRankingBoardOpenFinish = true; // 排行榜窗關閉貼紙重生
    private List<ActivityHeroObj> m_ActivityHeroObjList = new List<ActivityHeroObj>(); // 獎勵欄位物件清單
    private List<_ACTIVITYDATA_> m_ActivityDataList; // 所有的活動資料
    private List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    private List<RankingObj> m_RankingObjList = new List<RankingObj>();
    private List<ActivityBounsItemBoard> m_ActivityBonusItemList = new List<ActivityBounsItemBoard>();
    private bool m_ActivityBonusWndType = true; // true:目前獎勵區域,false:兌換獎勵區域
    public List<MenuBtn01> m_MapAreaBtns = new List<MenuBtn01>();
    public List<MapObj> m_MapObjList = new List<MapObj>();
    /// <summary>
    /// Rank passed into SetActivityID; the ranking-bonus tab appends it to its tip text.
    /// </summary>
    private int m_MyRankLevel = 0; // 我的名次層級

    /// <summary>
    /// Static, so it is shared across window instances. Key 1 holds the background texture and key
    /// 2 the title texture; a 1x1 texture is a placeholder that GetPic treats as not yet
    /// downloaded.
    /// </summary>
    public static Dictionary<int, Texture2D> g_PicURLDic = new Dictionary<int, Texture2D>();
    /// <summary>
    /// GetPic sets this to false when it starts downloading and to true after both requests return;
    /// LoadBackground waits one frame while it is false.
    /// </summary>
    public static bool g_PicReady = false;

    /// <summary>
    /// Picture id taken from the activity switch record; both download URLs are built from it.
    /// </summary>
    public static int g_BackgroundPicID;

    #endregion

    #region Inherited Methods

    void Start()
    {
        SetBtn();
    }

    /// <summary>
    /// Most buttons get handlers added with +=, but the two jump buttons are assigned with =, which
    /// replaces any handler they already had.
    /// </summary>
    private void SetBtn()
    {
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleBtn;
        UIEventListener.Get(m_RankingBoardBtn).onClick += OnRankingBoardBtn;
        UIEventListener.Get(m_ChangeBonusBtn).onClick += OnChangeBonusBtn;
        UIEventListener.Get(m_GetBonusBtn).onClick += OnGetBonusBtn;
        UIEventListener.Get(m_ShowAllBtn).onClick += OnShowAllBtn;
        UIEventListener.Get(m_OpenChangeBonusWnd).onClick += OnOpenChangeBonusWnd;
        UIEventListener.Get(m_OpenRecordBonusWnd).onClick += OnOpenRecordBonusWnd;
        UIEventListener.Get(m_GoToRankBtn).onClick = GotoYourRankObj;
        UIEventListener.Get(m_GoToTopBtn).onClick = GotoTopRankObj;
    }

    void LateUpdate()
    {
        // While the full ranking list is open, this re-checks every frame which rows lie inside
        // the clip range, so rows scrolled into view are enabled and filled.
        if (m_AllRankingWnd.activeSelf && m_RankingReset.panel.CheckVisibility)
            UpdateWidges();
    }
    #endregion

    #region 規則說明按鈕

    // 規則說明按下去開啟窗口
    void OnRuleBtn(GameObject obj)
    {
        // These four toggles leave the rule page as the only visible sub-window of the shared
        // panel.
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);

        // Starting y for the recommended-hero block depends on the country check; each block
        // placed below moves y further down.
        float y = GData.CheckCountry_JP() ? 280 : -280;

        _ACTIVITYDATA_ activityData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.RANKING_BONUS);
        // Without a ranking-bonus entry the method returns here, so no layout is done, the open
        // tween is not played and no back-key page is added.
        if (activityData == null) return;
        m_LimitHeroObj.transform.localPosition = new Vector3(0, y, 0);
        // The recommended-hero entry's iBonus holds hero ids, and zeros are skipped below; an
        // activity without that entry leaves mBonus null and hides the block.
        _ACTIVITYDATA_ recommendData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.RECOMMEND_HERO);
        List<int> mBonus = recommendData != null ? recommendData.iBonus.ToList() : null;
        // Old hero icons are destroyed and then detached, because Destroy only takes effect at the
        // end of the frame and the grid would still count them when it repositions.
        if (m_ActivityHeroObjList.Count != 0)
        {
            foreach (ActivityHeroObj r in m_ActivityHeroObjList)
                DestroyObject(r.gameObject);
            m_ActivityHeroGrid.gameObject.transform.DetachChildren();
            m_ActivityHeroObjList.Clear();
        }
        // 有限定武將才顯示對應的欄位
        if (mBonus != null && mBonus.Count != 0)
        {
            m_LimitHeroObj.SetActive(true);
            foreach (int r in mBonus)
            {
                if (r == 0) continue;
                ActivityHeroObj clone = ActivityHeroObj.Create(m_ActivityHeroGrid.transform, Vector3.zero, (uint)r);
                m_ActivityHeroObjList.Add(clone);
            }
            m_ActivityHeroGrid.sorted = true;
            m_ActivityHeroGrid.Reposition();
            // Icons are laid out in rows of five. For example, 7 heroes give ceil(7/5) = 2 rows,
            // so the background becomes 144 + 103 = 247 tall and y drops by 170 + 103 = 273.
            int count = Convert.ToInt32(Math.Ceiling(m_ActivityHeroObjList.Count / 5.0f));
            m_LimitHeroBG.transform.localScale = new Vector3(606, 144 + (count - 1) * 103, 1);
            y -= 170 + (count - 1) * 103;
        }
        else
        {
            m_LimitHeroObj.SetActive(false);
        }
        // The rule text sits under the hero block, or at the starting y when that block is hidden.
        m_RuleObj.transform.localPosition = new Vector3(0, y, 0);
        m_RuleLabel.text = _STRINGDATA_.GetString(8920); // 要顯示的字
        // Background height follows the label's rendered height plus 50 units of padding, so short
        // text still gets a base-size frame.
        m_RuleBG.transform.localScale = new Vector3(606, 50 + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1); // 判別如果文字太短時使用基本框框大小

        m_ShowAllTypeTween.Play(true);
        // Registers the rule page with the back-key stack so the back button can close it.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_RULE); // 開啟用來返回的畫面
    }
    #endregion

    #region 排行榜按鈕

    //  按下排行榜按鈕發送封包
    void OnRankingBoardBtn(GameObject go)
    {
        // This only sends the request. The window opens later, when the reply reaches
        // SetRankingDatas.
        NetworkTask.PostPacket(new C2M_GetRanking { eType = 3, uActID = m_ActivityID });
    }

    // DataManager.cs 再接到協議後傳來
    // RankDatas 排行榜的前N名,ChampionTalk 探險王的對白, MyRank 玩家自身的排名
    public void SetRankingDatas(List<RANKING_DATA> lRankingDatas, string sChampionTalk, int iMyRank)
    {
        // Called with the server's ranking reply; the four toggles show the ranking sub-window and
        // hide the others.
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(false);

        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
        // The full-list button appears only when at least one entry was received.
        m_ShowAllBtn.SetActive(lRankingDatas.Count != 0);

        if (GData.CheckCountry_JP())
        {
            // The champion title picture comes from a different atlas depending on the country
            // check.
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion_JP", "uiWordForJP", true);
        }
        else
        {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion", "ui19", true);
        }

        // LevelString 加上「等級：」
        // ConditionString 傳固定文字「活動點數:」
        foreach (RANKING_DATA r in lRankingDatas)
        {
            // Entries are edited in place, so each call prepends the level prefix to whatever
            // sLevelString already holds; the condition text is replaced outright.
            r.sLevelString = _STRINGDATA_.GetString(172) + r.sLevelString;
            r.sConditionString = _STRINGDATA_.GetString(8936);
        }
        // Kept for the full list: UpdateRankingObjList builds its rows from this field.
        m_RankingDatas = lRankingDatas;

        // set data for top three
        SetTopThreeData(sChampionTalk, iMyRank);

        // The ranking page is pushed onto the back-key stack only if it is not already the current
        // child, so a refresh while the board is open does not stack it twice.
        if (BackKeys.self.GetChildType() != BackKeys.BackBtnType.ACTIVITY_MAP_RANKING)
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_RANKING); // 開啟用來返回的畫面
        }
    }

    /// <summary>
    /// Fills the champion slot from entry 0 and the two side slots from entries 1 and 2. If the
    /// list is empty, a placeholder champion is shown instead. It then starts the panel tween and
    /// marks the board as opening.
    /// </summary>
    void SetTopThreeData(string sChampionTalk, int iMyRank)
    {
        tempRank = iMyRank;
        // A positive rank is formatted with string 9017; zero or negative shows string 8107 in red
        // markup.
        m_MyRankLabel.text = iMyRank > 0
                                     ? String.Format(_STRINGDATA_.GetString(9017), iMyRank)
                                     : "[ff0000]" + _STRINGDATA_.GetString(8107);

        if (m_RankingDatas.Count >= 1)
        {
            m_ChampionTalkLabel.text = sChampionTalk;

            // The champion's hero record gives uPicid, which keys the hero-group data holding the
            // picture's centre offset.
            m_ChampionHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[0].uMainHeroID);
            m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);

            m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(m_RankingDatas[0].uMainHeroID), null);
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            // The sprite is anchored top-left, so the group's centre offset is added to a fixed
            // base; for example, centre (100, 50) gives (-102, -469).
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            // The computed x becomes the tween target while the sprite is parked at x -1400, so
            // the hero slides in horizontally with y and z unchanged.
            float x = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(x, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);

            m_ChampionName.text = m_RankingDatas[0].sNameString;
            m_ChampionPoint.text = m_RankingDatas[0].sConditionValueString;
        }
        else
        {
            // With no entries, the champion slot shows a placeholder hero, placeholder talk text
            // and "???" for the points.
            m_ChampionTalkLabel.text = _STRINGDATA_.GetString(9020);

            // String 9019 is either parsed as a hero id with Convert.ToUInt32, or equals the
            // literal "31013", in which case a fixed picture path and name string are used
            // instead.
            if (_STRINGDATA_.GetString(9019) != "31013")
            {
                m_ChampionHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(Convert.ToUInt32(_STRINGDATA_.GetString(9019)));
                m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(Convert.ToUInt32(_STRINGDATA_.GetString(9019))), null);
                m_ChampionName.text = m_ChampionHeroData.pName;
            }
            else
            {
                m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(31013);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(@"ResDATA/MERC/31013/", null);
                m_ChampionName.text = _STRINGDATA_.GetString(7400);
            }

            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            float x = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(x, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);

            m_ChampionPoint.text = "???";
        }

        // Side slot 0 shows the second-ranked entry and slot 1 the third; a slot is hidden when
        // its entry does not exist.
        if (m_RankingDatas.Count >= 2)
        {
            m_TopThreeObjs[0].SetData(m_RankingDatas[1].uMainHeroID,
                                           m_RankingDatas[1].sNameString,
                                           m_RankingDatas[1].sLevelString,
                                           m_RankingDatas[1].sConditionString,
                                           m_RankingDatas[1].sConditionValueString);
            m_TopThreeObjs[0].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[0].gameObject.SetActive(false);
        }

        if (m_RankingDatas.Count >= 3)
        {
            m_TopThreeObjs[1].SetData(m_RankingDatas[2].uMainHeroID,
                                           m_RankingDatas[2].sNameString,
                                           m_RankingDatas[2].sLevelString,
                                           m_RankingDatas[2].sConditionString,
                                           m_RankingDatas[2].sConditionValueString);
            m_TopThreeObjs[1].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[1].gameObject.SetActive(false);
        }
        // Marks the board as opening and blocks the full-list button until the champion animation
        // chain reports that it has finished.
        m_IsRankingBoardOpen = true;
        m_IsRankingBoardOpenFinish = false;
        m_ShowAllTypeTween.Play(true); // 開啟窗口
    }
    #endregion

    #region 獎勵兌換按鈕

    void OnChangeBonusBtn(GameObject go)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(true);

        // The bonus list is rebuilt for whichever tab m_ActivityBonusWndType currently selects, so
        // reopening keeps the last tab the player chose.
        SetActivityRankBonusData();

        m_ShowAllTypeTween.Play(true); // 開啟窗口
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_CHANGE_BONUS); // 開啟用來返回的畫面
    }


    /// <summary>
    /// Rebuilds the bonus boards. The true tab lists ranking rewards by rank range; the false tab
    /// lists point-threshold rewards with their claim state from the player's flag bits.
    /// </summary>
    void SetActivityRankBonusData()
    {
        // 把原有的清空
        if (m_ActivityBonusItemList.Count != 0)
        {
            foreach (ActivityBounsItemBoard r in m_ActivityBonusItemList)
                DestroyObject(r.gameObject);
            m_ActivityBonusItemGrid.gameObject.transform.DetachChildren();
            m_ActivityBonusItemList.Clear();
        }

        // Each tab also swaps the on and off sprites of the two tab buttons.
        if (m_ActivityBonusWndType)
        {
            m_BonusTipLabel.text = _STRINGDATA_.GetString(9030) + m_MyRankLevel.ToString(); // 設定要顯示的訊息
            m_OpenRecordBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
            m_OpenChangeBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19", true);
            _ACTIVITYDATA_ activityData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.RANKING_BONUS);
            if (activityData == null) return;
            // 設定排名獎勵列表
            for (int i = 0; i < activityData.iTargets.Count(); i++)
            {
                // iBonus[i] is the special-item id paired with iTargets[i]. The loop stops at the
                // first id without item data, so any tiers after it are not listed.
                _SPECIALITEMDATA_ tItemData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)activityData.iBonus[i]);
                if (tItemData == null) break;
                string tLabel = string.Empty;
                // Labels turn consecutive rank thresholds into ranges; targets {1, 2, 5, 10} give
                // 1, 2, 3-5 and 6-10.
                if (i == 0) tLabel = string.Format(_STRINGDATA_.GetString(9041), activityData.iTargets[i]);
                else
                {
                    if (activityData.iTargets[i - 1] + 1 == activityData.iTargets[i]) tLabel = string.Format(_STRINGDATA_.GetString(9041), activityData.iTargets[i]);
                    else tLabel = string.Format(_STRINGDATA_.GetString(9041), (activityData.iTargets[i - 1] + 1) + "-" + activityData.iTargets[i]);
                }
                // Tier index i is handed to the board as its return value, and the board passes it
                // back to OnGetItemData when clicked.
                ActivityBounsItemBoard clone = ActivityBounsItemBoard.Create(m_ActivityBonusItemGrid.transform, Vector3.zero, true,
                                                                             tLabel, (uint)activityData.iBonus[i], 0, i, OnGetItemData);
                m_ActivityBonusItemList.Add(clone);
            }
        }
        else
        {
            m_BonusTipLabel.text = _STRINGDATA_.GetString(8936) + m_MyActivityData.points; // 設定要顯示的訊息
            m_OpenRecordBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19", true);
            m_OpenChangeBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
            // 設定目前累積的兌換獎勵
            _ACTIVITYDATA_ activityData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.INTEGRAL_BONUS);
            if (activityData == null) return;
            // Tier i owns bit i of the flag field. A zero target skips the board but keeps the bit
            // numbering of the tiers after it.
            for (int i = 0; i < activityData.iTargets.Count(); i++)
            {
                if (activityData.iTargets[i] == 0) continue;
                // For example, i = 3 gives tFlag 8. A reached tier with bit 3 clear becomes state
                // 1 (claimable) and with it set state 2 (claimed); an unreached tier stays 0.
                long tFlag = Convert.ToInt64(Math.Pow(2, i));
                byte tType = 0;
                if (activityData.iTargets[i] <= m_MyActivityData.points)
                {
                    if ((m_MyActivityData.flag & tFlag) == 0) tType = 1; // 可領但沒領
                    else tType = 2; // 已領
                }
                ActivityBounsItemBoard clone = ActivityBounsItemBoard.Create(m_ActivityBonusItemGrid.transform, Vector3.zero, false,
                                                                             activityData.iTargets[i] + _STRINGDATA_.GetString(8937), (uint)activityData.iBonus[i], tType, i, OnGetItemData);
                m_ActivityBonusItemList.Add(clone);
            }
        }

        // Re-lays out the grid after the boards are created.
        m_ActivityBonusItemGrid.Reposition();
    }

    /// <summary>
    /// Called after a claim. It recomputes each board's state from its tier index m_ReturnValue and
    /// the flags in the currently held m_MyActivityData, without reloading it. It then shows an
    /// alert listing the reward's items.
    /// </summary>
    public void ReSetChangeBonusTypeWnd(uint item_id)
    {
        _ACTIVITYDATA_ activityData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.INTEGRAL_BONUS);
        if (activityData == null) return;
        foreach (ActivityBounsItemBoard r in m_ActivityBonusItemList)
        {
            long tFlag = Convert.ToInt64(Math.Pow(2, r.m_ReturnValue));
            byte tType = 0;
            if (activityData.iTargets[r.m_ReturnValue] <= m_MyActivityData.points)
            {
                if ((m_MyActivityData.flag & tFlag) == 0) tType = 1; // 可領但沒領
                else tType = 2; // 已領
            }
            r.ReSetType(tType);
        }

        string tGetItemString = string.Empty;
        _SPECIALITEMDATA_ tData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(item_id);
        if (tData != null)
        {
            // The SortedList groups repeated item ids into counts in ascending id order; for
            // example, nItem {5, 5, 9} produces "<name of 5>x2. <name of 9>x1. ".
            SortedList<uint, int> tItems = new SortedList<uint, int>();
            foreach (int r in tData.nItem)
            {
                _ITEMDATA_ tGetItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)r);
                if (tGetItem == null) continue;

                if (!tItems.ContainsKey(tGetItem.id)) tItems.Add(tGetItem.id, 1);
                else tItems[tGetItem.id]++;
            }
            foreach (var r in tItems)
            {
                _ITEMDATA_ tData2 = _GAMEDATA_<uint, _ITEMDATA_>.GetData(r.Key);
                tGetItemString = tGetItemString + tData2.pName + "x" + r.Value + ". ";
            }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), String.Format(_STRINGDATA_.GetString(8928), tGetItemString));
    }

    /// <summary>
    /// Same as the single-argument overload, but it first reloads the player's record for act_id so
    /// newly set claim bits are used when the board states are recomputed.
    /// </summary>
    public void ReSetChangeBonusTypeWnd(uint act_id, uint item_id)
    {
        if (GData.PlayerParams.m_MyActivityData.ContainsKey(act_id))
        {
            m_MyActivityData = GData.PlayerParams.m_MyActivityData[act_id];
        }
        _ACTIVITYDATA_ activityData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.INTEGRAL_BONUS);
        if (activityData == null) return;
        foreach (ActivityBounsItemBoard r in m_ActivityBonusItemList)
        {
            long tFlag = Convert.ToInt64(Math.Pow(2, r.m_ReturnValue));
            byte tType = 0;
            if (activityData.iTargets[r.m_ReturnValue] <= m_MyActivityData.points)
            {
                if ((m_MyActivityData.flag & tFlag) == 0) tType = 1; // 可領但沒領
                else tType = 2; // 已領
            }
            r.ReSetType(tType);
        }

        string tGetItemString = string.Empty;
        _SPECIALITEMDATA_ tData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(item_id);
        if (tData != null)
        {
            SortedList<uint, int> tItems = new SortedList<uint, int>();
            foreach (int r in tData.nItem)
            {
                _ITEMDATA_ tGetItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData((uint)r);
                if (tGetItem == null) continue;

                if (!tItems.ContainsKey(tGetItem.id)) tItems.Add(tGetItem.id, 1);
                else tItems[tGetItem.id]++;
            }
            foreach (var r in tItems)
            {
                _ITEMDATA_ tData2 = _GAMEDATA_<uint, _ITEMDATA_>.GetData(r.Key);
                tGetItemString = tGetItemString + tData2.pName + "x" + r.Value + ". ";
            }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), String.Format(_STRINGDATA_.GetString(8928), tGetItemString));
    }
    #endregion

    /// <summary>
    /// Returns from the full list to the top-three view and shows the map points label again,
    /// reversing what OnShowAllBtn hid.
    /// </summary>
    public void CloseAllRankingWnd()
    {
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
        m_ShowAllTypeWnd_MAP.gameObject.SetActive(true);
    }

    //玩家點選領取獎勵
    void OnGetBonusBtn(GameObject go)
    {
        // cSwitch 2 is the same value that SetActivityID uses to show the finished view, so in
        // that state the click only shows an alert and posts nothing.
        DB_ACTIVITYSWITCH_DATA t_Act = GData.PlayerParams.m_ActivityDatas.Find(r => r.act_id == m_ActivityID);
        if (t_Act.cSwitch == 2)
        {
            AlertWnd.Create(GData.m_MainPanel.transform,
                            new Vector3(0, 0, -1300),
                            _STRINGDATA_.GetString(8923));
            return;
        }

        // The claim result comes back through the server reply rather than being applied here.
        NetworkTask.PostPacket(new C2M_GetActivityPointBox { act_id = m_ActivityID });
    }

    #region
    //開啟完整排行的窗口
    void OnShowAllBtn(GameObject obj)
    {
        // Clicks are ignored until the champion animation chain has finished.
        if (!m_IsRankingBoardOpenFinish) return;
        m_OnMyRankLabel.text = tempRank > 0
                             ? String.Format(_STRINGDATA_.GetString(9017), tempRank)
                             : _STRINGDATA_.GetString(8107);
        // The jump-to-self button is offered only for ranks 1 through 100.
        m_GoToRankBtn.SetActive(tempRank > 0 && tempRank <= 100);
        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(true);
        m_ShowAllTypeWnd_MAP.gameObject.SetActive(false);

        // Rebuilds every row and scrolls back to the top on each open.
        UpdateRankingObjList();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_RANKING_ALL); // 開啟用來返回的畫面
    }
    #endregion

    /// <summary>
    /// The early return skips a rebuild when this tab is already showing; the same applies to the
    /// record tab below.
    /// </summary>
    void OnOpenChangeBonusWnd(GameObject obj) // 開啟兌換獎勵
    {
        if (!m_ActivityBonusWndType) return;
        m_ActivityBonusWndType = false;
        SetActivityRankBonusData();
    }

    void OnOpenRecordBonusWnd(GameObject obj) // 開啟目前獎勵
    {
        if (m_ActivityBonusWndType) return;
        m_ActivityBonusWndType = true;
        SetActivityRankBonusData();
    }
    /// <summary>
    /// Builds one menu button per area that has maps and whose prerequisite map, if any, has a
    /// non-zero rate, then slides the buttons in through MainScreen.ShowMenu.
    /// </summary>
    private void OpenMapArea()
    {
        List<_AREADATA_> vdata = _AREADATA_.GetActivityAreaData(m_ActivityID);
        ResetPage();
        if (vdata != null)
        {
            int index = 0;
            foreach (_AREADATA_ data in vdata) // 設置區域按鈕
            {
                if (data == null) continue;
                uint[] maps = _MAPDATA_.GetAreaMaps(data.id);
                if (maps == null || maps.Length == 0) continue;
                uint preMap = 0;
                if (data != null) { preMap = data.uPreMap; }
                else continue;
                uint rate = GData.PlayerParams.GetMapRate(preMap);
                // An area whose uPreMap is 0 is never skipped by this check.
                if (preMap > 0 && rate == 0) continue;
                MenuBtn01 btn = GData.dataLoadManager.LoadObject("MenuBtn01", "ResGUI/CommonWnd/").GetComponent<MenuBtn01>();
                // The button background cycles through three sprite variants by index: 0, 1, 2, 0
                // and so on.
                btn.m_BackGround.LoadAndSetIconExbyAtlas("Activity_Btn" + (index % 3), "uiWordForJP", true);
                btn.gameObject.SetActive(true);
                btn.transform.parent = m_MapAreaGrid.transform;
                btn.transform.localPosition = Vector3.zero;
                btn.m_Text.text = data.pName;
                btn.m_Text.gameObject.transform.localPosition = new Vector3(-70, -5, -5);
                btn.m_DragContent.draggablePanel = m_MapAreaDragPanel;
                btn.m_ParaUInt = data.id;
                // The name stores 100000 minus the id, so the ascending sort on the parsed name
                // orders buttons by descending area id; ids 3 and 7 become 99997 and 99993, which
                // puts 7 first.
                btn.name = (100000u - data.id).ToString();
                UIEventListener.Get(btn.gameObject).onClick += CloseMapArea;
                // 判断底图是否藏来该开的东西已经开启，而判断是否整张图攻破就用最后一张判断就好
                if (GData.PlayerParams.GetMapRate(maps[maps.Length - 1]) > 0)
                {
                    btn.OpenStatusObj(MenuBtn01.StatusType.CLEAR);
                }
                else
                {
                    btn.OpenStatusObj(MenuBtn01.StatusType.NEW);
                }
                m_MapAreaBtns.Add(btn);
                index++;
            }
        }
        m_MapAreaGrid.SetStartValue();
        m_MapAreaBtns.Sort((x, y) => int.Parse(x.name).CompareTo(int.Parse(y.name)));
        m_MapAreaGrid.Reposition();
        // One vector is built per button so the arrays passed to ShowMenu match
        // m_MapAreaBtns.Count in length.
        MainScreen.self.ShowMenu(gameObject, m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
                                 Enumerable.Repeat<Vector3>(new Vector3(700, 0, 0), m_MapAreaBtns.Count).ToArray(), true);
    }

    /// <summary>
    /// 關閉區域按鈕組
    /// </summary>
    /// <param name="go"></param>
    private void CloseMapArea(GameObject go)
    {
        // Clicks whose stored id has no area data are ignored. Otherwise the menu is hidden and
        // the id is passed as the trailing argument, which reaches CloseMapAreaCallBack.
        MenuBtn01 comp = go.GetComponent<MenuBtn01>();
        if (comp == null) return;
        if (_GAMEDATA_<uint, _AREADATA_>.GetData(comp.m_ParaUInt) == null) return;
        MainScreen.self.ShowMenu(gameObject, m_MapAreaBtns.ConvertAll(p => p.transform).ToArray(),
                                 Enumerable.Repeat<Vector3>(new Vector3(700, 0, 0), m_MapAreaBtns.Count).ToArray(), false,
                                 false, CloseMapAreaCallBack, comp.m_ParaUInt);
    }
    private void CloseMapAreaCallBack(object[] callObjs)
    {
        if (callObjs == null || callObjs.Length == 0) return;
        // The unboxing cast needs the first element to be a boxed uint, which is what CloseMapArea
        // passes.
        uint id = (uint)callObjs[0];
        OpenMap(id);
    }

    /// <summary>
    /// 打開對應的區域地圖按鈕組
    /// </summary>
    /// <param name="uAreaID"></param>
    private void OpenMap(uint uAreaID, bool bAddPage2BackKey = false)
    {
        // ResetPage runs before the checks, so an unknown or locked area leaves the page empty.
        m_uAreaID = uAreaID;
        ResetPage();
        if (uAreaID == 0) return;
        _AREADATA_ areaData = _GAMEDATA_<uint, _AREADATA_>.GetData(uAreaID);
        if (areaData == null) return;
        if (areaData.uPreMap > 0 && GData.PlayerParams.GetMapRate(areaData.uPreMap) == 0) return;  // 開啟按鈕組的時候如果開啟條件不符合則停止開啟
        m_uAreaID = uAreaID;
        uint[] vdata = _MAPDATA_.GetAreaMaps(uAreaID);
        int index = 1;
        foreach (uint map in vdata)
        {
            uint mapId = _MAPDATA_.MapIndex(map);
            // Every map after the first in an area appears only once the map id just before it
            // (map - 1) has a non-zero rate.
            if (mapId > 1 && GData.PlayerParams.GetMapRate(map - 1) == 0) continue; // 設定章節數按鈕是否開啟
            uint rate = GData.PlayerParams.GetMapRate(map);
            MapObj btn = GData.dataLoadManager.LoadObject("MapObj", "ResGUI/MapWnd/").GetComponent<MapObj>();
            btn.transform.parent = m_MapGrid.transform;
            // Temporary names are the 1-based creation order; the loop below rewrites them.
            btn.name = index.ToString();
            btn.transform.localPosition = Vector3.zero;
            btn.transform.eulerAngles = Vector3.zero;
            btn.transform.localScale = Vector3.one;
            NGUITools.SetActive(btn.gameObject, true);
            btn.SetMap(map);
            index++;

            // The status flag is true when the map's rate is non-zero.
            btn.SetStatus(rate != 0);
            // A normal click opens the invite-friend battle window for the map; a long press opens
            // the drop-list info window.
            btn.m_OnClickMapObj = OpenInviteFriendWnd;
            btn.m_OnClickLongMapObj = OpenItemDropListWnd;

            m_MapObjList.Add(btn);
        }
        int count = m_MapObjList.Count;
        foreach (MapObj btnObj in m_MapObjList)
        {
            int tempIndex;
            if (Int32.TryParse(btnObj.name, out tempIndex))
            {
                // Names are rewritten from the reversed creation order plus 102 for even values or
                // 100 for odd ones. With 3 buttons, names 1, 2 and 3 become 104, 101 and 102
                // before the grid repositions.
                tempIndex = count - tempIndex;
                if (tempIndex % 2 == 0) btnObj.name = (tempIndex + 102).ToString();
                else btnObj.name = (tempIndex + 100).ToString();
            }
        }
        m_MapGrid.Reposition();
        // Registers the area page with the back-key stack.
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ACTIVITY_MAP_AREA); // 開啟用來返回的畫面
    }

    private void OpenInviteFriendWnd(MapObj obj)
    {
        if (obj != null)
        {
            MainScreen.self.OpenInviteFriendBattleWnd(obj.m_uMapID, true);
        }
    }

    private void OpenItemDropListWnd(MapObj Obj)
    {
        if (Obj != null)
        {
            var mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(Obj.m_uMapID);
            if (mapData != null && mapData.cDropItem != null)
            {
                // The info window is created 250 units lower in z than this window's local
                // position.
                Vector3 pos = gameObject.transform.localPosition;
                pos.z -= 250;
                MapInfoWnd.Create(transform, pos);
                MapInfoWnd.m_Self.ObjShow(true);
                // Passes the map's drop list together with the area data of the area currently
                // open.
                MapInfoWnd.m_Self.SetData(mapData.cDropItem, _GAMEDATA_<uint, _AREADATA_>.GetData(m_uAreaID), mapData);
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.MAP_INFO_WND, BackKeys.BackBtnType.MAP_WND);
            }
        }

    }

    /// <summary>
    /// DestroyImmediate removes the buttons within this frame, so the grids can be rebuilt and
    /// repositioned right away. The second loop also removes area-grid children that are not
    /// tracked in m_MapAreaBtns.
    /// </summary>
    private void ResetPage()
    {
        foreach (MenuBtn01 btn in m_MapAreaBtns)
        {
            DestroyImmediate(btn.gameObject);
        }
        m_MapAreaBtns.Clear();
        foreach (Transform child in m_MapAreaGrid.transform)
        {
            DestroyImmediate(child.gameObject);
        }

        foreach (MapObj btnObj in m_MapObjList)
        {
            if (btnObj != null)
            {
                DestroyImmediate(btnObj.gameObject);
            }
        }
        m_MapObjList.Clear();

    }

    #region 排行榜動態讀取

    private void UpdateRankingObjList()
    {
        // 先把裁切範圍重設並移回來
        m_RankingReset.panel.clipRange = new Vector4(0, 0, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        // Resetting the clip origin and panel position and removing any SpringPanel returns the
        // list to the top with no leftover scroll motion.
        m_RankingReset.gameObject.transform.localPosition = new Vector3(0, -70, 0);
        SpringPanel sprPanel = m_RankingReset.gameObject.GetComponent<SpringPanel>();
        if (sprPanel != null) Destroy(sprPanel);

        // 把原有的清空清空
        if (m_RankingObjList.Count != 0)
        {
            foreach (RankingObj r in m_RankingObjList)
                DestroyObject(r.gameObject);
            m_RankingObjList.Clear();
        }

        // 必定只建立可見範圍內的物件
        for (int y = 0; y < 8; y++)
        {
            // Rows are made in a stride of 8 (entry = x * 8 + y). The first entry for each y is
            // created and the later ones are cloned from the previous row, so y = 0 builds entries
            // 0, 8, 16 and so on. Every entry ends up with an object.
            RankingObj firstCobj = null;
            int x = 0;
            while (true)
            {
                int count = x * 8 + y;
                if (count >= m_RankingDatas.Count)
                    break;
                // Each rank sits 105 units below the one before it; for example, entry 10 is at y
                // -1050.
                Vector3 offset = new Vector3(0, 0 - 105 * count, 0);
                if (firstCobj == null)
                {
                    RankingObj mObj = RankingObj.Create(m_RankingArea.transform, offset, m_RankingDatas[count]);
                    m_RankingObjList.Add(mObj);
                    firstCobj = mObj;
                }
                else
                {
                    firstCobj = RankingObj.Clone(firstCobj, offset, m_RankingDatas[count]);
                    m_RankingObjList.Add(firstCobj);
                }
                // Rows start disabled, so UpdateWidges sees a hidden-to-visible change and fills
                // the visible ones.
                firstCobj.enabled = false;
                x++;
            }
        }

        UpdateWidges();
    }

    /// <summary>
    /// Enables only the rows whose centre lies inside the clip rectangle, then refreshes the panel.
    /// </summary>
    private void UpdateWidges()
    {
        // clipRange holds the centre in x and y and the size in z and w. The y bounds are shifted
        // by the ranking area's offset and padded by 52.5, half a 105 row, so partly visible rows
        // count as visible.
        float visibleX0 = m_RankingReset.panel.clipRange.x - (m_RankingReset.panel.clipRange.z / 2f);
        float visibleX1 = m_RankingReset.panel.clipRange.x + (m_RankingReset.panel.clipRange.z / 2f);
        float visibleY0 = m_RankingReset.panel.clipRange.y - (m_RankingReset.panel.clipRange.w / 2f) - m_RankingArea.transform.localPosition.y - 52.5f;
        float visibleY1 = m_RankingReset.panel.clipRange.y + (m_RankingReset.panel.clipRange.w / 2f) - m_RankingArea.transform.localPosition.y + 52.5f;

        foreach (RankingObj w in m_RankingObjList)
        {
            bool wasVisible = w.enabled;
            w.enabled = (w.m_Center.x >= visibleX0) && (w.m_Center.x <= visibleX1) &&
                        (w.m_Center.y >= visibleY0) && (w.m_Center.y <= visibleY1);
            // SetData runs only when a row changes from hidden to visible, so rows that stay on
            // screen are not filled again while scrolling.
            if (!wasVisible && w.enabled) w.SetData();
            if (w.enabled) w.transform.localPosition = w.m_Center;
        }

        m_RankingReset.panel.Refresh();
    }

    /// <summary>
    /// Click callback from the bonus boards. It checks the tier index against the INTEGRAL_BONUS
    /// targets and bonuses and the player's total points before requesting the item.
    /// </summary>
    private void OnGetItemData(int iGetValue)
    {
        _ACTIVITYDATA_ activityData = m_ActivityDataList.Find(r => r.eType == _ACTIVITYDATA_.Type.INTEGRAL_BONUS);
        if (activityData == null) return;
        // Tiers whose target or bonus is zero or negative are not requested.
        if (activityData.iTargets[iGetValue] <= 0 || activityData.iBonus[iGetValue] <= 0) return;
        if (activityData.iTargets[iGetValue] > m_MyActivityData.totalpoints) return;

        NetworkTask.PostPacket(new C2M_GetActivityAccItem { act_id = m_ActivityID, want_id = iGetValue });
        return;
    }

    #endregion

    #region 獲取遠端資料(目前背景圖)

    /// <summary>
    /// Applies the cached textures to the background and title widgets, and sizes each one to its
    /// texture with MakePixelPerfect.
    /// </summary>
    IEnumerator LoadBackground()
    {
        if (!g_PicReady)
        {
            // Waits only one frame. If GetPic is still downloading, the textures read below may
            // still be the 1x1 placeholders.
            yield return new WaitForEndOfFrame();
        }

        Texture2D texture;
        if (g_PicURLDic.TryGetValue(1, out texture))
        {
            m_Background.mainTexture = texture;
            m_Background.MakePixelPerfect();
        }
        if (g_PicURLDic.TryGetValue(2, out texture))
        {
            m_Titlepic.mainTexture = texture;
            m_Titlepic.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Downloads are needed when either key is missing or still holds a 1x1 placeholder; otherwise
    /// the cached textures are reused and the window opens immediately.
    /// </summary>
    public static IEnumerator GetPic(M2C_GetActivityData protocol) // 在dataManager.cs接到封包傳來
    {
        bool needRefesh = false;
        for (int i = 1; i <= 2; ++i)
        {
            Texture2D temp;
            if (g_PicURLDic.TryGetValue(i, out temp))
            {
                if (temp.width == 1 && temp.height == 1)
                {
                    needRefesh = true;
                }
            }
            else
            {
                needRefesh = true;
            }
        }

        if (needRefesh)
        {
            NetworkTask.ShowConnectingObject(60.0f);

            // Clearing the cache and the ready flag makes any running LoadBackground wait, and
            // lets the placeholders be added again below.
            g_PicURLDic.Clear();
            g_PicReady = false;

            uint act_id = protocol.uActivityID;
            // Returning here ends the coroutine before the window is opened.
            if (act_id == 0)
            {
                yield break;
            }
            DB_ACTIVITYSWITCH_DATA t_Act = GData.PlayerParams.m_ActivityDatas.Find(r => r.act_id == act_id);
            if (t_Act == null)
            {
                yield break;
            }
            g_BackgroundPicID = t_Act.big_pic_id;

            // Placeholders go in first, so a failed download leaves a 1x1 texture and the next
            // call downloads again.
            g_PicURLDic.Add(1, new Texture2D(1, 1));
            g_PicURLDic.Add(2, new Texture2D(1, 1));

            // Both files use the same picture id: the .jpg fills key 1 (background) and the .png
            // fills key 2 (title).
            string url = GData.wwwResLoader.URL + @"AnnouncePic/" + g_BackgroundPicID + ".jpg";
            WWW www = new WWW(url);
            // Yielding the WWW object suspends the coroutine until the request completes.
            yield return www;
            if (www.error == null)
            {
                g_PicURLDic[1] = www.texture;
            }

            url = GData.wwwResLoader.URL + @"AnnouncePic/" + g_BackgroundPicID + ".png";
            www = new WWW(url);
            yield return www;
            if (www.error == null)
            {
                g_PicURLDic[2] = www.texture;
            }
            g_PicReady = true;

            NetworkTask.DestroyConnectingObject();
        }
        // Opening happens whether or not downloads ran, using the activity, map and rank from the
        // protocol.
        MainScreen.self.OpenActivityMapWnd(protocol.uActivityID, protocol.uMapID, protocol.nRank); // 傳來有效資訊後之後再用協議設定
    }
    #endregion

    #region 接收到的資訊開啟對應的View

    /// <summary>
    /// Ignores id 0 and activities without a switch record. Otherwise it caches the activity data
    /// and the player's record, fills the labels, restarts the background loader, and then chooses
    /// the map view or the finished view by cSwitch.
    /// </summary>
    public void SetActivityID(uint act_id, uint uMapID, int rank)
    {
        if (act_id == 0) return;
        DB_ACTIVITYSWITCH_DATA atemp = GData.PlayerParams.m_ActivityDatas.Find(r => r.act_id == act_id);
        if (atemp == null) return;
        m_ActivityID = act_id;
        m_ActivityDataList = _ACTIVITYDATA_.GetActivityDataByType(m_ActivityID);
        if (m_ActivityDataList == null) return;
        // If the player has no record for this activity, the previously held m_MyActivityData is
        // kept.
        if (GData.PlayerParams.m_MyActivityData.ContainsKey(act_id))
        {
            m_MyActivityData = GData.PlayerParams.m_MyActivityData[act_id];
        }
        m_MyActivityPoint.text = m_MyActivityData.totalpoints.ToString();
        m_MyRankLevel = rank;
        // A rank of 0 shows string 8107 instead of a formatted rank.
        m_MyRank.text = rank != 0
                        ? String.Format(_STRINGDATA_.GetString(9039), rank)
                        : _STRINGDATA_.GetString(8107);
        m_ShowAllTypeWnd_MAP.text = String.Format(_STRINGDATA_.GetString(8905), m_MyActivityData.totalpoints);
        m_ShowAllTypeWnd.SetActive(false);

        // Stopping by name first means a loader already running from an earlier call does not run
        // alongside the new one.
        StopCoroutine("LoadBackground");
        StartCoroutine("LoadBackground");

        if (atemp.cSwitch == 1)
        {
            m_MapArea.SetActive(true);
            m_ClearArea.SetActive(false);
            // A uMapID of 0 opens the area list. Otherwise integer division by 100 gives the area
            // id, so 1203 opens area 12.
            if (uMapID == 0)
            {
                OpenMapArea();
            }
            else
            {
                OpenMap(Convert.ToUInt32(uMapID / 100));
            }
        }
        else if (atemp.cSwitch == 2)
        {
            m_MapArea.SetActive(false);
            m_ClearArea.SetActive(true);
            m_FinalActivityPoint.text = m_MyActivityData.totalpoints.ToString();
            m_FinalMyRank.text = rank != 0
                                ? String.Format(_STRINGDATA_.GetString(9039), rank)
                                : _STRINGDATA_.GetString(8107);
            // In the finished state the claim button picture is greyed; OnGetBonusBtn checks the
            // same cSwitch value.
            m_GetBonusBtnPic.color = Color.gray;
        }
    }
    #endregion

    #region 一些曲線播放後的後處理程序
    /// <summary>
    /// Runs when m_ShowAllTypeTween finishes in either direction. On the ranking page, the champion
    /// tweens play after an opening and are reset after a closing.
    /// </summary>
    public void ShowAllTypeCallBack() // 窗口開啟後的後處理程序
    {
        if (m_RankingBoardTypeWnd.activeSelf)
        {
            if (m_IsRankingBoardOpen) //開啟
            {
                m_ChampionHeroTween.Play(true);
                m_ChampionPaperTween.Play(true);
            }
            else //關閉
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

        // A panel y below zero is treated as the closed end of the tween, so the panel is
        // deactivated only then.
        if (m_ShowAllTypeWnd.transform.localPosition.y < 0f) m_ShowAllTypeWnd.SetActive(false); // 關閉窗口
    }

    /// <summary>
    /// The champion tweens run in a chain: the paper tween ends here and starts the word tweens,
    /// whose end starts the talk tweens, whose end reopens the full-list button.
    /// </summary>
    public void ChampionPaperCallBack()
    {
        m_ChampionWordTweenP.Play(true);
        m_ChampionWordTweenA.Play(true);
        m_ChampionWordTweenS.Play(true);
    }

    public void ChampionWordTweenCallBack()
    {
        m_ChampionTalkLTween.Play(true);
        m_ChampionTalkSTween.Play(true);
    }

    public void ChampionTalkTweenCallBack()
    {
        // Ends the lock that SetTopThreeData set, letting OnShowAllBtn open the full list.
        m_IsRankingBoardOpenFinish = true;
    }
    #endregion

    public void CloseShowAllTypeWnd() // 活動地圖窗關閉時候的後處理
    {
        // Clearing the flag before reverse play makes ShowAllTypeCallBack reset the champion
        // tweens when the closing ends.
        m_IsRankingBoardOpen = false;
        m_ShowAllTypeTween.Play(false);
    }

    public void CloseMapWnd()
    {
        // Rebuilds the area menu; ResetPage inside it destroys any map buttons of the open area.
        OpenMapArea();
    }

    /// <summary>
    /// 讓玩家按下時自己的排名會跳到最前
    /// </summary>
    /// <param name="obj"></param>
    void GotoYourRankObj(GameObject obj)
    {
        // Scrolls to the row whose rank equals the player's own rank from the last ranking reply.
        MoveToTarget(tempRank);
        return;
    }

    /// <summary>
    /// 讓玩家按下時跳到第一名
    /// </summary>
    /// <param name="obj"></param>
    void GotoTopRankObj(GameObject obj)
    {
        MoveToTarget(1);
        return;
    }

    void MoveToTarget(int targetRank)
    {
        // Lists of seven rows or fewer are not scrolled.
        if (m_RankingObjList.Count <= 7) return;
        // Rows are searched by rank number rather than list position, because they were created in
        // stride order.
        RankingObj yourRankObj = m_RankingObjList.Find(x => x.m_RankingData.iRankingInt == targetRank);
        if (yourRankObj == null) return;
        if (yourRankObj.m_Center.y == m_RankingReset.panel.clipRange.y) return;
        // The panel moves by the opposite of the row's y and the clip centre moves to that y. For
        // example, a row centre of -1050 puts the panel at y 970 and the clip centre at -1050.
        m_RankingReset.gameObject.transform.localPosition =
            new Vector3(m_RankingReset.gameObject.transform.localPosition.x,
                        -yourRankObj.m_Center.y - 80,
                        m_RankingReset.gameObject.transform.localPosition.z);
        m_RankingReset.panel.clipRange =
            new Vector4(m_RankingReset.panel.clipRange.x,
                        yourRankObj.m_Center.y,
                        m_RankingReset.panel.clipRange.z,
                        m_RankingReset.panel.clipRange.w);
        // Re-checks which rows are enabled and visible for the new clip range.
        UpdateWidges();
    }
}
