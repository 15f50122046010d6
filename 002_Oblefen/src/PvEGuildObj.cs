/*
 * Builds and fills one row for a member entry: Create loads the row prefab, places it, attaches a
 * HeroBall for the member's main hero and stores the member and callback. Clone instead adds a
 * second PvEGuildObj to an existing row and reuses that row's widgets. SetData must run after the
 * member is stored: it fills the name, HP/ATK/DEF and commission labels and wires the invite
 * button. A click then reaches ToChooseMember, which passes the stored member to the callback.
 */
using UnityEngine;

public class PvEGuildObj : MonoBehaviour {

	public delegate void ChooseMember(TELRELIN.Network.Protocols.GameClient.GameServer.MemberObj aMember);

	public UILabel m_HeroAttrib_HP;
	public UILabel m_HeroAttrib_ATK;
	public UILabel m_HeroAttrib_DEF;
	public UILabel m_GuildMemberName;
	public UILabel m_Commission;

	public GameObject m_InviteBtn;
	public HeroBall m_HeroBall;
	public ChooseMember m_ChooseMember;

	public Vector3 m_Center;

	public TELRELIN.Network.Protocols.GameClient.GameServer.MemberObj m_GuildMemberObj;

    /// <summary>
    /// Runs from the invite button's onClick once SetData has wired it; with no callback or no
    /// member the click does nothing.
    /// </summary>
    void ToChooseMember(GameObject Obj)
    {
        if (m_ChooseMember != null && m_GuildMemberObj != null)
        {
            m_ChooseMember(m_GuildMemberObj);
        }
    }

    /// <summary>
    /// Loads the row prefab and parents it at Pos, which is also kept in m_Center. The hero ball
    /// sits at a fixed local offset inside the row, and UIDragPanelContents on it lets a drag that
    /// starts on the ball scroll the enclosing panel.
    /// </summary>
    public static PvEGuildObj Create(Transform Parent, Vector3 Pos, TELRELIN.Network.Protocols.GameClient.GameServer.MemberObj aMemberObj, ChooseMember Func)
    {
        PvEGuildObj self = GData.dataLoadManager.LoadObject("PvEGuildObj", "ResGUI/MapWnd/").GetComponent<PvEGuildObj>();
        self.transform.parent = Parent;
        self.transform.localPosition = Pos;
        self.m_ChooseMember = Func;
        self.m_HeroBall = HeroBall.CreateByFriendObj(self.transform, new Vector3(-261.5f, 0.5f, -3), aMemberObj.mainHeroDBData, HeroBall.FilterResult.NONE);
        self.m_HeroBall.gameObject.AddComponent<UIDragPanelContents>();
        NGUITools.SetActive(self.gameObject, true);
        self.m_Center = Pos;
        self.m_GuildMemberObj = aMemberObj;
        return self;
    }

    /// <summary>
    /// The new component lives on src's GameObject and shares src's labels, button and hero ball
    /// without moving anything. Whichever component calls SetData last owns those labels and the
    /// button's click handler.
    /// </summary>
    public static PvEGuildObj Clone(PvEGuildObj src, Vector3 Pos, TELRELIN.Network.Protocols.GameClient.GameServer.MemberObj aMemberObj, ChooseMember Func)
    {
        PvEGuildObj self = src.gameObject.AddComponent<PvEGuildObj>();
        self.m_HeroBall = src.m_HeroBall;
        self.m_GuildMemberName = src.m_GuildMemberName;
        self.m_HeroAttrib_HP = src.m_HeroAttrib_HP;
        self.m_HeroAttrib_ATK = src.m_HeroAttrib_ATK;
        self.m_HeroAttrib_DEF = src.m_HeroAttrib_DEF;
        self.m_Commission = src.m_Commission;
        self.m_InviteBtn = src.m_InviteBtn;
        self.m_GuildMemberObj = aMemberObj;
        self.m_ChooseMember = Func;
        self.m_Center = Pos;
        return self;
    }

	/// <summary>
	/// Returns silently without a member. HP, ATK and DEF come from a ProtoHero built from the main
	/// hero's DB data, and commission from the hero table entry looked up by its uXID.
	/// </summary>
	public void SetData()
	{
		if (m_GuildMemberObj == null)
		{
            return;
		}
		m_GuildMemberName.text = m_GuildMemberObj.pName;

		TELRELIN.GameData._HERODATA_ aHeroData = TELRELIN.GameData._HERODATA_.GetData(m_GuildMemberObj.mainHeroDBData.uXID);

		TELRELIN.GameData.ProtoHero aHero = new TELRELIN.GameData.ProtoHero(m_GuildMemberObj.mainHeroDBData);
		m_HeroAttrib_HP.text = aHero.nHPMax.ToString();
		m_HeroAttrib_ATK.text = aHero.nATK.ToString();
		m_HeroAttrib_DEF.text = aHero.nDEF.ToString();
		m_Commission.text = aHeroData.GetCommission(m_GuildMemberObj.mainHeroDBData).ToString();

		// Assigning with = replaces any earlier handler, so repeated calls never stack clicks.
		UIEventListener.Get(m_InviteBtn).onClick = ToChooseMember;
	}
}
