/*
 * Builds and drives a party-formation panel on NGUI. It fills a grid with hero slot objects, six
 * slots from a saved party plus an optional friend hero, or four slots from supplied hero data for
 * an edit mode chosen by party type. Slots trade heroes by drag and drop. Clicking a slot opens
 * either a hero picker or a friend-invite window, whose choice comes back through GetSelectHero or
 * GetSelectHeroByFriend. Both callbacks write into the slot stored in m_cPosNum, so OnClickEditObj
 * must run first. After each change, cost and link-skill buff icons are recomputed onto whichever
 * of PartyWnd.m_Self or AlertPartyWnd.m_Self exists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using Oblefen.Tasks;
using TELRELIN.NetworkTasks;

public class PartyObj : MonoBehaviour
{
	/// <summary>
	/// Index of the slot last clicked in OnClickEditObj; every pick callback and the friend-slot
	/// tracking read it as the target slot.
	/// </summary>
	private byte m_cPosNum;

	public UIGrid m_Grid;
	public TweenPosition m_Tween;
	/// <summary>
	/// Filled by SetData: the six-slot overload writes indices 0 to 5 and the four-slot overload 0
	/// to 3, so the assigned array must be at least that long.
	/// </summary>
	public PartyHeroObj[] m_PartyHeroObjs;
	
	/// <summary>
	/// Tween endpoints: SetInFromPos and SetOutToPos pair the centre with one of the two side
	/// positions.
	/// </summary>
	public Vector3 m_RightPos;
	public Vector3 m_CenterPos;
	public Vector3 m_LeftPos;
	
	public GameObject m_eventReceiver;
	
	// 所选择队伍
	public DB_PARTY m_PartyWithFriend;

	/// <summary>
	/// Handed to every PartyHeroObj created with a hero; the four-slot Create sets it to null.
	/// </summary>
	private UIEventListener.VectorDelegate m_ChangePage;
	
	// 武将选择器
	
	public HeroSelectWnd_Ver2 m_HeroSelectWnd;
	
	public InviteFriendBattleWnd m_InviteFriendBattleWnd;
	
	/// <summary>
	/// Passed to the hero picker in OnClickEditObj; stays PARTY_EDIT_TEAM unless the four-slot
	/// SetData chooses another from partyType.
	/// </summary>
	private HeroSelectWnd_Ver2.FilterType filterType = HeroSelectWnd_Ver2.FilterType.PARTY_EDIT_TEAM;

	/// <summary>
	/// Assigned only by the four-slot Create, before SetData, because that SetData switches on it.
	/// </summary>
	private AlertPartyWnd.EDIT_PARTY_TYPE partyType;
	/// <summary>
	/// Slot holding the invited friend's hero, or -1 for none. It is set by GetSelectHeroByFriend,
	/// followed through swaps by DropPartyUI and reset by GetSelectHero when that slot is replaced.
	/// </summary>
	private int m_ChoiceFriendIndex = -1;

	public CLIENT_FRIEND_DATA m_ChoiceFriendData;

	/// <summary>
	/// Slides in from the left or right position and ends at the centre.
	/// </summary>
	public void SetInFromPos(bool bFromLeft)
	{
		m_Tween.from = bFromLeft ? m_LeftPos : m_RightPos;
		m_Tween.to = m_CenterPos;
	}
	
	/// <summary>
	/// PlayLeftOut sets no endpoints, so the exit direction comes from a prior call to this method.
	/// </summary>
	public void SetOutToPos(bool bToLeft)
	{
		m_Tween.to = bToLeft ? m_LeftPos : m_RightPos;
		m_Tween.from = m_CenterPos;
	}
	
	/// <summary>
	/// Six-slot panel from the "PartyObj" prefab. The slots are built before the tween starts.
	/// Without bPlayIn the 0.01 s duration makes the panel snap into place while still sending
	/// EndPlay to the receiver.
	/// </summary>
	public static PartyObj Create(Transform Parent, GameObject eventReceiver, byte cParty, CLIENT_FRIEND_DATA FriendData, UIEventListener.VectorDelegate ChangePage, bool bFromLeft = false, bool bPlayIn = false)
	{
		PartyObj PartyObj_Clone = GData.dataLoadManager.LoadObject("PartyObj", "ResGUI/BattleWnd/").GetComponent<PartyObj>();
		PartyObj_Clone.transform.parent = Parent;
		NGUITools.SetActive(PartyObj_Clone.gameObject, true);
		PartyObj_Clone.m_ChangePage = ChangePage;
		PartyObj_Clone.m_eventReceiver = eventReceiver;
		PartyObj_Clone.SetData(cParty, FriendData);
		PartyObj_Clone.SetInFromPos(bFromLeft);
		if (bPlayIn)
		{
			PartyObj_Clone.PlayIn();
		}
		else
		{
			PartyObj_Clone.PlayIn(0.01f);
		}
		return PartyObj_Clone;
	}

	/// <summary>
	/// Four-slot panel from the "FourPartyObj" prefab. partyType is stored before SetData because
	/// both the picker filter and the per-slot branch read it.
	/// </summary>
	public static PartyObj Create(Transform Parent, GameObject eventReceiver, DB_HERO_DATA[] PartyHeroDatas, AlertPartyWnd.EDIT_PARTY_TYPE partyType, bool bFromLeft = false, bool bPlayIn = false)
	{
		PartyObj PartyObj_Clone = GData.dataLoadManager.LoadObject("FourPartyObj", "ResGUI/BattleWnd/").GetComponent<PartyObj>();
		PartyObj_Clone.transform.parent = Parent;
		NGUITools.SetActive(PartyObj_Clone.gameObject, true);
		PartyObj_Clone.m_ChangePage = null;
		PartyObj_Clone.m_eventReceiver = eventReceiver;
		PartyObj_Clone.partyType = partyType;
		PartyObj_Clone.SetData(PartyHeroDatas);
		PartyObj_Clone.SetInFromPos(bFromLeft);
		if (bPlayIn)
		{
			PartyObj_Clone.PlayIn();
		}
		else
		{
			PartyObj_Clone.PlayIn(0.01f);
		}
		return PartyObj_Clone;
	}

	/// <summary>
	/// On finish, the tween calls "EndPlay" on m_eventReceiver.
	/// </summary>
	public void PlayIn(float fTime = 0.5f)
	{
		m_Tween.eventReceiver = m_eventReceiver;
		m_Tween.callWhenFinished = "EndPlay";
		m_Tween.duration = fTime;
		m_Tween.Play(true);
	}

	/// <summary>
	/// Clears the receiver and callback so finishing the exit sends no EndPlay. Reset rewinds the
	/// tween before it plays again.
	/// </summary>
	public void PlayLeftOut()
	{
		m_Tween.duration = 0.5f;
		m_Tween.eventReceiver = null;
		m_Tween.callWhenFinished = string.Empty;
		m_Tween.Reset();
		m_Tween.Play(true);
	}
	
	/// <summary>
	/// Rebuilds all six slots from the saved party numbered cParty, placing FriendData's hero where
	/// the rules below allow.
	/// </summary>
	public void SetData(byte cParty, CLIENT_FRIEND_DATA FriendData)
	{
		m_Grid.sorted = true;

		bool useFriend	= false;
        bool isMoney	= false;

		DB_PARTY partyData = GData.PlayerParams.GetPartyByNum(cParty);

		// Slot order is Main1, Main3, Main2, Main4, Sub1, Sub2. teamPositions is the parallel
		// array, and each slot is named by its index for the sorted grid.
		long[] heroUIDs 		= { partyData.lMain1, partyData.lMain3, partyData.lMain2, partyData.lMain4, partyData.lSub1, partyData.lSub2 };
        CTeamPos[] teamPositions = { CTeamPos.Main_1, CTeamPos.Main_3, CTeamPos.Main_2, CTeamPos.Main_4, CTeamPos.Sub_1, CTeamPos.Sub_2 };

		// True when the smallest UID is exactly -1, meaning at least one slot is marked -1; this
		// picks which of the two filling rules below applies.
		bool isEasyParty 	= heroUIDs.Min() == -1;

		for (int i = 0; i < 6; i++)
		{
			if (isEasyParty)
			{
				// In this mode every -1 slot gets the friend hero when FriendData is given, or an
				// empty slot flagged true otherwise. Any other UID missing from the player's
				// heroes becomes a plain empty slot.
				if (!GData.PlayerParams.m_HeroDatas.ContainsKey(heroUIDs[i]))
				{
					if (heroUIDs[i] == -1)
					{
						if (FriendData == null)
						{
							m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
								teamPositions[i], PartyWnd.m_Self.bDisplay, true);
						}
						else
						{
							m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
								FriendData.friendDbHeroData, m_ChangePage, teamPositions[i], PartyWnd.m_Self.bDisplay, true);
						}
					}
					else
					{
						m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
							teamPositions[i], PartyWnd.m_Self.bDisplay);
					}
				}
				else
				{
					m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
						GData.PlayerParams.m_HeroDatas[heroUIDs[i]], m_ChangePage, teamPositions[i], PartyWnd.m_Self.bDisplay);
				}
			}
			else
			{
				// Otherwise only the first missing UID receives the friend hero. Without a friend,
				// only the first missing slot is flagged true. For example, with UIDs {10, 0, 0,
				// ...} and no hero 0, slot 1 is flagged and slot 2 is not.
				if (!GData.PlayerParams.m_HeroDatas.ContainsKey(heroUIDs[i]))
				{
					if (!useFriend && FriendData != null)
					{
						m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
							FriendData.friendDbHeroData, m_ChangePage, teamPositions[i], PartyWnd.m_Self.bDisplay, true);
						useFriend = true;
					}
					else
					{
						if (FriendData == null)
						{
							if (isMoney)
							{
								m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
									teamPositions[i], PartyWnd.m_Self.bDisplay);
							}
							else
							{
								m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
									teamPositions[i], PartyWnd.m_Self.bDisplay, true);
								isMoney = true;
							}
						}
						else
						{
							m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
								teamPositions[i], PartyWnd.m_Self.bDisplay, false);
						}
							
					}
					
				}
				else
				{
					m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
						GData.PlayerParams.m_HeroDatas[heroUIDs[i]], m_ChangePage, teamPositions[i], PartyWnd.m_Self.bDisplay);
				}
			}
			// Wired after creation so every slot, empty or filled, answers press, drag and drop
			// through its own handlers.
			UIEventListener.Get(m_PartyHeroObjs[i].m_EventBtn).onPress += m_PartyHeroObjs[i].OnPressEvt;
			UIEventListener.Get(m_PartyHeroObjs[i].m_EventBtn).onDrag += m_PartyHeroObjs[i].OnDragEvt;
			UIEventListener.Get(m_PartyHeroObjs[i].m_EventBtn).onDrop += m_PartyHeroObjs[i].DropPartyUI;
		}

		// While the PVP guide flag is unset, the friend mark is forced off on slot 0 and on at
		// slot 3.
		if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.PVP_SYSTEM_GUIDE))
		{
			m_PartyHeroObjs[0].m_FriendMark.SetActive(false);
			m_PartyHeroObjs[3].m_FriendMark.SetActive(true);
		}
	}

	/// <summary>
	/// Four-slot build. It maps partyType to the picker filter, then fills slots from
	/// PartyHeroDatas, which needs at least four entries.
	/// </summary>
	public void SetData(DB_HERO_DATA[] PartyHeroDatas)
	{
		switch (partyType)
		{
		case AlertPartyWnd.EDIT_PARTY_TYPE.PVP_DEFENSER:
		case AlertPartyWnd.EDIT_PARTY_TYPE.PVP_CHALLENGER:
			filterType = HeroSelectWnd_Ver2.FilterType.PVP_EDIT_TEAM;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.NEW_PVP_CHALLENGER:
			filterType = HeroSelectWnd_Ver2.FilterType.PC_EDIT_TEAM;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.GUILD_MISSION_CHALLENGER:
			// Reads the filter from GuildMissionWnd.m_Self, so that window must exist in this
			// mode.
			filterType = GuildMissionWnd.m_Self.m_Type;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.BOSS_FIGHT:
			filterType = HeroSelectWnd_Ver2.FilterType.BOSS_FIGHT;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.PVE_WND:
			filterType = HeroSelectWnd_Ver2.FilterType.PVE_WND;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.HIT_WALL:
			filterType = HeroSelectWnd_Ver2.FilterType.HIT_WALL;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.IMMEDIATE_PVP:
			filterType = HeroSelectWnd_Ver2.FilterType.IMMEDIATE_PVP;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.IMMEDIATE_CREATE:
			filterType = HeroSelectWnd_Ver2.FilterType.IMMEDIATE_PVP;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.IMMEDIATE_ENTER:
			filterType = HeroSelectWnd_Ver2.FilterType.IMMEDIATE_PVP;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.CASINO:
			filterType = HeroSelectWnd_Ver2.FilterType.CASINO;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.BET_TARGET:
			filterType = HeroSelectWnd_Ver2.FilterType.BET_TARGET;
			break;
		case AlertPartyWnd.EDIT_PARTY_TYPE.CHALLENGE:
			filterType = HeroSelectWnd_Ver2.FilterType.CHALLENGE_BATTLE;
			break;
		default:
			filterType = HeroSelectWnd_Ver2.FilterType.PARTY_EDIT_TEAM;
			break;
		}
		m_Grid.sorted = true;
		
		// UIDs are kept in the same order as PartyHeroDatas so index i refers to the same hero in
		// both.
		List<long> PartyHeroUIDs = new List<long>();
		
		foreach (DB_HERO_DATA PartyHeroData in PartyHeroDatas)
		{
			PartyHeroUIDs.Add(PartyHeroData.lUniqID);
		}
		// Same display order as the first four slots of the six-slot build.
		CTeamPos[] TeamPos = { CTeamPos.Main_1, CTeamPos.Main_3, CTeamPos.Main_2, CTeamPos.Main_4 };
		for (int i = 0; i < 4; i++)
		{
			// BET_TARGET and CHALLENGE show the given data directly, with uXID 0 meaning empty.
			// Other modes look the UID up among the player's own heroes and show an empty slot
			// when it is absent.
			if (partyType == AlertPartyWnd.EDIT_PARTY_TYPE.BET_TARGET) //竞猜武将
			{
				if (PartyHeroDatas[i].uXID != 0)
				{
					m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
						PartyHeroDatas[i], m_ChangePage, TeamPos[i], AlertPartyWnd.m_Self.bDisplay);
				}
				else
				{
					m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
						TeamPos[i], AlertPartyWnd.m_Self.bDisplay);
				}
			}
			else if (partyType == AlertPartyWnd.EDIT_PARTY_TYPE.CHALLENGE) // 挑战界面
			{
				if (PartyHeroDatas[i].uXID != 0)
				{
					m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
						PartyHeroDatas[i], m_ChangePage, TeamPos[i], AlertPartyWnd.m_Self.bDisplay);
				}
				else
				{
					m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
						TeamPos[i], AlertPartyWnd.m_Self.bDisplay);
				}
			}
			else
			{
				if (!GData.PlayerParams.m_HeroDatas.ContainsKey(PartyHeroUIDs[i]))
				{
					m_PartyHeroObjs[i] = PartyHeroObj.Empty(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
						TeamPos[i], AlertPartyWnd.m_Self.bDisplay);
				}
				else
				{
					m_PartyHeroObjs[i] = PartyHeroObj.Create(m_Grid.transform, new Vector3(0, 0, -5), i.ToString(),
						GData.PlayerParams.m_HeroDatas[PartyHeroUIDs[i]], m_ChangePage, TeamPos[i],
						AlertPartyWnd.m_Self.bDisplay);
				}
			}


			UIEventListener.Get(m_PartyHeroObjs[i].m_EventBtn).onPress += m_PartyHeroObjs[i].OnPressEvt;
			UIEventListener.Get(m_PartyHeroObjs[i].m_EventBtn).onDrag += m_PartyHeroObjs[i].OnDragEvt;
			UIEventListener.Get(m_PartyHeroObjs[i].m_EventBtn).onDrop += m_PartyHeroObjs[i].DropPartyUI;
		}
	}
	
	/// <summary>
	/// Both GameObjects sit two levels below their PartyHeroObj. A swap needs two different,
	/// non-None positions.
	/// </summary>
	public void DropPartyUI(GameObject go, GameObject dragged)
	{
		PartyHeroObj droptHeroObj = go.transform.parent.transform.parent.GetComponent<PartyHeroObj>();
		PartyHeroObj dragHeroObj = dragged.transform.parent.transform.parent.GetComponent<PartyHeroObj>();
		if (droptHeroObj != null && dragHeroObj != null && dragHeroObj.m_ActPos != droptHeroObj.m_ActPos &&
			dragHeroObj.m_ActPos != CTeamPos.None && droptHeroObj.m_ActPos != CTeamPos.None)
		{
			// 本次竞技场布阵不能让好友武将进入保底位置
			bool blocked = (dragHeroObj.m_FriendMark.activeInHierarchy && (droptHeroObj.m_ActPos == CTeamPos.Sub_2 || droptHeroObj.m_ActPos == CTeamPos.Sub_1))
				|| (droptHeroObj.m_FriendMark.activeInHierarchy && (dragHeroObj.m_ActPos == CTeamPos.Sub_2 || dragHeroObj.m_ActPos == CTeamPos.Sub_1));
			// The target's data and mark are saved before being overwritten, so the two slots
			// trade both the hero and the friend mark.
			if (!blocked)
			{
				DB_HERO_DATA tempDB = droptHeroObj.m_HeroDBData;

				bool friend = droptHeroObj.m_FriendMark.activeInHierarchy;
				if (dragHeroObj.m_HeroDBData != null)
					droptHeroObj.SetData(dragHeroObj.m_HeroDBData);
				else
					droptHeroObj.SetEmpty();
				droptHeroObj.m_FriendMark.SetActive(dragHeroObj.m_FriendMark.activeInHierarchy);

				if (tempDB != null)
					dragHeroObj.SetData(tempDB);
				else
					dragHeroObj.SetEmpty();
				dragHeroObj.m_FriendMark.SetActive(friend);

				// Recomputes for whichever window is open.
				if (PartyWnd.m_Self != null) ResetSkill();
				else ResetSkill_Alert();
			}
		}
		// After any drop, finds the slot among the first four that now holds the friend's hero, by
		// reference, so m_ChoiceFriendIndex follows the swap. If none matches, the index is left
		// unchanged.
		if (m_ChoiceFriendData != null)
		{
			for (int i = 0; i < 4; i++)
			{
				if (m_PartyHeroObjs[i].m_HeroDBData == m_ChoiceFriendData.friendDbHeroData)
				{
					m_ChoiceFriendIndex = i;
				}
			}
		}
	}
	
	/// <summary>
	/// Indices beyond the array are ignored. The hero limit applies only to main slots (not 4 or 5)
	/// whose UID is 0.
	/// </summary>
	public void OnClickEditObj(byte cPosNum)
	{
		if (cPosNum >= m_PartyHeroObjs.Length)
			return;
		int heroNum = 0;
		// Counts filled main slots without a friend mark. For example, with slots 0 to 2 filled
		// and no marks, clicking empty slot 3 gives 3, so note 4628 is sent and nothing opens;
		// this applies only when PartyWnd is open.
		if (cPosNum != 4 && cPosNum != 5 && m_PartyHeroObjs[cPosNum].GetHeroUID() == 0)
		{
			for (int i = 0; i < 4; ++i)
			{
				if (m_PartyHeroObjs[i].GetHeroXID() != 0 && !m_PartyHeroObjs[i].m_FriendMark.gameObject.activeInHierarchy)
				{
					heroNum++;
				}
			}
			if (PartyWnd.m_Self != null && heroNum >= 3)
			{
                MainTask.m_MainTask.SendNote(4628u);
				return;
			}
		}
		m_cPosNum = cPosNum;
		// Clicking the friend slot registers a back key, opens the invite window on
		// AlertPartyWnd's panel with its GetSelectHeroByFriend as callback, and requests the
		// friend list with the window's stamp.
		if (m_ChoiceFriendIndex == m_cPosNum)
		{
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.INVITE_FRIEND_BATTLE_WND);
			m_InviteFriendBattleWnd = InviteFriendBattleWnd.Create(
				AlertPartyWnd.m_Self.m_PartyObj.transform, new Vector3(0, 0, -200),
				AlertPartyWnd.m_Self.m_PartyObj.GetSelectHeroByFriend);
			
			m_InviteFriendBattleWnd.m_HeroBtn.SetActive(true);

			NetworkTask.PostPacket(new C2M_GetInviteBattleFriend {stamp = InviteFriendBattleWnd.g_stamp});
		}
		else
		{
			// Any earlier picker is destroyed immediately so only one exists. Its friend button is
			// hidden once a friend slot is already chosen.
			if (m_HeroSelectWnd != null)
				DestroyImmediate(m_HeroSelectWnd.gameObject);
			m_HeroSelectWnd = HeroSelectWnd_Ver2.Create(
				transform, new Vector3(0, 0, -200), HeroSelectWnd_Ver2.WndSize.ROWS_4, 1, filterType, GetSelectHero);
			MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.HERO_SORT_NEW);
			if (m_ChoiceFriendIndex != -1)
			{
				m_HeroSelectWnd.m_FriendBtn.SetActive(false);
			}
		}
		
		
	}

	/// <summary>
	/// Records the clicked slot as the friend slot, taking the friend data from the invite window
	/// before destroying it. One back-key entry is removed per closed window.
	/// </summary>
	public void GetSelectHeroByFriend(List<DB_HERO_DATA> heroList)
	{
		if (m_InviteFriendBattleWnd != null)
		{
			BackKeys.self.RemoveOneWnd();
			m_ChoiceFriendIndex = m_cPosNum;
			m_ChoiceFriendData = m_InviteFriendBattleWnd.m_ClickFriendData;
			Destroy(m_InviteFriendBattleWnd.gameObject);
		}
		if (m_HeroSelectWnd != null)
		{
			BackKeys.self.RemoveOneWnd();
			Destroy(m_HeroSelectWnd.gameObject);
		}

		// An empty or null list clears the target slot and skips the cost and skill refresh.
		if (heroList == null || heroList.Count == 0)
		{
			m_PartyHeroObjs[m_cPosNum].SetData(null);
			return;
		}

		ProtoHero hero = new ProtoHero(heroList[0]);
		if (hero.GroupData != null)
			GData.soundManager.PlayVoice(hero.GroupData.pVBPre, hero.GroupData.pVPack, true);

		m_PartyHeroObjs[m_cPosNum].SetData(heroList[0]);

		if (PartyWnd.m_Self != null)
		{
			ResetCost();
		}
		else
		{
			ResetSkill_Alert();
		}
	}


	/// <summary>
	/// Applies a picker choice to slot m_cPosNum. Replacing the friend slot clears
	/// m_ChoiceFriendIndex.
	/// </summary>
	public void GetSelectHero(List<DB_HERO_DATA> heroList)
	{
		if (m_HeroSelectWnd != null)
		{
            if (m_ChoiceFriendIndex == m_cPosNum)
            {
                m_ChoiceFriendIndex = -1;
            }
			BackKeys.self.RemoveOneWnd();
			Destroy(m_HeroSelectWnd.gameObject);
		}
		if (m_InviteFriendBattleWnd != null)
        {
            Destroy(m_InviteFriendBattleWnd.gameObject);
            BackKeys.self.RemoveOneWnd();
        }
		
		// An empty or null list clears the slot, then recomputes cost; ResetCost does nothing
		// without PartyWnd.
		if (heroList == null || heroList.Count == 0)
		{
			m_PartyHeroObjs[m_cPosNum].SetData(null);
			ResetCost();
			return;
		}

        // If the picked hero already sits in another slot, that slot receives this slot's current
        // hero, making the pick a swap.
        DB_HERO_DATA changeHero = new DB_HERO_DATA();
        int heroIndex = -1;
        uint partyCost = 0;
        long costLimit = GData.PlayerParams.GetCostLimit();
        
        // Computes the party cost as it would be after the pick. For example, slots costing 5 and
        // 7 plus a picked hero costing 6 give 18; with a limit of 15 the pick is refused.
        for (int i = 0; i < m_PartyHeroObjs.Length; i++)
        {
            var tmpHeroDB = i != m_cPosNum ? m_PartyHeroObjs[i].m_HeroDBData : heroList[0];
            
            if (i != m_cPosNum && tmpHeroDB != null && tmpHeroDB.lUniqID == heroList[0].lUniqID) //交换武将逻辑
            {
                changeHero = m_PartyHeroObjs[m_cPosNum].m_HeroDBData;
                heroIndex = i;
            }
            if (tmpHeroDB != null)
            {
                var tmpData = _HERODATA_.GetData(tmpHeroDB.uXID);
                // Other slots holding the picked hero are skipped, since it moves to slot
                // m_cPosNum, where its cost is counted even on the friend mark of an empty slot.
                if (tmpData != null && (i == m_cPosNum || (tmpHeroDB.lUniqID != heroList[0].lUniqID && m_PartyHeroObjs[i].m_FriendMark.activeInHierarchy == false)))
                {
                    partyCost += tmpData.uCost;
                }
            }
        }

        // The cost limit is enforced only with PartyWnd open. The alert shows string 4627 and
        // leaves every slot unchanged.
        if (PartyWnd.m_Self != null && partyCost > costLimit)
        {
            AlertWnd.Create(transform, new Vector3(0, 0, -500), _STRINGDATA_.GetString(4627u));
            return;
        }

		ProtoHero hero = new ProtoHero(heroList[0]);
		if (hero.GroupData != null)
			GData.soundManager.PlayVoice(hero.GroupData.pVBPre, hero.GroupData.pVPack, true);

		m_PartyHeroObjs[m_cPosNum].SetData(heroList[0]);

        // Finishes the swap by moving the displaced hero into the picked hero's old slot.
        if (heroIndex != -1) m_PartyHeroObjs[heroIndex].SetData(changeHero);

		if (PartyWnd.m_Self != null)
		{
			ResetCost();
		}
		else
		{
			ResetSkill_Alert();
		}

	}

	public byte GetPosNum()
	{
		return m_cPosNum;
	}

	/// <summary>
	/// One UID per slot in array order, i.e. Main1, Main3, Main2, Main4, then the subs.
	/// </summary>
	public List<long> GetSelectedHeroUID()
	{
		List<long> PartyHeroUIDs = new List<long>();

		for (int i = 0; i < m_PartyHeroObjs.Length; i++)
		{
			PartyHeroUIDs.Add(m_PartyHeroObjs[i].GetHeroUID());
		}
		return PartyHeroUIDs;
	}

	/// <summary>
	/// Sums the cost of slots whose hero is in the player's own hero dictionary; absent heroes add
	/// nothing. It writes the total and "total/limit" text to PartyWnd, e.g. costs 5 and 7 with
	/// limit 20 show "12/20", then refreshes skills.
	/// </summary>
	void ResetCost()
	{
		if (PartyWnd.m_Self != null)
		{
			int iNum = 0;
		    bool isMoney = false;
			foreach (PartyHeroObj phObj in m_PartyHeroObjs)
			{
                // Without friend data every friend mark is cleared and only the first empty slot
                // gets one again. With friend data, marks are untouched and empty slots are
                // skipped.
                if (PartyWnd.m_Self.m_FriendData == null)
                {
                    phObj.m_FriendMark.SetActive(false);
                    if (phObj.m_HeroDBData == null)
                    {
                        if (isMoney == false)
                        {
                            // isMoney is false here, so this always turns the mark on.
                            phObj.m_FriendMark.SetActive(!isMoney);
                            isMoney = true;
                        }
                        continue;
                    }
                }
                else
                {
                    if (phObj.m_HeroDBData == null) continue;
                }
				DB_HERO_DATA tmpData = null;
				if (GData.PlayerParams.m_HeroDatas.TryGetValue(phObj.m_HeroDBData.lUniqID, out tmpData))
				{
					var tmpCost = _HERODATA_.GetData(tmpData.uXID);
					if (tmpCost == null)
					{
						continue;
					}
					iNum += (int) tmpCost.uCost;
				}
				else
					continue;
			}
			PartyWnd.m_Self.m_nNowCost = iNum;
			PartyWnd.m_Self.m_Cost.text = iNum + "/" + GData.PlayerParams.GetCostLimit();

			ResetSkill();
		}
	}

	/// <summary>
	/// Runs three passes for PartyWnd. It first resets every slot, then collects pairwise link
	/// skills, then applies positional skills and buff icons, and finally shows each slot's soul
	/// points.
	/// </summary>
	void ResetSkill()
	{
		
		if (PartyWnd.m_Self != null)
		{


			foreach (var t in m_PartyHeroObjs)
			{
				t.m_RecoSoulPoint = 0;
				// Dims each buff sprite 70% toward black; the values are copied to a list before
				// iterating.
				foreach (var tex in t.m_BuffPicDic.Values.ToList())
				{
					tex.GetComponent<UISprite> ().color = Color.Lerp(Color.white, Color.black, 0.7f);
				}
				t.m_LinkSkills.Clear();
			}
			PartyWnd.m_Self.pLinkSkills = string.Empty;

			// Ordered pairs are checked, so a link found in both directions is listed twice and
			// stored under each hero. Strings 1181 and 1182 format the hero names and the skill
			// tip.
			foreach (PartyHeroObj hobj1 in m_PartyHeroObjs)
			{
				foreach (PartyHeroObj hobj2 in m_PartyHeroObjs)
				{
					if (hobj1.m_HeroDBData == null || hobj2.m_HeroDBData == null)
						continue;
					ProtoHero hero1 = new ProtoHero(hobj1.m_HeroDBData);
					ProtoHero hero2 = new ProtoHero(hobj2.m_HeroDBData);
					
					if (hero1 == hero2)
					{
						continue;
					}

					uint skillID = 0;
					if ((skillID = hero1.GroupData.GetHGSkill(hero2.GroupData.id)) > 0)
					{
						CSkill tSkill = new CSkill(skillID);
						
						PartyWnd.m_Self.pLinkSkills += string.Format(_STRINGDATA_.GetString(1181), hero1.XmlData.pName, hero2.XmlData.pName);
						PartyWnd.m_Self.pLinkSkills += string.Format(_STRINGDATA_.GetString(1182), tSkill.SkillData.pName, TransData.GetSkillTip(tSkill, hero1.nATK, hero1.nDEF, hero1.nHPMax, GData.GetCountryString()));
						if (!hobj1.m_LinkSkills.ContainsKey(tSkill.uXid))
							hobj1.m_LinkSkills.Add(tSkill.uXid, tSkill);

					}
				}
			}
			// Main1 and Main3 add PFSkill, Main2 and Main4 add PRSkill. A slot at any other
			// position gets none and is skipped, so its link skills place no icons.
			foreach (PartyHeroObj hobj1 in m_PartyHeroObjs)
			{
				if (hobj1.m_ActPos == CTeamPos.None || hobj1.m_HeroDBData == null)
					continue;
				
				ProtoHero hero1 = new ProtoHero(hobj1.m_HeroDBData);
				CSkill skill = null;

				switch (hobj1.m_ActPos)
				{
					case CTeamPos.Main_1:
					case CTeamPos.Main_3:
						skill = hero1.PFSkill;
						break;
					case CTeamPos.Main_2:
					case CTeamPos.Main_4:
						skill = hero1.PRSkill;
						break;
				}
				
				if (skill == null)
					continue;
				if (!hobj1.m_LinkSkills.ContainsKey(skill.uXid))
					hobj1.m_LinkSkills.Add(skill.uXid, skill);
				foreach (CSkill tSkill in hobj1.m_LinkSkills.Values)
				{
					if (tSkill == null || tSkill.SkillData == null) continue;
					// cTarget 0 marks the owner. 3 marks every main slot. 5 pairs Main1 with Main3
					// and Main2 with Main4, and 7 pairs Main1 with Main2 and Main3 with Main4,
					// marking both owner and partner. Other values mark nothing.
					if (tSkill.SkillData.cTarget == 0)
					{
						PartyWnd.m_Self.SetBuffPic(hobj1, tSkill);
					}
					else
					{
						foreach (PartyHeroObj objTarget in m_PartyHeroObjs)
						{
							if (objTarget.m_ActPos == CTeamPos.None)
								continue;
							switch (tSkill.SkillData.cTarget)
							{
								#region 跨排体效果

								case 3: //己方
									if (objTarget.m_ActPos == CTeamPos.Main_1 || objTarget.m_ActPos == CTeamPos.Main_3
									    || objTarget.m_ActPos == CTeamPos.Main_2 || objTarget.m_ActPos == CTeamPos.Main_4)
									{
										PartyWnd.m_Self.SetBuffPic(objTarget, tSkill);
									}
									break;
								case 5:

									if (hobj1.m_ActPos == CTeamPos.Main_1 && objTarget.m_ActPos == CTeamPos.Main_3
										|| (hobj1.m_ActPos == CTeamPos.Main_2 && objTarget.m_ActPos == CTeamPos.Main_4)
										|| (hobj1.m_ActPos == CTeamPos.Main_3 && objTarget.m_ActPos == CTeamPos.Main_1)
										|| (hobj1.m_ActPos == CTeamPos.Main_4 && objTarget.m_ActPos == CTeamPos.Main_2))
									{
										PartyWnd.m_Self.SetBuffPic(hobj1, tSkill);
										PartyWnd.m_Self.SetBuffPic(objTarget, tSkill);
									}
									break;
								case 7:
									if (hobj1.m_ActPos == CTeamPos.Main_1 && objTarget.m_ActPos == CTeamPos.Main_2
										|| (hobj1.m_ActPos == CTeamPos.Main_2 && objTarget.m_ActPos == CTeamPos.Main_1)
										|| (hobj1.m_ActPos == CTeamPos.Main_3 && objTarget.m_ActPos == CTeamPos.Main_4)
										|| (hobj1.m_ActPos == CTeamPos.Main_4 && objTarget.m_ActPos == CTeamPos.Main_3))
									{
										PartyWnd.m_Self.SetBuffPic(hobj1, tSkill);
										PartyWnd.m_Self.SetBuffPic(objTarget, tSkill);
									}
									break;
							}

								#endregion

						}
					}
				}
			}
			// Shows m_RecoSoulPoint as it stands after the passes; it was reset to 0 at the start.
			foreach (PartyHeroObj hobj in m_PartyHeroObjs)
			{
				hobj.m_HeroRecoSoulPoint.text = hobj.m_RecoSoulPoint.ToString();
			}
		}
	}

	/// <summary>
	/// Same three passes as ResetSkill but written to AlertPartyWnd.m_Self; a change to one should
	/// be made to both.
	/// </summary>
	void ResetSkill_Alert()
	{
		if (AlertPartyWnd.m_Self != null)
		{


			foreach (var t in m_PartyHeroObjs)
			{
				t.m_RecoSoulPoint = 0;
				foreach (var tex in t.m_BuffPicDic.Values.ToList())
				{
					tex.GetComponent<UISprite>().color = Color.Lerp(Color.white, Color.black, 0.7f);
				}
				t.m_LinkSkills.Clear();
			}
			AlertPartyWnd.m_Self.pLinkSkills = string.Empty;

			foreach (PartyHeroObj hobj1 in m_PartyHeroObjs)
			{
				foreach (PartyHeroObj hobj2 in m_PartyHeroObjs)
				{
					if (hobj1.m_HeroDBData == null || hobj2.m_HeroDBData == null)
						continue;
					ProtoHero hero1 = new ProtoHero(hobj1.m_HeroDBData);
					ProtoHero hero2 = new ProtoHero(hobj2.m_HeroDBData);
					
					if (hero1 == hero2)
					{
						continue;
					}

					uint skillID = 0;
					if ((skillID = hero1.GroupData.GetHGSkill(hero2.GroupData.id)) > 0)
					{
						CSkill tSkill = new CSkill(skillID);
						
						AlertPartyWnd.m_Self.pLinkSkills += string.Format(_STRINGDATA_.GetString(1181), hero1.XmlData.pName, hero2.XmlData.pName);
						AlertPartyWnd.m_Self.pLinkSkills += string.Format(_STRINGDATA_.GetString(1182), tSkill.SkillData.pName, TransData.GetSkillTip(tSkill, hero1.nATK, hero1.nDEF, hero1.nHPMax, GData.GetCountryString()));
						if (!hobj1.m_LinkSkills.ContainsKey(tSkill.uXid))
							hobj1.m_LinkSkills.Add(tSkill.uXid, tSkill);

					}
				}
			}
			foreach (PartyHeroObj hobj1 in m_PartyHeroObjs)
			{
				if (hobj1.m_ActPos == CTeamPos.None || hobj1.m_HeroDBData == null)
					continue;

				ProtoHero hero1 = new ProtoHero(hobj1.m_HeroDBData);
				CSkill skill = null;
				
				switch (hobj1.m_ActPos)
				{
					case CTeamPos.Main_1:
					case CTeamPos.Main_3:
						skill = hero1.PFSkill;
						break;
					case CTeamPos.Main_2:
					case CTeamPos.Main_4:
						skill = hero1.PRSkill;
						break;
				}
				
				if (skill == null)
					continue;
				if (!hobj1.m_LinkSkills.ContainsKey(skill.uXid))
					hobj1.m_LinkSkills.Add(skill.uXid, skill);
				
				foreach (CSkill tSkill in hobj1.m_LinkSkills.Values)
				{
					if (tSkill == null || tSkill.SkillData == null) continue;
					if (tSkill.SkillData.cTarget == 0)
					{
						AlertPartyWnd.m_Self.SetBuffPic(hobj1, tSkill);
					}
					else
					{
						foreach (PartyHeroObj objTarget in m_PartyHeroObjs)
						{
							if (objTarget.m_ActPos == CTeamPos.None)
								continue;

							switch (tSkill.SkillData.cTarget)
							{
								#region 跨排体效果

								case 3: //己方
									if (objTarget.m_ActPos == CTeamPos.Main_1 || objTarget.m_ActPos == CTeamPos.Main_3
									    || objTarget.m_ActPos == CTeamPos.Main_2 || objTarget.m_ActPos == CTeamPos.Main_4)
									{
										AlertPartyWnd.m_Self.SetBuffPic(objTarget, tSkill);
									}
									break;
								case 5:

									if (hobj1.m_ActPos == CTeamPos.Main_1 && objTarget.m_ActPos == CTeamPos.Main_3
									    || (hobj1.m_ActPos == CTeamPos.Main_2 && objTarget.m_ActPos == CTeamPos.Main_4)
									    || (hobj1.m_ActPos == CTeamPos.Main_3 && objTarget.m_ActPos == CTeamPos.Main_1)
									    || (hobj1.m_ActPos == CTeamPos.Main_4 && objTarget.m_ActPos == CTeamPos.Main_2))
									{
										AlertPartyWnd.m_Self.SetBuffPic(hobj1, tSkill);
										AlertPartyWnd.m_Self.SetBuffPic(objTarget, tSkill);
									}
									break;
								case 7:
									if (hobj1.m_ActPos == CTeamPos.Main_1 && objTarget.m_ActPos == CTeamPos.Main_2
									    || (hobj1.m_ActPos == CTeamPos.Main_2 && objTarget.m_ActPos == CTeamPos.Main_1)
									    || (hobj1.m_ActPos == CTeamPos.Main_3 && objTarget.m_ActPos == CTeamPos.Main_4)
									    || (hobj1.m_ActPos == CTeamPos.Main_4 && objTarget.m_ActPos == CTeamPos.Main_3))
									{
										AlertPartyWnd.m_Self.SetBuffPic(hobj1, tSkill);
										AlertPartyWnd.m_Self.SetBuffPic(objTarget, tSkill);
									}
									break;
								default:
									break;

								#endregion

							}
						}
					}
				}
			}
			foreach (PartyHeroObj hobj in m_PartyHeroObjs)
			{
				hobj.m_HeroRecoSoulPoint.text = hobj.m_RecoSoulPoint.ToString();
			}
		}
	}

}
