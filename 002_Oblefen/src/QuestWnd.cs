/*
 * Drives a tabbed list window for quests, achievements and event rewards. m_WndType picks the tab,
 * and ObjShow runs Init and then the matching Update*List, which builds or destroys row objects in
 * three dictionaries under m_Grid. Tapping a row reaches a Show*Tip callback, which stores the row
 * as m_QuestTarget, m_AchievementTarget or m_BKEventTarget, fills the tip panel and sets the
 * reward button state. The reward and take-all buttons post finish packets to the server; for a
 * quest that cannot be claimed yet, CanNotGetReward instead guides the player to a map, an
 * activity area or an item drop window. Time-limited areas post C2M_GetOneSPArea, and GetOneSPArea
 * takes an M2C_GetOneSPArea reply and works out from weekday bits and day-tick arithmetic when the
 * map opens. The tab must be set with SetWndType before ObjShow(true), since Init, UpdateDate and
 * the button helpers all read m_WndType.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;
using TELRELIN.NetworkTasks;
using System.Linq;
using System;
using TELRELIN.Network;

/// <summary>
/// 클래스이름 : QuestWnd
/// 구현기능
/// ㄴ 퀘스트 리스트창
/// </summary>
public class QuestWnd : GeneralWnd<QuestWnd>
{
    /// <summary>
    /// Number of 100-nanosecond DateTime ticks in one day (24 × 60 × 60 × 10,000,000). tick %
    /// ONE_DAY_TICKS gives the time of day, and tick - tick % ONE_DAY_TICKS gives that day's
    /// midnight. For example, a tick 1.5 days after some midnight leaves 432000000000 as the
    /// remainder.
    /// </summary>
    public const long ONE_DAY_TICKS = 864000000000;
    /// <summary>
    /// 보상을 받을 수 있는 것을 표시하는 텍스트 색
    /// </summary>
    public Color m_CanGetColor;
    /// <summary>
    /// 보상을 받을 수 없는 것을 표시하는 텍스트 색
    /// </summary>
    public Color m_CanNotGetColor;

    #region 변수
    #region 리스트 wnd 변수
    
    /// <summary>
    /// Tab the window is showing. It selects the title string and sprite, the background, which
    /// Update*List runs, which quest cType values are listed and how both reward buttons behave.
    /// </summary>
    public enum WndType
    { DAILY, MAIN, SUB, ACHIEVEMENT, BKEVENT, ACTIVITY }
    #endregion
    #region 팁 wnd 변수
    /// <summary>
    /// 작은 팁창 칸
    /// </summary>
    public GameObject[] m_QuestTipReward = new GameObject[3];
    /// <summary>
    /// Clickable slots over the three tip reward icons. Start wires all of them to ShowItemTip,
    /// which turns the clicked slot's position in this array into the index into the target's
    /// m_Items. The order must therefore match m_QuestTipReward and m_QuestTipRewardPic.
    /// </summary>
    public GameObject[] m_ShowItemTipBtn = new GameObject[3];
    /// <summary>
    /// 작은 팁창에서 나오는 획득해야할 아이템 텍스쳐
    /// </summary>
    public UISprite[] m_QuestTipRewardPic = new UISprite[3];
    #endregion
    #region 변수
    public bool bQuest = true;
    /// <summary>
    /// 전체 리스트 그리드
    /// </summary>
    public UIGrid m_Grid;
    /// <summary>
    /// 작은 팁창 타이틀 텍스트
    /// </summary>
    public UILabel m_QuestTipTitle;
    /// <summary>
    /// 팁창 설명 텍스트
    /// </summary>
    public UILabel m_QuestTipComment;
    /// <summary>
    /// 팁창의 보상 받기 텍스트
    /// </summary>
    public UILabel m_GetRewardBtnLabel;
    /// <summary>
    /// 팁창의 보상 받기 텍스트
    /// </summary>
    public UILabel m_GetAllRewardBtnLabel;
    /// <summary>
    /// Second line of the tip panel: the quest name, the event name, or, for achievements, a prefix
    /// string followed by the achievement's cost.
    /// </summary>
    public UILabel m_QuestTipQuestName;
    /// <summary>
    /// 업적포인트 표시 wnd
    /// </summary>
    public UILabel m_AchievementPoint;
    /// <summary>
    /// 해당 탭에 해당하는 퀘스트가 없을 때 표시
    /// </summary>
    public UILabel m_NoQuestLabel;
    /// <summary>
    /// 전체 보상 받기
    /// </summary>
    public UILabel m_AllGetBtnLabel;
    /// <summary>
    /// 타이틀 텍스트
    /// </summary>
    public UILabel[] m_Title;
    /// <summary>
    /// 퀘스트 팁창 object
    /// </summary>
    public GameObject m_QuestTip;
    /// <summary>
    /// 퀘스트 팁창 닫기 버튼 object
    /// </summary>
    public GameObject m_CloseQuestTipBtn;
    /// <summary>
    /// 스크롤이 되야한다는 표시
    /// </summary>
    public GameObject m_ArrowObj;
    /// <summary>
    /// Take-all button. SetGetAllRewardBtn sets whether it is enabled, and bShowQuestObj also shows
    /// or hides it as a side effect on each quest tab.
    /// </summary>
    public UIButton m_AllGetBtn;
    /// <summary>
    /// 퀘스트 보상 버튼
    /// </summary>
    public UIButton m_GetRewardBtn;
    /// <summary>
    /// Tinted with m_CanGetColor or m_CanNotGetColor together with m_GetRewardBtnLabel.
    /// ShowBKEventTip sets it gray or white directly.
    /// </summary>
    public UISprite m_GetRewardBtnPic;
    /// <summary>
    /// Sprite whose icon and atlas names are chosen per country in Init.
    /// </summary>
    public UISprite m_AchievementPic;
    /// <summary>
    /// 퀘스트 배경 텍스쳐
    /// </summary>
    public UISprite m_BG;
    /// <summary>
    /// 타이틀 텍스쳐
    /// </summary>
    public UISprite m_TitleSprite;
    /// <summary>
    /// Row whose tip is open on a quest tab, set by ShowQuestTip. GetReward checks this field
    /// first, then m_AchievementTarget, then m_BKEventTarget, so the first non-null one decides
    /// which finish packet is sent.
    /// </summary>
    public QuestObj m_QuestTarget;
    /// <summary>
    /// Achievement row whose tip is open, set by ShowAchievementTip. ToGetReward and
    /// SetGetRewardBtn read it to compare its uCost with the player's nAchievement.
    /// </summary>
    public AchievementObj m_AchievementTarget;
    /// <summary>
    /// Event row whose tip is open, set by ShowBKEventTip. GetReward uses it only when neither a
    /// quest target nor an achievement target is set.
    /// </summary>
    public BKEventObj m_BKEventTarget;
    /// <summary>
    /// 업적 포인트 텍스쳐
    /// </summary>
    public GameObject m_AchievementPointObj;
    /// <summary>
    /// 타겟 지도로 넘어가는 기능사용시 기본 값으로 false로 두고, 클릭 했을 때 true로 만들어서 MapWnd→MainScreen으로 갈 때 체크하여 MainScreen에서 OpenMapWnd_ShortCut을 호출
    /// </summary>
    public bool m_bSPMap = false;
    /// <summary>
    /// 해당 지도
    /// </summary>
    public uint m_uTargetMap = 0;
    /// <summary>
    /// 해당 SP지도의 데이터를 받아온다
    /// </summary>
    public DB_SPMAP_DATA m_MapData;
    /// <summary>
    /// 포커스 시킬 높이
    /// </summary>
    private float m_FocusY = 0;
    #region dictionary
    /// <summary>
    /// Quest rows keyed by quest ID. UpdateQuestList adds and removes entries, and ClearOtherList
    /// destroys every row and empties the dictionary whenever the tab is not MAIN, DAILY or SUB.
    /// </summary>
    public Dictionary<uint, QuestObj> m_QuestObjList = new Dictionary<uint, QuestObj>();
    /// <summary>
    /// Achievement rows keyed by achievement table id. After UpdateAchievementList, only
    /// achievements missing from the player's m_AchievementData remain here.
    /// </summary>
    public Dictionary<uint, AchievementObj> m_AchievementObjList = new Dictionary<uint, AchievementObj>();
    /// <summary>
    /// Event rows keyed by event uID, created or refreshed by UpdateBKEventList.
    /// </summary>
    public Dictionary<uint, BKEventObj> m_BKEventObjList = new Dictionary<uint, BKEventObj>();
    #endregion
    #endregion
    #endregion
    #region Anim
    /// <summary>
    /// Fade tween on m_BackBlack. PlayAnim destroys the previous tween and adds a fresh component
    /// on each call, so this field refers to the latest one only.
    /// </summary>
    public TweenAlpha m_BackBlackAlpha;
    public UISprite m_BackBlack;
    #endregion
    #region 뉴비
    [HideInInspector]
    public GameObject m_InputWnd;
    #endregion
    #region Init
    /// <summary>
    /// Active tab. It stays DAILY until SetWndType changes it.
    /// </summary>
    public WndType m_WndType = WndType.DAILY;
    #endregion
    #region void(Unity)
    /// <summary>
    /// Hooks the tip close button, the single-reward button, the take-all button and the three
    /// item-tip slots to their handlers. The item slots share one handler, which finds the clicked
    /// slot by comparing GameObjects.
    /// </summary>
    void Start()
    {
        #region setonclick
        UIEventListener.Get(m_CloseQuestTipBtn).onClick = CloseQuestTip;
        UIEventListener.Get(m_GetRewardBtn.gameObject).onClick = OnClickGetRewardBtn;
        UIEventListener.Get(m_AllGetBtn.gameObject).onClick = FinishAllQuest;
        foreach (var btn in m_ShowItemTipBtn)
            UIEventListener.Get(btn).onClick = ShowItemTip;
        #endregion
    }
    #endregion
    #region void(OnClick 관련)
    /// <summary>
    /// 퀘스트 보상 받기
    /// </summary>
    /// <param name="obj"></param>
    void OnClickGetRewardBtn(GameObject obj)
    {
        // 스크롤이 첫 위치로 이동하기 때문에 위치 저장
        m_FocusY = m_Grid.transform.parent.GetComponent<UIDraggablePanel>().panel.transform.localPosition.y;

        // Finish type 3 skips ToGetReward: the client posts C2M_UpdateQuest with update_type 0 and
        // leaves the completion check to the server. The scroll y saved just above is what
        // RemoveAchievementObj scrolls back to later.
        if (m_QuestTarget != null && m_QuestTarget.m_QuestData != null && (int)m_QuestTarget.m_QuestData.cFinType1 == 3)
        {
            // 서버에서 체크하도록 완료시 호출
            C2M_UpdateQuest tData = new C2M_UpdateQuest();
            tData.update_type = 0;

            NetworkTask.PostPacket(tData);
        }
        else
        {
            ToGetReward();
        }
    }

    /// <summary>
    /// Decides, per tab, whether a reward can be claimed now. On the achievement tab the player's
    /// nAchievement must reach the target's uCost, otherwise nothing happens. The event tab always
    /// goes to GetReward. Quest tabs re-read the quest's server record and claim only at cStep 1;
    /// otherwise CanNotGetReward shows how to progress.
    /// </summary>
    public void ToGetReward()
    {
        if (m_WndType == WndType.ACHIEVEMENT)
        {
            if (m_AchievementTarget != null && GData.PlayerParams.m_SelfData.nAchievement >= m_AchievementTarget.m_AchievementData.uCost)
            {
                GetReward();
            }
        }
        else if (m_WndType == WndType.BKEVENT)
        {
            GetReward();
        }
        else
        {
            // 현재 보상을 받을 수 있는지 재확인
            m_QuestTarget.m_QuestDBData = GData.PlayerParams.m_QuestData.Values.ToList().Find(
                data => (data.uQuestID == m_QuestTarget.m_QuestDBData.uQuestID)
                );

            // The record was just replaced from GData.PlayerParams.m_QuestData by quest ID, so a
            // cStep change received since the tip opened decides this branch, not the row's cached
            // copy.
            if (m_QuestTarget != null && m_QuestTarget.m_QuestDBData.cStep == 1)
            {
                GetReward();
            }
            else
            {
                CanNotGetReward();
            }
        }
    }
    /// <summary>
    /// 퀘스트 보상 받기
    /// </summary>
    void GetReward()
    {
        // 완료처리 패킷 보냄
        if (m_QuestTarget != null)
        {
            // A one-element ID array reuses the same C2M_FinishQuest packet that FinishAllQuest
            // fills with many IDs.
            C2M_FinishQuest tData = new C2M_FinishQuest();
            tData.uQuestIDs = new uint[1] { m_QuestTarget.m_QuestDBData.uQuestID };
            NetworkTask.PostPacket(tData);
        }

        else if (m_AchievementTarget != null)
        {
            // Achievements are finished by their table id, sent in XID.
            C2M_FinishAchievement Sendparam = new C2M_FinishAchievement();
            Sendparam.XID = m_AchievementTarget.m_AchievementData.id;
            NetworkTask.PostPacket(Sendparam);
        }
        else if (m_BKEventTarget != null && m_BKEventTarget.m_BKEventData != null)
        {
            // Event rewards carry SystemInfo.deviceUniqueIdentifier alongside the event ID array,
            // the same as in the batch path of FinishAllQuest.
            C2M_GetEventVitem tData = new C2M_GetEventVitem();
            tData.uBKEventID = new uint[1] { m_BKEventTarget.m_BKEventData.uID };
            tData.uDeviceID = SystemInfo.deviceUniqueIdentifier;
            NetworkTask.PostPacket(tData);
        }
    }
    /// <summary>
    /// 이동 가능 활동 체크후 창 띄우기
    /// </summary>
    public void CanNotGetReward()
    {
        

        // 맵이동일 좌표일 경우
        if (m_QuestTarget.m_QuestData.cFinType1 == 20  || m_QuestTarget.m_QuestData.cFinType1 == 2 || m_QuestTarget.m_QuestData.cFinType1 == 1 || m_QuestTarget.m_QuestData.cFinType1 == 19)
        {
            // For finish types 20, 2, 1 and 19, the first finish target is treated as a map ID.
            // Its area is ID / 100 and its place within the area is ID % 100, so 305 means area 3,
            // map 5.
            m_uTargetMap = m_QuestTarget.m_QuestData.uFinTar1;

            // Ends up true when the player's rate for the earlier map computed below is above
            // zero.
            bool bActive = false;

            // EVENT areas are time-limited. The area ID is sent in C2M_GetOneSPArea and no prompt
            // is shown here; GetOneSPArea takes an M2C_GetOneSPArea reply and decides what to
            // show.
            if (_GAMEDATA_<uint, _AREADATA_>.GetData(m_uTargetMap / 100).type == _AREADATA_.Type.EVENT)
            {
                // 시간제 지도이면 열리는 시간을 체크
                C2M_GetOneSPArea Sendparam = new C2M_GetOneSPArea();
                Sendparam.areaID = m_uTargetMap / 100u;
                NetworkTask.PostPacket(Sendparam);
            }
            else if (_GAMEDATA_<uint, _AREADATA_>.GetData(m_uTargetMap / 100).type == _AREADATA_.Type.ACTIVITY)
            {
                // ACTIVITY areas need a map point whose pMapPointDesc equals the area's
                // nActivityNum written as a decimal string. If there is none, an alert is shown
                // and the method returns.
                _MAPPOINTDATA_ MapPoint = _GAMEDATA_<uint, _MAPPOINTDATA_>.GetDataList().ToList().Find
                (
                    x => (
                        x.pMapPointDesc == _GAMEDATA_<uint, _AREADATA_>.GetData(m_uTargetMap / 100).nActivityNum.ToString()
                    )
                );

                if (MapPoint == null)
                {
                    AlertWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(8902));
                    return;
                }

                uint AreaID = m_uTargetMap / 100;

                // Nothing is shown when the target map is not one of its area's maps.
                if (_MAPDATA_.GetAreaMaps(AreaID).Contains(m_uTargetMap))
                {
                    // Map index 1 is the first map of its area. Both branches compute the same ID.
                    // For target 301, 301 - 101 = 200 = (3 - 1) × 100, so with 5 maps in area 2
                    // each branch asks GetMapRate for 200 + 5 - 1 = 204.
                    if (m_uTargetMap % 100 == 1)
                    {
                        bActive = GData.PlayerParams.GetMapRate(m_uTargetMap - 101 + (uint)_MAPDATA_.GetAreaMaps(AreaID - 1).Count() - 1) > 0 ? true : false;
                    }
                    #region 2, 3 지역일경우 지역 시작을 제외하고 이전 지도가 완료가 되었는지 체크
                    else
                    {
                        bActive = GData.PlayerParams.GetMapRate((AreaID - 1) * 100 + (uint)_MAPDATA_.GetAreaMaps(AreaID - 1).Count() - 1) > 0 ? true : false;
                    }
                    #endregion
                    // If that earlier map has no rate and a map exists 100 IDs lower, the target
                    // moves back one area (305 becomes 205). The prompt and CheckPreMapDone then
                    // use the earlier area.
                    if (!bActive && _GAMEDATA_<uint, _MAPDATA_>.GetData(m_uTargetMap - 100) != null)
                    {
                        m_uTargetMap -= 100;
                    }

                    // 맵완료 체크
                    if (CheckPreMapDone() == true)
                    {
                        // CheckPreMapDone reads m_uTargetMap, so it sees the target after the
                        // step-back above. Yes runs GoActivityWnd with that target; otherwise the
                        // alert names the area's uPreMap map.
                        AlertYesNo.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5815), GoActivityWnd, null, _STRINGDATA_.GetString(12), _STRINGDATA_.GetString(47));
                    }
                    else
                    {
                        AlertWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(5150), _GAMEDATA_<uint, _MAPDATA_>.GetData(_GAMEDATA_<uint, _AREADATA_>.GetData(AreaID).uPreMap).pName));
                    }
                }
            }
            else
            {
                // Ordinary areas use the same step-back and previous-map check as ACTIVITY areas,
                // but the Yes answer opens the map window through GoMapWnd.
                uint AreaID = m_uTargetMap / 100;

                if (_MAPDATA_.GetAreaMaps(AreaID).Contains(m_uTargetMap))
                {
                    if (m_uTargetMap % 100 == 1)
                    {
                        bActive = GData.PlayerParams.GetMapRate(m_uTargetMap - 101 + (uint)_MAPDATA_.GetAreaMaps(AreaID - 1).Count() - 1) > 0 ? true : false;
                    }
                    #region 2, 3 지역일경우 지역 시작을 제외하고 이전 지도가 완료가 되었는지 체크
                    else
                    {
                        bActive = GData.PlayerParams.GetMapRate((AreaID - 1) * 100 + (uint)_MAPDATA_.GetAreaMaps(AreaID - 1).Count() - 1) > 0 ? true : false;
                    }
                    #endregion
                    if (!bActive && _GAMEDATA_<uint, _MAPDATA_>.GetData(m_uTargetMap - 100) != null)
                    {
                        m_uTargetMap -= 100;
                    }

                    // 맵완료 체크
                    if (CheckPreMapDone() == true)
                    {
                        AlertYesNo.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5815), GoMapWnd, null, _STRINGDATA_.GetString(12), _STRINGDATA_.GetString(47));
                    }
                    else
                    {
                        AlertWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(5150), _GAMEDATA_<uint, _MAPDATA_>.GetData(_GAMEDATA_<uint, _AREADATA_>.GetData(AreaID).uPreMap).pName));
                    }
                }
            }
        }

        // 보상선택일 경우
        if (m_QuestTarget.m_QuestData.cFinType1 == 3)
        {
            #region 창 띄워주기
            // For finish type 3, the three finish targets and counts are read as item IDs and
            // required amounts. Any drop window is placed at this window's y and 250 units lower
            // in z.
            Vector3 vPos = Vector3.zero;
            vPos.y += gameObject.transform.localPosition.y;
            vPos.z = gameObject.transform.localPosition.z - 250.0f;
            #endregion
            #region 체크후 알림전주기

            DB_ITEM_DATA item = new DB_ITEM_DATA();

            uint SelectID = 0;

            uint[] ItemIDs = new uint[] { m_QuestTarget.m_QuestData.uFinTar1, m_QuestTarget.m_QuestData.uFinTar2, m_QuestTarget.m_QuestData.uFinTar3 };
            uint[] ItemCount = new uint[] { m_QuestTarget.m_QuestData.uFinCnt1, m_QuestTarget.m_QuestData.uFinCnt2, m_QuestTarget.m_QuestData.uFinCnt3 };

            // Scans the three targets in order, skipping zero IDs, and stops at the first item the
            // player owns fewer of than required; an item not in m_ItemDatas counts as zero owned.
            // Example: targets (A, 0, B) needing (2, 0, 1), with the player holding 2 of A and
            // none of B, make SelectID B.
            for (int i = 0; i < 3; ++i)
            {
                if (ItemIDs[i] != 0)
                {
                    item = GData.PlayerParams.m_ItemDatas.Values.ToList().Find(
                        data => (data.uXID == ItemIDs[i])
                        );

                    uint OwnCount = (uint)(item == null ? 0 : (int)item.uNum);

                    if (OwnCount < ItemCount[i])
                    {
                        SelectID = ItemIDs[i];
                        break;
                    }
                }
            }

            // When every nonzero target is already met, SelectID stays 0 and no window opens.
            if (SelectID != 0)
            {
                #region 창 열기
                ItemDropWnd DropWnd = ItemDropWnd.Create(QuestWnd.m_Self.gameObject.transform.parent, vPos);
                DropWnd.Init();
                // The drop window shows the first required item the player still lacks.
                DropWnd.SetData(_GAMEDATA_<uint, _ITEMDATA_>.GetData(SelectID));
                MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.ITEM_DROP_WND);
                #endregion
            }
            #endregion
        }
    }
    #endregion
        /// <summary>
        /// 예전 맵이 완료가 되었는지 체크
        /// </summary>
        /// <returns>지역 시작일땐 true</returns>
        bool CheckPreMapDone()
        {
            // Looks up the area of m_uTargetMap. An area with uPreMap 0 always counts as done.
            // Otherwise the player needs a map record for uPreMap with cRate equal to 1; a record
            // with any other rate, or no record, returns false.
            _AREADATA_ area = _GAMEDATA_<uint, _AREADATA_>.GetData(m_uTargetMap / 100);

            return area.uPreMap != 0 ? (null != GData.PlayerParams.m_MapDatas.Values.ToList().Find(r => (
                r.uMapID == area.uPreMap && r.cRate == 1)
                )) : true;
        }
        /// <summary>
        /// Yes-callback of the go-to-map prompts. It opens the map window on m_uTargetMap as it
        /// stands when the prompt is answered.
        /// </summary>
        void GoMapWnd()
        {
            MainScreen.self.OpenMapWnd_ShortCut(m_uTargetMap);
        }
        /// <summary>
        /// Yes-callback of the activity prompt in CanNotGetReward. It uses m_uTargetMap after any
        /// step-back there.
        /// </summary>
        void GoActivityWnd()
        {
            MainScreen.self.OpenActivityWnd_ShortCut(m_uTargetMap);
        }

        /// <summary>
        /// Posts C2M_LoadSPArea only when GData.PlayerParams.CanClickBtn(1) allows it;
        /// OpenActiveMap takes an M2C_LoadSPArea reply.
        /// </summary>
        public void GoActivityMapWnd()
        {
            if (GData.PlayerParams.CanClickBtn(1))
            {
                C2M_LoadSPArea protocol = new C2M_LoadSPArea();

                NetworkTask.PostPacket(protocol);
            }
        }

        /// <summary>
        /// Collects the uMapID of every listed special map and opens the map window only when
        /// m_uTargetMap / 100 is among them. The comparison uses the area part, so target 305
        /// matches an entry of 3. Otherwise an alert is shown on this window.
        /// </summary>
        public void OpenActiveMap(M2C_LoadSPArea recvparam)
        {
            List<uint> TempIDList = new List<uint>();

            for (int i = 0; i < recvparam.aSPMapDatas.Length; ++i)
            {
                TempIDList.Add(recvparam.aSPMapDatas[i].uMapID);
            }

            if (TempIDList.Contains(m_uTargetMap / 100))
            {
                MainScreen.self.OpenMapWnd_ShortCut(m_uTargetMap);
            }
            else
            {
                AlertWnd.Create(m_Self.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5820));
            }
        }

        /// <summary>
        /// Records the reply's map data, sets m_bSPMap, and picks an outcome from the server time:
        /// closed, not started yet, or inside the period. Inside the period, the weekday bits in
        /// uFlag and lOpenTime (a tick offset from midnight) decide whether the map is open now or
        /// when it opens next.
        /// </summary>
        public void GetOneSPArea(M2C_GetOneSPArea recvparam)
        {
            m_bSPMap = true;
            m_MapData = recvparam.aSPMapData;

            string tempString = string.Empty;

            long lTimeTick = GData.PlayerParams.GetServerTimeTicks();
            // A zero lStartTime means no fixed start, so today's midnight is used; a server time
            // of 10.25 days of ticks gives 10 days. GetRealStartTime then moves lStart forward to
            // the first allowed weekday and returns that weekday, 1 for Monday through 7 for
            // Sunday.
            long lStart = m_MapData.lStartTime == 0 ? lTimeTick - lTimeTick % ONE_DAY_TICKS : m_MapData.lStartTime;

            // Filled by GetRealStartTime with 1..7 at each allowed weekday's position and 0
            // elsewhere. GetOneSPArea reuses it for both the today test and the next-day search.
            uint[] uWeekDays = new uint[7];
            uint uRealWeek = GetRealStartTime(m_MapData.uFlag, ref lStart, ref uWeekDays);

            // Closed when past lEndTime plus lCloseTime with a nonzero lEndTime, or when the reply
            // has uID 0. && binds tighter than ||, so uID 0 alone is enough.
            if (lTimeTick > m_MapData.lEndTime + m_MapData.lCloseTime && m_MapData.lEndTime != 0 || m_MapData.uID == 0)
            {
                AlertWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(9202));
            }
            // OnTime 되지 않았을경우 000화요일 0123-1345 씩으로 보여준다
            else if (lTimeTick < lStart + m_MapData.lOpenTime && m_MapData.lStartTime != 0)
            {
                // Before a fixed start plus lOpenTime, the alert shows that moment. With
                // lStartTime 0 this branch is skipped, since the start is then today's midnight.
                tempString = string.Format(_STRINGDATA_.GetString(9201), _GAMEDATA_<uint, _MAPDATA_>.GetData(m_uTargetMap).pName,
                    new System.DateTime(lStart + m_MapData.lOpenTime).ToString("yyyy/MM/dd HH:mm:ss"),
                    WeekToString(uRealWeek));
                AlertWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), tempString);
            }
            else
            {
                // Inside the period, this first message shows today's midnight plus lOpenTime; the
                // branches below that raise an alert build their own message.
                tempString = string.Format(_STRINGDATA_.GetString(9201), _GAMEDATA_<uint, _MAPDATA_>.GetData(m_uTargetMap).pName,
                    new System.DateTime(lTimeTick - (lTimeTick % ONE_DAY_TICKS) + m_MapData.lOpenTime).ToString("yyyy/MM/dd HH:mm:ss"),
                    WeekToString(uRealWeek));
                // 해당하는 주간이 있는 날짜중 가장 가까운 이전날에서 OpenTime을 더해준다
                uint uCurWeek = WeekDayToUint(lTimeTick - (lTimeTick % ONE_DAY_TICKS));

                // uWeekDays holds 1..7 at allowed positions, so Contains tests today's weekday
                // number directly.
                if (uWeekDays.Contains(uCurWeek))
                {
                    // 해당날짜에 0시 +OpenTime이 지나갔을 떈 MapWnd→MainScreen으로 이동
                    if ((lTimeTick % ONE_DAY_TICKS) >= m_MapData.lOpenTime)
                    {
                        // 맵완료 체크
                        if (CheckPreMapDone() == true)
                        {
                            // Once today's time of day has reached lOpenTime on an allowed day,
                            // the previous-map check decides between the go-to-map prompt and the
                            // alert. Here the alert takes uPreMap from the area looked up by
                            // m_MapData.uMapID.
                            AlertYesNo.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5815), GoMapWnd, null, _STRINGDATA_.GetString(12), _STRINGDATA_.GetString(47));
                        }
                        else
                        {
                            AlertWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), string.Format(_STRINGDATA_.GetString(5150), _GAMEDATA_<uint, _MAPDATA_>.GetData(_GAMEDATA_<uint, _AREADATA_>.GetData(m_MapData.uMapID).uPreMap).pName));
                        }
                    }
                    else
                    {
                        // 가장 가까운 날짜를 찾아 0시 + OpenTime시간을 표시
                        lStart = (lTimeTick - lTimeTick % ONE_DAY_TICKS);
                        // Before today's opening time, the search starts at today's index
                        // (uCurWeek - 1). Because today is allowed, it matches at the first step
                        // and leaves lStart at today's midnight, so the alert shows today's
                        // opening time.
                        FindClostestWeekDay((uint)(uCurWeek - 1), ref lStart, uWeekDays);

                        tempString = string.Format(_STRINGDATA_.GetString(9201), _GAMEDATA_<uint, _MAPDATA_>.GetData(m_uTargetMap).pName,
                                                   new System.DateTime(lStart + m_MapData.lOpenTime).ToString("yyyy/MM/dd HH:mm:ss"),
                                                   WeekToString(uRealWeek));
                        AlertWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), tempString);
                    }
                }
                else
                {
                    // 가장 가까운 날짜를 찾아 0시 + OpenTime시간을 표시
                    lStart = (lTimeTick - lTimeTick % ONE_DAY_TICKS);
                    // Today is not allowed, so the search walks forward from today. With today
                    // Tuesday (index 1) and only Thursday allowed (index 3), two days are added to
                    // lStart before lOpenTime.
                    FindClostestWeekDay((uint)(uCurWeek - 1), ref lStart, uWeekDays);

                    tempString = string.Format(_STRINGDATA_.GetString(9201), _GAMEDATA_<uint, _MAPDATA_>.GetData(m_uTargetMap).pName,
                                               new System.DateTime(lStart + m_MapData.lOpenTime).ToString("yyyy/MM/dd HH:mm:ss"),
                                               WeekToString(uRealWeek));
                    AlertWnd.Create(MainScreen.self.gameObject.transform, new Vector3(0, 0, -1500), tempString);
                }
            }
        }

        /// <summary>
        /// Maps weekdays 1..7 (Monday..Sunday, as WeekDayToUint numbers them) to string IDs
        /// 9205..9211 in order. Any other value, such as the 0 returned when no weekday bit is set,
        /// looks up ID 0.
        /// </summary>
        public string WeekToString(uint week)
        {
            uint uID = 0;

            switch (week)
            {
                case 1:
                    uID = 9205;
                    break;
                case 2:
                    uID = 9206;
                    break;
                case 3:
                    uID = 9207;
                    break;
                case 4:
                    uID = 9208;
                    break;
                case 5:
                    uID = 9209;
                    break;
                case 6:
                    uID = 9210;
                    break;
                case 7:
                    uID = 9211;
                    break;
            }

            return _STRINGDATA_.GetString(uID);
        }

        /// <summary>
        /// Turns the seven low bits of uFlag into weekday tables, from bit 0x01 for Monday to 0x40
        /// for Sunday. uContainWeekDays gets the day number 1..7 at each set position, and the
        /// local array gets the bit value; both stay zero where a bit is clear. With uFlag 0x05
        /// (Monday, Wednesday) and lStart on a Tuesday, lStart moves one day ahead and 3 is
        /// returned.
        /// </summary>
        public uint GetRealStartTime(uint uFlag, ref long lStart, ref uint[] uContainWeekDays)
        {
            // WeekDayToUint returns 1..7, so uWeek is a 0-based index with Monday at 0.
            uint uWeek = WeekDayToUint(lStart) - 1;

            uint[] uWeekDays = new uint[7];

            if ((uFlag & 0x01) != 0)
            {
                uContainWeekDays[0] = 1;
                uWeekDays[0] = 0x01;
            }
            if ((uFlag & 0x02) != 0)
            {
                uContainWeekDays[1] = 2;
                uWeekDays[1] = 0x02;
            }
            if ((uFlag & 0x04) != 0)
            {
                uContainWeekDays[2] = 3;
                uWeekDays[2] = 0x04;
            }
            if ((uFlag & 0x08) != 0)
            {
                uContainWeekDays[3] = 4;
                uWeekDays[3] = 0x08;
            }
            if ((uFlag & 0x10) != 0)
            {
                uContainWeekDays[4] = 5;
                uWeekDays[4] = 0x10;
            }
            if ((uFlag & 0x20) != 0)
            {
                uContainWeekDays[5] = 6;
                uWeekDays[5] = 0x20;
            }
            if ((uFlag & 0x40) != 0)
            {
                uContainWeekDays[6] = 7;
                uWeekDays[6] = 0x40;
            }

            return FindClostestWeekDay(uWeek, ref lStart, uWeekDays);
        }

        //중복이 있을수도 있다
        public uint FindClostestWeekDay(uint index, ref long lStart, uint[] containWeek)
        {
            // Walks at most seven positions from index, wrapping from 6 to 0, and stops at the
            // first nonzero entry. lStart moves forward by the number of days walked, and the
            // 1-based weekday is returned. If all seven entries are zero, lStart is unchanged and
            // 0 is returned. index must be below 7, since it is read before any wrap.
            for (int i = 0; i < 7; ++i)
            {
                if (containWeek[index] > 0u)
                {
                    lStart += (i * ONE_DAY_TICKS);
                    return index + 1;
                }

                ++index;

                if (index == 7)
                    index = 0;
            }

            return 0;
        }

        /// <summary>
        /// Day 0 of DateTime ticks (1 January 0001) is a Monday, so adding 1 before taking the day
        /// count modulo 7 lines the result up with DayOfWeek, where Sunday is 0. The switch
        /// renumbers this as 1 for Monday through 7 for Sunday. Day count 6 gives (6 + 1) % 7 = 0,
        /// Sunday, returned as 7.
        /// </summary>
        public uint WeekDayToUint(long timeTick)
        {
            DayOfWeek dtWeek = (DayOfWeek)(int)((((timeTick / ONE_DAY_TICKS) + 1) % 7));

            switch (dtWeek)
            {
                case DayOfWeek.Monday:
                    return 1;
                case DayOfWeek.Tuesday:
                    return 2;
                case DayOfWeek.Wednesday:
                    return 3;
                case DayOfWeek.Thursday:
                    return 4;
                case DayOfWeek.Friday:
                    return 5;
                case DayOfWeek.Saturday:
                    return 6;
                case DayOfWeek.Sunday:
                    return 7;
                default:
                    return 0;
            }
        }

        #region Open, Change 관련
        /// <summary>
        /// 퀘스트창 on일때만 부름 창을 여는 부분
        /// </summary>
        #region Init
        bool m_bInit = false;
        /// <summary>
        /// Title sprite position before any tab offset is applied; it is set once and read only in
        /// Init.
        /// </summary>
        Vector3 m_TitleBasePos;
        void Init()
        {
            if (!m_bInit)
            {
                m_bInit = true;
                m_TitleBasePos = m_TitleSprite.gameObject.transform.localPosition;
            }

            // The country checks run in the order JP, TI, then a default, so only the first match
            // picks the achievement sprite.
            if (GData.CheckCountry_JP())
            {
                m_AchievementPic.LoadAndSetIconExbyAtlas("achievement_JP", "uiWordForJP");
            }
            else if (GData.CheckCountry_TI())
            {
                m_AchievementPic.LoadAndSetIconExbyAtlas("achievement_TI", "uiWordForTI");
            }
            else
            {
                m_AchievementPic.LoadAndSetIconExbyAtlas("achievement_word", "uiWordForTW");
            }

            #region 타이틀
            // Each entry of m_Title shows one character of the tab's title string. The loop stops
            // when the string runs out, leaving any further labels as they were.
            uint uTitle = 0;
            string draw = "    ";

            switch (m_WndType)
            {
                case WndType.DAILY:
                    uTitle = 5111;
                    break;
                case WndType.ACTIVITY:
                    uTitle = 5147;
                    break;
                case WndType.MAIN:
                    uTitle = 5112;
                    break;
                case WndType.SUB:
                    uTitle = 5113;
                    break;
                case WndType.ACHIEVEMENT:
                    uTitle = 5114;
                    break;
                case WndType.BKEVENT:
                    uTitle = 5118;
                    break;
                default:
                    break;
            }

            draw = _STRINGDATA_.GetString(uTitle);

            for (int i = 0; i < m_Title.Length; ++i)
            {
                if (i <= draw.Length - 1)
                {
                    m_Title[i].text = draw.Substring(i, 1);
                }
                else
                {
                    break;
                }
            }
            #endregion

            // 타이틀 bg
            m_TitleSprite.LoadAndSetIconExbyAtlas(m_WndType + "_Title", "ui22");
            // The offset is applied to the position saved on the first Init, so reopening the
            // window keeps the title in place.
            m_TitleSprite.gameObject.transform.localPosition = m_TitleBasePos + TitleSpriteOffset();
            
            // bg
            m_BG.LoadAndSetIconExbyAtlas(m_WndType + "_BG", "ui22");
            m_BG.gameObject.transform.localScale = new Vector3(m_BG.gameObject.transform.localScale.x, 840, m_BG.gameObject.transform.localScale.z);
        }
        #endregion
        /// <summary>
        /// Showing activates the window and may start a newbie guide: 21 on the achievement tab, or
        /// 20 on quest tabs when the CH country check is false. The event tab starts no guide. It
        /// then plays a sound and runs Init and UpdateDate. Hiding only deactivates the GameObject;
        /// rows and targets are kept.
        /// </summary>
        public void ObjShow(bool bShow)
        {
            if (bShow)
            {
                if (!this.gameObject.activeSelf)
                    this.gameObject.SetActive(true);
                // 뉴비 테이블 획득포인트 업적으로 체크
                if (m_WndType == WndType.ACHIEVEMENT)
                {
                    if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_ACHIEVEMENT) == false)
                        NewHandWnd.ShowNewHand(21);
                }
                else if (m_WndType != WndType.BKEVENT)
                {
                    if (GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_QUEST) == false && GData.CheckCountry_CH() == false)
                        NewHandWnd.ShowNewHand(20);
                }
                // 소리설정
                GData.soundManager.PlayLvUpTake();

                Init();
                UpdateDate();
            }
            else
            {
                if (this.gameObject.activeSelf)
                    this.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 데이터 리스트 갱신
        /// </summary>
        void UpdateDate()
        {
            // DAILY, MAIN, SUB and ACTIVITY all fall to UpdateQuestList. Afterwards the tip is
            // closed through SetQuestTipPlay(false), which also disables its colliders.
            switch (m_WndType)
            {
                case WndType.ACHIEVEMENT:
                    UpdateAchievementList();
                    break;
                case WndType.BKEVENT:
                    UpdateBKEventList();
                    break;
                default:
                    UpdateQuestList();
                    break;
            }

            SetAchievementPoint();
            SetQuestTipPlay(false);
        }
        /// <summary>
        /// 이벤트 팁 보여주기
        /// </summary>
        /// <param name="Obj"></param>
        void ShowBKEventTip(BKEventObj obj)
        {
            // An event in cState 2 gets no reward button. Any other state shows it, and
            // SetGetRewardBtn below enables it, as it always does on the event tab.
            if (obj.m_BKEventData.cState == 2)
            {
                m_GetRewardBtn.gameObject.SetActive(false);
                m_GetRewardBtnPic.color = Color.gray;
            }
            else
            {
                m_GetRewardBtn.gameObject.SetActive(true);
                m_GetRewardBtnPic.color = Color.white;
            }

            m_BKEventTarget = obj;
            m_QuestTipTitle.text = _STRINGDATA_.GetString(5118);
            m_QuestTipQuestName.text = m_BKEventTarget.m_BKEventData.pName;
            // Tip reward slots copy whichever of the row's three reward icons are active in the
            // hierarchy, including their scale; inactive icons hide the matching tip slot.
            for (int i = 0; i < 3; ++i)
            {
                if (m_BKEventTarget.m_Base.m_RewardItems[i].activeInHierarchy)
                {
                    m_QuestTipReward[i].SetActive(true);
                    m_BKEventTarget.m_Base.m_RewardItemPics[i].CopySprite(m_QuestTipRewardPic[i]);
                    m_QuestTipRewardPic[i].transform.localScale = m_BKEventTarget.m_Base.m_RewardItemPics[i].transform.localScale;
                }
                else
                {
                    m_QuestTipReward[i].SetActive(false);
                }
            }
            // The description is the event text, a blank line and a header, then one line per
            // nonzero reward amount.
            string descString = m_BKEventTarget.m_BKEventData.pDescription;
            descString += "\n\n" + _STRINGDATA_.GetString(5120);

            if (m_BKEventTarget.m_BKEventData.nFreePoints != 0)
                descString += "\n" + m_BKEventTarget.m_BKEventData.nFreePoints + " " + _STRINGDATA_.GetString(136);
            if (m_BKEventTarget.m_BKEventData.nMoney != 0)
                descString += "\n" + m_BKEventTarget.m_BKEventData.nMoney + " " + _STRINGDATA_.GetString(101);
            if (m_BKEventTarget.m_BKEventData.nLink != 0)
                descString += "\n" + m_BKEventTarget.m_BKEventData.nLink + " " + _STRINGDATA_.GetString(103);
            if (m_BKEventTarget.m_BKEventData.nAP != 0)
                descString += "\n" + m_BKEventTarget.m_BKEventData.nAP + " " + "AP";
            if (m_BKEventTarget.m_BKEventData.lExp != 0)
                descString += "\n" + m_BKEventTarget.m_BKEventData.lExp + " " + _STRINGDATA_.GetString(124);

            // Hero and item names are passed to string.Format as the format string, with a label
            // string as argument {0}. The rank label ID is 136 plus the hero's cRank.
            _HERODATA_ tHero = _GAMEDATA_<uint, _HERODATA_>.GetData(m_BKEventTarget.m_BKEventData.uHeroXID);
            if (tHero != null)
            {
                descString += "\n" + string.Format(tHero.pName + "(" + _STRINGDATA_.GetString((uint)(136 + tHero.cRank)) + ")", _STRINGDATA_.GetString(5123));
            }

            _ITEMDATA_ tItem = _GAMEDATA_<uint, _ITEMDATA_>.GetData(m_BKEventTarget.m_BKEventData.uVitemID);
            if (tItem != null)
            {
                descString += "\n" + string.Format(tItem.pName, _STRINGDATA_.GetString(5124));
            }

            m_QuestTipComment.text = descString;
            // QUEST_WND_QUEST_TIP is registered before the tip is activated and its scroll reset.
            // SetGetRewardBtn runs last, so the button reflects the new target.
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.QUEST_WND_QUEST_TIP);
            m_QuestTip.SetActive(true);
            SetQuestTipPlay(true);
            m_QuestTipComment.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
            SetGetRewardBtn();
        }
        /// <summary>
        /// 업적 팁 보여주기
        /// </summary>
        /// <param name="Obj"></param>
        void ShowAchievementTip(AchievementObj AchievementObj)
        {
            // The second line shows a prefix string followed by the cost in achievement points,
            // the value ToGetReward compares with nAchievement.
            m_AchievementTarget = AchievementObj;
            m_QuestTipTitle.text = _STRINGDATA_.GetString(5108);
            m_QuestTipQuestName.text = _STRINGDATA_.GetString(5116) + AchievementObj.m_AchievementData.uCost;
            for (int i = 0; i < 3; ++i)
            {
                if (AchievementObj.m_Base.m_RewardItems[i].activeInHierarchy)
                {
                    m_QuestTipReward[i].SetActive(true);
                    AchievementObj.m_Base.m_RewardItemPics[i].CopySprite(m_QuestTipRewardPic[i]);
                    m_QuestTipRewardPic[i].transform.localScale = AchievementObj.m_Base.m_RewardItemPics[i].transform.localScale;
                }
                else
                {
                    m_QuestTipReward[i].SetActive(false);
                }
            }
            string descString = AchievementObj.m_AchievementData.pComment;
            // The reward header goes only before the first reward line and is emptied once money
            // or an item is appended. With money 100 and one item, the text is the comment, the
            // header, then 100 with the money label, then the item name. With no rewards, no
            // header appears.
            string RewardCommnet = "\n" + _STRINGDATA_.GetString(5109);

            if (AchievementObj.m_AchievementData.nGetMoney != 0)
            {
                descString += RewardCommnet + "\n" + AchievementObj.m_AchievementData.nGetMoney + _STRINGDATA_.GetString(101);
                RewardCommnet = string.Empty;
            }
            for (int i = 0; i < m_AchievementTarget.m_Items.Length; ++i)
            {
                if (m_AchievementTarget.m_Items[i] != null)
                {
                    descString += RewardCommnet + "\n" + m_AchievementTarget.m_Items[i].pName;
                    RewardCommnet = string.Empty;
                }
            }

            m_QuestTipComment.text = descString;
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.QUEST_WND_QUEST_TIP);
            m_QuestTip.SetActive(true);
            SetQuestTipPlay(true);
            m_QuestTipComment.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
            SetGetRewardBtn();
        }
        /// <summary>
        /// 퀘스트 팁 보여주기
        /// </summary>
        /// <param name="Obj"></param>
        void ShowQuestTip(QuestObj QuestObj)
        {
            // 뉴비 테이블시 보상으로 못 누르게 하기
            if (NewHandWnd.m_Self != null && QuestObj.m_QuestDBData.cStep != 1)
                return;

            // Reached only when no newbie guide window exists or the quest is at cStep 1;
            // otherwise the tap is ignored and the previous target stays.
            m_QuestTarget = QuestObj;
            m_QuestTipTitle.text = _STRINGDATA_.GetString(5106);
            m_QuestTipQuestName.text = QuestObj.m_QuestData.pName;
            for (int i = 0; i < 3; ++i)
            {
                if (QuestObj.m_Base.m_RewardItems[i].activeInHierarchy)
                {
                    m_QuestTipReward[i].SetActive(true);
                    QuestObj.m_Base.m_RewardItemPics[i].CopySprite(m_QuestTipRewardPic[i]);
                    m_QuestTipRewardPic[i].transform.localScale = QuestObj.m_Base.m_RewardItemPics[i].transform.localScale;
                }
                else
                {
                    m_QuestTipReward[i].SetActive(false);
                }
            }

            // UpdateQuestTip fills the description and calls SetGetRewardBtn itself, which runs
            // again at the end of this method.
            UpdateQuestTip();
            MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.QUEST_WND_QUEST_TIP);
            m_QuestTip.SetActive(true);
            SetQuestTipPlay(true);
            m_QuestTipComment.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
            SetGetRewardBtn();
        }
        /// <summary>
        /// Rebuilds the quest description from table data after re-reading the quest's server
        /// record by ID, so each call reflects the latest m_QuestData.
        /// </summary>
        public void UpdateQuestTip()
        {
            string descString = m_QuestTarget.m_QuestData.pComment + "\n";

            m_QuestTarget.m_QuestDBData = GData.PlayerParams.m_QuestData.Values.ToList().Find(
                        r => (r.uQuestID == m_QuestTarget.m_QuestDBData.uQuestID)
                        );

            // 몬스터 잡기 퀘스트의 경우
            if (m_QuestTarget.m_QuestData.uFinCnt1 > 0
                && m_QuestTarget.m_QuestData.cFinType1 != 1
                && m_QuestTarget.m_QuestData.cFinType1 != 2
                && m_QuestTarget.m_QuestData.cFinType1 != 5)
            {
                // Progress line for quests with a required count whose finish type is not 1, 2 or
                // 5. The current count is capped at the requirement, so 12 done of 10 passes 10
                // and 10.
                uint CurrCount = m_QuestTarget.m_QuestDBData.uFinCnt1 > m_QuestTarget.m_QuestData.uFinCnt1 ? m_QuestTarget.m_QuestData.uFinCnt1 : m_QuestTarget.m_QuestDBData.uFinCnt1;

                descString += string.Format(_STRINGDATA_.GetString(5151), CurrCount.ToString(), m_QuestTarget.m_QuestData.uFinCnt1.ToString()) + "\n";
            }

            // Same header rule as the achievement tip: only the first nonzero reward among exp,
            // point, achievement, money, link and items is preceded by the header.
            string RewardCommnet = "\n" + _STRINGDATA_.GetString(5109);

            if (m_QuestTarget.m_QuestData.uExp != 0)
            {
                descString += RewardCommnet + "\n" + m_QuestTarget.m_QuestData.uExp + _STRINGDATA_.GetString(124);
                RewardCommnet = string.Empty;
            }
            if (m_QuestTarget.m_QuestData.uPoint != 0)
            {
                descString += RewardCommnet + "\n" + m_QuestTarget.m_QuestData.uPoint + _STRINGDATA_.GetString(102);
                RewardCommnet = string.Empty;
            }
            if (m_QuestTarget.m_QuestData.uAchievement != 0)
            {
                descString += RewardCommnet + "\n" + m_QuestTarget.m_QuestData.uAchievement + _STRINGDATA_.GetString(104);
                RewardCommnet = string.Empty;
            }
            if (m_QuestTarget.m_QuestData.uMoney != 0)
            {
                descString += RewardCommnet + "\n" + m_QuestTarget.m_QuestData.uMoney + _STRINGDATA_.GetString(101);
                RewardCommnet = string.Empty;
            }
            if (m_QuestTarget.m_QuestData.uLink != 0)
            {
                descString += RewardCommnet + "\n" + m_QuestTarget.m_QuestData.uLink + _STRINGDATA_.GetString(103);
                RewardCommnet = string.Empty;
            }

            for (int i = 0; i < m_QuestTarget.m_Items.Length; ++i)
            {
                if (m_QuestTarget.m_Items[i] != null)
                {
                    descString += RewardCommnet + "\n" + m_QuestTarget.m_Items[i].pName;
                    RewardCommnet = string.Empty;
                }
            }

            m_QuestTipComment.text = descString;

            SetGetRewardBtn();
        }
        /// <summary>
        /// Sets the single-reward button from the tab and target. Achievements enable it only when
        /// nAchievement reaches uCost, and events always enable it. On quest tabs the order
        /// matters. cStep 1 wins with label 9204. On DAILY, MAIN and ACTIVITY, finish type 3 (label
        /// 9212) and types 20, 2, 1, 19 (label 9203) stay clickable so the click reaches the server
        /// check or CanNotGetReward. Any other target is disabled, and no target clears the label.
        /// </summary>
        void SetGetRewardBtn()
        {
            #region 업적
            if (m_WndType == WndType.ACHIEVEMENT)
            {
                if (
                    m_AchievementTarget != null &&
                    GData.PlayerParams.m_SelfData.nAchievement >= m_AchievementTarget.m_AchievementData.uCost
                    )
                {
                    m_GetRewardBtn.isEnabled = true;
                    m_GetRewardBtnPic.color = m_CanGetColor;
                    m_GetRewardBtnLabel.color = m_CanGetColor;
                }
                else
                {
                    m_GetRewardBtn.isEnabled = false;
                    m_GetRewardBtnPic.color = m_CanNotGetColor;
                    m_GetRewardBtnLabel.color = m_CanNotGetColor;
                }
            }
            #endregion
            #region 이벤트
            else if (m_WndType == WndType.BKEVENT)
            {
                m_GetRewardBtn.isEnabled = true;
                m_GetRewardBtnPic.color = m_CanGetColor;
                m_GetRewardBtnLabel.color = m_CanGetColor;
            }
            #endregion
            #region 퀘스트
            else
            {
                if (m_QuestTarget != null && m_QuestTarget.m_QuestDBData.cStep == 1)
                {
                    m_GetRewardBtn.isEnabled = true;
                    m_GetRewardBtnLabel.text = _STRINGDATA_.GetString(9204);
                    m_GetRewardBtnPic.color = m_CanGetColor;
                    m_GetRewardBtnLabel.color = m_CanGetColor;
                }
                else if ((m_WndType == WndType.DAILY || m_WndType == WndType.MAIN || m_WndType == WndType.ACTIVITY) && m_QuestTarget != null && m_QuestTarget.m_QuestData.cFinType1 == 3)
                {
                    m_GetRewardBtnLabel.text = _STRINGDATA_.GetString(9212);
                    m_GetRewardBtn.isEnabled = true;
                    m_GetRewardBtnPic.color = m_CanGetColor;
                    m_GetRewardBtnLabel.color = m_CanGetColor;
                }
                else if ((m_WndType == WndType.DAILY || m_WndType == WndType.MAIN || m_WndType == WndType.ACTIVITY) && m_QuestTarget != null && 
                            (m_QuestTarget.m_QuestData.cFinType1 == 20 || m_QuestTarget.m_QuestData.cFinType1 == 2 || m_QuestTarget.m_QuestData.cFinType1 == 1 || m_QuestTarget.m_QuestData.cFinType1 == 19))
                {
                    m_GetRewardBtn.isEnabled = true;
                    m_GetRewardBtnLabel.text = _STRINGDATA_.GetString(9203);
                    m_GetRewardBtnPic.color = m_CanGetColor;
                    m_GetRewardBtnLabel.color = m_CanGetColor;
                }
                else if ((m_WndType == WndType.DAILY || m_WndType == WndType.MAIN || m_WndType == WndType.ACTIVITY) && m_QuestTarget != null)
                {
                    m_GetRewardBtn.isEnabled = false;
                    m_GetRewardBtnLabel.text = _STRINGDATA_.GetString(9204);
                    m_GetRewardBtnPic.color = m_CanNotGetColor;
                    m_GetRewardBtnLabel.color = m_CanNotGetColor;
                }
                else if ((m_WndType == WndType.DAILY || m_WndType == WndType.MAIN || m_WndType == WndType.ACTIVITY))
                {
                    m_GetRewardBtnLabel.text = string.Empty;
                    m_GetRewardBtn.isEnabled = false;
                    m_GetRewardBtnPic.color = m_CanNotGetColor;
                    m_GetRewardBtnLabel.color = m_CanNotGetColor;
                }
                else
                {
                    // SUB with no target, or with a target not at cStep 1, lands here: the button
                    // is disabled and the label text is left as it was.
                    m_GetRewardBtn.isEnabled = false;
                    m_GetRewardBtnPic.color = m_CanNotGetColor;
                    m_GetRewardBtnLabel.color = m_CanNotGetColor;
                }
            }
            #endregion
        }
        /// <summary>
        /// The achievement tab hides take-all. The event tab enables it when any event in
        /// PlayerParams.m_BKEvents has cState 1. Quest tabs enable it when a listed row is at cStep
        /// 1 and passes bShowQuestObj.
        /// </summary>
        void SetGetAllRewardBtn()
        {
            #region 업적
            if (m_WndType == WndType.ACHIEVEMENT)
            {
                m_AllGetBtn.gameObject.SetActive(false);
            }
            #endregion
            #region 이벤트
            else if (m_WndType == WndType.BKEVENT)
            {
                m_AllGetBtn.gameObject.SetActive(true);

                if (GData.PlayerParams.m_BKEvents.Values.ToList().Find(r => r.cState == 1) != null)
                {
                    m_AllGetBtn.isEnabled = true;
                    m_GetAllRewardBtnLabel.color = m_CanGetColor;
                }
                else
                {
                    m_AllGetBtn.isEnabled = false;
                    m_GetAllRewardBtnLabel.color = m_CanNotGetColor;
                }
            }
            #endregion
            #region 퀘스트
            else
            {
                m_AllGetBtn.gameObject.SetActive(true);

                // Count calls bShowQuestObj only for rows at cStep 1, and bShowQuestObj sets the
                // button's visibility as a side effect. On MAIN the button is therefore hidden
                // again only when such a row exists.
                if (m_QuestObjList.Values.ToList().Count(r => (r.m_QuestDBData.cStep == 1 && bShowQuestObj(r.m_QuestData))) > 0)
                {
                    m_AllGetBtn.isEnabled = true;
                    m_GetAllRewardBtnLabel.color = m_CanGetColor;
                }
                else
                {
                    m_AllGetBtn.isEnabled = false;
                    m_GetAllRewardBtnLabel.color = m_CanNotGetColor;
                }
            }
            #endregion

            m_AllGetBtnLabel.text = _STRINGDATA_.GetString(4324);
        }

        /// <summary>
        /// Acts only while the tip is showing, and hands the close to BackKeys.PlayBackFunc instead
        /// of deactivating the tip here.
        /// </summary>
        public void CloseQuestTip(GameObject Obj)
        {
            if (m_QuestTip.gameObject.activeInHierarchy)
                BackKeys.self.PlayBackFunc();
        }

        /// <summary>
        /// count ends at the clicked slot's index because it is incremented before each comparison.
        /// It stays -1 only for an empty array; an object matching no slot leaves it at the last
        /// index.
        /// </summary>
        void ShowItemTip(GameObject Obj)
        {
            int count = -1;
            foreach (var btn in m_ShowItemTipBtn)
            {
                count += 1;
                if (btn == Obj)
                    break;
            }

            if (count == -1)
                return;

            _ITEMDATA_ tItem = null;

            #region 클릭된 객체별 아템 데이터 얻어옴
            // The event tab has no item lookup, so tItem stays null there and nothing opens.
            if (m_WndType == WndType.DAILY || m_WndType == WndType.SUB || m_WndType == WndType.MAIN || m_WndType == WndType.ACTIVITY)
            {
                if (m_QuestTarget != null)
                {
                    // count indexes m_Items directly, so the target's item array needs at least as
                    // many entries as there are slots.
                    tItem = m_QuestTarget.m_Items[count];
                }
            }
            else if (m_WndType == WndType.ACHIEVEMENT)
            {
                if (m_AchievementTarget != null)
                {
                    tItem = m_AchievementTarget.m_Items[count];
                }
            }
            #endregion

            if (tItem == null)
            {
                return;
            }
            #region 아이템 팁 띄어주는 부분
            GData.soundManager.PlaySound("click_normal", "ResDATA/SOUND");

            // An item tip opens only when no ItemDataWnd is already open.
            if (GeneralWnd<ItemDataWnd>.m_Self == null)
            {
                MainScreen.self.OpenItemTip(tItem);
            }
            #endregion
        }
        #endregion
        /// <summary>
        /// 애니메이션 관련 퀘스트 설명창 띄울때 켜진다
        /// </summary>
        /// <param name="bIn"></param>
        public void SetQuestTipPlay(bool bIn)
        {
            PlayAnim(bIn);
        }
        /// <summary>
        /// 리스트에서 테이블을 제거함
        /// </summary>
        /// <param name="uID"></param>
        #region Add, Remove 관련
        public void RemoveAchievementObj(uint uID)
        {
            // DestroyImmediate removes the row at once, so the child count below no longer
            // includes it. Dictionary.Remove does nothing when the key is absent.
            if (m_AchievementObjList.ContainsKey(uID))
            {
                DestroyImmediate(m_AchievementObjList[uID].gameObject);
            }

            m_AchievementObjList.Remove(uID);

            m_Grid.Reposition();
            // Scrolls to the y saved by OnClickGetRewardBtn or FinishAllQuest, plus 55.5 units,
            // instead of leaving the grid at the top.
            m_Grid.transform.parent.GetComponent<UIDraggablePanel>().MoveAbsolute(new Vector3(0, m_FocusY + 55.5f, 0));

            int count = 0;

            // Only active rows count toward the empty-list label.
            for (int i = 0; i < m_Grid.transform.childCount; ++i)
            {
                if (m_Grid.transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    ++count;
                }
            }

            m_NoQuestLabel.text = count > 0 ? string.Empty : _STRINGDATA_.GetString(5117);
        }

        /// <summary>
        /// Rows are refreshed in place or created. Events no longer in m_BKEvents are not removed
        /// here; only ClearOtherList on another tab destroys them.
        /// </summary>
        public void UpdateBKEventList()
        {
            // 다른 윈도우로 돌아온 경우 다른 윈도우 데이터 clear
            ClearOtherList();

            foreach (var Event in GData.PlayerParams.m_BKEvents.Values)
            {
                if (m_BKEventObjList.ContainsKey(Event.uID))
                {
                    m_BKEventObjList[Event.uID].UpdateData(Event);
                }
                else
                {
                    // New rows register ShowBKEventTip as their click callback, which is how a tap
                    // reaches the tip panel.
                    m_BKEventObjList.Add(Event.uID, BKEventObj.Create(m_Grid.transform, new Vector3(0, 0, 0), Event, ShowBKEventTip));
                }
            }
            SetGetAllRewardBtn();

            m_Grid.Reposition();
            m_Grid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
            // Here the empty label uses childCount, which includes inactive children, unlike the
            // achievement and quest lists.
            m_NoQuestLabel.text = m_Grid.transform.childCount > 0 ? string.Empty : _STRINGDATA_.GetString(5121);

            // The scroll hint appears at six or more event rows.
            m_ArrowObj.SetActive(m_BKEventObjList.Count >= 6);
        }

        public void UpdateAchievementList()
        {
            // 다른 윈도우로 돌아온 경우 다른 윈도우 데이터 clear
            ClearOtherList();

            // The first pass destroys rows for achievements already in the player's
            // m_AchievementData. The second pass creates rows for table achievements not in it,
            // skipping ones already listed, so the grid shows only achievements the player does
            // not yet have.
            foreach (var Achievement in GData.PlayerParams.m_AchievementData.Keys)
            {
                if (m_AchievementObjList.ContainsKey(Achievement))
                {
                    DestroyImmediate(m_AchievementObjList[Achievement].gameObject);
                    m_AchievementObjList.Remove(Achievement);
                }
            }

            foreach (var Achievement in _GAMEDATA_<uint, _ACHIEVEMENT_>.GetDataList())
            {
                if (GData.PlayerParams.m_AchievementData.ContainsKey(Achievement.id))
                    continue;

                if (m_AchievementObjList.ContainsKey(Achievement.id))
                    continue;

                m_AchievementObjList.Add(Achievement.id, AchievementObj.Create(m_Grid.transform, new Vector3(0, 0, 0), Achievement, ShowAchievementTip));
            }

            SetGetAllRewardBtn();

            m_Grid.Reposition();
            m_Grid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();

            int count = 0;

            for (int i = 0; i < m_Grid.transform.childCount; ++i)
            {
                if (m_Grid.transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    ++count;
                }
            }

            m_NoQuestLabel.text = count > 0 ? string.Empty : _STRINGDATA_.GetString(5117);

            m_ArrowObj.SetActive(m_AchievementObjList.Count >= 6);
        }

        /// <summary>
        /// 퀘스트 테이블과 현재 저장되어있는 리스트를 스캔하면서 서로 다른 부분을 없앰
        /// </summary>
        public void UpdateQuestList()
        {
            // count rises only for rows created in this call; refreshed rows do not raise it, so
            // the scroll hint at the end depends on newly created rows.
            int count = 0;
            // 다른 윈도우로 돌아온 경우 다른 윈도우 데이터 clear
            ClearOtherList();

            // 개행 보낼 때 정지 상태인 퀘스트 리스트만 돌면서 list에 저장되어있으면 reset해주고 아니면 없애줌
            foreach (var Quest in GData.PlayerParams.m_QuestData.Values.ToList().FindAll(r => r.cStep == 2 || r.cStep == 3))
            {
                // Quests at cStep 2 or 3 lose their rows.
                if (m_QuestObjList.ContainsKey(Quest.uQuestID))
                {
                    DestroyImmediate(m_QuestObjList[Quest.uQuestID].gameObject);
                    m_QuestObjList.Remove(Quest.uQuestID);
                }
            }

            // 대부분의 케이스가 진행중이니까 완료상태가 아닌 퀘스트 리스트만 돌면서 list에 저장되어있으면 reset해주고 아니면 생성해줌
            foreach (var Quest in GData.PlayerParams.m_QuestData.Values)
            {
                if (Quest.cStep == 2 || Quest.cStep == 3)
                    continue;

                // Skipped: quests with no table entry, and quests whose table cOpen is 0 unless
                // they are at cStep 1.
                _QUESTDATA_ pQuestData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(Quest.uQuestID);
                if (pQuestData == null || ((pQuestData.cOpen == 0) && Quest.cStep != 1))
                    continue;
                if (m_QuestObjList.ContainsKey(Quest.uQuestID))
                {
                    // Existing rows take the new record and refresh their name. While a newbie
                    // guide window is open, rows at cStep 1 get a touch box.
                    m_QuestObjList[Quest.uQuestID].m_QuestDBData = Quest;
                    m_QuestObjList[Quest.uQuestID].ChangeName();

                    // 뉴비 뉴비용 테이블 설정
                    if (NewHandWnd.m_Self != null && Quest.cStep == 1)
                        NewHandWnd.AddTouchBox(m_QuestObjList[Quest.uQuestID].m_Base.transform, new Vector3(-160, 95, -16), new Vector3(320, 187, 1));
                }
                else
                {
                    // New rows are created only for quests that belong to the current tab. For new
                    // rows, the guide touch box is added only while the guide's current group has
                    // uGroup 40.
                    if (bShowQuestObj(pQuestData))
                    {
                        m_QuestObjList.Add(Quest.uQuestID, QuestObj.Create(m_Grid.transform, new Vector3(0, 0, 0), Quest, ShowQuestTip));

                        // 뉴비 뉴비 용 테이블 설정
                        if (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group[NewHandWnd.m_Self.m_uPlayIndexMax].uGroup == 40 && Quest.cStep == 1)
                            NewHandWnd.AddTouchBox(m_QuestObjList[Quest.uQuestID].m_Base.transform, new Vector3(-160, 95, -16), new Vector3(320, 187, 1));

                        m_QuestObjList[Quest.uQuestID].gameObject.SetActive(true);
                        ++count;
                    }
                }
            }

            // Both button updates run after the rows are rebuilt, because each reads the rebuilt
            // state.
            SetGetRewardBtn();
            SetGetAllRewardBtn();

            m_Grid.Reposition();
            m_Grid.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();

            int i1 = 0;
            for (int i = 0; i < m_Grid.transform.childCount; ++i)
            {
                if (m_Grid.transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    ++i1;
                }
            }

            m_NoQuestLabel.text = i1 > 0 ? string.Empty : _STRINGDATA_.GetString(5117);

            m_ArrowObj.SetActive(count >= 6);
        }

        /// <summary>
        /// 해당 퀘스트 리스트에 보여져야할 퀘스트의 리스트인지 판단
        /// </summary>
        /// <param name="QuestData">판단하려는 퀘스트 데이터</param>
        /// <returns></returns>
        public bool bShowQuestObj(_QUESTDATA_ QuestData)
        {
            // Besides deciding whether a quest's cType belongs to the tab (DAILY 4 or 5, ACTIVITY
            // 6, MAIN 1, SUB 2), this sets the take-all button's visibility: hidden on MAIN, shown
            // on the other quest tabs. ACHIEVEMENT and BKEVENT return false without touching the
            // button.
            switch (m_WndType)
            {
                case WndType.DAILY:
                    m_AllGetBtn.gameObject.SetActive(true);
                    return QuestData.cType == 5 || QuestData.cType == 4;
                case WndType.ACTIVITY:
                    m_AllGetBtn.gameObject.SetActive(true);
                    return QuestData.cType == 6;
                case WndType.MAIN:
                    m_AllGetBtn.gameObject.SetActive(false);
                    return QuestData.cType == 1;
                case WndType.SUB:
                    m_AllGetBtn.gameObject.SetActive(true);
                    return QuestData.cType == 2;
                default:
                    break;
            }
            return false;
        }
        #endregion
        #region UI_Btn Func
        /// <summary>
        /// 모든 보상 받기
        /// </summary>
        /// <param name="Obj"></param>
        void FinishAllQuest(GameObject Obj)
        {
            // 스크롤이 첫 위치로 이동하기 때문에 위치 저장
            m_FocusY = m_Grid.transform.parent.GetComponent<UIDraggablePanel>().panel.transform.localPosition.y;

            // Event batch: IDs of active rows whose cState is 1. The packet is posted even when
            // the list is empty.
            if (m_WndType == WndType.BKEVENT)
            {
                List<uint> tList = new List<uint>();

                foreach (var Event in m_BKEventObjList.Values.ToArray())
                {
                    if (Event != null && Event.gameObject.activeInHierarchy)
                    {
                        if (Event.m_BKEventData.cState == 1)
                        {
                            tList.Add(Event.m_BKEventData.uID);
                        }
                    }
                }
                C2M_GetEventVitem protocol = new C2M_GetEventVitem();
                protocol.uBKEventID = tList.ToArray();
                protocol.uDeviceID = SystemInfo.deviceUniqueIdentifier;
                NetworkTask.PostPacket(protocol);
            }
            else
            {
                // Quest batch: quests at cStep 1 that belong to the tab and have uEDTalk 0; quests
                // with a nonzero uEDTalk are skipped. The packet goes out only when at least one
                // ID is collected.
                List<uint> tList = new List<uint>();

                foreach (var Quest in GData.PlayerParams.m_QuestData.Values)
                {
                    var pData = _GAMEDATA_<uint, _QUESTDATA_>.GetData(Quest.uQuestID);

                    if (Quest.cStep == 1 && bShowQuestObj(pData))
                    {
                        if (pData.uEDTalk == 0)
                        {
                            tList.Add(pData.id);
                        }
                    }
                }

                #region 패킷 호출
                if (tList.Count != 0)
                {
                    C2M_FinishQuest tData = new C2M_FinishQuest();
                    tData.uQuestIDs = tList.ToArray();

                    NetworkTask.PostPacket(tData);
                }
                #endregion
            }
        }
        #endregion
        /// <summary>
        /// 다른 창의 리스트를 날림
        /// </summary>
        void ClearOtherList()
        {
            // Quest rows survive only on MAIN, DAILY and SUB. ACTIVITY clears them like the
            // achievement and event tabs do, so the activity list is rebuilt from scratch on each
            // update. Achievement and event rows survive only on their own tab.
            if (m_WndType != WndType.MAIN && m_WndType != WndType.DAILY &&
                m_WndType != WndType.SUB)
            {
                foreach (var a in m_QuestObjList.Values)
                {
                    DestroyImmediate(a.gameObject);
                }
                m_QuestObjList.Clear();
            }

            if (m_WndType != WndType.ACHIEVEMENT)
            {
                foreach (var a in m_AchievementObjList.Values)
                {
                    DestroyImmediate(a.gameObject);
                }
                m_AchievementObjList.Clear();
            }

            if (m_WndType != WndType.BKEVENT)
            {
                foreach (var a in m_BKEventObjList.Values)
                {
                    DestroyImmediate(a.gameObject);
                }
                m_BKEventObjList.Clear();
            }
        }
        void SetQuestTipFalse()
        {
            m_QuestTip.SetActive(false);
        }
        /// <summary>
        /// 창마다 다른 wnd 세팅
        /// </summary>
        /// <param name="WndType"></param>
        public void SetWndType(WndType WndType)
        {
            // Only stores the tab; nothing is redrawn until ObjShow(true) runs Init and
            // UpdateDate.
            m_WndType = WndType;
        }

        public void SetAchievementPoint()
        {
            m_AchievementPoint.text = GData.PlayerParams.m_SelfData.nAchievement.ToString();
        }
        #region Etc
        /// <summary>
        /// Per-tab offset added to the saved title position; DAILY gets no offset. ACHIEVEMENT is
        /// the only tab shifted in x, by (18, -28, 0).
        /// </summary>
        public Vector3 TitleSpriteOffset()
        {
            Vector3 res = Vector3.zero;

            switch (m_WndType)
            { // 업적과 퀘스트 위치 다름.
                case WndType.ACTIVITY:
                    res.Set(0, -33, 0);
                    break;
                case WndType.MAIN:
                    res.Set(0, -25, 0);
                    break;
                case WndType.SUB:
                    res.Set(0, -12, 0);
                    break;
                case WndType.ACHIEVEMENT:
                    res.Set(18, -28, 0);
                    break;
                case WndType.BKEVENT:
                    res.Set(0, -31, 0);
                    break;
                default:
                    break;
            }

            return res;
        }
        #endregion
        #region Anim 관련
        /// <summary>
        /// Replaces the fade tween on m_BackBlack and switches the tip. Opening fades alpha from
        /// 0.5 to 1 over 0.2 seconds, and closing from 1 to 0.5. BoxColliders in the tip, inactive
        /// ones included, are enabled only while it is open. The tip GameObject is switched at the
        /// end of the call, so only m_BackBlack fades.
        /// </summary>
        public void PlayAnim(bool bForward)
        {
            // Unity's Destroy removes the old tween at the end of the frame, after the new one has
            // already been added.
            if (m_BackBlackAlpha != null)
                Destroy(m_BackBlackAlpha);

            m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();

            var colliders = m_QuestTip.GetComponentsInChildren<BoxCollider>(true);
            if (colliders != null)
            {
                foreach (var collider in colliders)
                {
                    if (collider != null)
                        collider.enabled = bForward;
                }
            }
            if (bForward)
            {
                m_BackBlackAlpha.from = 0.5f;
                m_BackBlackAlpha.to = 1f;
                m_BackBlackAlpha.duration = 0.2f;
            }
            else
            {
                m_BackBlackAlpha.from = 1f;
                m_BackBlackAlpha.to = 0.5f;
                m_BackBlackAlpha.duration = 0.2f;
            }

            m_BackBlackAlpha.Play(true);

            m_QuestTip.SetActive(bForward);
        }
        #endregion
    }
