/*
 * Shows a popup card for one guild member or guild applicant, kept as a single instance through
 * GeneralWnd<SocialMenuWnd>. Create replaces any existing instance and calls UpdateData, which
 * stores the type and member, fills the main hero's stats with equipment and special-name bonuses,
 * and calls SetBtn to build action buttons from the viewer's guild role and the target's member
 * type. Each guild action asks for confirmation; its yes callback posts a packet, fades and
 * destroys the window through CloseAndDestroyWnd, then pops the back-key entry when it is on top.
 * SendMailResult turns a mail server reply into an alert.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network;
using TELRELIN.NetworkTasks;
using System.Linq;

public class SocialMenuWnd : GeneralWnd<SocialMenuWnd>
{
	/// <summary>
	/// MEMBER lists actions on an existing guild member; RECRUIT lists the reply actions for an
	/// applicant (agree, reject, detail, friend).
	/// </summary>
	public enum WNDTYPE
	{
		MEMBER,
		RECRUIT,
	}

	public UILabel m_MenuTitle;

	public UILabel m_PlayerName;
	public UILabel m_PlayerLevel;
	public UILabel m_PlayerMsg;
	public UILabel m_HeroLevel;
	public UISprite m_HeroFace;
	public UISprite m_HeroRank;
	public UISprite m_HeroJob;
	/// <summary>
	/// m_Btns and m_BtnLabels are parallel: SetBtn indexes m_BtnLabels with the same index, so it
	/// must be at least as long as m_Btns.
	/// </summary>
	public UIButton[] m_Btns;
	public UILabel[] m_BtnLabels;

	public TweenAlpha m_BackBlackAlpha;
	public UISprite m_BackBlack;
	public UILabel m_HeroCost;
	public UILabel m_Hp;
	public UILabel m_Atk;
	public UILabel m_Def;
	public UILabel m_Ctrl;

	public MailWrite m_MailWrite;
	public GameObject m_DetailBtn;
	public GameObject m_SendMailBtn;
	/// <summary>
	/// Set by UpdateData and read by SetBtn and every click handler, which all assume m_MemberObj
	/// is not null.
	/// </summary>
	WNDTYPE m_Type;
	MemberObj m_MemberObj;

	/// <summary>
	/// Stopping all coroutines here means a close started by CloseAndDestroyWnd never reaches
	/// DestroyWnd if the window is disabled during its 0.2 second wait.
	/// </summary>
	void OnDisable()
	{
		StopAllCoroutines();
	}
	/// <summary>
	/// A null member returns null and leaves any existing window alone; otherwise the old instance
	/// is destroyed immediately so the base Create builds a fresh one into m_Self. Parent and
	/// position are set before UpdateData fills the content.
	/// </summary>
	public static SocialMenuWnd Create(Transform parentTrans, Vector3 localPos, WNDTYPE type, MemberObj memberObj)
	{
		if (memberObj == null)
		{
			return null;
		}
		if (m_Self != null)
		{
			DestroyImmediate(m_Self.gameObject);
		}
		Create("SocialMenuWnd", "ResGUI/DataTipWnd/");
		NGUITools.SetActive(m_Self.gameObject, true);
		GData.soundManager.PlaySound("tip_information", "ResDATA/SOUND");
		m_Self.transform.parent = parentTrans;
		m_Self.transform.localPosition = localPos;
		m_Self.UpdateData(type, memberObj);
		return m_Self;
	}

	/// <summary>
	/// A null member keeps the previous content. An unknown type stores type and member but returns
	/// before SetBtn. m_Type must be stored before SetBtn, which reads it.
	/// </summary>
	public void UpdateData(WNDTYPE type, MemberObj memberObj)
	{
		if (memberObj == null)
		{
			return;
		}
		m_Type = type;
		m_MemberObj = memberObj;
		if (type == WNDTYPE.MEMBER)
		{
			m_MenuTitle.text = _STRINGDATA_.GetString((uint)STRINGINDEX.GUILD_MEMBER);
		}
		else if (type == WNDTYPE.RECRUIT)
		{
			m_MenuTitle.text = _STRINGDATA_.GetString((uint)STRINGINDEX.GUILD_RECRUIT);
		}
		else
		{
			return;
		}
		SetBtn();

		ProtoHero mainHero = new ProtoHero(memberObj.mainHeroDBData);

		// Without hero XML data the title and buttons are already updated, but the name, stats and
		// icons keep whatever they showed before.
		if (mainHero.XmlData == null)
		{
			return;
		}

		m_PlayerName.text = memberObj.pName;
		m_PlayerMsg.text = memberObj.pMsg;
		m_HeroLevel.text = "LV." + memberObj.mainHeroDBData.nLevel.ToString();

		// The sprite name is the SD picture id plus the "w-00" suffix; mainHero is passed as user
		// data so SetHeroIcon can read its group offset after loading.
		string heroPic =  GData.PlayerParams.GetCharaSDPicID(mainHero.uXID, mainHero.bAwakeSDSet) + "w-00";
		string heroPath = GData.PlayerParams.GetCharaPath(mainHero.uXID, mainHero.bAwakeSDSet);
		m_HeroFace.LoadAndSetIconExbyCharaSDPic(heroPic, heroPath, SetHeroIcon, mainHero, false, true);

		if (GData.CheckCountry_TI())	// 国际服使用新的图标
		{
			m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(mainHero.XmlData.cRank, GData.GetCountryString()), "uiHeroBall", true);
		}
		else
		{
			m_HeroRank.LoadAndSetIconExbyAtlas(_HERODATA_.GetPicName(mainHero.XmlData.cRank, GData.GetCountryString()), "ui_common01", true);
		}
		// An attribute other than fire, wood or water leaves m_HeroJob showing its previous icon.
		switch(mainHero.XmlData.cAttrib)
		{
		case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_FIRE:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_R", "ui_common01", true);
			break;
		case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WOOD:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_G", "ui_common01", true);
			break;
		case (byte)TELRELIN.EquipAttribType.ATTR_TYPE_WATER:
			m_HeroJob.LoadAndSetIconExbyAtlas("jobicon_B", "ui_common01", true);
			break;
		}

		int skillHp = 0, skillAtk = 0, skillDef = 0;
		// calHero is a fresh hero with the same id and level at the Main_1 team position; its
		// level-based values are the base that the bonuses are added to.
		ProtoHero calHero = new ProtoHero(mainHero.uXID, mainHero.nLevel, CTeamPos.Main_1);
		if (memberObj.mainHeroDBData != null)
		{
			// A special name gives flat HP, ATK and DEF bonuses; with no data entry for the id,
			// all three stay zero.
			_SPECIALNAMEDATA_ spData = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(memberObj.mainHeroDBData.uSPNameXID);
			if (spData == null)
			{
				skillHp = 0;
				skillAtk = 0;
				skillDef = 0;
			}
			else
			{
				skillHp = (spData.iEffectHP == 0) ? 0 : spData.iEffectHP;
				skillAtk = (spData.iEffectATK == 0) ? 0 : spData.iEffectATK;
				skillDef = (spData.iEffectDEF == 0) ? 0 : spData.iEffectDEF;
			}
			// 装备加成
			_EQUIPDATA_ weaponData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(memberObj.mainHeroDBData.uWeapon);
			_EQUIPDATA_ armorData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(memberObj.mainHeroDBData.uArmor);
			// Each bonus is the special-name flat value plus GetHeroAttributeWithEquip, fed the
			// base value, the weapon and armor reinforce levels, and the weapon and armor rate and
			// flat values. Crit has no special-name part.
			int hpAdd = skillHp + CalculationsData.GetHeroAttributeWithEquip((int)AttributeType.HP, calHero.nHPMaxWithLevel,
				memberObj.mainHeroDBData.uWReinHP, memberObj.mainHeroDBData.uAReinHP, weaponData.fHPRate, armorData.fHPRate, weaponData.nHP, armorData.nHP, 0f);
			int atkAdd = skillAtk + CalculationsData.GetHeroAttributeWithEquip((int)AttributeType.ATK, calHero.nAtkWithLevel,
				memberObj.mainHeroDBData.uWReinATK, memberObj.mainHeroDBData.uAReinATK, weaponData.fATKRate, armorData.fATKRate, weaponData.nATK, armorData.nATK, 0f);
			int defAdd = skillDef + CalculationsData.GetHeroAttributeWithEquip((int)AttributeType.DEF, calHero.nDefWithLevel,
				memberObj.mainHeroDBData.uWReinDEF, memberObj.mainHeroDBData.uAReinDEF, weaponData.fDEFRate, armorData.fDEFRate, weaponData.nDEF, armorData.nDEF, 0f);
			float critAdd = CalculationsData.GetHeroAttributeWithEquip(calHero.fCritWithLevel, memberObj.mainHeroDBData.uWReinCRIT,
				memberObj.mainHeroDBData.uAReinCRIT, weaponData.fCRIT, armorData.fCRIT, 0f);
			// A non-zero bonus becomes an NGUI green color tag plus a sign, e.g. hpAdd 120 gives
			// "[00FF2F]+120"; critAdd 0.053 gives Math.Round(5.3, 1) and "[00FF2F]+5.3%". A zero
			// bonus gives an empty string.
			string strHp = hpAdd == 0 ? string.Empty : "[00FF2F]" + "+" + hpAdd.ToString();
			string strAtk = atkAdd == 0 ? string.Empty : "[00FF2F]" + "+" + atkAdd.ToString();
			string strDef = defAdd == 0 ? string.Empty : "[00FF2F]" + "+" + defAdd.ToString();
			string strCrit = critAdd == 0 ? string.Empty : "[00FF2F]" + "+" + System.Math.Round(critAdd * 100f, 1) + "%";
			// With a bonus the label is calHero's base followed by the bonus, e.g.
			// "1500[00FF2F]+120"; without one it is mainHero's own value. For crit, a base of 0.1
			// with that bonus reads "10[00FF2F]+5.3%", with the percent sign only after the bonus.
			m_Hp.text = strHp != string.Empty ? (calHero.nHPMaxWithLevel.ToString() + strHp) : mainHero.nHPMaxWithLevel.ToString();
			m_Atk.text = strAtk != string.Empty ? (calHero.nAtkWithLevel.ToString() + strAtk) : mainHero.nAtkWithLevel.ToString();
			m_Def.text = strDef != string.Empty ? (calHero.nDefWithLevel.ToString() + strDef) : mainHero.nDefWithLevel.ToString();
			m_Ctrl.text = strCrit != string.Empty ? ((calHero.fCritWithLevel * 100).ToString() + strCrit) : (mainHero.fCritWithLevel * 100).ToString() + "%";
		}
		else
		{
			m_Hp.text = mainHero.nHPMaxWithLevel.ToString();
			m_Atk.text = mainHero.nAtkWithLevel.ToString();
			m_Def.text = mainHero.nDefWithLevel.ToString();
			m_Ctrl.text = (mainHero.fCritWithLevel * 100).ToString() + "%";
		}
		// m_HeroCost shows the member's own level, not a value from the hero.
		m_HeroCost.text = memberObj.nLevel.ToString();
		// Assigning with = replaces the handler, so calling UpdateData again does not stack detail
		// clicks.
		UIEventListener.Get(m_DetailBtn).onClick = OnClickToHeroDetail;

	}

	/// <summary>
	/// Callback run after the face icon loads. It multiplies the current x and y scale by 0.8 and
	/// flips z, so each call shrinks the icon again. The y position comes from the group's offset,
	/// e.g. nOffsetY 10 gives 33 - 8 = 25.
	/// </summary>
	void SetHeroIcon(object obj)
	{
		ProtoHero hero = obj as ProtoHero;
		if(hero != null)
		{
			m_HeroFace.transform.localScale = new Vector3(m_HeroFace.transform.localScale.x * 0.8f, m_HeroFace.transform.localScale.y * 0.8f, -m_HeroFace.transform.localScale.z);
			m_HeroFace.transform.localPosition = new Vector3(-145f, 33f + (-(float)hero.GroupData.nOffsetY * 0.8f), -5f);
		}
	}

	/// <summary>
	/// The mail button is hidden when the target is the viewer. The method builds parallel arrays
	/// of string ids and handlers; entry i becomes button i's label and click handler.
	/// </summary>
	void SetBtn()
	{
		m_SendMailBtn.SetActive(m_MemberObj.lAid != GData.PlayerParams.m_SelfData.login_id);
		UIEventListener.Get(m_SendMailBtn).onClick = OnClickToSendMail;
		uint[] btnStrings = new uint[0];
		UIEventListener.VoidDelegate[] funcs = new UIEventListener.VoidDelegate[0];
		if (m_Type == WNDTYPE.MEMBER)
		{
			// For MEMBER: an ordinary viewer gets add friend only. A leader gets friend, fire and
			// reset leader, plus recall reserve when the target is vice leader and set reserve
			// otherwise. A reserve leader gets friend and usurp on the leader, friend only on a
			// vice leader, and friend and fire on others. Viewing yourself gives no buttons.
			if (GData.PlayerParams.m_SelfData.login_id != m_MemberObj.lAid && !GData.PlayerParams.m_GuildInfo.bLeader && !GData.PlayerParams.m_GuildInfo.bReserveLeader)
			{
				btnStrings = new uint[]{(uint)STRINGINDEX.ADD_FRIEND};
				funcs = new UIEventListener.VoidDelegate[]{MakeFriend};
			}
			else if (GData.PlayerParams.m_SelfData.login_id != m_MemberObj.lAid && GData.PlayerParams.m_GuildInfo.bLeader)
			{
				if (m_MemberObj.cType == (byte)GuildMemberType.GUILD_MEMBER_TYPE_VICELEADER)
				{
					btnStrings = new uint[]{(uint)STRINGINDEX.ADD_FRIEND, (uint)STRINGINDEX.FIRE_MEMBER, (uint)STRINGINDEX.RESET_LEADER, (uint)STRINGINDEX.RECALL_RESERVE_LEADER};
					funcs = new UIEventListener.VoidDelegate[]{MakeFriend, RemoverMember, ResetLeader, RecallReserveLeader};
				}
				else
				{
					btnStrings = new uint[]{(uint)STRINGINDEX.ADD_FRIEND, (uint)STRINGINDEX.FIRE_MEMBER, (uint)STRINGINDEX.RESET_LEADER, (uint)STRINGINDEX.SET_RESERVE_LEADER};
					funcs = new UIEventListener.VoidDelegate[]{MakeFriend, RemoverMember, ResetLeader, SetReserveLeader};
				}
			}
			else if (GData.PlayerParams.m_SelfData.login_id != m_MemberObj.lAid && GData.PlayerParams.m_GuildInfo.bReserveLeader)
			{
				if (m_MemberObj.cType == (byte)GuildMemberType.GUILD_MEMBER_TYPE_LEADER)
				{
					btnStrings = new uint[]{(uint)STRINGINDEX.ADD_FRIEND, (uint)STRINGINDEX.DO_USURP_THRONE};
					funcs = new UIEventListener.VoidDelegate[]{MakeFriend, DoUsurpTheThrone};
				}
				else if (m_MemberObj.cType == (byte)GuildMemberType.GUILD_MEMBER_TYPE_VICELEADER)
				{
					btnStrings = new uint[]{(uint)STRINGINDEX.ADD_FRIEND};
					funcs = new UIEventListener.VoidDelegate[]{MakeFriend};
				}
				else
				{
					btnStrings = new uint[]{(uint)STRINGINDEX.ADD_FRIEND, (uint)STRINGINDEX.FIRE_MEMBER};
					funcs = new UIEventListener.VoidDelegate[]{MakeFriend, RemoverMember};
				}
			}
			else
			{
				btnStrings = new uint[0];
				funcs = new UIEventListener.VoidDelegate[0];
			}
		}
		else if (m_Type == WNDTYPE.RECRUIT)
		{
			// Applicants get the same four buttons whatever the viewer's guild role.
			btnStrings = new uint[]{(uint)STRINGINDEX.ADD_FRIEND, (uint)STRINGINDEX.CHECK_HERO_DETAIL, (uint)STRINGINDEX.REPLY_AGREE, (uint)STRINGINDEX.REPLY_REJECT};
			funcs = new UIEventListener.VoidDelegate[]{MakeFriend, OpenHeroDetailWnd, AgreeAsk, RejectAsk};
		}
		else
		{
			return;
		}
		// Buttons past the array length are hidden; array entries beyond the number of buttons are
		// ignored.
		for (int i = 0; i < m_Btns.Length; i++)
		{
			if (i >= btnStrings.Length)
			{
				m_Btns[i].gameObject.SetActive(false);
				m_BtnLabels[i].gameObject.SetActive(false);
				continue;
			}
			else
			{
				m_Btns[i].gameObject.SetActive(true);
				m_BtnLabels[i].gameObject.SetActive(true);
			}
			UIEventListener t = m_Btns[i].GetComponent<UIEventListener>();
			if (t != null)
			{
				Destroy(m_Btns[i]);
			}
			m_BtnLabels[i].text = _STRINGDATA_.GetString(btnStrings[i]);
			UIEventListener.Get(m_Btns[i].gameObject).onClick += funcs[i];
		}
	}

	/// <summary>
	/// A target not yet in the friend map is checked against the cap of 20 plus the tech bonus,
	/// counting only FRIEND-status entries (bonus 5 gives a cap of 25). At the cap, string 5218 is
	/// shown; otherwise an add request is posted with the login id turned into an invite id.
	/// </summary>
	void MakeFriend(GameObject go)
	{
		CLIENT_FRIEND_DATA friend = new CLIENT_FRIEND_DATA();
		if (!GData.PlayerParams.m_FriendDatas.TryGetValue(m_MemberObj.lAid, out friend))
		{
			if (GData.PlayerParams.m_FriendDatas.Values.Count(r => r.dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND) >= 20u + GData.PlayerParams.GetTechFriendLimitAdd())
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(5218), null, false);
				return;
			}
			NetworkTask.PostPacket(new C2M_AddNewFriend()
				{
					lInviteID = SVR_DEFINE.LoginID2InviteID(m_MemberObj.lAid),
				});
		}
		else
		{
			string warning = string.Empty;
			// For an existing entry: a request already pending shows an alert, an incoming request
			// is accepted by posting C2M_AgreeFriend, and an existing friend shows an alert. Any
			// other status does nothing.
			switch (friend.dbFriendData.uStatus)
			{
			case DB_FRIEND_DATA.AID_UNACCEPT:
				warning = _STRINGDATA_.GetString(5223);    // 对方已经申请过了
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1300f), warning, null, false);
				break;
			case DB_FRIEND_DATA.FAID_UNACCEPT:
				NetworkTask.PostPacket(new C2M_AgreeFriend()
					{
						lInviteID = SVR_DEFINE.LoginID2InviteID(m_MemberObj.lAid),
					});
				break;
			case DB_FRIEND_DATA.FRIEND:
				warning = _STRINGDATA_.GetString(5217);    // 你们已经是好友了
				AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1300f), warning, null, false);
				break;
			}
		}
	}

	/// <summary>
	/// Any open hero detail window is destroyed first, then a new one is opened for the member's
	/// main hero; OnClickToHeroDetail does the same.
	/// </summary>
	void OpenHeroDetailWnd(GameObject go)
	{
		if (HeroDetailWnd.m_Self != null )
		{
			HeroDetailWnd.DestroyWnd();
		}
		HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), m_MemberObj.mainHeroDBData, true, true, false);
	}

	/// <summary>
	/// The GameObject overload only asks for confirmation, with string 7053 formatted with the
	/// displayed name; the parameterless overload is the yes callback. The other guild actions
	/// below use the same pairing.
	/// </summary>
	void RemoverMember(GameObject go)
	{
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(7053), m_PlayerName.text),
			RemoverMember, null, string.Empty, string.Empty, false, false, false, false);
	}

	/// <summary>
	/// Posts a member type change to 0 for the target. The back-key entry is removed only when this
	/// window's type is on top, so other windows on the stack stay.
	/// </summary>
	void RemoverMember()
	{
		C2M_ChangeMemberType protocol = new C2M_ChangeMemberType();
		protocol.cNewType = 0;
		protocol.lMemberAID = m_MemberObj.lAid;
		NetworkTask.PostPacket(protocol);
		CloseAndDestroyWnd();
		if(MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.SOCIAL_MENU_WND)
		{
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		}
	}

	void ResetLeader(GameObject go)
	{
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(7045), m_PlayerName.text),
			ResetLeader, null, string.Empty, string.Empty, false, false, false, false);
	}

	/// <summary>
	/// Posts the leader reset for the target, then closes like the other confirmed actions.
	/// </summary>
	void ResetLeader()
	{
		C2M_ResetLeader protocol = new C2M_ResetLeader();
		protocol.tarAID = m_MemberObj.lAid;
		NetworkTask.PostPacket(protocol);
		CloseAndDestroyWnd();
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.SOCIAL_MENU_WND)
		{
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		}
	}

	void SetReserveLeader(GameObject go)
	{
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(7046), m_PlayerName.text),
			SetReserveLeader, null, string.Empty, string.Empty, false, false, false, false);
	}

	/// <summary>
	/// Posts the reserve leader appointment for the target.
	/// </summary>
	void SetReserveLeader()
	{
		C2M_SetReserveLeader protocol = new C2M_SetReserveLeader();
		protocol.tarAID = m_MemberObj.lAid;
		NetworkTask.PostPacket(protocol);
		CloseAndDestroyWnd();
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.SOCIAL_MENU_WND)
		{
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		}
	}

	void RecallReserveLeader(GameObject go)
	{
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(7047), m_PlayerName.text),
			RecallReserveLeader, null, string.Empty, string.Empty, false, false, false, false);
	}

	/// <summary>
	/// Posts the reserve leader recall for the target.
	/// </summary>
	void RecallReserveLeader()
	{
		C2M_RecallReserveLeader protocol = new C2M_RecallReserveLeader();
		protocol.tarAID = m_MemberObj.lAid;
		NetworkTask.PostPacket(protocol);
		CloseAndDestroyWnd();
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.SOCIAL_MENU_WND)
		{
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		}
	}

	void DoUsurpTheThrone(GameObject go)
	{
		AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), string.Format(_STRINGDATA_.GetString(7044), m_PlayerName.text),
			DoUsurpTheThrone, null, string.Empty, string.Empty, false, false, false, false);
	}

	/// <summary>
	/// The usurp packet carries no target id; only the request is sent.
	/// </summary>
	void DoUsurpTheThrone()
	{
		C2M_DoUsurpTheThrone protocol = new C2M_DoUsurpTheThrone();
		NetworkTask.PostPacket(protocol);
		CloseAndDestroyWnd();
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.SOCIAL_MENU_WND)
		{
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		}
	}

	/// <summary>
	/// Reply type 1 accepts the applicant and RejectAsk sends 0; neither asks for confirmation
	/// first.
	/// </summary>
	void AgreeAsk(GameObject go)
	{
		NetworkTask.PostPacket(new C2M_ReplyGuildRecruit()
			{
				cReplyType = 1,
				lAskerAID = m_MemberObj.lAid,
			});
		CloseAndDestroyWnd();
		if(MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.SOCIAL_MENU_WND)
		{
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		}
	}

	void RejectAsk(GameObject go)
	{
		C2M_ReplyGuildRecruit protocol = new C2M_ReplyGuildRecruit();
		protocol.cReplyType = 0;
		protocol.lAskerAID = m_MemberObj.lAid;
		NetworkTask.PostPacket(protocol);
		CloseAndDestroyWnd();
		if (MainScreen.self.m_BackKeys.GetChildType() == BackKeys.BackBtnType.SOCIAL_MENU_WND)
		{
			MainScreen.self.m_BackKeys.RemoveOneWnd();
		}
	}

	/// <summary>
	/// Replaces the tween component on each call. Colliders are enabled when opening and disabled
	/// when closing, so buttons can't be clicked while the window fades. Alpha moves between 0.5
	/// and 1 over 0.2 seconds.
	/// </summary>
	public void PlayAnim(bool bForward)
	{
		if (m_BackBlackAlpha != null)
		{
			Destroy(m_BackBlackAlpha);
		}
		m_BackBlackAlpha = m_BackBlack.gameObject.AddComponent<TweenAlpha>();

		BoxCollider[] cs = GetComponentsInChildren<BoxCollider>(true);
		if (cs != null)
		{
			foreach (BoxCollider c in cs)
			{
				if (c != null)
				{
					c.enabled = bForward;
				}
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
	}

	public void CloseAndDestroyWnd()
	{
		StartCoroutine("CloseAndDestroyWndCo");
	}

	/// <summary>
	/// The 0.2 second wait matches the fade duration in PlayAnim before the whole GameObject is
	/// destroyed.
	/// </summary>
	IEnumerator CloseAndDestroyWndCo()
	{
		PlayAnim(false);
		yield return new WaitForSeconds(0.2f);
		DestroyWnd(null);
	}

	void OnClickToHeroDetail(GameObject go)
	{
		if (HeroDetailWnd.m_Self != null )
		{
			HeroDetailWnd.DestroyWnd();
		}
		HeroDetailWnd.Create(MainScreen.self.transform.parent, new Vector3(0f, 0f, -1350f), m_MemberObj.mainHeroDBData, true, true, false);
		
	}

	void DestroyWnd(object obj )
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// The mail writer prefab is loaded only once, parented under this window at z -100, and its
	/// main panel is moved to MailShow.vHide. Each click registers a back-key entry, hides the
	/// warning, shows the writer, and fills in the receiver's name and login id.
	/// </summary>
	void OnClickToSendMail(GameObject go)
	{
		if ( m_MailWrite == null )
		{
			m_MailWrite = GData.dataLoadManager.LoadObject("MailWrite", "ResGUI/MailWnd/").GetComponent<MailWrite>();
			m_MailWrite.transform.parent = transform;
			m_MailWrite.transform.localPosition = new Vector3(0, 0, -100);
			m_MailWrite.m_Main.transform.localPosition = MailShow.vHide;
			NGUITools.SetActive(m_MailWrite.gameObject, true);
			m_MailWrite.gameObject.SetActive(false);
		}
		MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.MAIL_WND_WRITE_OBJ);
		m_MailWrite.m_Warning.SetActive(false);
		m_MailWrite.MailShowHide(true);
		m_MailWrite.m_Receiver.text = m_MemberObj.pName;
		m_MailWrite.m_TarLoginID = m_MemberObj.lAid;
	}

	/// <summary>
	/// Each server result code shows its own string-table alert; unknown codes show the same text
	/// as FAIL. Only success also calls BackKeys.PlayBack.
	/// </summary>
	public void SendMailResult(M2C_SendMail protocol)
	{
		switch(protocol.cResult)
		{
		case (byte)M2C_SendMail.Result.FAIL:
			AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(5601), null, false);
			break;
		case (byte)M2C_SendMail.Result.SUCCESS:
			AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(5602), null, false);
			BackKeys.self.PlayBack(null);
			break;
		case (byte)M2C_SendMail.Result.F_RNAME:
			AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(5603), null, false);
			break;
		case (byte)M2C_SendMail.Result.F_TITLE:
			AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(5604), null, false);
			break;
		case (byte)M2C_SendMail.Result.F_CONTENT:
			AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(5605), null, false);
			break;
		case (byte)M2C_SendMail.Result.F_MONEY:
			AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(1214), null, false);
			break;
		default:
			AlertWnd.Create(MainScreen.self.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(5601), null, false);
			break;
		}
	}
}
