/*
 * Drives a ranking screen with three boards (player rank, guild investment and PvP), each fetched
 * by posting a C2M_GetRanking packet whose eType selects the board. A reply given to
 * SetRankingDatas is stored in the single shared m_RankingDatas list. Player and PvP replies first
 * show a top-three podium whose button then opens the full list, while guild replies go straight
 * to the list. Full lists are built as row objects on a fixed pitch, and a row is enabled only
 * while it lies inside the clipped scroll area; LateUpdate re-checks this whenever a panel flags
 * CheckVisibility. A forward slide of the front panel can start a chain of champion tweens, a
 * backward slide destroys the window after a short wait, and nowType records the board on screen
 * so that choosing it again sends no request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using TELRELIN.Network;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class RankingBoardWnd : GeneralWnd<RankingBoardWnd> {

    /// <summary>
    /// Starts at NULL, so the first pick of any board passes the "already current" guards in the
    /// ChooseSortBy handlers, and MoveToTarget matches neither of its branches until a board is
    /// chosen.
    /// </summary>
    public C2M_GetRanking.RankingType nowType = C2M_GetRanking.RankingType.NULL;
    public GameObject m_AllRankingWnd;
    public GameObject m_PVPRankingWnd;
    public GameObject m_TypeChangeArea;
    public GameObject m_TypeChangeBtn;
    public GameObject m_SortRankingBtnList;
    public GameObject m_BlackBtn;
    public GameObject m_SortByRank;
    public GameObject m_SortByGuild;
    public GameObject m_SortByPVP;
    public GameObject m_GoToRank_PVP;
    public GameObject m_GoToTop_PVP;
    public GameObject m_GoToRankBtn;
    public GameObject m_GoToTopBtn;
    public UILabel m_TypeChangeLabel;
    public UILabel m_MyPvPRankLabel;
    public UILabel m_MyRankLabel;
		
    public GameObject m_RankingArea;
    public UIDraggablePanel m_RankingReset;
    public GameObject m_RankingPVPArea;
    public UIDraggablePanel m_RankingPVPReset;

    public GameObject m_Front;
    public TweenPosition m_FrontTP;
    /// <summary>
    /// Holds whatever list SetRankingDatas stored last. All three row builders and SetTopThreeWnd
    /// read from it, so it must belong to nowType's board when they run.
    /// </summary>
    private List<RANKING_DATA> m_RankingDatas = new List<RANKING_DATA>();
    /// <summary>
    /// Player rows. Rebuilding either the player list or the guild list destroys the rows in both
    /// this list and m_GuildRankingObjList, so at most one of the two has entries at a time.
    /// </summary>
    private List<RankingObj> m_RankingObjList = new List<RankingObj>();
    private List<GuildRankObj> m_GuildRankingObjList = new List<GuildRankObj>();
    /// <summary>
    /// PvP rows, built under m_RankingPVPArea and scrolled by their own panel.
    /// </summary>
    private List<RankingPVPObj> m_RankingPVPObjList = new List<RankingPVPObj>();
    public GameObject m_RankingBoardTypeWnd;
    public GameObject m_OpenPVPRanking;
    //History Rank;  
    public UILabel m_1stTalkLabel;
    public UISprite m_1stHeroPic;
    public UILabel m_1stName;
    public GameObject m_1stRankArea;
    public UILabel m_1stRank;
    public GameObject m_1stTeamArea;
    public UISprite[] m_1stTeamPic = new UISprite[4];
    public UISprite[] m_1stTeamCase = new UISprite[4];
    public UISprite m_2ndHeroPic;
    public UILabel m_2ndName;
    public UILabel m_2ndRank;
    public GameObject m_2ndTeamArea;
    public UISprite[] m_2ndTeamPic = new UISprite[4];
    public UISprite[] m_2ndTeamCase = new UISprite[4];
    public UISprite m_3rdHeroPic;
    public UILabel m_3rdName;
    public UILabel m_3rdRank;
    public GameObject m_3rdTeamArea;
    public UISprite[]m_3rdTeamPic = new UISprite[4];
    public UISprite[] m_3rdTeamCase = new UISprite[4];
    public TweenAlpha m_1stTalkLTween;
    public TweenAlpha m_1stTalkSTween;
    public TweenPosition m_1stHeroTween;
    public TweenPosition m_1stPaperTween;
    public TweenPosition m_1stWordTweenP;
    public TweenAlpha m_1stWordTweenA;
    public TweenScale m_1stWordTweenS;
    private bool m_IsHistoryBoardOpen;
    /// <summary>
    /// Talk text from the latest reply, kept until SetTopThreeWnd writes it to the champion's talk
    /// label.
    /// </summary>
    private string m_TempTalk;
    /// <summary>
    /// Rank of the player's own row, or the own guild's row, in the latest reply. It is 0 when no
    /// row matched, and GotoYourRankObj scrolls to it.
    /// </summary>
    private int tempRank;
    /// <summary>
    /// Set to false by SetTopThreeWnd and set back to true only by Show1stTalkTweenCallBack.
    /// </summary>
    private bool m_IsHistoryBoardOpenFinish = true;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Wires the buttons, hides every board until a ranking reply arrives, then posts
    /// C2M_EnterGuild.
    /// </summary>
    private void Init()
    {
        SetClickBtn();
        m_TypeChangeArea.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        m_SortRankingBtnList.SetActive(false);
        m_AllRankingWnd.SetActive(false);
        m_PVPRankingWnd.SetActive(false);
        NetworkTask.PostPacket(new C2M_EnterGuild());
    }

    private void SetClickBtn()
    {
        UIEventListener.Get(m_TypeChangeBtn).onClick = OpenSortList;
        UIEventListener.Get(m_BlackBtn).onClick = CloseSortRankingByBlackBtn;
        UIEventListener.Get(m_SortByRank).onClick = ChooseortByRank;
        UIEventListener.Get(m_SortByGuild).onClick = ChooseSortByGuild;
        UIEventListener.Get(m_SortByPVP).onClick = ChooseSortByPVP;
        UIEventListener.Get(m_GoToRank_PVP).onClick = GotoMainRank;
        UIEventListener.Get(m_GoToTop_PVP).onClick = GotoTopRank;
        UIEventListener.Get(m_GoToRankBtn).onClick = GotoYourRankObj;
        UIEventListener.Get(m_GoToTopBtn).onClick = GotoTopRankObj;
    }
    /// <summary>
    /// Maps an external type code 1–3 to a board: it sets the label, stores the enum value in
    /// nowType and requests that board. Type 3 also writes pString as the player's PvP rank text.
    /// Any other code leaves the label and nowType unchanged but still posts the packet, with
    /// whatever eType it was constructed with.
    /// </summary>
    public void ObjShow(int type, string pString = "")
    {
        var pak = new C2M_GetRanking();
        switch (type)
        {
            case 1:
                m_TypeChangeLabel.text = _STRINGDATA_.GetString(8102);
                // The enum is set here by raw value 0, 1 or 2. The label ids follow the same
                // pairing that CloseSortRanking uses for PLAYER_RANK, GUILD_INVESTMENT and
                // PLAYER_PVP, and SetRankingDatas switches on the same byte values 0–2.
                nowType = (C2M_GetRanking.RankingType) 0;
                pak.eType = (byte) nowType;
                break;
            case 2:
                m_TypeChangeLabel.text = _STRINGDATA_.GetString(8103);
                nowType = (C2M_GetRanking.RankingType) 1;
                pak.eType = (byte) nowType;
                break;
            case 3:
                m_TypeChangeLabel.text = _STRINGDATA_.GetString(8104);
                nowType = (C2M_GetRanking.RankingType) 2;
                pak.eType = (byte) nowType;
                m_MyPvPRankLabel.text = pString;
                break;
            default:
                break;
        }
        NetworkTask.PostPacket(pak);
    }

    /// <summary>
    /// Shows the sort list and records it on the back-key stack beneath the ranking board entry.
    /// </summary>
    private void OpenSortList(GameObject obj)
    {
        m_SortRankingBtnList.SetActive(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.RANKINGBOARD_WND, BackKeys.BackBtnType.RANKINGSORT_WND);
    }

    /// <summary>
    /// Closes the list by passing the back button's object through the back-key handler, rather
    /// than by hiding the list directly.
    /// </summary>
    private void CloseSortRankingByBlackBtn(GameObject obj)
    {
        MainScreen.self.m_BackKeys.PlayBack(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
    }

    /// <summary>
    /// Does nothing when the player board is already current, so picking it again sends no request.
    /// Otherwise it steps the back-key stack back, switches nowType and the label, and requests the
    /// board; the reply then drives the rest of the screen.
    /// </summary>
    private void ChooseortByRank(GameObject obj)
    {
        if (nowType == C2M_GetRanking.RankingType.PLAYER_RANK)
            return;
        MainScreen.self.m_BackKeys.PlayBack(null);
        nowType = C2M_GetRanking.RankingType.PLAYER_RANK;
        m_TypeChangeLabel.text = _STRINGDATA_.GetString(8102);
        C2M_GetRanking pak = new C2M_GetRanking();
        pak.eType = (byte)C2M_GetRanking.RankingType.PLAYER_RANK;
        NetworkTask.PostPacket(pak);
    }

    /// <summary>
    /// Same guard and request as ChooseortByRank, for the guild board.
    /// </summary>
    private void ChooseSortByGuild(GameObject obj)
    {
        if (nowType == C2M_GetRanking.RankingType.GUILD_INVESTMENT)
            return;
        MainScreen.self.m_BackKeys.PlayBack(null);
        nowType = C2M_GetRanking.RankingType.GUILD_INVESTMENT;
        m_TypeChangeLabel.text = _STRINGDATA_.GetString(8103);
        NetworkTask.PostPacket(new C2M_GetRanking { eType = (byte)C2M_GetRanking.RankingType.GUILD_INVESTMENT });
    }
    /// <summary>
    /// Same guard and request as ChooseortByRank, for the PvP board.
    /// </summary>
    private void ChooseSortByPVP(GameObject obj)
    {
        if (nowType == C2M_GetRanking.RankingType.PLAYER_PVP)
            return;
        MainScreen.self.m_BackKeys.PlayBack(null);
        nowType = C2M_GetRanking.RankingType.PLAYER_PVP;
        m_TypeChangeLabel.text = _STRINGDATA_.GetString(8104);
        NetworkTask.PostPacket(new C2M_GetRanking { eType = (byte)C2M_GetRanking.RankingType.PLAYER_PVP });
    }
    /// <summary>
    /// tempRank comes from the last SetRankingDatas call and stays 0 when no row matched.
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
    /// Scrolls the player or guild list so that the row with the given rank sits at the clip
    /// centre. The panel transform y and the clip y move in opposite directions, and their sum
    /// stays at -80, the same sum a rebuild sets (position -80, clip 0). For example, the row at
    /// index 10 has centre y -1050, so the transform goes to y 970, the clip centre goes to -1050,
    /// and row visibility is recomputed.
    /// </summary>
    private void MoveToTarget(int targetRank)
    {
        // Seven or fewer rows fit without scrolling; each rebuild empties the other board's list.
        if ( m_RankingObjList.Count + m_GuildRankingObjList.Count <= 7)
            return;
        if (nowType == C2M_GetRanking.RankingType.PLAYER_RANK)
        {
            RankingObj rankingObj = m_RankingObjList.Find(x => x.m_RankingData.iRankingInt == targetRank);
            if (rankingObj == null)
                return;
            if (rankingObj.m_Center.y == m_RankingReset.panel.clipRange.y)
                return;
            m_RankingReset.gameObject.transform.localPosition = new Vector3(m_RankingReset.gameObject.transform.localPosition.x, -rankingObj.m_Center.y - 80, m_RankingReset.gameObject.transform.localPosition.z);
            m_RankingReset.panel.clipRange = new Vector4(m_RankingReset.panel.clipRange.x, rankingObj.m_Center.y, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
            UpdateWidges();
        }
        else if (nowType == C2M_GetRanking.RankingType.GUILD_INVESTMENT)
        {
            GuildRankObj guildRankObj = m_GuildRankingObjList.Find(x => x.m_RankingData.iRankingInt == targetRank);
            if (guildRankObj == null)
                return;
            if (guildRankObj.m_Center.y == m_RankingReset.panel.clipRange.y)
                return;
            m_RankingReset.gameObject.transform.localPosition = new Vector3(m_RankingReset.gameObject.transform.localPosition.x, -guildRankObj.m_Center.y - 80, m_RankingReset.gameObject.transform.localPosition.z);
            m_RankingReset.panel.clipRange = new Vector4(m_RankingReset.panel.clipRange.x, guildRankObj.m_Center.y, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
            UpdateGuildWidges();
        }
    }

    /// <summary>
    /// Targets the rank stored in the player's PvP battle data rather than tempRank.
    /// </summary>
    private void GotoMainRank(GameObject obj)
    {
        MoveToTarget_PVP(GData.PlayerParams.m_MyPvPBattleData.iRank);
    }
    private void GotoTopRank(GameObject obj)
    {
        MoveToTarget_PVP(1);
    }
    /// <summary>
    /// Same scroll as MoveToTarget, but for the PvP list. Four rows is the no-scroll limit here,
    /// and the transform-plus-clip sum kept is -70, matching UpdateRankingPVPObjList.
    /// </summary>
    private void MoveToTarget_PVP(int targetRank)
    {
        if (m_RankingPVPObjList.Count <= 4)
            return;
        RankingPVPObj rankingObj = m_RankingPVPObjList.Find(x => x.m_RankingData.iRankingInt == targetRank);
        if (rankingObj == null)
            return;
        if (rankingObj.m_Center.y == m_RankingPVPReset.panel.clipRange.y)
            return;
        m_RankingPVPReset.gameObject.transform.localPosition = new Vector3(m_RankingPVPReset.gameObject.transform.localPosition.x, -rankingObj.m_Center.y - 70, m_RankingPVPReset.gameObject.transform.localPosition.z);
        m_RankingPVPReset.panel.clipRange = new Vector4(m_RankingPVPReset.panel.clipRange.x, rankingObj.m_Center.y, m_RankingPVPReset.panel.clipRange.z, m_RankingPVPReset.panel.clipRange.w);
        UpdatePVPWidges();
    }

    /// <summary>
    /// Forward slides the front panel up from y -1000 to 0 in half a second. For the player and PvP
    /// boards the tween's finish calls HistoryCallBack; for the guild board the receiver is
    /// cleared, so no champion tweens start. Backward slides the panel out the same way and starts
    /// WaitForCloseWnd. The tween component is added on first use if none is assigned, and Reset
    /// before Play restarts it from its from value each time.
    /// </summary>
    public void PlayAnim(bool bForward)
    {
        if (m_FrontTP == null)
        {
            m_FrontTP = m_Front.AddComponent<TweenPosition>();
        }
        // 頁生
        if (bForward)
        {
            m_FrontTP.from = new Vector3(0, -1000, -500);
            m_FrontTP.to = new Vector3(0, 0, -500);
            m_FrontTP.duration = 0.5f;
            m_FrontTP.eventReceiver = null;
            if (nowType == C2M_GetRanking.RankingType.PLAYER_PVP||nowType == C2M_GetRanking.RankingType.PLAYER_RANK)
            {
                m_FrontTP.eventReceiver = gameObject;
                m_FrontTP.callWhenFinished = "HistoryCallBack";
            }
        }
        // 頁死
        else
        {
            m_FrontTP.from = new Vector3(0, 0, -500);
            m_FrontTP.to = new Vector3(0, -1000, -500);
            m_FrontTP.duration = 0.5f;
            // The 0.6 s wait is longer than the 0.5 s slide, so the window is destroyed after it
            // has left the screen.
            StartCoroutine("WaitForCloseWnd");
        }
        m_FrontTP.Reset();
        m_FrontTP.Play();
    }
    /// <summary>
    /// Enables only the player rows whose centre falls in the clip rectangle. The rectangle is
    /// shifted by the row area's local y into row coordinates and widened vertically by 52.5, half
    /// the 105 row pitch. Example: clip centre y 0, height 700 and area y 0 give y bounds from
    /// -402.5 to 402.5, so indices 0–3 (y 0 to -315) are on and index 4 (y -420) is off. A row that
    /// turns on refills itself through SetData, and every row that is on is snapped back to its
    /// centre.
    /// </summary>
    private void UpdateWidges()
    {
        float minx = m_RankingReset.panel.clipRange.x - m_RankingReset.panel.clipRange.z / 2.0f;
        float maxx = m_RankingReset.panel.clipRange.x + m_RankingReset.panel.clipRange.z / 2.0f;
        float miny = m_RankingReset.panel.clipRange.y - m_RankingReset.panel.clipRange.w / 2.0f - m_RankingArea.transform.localPosition.y - 52.5f;
        float maxy = m_RankingReset.panel.clipRange.y + m_RankingReset.panel.clipRange.w / 2.0f - m_RankingArea.transform.localPosition.y + 52.5f;
        foreach (RankingObj obj in m_RankingObjList)
        {
            var last = obj.enabled;
            obj.enabled = (obj.m_Center.x >= minx && obj.m_Center.x <= maxx && obj.m_Center.y >= miny && obj.m_Center.y <= maxy);
            if (!last && obj.enabled)
                obj.SetData();
            if (obj.enabled)
                obj.transform.localPosition = obj.m_Center;
        }
        m_RankingReset.panel.Refresh();
    }
    /// <summary>
    /// Same test for guild rows; a newly visible row is filled through SetGuildData.
    /// </summary>
    private void UpdateGuildWidges()
    {
        float minx = m_RankingReset.panel.clipRange.x - m_RankingReset.panel.clipRange.z / 2.0f;
        float maxx = m_RankingReset.panel.clipRange.x + m_RankingReset.panel.clipRange.z / 2.0f;
        float miny = m_RankingReset.panel.clipRange.y - m_RankingReset.panel.clipRange.w / 2.0f - m_RankingArea.transform.localPosition.y - 52.5f;
        float maxy = m_RankingReset.panel.clipRange.y + m_RankingReset.panel.clipRange.w / 2.0f - m_RankingArea.transform.localPosition.y + 52.5f;
        foreach (GuildRankObj obj in m_GuildRankingObjList)
        {
            var last = obj.enabled;
            obj.enabled = (obj.m_Center.x >= minx && obj.m_Center.x <= maxx && obj.m_Center.y >= miny && obj.m_Center.y <= maxy);
            if (!last && obj.enabled)
                obj.SetGuildData();
            if (obj.enabled)
                obj.transform.localPosition = obj.m_Center;
        }
        m_RankingReset.panel.Refresh();
    }
    /// <summary>
    /// Same test for PvP rows against their own panel, padded by 87.5, which is half the 175 PvP
    /// row pitch.
    /// </summary>
    private void UpdatePVPWidges()
    {
        float minx = m_RankingPVPReset.panel.clipRange.x - m_RankingPVPReset.panel.clipRange.z / 2.0f;
        float maxx = m_RankingPVPReset.panel.clipRange.x + m_RankingPVPReset.panel.clipRange.z / 2.0f;
        float miny = m_RankingPVPReset.panel.clipRange.y - m_RankingPVPReset.panel.clipRange.w / 2.0f - m_RankingPVPArea.transform.localPosition.y - 87.5f;
        float maxy = m_RankingPVPReset.panel.clipRange.y + m_RankingPVPReset.panel.clipRange.w / 2.0f - m_RankingPVPArea.transform.localPosition.y + 87.5f;
        foreach (RankingPVPObj obj in m_RankingPVPObjList)
        {
            var last = obj.enabled;
            obj.enabled = (obj.m_Center.x >= minx && obj.m_Center.x <= maxx && obj.m_Center.y >= miny && obj.m_Center.y <= maxy);
            if (!last && obj.enabled)
                obj.SetData();
            if (obj.enabled)
                obj.transform.localPosition = obj.m_Center;
        }
        m_RankingPVPReset.panel.Refresh();
    }

    /// <summary>
    /// Re-runs the visibility passes only when a panel flags CheckVisibility. The player and guild
    /// passes both run on the shared panel, and the one whose list is empty does nothing.
    /// </summary>
    void LateUpdate()
    {
        if (m_RankingReset.panel.CheckVisibility)
        {
            UpdateWidges();
            UpdateGuildWidges();
        }
        if (m_RankingPVPReset.panel.CheckVisibility)
        {
            UpdatePVPWidges();
        }
    }

    /// <summary>
    /// Hides the sort list and restores the current board's label. It falls back to string 8101
    /// while nowType matches none of the three boards, such as the initial NULL.
    /// </summary>
    public void CloseSortRanking()
    {
        m_SortRankingBtnList.SetActive(false);
        uint id = 8101;
        switch (nowType)
        {
            case C2M_GetRanking.RankingType.PLAYER_RANK:
                id = 8102;
                break;
            case C2M_GetRanking.RankingType.GUILD_INVESTMENT:
                id = 8103;
                break;
            case C2M_GetRanking.RankingType.PLAYER_PVP:
                id = 8104;
                break;
            default:
                break;
        }
        m_TypeChangeLabel.text = _STRINGDATA_.GetString(id);
    }

    /// <summary>
    /// Handles a ranking reply by eType 0, 1 or 2. It stores the list in m_RankingDatas and looks
    /// for the row with the player's name (or the player's guild name) to set the rank label and
    /// tempRank. Level strings are prefixed in place on the received objects, so passing the same
    /// objects again would prefix them twice. Every eType, including unknown ones, ends with the
    /// forward slide.
    /// </summary>
    public void SetRankingDatas(byte eType, List<RANKING_DATA> lRankingDatas, string pTalk)
    {
        m_TempTalk = pTalk;
        m_MyRankLabel.text = _STRINGDATA_.GetString(8107);
        // Reset so that a reply with no matching row leaves 0 rather than the previous board's
        // rank.
        tempRank = 0;
        switch (eType)
        {
            case 0:
                m_RankingBoardTypeWnd.SetActive(true);
                m_TypeChangeArea.SetActive(true);
                m_PVPRankingWnd.SetActive(false);
                m_AllRankingWnd.SetActive(false);
                m_RankingDatas = lRankingDatas;
                foreach (RANKING_DATA data in lRankingDatas)
                {
                    data.sLevelString = _STRINGDATA_.GetString(172) + data.sLevelString;
                    if (data.sNameString == GData.PlayerParams.m_SelfData.pName)
                    {
                        m_MyRankLabel.text = _STRINGDATA_.GetString(8207) + data.iRankingInt.ToString();
                        tempRank = data.iRankingInt;
                    }
                }
                // SetTopThreeWnd reads entries 0, 1 and 2 directly, so this reply needs at least
                // three rows.
                SetTopThreeWnd();
                // The podium button's handler is replaced on each reply: here it opens the full
                // player list, and in case 2 it opens the PvP list.
                UIEventListener.Get(m_OpenPVPRanking).onClick = ShowAll;
                break;
            case 1:
                foreach (RANKING_DATA data in lRankingDatas)
                {
                    data.sConditionString = _STRINGDATA_.GetString(8105);
                    data.sLevelString = _STRINGDATA_.GetString(177) + data.sLevelString;
                    // With no guild, every iteration writes the same no-guild label. An empty list
                    // leaves the default label set at the top of the method.
                    if (GData.PlayerParams.m_GuildInfo.pName == string.Empty)
                    {
                        m_MyRankLabel.text = _STRINGDATA_.GetString(8108);
                    }
                    else if (data.sNameString == GData.PlayerParams.m_GuildInfo.pName)
                    {
                        m_MyRankLabel.text = data.sNameString + ": " + data.iRankingInt.ToString();
                        tempRank = data.iRankingInt;
                    }
                }
                m_RankingDatas = lRankingDatas;
                // Guild replies skip the podium and open the full list straight away.
                ShowGuildAll();
                break;
            case 2:
                m_RankingBoardTypeWnd.SetActive(true);
                m_PVPRankingWnd.SetActive(false);
                m_TypeChangeArea.SetActive(true);
                m_AllRankingWnd.SetActive(false);
                foreach (RANKING_DATA data in lRankingDatas)
                {
                    data.sLevelString = data.sLevelString;
                }
                m_RankingDatas = lRankingDatas;
                SetTopThreeWnd();
                UIEventListener.Get(m_OpenPVPRanking).onClick = UpdateRankingPVPObjList;
                break;
            default:
                break;
        }
        PlayAnim(true);
    }

    /// <summary>
    /// Shows the full list for a guild reply and keeps the type switch area visible. The
    /// go-to-own-rank button is shown when tempRank is 100 or less, which includes the 0 left when
    /// no row matched.
    /// </summary>
    private void ShowGuildAll()
    {
        uint id = 8101;
        switch (nowType)
        {
            case C2M_GetRanking.RankingType.PLAYER_RANK:
                id = 8102;
                break;
            case C2M_GetRanking.RankingType.GUILD_INVESTMENT:
                id = 8103;
                break;
            case C2M_GetRanking.RankingType.PLAYER_PVP:
                id = 8104;
                break;
            default:
                break;
        }
        m_TypeChangeLabel.text = _STRINGDATA_.GetString(id);
        m_GoToRankBtn.SetActive(tempRank <= 100);
        m_AllRankingWnd.SetActive(true);
        m_PVPRankingWnd.SetActive(false);
        m_TypeChangeArea.SetActive(true);
        m_RankingBoardTypeWnd.SetActive(false);
        UpdateGuildRankingObjList();
    }
    /// <summary>
    /// Opens the full player list from the podium button. It hides the type switch area, rebuilds
    /// the rows and pushes ALLRANKING_WND onto the back-key stack.
    /// </summary>
    private void ShowAll(GameObject obj)
    {
        uint id = 8101;
        switch (nowType)
        {
            case C2M_GetRanking.RankingType.PLAYER_RANK:
                id = 8102;
                break;
            case C2M_GetRanking.RankingType.GUILD_INVESTMENT:
                id = 8103;
                break;
            case C2M_GetRanking.RankingType.PLAYER_PVP:
                id = 8104;
                break;
            default:
                break;
        }
        m_TypeChangeLabel.text = _STRINGDATA_.GetString(id);
        m_AllRankingWnd.SetActive(true);
        m_PVPRankingWnd.SetActive(false);
        m_TypeChangeArea.SetActive(false);
        m_RankingBoardTypeWnd.SetActive(false);
        UpdateRankingObjList();
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.RANKINGBOARD_WND, BackKeys.BackBtnType.ALLRANKING_WND);
    }

    /// <summary>
    /// Rebuilds the player rows from m_RankingDatas after resetting the scroll to the top: clip
    /// centre 0, panel at y -80, and any SpringPanel removed so a spring still in motion cannot
    /// drag the panel away from the reset position. Player and guild rows are both destroyed first,
    /// because they share m_RankingArea and the same panel.
    /// </summary>
    private void UpdateRankingObjList()
    {
        m_RankingReset.panel.clipRange = new Vector4(0, 0, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        m_RankingReset.gameObject.transform.localPosition = new Vector3(0, -80, 0);
        SpringPanel springpanel = m_RankingReset.gameObject.GetComponent<SpringPanel>();
        if (springpanel != null)
            Destroy(springpanel);
        if (m_RankingObjList.Count != 0)
        {
            foreach (RankingObj obj in m_RankingObjList)
            {
                DestroyObject(obj.gameObject);
            }
            m_RankingObjList.Clear();
        }
        if (m_GuildRankingObjList.Count != 0)
        {
            foreach (GuildRankObj obj in m_GuildRankingObjList)
            {
                DestroyObject(obj.gameObject);
            }
            m_GuildRankingObjList.Clear();
        }
        // Rows are built in eight chains: chain i holds indices i, i+8, i+16 and so on. The first
        // row of a chain comes from Create, and each later row is cloned from the previous row in
        // that chain. With 20 entries, chain 0 holds 0, 8 and 16, chain 4 holds 4 and 12, and
        // index 12 sits at y -1260. The list is therefore not in rank order, and lookups search it
        // with Find on the rank.
        for (int i = 0; i < 8; ++i)
        {
            RankingObj prevObj = null;
            for (int j = 0; ; ++j)
            {
                int idx = j * 8 + i;
                if (idx >= m_RankingDatas.Count)
                    break;
                Vector3 center = new Vector3(0, 0 - 105 * idx, 0);
                if (prevObj == null)
                {
                    RankingObj obj = RankingObj.Create(m_RankingArea.transform, center, m_RankingDatas[idx]);
                    m_RankingObjList.Add(obj);
                    prevObj = obj;
                }
                else
                {
                    prevObj = RankingObj.Clone(prevObj, center, m_RankingDatas[idx]);
                    m_RankingObjList.Add(prevObj);
                }
                // Rows start disabled, so the visibility pass below sees an off-to-on change for
                // each visible row and fills it through SetData.
                prevObj.enabled = false;
            }
        }
        UpdateWidges();
    }

    /// <summary>
    /// Same reset, teardown and eight-chain rebuild, using GuildRankObj rows, and ending with the
    /// guild visibility pass.
    /// </summary>
    private void UpdateGuildRankingObjList()
    {
        m_RankingReset.panel.clipRange = new Vector4(0, 0, m_RankingReset.panel.clipRange.z, m_RankingReset.panel.clipRange.w);
        m_RankingReset.gameObject.transform.localPosition = new Vector3(0, -80, 0);
        SpringPanel springpanel = m_RankingReset.gameObject.GetComponent<SpringPanel>();
        if (springpanel != null)
            Destroy(springpanel);
        if (m_RankingObjList.Count != 0)
        {
            foreach (RankingObj obj in m_RankingObjList)
            {
                DestroyObject(obj.gameObject);
            }
            m_RankingObjList.Clear();
        }
        if (m_GuildRankingObjList.Count != 0)
        {
            foreach (GuildRankObj obj in m_GuildRankingObjList)
            {
                DestroyObject(obj.gameObject);
            }
            m_GuildRankingObjList.Clear();
        }
        for (int i = 0; i < 8; ++i)
        {
            GuildRankObj prevObj = null;
            for (int j = 0; ; ++j)
            {
                int idx = j * 8 + i;
                if (idx >= m_RankingDatas.Count)
                    break;
                Vector3 center = new Vector3(0, 0 - 105 * idx, 0);
                if (prevObj == null)
                {
                    GuildRankObj obj = GuildRankObj.Create(m_RankingArea.transform, center, m_RankingDatas[idx]);
                    m_GuildRankingObjList.Add(obj);
                    prevObj = obj;

                }
                else
                {
                    prevObj = GuildRankObj.Clone(prevObj, center, m_RankingDatas[idx]);
                    m_GuildRankingObjList.Add(prevObj);
                }
                prevObj.enabled = false;
            }
        }
        UpdateGuildWidges();
    }

    /// <summary>
    /// Opens the PvP list from the podium button and records it on the back-key stack. It then
    /// rebuilds the PvP rows: scroll reset to clip 0 and panel y -70, spring removed, old rows
    /// destroyed, then five chains on a 175 pitch (index 7 lands at y -1225). The go-to-own-rank
    /// button shows only when the player's PvP rank is 100 or less.
    /// </summary>
    private void UpdateRankingPVPObjList(GameObject obj)
    {
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.RANKINGBOARD_WND, BackKeys.BackBtnType.PVPRANKING_WND);
        m_RankingBoardTypeWnd.SetActive(false);
        m_PVPRankingWnd.SetActive(true);
        m_Self.m_TypeChangeArea.SetActive(false);
        m_GoToRank_PVP.SetActive(GData.PlayerParams.m_MyPvPBattleData.iRank <= 100);
        m_RankingPVPReset.panel.clipRange = new Vector4(0, 0, m_RankingPVPReset.panel.clipRange.z, m_RankingPVPReset.panel.clipRange.w);
        m_RankingPVPReset.gameObject.transform.localPosition = new Vector3(0, -70, 0);
        SpringPanel springpanel = m_RankingPVPReset.gameObject.GetComponent<SpringPanel>();
        if (springpanel != null)
            Destroy(springpanel);
        if (m_RankingPVPObjList.Count != 0)
        {
            foreach (RankingPVPObj pvpObj in m_RankingPVPObjList)
            {
                DestroyObject(pvpObj.gameObject);
            }
            m_RankingPVPObjList.Clear();
        }

        for (int i = 0; i < 5; ++i)
        {
            RankingPVPObj prevObj = null;
            for (int j = 0; ; ++j)
            {
                int idx = j * 5 + i;
                if (idx >= m_RankingDatas.Count)
                    break;
                Vector3 center = new Vector3(0, 0 - 175 * idx, 0);
                if (prevObj == null)
                {
                    RankingPVPObj newObj = RankingPVPObj.Create(m_RankingPVPArea.transform, center, m_RankingDatas[idx]);
                    m_RankingPVPObjList.Add(newObj);
                    prevObj = newObj;
                }
                else
                {
                    prevObj = RankingPVPObj.Clone(prevObj, center, m_RankingDatas[idx]);
                    m_RankingPVPObjList.Add(prevObj);
                }
                prevObj.enabled = false;
            }
        }
        UpdatePVPWidges();
    }

    /// <summary>
    /// Fills the podium from the first three entries of m_RankingDatas and rewinds every champion
    /// tween so that they can play again from their start. On the PvP board each place shows its
    /// team heroes, skipping ids that have no hero or group data; each team id list must hold at
    /// most four entries to fit the four-slot arrays. Other boards show the champion's level string
    /// instead of a team.
    /// </summary>
    public void SetTopThreeWnd()
    {
        m_1stHeroTween.Reset();
        m_1stPaperTween.Reset();
        m_1stWordTweenP.Reset();
        m_1stWordTweenA.Reset();
        m_1stWordTweenS.Reset();
        m_1stTalkLTween.Reset();
        m_1stTalkSTween.Reset();
        m_1stTalkLabel.text = m_TempTalk;

        // Set第一名
        _HERODATA_ topheroud = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[0].uMainHeroID);
        _HEROGROUPDATA_ topherogd = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(topheroud.uPicid);
        m_1stHeroPic.LoadAndSetIconExbyCharaPic(GData.PlayerParams.GetCharaPic(m_RankingDatas[0].uMainHeroID));
        m_1stHeroPic.pivot = UIWidget.Pivot.TopLeft;
        // The champion picture is placed at its rest position plus the group data's centre offset,
        // and that x is saved. The picture is then moved to x -1400 so that m_1stHeroTween slides
        // it back in; for example, a centre offset x of 30 gives a rest x of -172.
        m_1stHeroPic.transform.localPosition = new Vector3(-202, -519, 0) + new Vector3(topherogd.nCenterX, topherogd.nCenterY, 0);
        float orgx = m_1stHeroPic.transform.localPosition.x;
        m_1stHeroPic.transform.localPosition = new Vector3(-1400, m_1stHeroPic.transform.localPosition.y, m_1stHeroPic.transform.localPosition.z);
        m_1stHeroTween.from = new Vector3(-1400, m_1stHeroPic.transform.localPosition.y, m_1stHeroPic.transform.localPosition.z);
        m_1stHeroTween.to = new Vector3(orgx, m_1stHeroPic.transform.localPosition.y, m_1stHeroPic.transform.localPosition.z);
        m_1stName.text = m_RankingDatas[0].sNameString;

        // Set第二名
        _HERODATA_ seondheroud = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[1].uMainHeroID);
        _HEROGROUPDATA_ seondherogd = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(seondheroud.uPicid);
        // Formatting 5 with "w-00" yields "w-05", which is appended to the SD picture id to form
        // the icon name.
        string iconName = GData.PlayerParams.GetCharaSDPicID(seondheroud.id) + (4 + 1).ToString("w-00");
        string iconPath = GData.PlayerParams.GetCharaPath(seondheroud.id);
        m_2ndHeroPic.LoadAndSetIconExbyCharaSDPic(iconName, iconPath, false);
        m_2ndName.text = m_RankingDatas[1].sNameString;
        m_2ndRank.text = m_RankingDatas[1].sLevelString;

        // Set第三名
        _HERODATA_ thirdheroud = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[2].uMainHeroID);
        _HEROGROUPDATA_ thirdherogd = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(thirdheroud.uPicid);
        string iconName3rd = GData.PlayerParams.GetCharaSDPicID(thirdheroud.id) + (4 + 1).ToString("w-00");
        string iconPath3rd = GData.PlayerParams.GetCharaPath(thirdheroud.id);
        m_3rdHeroPic.LoadAndSetIconExbyCharaSDPic(iconName3rd, iconPath3rd, false);
        m_3rdName.text = m_RankingDatas[2].sNameString;
        m_3rdRank.text = m_RankingDatas[2].sLevelString;

        if (nowType == C2M_GetRanking.RankingType.PLAYER_PVP)
        {
            m_1stRankArea.SetActive(false);
            m_1stTeamArea.SetActive(true);
            m_2ndTeamArea.SetActive(true);
            m_3rdTeamArea.SetActive(true);

            for (int i = 0; i < m_RankingDatas[0].uPvPTeamHeroID.Length; ++i)
            {
                _HERODATA_ firstud = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[0].uPvPTeamHeroID[i]);
                if (firstud == null)
                    continue;
                _HEROGROUPDATA_ firstgd = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(firstud.uPicid);
                if (firstgd != null)
                {
                    string iconName1 = GData.PlayerParams.GetGroupCharaPic(firstud.id);
                    m_1stTeamPic[i].LoadAndSetIconExbyMercBall(iconName1, firstgd.pBallPath);
                    m_1stTeamCase[i].spriteName = TransData.AttribBallName(firstud.cAttrib);
                }
            }
            for (int i = 0; i < m_RankingDatas[1].uPvPTeamHeroID.Length; ++i)
            {
                _HERODATA_ firstud = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[1].uPvPTeamHeroID[i]);
                if (firstud == null)
                    continue;
                _HEROGROUPDATA_ firstgd = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(firstud.uPicid);
                if (firstgd != null)
                {
                    string iconName2 = GData.PlayerParams.GetGroupCharaPic(firstud.id);
                    m_2ndTeamPic[i].LoadAndSetIconExbyMercBall(iconName2, firstgd.pBallPath);
                    m_2ndTeamCase[i].spriteName = TransData.AttribBallName(firstud.cAttrib);
                }
            }
            for (int i = 0; i < m_RankingDatas[2].uPvPTeamHeroID.Length; ++i)
            {
                _HERODATA_ firstud = _GAMEDATA_<uint, _HERODATA_>.GetData(m_RankingDatas[2].uPvPTeamHeroID[i]);
                if (firstud == null)
                    continue;
                _HEROGROUPDATA_ firstgd = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(firstud.uPicid);
                if (firstgd != null)
                {
                    string iconName3 = GData.PlayerParams.GetGroupCharaPic(firstud.id);
                    m_3rdTeamPic[i].LoadAndSetIconExbyMercBall(iconName3, firstgd.pBallPath);
                    m_3rdTeamCase[i].spriteName = TransData.AttribBallName(firstud.cAttrib);
                }
            }
        }
        else
        {
            m_1stRankArea.SetActive(true);
            m_1stTeamArea.SetActive(false);
            m_2ndTeamArea.SetActive(false);
            m_3rdTeamArea.SetActive(false);
            m_1stRank.text = m_RankingDatas[0].sLevelString;
        }
        m_IsHistoryBoardOpen = true;
        // Stays false until Show1stTalkTweenCallBack runs.
        m_IsHistoryBoardOpenFinish = false;
    }

    IEnumerator WaitForCloseWnd()
    {
        yield return new WaitForSeconds(0.6f);
        CloseWnd();
    }

    private void CloseWnd()
    {
        DestroyWnd();
    }

    /// <summary>
    /// Runs when the forward slide ends for the player and PvP boards. It plays the champion
    /// picture and paper tweens, but only while the window object is active.
    /// </summary>
    public void HistoryCallBack()
    {
        if (m_Self.gameObject.activeSelf)
        {
            m_1stHeroTween.Play();
            m_1stPaperTween.Play();
        }
    }

    /// <summary>
    /// Plays the champion word position, alpha and scale tweens together.
    /// </summary>
    public void ChampionPaperCallBack()
    {
        m_1stWordTweenP.Play();
        m_1stWordTweenA.Play();
        m_1stWordTweenS.Play();
    }

    /// <summary>
    /// Plays the two champion talk alpha tweens.
    /// </summary>
    public void ChampionWordTweenCallBack()
    {
        m_1stTalkLTween.Play();
        m_1stTalkSTween.Play();
    }

    /// <summary>
    /// Sets m_IsHistoryBoardOpenFinish back to true; this is the only code that does so.
    /// </summary>
    public void Show1stTalkTweenCallBack()
    {
        m_IsHistoryBoardOpenFinish = true;
    }
}
