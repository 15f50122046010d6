/*
 * Runs one tutorial step of the battle-only play type as a dimmed overlay with a single open
 * rectangle, then waits for the game to reach a set state before handing control back. Play stores
 * the step data, resets the overlay, lays out the hole with SetBlack and starts the WaitToNextPlay
 * coroutine. The coroutine picks a wait condition from the step's group and order, polling each
 * frame until windows, battle flags or unit states match. Then it calls NextPlay, the same handler
 * the next button uses, which asks NewHandWnd.m_Self to play the following step.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Battle;

public class OnlyForBattle : MonoBehaviour {

	/// <summary>
	/// Hidden at the start of every Play; orders 19 and 31 of the battle group turn on m_Step5Show
	/// while they wait.
	/// </summary>
	public GameObject m_Step5Show;
	public GameObject m_Step6Show;
	public GameObject m_StepDrawCard5Show;

	/// <summary>
	/// Root of the overlay; it stays hidden while Play resets the children and the layout, and is
	/// shown again once SetBlack has run.
	/// </summary>
	public GameObject m_Show;
	/// <summary>
	/// Input area sized and placed by SetBlack to match the open rectangle; battle orders 19 and 31
	/// switch it off.
	/// </summary>
	public UISprite m_ClickArea;
	/// <summary>
	/// The four frames are the dark masks above, below, left and right of the open rectangle, sized
	/// by SetBlack.
	/// </summary>
	public UISprite m_UpBlackFram;
	public UISprite m_DownBlackFram;
	public UISprite m_LeftBlackFram;
	public UISprite m_RightBlackFram;

	/// <summary>
	/// Current step. Play sets it, and both the coroutine and SetBlack read it, so it must be
	/// assigned before either runs.
	/// </summary>
	public _NEWHAND_ m_NewHandData = null;

	/// <summary>
	/// Hidden by every Play; when clicked it advances the same way a finished wait does.
	/// </summary>
	public GameObject m_NextBtn;

	public UILabel m_Comment;
	/// <summary>
	/// SetBlack moves this to y = 1000 when the rectangle reaches below -420 and resets it to the
	/// origin otherwise.
	/// </summary>
	public GameObject SpeakObj;

	/// <summary>
	/// Assigning onClick with = replaces any handler already registered on the button rather than
	/// adding one.
	/// </summary>
	void Start () {
		UIEventListener.Get(m_NextBtn).onClick = NextPlay;
	}

	/// <summary>
	/// Steps that are null or of another play type are ignored, so the overlay and any running wait
	/// stay as they are.
	/// </summary>
	public void Play (_NEWHAND_ NewHandData) {
		if(NewHandData == null) {return;}
		if(NewHandData.PlayType != _NEWHAND_.PLAY_TYPE.ONLY_FOR_BATTLE) {return;}

		m_NewHandData = NewHandData;
		// The object is activated before the coroutine starts because Unity will not start a
		// coroutine on an inactive GameObject.
		if(!gameObject.activeInHierarchy) {gameObject.SetActive(true);}

		m_Show.SetActive(false);

		// 显示时自动全关隐藏
		m_Step5Show.SetActive(false);
		m_Step6Show.SetActive(false);
		m_StepDrawCard5Show.SetActive(false);

		m_Comment.text = m_NewHandData.pComment;
		// SetBlack reads m_NewHandData, so it has to follow the assignment above.
		SetBlack();
		m_NextBtn.SetActive(false);
		m_ClickArea.gameObject.SetActive(true);

		m_Show.SetActive(true);

		// For groups whose inner switch has no default, an unmatched order yields nothing, so the
		// coroutine reaches NextPlay right away inside this call.
		StartCoroutine(WaitToNextPlay());
	}

	/// <summary>
	/// Each case polls with yield return null, once per frame, until its condition holds; leaving
	/// the outer switch always ends in NextPlay(null). Most battle waits also end if the battle
	/// window becomes null.
	/// </summary>
	private IEnumerator WaitToNextPlay () {
		switch((_NEWHAND_.GROUP)m_NewHandData.uGroup) {
		case _NEWHAND_.GROUP.BATTLE:
			switch(m_NewHandData.uOrder) {
			// Waits until the battle window sets bCtrlStart, or until the window goes away.
			case 12:
				while(MainScreen.self.m_BattleWnd != null && !MainScreen.self.m_BattleWnd.bCtrlStart) {
					yield return null;
				}
				break;
			// Sets bCtrlStart itself and then waits for the battle to clear it. After that it
			// restores normal time flow with Time.timeScale = 1.
			case 18:
				MainScreen.self.m_BattleWnd.bCtrlStart = true;
				while(MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCtrlStart) {
					yield return null;
				}
				Time.timeScale = 1.0f;
				break;
			// With the click area off, this holds while the unit UI found through the
			// TeamIndex(false) team's Main_2 entry still reports Main_2 as its position, and ends
			// once that unit has moved.
			case 19:
				m_ClickArea.gameObject.SetActive(false);
				m_Step5Show.SetActive(true);
				while(MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.m_BattleUnitUIs[MainScreen.self.m_BattleWnd.m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)].m_HeroActPos[CTeamPos.Main_2]].m_ActPos == CTeamPos.Main_2) {
					yield return null;
				}
				break;
			case 20:
				while(MainScreen.self.m_BattleWnd != null && !MainScreen.self.m_BattleWnd.bCtrlStart) {
					yield return null;
				}
				break;
			// Waits while m_bNewHandStop is set. Unlike the other battle waits it does not check
			// whether the battle window is null.
			case 22:
				while(MainScreen.self.m_BattleWnd.m_bNewHandStop) {
					yield return null;
				}
				break;
			// Clears bCast, sets SP to 10 and calls SetData so the unit UI shows the new value,
			// then waits until that unit has cast.
			case 25:
				MainScreen.self.m_BattleWnd.m_BattleUnitUIs[MainScreen.self.m_BattleWnd.m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)].m_HeroActPos[CTeamPos.Main_2]].bCast = false;
				MainScreen.self.m_BattleWnd.m_BattleUnitUIs[MainScreen.self.m_BattleWnd.m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)].m_HeroActPos[CTeamPos.Main_2]].aHero.nSP = 10;
				MainScreen.self.m_BattleWnd.m_BattleUnitUIs[MainScreen.self.m_BattleWnd.m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)].m_HeroActPos[CTeamPos.Main_2]].SetData(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[MainScreen.self.m_BattleWnd.m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)].m_HeroActPos[CTeamPos.Main_2]].aHero, false);
				while(MainScreen.self.m_BattleWnd != null && !MainScreen.self.m_BattleWnd.m_BattleUnitUIs[MainScreen.self.m_BattleWnd.m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)].m_HeroActPos[CTeamPos.Main_2]].bCast) {
					yield return null;
				}
				break;
			case 28:
				while(MainScreen.self.m_BattleWnd.m_bNewHandStop) {
					yield return null;
				}
				break;
			case 31:
				m_ClickArea.gameObject.SetActive(false);
				m_Step5Show.SetActive(true);
				while(MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.m_BattleUnitUIs[MainScreen.self.m_BattleWnd.m_BattleAction.m_Teams[BattleCalc.TeamIndex(false)].m_HeroActPos[CTeamPos.Main_2]].m_ActPos == CTeamPos.Main_2) {
					yield return null;
				}
				break;
			// Each occupied front slot, Main_1 to Main_4, gets 10 SP and a refresh. Setting onDrop
			// and onDrag to null removes every handler, so those units cannot be dragged until all
			// of them have cast.
			case 33:
				if(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].aHero != null) {
					MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].aHero.nSP = 10;
					MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].SetData(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].aHero, false);

					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].gameObject).onDrop = null;
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].gameObject).onDrag = null;
				}

				if(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].aHero != null) {
					MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].aHero.nSP = 10;
					MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].SetData(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].aHero, false);

					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].gameObject).onDrop = null;
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].gameObject).onDrag = null;
				}

				if(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].aHero != null) {
					MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].aHero.nSP = 10;
					MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].SetData(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].aHero, false);

					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].gameObject).onDrop = null;
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].gameObject).onDrag = null;
				}

				if(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].aHero != null) {
					MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].aHero.nSP = 10;
					MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].SetData(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].aHero, false);

					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].gameObject).onDrop = null;
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].gameObject).onDrag = null;
				}

				// The loop keeps running while any slot that holds a hero has not cast; empty
				// slots never hold it up.
				while(MainScreen.self.m_BattleWnd != null && ((MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].aHero != null && !MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].bCast)
					|| (MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].aHero != null && !MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].bCast)
					|| (MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].aHero != null && !MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].bCast)
					|| (MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].aHero != null && !MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].bCast) )) {
					yield return null;
				}

				// Only DropUnitUI and OnDragEvt are added back to occupied slots; any other
				// handler that was removed above is not restored.
				if(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].aHero != null) {
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].gameObject).onDrop += MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].DropUnitUI;
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].gameObject).onDrag += MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_1].OnDragEvt;
				}

				if(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].aHero != null) {
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].gameObject).onDrop += MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].DropUnitUI;
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].gameObject).onDrag += MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_2].OnDragEvt;
				}

				if(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].aHero != null) {
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].gameObject).onDrop += MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].DropUnitUI;
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].gameObject).onDrag += MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_3].OnDragEvt;
				}

				if(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].aHero != null) {
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].gameObject).onDrop += MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].DropUnitUI;
					UIEventListener.Get(MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].gameObject).onDrag += MainScreen.self.m_BattleWnd.m_BattleUnitUIs[CTeamPos.Main_4].OnDragEvt;
				}
				break;
			case 35:
				while(MainScreen.self.m_BattleWnd.m_bNewHandStop) {
					yield return null;
				}
				break;
			// Battle orders without a case wait a single frame before advancing.
			default:
				yield return null;
				break;
			}
			break;
		case _NEWHAND_.GROUP.FIRST_DRAW_CARD:
			// In the CH, TI and JP regions the draw-card window waits are orders 14 and 16. In
			// other regions order 14 waits for the shop street window first, so the same waits
			// move to 16 and 18.
			if(GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP()) {
				switch(m_NewHandData.uOrder) {
				case 14:
					while(GeneralWnd<DrawCardWnd_New>.m_Self == null) { yield return null;}
					break;
				case 16:
					while(GeneralWnd<DrawCardWnd_New>.m_Self == null || GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardAnim == null) { yield return null;}
					break;
				default:
					yield return null;
					break;
				}
			} else {
				switch(m_NewHandData.uOrder) {
				case 14:
					while(GeneralWnd<ShopStreetWnd>.m_Self == null) { yield return null;}
					break;
				case 16:
					while(GeneralWnd<DrawCardWnd_New>.m_Self == null) { yield return null;}
					break;
				case 18:
					while(GeneralWnd<DrawCardWnd_New>.m_Self == null || GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardAnim == null) { yield return null;}
					break;
				default:
					yield return null;
					break;
				}
			}
			break;
		case _NEWHAND_.GROUP.MAIN_MAP_PAGE_ONE:
			switch(m_NewHandData.uOrder) {
			case 2:
				while(GeneralWnd<EventWnd>.m_Self == null) { yield return null;}
				break;
			// Waits for the event window's draw-card area and the weekly gift window together; the
			// event window itself must already exist.
			case 4:
				while(GeneralWnd<EventWnd>.m_Self.m_DrawCardArea == null || GeneralWnd<WeeklyGiftWnd>.m_Self == null) { yield return null;}
				break;
			case 7:
				while(GeneralWnd<MapWnd2>.m_Self == null) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.TEACH_HERO_RANK_UP:
			switch(m_NewHandData.uOrder) {
			case 2:
				while(GeneralWnd<ItemMenu>.m_Self == null) { yield return null;}
				break;
			// Ends only when the item window is open and shows the item whose ID equals
			// RankUpPresentItemID. Order 4 then waits until that window closes.
			case 3:
				while(GeneralWnd<ItemDataWnd>.m_Self == null || GeneralWnd<ItemDataWnd>.m_Self.m_ItemDBData.uXID != _NEWHAND_.RankUpPresentItemID) { yield return null;}
				break;
			case 4:
				while(GeneralWnd<ItemDataWnd>.m_Self != null) { yield return null;}
				break;
			case 5:
				while(MainScreen.self.m_HeroWnd == null) { yield return null;}
				break;
			// Waits for an active hero menu whose selected hero's uXID is one of the three IDs
			// listed.
			case 6:
				uint[] CreateIDs = new uint[] {1003, 1001, 1002};
				while(GeneralWnd<HeroMenuWnd>.m_Self == null || !GeneralWnd<HeroMenuWnd>.m_Self.gameObject.activeInHierarchy || !CreateIDs.Contains(MainScreen.self.m_HeroWnd.m_SelectHero.uXID)) {yield return null;}
				break;
			case 7:
				while(GeneralWnd<HeroRankUpWnd>.m_Self == null || !GeneralWnd<HeroRankUpWnd>.m_Self.gameObject.activeInHierarchy) { yield return null;}
				break;
			case 9:
				while(GeneralWnd<HeroRankUpWnd>.m_Self == null || !GeneralWnd<HeroRankUpWnd>.m_Self.m_bPlayAnim) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.FIRST_EQUIP_UPGRADE:
			switch(m_NewHandData.uOrder) {
			case 2:
				while(GeneralWnd<ItemMenu>.m_Self == null) { yield return null;}
				break;
			case 3:
				while(GeneralWnd<ItemDataWnd>.m_Self == null || GeneralWnd<ItemDataWnd>.m_Self.m_ItemDBData.uXID != _NEWHAND_.EquipUpgradePresentItemID) { yield return null;}
				break;
			case 4:
				while(GeneralWnd<ItemDataWnd>.m_Self != null) { yield return null;}
				break;
			case 5:
				while(MainScreen.self.m_HeroWnd == null) { yield return null;}
				break;
			// Waits for an active hero menu whose selected hero's data has a uCost of 0; the same
			// test returns in the level-up and rank-up series.
			case 6:
				while(GeneralWnd<HeroMenuWnd>.m_Self == null || !GeneralWnd<HeroMenuWnd>.m_Self.gameObject.activeInHierarchy || _GAMEDATA_<uint, _HERODATA_>.GetData(MainScreen.self.m_HeroWnd.m_SelectHero.uXID).uCost != 0) {yield return null;}
				break;
			case 7:
				while(GeneralWnd<EquipWnd_Ver2>.m_Self == null || !GeneralWnd<EquipWnd_Ver2>.m_Self.gameObject.activeInHierarchy) { yield return null;}
				break;
			case 25:
				while(GeneralWnd<EquipWnd_Ver2>.m_Self == null || GeneralWnd<EquipWnd_Ver2>.m_Self.m_ThisPage != EquipWnd_Ver2.Page.ARMOR) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.PVP_SYSTEM_GUIDE:
			switch(m_NewHandData.uOrder) {
			case 2:
				while(GeneralWnd<MapWnd2>.m_Self == null || !GeneralWnd<MapWnd2>.m_Self.m_OldMainMapArea.activeSelf) { yield return null;}
				break;
			case 3:
				while(GeneralWnd<PvPWnd>.m_Self == null) { yield return null;}
				break;
			// Unlike the skill series, this waits for the party alert window to close, not to
			// open.
			case 11:
				while(GeneralWnd<AlertPartyWnd>.m_Self != null) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.PRINCESS_SYSTEM_GUIDE:
			switch(m_NewHandData.uOrder) {
			case 2:
				while(GeneralWnd<PrincessWnd>.m_Self == null) { yield return null;}
				break;
			case 16:
				while(GeneralWnd<InteractiveWnd>.m_Self == null) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.QUEST_SERIES:
			switch(m_NewHandData.uOrder)
			{
			case 2:
				while(MainScreen.self.m_QuestWndList == null) { yield return null; }
				break;
			// This is the only wait that polls every 0.1 s instead of every frame.
			case 3:
				while(MainScreen.self.m_QuestWndList.m_QuestWnd == null) { yield return new WaitForSeconds(0.1f); }
				break;
			// Order 4 tests activeSelf to see the tip appear. Order 5 tests activeInHierarchy, so
			// it also ends if a parent of the tip is switched off.
			case 4:
				while(!MainScreen.self.m_QuestWndList.m_QuestWnd.m_QuestTip.activeSelf) { yield return null; }
				break;
			case 5:
				while(MainScreen.self.m_QuestWndList.m_QuestWnd.m_QuestTip.activeInHierarchy) { yield return null; }
				break;
			}
			break;
		case _NEWHAND_.GROUP.LEVELUP_SERIES:
			switch(m_NewHandData.uOrder) {
			case 2:
				while(GeneralWnd<HeroMenuWnd>.m_Self == null || !GeneralWnd<HeroMenuWnd>.m_Self.gameObject.activeInHierarchy || _GAMEDATA_<uint, _HERODATA_>.GetData(MainScreen.self.m_HeroWnd.m_SelectHero.uXID).uCost != 0) {yield return null;}
				break;
			case 3:
				while(GeneralWnd<HeroLevelUpWnd>.m_Self == null || !GeneralWnd<HeroLevelUpWnd>.m_Self.gameObject.activeInHierarchy) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.RANKUP_SERIES:
			switch(m_NewHandData.uOrder) {
			case 2:
				while(GeneralWnd<HeroMenuWnd>.m_Self == null || !GeneralWnd<HeroMenuWnd>.m_Self.gameObject.activeInHierarchy || _GAMEDATA_<uint, _HERODATA_>.GetData(MainScreen.self.m_HeroWnd.m_SelectHero.uXID).uCost != 0) {yield return null;}
				break;
			case 3:
				while(GeneralWnd<HeroRankUpWnd>.m_Self == null || !GeneralWnd<HeroRankUpWnd>.m_Self.gameObject.activeInHierarchy) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.GUILD_MISSION_SYSTEM_GUIDE:
			switch(m_NewHandData.uOrder) {
			case 14:
				while(GeneralWnd<GuildMissionWnd>.m_Self == null || GeneralWnd<GuildMissionWnd>.m_Self.m_BeSelectMapID == 0) { yield return null; }
				break;
			}
			break;
		case _NEWHAND_.GROUP.TEACHER:
			switch(m_NewHandData.uOrder) {
			// Ends once MenuInfo exists or MainWnd is gone, whichever happens first.
			case 1:
				while(GeneralWnd<MenuInfo>.m_Self == null && GeneralWnd<MainWnd>.m_Self != null) { yield return null;}
				break;
			case 2:
				while(GeneralWnd<WorkShopWnd>.m_Self == null) { yield return null;}
				break;
			case 12:
				while(GeneralWnd<WorkShopWnd>.m_Self.m_WorkShopMenu.gameObject.activeInHierarchy == false) {yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.FIRST_ADD_FRIEND:
			switch(m_NewHandData.uOrder) {
			case 1:
				while(GeneralWnd<MenuInfo>.m_Self == null && GeneralWnd<MainWnd>.m_Self != null) { yield return null;}
				break;
			case 2:
				while(GeneralWnd<MainWnd>.m_Self != null) { yield return null;}
				break;
			// Two waits in sequence: first for the friend window to exist, then for it to switch
			// to the confirm-friend view.
			case 3:
				while(MainScreen.self.m_FriendWnd == null) { yield return null;}
				while(MainScreen.self.m_FriendWnd.m_WndType != FriendWnd.WndType.CONFIRM_FRIEND) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.SKILL:
			switch(m_NewHandData.uOrder) {
			case 8:
				while(GeneralWnd<SkillAssignWnd>.m_Self == null) {yield return null;}
				break;
			// Waits until the selected skill is the entry at key 1 of m_SkillObjList.
			case 11:
				while(GeneralWnd<SkillAssignWnd>.m_Self.m_SelectedSkill != GeneralWnd<SkillAssignWnd>.m_Self.m_SkillObjList[(byte)1]) {yield return null;}
				break;
			case 12:
				while(GeneralWnd<AlertWnd>.m_Self == null) {yield return null;}
				break;
			case 15:
				while(GeneralWnd<SkillAssignWnd>.m_Self != null) {yield return null;}
				break;
			case 17:
				while(GeneralWnd<AlertPartyWnd>.m_Self == null) {yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.CREW_SEA:
			switch(m_NewHandData.uOrder) {
			case 5:
				while(GeneralWnd<SkillAssignWnd>.m_Self == null) { yield return null; }
				break;
			}
			break;
		case _NEWHAND_.GROUP.MAIN_MAP_PAGE_THREE:
			switch(m_NewHandData.uOrder) {
			case 10:
				while(GeneralWnd<MapWnd2>.m_Self == null || !GeneralWnd<MapWnd2>.m_Self.m_OldMainMapArea.activeSelf) { yield return null;}
				break;
			}
			break;
		case _NEWHAND_.GROUP.MAIN_MAP_PAGE_FOUR:
			switch(m_NewHandData.uOrder) {
			case 8:
				while(GeneralWnd<AlertPartyWnd>.m_Self == null) { yield return null; }
				break;
			}
			break;
		// Groups without a case wait one frame before advancing.
		default:
			yield return null;
			break;
		}

		// Passes null for the button argument, which NextPlay ignores, so a finished wait and a
		// button click advance the same way.
		NextPlay(null);
	}

	/// <summary>
	/// The GameObject parameter exists only to match the button's click delegate.
	/// </summary>
	private void NextPlay (GameObject Obj) {
		NewHandWnd.m_Self.Play();
	}

	/// <summary>
	/// The string gives "x,y,w,h": (x, y) is the top-left corner of the open rectangle and h runs
	/// downward. The frames are sized so that they stretch to ±640, and the vertical frames are
	/// 1280 tall.
	/// </summary>
	private void SetBlack () {
		string[] BlackFram = new string[4];

		// A hard-coded rectangle for certain steps takes priority over the step's own pClickArea.
		string GMPos = GetBlockPosBySystem();
		if(!string.IsNullOrEmpty(GMPos)) {
			BlackFram = GMPos.Split(',');
		} else {
			BlackFram = m_NewHandData.pClickArea.Split(',');
		}

		float x = 0, y = 0, w = 0, h = 0;

		// Parsing is skipped only when there is no override and pClickArea is empty; all four
		// values then stay 0 and the hole collapses at the origin. A field that fails
		// to parse also becomes 0.
		if (!string.IsNullOrEmpty(GMPos) || m_NewHandData.pClickArea != string.Empty) {
			float.TryParse(BlackFram[0],out x);
			float.TryParse(BlackFram[1],out y);
			float.TryParse(BlackFram[2],out w);
			float.TryParse(BlackFram[3],out h);
		}

		// The click area covers the rectangle exactly, with z -20, while the frames sit at z 0.
		m_ClickArea.transform.localPosition = new Vector3(x, y,-20);
		m_ClickArea.transform.localScale = new Vector3(w, h,1);

		m_UpBlackFram.transform.localPosition = new Vector3(x, y,0);
		// Heights that come out negative, when the rectangle pokes past ±640, are clamped to 0.
		// For "-123,-500,130,140" the up frame is 640+500 = 1140 tall and the down frame, at y-h =
		// -640, gets height 640-500-140 = 0.
		m_UpBlackFram.transform.localScale = new Vector3(w, 640 - y > 0 ? 640 - y : 0, 1.0f);

		m_DownBlackFram.transform.localPosition = new Vector3(x, y - h,0);
		m_DownBlackFram.transform.localScale = new Vector3(w, 640 + y - h > 0 ? 640 + y - h : 0, 1.0f);

		m_LeftBlackFram.transform.localPosition = new Vector3(x, 0, 0);
		// Same example: the left frame is 640-123 = 517 wide. The right frame starts at x+w = 7
		// and is 640+123-130 = 633 wide. Only the right width is clamped.
		m_LeftBlackFram.transform.localScale = new Vector3(640+x, 1280, 1.0f);

		m_RightBlackFram.transform.localPosition = new Vector3(x+w, 0, 0);
		m_RightBlackFram.transform.localScale = new Vector3(640-x-w > 0 ? 640-x-w : 0, 1280, 1.0f);
		// In the example y-h = -640 < -420, so the speech object moves to y = 1000, away from the
		// low rectangle.
		SpeakObj.transform.localPosition = y - h < -420 ? new Vector3(0, 1000f, 0f) : Vector3.zero;
	}
	/// <summary>
	/// Hard-coded rectangles for a few group and order pairs. Any other pair, including an
	/// unmatched order in a listed group, returns the empty string, which SetBlack treats as no
	/// override.
	/// </summary>
	private string GetBlockPosBySystem () {
		switch((_NEWHAND_.GROUP)m_NewHandData.uGroup) {
		case _NEWHAND_.GROUP.MAIN_MAP_PAGE_TWO:
			switch(m_NewHandData.uOrder) {
			case 3:
				return "-123,-500,130,140";

			case 14:
				return "-257,-170,245,103";
			}
			break;
		case _NEWHAND_.GROUP.QUEST_SERIES:
			switch(m_NewHandData.uOrder) {
			case 2:
				return "-366,145,170,130";
			}
			break;
		case _NEWHAND_.GROUP.LEVELUP_SERIES:
			switch(m_NewHandData.uOrder) {
			case 3:
				return "-257,-170,245,103";
			}
			break;
		case _NEWHAND_.GROUP.RANKUP_SERIES:
			switch(m_NewHandData.uOrder) {
			case 3:
				return "26,-170,245,103";
			}
			break;
		}
		return string.Empty;
	}
}
