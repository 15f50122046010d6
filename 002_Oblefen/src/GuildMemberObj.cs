/*
 * Drives one row of the guild member list. UpdateData fills the labels from a MemberObj, keeps it,
 * and picks MEMBER or RECRUIT mode from its cType; that mode decides which button area is shown
 * and which social menu a tap opens. Start wires press, drag and the two recruit buttons through
 * UIEventListener. A press released with no drag in between calls back into the owning
 * GuildMemberWnd, while the join and reject buttons post a C2M_ReplyGuildRecruit for the stored
 * member. The owning window sets m_GuildMemberWnd and calls UpdateData, because every handler
 * reads both.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

public class GuildMemberObj : MonoBehaviour
{
    public GuildMemberWnd m_GuildMemberWnd;
    public UILabel m_GuildRankTitle;
    public UILabel m_MemberName;
    public UILabel m_ContributionNum;
    public UILabel m_MemberLevel;
    public UILabel m_MemberChVipLv;
    public UILabel m_LastLoginTime;
    public UILabel m_LastLoginTimeR;
    public GameObject m_MenberArea;
    public GameObject m_RecruitArea;
    public GameObject m_JoinBtn;
    public GameObject m_RejectBtn;
    public HeroBall m_HeroBall;
    public UIDragPanelContents m_DragContent;
    /// <summary>
    /// Set only by a non-null UpdateData call; the tap handler and both reply handlers read it from
    /// here.
    /// </summary>
    private MemberObj m_MemberData;
    /// <summary>
    /// Starts as MEMBER until UpdateData classifies the row; read by the tap handler and by the
    /// area toggle at the end of UpdateData.
    /// </summary>
    public MEMBER_OBJ_TYPE m_Type = MEMBER_OBJ_TYPE.MEMBER;
    /// <summary>
    /// True once any drag event arrives during the current press; cleared again on the next
    /// press-down.
    /// </summary>
    private bool m_bDrag;

    private void AgreeAsk(GameObject go)
    {
        // cReplyType 1 here and 0 in RejectAsk are the only difference between the two replies;
        // both send the asker's lAid taken from the stored member data.
        C2M_ReplyGuildRecruit data = new C2M_ReplyGuildRecruit {
            cReplyType = 1,
            lAskerAID = this.m_MemberData.lAid
        };
        NetworkTask.PostPacket(data);
    }

    private void OnMemberObjDrag(GameObject go, Vector2 delta)
    {
        this.m_bDrag = true;
    }

    /// <summary>
    /// Tap filter: press-down clears m_bDrag, each drag sets it, and only a release with no drag
    /// opens a menu, so scrolling the list over a row opens nothing. The menu type follows m_Type.
    /// </summary>
    private void OnMemberObjPress(GameObject go, bool state)
    {
        if (state)
        {
            this.m_bDrag = false;
        }
        else if (!this.m_bDrag)
        {
            if (this.m_Type == MEMBER_OBJ_TYPE.MEMBER)
            {
                this.m_GuildMemberWnd.OpenSocialMenuWnd(SocialMenuWnd.WNDTYPE.MEMBER, this.m_MemberData);
            }
            else if (this.m_Type == MEMBER_OBJ_TYPE.RECRUIT)
            {
                this.m_GuildMemberWnd.OpenSocialMenuWnd(SocialMenuWnd.WNDTYPE.RECRUIT, this.m_MemberData);
            }
        }
    }

    private void RejectAsk(GameObject go)
    {
        C2M_ReplyGuildRecruit data = new C2M_ReplyGuildRecruit {
            cReplyType = 0,
            lAskerAID = this.m_MemberData.lAid
        };
        NetworkTask.PostPacket(data);
    }

    private void Start()
    {
        // Press and drag handlers are assigned with =, so they replace any handler already on
        // these listeners, whereas GuildMemberWnd.Start adds its handlers with +=.
        UIEventListener.Get(base.gameObject).onPress = new UIEventListener.BoolDelegate(this.OnMemberObjPress);
        UIEventListener.Get(base.gameObject).onDrag = new UIEventListener.VectorDelegate(this.OnMemberObjDrag);
        UIEventListener.Get(this.m_JoinBtn).onClick = new UIEventListener.VoidDelegate(this.AgreeAsk);
        UIEventListener.Get(this.m_RejectBtn).onClick = new UIEventListener.VoidDelegate(this.RejectAsk);
    }

    public void UpdateData(MemberObj memberData)
    {
        // A null argument leaves every label, m_Type and m_MemberData unchanged.
        if (memberData != null)
        {
            TimeSpan span;
            this.m_MemberLevel.text = TELRELIN.GameData._STRINGDATA_.GetString(0xac) + memberData.nLevel.ToString();
            this.m_MemberName.text = memberData.pName;
            // The VIP line shows for the CH and TI country checks, or for TW only when the
            // platinum VIP switch flag is on; in any other case the label is emptied.
            if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
            {
                this.m_MemberChVipLv.text = TELRELIN.GameData._STRINGDATA_.GetString(0xdac) + string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0xb3), GData.PlayerParams.GetVIPLevel(memberData.nTotalPoint));
            }
            else if (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM))
            {
                this.m_MemberChVipLv.text = TELRELIN.GameData._STRINGDATA_.GetString(0xdac) + string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0xb3), GData.PlayerParams.GetVIPLevel(memberData.nTotalPoint));
            }
            else
            {
                this.m_MemberChVipLv.text = string.Empty;
            }
            this.m_ContributionNum.text = memberData.nContribution.ToString();
            this.m_MemberData = memberData;
            // cType 1, 100 or 0x63 makes a MEMBER row, each with its own rank title; any other
            // value, 0 included, makes a RECRUIT row with a shared title.
            if (memberData.cType == 1)
            {
                this.m_GuildRankTitle.text = TELRELIN.GameData._STRINGDATA_.GetString(0x1b6c);
                this.m_Type = MEMBER_OBJ_TYPE.MEMBER;
            }
            else if (memberData.cType == 100)
            {
                this.m_GuildRankTitle.text = TELRELIN.GameData._STRINGDATA_.GetString(0x1b6b);
                this.m_Type = MEMBER_OBJ_TYPE.MEMBER;
            }
            else if (memberData.cType == 0x63)
            {
                this.m_GuildRankTitle.text = TELRELIN.GameData._STRINGDATA_.GetString(0x1b80);
                this.m_Type = MEMBER_OBJ_TYPE.MEMBER;
            }
            else
            {
                this.m_GuildRankTitle.text = TELRELIN.GameData._STRINGDATA_.GetString(0x146b);
                this.m_Type = MEMBER_OBJ_TYPE.RECRUIT;
            }
            // lLoginTime and the server time are both read as DateTime ticks, so span is
            // server-now minus last login; a tick value outside DateTime's range throws here.
            DateTime time = new DateTime(memberData.lLoginTime);
            span = new DateTime(GData.PlayerParams.GetServerTimeTicks()) - time;
            // The object name is the days since login, zero-padded to four integer digits, so that
            // name-sorted ordering puts rows in recency order, e.g. 2.5 days gives "0002.5";
            // GuildMemberWnd.Init2 then renames its rows by rank.
            base.gameObject.name = span.TotalDays.ToString("0000.0000#");
            // Units are tried from days down to seconds, and the first whose Utility.ToInt result
            // is positive picks the format string; in every branch both login labels get the same
            // text.
            if (Utility.ToInt(span.TotalDays) > 0)
            {
                this.m_LastLoginTime.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1495), Utility.ToInt(span.TotalDays));
                this.m_LastLoginTimeR.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1495), Utility.ToInt(span.TotalDays));
            }
            else if (Utility.ToInt(span.TotalHours) > 0)
            {
                this.m_LastLoginTime.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1494), Utility.ToInt(span.TotalHours));
                this.m_LastLoginTimeR.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1494), Utility.ToInt(span.TotalHours));
            }
            else if (Utility.ToInt(span.TotalMinutes) > 0)
            {
                this.m_LastLoginTime.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1493), Utility.ToInt(span.TotalMinutes));
                this.m_LastLoginTimeR.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1493), Utility.ToInt(span.TotalMinutes));
            }
            else if (Utility.ToInt(span.TotalSeconds) > 0)
            {
                this.m_LastLoginTime.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1492), Utility.ToInt(span.TotalSeconds));
                this.m_LastLoginTimeR.text = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1492), Utility.ToInt(span.TotalSeconds));
            }
            else
            {
                // Reached when even the seconds value isn't positive, such as a login time equal
                // to or after server time; the absolute login time is shown instead.
                this.m_LastLoginTime.text = time.ToString("yyyy/MM/dd/HH:mm");
                this.m_LastLoginTimeR.text = time.ToString("yyyy/MM/dd/HH:mm");
            }
            // Exactly one of the two areas is left active, matching the mode chosen above.
            if (this.m_Type == MEMBER_OBJ_TYPE.MEMBER)
            {
                this.m_MenberArea.SetActive(true);
                this.m_RecruitArea.SetActive(false);
            }
            else if (this.m_Type == MEMBER_OBJ_TYPE.RECRUIT)
            {
                this.m_MenberArea.SetActive(false);
                this.m_RecruitArea.SetActive(true);
            }
        }
    }

    public enum MEMBER_OBJ_TYPE : byte
    {
        RECRUIT = 0,
        MEMBER = 1
    }
}
