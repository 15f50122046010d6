/*
 * Drives the screen for a timed ranking event: a main view with an action-point timer, the
 * player's rank and damage totals, and a clear view where the final rank reward is claimed. One
 * sliding panel shows one of three contents at a time: the rules, a ranking board or a bonus
 * reward list. Init must run first because it loads the reward tables, the hit-wall record and the
 * schedule that the other handlers read. SetRankingDatas fills the ranking board and starts a
 * chain of tween callbacks that ends in ChampionTalkTweenCallBack. Long lists are built once and
 * then shown row by row: LateUpdate enables only the rows inside the clip area. The party's hero
 * ids are stored in PlayerPrefs by SetAddEditObj and read back by GetHeroID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using UnityEngine;

public class HitWallWnd : GeneralWnd<HitWallWnd>
{
    //-----------------------------main-----------------------
    public GameObject m_MainEditWnd;
    //AP time
    public GameObject m_GetAPBtn;
    public UILabel m_APTimeLabel;
    public UILabel m_EndTimeLabel;
    public UILabel m_RankLabel;
    public UILabel m_HighestHarmLabel;
    public UILabel m_TotalHarmLabel;

    //-----------------------------clear rank--------------------
    public GameObject m_ClearMainWnd;
    public GameObject m_ForJPClear;
    public UILabel m_ClearRankLabel;
    public UILabel m_ClearPointLabel;
    public UILabel m_ClearTotalHarmLabel;
    public UISprite m_ClearGetRewardSprite;
    //for all wnd
    public GameObject m_BtnPipes;
    public GameObject m_RuleBtn;
    public GameObject m_RankingBtn;
    public GameObject m_BonusBtn;
    public GameObject m_SkillAssignBtn;
    public GameObject m_ToHitWallBtn;
    //===========================ShowAll====================
    public GameObject m_ShowAllTypeWnd;
    public TweenPosition m_ShowAllTypeTween;

    //rule wnd type
    public GameObject m_RuleTypeWnd;
    public GameObject m_RuleObj;
    public GameObject m_RuleBG;
    public UILabel m_RuleLabel;

    //ranking board wnd type
    public GameObject m_RankingBoardTypeWnd;
    /// <summary>
    /// True while the ranking board is open. ShowAllTypeCallBack reads it to choose between playing
    /// the champion tweens and rewinding them.
    /// </summary>
    private bool m_IsRankingBoardOpen = false;
    /// <summary>
    /// False from SetTopThreeData until ChampionTalkTweenCallBack. While it is false, OnShowAllBtn
    /// does nothing, so the full list cannot replace the top-three view halfway through its
    /// animation.
    /// </summary>
    private bool m_IsRankingBoardOpenFinish = true;

    //top three wnd in ranking board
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

    public TopThreeObj[] m_TopThreeObjs;

    private _HERODATA_ m_ChampionHeroData = null;
    private _HEROGROUPDATA_ m_ChampionHeroGroupData = null;

    //all ranking wnd in ranking board
    public GameObject m_ShowAllBtn;
    public GameObject m_AllRankingWnd;
    public GameObject m_RankingArea;
    public UIDraggablePanel m_RankingReset;
    public GameObject m_GoToRankBtn;
    public GameObject m_GoToTopBtn;
    public UILabel m_OnMyRankLabel;
    /// <summary>
    /// Holds the list passed to SetRankingDatas, whose first three entries feed the champion and
    /// top-three widgets.
    /// </summary>
    private List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    /// <summary>
    /// One row object per ranking entry, added in column-major order (see UpdateRankingObjList), so
    /// list order is not rank order.
    /// </summary>
    private List<RankingObj> m_RankingObjList = new List<RankingObj>();
    /// <summary>
    /// Player rank from the latest ranking response. Zero or below means unranked and hides the
    /// jump-to-rank button.
    /// </summary>
    private int tempRank=0;
    //bonus wnd type
    private bool m_HitWallBonusWndType = true;//false is change bonus wnd, true is ranking bonus wnd
    public UIDraggablePanel m_ItemBoardReset;
    public GameObject m_ChangeBonusTypeWnd;
    public UIGrid m_HitWallItemGrid;
    public GameObject m_OpenChangeBonusWnd;
    public UISprite m_OpenChangeBonusSprite;
    public GameObject m_OpenRecordBonusWnd;
    public UISprite m_OpenRecordBonusSprite;
    public UILabel m_BonusTipLabel;

    private List<HitWallBonusItemBoard> m_ItemBoardObjList = new List<HitWallBonusItemBoard>();
    /// <summary>
    /// Rank given to Init. It is only overwritten when nonzero, and it is read by the clear-reward
    /// lookup and the record-bonus tip.
    /// </summary>
    private int myRank = 0;
    public UISprite[] m_APSprite = new UISprite[4];
    public UISprite m_BtnBG;
    public GameObject m_BannerObj;
    public Texture2D m_BannerTW;
    public Texture2D m_BannerJP;
    public Texture2D m_BannerCH;
    public Texture2D m_BannerTI;
    private byte m_cPosNum;

    /// <summary>
    /// Filled by SetAddEditObj in the same swapped slot order that it writes to PlayerPrefs.
    /// </summary>
    private DB_HERO_DATA[] m_BattleHeroDBData = new DB_HERO_DATA[4];//assign wnd hero
    public DB_HITWALL_SCHEDULE m_HitWallSchedule = null;
    public DB_HITWALL_DATA m_DBHitWallData = null;

    public UITexture m_TexTitle;
    private string m_PicURL = string.Empty;

    /// <summary>
    /// Both reward tables stay null until Init calls SetGiftData, and OnRuleBtn checks for that.
    /// </summary>
    private List<_SPECIALITEMDATA_> m_PersonalRankDataList = null; 
    private List<_SPECIALITEMDATA_> m_AccmulatePointDataList = null;

    /// <summary>
    /// Wires the buttons and picks the title banner by country. Init may later replace the banner
    /// with a downloaded picture.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_RuleBtn).onClick += OnRuleBtn;//規則
        UIEventListener.Get(m_RankingBtn).onClick += OnRankingBtn;//排行榜

        UIEventListener.Get(m_ShowAllBtn).onClick += OnShowAllBtn;
        UIEventListener.Get(m_BonusBtn).onClick += OnBonusBtn;

        UIEventListener.Get(m_GetAPBtn).onClick += OnGetAPBtn;
        UIEventListener.Get(m_OpenChangeBonusWnd).onClick += OnOpenChangeBonusWnd;
        UIEventListener.Get(m_OpenRecordBonusWnd).onClick += OnOpenRecordBonusWnd;
        UIEventListener.Get(m_ClearGetRewardSprite.gameObject).onClick += OnGetRankRecord;

        UIEventListener.Get(m_SkillAssignBtn).onClick += OnSkillAssignBtn;
        UIEventListener.Get(m_ToHitWallBtn).onClick += OnToHitWallBtn;

        // Assigned with = rather than +=, so these two replace any earlier click handlers on the
        // jump buttons instead of adding to them.
        UIEventListener.Get(m_GoToRankBtn).onClick = GotoYourRankObj;
        UIEventListener.Get(m_GoToTopBtn).onClick = GotoTopRankObj;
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
    }


    /// <summary>
    /// Refreshes the four energy icons and the countdown each frame from the server clock. Times
    /// are DateTime ticks of 100 ns, so 120*600*1000000 ticks equals two hours, the length of one
    /// energy step.
    /// </summary>
    void Update()
    {
        // Once the refill time has passed, all four icons are full and the countdown reads zero.
        if (GData.PlayerParams.GetServerTimeTicks() >= GData.PlayerParams.m_HitWallData.lApTime)
        {
            m_APTimeLabel.text = "00:00:00";
            foreach (UISprite APSprite in m_APSprite)
            {
                if (APSprite.spriteName != "Energy_on")
                {
                    APSprite.spriteName = "Energy_on";
                } 
            }
        }
        else
        {
            long timeDis = GData.PlayerParams.m_HitWallData.lApTime - GData.PlayerParams.GetServerTimeTicks();
            // Counts the lit icons, assuming three are lit when fewer than two hours remain.
            // Example: 3 hours left is 108e9 ticks; 108e9 / 72e9 = 1 with integer division, so
            // temptime = 2 and icons 0 and 1 light up.
            long temptime = 3 - timeDis / (120L * 600L * 1000000);

            for (int i = 0; i < 4; i++)
            {
                // Lit icons are drawn at 28 and unlit ones at 24. Each sprite is touched only when
                // its state changes.
                if (temptime > i)
                {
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

            // Removes the whole two-hour steps still pending, so the label shows only the time to
            // the next icon. In the example above, 108e9 - 1*72e9 = 36e9 ticks, which shows as
            // 01:00:00.
            timeDis = timeDis - (3 - temptime) * 60L * 600L * 1000000 * 2L;
            m_APTimeLabel.text = new DateTime(timeDis).ToString("HH:mm:ss");
        }
    }

    /// <summary>
    /// Shows the rule content in the shared panel. Before Init has loaded the reward tables, the
    /// panel becomes active but is not filled, animated or registered with the back key.
    /// </summary>
    private void OnRuleBtn(GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(false);
        
        float fTempPosY = 280;
        if (m_PersonalRankDataList == null) return;
        m_RuleObj.transform.localPosition = new Vector3(0, fTempPosY, 0);
        m_RuleLabel.text = _STRINGDATA_.GetString(10148);
        // Sizes the background to the wrapped label plus 50 units of padding. For example, a label
        // 10 units high at scale 24 gives a height of 290.
        m_RuleBG.transform.localScale = new Vector3(606, 50 + m_RuleLabel.relativeSize.y * m_RuleLabel.transform.localScale.y, 1);

        m_ShowAllTypeTween.Play(true);

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HIT_WALL_RULE);
    }

    private void OnRankingBtn(GameObject obj)
    {
        NetworkTask.PostPacket(new C2M_GetRanking { eType = 8 });
    }

    /// <summary>
    /// Swaps the top-three view for the full list. It is ignored while the opening animation runs
    /// or when there is no data.
    /// </summary>
    private void OnShowAllBtn(GameObject obj)
    {
        if (m_IsRankingBoardOpenFinish == false) return;
        if (m_RankingDatas.Count <= 0) return;

        m_OnMyRankLabel.text = tempRank > 0 ? string.Format(_STRINGDATA_.GetString(9017), tempRank) : _STRINGDATA_.GetString(8107);
        // The jump button appears only for ranks 1 to 100.
        m_GoToRankBtn.SetActive((tempRank > 0 && tempRank <= 100));

        m_TopThreeWnd.SetActive(false);
        m_AllRankingWnd.SetActive(true);

        UpdateRankingObjList();

        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HIT_WALL_RANKING_ALL);
    }

    /// <summary>
    /// Rebuilds every ranking row and then enables only the rows currently visible.
    /// </summary>
    private void UpdateRankingObjList()
    {
        // Returns the clip area and the panel to their starting offset. Any SpringPanel is removed
        // so a leftover spring motion cannot pull the panel away from the reset position.
        m_RankingReset.panel.clipRange = new Vector4(0, 0, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        m_RankingReset.gameObject.transform.localPosition = new Vector3(0, -70, 0);
        SpringPanel springPanel = m_RankingReset.gameObject.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            Destroy(springPanel);
        }

        if (m_RankingObjList.Count != 0)
        {
            foreach (RankingObj obj in m_RankingObjList)
            {
                DestroyObject(obj.gameObject);
            }
            m_RankingObjList.Clear();
        }

        // Rows are built as eight chains. Chain i holds indices i, i+8, i+16 and so on. Its first
        // row is created and each later row is cloned from the one before. With 20 entries, chain
        // 4 builds rows 4 and 12 and stops at 20.
        int numPerLine = 8;
        for (int i = 0; i < numPerLine; i++)
        {
            RankingObj newObj = null;
            for (int j = 0; true; j++)
            {
                int iIndex = j * numPerLine + i;
                if (iIndex >= m_RankingDatas.Count) break;
                // Each row sits 105 units below the previous one, with row n at y = -105 * n.
                Vector3 vCenter = new Vector3(0, -105 * iIndex, 0);
                if (newObj == null)
                {
                    RankingObj obj = RankingObj.Create(m_RankingArea.transform, vCenter, m_RankingDatas[iIndex]);
                    m_RankingObjList.Add(obj);
                    newObj = obj;
                }
                else
                {
                    newObj = RankingObj.Clone(newObj, vCenter, m_RankingDatas[iIndex]);
                    m_RankingObjList.Add(newObj);
                }

                // Every row starts disabled, so UpdateWidges sees it switch on and calls SetData
                // only for rows that come into view.
                newObj.enabled = false;
            }
        }

        UpdateWidges();
    }

    /// <summary>
    /// Runs after the frame's other updates, so visibility is recomputed from this frame's scroll
    /// position. It only runs while the matching list is shown and its panel reports that
    /// visibility checks are needed.
    /// </summary>
    private void LateUpdate()
    {
        if (m_AllRankingWnd.activeSelf && m_RankingReset.panel.CheckVisibility) UpdateWidges();
        if (m_ChangeBonusTypeWnd.activeSelf && m_ItemBoardReset.panel.CheckVisibility) UpdateItemWidges();
    }

    /// <summary>
    /// Turns the clip rectangle into the row container's coordinates, widened by 52.5 units (half a
    /// row) at the top and bottom, so partly visible rows also stay enabled.
    /// </summary>
    private void UpdateWidges()
    {
        float fLeft = m_RankingReset.panel.clipRange.x - m_RankingReset.panel.clipRange.z / 2;
        float fRight = m_RankingReset.panel.clipRange.x + m_RankingReset.panel.clipRange.z / 2;
        float fBottom = m_RankingReset.panel.clipRange.y - m_RankingReset.panel.clipRange.w / 2 - m_RankingArea.transform.localPosition.y - 52.5f;
        float fTop = m_RankingReset.panel.clipRange.y + m_RankingReset.panel.clipRange.w / 2 - m_RankingArea.transform.localPosition.y + 52.5f;

        foreach (RankingObj obj in m_RankingObjList)
        {
            bool bWasEnabled = obj.enabled;
            obj.enabled = obj.m_Center.x >= fLeft && obj.m_Center.x <= fRight && obj.m_Center.y >= fBottom && obj.m_Center.y <= fTop;
            // Row data is filled only when a row goes from disabled to enabled, which keeps
            // off-screen rows empty.
            if (!bWasEnabled && obj.enabled) obj.SetData();
            if (obj.enabled) obj.transform.localPosition = obj.m_Center;
        }
        m_RankingReset.panel.Refresh();
    }

    /// <summary>
    /// Opens the bonus content. It asks for the accumulated-damage list, which only rebuilds when
    /// the record list was the last one shown.
    /// </summary>
    private void OnBonusBtn(GameObject obj)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        m_ChangeBonusTypeWnd.SetActive(true);
        OnOpenChangeBonusWnd(null);

        m_ShowAllTypeTween.Play(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL,BackKeys.BackBtnType.HIT_WALL_CHANGE_BONUS);
    }
    
    /// <summary>
    /// Rebuilds the reward boards for the list the mode flag selects. It starts from the latest
    /// hit-wall record so the claim states are current.
    /// </summary>
    private void OnOpenHitWallBonusWnd()
    {
        m_DBHitWallData = GData.PlayerParams.m_HitWallData;

        m_ItemBoardReset.panel.clipRange = new Vector4(0, -196, m_ItemBoardReset.panel.clipRange.z, m_ItemBoardReset.panel.clipRange.w);
        m_ItemBoardReset.gameObject.transform.localPosition = new Vector3(0, 81, -10);
        SpringPanel springPanel = m_ItemBoardReset.gameObject.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            Destroy(springPanel);
        }

        if (m_ItemBoardObjList != null)
        {
            foreach (HitWallBonusItemBoard obj in m_ItemBoardObjList)
            {
                DestroyObject(obj.gameObject);
            }
            m_ItemBoardObjList.Clear();
        }
        // In record mode the rank-reward list is shown with its rank point. Otherwise the
        // accumulated-damage list is shown without it.
        List<_SPECIALITEMDATA_> rankingList = new List<_SPECIALITEMDATA_>();
        bool bIsShowRankPoint = true;
        if (m_HitWallBonusWndType)
        {
            rankingList = m_PersonalRankDataList;
        }
        else
        {
            rankingList = m_AccmulatePointDataList;
            bIsShowRankPoint = false;
        }

        // Boards are laid out in five chains, the same way the ranking rows are laid out in eight,
        // spaced 180 units apart.
        int numPerLine = 5;

        for (int i = 0; i < numPerLine; i++)
        {
            HitWallBonusItemBoard newObj = null;
            for (int j = 0; true; j++)
            {
                int iIndex = j * numPerLine + i;
                if (iIndex >= rankingList.Count) break;
                Vector3 vCenter = new Vector3(0, -180 * iIndex, 0);
                // Bit iIndex of the claim mask belongs to this entry. For example, index 3 gives
                // flag 8.
                ulong flag = Convert.ToUInt64(Math.Pow(2, iIndex));//求出第i个bit

                // The entry's pName is parsed as a damage threshold. If total damage is at least
                // that threshold, the entry is reached, and its bit in uGetRewardflag then tells
                // whether it was already claimed. Example: threshold 5000, total 6000 and mask
                // 0b1000 at index 3 give state 2.
                byte getType = 0;//0-notReach 1-reach but no get 2-reach and get
                if (Convert.ToInt64(rankingList[iIndex].pName) <= m_DBHitWallData.iTotalHarm)
                {
                    if ((m_DBHitWallData.uGetRewardflag & flag) == 0)
                    {
                        getType = 1;
                    }
                    else
                    {
                        getType = 2;
                    }
                }
                if (newObj == null)
                {
                    HitWallBonusItemBoard obj = HitWallBonusItemBoard.Create(m_HitWallItemGrid.transform, vCenter, rankingList[iIndex], bIsShowRankPoint, getType);
                    m_ItemBoardObjList.Add(obj);
                    newObj = obj;
                }
                else
                {
                    newObj = HitWallBonusItemBoard.Clone(newObj, vCenter, rankingList[iIndex], bIsShowRankPoint, getType);
                    m_ItemBoardObjList.Add(newObj);
                }
                
                newObj.enabled = false;
            }
        }

        UpdateItemWidges();
    }

    /// <summary>
    /// Same visibility pass as UpdateWidges, using the board grid, a margin of 81 units and an
    /// early return when there are no boards.
    /// </summary>
    private void UpdateItemWidges()
    {
        if (m_ItemBoardObjList.Count <= 0) return;

        float fLeft = m_ItemBoardReset.panel.clipRange.x - m_ItemBoardReset.panel.clipRange.z / 2;
        float fRight = m_ItemBoardReset.panel.clipRange.x + m_ItemBoardReset.panel.clipRange.z / 2;
        float fBottom = m_ItemBoardReset.panel.clipRange.y - m_ItemBoardReset.panel.clipRange.w / 2 - m_HitWallItemGrid.transform.localPosition.y - 81f;
        float fTop = m_ItemBoardReset.panel.clipRange.y + m_ItemBoardReset.panel.clipRange.w / 2 - m_HitWallItemGrid.transform.localPosition.y + 81f;
        foreach (HitWallBonusItemBoard obj in m_ItemBoardObjList)
        {
            bool bWasEnabled = obj.enabled;
            obj.enabled = obj.m_Center.x >= fLeft && obj.m_Center.x <= fRight && obj.m_Center.y >= fBottom && obj.m_Center.y <= fTop;
            if (!bWasEnabled && obj.enabled) obj.SetData();
            if (obj.enabled)
            {
                obj.transform.localPosition = obj.m_Center;
                // In accumulated-damage mode the claim state of every visible board is recomputed
                // each frame. Here the bit comes from the item id minus 96000001, so id 96000004
                // uses bit 3 (flag 8).
                if (m_HitWallBonusWndType==false)
                {
                    ulong flag = Convert.ToUInt64(Math.Pow(2, obj.m_SpecialItemData.id - 96000001));
                    byte getType = 0;//0-notReach 1-reach but no get 2-reach and get
                    if (Convert.ToInt64(obj.m_SpecialItemData.pName) <= m_DBHitWallData.iTotalHarm)
                    {
                        if ((m_DBHitWallData.uGetRewardflag & flag) == 0)
                        {
                            getType = 1;
                        }
                        else
                        {
                            getType = 2;
                        }
                    }
                    obj.ReSetType(getType);
                }
            } 
        }
        m_ItemBoardReset.panel.Refresh();
    }

    /// <summary>
    /// Asks for confirmation before buying energy. The prompt names the owned item 402 when at
    /// least one is held, and otherwise shows the shop price of product 9602.
    /// </summary>
    public void OnGetAPBtn(GameObject obj)
    {
        string getItemName = string.Empty;
        _ITEMDATA_ temp = _GAMEDATA_<uint, _ITEMDATA_>.GetData(402);
        uint iBuyPrice = GData.PlayerParams.GetSpecialProduct(9602).uShopProductPrice;
        DB_ITEM_DATA itemData = GData.PlayerParams.FindItem(402);
        if (itemData != null && itemData.uNum > 0)
        {            
            getItemName = temp.pName + "*1";
        }
        else
        {
            getItemName = _STRINGDATA_.GetString(102) + iBuyPrice;
        }
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500),string.Format(_STRINGDATA_.GetString(9018),getItemName),BuyAP);
    }

    /// <summary>
    /// Same as the click handler above but callable without a sender. It shows prompt string 9013
    /// instead of 9018.
    /// </summary>
    public void OnGetAPBtn()
    {
        string getItemName = string.Empty;
        _ITEMDATA_ temp = _GAMEDATA_<uint, _ITEMDATA_>.GetData(402);
        uint iBuyPrice = GData.PlayerParams.GetSpecialProduct(9602).uShopProductPrice;
        DB_ITEM_DATA itemData = GData.PlayerParams.FindItem(402);
        if (itemData != null && itemData.uNum > 0)
        {            
            getItemName = temp.pName + "*1";
        }
        else
        {
            getItemName = _STRINGDATA_.GetString(102) + iBuyPrice;
        }
        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500),string.Format(_STRINGDATA_.GetString(9013),getItemName),BuyAP);
    }
    /// <summary>
    /// Checks again when the player confirms. The purchase request is sent only if item 402 is held
    /// or the player has enough points for the price, and otherwise an alert is shown.
    /// </summary>
    private void BuyAP()
    {
        uint iBuyPrice = GData.PlayerParams.GetSpecialProduct(9602).uShopProductPrice;
        DB_ITEM_DATA itemData = GData.PlayerParams.FindItem(402);
        if ((itemData != null && itemData.uNum > 0) || GData.PlayerParams.GetPoints() >= iBuyPrice)
        {
            NetworkTask.PostPacket(new C2M_BuyHitWallAP());
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(1216));
        }
    }

    /// <summary>
    /// Switches to the accumulated-damage list. It returns early when that list is already shown,
    /// so repeated clicks do not rebuild the boards.
    /// </summary>
    private void OnOpenChangeBonusWnd(GameObject obj)
    {
        if (m_HitWallBonusWndType == false) return;
        m_BonusTipLabel.text = _STRINGDATA_.GetString(10150) + GData.PlayerParams.m_HitWallData.iTotalHarm.ToString();
        m_OpenRecordBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19", true);
        m_OpenChangeBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
        m_HitWallBonusWndType = false;
        OnOpenHitWallBonusWnd();
    }

    /// <summary>
    /// Switches to the rank-reward list and shows myRank in the tip. Like the handler above, it
    /// does nothing when this list is already showing.
    /// </summary>
    private void OnOpenRecordBonusWnd(GameObject obj)
    {
        if (m_HitWallBonusWndType == true) return;
        m_BonusTipLabel.text = _STRINGDATA_.GetString(10154) + myRank.ToString();
        m_OpenRecordBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_on", "ui19", true);
        m_OpenChangeBonusSprite.LoadAndSetIconExbyAtlas("Bonus_btn_off", "ui19", true);
        m_HitWallBonusWndType = true;
        OnOpenHitWallBonusWnd();
    }

    //clear wnd get reward
    private void OnGetRankRecord(GameObject obj)
    {
        // A grey sprite color acts as the disabled state for the claim button. Init and
        // ReSetClearRankRewardWnd set it.
        if (m_ClearGetRewardSprite.color == Color.grey) return;
        NetworkTask.PostPacket(new C2M_GetHitWallRankReward());
    }

    private void OnSkillAssignBtn(GameObject obj)
    {
        MainScreen.self.OpenSkillAssignWnd(m_DBHitWallData, m_HitWallSchedule);
    }

    /// <summary>
    /// Reads the stored hero ids in the order 0, 2, 1, 3, which undoes the swap that SetAddEditObj
    /// applies on save. Slots with no matching hero get an empty DB_HERO_DATA.
    /// </summary>
    private void OnToHitWallBtn(GameObject obj)
    {
        DB_HERO_DATA[] battleHeroList = new DB_HERO_DATA[4];
        battleHeroList[0] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(0)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(0));
        battleHeroList[1] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(2)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(2));
        battleHeroList[2] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(1)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(1));
        battleHeroList[3] = GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(3)) == null ? new DB_HERO_DATA() : GData.PlayerParams.GetHeroDataBylUniqID(GetHeroID(3));
        AlertPartyWnd.Create(transform, new Vector3(0, 0, -500), battleHeroList, AlertPartyWnd.EDIT_PARTY_TYPE.HIT_WALL);
    }

    //--------------(tw jp)top three callback--------
    private void SetTopThreeData(string sChampionTalk, int iMyRank)
    {
        tempRank = iMyRank;
        m_MyRankLabel.text =  iMyRank> 0 ? string.Format(_STRINGDATA_.GetString(10155), iMyRank) : "[ff0000]" + _STRINGDATA_.GetString(8107);
        if (1 <= m_RankingDatas.Count)
        {
            m_ChampionTalkLabel.text = sChampionTalk;
            m_ChampionHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[0].uMainHeroID);
            m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
            m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(m_RankingDatas[0].uMainHeroID, false), null, null, true, false);

            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            // The champion picture is placed at a base point plus the hero group's center offset.
            // The tween then slides it in from x = -1400 to that x, keeping y and z.
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);
            float temp = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(temp, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);


            m_ChampionName.text = m_RankingDatas[0].sNameString;
            m_ChampionPoint.text = m_RankingDatas[0].sConditionValueString;
        }
        else
        {
            m_ChampionTalkLabel.text = _STRINGDATA_.GetString(10157);
            // With no ranking data, string 10156 is parsed as a hero id for the placeholder
            // champion. When it equals "31013", a fixed picture path, group 31013 and name string
            // 7400 are used instead.
            if (_STRINGDATA_.GetString(10156) != "31013")
            {

                m_ChampionHeroData = _GAMEDATA_<uint, _HERODATA_>.GetData(Convert.ToUInt32(_STRINGDATA_.GetString(10156)));
                m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(m_ChampionHeroData.uPicid);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(Convert.ToUInt32(_STRINGDATA_.GetString(10156)), false), null, null, true, false);
                m_ChampionName.text = m_ChampionHeroData.pName;
            }
            else
            {
                m_ChampionHeroGroupData = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(31013);
                m_ChampionHeroPic.LoadAndSetIconExbyCharaPic("ResDATA/MERC/31013/", null, null, true, false); ;
                m_ChampionName.text = _STRINGDATA_.GetString(7400); 
            }
            m_ChampionHeroPic.pivot = UIWidget.Pivot.TopLeft;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(m_ChampionHeroGroupData.nCenterX, m_ChampionHeroGroupData.nCenterY, 0);

            float temp = m_ChampionHeroPic.transform.localPosition.x;
            m_ChampionHeroPic.transform.localPosition = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.from = new Vector3(-1400, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionHeroTween.to = new Vector3(temp, m_ChampionHeroPic.transform.localPosition.y, m_ChampionHeroPic.transform.localPosition.z);
            m_ChampionPoint.text = "???";
        }


        // Top-three slot 0 shows rank entry 1 and slot 1 shows entry 2. A slot is hidden when the
        // list is too short.
        if (2 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[0].SetData(m_RankingDatas[1].uMainHeroID, m_RankingDatas[1].sNameString, m_RankingDatas[1].sLevelString, m_RankingDatas[1].sConditionString, m_RankingDatas[1].sConditionValueString);
            m_TopThreeObjs[0].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[0].gameObject.SetActive(false);
        }

        if (3 <= m_RankingDatas.Count)
        {
            m_TopThreeObjs[1].SetData(m_RankingDatas[2].uMainHeroID, m_RankingDatas[2].sNameString, m_RankingDatas[2].sLevelString, m_RankingDatas[2].sConditionString, m_RankingDatas[2].sConditionValueString);
            m_TopThreeObjs[1].gameObject.SetActive(true);
        }
        else
        {
            m_TopThreeObjs[1].gameObject.SetActive(false);
        }

        // Marks the board as opening and blocks OnShowAllBtn until the tween chain reaches
        // ChampionTalkTweenCallBack.
        m_IsRankingBoardOpen = true;
        m_IsRankingBoardOpenFinish = false;
        m_ShowAllTypeTween.Play(true);
    }

    private void ShowNewHandWnd()
    {
        if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.HIT_WALL_MIDDLE) == false)
        {
            NewHandWnd.ShowNewHand(53);
        }
    }

    /// <summary>
    /// Loads the reward tables first, because the clear branch below walks m_PersonalRankDataList.
    /// Type 0 shows the main view and type 3 the clear view. Any other type returns before the
    /// title and sound are changed.
    /// </summary>
    public void Init(byte type, RANKING_DATA cChampionData, string sChampionTalk, long lEndTime, int iMyRank, int iBannerPic, int iReward)
    {
        SetGiftData();

        m_DBHitWallData = GData.PlayerParams.m_HitWallData;
        m_HitWallSchedule = GData.PlayerParams.m_HitWallSchedule;
        // Starts the banner download. GetPic replaces the country banner only if the download
        // succeeds.
        m_PicURL = GData.wwwResLoader.URL + "AnnouncePic/" + iBannerPic + ".png";
        StartCoroutine("GetPic");

        if (type == 0)
        {
            ShowWnd(0);

            DateTime endDate = new DateTime(lEndTime);
            DateTime nowDate = new DateTime(GData.PlayerParams.GetServerTimeTicks());
            TimeSpan ts = endDate - nowDate;

            // When under an hour remains, only the minutes are shown. Otherwise the days and hours
            // are shown and the minutes are left out.
            if (ts.Days == 0 && ts.Hours == 0)
            {
                m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(10159),ts.Minutes);
            }
            else
            {
                m_EndTimeLabel.text = string.Format(_STRINGDATA_.GetString(10158), ts.Days, ts.Hours);
            }

            if (iMyRank != 0)
            {
                m_RankLabel.text = string.Format(_STRINGDATA_.GetString(10160), iMyRank);
                myRank = iMyRank;
            }
            else
            {
                m_RankLabel.text = _STRINGDATA_.GetString(8107);
            }

            m_HighestHarmLabel.text = GData.PlayerParams.m_HitWallData.iHighestHarm.ToString();
            m_TotalHarmLabel.text = GData.PlayerParams.m_HitWallData.iTotalHarm.ToString();

            CountObj.ShowCountObj(CountObj.CountType.MAPPOINT_HITWALL_MENU,m_DBHitWallData.iSkillPoint>0?-2:0);

            // A nonzero reward shows an alert with the reward and the skill points. Its close
            // callback may then show the new-player guide.
            if (iReward != 0)
            {
                AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500),string.Format(_STRINGDATA_.GetString(10174),iReward)+"\n"
                                                                                            +string.Format(_STRINGDATA_.GetString(10175),m_DBHitWallData.iSkillPoint),ShowNewHandWnd);
            }
        }
        else if (type == 3)
        {
            ShowWnd(1);
            m_ForJPClear.SetActive(true);
            if (iMyRank != 0)
            {
                m_ClearRankLabel.text = string.Format(_STRINGDATA_.GetString(10160), iMyRank);
                myRank = iMyRank;
            }
            else
            {
                m_ClearRankLabel.text = _STRINGDATA_.GetString(8107);
            }

            m_ClearPointLabel.text = GData.PlayerParams.m_HitWallData.iHighestHarm.ToString();
            m_ClearTotalHarmLabel.text = GData.PlayerParams.m_HitWallData.iTotalHarm.ToString();

            if (m_DBHitWallData.iGetRankflag == 0)
            {
                m_ClearGetRewardSprite.color = Color.grey;
            }
            else
            {
                uint uRankReward = 0;
                // Takes the first rank-reward entry whose pName, parsed as a rank limit, is at
                // least myRank. Example: limits "1", "3" and "10" with myRank 5 choose the "10"
                // entry. If none matches, the claim button is greyed.
                foreach (var pRankE in m_PersonalRankDataList)
                {
                    if (Convert.ToInt32(pRankE.pName) >= myRank)
                    {
                        uRankReward = pRankE.id;
                        break;
                    }
                }

                if (uRankReward == 0)
                {
                    m_ClearGetRewardSprite.color = Color.grey;
                }
            }
        }
        else
        {
            return;
        }
        MainScreen.self.ChangeTitleAndBg("mainscreen_bg", "ui01");
        GData.soundManager.PlayCharaTake();
    }

    private void SetGiftData()
    {
        m_PersonalRankDataList = CalculationsData.GetHitWallRankingReward(96001001);
        m_AccmulatePointDataList = CalculationsData.GetHitWallAccumulateReward(96000001);
    }
    public byte GetPosNum()
    {
        return m_cPosNum;
    }

    /// <summary>
    /// Type 0 shows the editable main view with the party buttons. Type 1 shows the clear view and
    /// hides the party buttons and their background. Any other value changes nothing.
    /// </summary>
    public void ShowWnd(byte type)
    {
        switch (type)
        {
            case 0:
                m_MainEditWnd.SetActive(true);
                m_BannerObj.SetActive(true);
                m_BtnPipes.SetActive(true);
                m_ShowAllTypeWnd.SetActive(false);
                m_ClearMainWnd.SetActive(false);
                m_SkillAssignBtn.SetActive(true);
                m_ToHitWallBtn.SetActive(true);
                m_BtnBG.gameObject.SetActive(true);

                break;
            case 1:
                m_MainEditWnd.SetActive(false);
                m_BtnPipes.SetActive(true);
                m_ShowAllTypeWnd.SetActive(false);
                m_ClearMainWnd.SetActive(true);
                m_SkillAssignBtn.SetActive(false);
                m_ToHitWallBtn.SetActive(false);
                m_BtnBG.gameObject.SetActive(false);
                m_BannerObj.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows the ranking content and stores the list. Each entry's level string gets a prefix from
    /// string 172 and its condition label is replaced, so the same list objects are changed in
    /// place.
    /// </summary>
    public void SetRankingDatas(List<RANKING_DATA> lRankingDatas, string sChampionTalk, int iMyRank)
    {
        m_ShowAllTypeWnd.SetActive(true);
        m_RuleTypeWnd.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(true);
        m_ChangeBonusTypeWnd.SetActive(false);

        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
        m_ShowAllBtn.SetActive(lRankingDatas.Count != 0);

        if (GData.CheckCountry_JP())
        {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion_JP", "uiWordForJP", true);
        }
        else
        {
            m_ChampionLabelPic.LoadAndSetIconExbyAtlas("Champion", "ui19", true);
        }

        foreach (RANKING_DATA data in lRankingDatas)
        {
            data.sLevelString = _STRINGDATA_.GetString(172) + data.sLevelString;
            data.sConditionString = _STRINGDATA_.GetString(10149);
        }
        m_RankingDatas = lRankingDatas;
        SetTopThreeData(sChampionTalk, iMyRank);
        // The back-key entry is added only if the ranking board is not already the current child,
        // so repeated ranking responses do not stack entries.
        if(BackKeys.self.GetChildType()!=BackKeys.BackBtnType.HIT_WALL_RANKING)
        {
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HIT_WALL_RANKING);
        }
    }
    //-tween end call----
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
        // The panel is turned off once it rests below y = 0, which is the closed position in this
        // check.
        if (m_ShowAllTypeWnd.transform.localPosition.y < 0)
        {
            m_ShowAllTypeWnd.SetActive(false);
        }
    }

    /// <summary>
    /// Next step of the chain: it plays the champion word tweens (position, alpha and scale).
    /// </summary>
    public void ChampionPaperCallBack()
    {
        m_ChampionWordTweenP.Play(true);
        m_ChampionWordTweenA.Play(true);
        m_ChampionWordTweenS.Play(true);
    }

    /// <summary>
    /// Plays the champion talk tweens.
    /// </summary>
    public void ChampionWordTweenCallBack()
    {
        m_ChampionTalkLTween.Play(true);
        m_ChampionTalkSTween.Play(true);
    }

    /// <summary>
    /// Last step of the chain: it lets OnShowAllBtn open the full list.
    /// </summary>
    public void ChampionTalkTweenCallBack()
    {
        m_IsRankingBoardOpenFinish = true;
    }

    /// <summary>
    /// Clearing the open flag first makes ShowAllTypeCallBack rewind the champion tweens instead of
    /// replaying them once the panel has slid away.
    /// </summary>
    public void CloseShowAllTypeWnd()
    {
        m_IsRankingBoardOpen = false;
        m_ShowAllTypeTween.Play(false);
    }

    public void CloseAllRankingWnd()
    {
        m_TopThreeWnd.SetActive(true);
        m_AllRankingWnd.SetActive(false);
    }

    /// <summary>
    /// Greys the claim button and lists the names of the reward's items, each followed by ". ".
    /// Item ids with no table entry are skipped.
    /// </summary>
    public void ReSetClearRankRewardWnd(uint item_id)
    {
        m_ClearGetRewardSprite.color = Color.grey;
        string getItemName = string.Empty;
        _SPECIALITEMDATA_ specialData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(item_id);
        if (specialData != null) 
        {
            foreach (int itemID in specialData.nItem)
	        {
		        _ITEMDATA_ itemData = _GAMEDATA_<uint,_ITEMDATA_>.GetData((uint)itemID);
                if (itemData == null) continue;
                getItemName += itemData.pName+". ";
	        }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(10161),getItemName));
    }

    /// <summary>
    /// Refreshes the cached record and recomputes the claim state of the board with this item id,
    /// using the same bit rule as UpdateItemWidges. It then lists the reward's item names.
    /// </summary>
    public void ReSetChangeBonusTypeWnd(uint itemID)
    {
        m_DBHitWallData = GData.PlayerParams.m_HitWallData;
        _SPECIALITEMDATA_ changeData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(itemID);
        if (changeData == null) return;
        foreach (HitWallBonusItemBoard obj in m_ItemBoardObjList)
        {
            if (obj.m_SpecialItemData.id == itemID)
            {
                ulong flag = Convert.ToUInt64(Math.Pow(2, itemID-96000001));
                byte getType = 0;//0-notReach 1-reach but no get 2-reach and get
                if (Convert.ToInt64(changeData.pName) <= m_DBHitWallData.iTotalHarm)
                {
                    if ((m_DBHitWallData.uGetRewardflag & flag) == 0)
                    {
                        getType = 1;
                    }
                    else
                    {
                        getType = 2;
                    }
                }
                obj.bGetType = getType;
                obj.ReSetType(getType);
            }
        }
        string getItemName = string.Empty;
        _SPECIALITEMDATA_ specialData = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(itemID);
        if (specialData != null) 
        {
            foreach (int itemID2 in specialData.nItem)
	        {
		        _ITEMDATA_ itemData = _GAMEDATA_<uint,_ITEMDATA_>.GetData((uint)itemID2);
                if (itemData == null) continue;
                getItemName += itemData.pName+". ";
	        }
        }
        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(10161), getItemName));
    }
    /// <summary>
    /// Downloads the banner from m_PicURL. Init starts this by name. On any error the current
    /// banner is kept.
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

    //-----assign skill---
    public void SetAddEditObj(List<DB_HERO_DATA> heroList)
    {
        DB_HERO_DATA[] battleHeroList = new DB_HERO_DATA[4];
        battleHeroList[0] = heroList[0];
        battleHeroList[1] = heroList[2];
        battleHeroList[2] = heroList[1];
        battleHeroList[3] = heroList[3];
        for (int i = 0; i < 4; i++)
        {
            m_BattleHeroDBData[i] = new DB_HERO_DATA();
            m_BattleHeroDBData[i] = battleHeroList[i];
            PlayerPrefs.SetString(SVR_DEFINE.PPKEYS_HITWALL_HERO + i, battleHeroList[i].lUniqID.ToString());
        }
    }

    /// <summary>
    /// Refreshes only the cached hit-wall record and does not touch the UI.
    /// </summary>
    public void Reset()
    {
        m_DBHitWallData = GData.PlayerParams.m_HitWallData;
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
    /// Scrolls the ranking list so the row with the target rank lines up with the clip center.
    /// Lists of seven rows or fewer are not scrolled, and the method also returns when the rank is
    /// missing or already centered.
    /// </summary>
    private void MoveToTarget(int targetRank)
    {
        if(m_RankingObjList.Count <= 7)
            return;
        RankingObj targetObj = m_RankingObjList.Find((x) =>
            {
                return x.m_RankingData.iRankingInt == targetRank;
            });

        if(targetObj == null)
            return;

        if(targetObj.m_Center.y == m_RankingReset.panel.clipRange.y)
            return;

        // Moves the panel and the clip area in opposite directions, keeping an 80-unit offset
        // between them. Rank 11 at index 10 has center y = -1050, which sets the panel y to 970
        // and the clip y to -1050.
        m_RankingReset.gameObject.transform.localPosition = new Vector3(m_RankingReset.gameObject.transform.localPosition.x, -targetObj.m_Center.y - 80, m_RankingReset.gameObject.transform.localPosition.z);
        m_RankingReset.panel.clipRange = new Vector4(m_RankingReset.panel.clipRange.x, targetObj.m_Center.y, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        UpdateWidges();
    }

    /// <summary>
    /// Returns 0 when no hero was stored for this slot.
    /// </summary>
    public long GetHeroID(int pos)
    {
        return Convert.ToInt64(PlayerPrefs.GetString(SVR_DEFINE.PPKEYS_HITWALL_HERO + pos, "0"));
    }
}
