/*
 * Drives a three-tab friend window: the friend list, incoming and outgoing requests, and random
 * players to add. Tab buttons call SetWndType and then ObjShow, which runs Init once and rebuilds
 * the list through UpdateFriendList. UpdateFriendList lays out one FriendObj per visible entry
 * inside a scrollable panel and keeps a separate scroll position per tab in m_PreFocus. Each
 * frame, LateUpdate culls entries outside the panel's clip area and loads their data the first
 * time they come into view. The other buttons post server packets for invites, searches, link
 * boxes, pushes and share gifts, or show alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class FriendWnd : GeneralWnd<FriendWnd>
{
    public GameObject m_FriendListArea;
    public UILabel m_MyInviteID;

    private bool m_bInit = false;

    public WndType m_WndType = WndType.FRIEND_MENU;
    public WndType m_LastWndType = WndType.FRIEND_MENU;

    public GameObject m_FindFriendBtn;
    public GameObject m_FindFriendbyNameBtn;
    public GameObject m_GetLinkBtn;
    public GameObject m_PushAllFriendBtn;
    public GameObject m_CloseInputWndBtn;
    public GameObject m_OpenInputWndBtn;
    public GameObject m_InputWnd;
    public GameObject m_FriendListBtn;
    public GameObject m_SearchFriendBtn;
    public GameObject m_CheckFriendBtn;
    public GameObject m_ShareToLineBtn;
    public GameObject m_OpenShareWndBtn;
    public GameObject m_ShareToTwitterBtn;
    public GameObject m_ShareWnd;
    public GameObject m_CloseShareWndBtn;

    public UIInput m_Input;
    public UILabel m_InputStatus;
    public UILabel m_FriendNum;

    public UILabel m_FriendApply;
    public UILabel m_GetLink;

    public UISprite m_FriendListBg;
    public UISprite m_SearchFriendBg;
    public UISprite m_CheckFriendBg;

    public UIDraggablePanel m_Reset;

    public TweenPosition m_ListPostion;
    public TweenPosition m_SearchPosition;
    public TweenPosition m_CheckPosition;

    /// <summary>
    /// Live entry objects, keyed by the same key as the SortedList each entry came from;
    /// UpdateFriendList destroys and rebuilds the whole set on every refresh.
    /// </summary>
    public Dictionary<long, FriendObj> m_FriendObjList = new Dictionary<long, FriendObj>();

    /// <summary>
    /// Remembered local position of the draggable panel for each tab, so moving between tabs keeps
    /// each tab's scroll offset.
    /// </summary>
    public Dictionary<WndType, Vector3> m_PreFocus = new Dictionary<WndType, Vector3>();

    /// <summary>
    /// Wires every button. In the JP region the name search is hidden and the ID search button is
    /// moved to take its place. The unaccepted-request badge is also refreshed here.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_GetLinkBtn).onClick = IsGetLinkBox;
        UIEventListener.Get(m_PushAllFriendBtn).onClick = PushAllFriend;
        UIEventListener.Get(m_FindFriendBtn).onClick = FindFriend;
        UIEventListener.Get(m_CloseInputWndBtn).onClick = CloseInputWnd;
        UIEventListener.Get(m_OpenInputWndBtn).onClick = OpenInputWnd;
        UIEventListener.Get(m_FindFriendbyNameBtn).onClick = FindFriendByName;

        UIEventListener.Get(m_FriendListBtn).onClick = OpenFriendList;
        UIEventListener.Get(m_SearchFriendBtn).onClick = OpenSearchWnd;
        UIEventListener.Get(m_CheckFriendBtn).onClick = OpenCheckWnd;

        UIEventListener.Get(m_OpenShareWndBtn).onClick = OnOpenShareWnd;
        UIEventListener.Get(m_CloseShareWndBtn).onClick = OnCloseShareWnd;
        UIEventListener.Get(m_ShareToLineBtn).onClick = OnShareToLine;
        UIEventListener.Get(m_ShareToTwitterBtn).onClick = OnShareToTwitter;

        if (GData.CheckCountry_JP())
        {
            m_FindFriendbyNameBtn.SetActive(false);
            m_FindFriendBtn.transform.localPosition = new Vector3(0, 50f, -8f);
        }
        CountObj.ShowCountObj(CountObj.CountType.FRIEND_UNACCEPT, GData.PlayerParams.GetUnacceptFriendCount());
    }

    void OnCloseShareWnd(GameObject obj)
    {
        m_ShareWnd.SetActive(false);
    }

    void OnOpenShareWnd(GameObject obj)
    {
        m_ShareWnd.SetActive(true);
    }

    void OnShareToTwitter(GameObject obj)
    {
        // The gift packet is posted only when no share record has cShareTwitter set, including
        // when there are no records at all. The native share runs in both cases.
        bool needClaim = true;
        if (GData.PlayerParams.m_FbshareData.Length > 0)
        {
            for (int i = 0; i < GData.PlayerParams.m_FbshareData.Length; i++)
            {
                if (GData.PlayerParams.m_FbshareData[i].cShareTwitter == 1)
                {
                    needClaim = false;
                    break;
                }
            }
            if (needClaim)
            {
                C2M_GetTwitterShareGift packet = new C2M_GetTwitterShareGift();
                NetworkTask.PostPacket(packet);
            }
        }
        else
        {
            C2M_GetTwitterShareGift packet = new C2M_GetTwitterShareGift();
            NetworkTask.PostPacket(packet);
        }

        Native.ShareViaTwitter(_STRINGDATA_.GetString(5272u));
    }

    void OnShareToLine(GameObject obj)
    {
        // Same claim check as the Twitter handler, using cShareLine. Here the native share is
        // called only when a record already shows the gift as claimed; otherwise only the gift
        // packet is posted.
        bool needClaim = true;
        if (GData.PlayerParams.m_FbshareData.Length > 0)
        {
            for (int i = 0; i < GData.PlayerParams.m_FbshareData.Length; i++)
            {
                if (GData.PlayerParams.m_FbshareData[i].cShareLine == 1)
                {
                    needClaim = false;
                    break;
                }
            }
            if (needClaim)
            {
                C2M_GetLineShareGift packet = new C2M_GetLineShareGift();
                NetworkTask.PostPacket(packet);
            }
            else
            {
                Native.ShareViaLINE(_STRINGDATA_.GetString(5272u));
            }
        }
        else
        {
            C2M_GetLineShareGift packet = new C2M_GetLineShareGift();
            NetworkTask.PostPacket(packet);
        }
    }

    public void OpenFriendList(GameObject obj)
    {
        SetWndType(WndType.FRIEND_MENU);
        ObjShow(true);
    }

    void OpenCheckWnd(GameObject obj)
    {
        SetWndType(WndType.CONFIRM_FRIEND);
        ObjShow(true);
    }

    void OpenSearchWnd(GameObject obj)
    {
        UpdateRandomFriendData(true);
    }

    /// <summary>
    /// Asks the server for a new batch of random players when the cached refresh time has passed,
    /// or, with bZeroCheck, when the cache is empty. The request is tagged FRIEND_WND. If neither
    /// holds, the cached data is shown at once by switching to the search tab. The request path
    /// does not switch the tab here.
    /// </summary>
    public void UpdateRandomFriendData(bool bZeroCheck)
    {
        if (GData.PlayerParams.lNextUpdateRandomFriendTime < GData.PlayerParams.GetServerTimeTicks() || (bZeroCheck && GData.PlayerParams.m_RandomFriendDatas.Count == 0))
        {
            C2M_GetRandomFriend packet = new C2M_GetRandomFriend();
            packet.GetAndSetOpenWhat = C2M_GetRandomFriend.OPEN_WHAT.FRIEND_WND;
            NetworkTask.PostPacket(packet);
        }
        else
        {
            SetWndType(WndType.FIND_FRIEND);
            ObjShow(true);
        }
    }

    /// <summary>
    /// Culls list entries against the panel's clip rectangle (centre x,y, size z,w). With clipRange
    /// (0,0,640,600) and the list area at y 0, x runs from -320 to 320 and y from -380 to 380,
    /// counting the 80-unit margin.
    /// </summary>
    private void UpdateWidges()
    {
        float left = m_Reset.panel.clipRange.x - m_Reset.panel.clipRange.z * 0.5f;
        float right = m_Reset.panel.clipRange.x + m_Reset.panel.clipRange.z * 0.5f;
        float up = m_Reset.panel.clipRange.y - m_Reset.panel.clipRange.w * 0.5f - m_FriendListArea.transform.localPosition.y - 80.0f;
        float down = m_Reset.panel.clipRange.y + m_Reset.panel.clipRange.w * 0.5f - m_FriendListArea.transform.localPosition.y + 80.0f;

        foreach (FriendObj pObj in m_FriendObjList.Values)
        {
            // Entries are created disabled, so a false-to-true change marks the first time an
            // entry is in view. Only then are its data and hero ball filled in, which keeps
            // off-screen entries cheap.
            bool bVisibleCache = pObj.enabled;
            pObj.enabled = ((pObj.m_Center.x >= left && pObj.m_Center.x <= right)
                         && (pObj.m_Center.y >= up && pObj.m_Center.y <= down));
            if ((!bVisibleCache) && pObj.enabled)
            {
                pObj.SetData();
                pObj.m_HeroBall.UpdateDataForFriend(pObj.m_FriendData.friendDbHeroData);
            }

            // Only visible entries are placed at their layout centre; hidden ones keep whatever
            // position they had.
            if (pObj.enabled)
            {
                pObj.transform.localPosition = pObj.m_Center;
            }          
        }
        m_Reset.panel.Refresh();
    }

    /// <summary>
    /// Culling runs after the frame's movement and only while the panel reports that visibility
    /// checking is on.
    /// </summary>
    void LateUpdate()
    {
        if (m_Reset.panel.CheckVisibility) 
            UpdateWidges();
    }

    /// <summary>
    /// Runs once per window instance. The labels are split by Substring(0,2) and Substring(2,2)
    /// into two-line text, so those strings need at least four characters or Substring throws. The
    /// JP region shows the link label unsplit. The share button follows the server's system switch
    /// flag.
    /// </summary>
    void Init()
    {
        if (!m_bInit)
        {
            m_MyInviteID.text = _STRINGDATA_.GetString(5232u) + SVR_DEFINE.LoginID2InviteID(GData.PlayerParams.m_SelfData.login_id);
            string ApplyString = _STRINGDATA_.GetString(5233u);
            string GetLinkString = _STRINGDATA_.GetString(5235u);

            m_FriendApply.text = ApplyString.Substring(0, 2) + "  " + '\n' + "  " + ApplyString.Substring(2, 2);
            m_GetLink.text = GData.CheckCountry_JP() ? GetLinkString : GetLinkString.Substring(0, 2) + "  " + '\n' + "  " + GetLinkString.Substring(2, 2);
            m_ShareToLineBtn.SetActive(GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.COMMUNITY_SHARE_BUTTON));
            m_bInit = true;

            m_ShareWnd.SetActive(false);
        }
    }

    /// <summary>
    /// Showing the window activates it, plays a sound, runs the one-time Init, and rebuilds the
    /// list for the current tab. Hiding only deactivates it.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            GData.soundManager.PlayLvUpTake();

            Init();
            UpdateDate();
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
    /// Rebuilds the list and closes the ID input popup on every show.
    /// </summary>
    void UpdateDate()
    {
        UpdateFriendList();

        m_InputWnd.SetActive(false);
    }

    public enum WndType
    {
        FRIEND_MENU,
        CONFIRM_FRIEND,
        FIND_FRIEND,
    }

    /// <summary>
    /// Plays the current tab's tween in reverse before switching, records that tab in
    /// m_LastWndType, then highlights the new tab's sprite and plays its tween forward. It does not
    /// rebuild the list; callers follow it with ObjShow. All three tabs hide the push-all button
    /// and show the input button.
    /// </summary>
    public void SetWndType(WndType WndType)
    {
        switch (m_WndType)
        {
            case WndType.FRIEND_MENU:
                m_ListPostion.Play(false);
                break;
            case WndType.CONFIRM_FRIEND:
                m_CheckPosition.Play(false);
                break;
            case WndType.FIND_FRIEND:
                m_SearchPosition.Play(false);
                break;
        }

        m_LastWndType = m_WndType;
        m_WndType = WndType;

        if (m_WndType == WndType.FRIEND_MENU)
        {
            m_PushAllFriendBtn.SetActive(false);
            m_OpenInputWndBtn.SetActive(true);

            m_FriendListBg.LoadAndSetIconExbyAtlas("Paging_show", "ui16");
            m_SearchFriendBg.LoadAndSetIconExbyAtlas("Paging_close", "ui16");
            m_CheckFriendBg.LoadAndSetIconExbyAtlas("Paging_close", "ui16");

            m_ListPostion.Play(true);
        }
        else if (m_WndType == WndType.FIND_FRIEND)
        {
            m_PushAllFriendBtn.SetActive(false);
            m_OpenInputWndBtn.SetActive(true);

            m_FriendListBg.LoadAndSetIconExbyAtlas("Paging_close", "ui16");
            m_SearchFriendBg.LoadAndSetIconExbyAtlas("Paging_show", "ui16");
            m_CheckFriendBg.LoadAndSetIconExbyAtlas("Paging_close", "ui16");

            m_SearchPosition.Play(true);
        }
        else if (m_WndType == WndType.CONFIRM_FRIEND)
        {
            m_PushAllFriendBtn.SetActive(false);
            m_OpenInputWndBtn.SetActive(true);

            m_CheckFriendBg.LoadAndSetIconExbyAtlas("Paging_show", "ui16");
            m_SearchFriendBg.LoadAndSetIconExbyAtlas("Paging_close", "ui16");
            m_FriendListBg.LoadAndSetIconExbyAtlas("Paging_close", "ui16");

            m_CheckPosition.Play(true);
        }
    }

    void CloseInputWnd(GameObject Obj)
    {
        m_InputWnd.SetActive(false);
    }

    /// <summary>
    /// On a tab's first visit the panel is set to (0,-20,-100) and that position is stored. If the
    /// previous tab was the same one, this is a refresh, so the current scroll is saved. Otherwise
    /// the tab's saved scroll is restored.
    /// </summary>
    public void UpdateFriendList()
    {
        if (m_WndType == WndType.FRIEND_MENU)
        {
            if (!m_PreFocus.ContainsKey(WndType.FRIEND_MENU))
            {
                m_Reset.gameObject.transform.localPosition = new Vector3(0, -20f, -100.0f);
                m_PreFocus.Add(WndType.FRIEND_MENU, m_Reset.gameObject.transform.localPosition);
                m_Reset.gameObject.transform.localPosition = m_PreFocus[WndType.FRIEND_MENU];
            }
            else if (m_LastWndType == WndType.FRIEND_MENU)
            {
                m_PreFocus[WndType.FRIEND_MENU] = m_Reset.gameObject.transform.localPosition;
            }
            else
            {
                m_Reset.gameObject.transform.localPosition = m_PreFocus[WndType.FRIEND_MENU];
            }
        }
        if (m_WndType == WndType.FIND_FRIEND)
        {
            if (!m_PreFocus.ContainsKey(WndType.FIND_FRIEND))
            {
                m_Reset.gameObject.transform.localPosition = new Vector3(0, -20f, -100.0f);
                m_PreFocus.Add(WndType.FIND_FRIEND, m_Reset.gameObject.transform.localPosition);
                m_Reset.gameObject.transform.localPosition = m_PreFocus[WndType.FIND_FRIEND];
            }
            else if (m_LastWndType == WndType.FIND_FRIEND)
            {
                m_PreFocus[WndType.FIND_FRIEND] = m_Reset.gameObject.transform.localPosition;
            }
            else
            {
                m_Reset.gameObject.transform.localPosition = m_PreFocus[WndType.FIND_FRIEND];
            }
        }
        if (m_WndType == WndType.CONFIRM_FRIEND)
        {
            if (!m_PreFocus.ContainsKey(WndType.CONFIRM_FRIEND))
            {
                m_Reset.gameObject.transform.localPosition = new Vector3(0, -20f, -100.0f);
                m_PreFocus.Add(WndType.CONFIRM_FRIEND, m_Reset.gameObject.transform.localPosition);
                m_Reset.gameObject.transform.localPosition = m_PreFocus[WndType.CONFIRM_FRIEND];
            }
            else if (m_LastWndType == WndType.CONFIRM_FRIEND)
            {
                m_PreFocus[WndType.CONFIRM_FRIEND] = m_Reset.gameObject.transform.localPosition;
            }
            else
            {
                m_Reset.gameObject.transform.localPosition = m_PreFocus[WndType.CONFIRM_FRIEND];
            }
        }

        bool bNoFriendInSp = false;
        // World position taken before the rebuild; later used to refocus the clip range when the
        // list is long enough to scroll.
        Vector3 backPos = m_Reset.gameObject.transform.position;


        // Re-centres the clip area at the origin and keeps its size, so the culling bounds start
        // from a known place.
        m_Reset.panel.clipRange = new Vector4(0, 0, m_Reset.panel.clipRange.z, m_Reset.panel.clipRange.w);


        // Removes any running SpringPanel so that a spring left over from the old list does not
        // keep moving the panel after the reset.
        SpringPanel pSprintPanel = m_Reset.gameObject.GetComponent<SpringPanel>();
        if (null != pSprintPanel) Destroy(pSprintPanel);

        if (m_FriendObjList.Count() != 0)
        {
            foreach (var friend in m_FriendObjList.Values)
            {
                DestroyObject(friend.gameObject);
            }
        }
        else
        {
            // An empty old list means there was no usable scroll position, so a fixed fallback is
            // used and recorded.
            backPos = new Vector3(0f, 15f, -100.0f);
            bNoFriendInSp = true;
        }

        m_FriendObjList.Clear();

        int iFriendRequestNum = 0;
        SortedList<long, CLIENT_FRIEND_DATA> listRandomFriendDatas = GData.PlayerParams.m_RandomFriendDatas;
        SortedList<long, CLIENT_FRIEND_DATA> listFriendDatas = GData.PlayerParams.m_FriendDatas;
        List<CLIENT_FRIEND_DATA> listSortedFriendDatas = new List<CLIENT_FRIEND_DATA>();
        List<long> lSortedFriendInviteIDs = new List<long>();
        if (m_WndType == WndType.FIND_FRIEND)//随机玩家
        {
            // LINQ OrderBy is a stable sort, so the result is ordered by uStatus ascending, and
            // entries with the same status keep the newest-login-first order from the first sort.
            foreach (KeyValuePair<long, CLIENT_FRIEND_DATA> friendata in listRandomFriendDatas.OrderByDescending(e => e.Value.lLastLoginTime).OrderBy(e => e.Value.dbFriendData.uStatus))
            {
                if (bShowFriendObj(friendata.Value.dbFriendData.uStatus))
                {
                    listSortedFriendDatas.Add(friendata.Value);
                    lSortedFriendInviteIDs.Add(friendata.Key);
                }
                if (friendata.Value.dbFriendData.uStatus == (byte)DB_FRIEND_DATA.FAID_UNACCEPT && m_WndType == WndType.CONFIRM_FRIEND)
                    iFriendRequestNum += 1;
            }
        }
        else//已有好友
        {
            //0 普通玩家
            foreach (KeyValuePair<long, CLIENT_FRIEND_DATA> friendata in listFriendDatas.OrderByDescending(e => e.Value.lLastLoginTime).OrderBy(e => e.Value.dbFriendData.uStatus))
            {
                // Entries without the SPECIAL flag are listed first and flagged ones after, in a
                // second pass. The two filters cannot both match, so no key is added twice to
                // m_FriendObjList.
                if (bShowFriendObj(friendata.Value.dbFriendData.uStatus) && (friendata.Value.dbFriendData.uFlag & (uint)CLIENT_FRIEND_DATA.CLIENT_FRIEND_DATA_FLAG.SPECIAL) == 0)
                {
                    listSortedFriendDatas.Add(friendata.Value);
                    lSortedFriendInviteIDs.Add(friendata.Key);
                    if (friendata.Value.dbFriendData.uStatus == (byte)DB_FRIEND_DATA.FAID_UNACCEPT && m_WndType == WndType.CONFIRM_FRIEND)
                        iFriendRequestNum += 1;
                }
            }

            //1 特殊玩家
            foreach (KeyValuePair<long, CLIENT_FRIEND_DATA> friendata in listFriendDatas.OrderByDescending(e => e.Value.lLastLoginTime).OrderBy(e => e.Value.dbFriendData.uStatus))
            {
                if (bShowFriendObj(friendata.Value.dbFriendData.uStatus) && (friendata.Value.dbFriendData.uFlag & (uint)CLIENT_FRIEND_DATA.CLIENT_FRIEND_DATA_FLAG.SPECIAL) != 0)
                {
                    listSortedFriendDatas.Add(friendata.Value);
                    lSortedFriendInviteIDs.Add(friendata.Key);
                    if (friendata.Value.dbFriendData.uStatus == (byte)DB_FRIEND_DATA.FAID_UNACCEPT && m_WndType == WndType.CONFIRM_FRIEND)
                        iFriendRequestNum += 1;
                }
            }
        }



        // Entries are built as six interleaved chains. Chain i holds indices i, i+6, i+12 and so
        // on; the first entry of a chain is created and each later one is cloned from the previous
        // entry of the same chain. With 8 entries, chains 0 and 1 hold {0,6} and {1,7}, and chains
        // 2 to 5 hold one entry each.
        for (int i = 0; i < 6; ++i)
        {
            FriendObj pLastObj = null;
            int iIndex = 0;
            for (int index = iIndex * 6 + i; index < listSortedFriendDatas.Count; ++iIndex, index = iIndex * 6 + i)
            {
                // Rows are spaced 150 units downward by their overall index, whichever chain they
                // are in, so index 7 sits at y -1050.
                Vector3 Pos = new Vector3(0, (0 - 150) * index, -5.0f);
                if (pLastObj == null)
                {
                    FriendObj pFriendObj = FriendObj.Create(m_FriendListArea.transform, Pos, listSortedFriendDatas[index]);
                    m_FriendObjList.Add(lSortedFriendInviteIDs[index], pFriendObj);
                    pLastObj = pFriendObj;
                }
                else
                {
                    pLastObj = FriendObj.Clone(pLastObj, Pos, listSortedFriendDatas[index]);
                    m_FriendObjList.Add(lSortedFriendInviteIDs[index], pLastObj);
                }
                // Starting disabled lets the UpdateWidges call below detect each entry's first
                // appearance and load its data.
                pLastObj.enabled = false;
            }
        }
        UpdateWidges();
        // Stores the position after the rebuild, so a later refresh of this tab restores this
        // scroll.
        m_PreFocus[m_WndType] = m_Reset.gameObject.transform.localPosition;

        // With four or fewer entries dragging is turned off. If the old list had entries, the
        // panel is also moved to a fixed world position. With more entries, dragging is enabled
        // and the clip area is shifted using backPos.
        if (m_FriendObjList.Count <= 4)
        {
            if (!bNoFriendInSp)
            {
                m_Reset.gameObject.transform.position = new Vector3(0, -5.5f, -400.0f);
                backPos = new Vector3(0f, 15f, -100.0f);
            }
            m_Reset.enabled = false;
        }
        else
        {
            m_Reset.enabled = true;
            FocusToPosition(backPos);
        }

        // Marks the refresh as done for this tab, so the next UpdateFriendList on the same tab
        // takes the save-current-scroll branch.
        m_LastWndType = m_WndType;

        // Shows the confirmed-friend count against the base limit plus the tech bonus, for example
        // "12 / 25".
        m_FriendNum.text = GData.PlayerParams.GetFriendNum() + " / " + (GData.PlayerParams.GetFriendLimit() + GData.PlayerParams.GetTechFriendLimitAdd()).ToString();
    }

    /// <summary>
    /// Entries being removed are hidden in every tab. Otherwise the tab decides: the list shows
    /// confirmed relations, the check tab shows requests in either direction, and search shows
    /// DB_FRIEND_DATA.RANDOM only.
    /// </summary>
    public bool bShowFriendObj(uint uStatus)
    {
        switch (uStatus)
        {
            case (uint)DB_FRIEND_DATA.DIARY_RESET_DELETE:
                return false;
            default:
                break;
        }
        // A tab value outside the three known ones hides every entry.
        switch (m_WndType)
        {
            case WndType.FRIEND_MENU:
                if (uStatus != (uint)DB_FRIEND_DATA.FRIEND)
                    return false;
                break;
            case WndType.CONFIRM_FRIEND:
                if (uStatus != (uint)DB_FRIEND_DATA.FAID_UNACCEPT
                    && uStatus != (uint)DB_FRIEND_DATA.AID_UNACCEPT)
                    return false;
                break;
            case WndType.FIND_FRIEND:
                if (uStatus != (uint)DB_FRIEND_DATA.RANDOM)
                    return false;
                break;
            default:
                return false;
        }
        return true;
    }

    public void SetTitleBtn()
    {
        switch (m_WndType)
        {
            case WndType.FRIEND_MENU:
                break;
            case WndType.CONFIRM_FRIEND:
                break;
            case WndType.FIND_FRIEND:
                break;
        }
    }

    /// <summary>
    /// With no link boxes an alert is shown and nothing is sent. Otherwise a yes/no dialog shows
    /// the count formatted as "count/500", and yes calls GetLinkBox.
    /// </summary>
    private void IsGetLinkBox(GameObject Obj)
    {
        if (GData.PlayerParams.m_SelfData.nLinkBox == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5248u));
            return;
        }

        AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), string.Format(_STRINGDATA_.GetString(5236u), (GData.PlayerParams.m_SelfData.nLinkBox + "/" + 500)), GetLinkBox, null, _STRINGDATA_.GetString(5237u), _STRINGDATA_.GetString(5238u));
    }

    void GetLinkBox()
    {
        C2M_GetLinkBox packet = new C2M_GetLinkBox();
        NetworkTask.PostPacket(packet);
    }

    /// <summary>
    /// The collected IDs are used only to decide whether any confirmed friend still lacks the PUSH
    /// flag. The packet itself carries no IDs, and if every friend is already flagged an alert is
    /// shown and nothing is sent.
    /// </summary>
    void PushAllFriend(GameObject Obj)
    {
        List<long> UnpushInviteID = new List<long>();

        foreach (KeyValuePair<long, CLIENT_FRIEND_DATA> friendata in GData.PlayerParams.m_FriendDatas)
        {
            if (friendata.Value.dbFriendData.uStatus == (Byte)DB_FRIEND_DATA.FRIEND
            && (friendata.Value.dbFriendData.uFlag & DB_FRIEND_DATA.PUSH) == 0)
            {
                UnpushInviteID.Add(friendata.Key);
            }
        }

        if (UnpushInviteID.Count == 0)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5247u));
            return;
        }

        C2M_PushAllFriend packet = new C2M_PushAllFriend();
        NetworkTask.PostPacket(packet);
    }

    /// <summary>
    /// The input must parse as a long invite ID. Text such as "123abc", or a value too large for a
    /// long, makes TryParse fail and shows an alert. On success the status label or a note shows
    /// the pending message.
    /// </summary>
    void FindFriend(GameObject Obj)
    {
        long ltest = 0;
        if (long.TryParse(m_Input.text, out ltest))
        {
            C2M_AddNewFriend packet = new C2M_AddNewFriend();
            packet.lInviteID = ltest;
            NetworkTask.PostPacket(packet);

            SetInputStatus(5242u);
        }
        else
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5240u));
        }
    }

    /// <summary>
    /// Refuses when confirmed friends already number 20 plus the tech bonus or more, for example 22
    /// with a bonus of 2. Otherwise it asks the server to accept every request.
    /// </summary>
    void AcceptAllFriend(GameObject Obj)
    {
        if (GData.PlayerParams.m_FriendDatas.Values.Count(r => r.dbFriendData.uStatus == (Byte)DB_FRIEND_DATA.FRIEND) >= 20u + GData.PlayerParams.GetTechFriendLimitAdd())
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1500), _STRINGDATA_.GetString(5218u));
            return;
        }

        C2M_AgreeAllFriend packet = new C2M_AgreeAllFriend();
        NetworkTask.PostPacket(packet);
    }

    void RejectAllFriend(GameObject Obj)
    {
        C2M_NoAgreeAllFriend packet = new C2M_NoAgreeAllFriend();
        NetworkTask.PostPacket(packet);
    }

    /// <summary>
    /// Skipped in the JP region, where Start also hides this button. The filter-word check runs
    /// before the empty check, and only text that passes both is sent as the search string.
    /// </summary>
    void FindFriendByName(GameObject Obj)
    {
        if (GData.CheckCountry_JP()) return;

        if (Utility.IsSQLFilterWord(m_Input.text))
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(52u));
            return;
        }
        if (m_Input.text == string.Empty)
        {
            AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1550), _STRINGDATA_.GetString(5261u));
            return;
        }
        C2M_FindFriend packet = new C2M_FindFriend();
        packet.sInput = m_Input.text;
        NetworkTask.PostPacket(packet);
    }

    /// <summary>
    /// Opens the ID popup first, so SetInputStatus finds it active and writes the prompt into its
    /// label.
    /// </summary>
    void OpenInputWnd(GameObject Obj)
    {
        m_InputWnd.SetActive(true);

        SetInputStatus(5244u);
    }

    /// <summary>
    /// Writes the message into the popup's status label while the popup is visible in the
    /// hierarchy; otherwise the same string ID is sent as a main screen note.
    /// </summary>
    public void SetInputStatus(uint uStringID)
    {
        if (m_InputWnd.activeInHierarchy == true)
            m_InputStatus.text = _STRINGDATA_.GetString(uStringID);
        else
            MainScreen.SendNote(uStringID);
    }

    /// <summary>
    /// Shifts the clip area's y centre down by vPos.y + 50; for the fallback position with y 15,
    /// that subtracts 65.
    /// </summary>
    public void FocusToPosition(Vector3 vPos)
    {
        m_Reset.panel.clipRange -= new Vector4(0, vPos.y + 50, 0, 0);
    }
};
