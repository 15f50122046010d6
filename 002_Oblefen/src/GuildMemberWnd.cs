/*
 * Shows either the guild member list or the recruit list as a sorted, scrollable grid of
 * GuildMemberObj rows, and handles the leave-guild and switch-list buttons. ObjShow(true) and
 * ChangeWndType only post C2M_GetMemberList requests. Init takes a member array and a view type,
 * records the type, sets the leader-only switch button, activates the window and hands the array
 * to Init2. Init2 rebuilds every row from scratch, names each row for grid ordering and asks the
 * grid to reposition; rows call back into OpenSocialMenuWnd when tapped.
 */
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildMemberWnd : GeneralWnd<GuildMemberWnd>
{
    public UIButton m_ChangeWndTypeBtn;
    public UIButton m_DropGuildBtn;
    public UILabel m_LabelChangeWndType;
    public UILabel m_LabelDropGuild;
    public UILabel m_GuildNum;
    public UILabel m_GuildNumTitle;
    public UIDraggablePanel m_DragPanel;
    public UIGrid m_DragPanelGrid;
    public WNDTYPE m_WndType;
    public UISprite m_SpriteArrow;
    /// <summary>
    /// Holds the rows built by the last Init2; each one is destroyed and the list is cleared on the
    /// next call.
    /// </summary>
    public List<GuildMemberObj> m_DragMenuBtns = new List<GuildMemberObj>();

    /// <summary>
    /// The request type follows the current view: MEMBER sends aMemberType 0 and RECRUIT sends 1,
    /// the same value ObjShow(true) sends. No local state changes here.
    /// </summary>
    private void ChangeWndType(GameObject go)
    {
        C2M_GetMemberList data = new C2M_GetMemberList();
        if (this.m_WndType == WNDTYPE.MEMBER)
        {
            data.aMemberType = 0;
            NetworkTask.PostPacket(data);
        }
        else if (this.m_WndType == WNDTYPE.RECRUIT)
        {
            data.aMemberType = 1;
            NetworkTask.PostPacket(data);
        }
    }

    /// <summary>
    /// Only toggles the scroll arrow; Init2 passes true when five or more rows exist.
    /// </summary>
    private void CloseWnd(bool bArrowShow)
    {
        this.m_SpriteArrow.gameObject.SetActive(bArrowShow);
    }

    /// <summary>
    /// The confirmation text differs for the leader; only the Yes callback, SendDropGuild, posts
    /// C2M_DropGuild.
    /// </summary>
    private void DropGuild(GameObject go)
    {
        string content = GData.PlayerParams.m_GuildInfo.bLeader ? TELRELIN.GameData._STRINGDATA_.GetString(0x154e) : TELRELIN.GameData._STRINGDATA_.GetString(0x154f);
        AlertYesNo.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), content, new AlertYesNo.OnCallBack(this.SendDropGuild), null, string.Empty, string.Empty, false, false, false, false);
    }

    public void Init(MemberObj[] members, WNDTYPE type)
    {
        // A null array is ignored, so the previous view type, labels and rows all stay.
        if (members != null)
        {
            this.m_WndType = type;
            // The switch button is visible only to the leader or the reserve leader.
            this.m_ChangeWndTypeBtn.gameObject.SetActive(GData.PlayerParams.m_GuildInfo.bLeader || GData.PlayerParams.m_GuildInfo.bReserveLeader);
            if (!base.gameObject.activeSelf)
            {
                base.gameObject.SetActive(true);
            }
            this.Init2(members);
        }
    }

    private void Init2(MemberObj[] members)
    {
        if (this.m_WndType == WNDTYPE.MEMBER)
        {
            this.m_LabelChangeWndType.text = TELRELIN.GameData._STRINGDATA_.GetString(0x153c);
            this.m_GuildNum.text = members.Length + "/" + GData.PlayerParams.m_GuildInfo.nMaxNum;
            this.m_GuildNumTitle.text = TELRELIN.GameData._STRINGDATA_.GetString(0x1557);
        }
        else if (this.m_WndType == WNDTYPE.RECRUIT)
        {
            this.m_LabelChangeWndType.text = TELRELIN.GameData._STRINGDATA_.GetString(0x153d);
            // The recruit count is shown against a fixed 30, not the guild's nMaxNum.
            this.m_GuildNum.text = members.Length + "/" + 30;
            this.m_GuildNumTitle.text = TELRELIN.GameData._STRINGDATA_.GetString(0x1558);
        }
        else
        {
            // Any WNDTYPE value other than the two handled here leaves labels and rows untouched.
            return;
        }
        // Only the leader gets a separate drop label and updates the apply badge: -2 in the member
        // view when MainScreen's apply count is above zero, otherwise 0. Reserve leaders and plain
        // members share one label.
        if (GData.PlayerParams.m_GuildInfo.bLeader)
        {
            this.m_LabelDropGuild.text = TELRELIN.GameData._STRINGDATA_.GetString(0x153e);
            if (this.m_WndType == WNDTYPE.MEMBER)
            {
                CountObj.ShowCountObj(CountObj.CountType.GUILD_APPLY, (MainScreen.self.m_GuildApplyNum <= 0) ? 0 : -2);
            }
            else
            {
                CountObj.ShowCountObj(CountObj.CountType.GUILD_APPLY, 0);
            }
        }
        else if (GData.PlayerParams.m_GuildInfo.bReserveLeader)
        {
            this.m_LabelDropGuild.text = TELRELIN.GameData._STRINGDATA_.GetString(0x153f);
        }
        else
        {
            this.m_LabelDropGuild.text = TELRELIN.GameData._STRINGDATA_.GetString(0x153f);
        }
        // Unity's overloaded == treats destroyed objects as null, so a row already destroyed
        // elsewhere is skipped instead of destroyed twice.
        foreach (GuildMemberObj obj2 in this.m_DragMenuBtns)
        {
            if (obj2 != null)
            {
                UnityEngine.Object.Destroy(obj2.gameObject);
            }
        }
        this.m_DragMenuBtns.Clear();
        this.m_DragPanelGrid.SetStartValue(true);
        for (int i = 0; i < members.Length; i++)
        {
            // Each row is a fresh prefab instance parented to the grid at zero; the grid places it
            // when it repositions.
            GameObject obj3 = GData.dataLoadManager.LoadObject("GuildMemberObj", "ResGUI/GuildWnd/");
            GuildMemberObj component = obj3.GetComponent<GuildMemberObj>();
            component.m_GuildMemberWnd = this;
            component.transform.parent = this.m_DragPanelGrid.transform;
            component.transform.localPosition = Vector3.zero;
            NGUITools.SetActive(component.gameObject, true);
            component.m_HeroBall = HeroBall.Create(component.transform, new Vector3(-261.5f, 0.5f, -11f), members[i].mainHeroDBData, false, HeroBall.FilterResult.NONE);
            // UIDragPanelContents on the hero ball makes drags that start on the ball scroll the
            // panel too.
            component.m_HeroBall.gameObject.AddComponent<UIDragPanelContents>();
            component.m_HeroBall.gameObject.SetActive(true);
            component.UpdateData(members[i]);
            // Names are long.MaxValue minus (cType * 10000 + index), so a sorted grid lists higher
            // ranks first and keeps server order within a rank, e.g. cType 100 at index 3 gives
            // MaxValue - 1000003. Set after UpdateData, which names the row by login recency.
            component.name = (0x7fffffffffffffffL - ((members[i].cType * 0x2710) + i)).ToString();
            this.m_DragMenuBtns.Add(component);
        }
        // NGUI handles the reposition flag on the grid's next update, laying out and sorting all
        // new children at once.
        this.m_DragPanelGrid.repositionNow = true;
        this.CloseWnd(this.m_DragMenuBtns.Count >= 5);
    }

    /// <summary>
    /// Showing only posts a request for aMemberType 1 and doesn't activate the window, since Init
    /// does that. Hiding deactivates the window only if it is active.
    /// </summary>
    public void ObjShow(bool bShow)
    {
        if (bShow)
        {
            C2M_GetMemberList data = new C2M_GetMemberList {
                aMemberType = 1
            };
            NetworkTask.PostPacket(data);
        }
        else if (base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(false);
        }
    }

    public void OpenSocialMenuWnd(SocialMenuWnd.WNDTYPE type, MemberObj memberObj)
    {
        // The social menu is created as a child of this window at z -500; the open animation then
        // plays on the instance held in GeneralWnd<SocialMenuWnd>.m_Self, and SOCIAL_MENU_WND is
        // registered with m_BackKeys.
        SocialMenuWnd.Create(base.transform, new Vector3(0f, 0f, -500f), type, memberObj);
        GeneralWnd<SocialMenuWnd>.m_Self.PlayAnim(true);
        MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.SOCIAL_MENU_WND);
    }

    private void SendDropGuild()
    {
        C2M_DropGuild data = new C2M_DropGuild();
        NetworkTask.PostPacket(data);
    }

    private void Start()
    {
        UIEventListener listener = UIEventListener.Get(this.m_ChangeWndTypeBtn.gameObject);
        listener.onClick += new UIEventListener.VoidDelegate(this.ChangeWndType);
        UIEventListener listener2 = UIEventListener.Get(this.m_DropGuildBtn.gameObject);
        listener2.onClick += new UIEventListener.VoidDelegate(this.DropGuild);
        // Sorting must be on for the rank-based names given in Init2 to set the row order.
        this.m_DragPanelGrid.sorted = true;
    }

    public enum WNDTYPE
    {
        MEMBER,
        RECRUIT
    }
}
