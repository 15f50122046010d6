/*
 * Takes each server reply that MainTask handles here, keeps its data in GData.PlayerParams, and
 * then passes it to whichever window is open, found through GeneralWnd<T>.m_Self or a
 * MainScreen.self field and skipped when that is null. Handlers that take a ProtocolBase unpack
 * protocol.Data themselves; those that take a typed message get it already unpacked. Most handlers
 * return early on a failed result code, so PlayerParams and the windows stay as they were. A
 * battle runs in two steps: a create-battle reply builds the teams with MakeTeam and passes them
 * to a MainScreen BeforeOpen… method, and the matching verify reply stores the gains and puts a
 * BattleReportWnd under the battle window through ShowReport. PlayerParams is updated before
 * ReFreshUIData and before any window call, so every view reads the new values.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;

namespace Oblefen.Tasks
{
	/// <summary>
	/// The replies NetworkTask hands to MainTask that no other part of MainTask holds: each one
	/// keeps the data it carries in PlayerParams and reaches the window that waits for it.
	/// </summary>
	public partial class MainTask : TELRELIN.Tasks.Base.Task
	{
		#region Helpers
		// A team of up to four; an empty slot (unique id 0) is skipped and each hero keeps its slot.
		private static CHero[] MakeTeam(DB_HERO_DATA[] heros, uint[] techIDs, bool bLeft)
		{
			// A list is used because the number of filled slots is not known in advance. For
			// example, heros [A, id 0, B, C] gives three heroes with slots 0, 2 and 3.
			List<CHero> team = new List<CHero>();
			for (int i = 0; i < heros.Length; i++)
			{
				if (heros[i] != null && heros[i].lUniqID != 0)
				{
					// The tech bonus is worked out again for each hero from the same techIDs.
					// bLeft picks the team index; callers pass false for the player's team and
					// true for point-collection defenders.
					team.Add(new CHero(heros[i], _WORKSHOPDATA_.GetTechBonus(techIDs), i, BattleCalc.TeamIndex(bLeft)));
				}
			}
			// When every slot is empty or null, the result is an empty array, not null.
			return team.ToArray();
		}

		/// <summary>
		/// Items are written one at a time in array order. items must not be null, because foreach
		/// would throw; an empty array changes nothing.
		/// </summary>
		private static void UpdateItems(DB_ITEM_DATA[] items)
		{
			foreach (DB_ITEM_DATA item in items)
			{
				GData.PlayerParams.UpdateItem(item);
			}
		}

		// The battle report is shown over the battle window, which then finds it in m_BattleReportWnd.
		private static void ShowReport(BattleReportWnd report)
		{
			// This only stores the reference. Any report already held in the field is replaced,
			// and m_BattleWnd must exist when this runs.
			MainScreen.self.m_BattleWnd.m_BattleReportWnd = report;
		}

		private static Transform BattleTransform
		{
			// This is read again on every use, so the battle window must be open whenever a report
			// is created.
			get { return MainScreen.self.m_BattleWnd.transform; }
		}

		/// <summary>
		/// Every report is placed at this same local position under the battle window, and the boss
		/// friend picker uses the same offset under the report.
		/// </summary>
		private static readonly Vector3 ReportPos = new Vector3(0f, 0f, -500f);
		#endregion

		#region Account and system
		public void M2C_AccountLock(ProtocolBase protocol)
		{
			M2C_AccountLock recv = new M2C_AccountLock();
			recv.Unpack(protocol.Data);
			// A new account name comes with a successful lock; it names this player from now on.
			if (recv.cResult == 0 && recv.pNewAccount != string.Empty)
			{
				GData.PlayerParams.m_SelfData.pAccount = recv.pNewAccount;
			}
		}

		public void M2C_ModifyFlag(ProtocolBase protocol)
		{
			M2C_ModifyFlag recv = new M2C_ModifyFlag();
			recv.Unpack(protocol.Data);
			// LoadSelfData replaces the whole self record from the reply, and the redraw comes
			// after it so the UI shows the new flags.
			GData.PlayerParams.LoadSelfData(recv.selfData);
			ReFreshUIData();
		}

		public void M2C_SNSwitchFunc(M2C_SNSwitch recv)
		{
			// The switch value is only stored; nothing is redrawn here.
			GData.PlayerParams.m_lSystemSwitch = recv.lSystemSwitch;
		}

		public void M2C_LoadServerSet(ProtocolBase protocol)
		{
			M2C_LoadServerSet recv = new M2C_LoadServerSet();
			recv.Unpack(protocol.Data);
			// The server sets are kept on MainScreen rather than in PlayerParams, and the stored
			// array is replaced whole.
			MainScreen.self.m_ServerSet = recv.serversets;
		}

		public void M2C_MARQUEE_DATAFunc(M2C_MARQUEE_DATA recv)
		{
			MarqueeWnd.AddMarquee(recv.marquee);
		}

		public void M2C_LoadActivityMap(ProtocolBase protocol)
		{
			M2C_LoadActivityMap recv = new M2C_LoadActivityMap();
			recv.Unpack(protocol.Data);
			// ToList builds a new list, so the old activity list is replaced rather than merged.
			GData.PlayerParams.m_ActivityDatas = recv.aActivityMapDatas.ToList();
		}

		public void M2C_LoadSPArea(ProtocolBase protocol)
		{
			M2C_LoadSPArea recv = new M2C_LoadSPArea();
			recv.Unpack(protocol.Data);
			GData.PlayerParams.m_SpecialMapData = recv.aSPMapDatas.ToList();
			// The map window comes first; the quest window only gets the areas when no map window
			// is open. With neither open, the data is only stored.
			if (GeneralWnd<MapWnd2>.m_Self != null)
			{
				GeneralWnd<MapWnd2>.m_Self.OnM2C_LoadSPArea(recv);
			}
			else if (GeneralWnd<QuestWnd>.m_Self != null)
			{
				GeneralWnd<QuestWnd>.m_Self.OpenActiveMap(recv);
			}
		}

		public void M2C_ProduceContinueCode(ProtocolBase protocol)
		{
			M2C_ProduceContinueCode recv = new M2C_ProduceContinueCode();
			recv.Unpack(protocol.Data);
			// A result of 0 shows the password as a note; any other result shows nothing.
			if (recv.cResultType == 0)
			{
				SendNote(recv.pPassword);
			}
		}

		// The share's result goes to the callback the share was started with.
		public void M2C_FBShareFunc(M2C_FBShare recv)
		{
			// The callback gets true for SUCCESS or URL_SUCCESS and false for any other result.
			// Without an FBImplement or a stored delegate, the reply is dropped.
			if (FBImplement.m_self != null && FBImplement.m_self.m_ShareDelegate != null)
			{
				FBImplement.m_self.m_ShareDelegate(recv.cResult == (byte)M2C_FBShare.RESULT.SUCCESS || recv.cResult == (byte)M2C_FBShare.RESULT.URL_SUCCESS);
			}
		}

		public void M2C_GetVitem(ProtocolBase protocol)
		{
			M2C_GetVitem recv = new M2C_GetVitem();
			recv.Unpack(protocol.Data);
			// The code's result (C2M_SendVitemCardno.RESULT) in its own words, the event and its item named on success.
			_ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(recv.uVitemID);
			// The string id is 21030 plus the result code, so result 0 reads string 21030 and
			// result 2 reads string 21032. An item id missing from the table gives an empty name.
			SendNote(string.Format(_STRINGDATA_.GetString(21030u + recv.cSendVitemCardnoResult), recv.pEventName, item != null ? item.pName : string.Empty));
		}

		public void M2C_GetEventVitem(ProtocolBase protocol)
		{
			M2C_GetEventVitem recv = new M2C_GetEventVitem();
			recv.Unpack(protocol.Data);
			// Heroes, items, BK events, resources and points are all loaded before one UI refresh
			// at the end.
			GData.PlayerParams.UpdateHeroData(recv.getHero);
			GData.PlayerParams.LoadItemData(recv.allItems);
			GData.PlayerParams.LoadBKEvent(recv.allBKEventData);
			GData.PlayerParams.SetAccResData(recv.accResData);
			GData.PlayerParams.SetPointsData(recv.pointsData);
			ReFreshUIData();
		}

		public void M2C_GetFirstChargeBonus(ProtocolBase protocol)
		{
			M2C_GetFirstChargeBonus recv = new M2C_GetFirstChargeBonus();
			// Nothing from this reply is kept; it only redraws the UI.
			recv.Unpack(protocol.Data);
			ReFreshUIData();
		}

		public void M2C_EnterInviteRewardCode(ProtocolBase protocol)
		{
			M2C_EnterInviteRewardCode recv = new M2C_EnterInviteRewardCode();
			recv.Unpack(protocol.Data);
			// The quest data is reloaded first, so the invite window's rebuilt list reads the new
			// quest state.
			GData.PlayerParams.LoadQuestData(recv.QuestData);
			if (GeneralWnd<InviteRewardWnd>.m_Self != null)
			{
				GeneralWnd<InviteRewardWnd>.m_Self.UpdateList();
			}
		}

		public void M2C_GetAccChargeGiftFunc(ProtocolBase protocol)
		{
			M2C_GetAccChargeGift recv = new M2C_GetAccChargeGift();
			recv.Unpack(protocol.Data);
			// Resources, points, items and the charge record are all written before the note, the
			// window and the full UI refresh.
			GData.PlayerParams.SetAccResData(recv.accResData);
			GData.PlayerParams.SetPointsData(recv.aPointsData);
			UpdateItems(recv.UpdateItem);
			GData.PlayerParams.LoadAccChargeData(recv.dbAccChargeDatas);
			// An empty reward string means no note is shown.
			if (recv.pRewardString != string.Empty)
			{
				SendNote(recv.pRewardString);
			}
			if (GeneralWnd<AccChargeWnd>.m_Self != null)
			{
				GeneralWnd<AccChargeWnd>.m_Self.RefreshUI();
			}
			ReFreshUIData();
		}

		public void M2C_GetShoppingChargeGiftFunc(ProtocolBase protocol)
		{
			M2C_GetShoppingChargeGift recv = new M2C_GetShoppingChargeGift();
			recv.Unpack(protocol.Data);
			// This follows the same order as the accumulated-charge handler, with the
			// shopping-charge record and window in their place.
			GData.PlayerParams.SetAccResData(recv.accResData);
			GData.PlayerParams.SetPointsData(recv.aPointsData);
			UpdateItems(recv.UpdateItem);
			GData.PlayerParams.LoadShoppingChargeData(recv.dbShoppingChargeDatas);
			if (recv.pRewardString != string.Empty)
			{
				SendNote(recv.pRewardString);
			}
			if (GeneralWnd<ShoppingChargeWnd>.m_Self != null)
			{
				GeneralWnd<ShoppingChargeWnd>.m_Self.RefreshUI();
			}
			ReFreshUIData();
		}
		#endregion

		#region Heroes, items and party
		public void M2C_LockHeroResultFunc(ProtocolBase protocol)
		{
			M2C_LockHeroResult recv = new M2C_LockHeroResult();
			recv.Unpack(protocol.Data);
			// None of these three hero handlers checks a result or calls ReFreshUIData; each one
			// only replaces the heroes it is sent.
			GData.PlayerParams.UpdateHeroData(recv.HeroDatas);
		}

		public void M2C_AwakeSetHeroResultFunc(ProtocolBase protocol)
		{
			M2C_AwakeSetHeroResult recv = new M2C_AwakeSetHeroResult();
			recv.Unpack(protocol.Data);
			GData.PlayerParams.UpdateHeroData(recv.HeroDatas);
		}

		public void M2C_AwakeSDSetHeroResultFunc(ProtocolBase protocol)
		{
			M2C_AwakeSDSetHeroResult recv = new M2C_AwakeSDSetHeroResult();
			recv.Unpack(protocol.Data);
			GData.PlayerParams.UpdateHeroData(recv.HeroDatas);
		}

		public void M2C_AwakeningRankUp(ProtocolBase protocol)
		{
			M2C_AwakeningRankUp recv = new M2C_AwakeningRankUp();
			recv.Unpack(protocol.Data);
			// Any other result leaves the hero, items and resources untouched and plays no
			// animation.
			if (recv.cResult != (byte)TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AwakeningRankUp.RankUpResult.Success)
			{
				return;
			}
			// The single hero is wrapped in an array because UpdateHeroData takes an array.
			GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { recv.HeroDBdata });
			UpdateItems(recv.itemData);
			GData.PlayerParams.SetAccResData(recv.accResData);
			ReFreshUIData();
			// The animation starts after ReFreshUIData, so the rest of the UI already shows the
			// new rank.
			if (GeneralWnd<HeroRankUpAwakeningWnd>.m_Self != null)
			{
				GeneralWnd<HeroRankUpAwakeningWnd>.m_Self.ShowSuccessAnim(recv.HeroDBdata);
			}
		}

		public void M2C_EquipItemFunc(M2C_EquipItem recv)
		{
			// Resources and points are kept even when equipping fails; only the hero and the equip
			// window depend on SUCCESS, and the UI is refreshed either way.
			GData.PlayerParams.SetAccResData(recv.accResData);
			GData.PlayerParams.SetPointsData(recv.pointsData);
			if (recv.cResult == (byte)M2C_EquipItem.Result.SUCCESS)
			{
				GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { recv.aHeroDBData });
				// Init runs again with the new hero record and equip type, so the window shows the
				// new gear.
				if (GeneralWnd<EquipChangeWnd_Ver2>.m_Self != null)
					GeneralWnd<EquipChangeWnd_Ver2>.m_Self.Init(recv.aHeroDBData, recv.cEquipType);
			}
			ReFreshUIData();
		}

		public void M2C_SmithEquip2Func(M2C_SmithEquip2 recv)
		{
			GData.PlayerParams.SetAccResData(recv.accResData);
			// Resources are kept on every result; heroes and items only on SUCCESS.
			if (recv.cResult == (byte)M2C_SmithEquip2.Result.SUCCESS)
			{
				GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { recv.dbHeroData });
				UpdateItems(recv.dbItemDatas);
			}
			ReFreshUIData();
			if (GeneralWnd<EquipUpgradeWnd2>.m_Self != null)
			{
				// The window gets the whole reply whatever the result, so it can show a failure as
				// well.
				GeneralWnd<EquipUpgradeWnd2>.m_Self.ShowResult(recv);
			}
		}

		public void M2C_CombineItem(ProtocolBase protocol)
		{
			M2C_CombineItem recv = new M2C_CombineItem();
			recv.Unpack(protocol.Data);
			// No result code is checked here; resources and items are taken as sent, and the
			// combine window reloads its items after the UI refresh.
			GData.PlayerParams.SetAccResData(recv.accResData);
			UpdateItems(recv.itemData);
			ReFreshUIData();
			if (GeneralWnd<CombineWnd>.m_Self != null)
			{
				GeneralWnd<CombineWnd>.m_Self.UpdateItemData();
			}
		}

		public void M2C_UseAppointHeroBox(ProtocolBase protocol)
		{
			M2C_UseAppointHeroBox recv = new M2C_UseAppointHeroBox();
			recv.Unpack(protocol.Data);
			// No result code is checked; the heroes and items from the box are written before the
			// refresh.
			GData.PlayerParams.UpdateHeroData(recv.heroData);
			UpdateItems(recv.itemData);
			ReFreshUIData();
		}

		public void M2C_UseAppointItemBox(ProtocolBase protocol)
		{
			M2C_UseAppointItemBox recv = new M2C_UseAppointItemBox();
			recv.Unpack(protocol.Data);
			UpdateItems(recv.itemData);
			ReFreshUIData();
			if (GeneralWnd<ItemAppointWnd>.m_Self != null)
			{
				GeneralWnd<ItemAppointWnd>.m_Self.UpdateItemData();
			}
		}

		public void M2C_SaveParty(ProtocolBase protocol)
		{
			M2C_SaveParty recv = new M2C_SaveParty();
			recv.Unpack(protocol.Data);
			// The saved party comes back from the server and replaces the stored one; nothing is
			// redrawn.
			GData.PlayerParams.LoadParty(recv.LogParty);
		}

		public void M2C_StartAdvantureFunc(ProtocolBase protocol)
		{
			M2C_StartAdvanture recv = new M2C_StartAdvanture();
			recv.Unpack(protocol.Data);
			// On any result other than OK, nothing is stored and the adventure window is left as
			// it was.
			if (recv.cResult != (byte)M2C_StartAdvanture.RESULT.OK)
			{
				return;
			}
			GData.PlayerParams.LoadAdvantureData(recv.AdvantureDBDatas);
			GData.PlayerParams.UpdateHeroData(recv.HeroDBDatas);
			UpdateItems(recv.ItemDBDatas);
			GData.PlayerParams.SetAccResData(recv.accResData);
			GData.PlayerParams.SetPointsData(recv.pointsData);
			ReFreshUIData();
			if (MainScreen.self.m_AdvantureWnd != null)
			{
				// The slots sent out show their adventure under way.
				foreach (DB_ADVANTURE_DATA data in recv.AdvantureDBDatas)
				{
					// cAdvantureIndex is used directly as an index into AdvantureList, so it must
					// be within that list. Each slot takes its record before SetData redraws it.
					MainScreen.self.m_AdvantureWnd.AdvantureList[data.cAdvantureIndex].m_AdvantureDBData = data;
					MainScreen.self.m_AdvantureWnd.AdvantureList[data.cAdvantureIndex].SetData();
				}
				// The adventure count is updated once, after every slot sent has been set.
				MainScreen.self.m_AdvantureWnd.UpdateAdvantureNum();
			}
		}

		public void M2C_FinishEventBookFunc(ProtocolBase protocol)
		{
			M2C_FinishEventBook recv = new M2C_FinishEventBook();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_FinishEventBook.RESULT.OK)
			{
				return;
			}
			// The event record and the items are stored before the window is told which event
			// ended through its uXID.
			GData.PlayerParams.UpdateEvent(recv.UpdateEventBookData);
			UpdateItems(recv.UpdateItem);
			ReFreshUIData();
			if (MainScreen.self.m_EventBookWnd != null)
			{
				MainScreen.self.m_EventBookWnd.M2CFinishEventBook(recv.UpdateEventBookData.uXID);
			}
		}

		public void M2C_ReloadSpDrawData(M2C_ReloadSpDrawData recv)
		{
			// Both this reply and the pool reset carry only the new box and are handled the same
			// way.
			ShowSpDrawData(recv.dbSpDrawcardData);
		}

		public void M2C_ResetDrawPool(M2C_ResetDrawPool recv)
		{
			ShowSpDrawData(recv.dbSpDrawcardData);
		}

		// A special pool's new box (after a draw from it, or its reset) is kept on the pool, whose slots
		// show it again; its open menu is made anew on it, as the menu button makes it.
		private static void ShowSpDrawData(DB_SPDRAW_CARD_DATA box)
		{
			DrawCardWnd_New wnd = GeneralWnd<DrawCardWnd_New>.m_Self;
			if (wnd == null)
				return;
			// Every slot whose schedule id matches the box is updated, so more than one slot can
			// change.
			foreach (DrawCardObj slot in wnd.m_DrawCardObjs)
				if (slot.m_DrawcardDataEx.drawcardSchedule.id == box.scheduleID)
				{
					slot.m_DrawcardDataEx.dbSpDrawcardData = box;
					slot.SetData(slot.m_DrawcardDataEx);
				}
			// The open draw menu is built from slot 1's data, so m_DrawCardObjs needs at least two
			// entries, and the menu is only rebuilt when slot 1 belongs to the box's schedule.
			DRAWCARD_DATA_EX pool = wnd.m_DrawCardObjs[1].m_DrawcardDataEx;
			if (wnd.m_DrawHeroMenuWnd != null && pool.drawcardSchedule.id == box.scheduleID)
			{
				// The back-key action runs before the menu is made again with slot 1's currency,
				// hero list and draw log.
				MainScreen.self.m_BackKeys.PlayBackFunc();
				wnd.CreateDrawHeroMenuWnd(pool.drawcardSchedule.currency);
				wnd.m_DrawHeroMenuWnd.CreateHeroBallNew(pool.getHeroList, pool.drawcardSchedule.currency, box, pool.drawcardLog);
			}
		}
		#endregion

		#region Friends
		public void M2C_AgreeFriendFunc(ProtocolBase protocol)
		{
			M2C_AgreeFriend recv = new M2C_AgreeFriend();
			recv.Unpack(protocol.Data);
			// All three friend replies do the same thing: reload the whole friend list, then
			// rebuild the friend window's list if it is open.
			GData.PlayerParams.LoadFriendData(recv.FriendData);
			if (MainScreen.self.m_FriendWnd != null)
			{
				MainScreen.self.m_FriendWnd.UpdateFriendList();
			}
		}

		public void M2C_NoAgreeFriendFunc(ProtocolBase protocol)
		{
			M2C_NoAgreeFriend recv = new M2C_NoAgreeFriend();
			recv.Unpack(protocol.Data);
			GData.PlayerParams.LoadFriendData(recv.FriendData);
			if (MainScreen.self.m_FriendWnd != null)
			{
				MainScreen.self.m_FriendWnd.UpdateFriendList();
			}
		}

		public void M2C_CancelInviteFriendFunc(ProtocolBase protocol)
		{
			M2C_CancelInviteFriend recv = new M2C_CancelInviteFriend();
			recv.Unpack(protocol.Data);
			GData.PlayerParams.LoadFriendData(recv.FriendData);
			if (MainScreen.self.m_FriendWnd != null)
			{
				MainScreen.self.m_FriendWnd.UpdateFriendList();
			}
		}
		#endregion

		#region Battles
		public void M2C_CreateBattle(ProtocolBase protocol)
		{
			M2C_CreateBattle recv = new M2C_CreateBattle();
			recv.Unpack(protocol.Data);
			// Resources are set and redrawn before the battle window opens. The opponent heroes,
			// map, drop bonus, tech ids, wave items, seed and start time go straight to MainScreen
			// and are not kept here.
			GData.PlayerParams.SetAccResData(recv.accResData);
			ReFreshUIData();
			MainScreen.self.BeforeOpenBattleWnd(recv.RightHeros, recv.uMapID, recv.fDropRateBonus, recv.uTechDataIDs, recv.cGetWaveDataItems, recv.nSeed, recv.lBattleStartTime);
		}

		public void M2C_BattleRebirth(ProtocolBase protocol)
		{
			M2C_BattleRebirth recv = new M2C_BattleRebirth();
			recv.Unpack(protocol.Data);
			// Items are updated even when no battle window is open; only the rebirth action needs
			// the window.
			UpdateItems(recv.UpdateItem);
			if (MainScreen.self.m_BattleWnd != null)
			{
				MainScreen.self.m_BattleWnd.RebirthAct(recv.nThCmd);
			}
		}

		public void M2C_BattleErrorFunc(ProtocolBase protocol)
		{
			M2C_BattleError recv = new M2C_BattleError();
			// The reply is unpacked but none of its fields are used.
			recv.Unpack(protocol.Data);
		}

		public void M2C_VerifyBattle(ProtocolBase protocol)
		{
			M2C_VerifyBattle recv = new M2C_VerifyBattle();
			recv.Unpack(protocol.Data);
			// Items, map, heroes, points and resources are stored and redrawn before the report is
			// built, and the first-kill items are set just before it.
			UpdateItems(recv.AddRewardItems);
			GData.PlayerParams.UpdateMap(recv.AddDBMapData);
			GData.PlayerParams.UpdateHeroData(recv.AddHeros);
			GData.PlayerParams.SetPointsData(recv.PointsData);
			GData.PlayerParams.SetAccResData(recv.AccResData);
			ReFreshUIData();
			GData.PlayerParams.FirstKillRewardItems = recv.FirstKillRewardItems;
			// The battle window keeps the stage and its first clear for when it closes after the report.
			MainScreen.self.m_BattleWnd.m_MapID = recv.uMapID;
			MainScreen.self.m_BattleWnd.m_FirstWin = recv.bFirstWin;
			// This report gets the whole verify reply, unlike the other modes, which pass chosen
			// fields.
			ShowReport(BattleReportWnd.Create(BattleTransform, ReportPos, recv));
			// A boss that the server sends after the won stage is offered over the report; the heroes
			// meet it as the server verified them.
			if (recv.bWin && recv.uAddendumBossID != 0)
			{
				// The verified heroes are stored on the battle window before the boss window
				// opens, so they are in place when that fight starts.
				MainScreen.self.m_BattleWnd.m_CHeroverifys = recv.CHeroverifys;
				MainScreen.self.OpenAddendumBossWnd(recv.uAddendumBossID);
			}
		}

		public void M2C_PvEVerifyBattle(ProtocolBase protocol)
		{
			M2C_PvEVerifyBattle recv = new M2C_PvEVerifyBattle();
			recv.Unpack(protocol.Data);
			// Only hero data is kept. No items, resources or UI refresh come with this reply, and
			// the report is given only the win flag and fixed arguments.
			GData.PlayerParams.UpdateHeroData(recv.cHeroDatas);
			ShowReport(BattleReportWnd.Create(BattleTransform, ReportPos, recv.bWin, 0, true));
		}

		public void M2C_GuildVerifyBattle(ProtocolBase protocol)
		{
			M2C_GuildVerifyBattle recv = new M2C_GuildVerifyBattle();
			recv.Unpack(protocol.Data);
			UpdateItems(recv.AddRewardItems);
			GData.PlayerParams.UpdateHeroData(recv.AddHeros);
			GData.PlayerParams.SetPointsData(recv.PointsData);
			GData.PlayerParams.SetAccResData(recv.AccResData);
			// Guild information is updated with the gains before the single UI refresh.
			GData.PlayerParams.UpdateGuildInfo(recv.guildInfo);
			GData.PlayerParams.UpdateGuildMyInfo(recv.guildMyInfo);
			// The verify reply built for the report copies only the listed fields; the rest keep
			// their defaults, so uMapID is 0, bFirstWin is false and uAddendumBossID is 0.
			ReFreshUIData();
			// The report shows what the mission gave as it shows a stage's (its verify reply's gains).
			ShowReport(BattleReportWnd.Create(BattleTransform, ReportPos, new M2C_VerifyBattle { bWin = recv.bWin, nAddMoney = recv.nAddMoney, nAddPlayerExp = recv.nAddPlayerExp,
				nAddMeltingPotExp = recv.nAddMeltingPotExp, uExtraItem = recv.uExtraItem, AddRewardItems = recv.AddRewardItems, AddHeros = recv.AddHeros, AccResData = recv.AccResData, PointsData = recv.PointsData }));
		}

		public void M2C_AddendumBossVerifyBattleFunc(ProtocolBase protocol)
		{
			M2C_AddendumBossVerifyBattle recv = new M2C_AddendumBossVerifyBattle();
			recv.Unpack(protocol.Data);
			// m_BattleWnd and its m_BattleReportWnd must both exist here, because they are used
			// without a null check.
			UpdateItems(recv.GetReward);
			// The stage's report, hidden through the boss fight, shows its result and ends the battle.
			MainScreen.self.m_BattleWnd.m_BattleReportWnd.gameObject.SetActive(true);
			MainScreen.self.m_BattleWnd.m_BattleReportWnd.Execute(recv);
		}
		#endregion

		#region Boss fight
		public void M2C_GetBossFightDataFunc(M2C_GetBossFightData recv)
		{
			if (recv.cResult != (byte)M2C_GetBossFightData.RESULT.SUCCESS)
			{
				return;
			}
			// All four boss stores are replaced together, and only on SUCCESS.
			GData.PlayerParams.m_DBBossFightData = recv.aBossFightData;
			GData.PlayerParams.m_BossGuildSupportData = recv.aGuildSupportData;
			GData.PlayerParams.m_DBBossSchedule = recv.aBossScheduleData;
			GData.PlayerParams.m_BossFriendSupportData = recv.FriendBossData;
			// The ranks and the champion data and talk go only to the window and are not kept in
			// PlayerParams.
			MainScreen.self.OpenBossFightWnd(recv.iMyRank, recv.iGuildRank, recv.cChampionData, recv.cChampionTalk);
		}

		public void M2C_CheckBossOpenFunc(M2C_CheckBossOpen recv)
		{
			if (recv.cResult == (byte)M2C_CheckBossOpen.RESULT.OPEN)
			{
				// Other results leave the stored boss data as it was.
				GData.PlayerParams.m_DBBossFightData = recv.bossdata;
			}
		}

		public void M2C_BossVerifyBattleFunc(ProtocolBase protocol)
		{
			M2C_BossVerifyBattle recv = new M2C_BossVerifyBattle();
			recv.Unpack(protocol.Data);
			// The new boss record is stored before the report is made, and the report is given the
			// same record.
			GData.PlayerParams.m_DBBossFightData = recv.cBossFightData;
			ShowReport(BattleReportWnd.CreateByBossFight(BattleTransform, ReportPos, recv.bWin, recv.iReward, recv.BossHP, recv.myInjure, recv.cBossFightData));
		}

		public void M2C_BossFightForHelpFunc(ProtocolBase protocol)
		{
			M2C_BossFightForHelp recv = new M2C_BossFightForHelp();
			recv.Unpack(protocol.Data);
			if (recv.cResult == (byte)M2C_BossFightForHelp.RESULT.SUCCESS)
			{
				GData.PlayerParams.m_DBBossFightData = recv.BossData;
			}
		}

		public void M2C_BossFightForFriendHelpFunc(ProtocolBase protocol)
		{
			M2C_BossFightForFriendHelp recv = new M2C_BossFightForFriendHelp();
			recv.Unpack(protocol.Data);
			if (recv.cResult == (byte)M2C_BossFightForFriendHelp.RESULT.ISSUPPORT)
			{
				// Note 9351 is shown for ISSUPPORT; the picker is only created on SUCCESS, and
				// only while the battle and its report window both exist.
				SendNote(9351);
			}
			else if (recv.cResult == (byte)M2C_BossFightForFriendHelp.RESULT.SUCCESS && MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.m_BattleReportWnd != null)
			{
				// The friend picker, over the report whose friend button asked for it.
				GeneralWnd<BossFriendWnd>.Create("BossFriendWnd", "ResGUI/BossFightWnd/");
				// Parenting keeps the world position, so localPosition is set after it to place
				// the picker at the same offset that reports use.
				GeneralWnd<BossFriendWnd>.m_Self.transform.parent = MainScreen.self.m_BattleWnd.m_BattleReportWnd.transform;
				GeneralWnd<BossFriendWnd>.m_Self.transform.localPosition = new Vector3(0f, 0f, -500f);
				GeneralWnd<BossFriendWnd>.m_Self.gameObject.SetActive(true);
				// Init fills the picker with the friend list once it is active.
				GeneralWnd<BossFriendWnd>.m_Self.Init(recv.FriendData);
			}
		}

		public void M2C_BossFightSendFriendHelpFunc(ProtocolBase protocol)
		{
			M2C_BossFightSendFriendHelp recv = new M2C_BossFightSendFriendHelp();
			recv.Unpack(protocol.Data);
			if (recv.cResult == (byte)M2C_BossFightSendFriendHelp.RESULT.SUCCESS)
			{
				// Other results leave the stored boss data unchanged.
				GData.PlayerParams.m_DBBossFightData = recv.bossdata;
			}
		}

		public void M2C_GetBossFightAccItemFunc(ProtocolBase protocol)
		{
			M2C_GetBossFightAccItem recv = new M2C_GetBossFightAccItem();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_GetBossFightAccItem.RESULT.SUCCESS)
			{
				return;
			}
			// The boss record and all items are replaced before the bonus-type window is reset
			// with the chosen item.
			GData.PlayerParams.m_DBBossFightData = recv.DBBossData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<BossFightWnd>.m_Self != null)
			{
				GeneralWnd<BossFightWnd>.m_Self.ReSetChangeBonusTypeWnd(recv.itemID);
			}
		}

		public void M2C_GetBossFightRankRewardFunc(ProtocolBase protocol)
		{
			M2C_GetBossFightRankReward recv = new M2C_GetBossFightRankReward();
			recv.Unpack(protocol.Data);
			if (recv.bResult != (byte)M2C_GetBossFightRankReward.RESULT_TYPE.SUCCESS)
			{
				return;
			}
			// The personal and guild rank-reward handlers match; the last argument to
			// ReSetClearRankRewardWnd is true here for the personal reward.
			GData.PlayerParams.m_DBBossFightData = recv.aBossData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<BossFightWnd>.m_Self != null)
			{
				GeneralWnd<BossFightWnd>.m_Self.ReSetClearRankRewardWnd(recv.personitemID, true);
			}
		}

		public void M2C_GetBossFightGuildRankRewardFunc(ProtocolBase protocol)
		{
			M2C_GetBossFightGuildRankReward recv = new M2C_GetBossFightGuildRankReward();
			recv.Unpack(protocol.Data);
			if (recv.bResult != (byte)M2C_GetBossFightGuildRankReward.RESULT_TYPE.SUCCESS)
			{
				return;
			}
			GData.PlayerParams.m_DBBossFightData = recv.aBossData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<BossFightWnd>.m_Self != null)
			{
				// false marks the guild reward, and it is paired with the guild item id.
				GeneralWnd<BossFightWnd>.m_Self.ReSetClearRankRewardWnd(recv.guilditemID, false);
			}
		}
		#endregion

		#region Hit wall
		public void M2C_GetHitWallDataFunc(M2C_GetHitWallData recv)
		{
			// After the fight (CLEAR_TIME) the window opens on its end screen (HitWallWnd.Init type 3).
			if (recv.cResult != (byte)M2C_GetHitWallData.RESULT.SUCCESS && recv.cResult != (byte)M2C_GetHitWallData.RESULT.CLEAR_TIME)
			{
				return;
			}
			// On both accepted results, the wall data and schedule are stored before the window
			// opens. cResult is passed on so the window can choose its screen.
			GData.PlayerParams.m_HitWallData = recv.aHitWallData;
			GData.PlayerParams.m_HitWallSchedule = recv.aHitWallScheduleData;
			MainScreen.self.OpenHitWallWnd(recv.cResult, recv.cChampionData, recv.cChampionTalk, recv.lEndTime, recv.iMyRank, recv.iActID, recv.iReward);
		}

		public void M2C_HitWallCreateBattleFunc(ProtocolBase protocol)
		{
			M2C_HitWallCreateBattle recv = new M2C_HitWallCreateBattle();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_HitWallCreateBattle.RESULT.SUCCESS)
			{
				return;
			}
			// Resources and wall data are set before the battle window opens. Only the player's
			// team is built, and MakeTeam is called with bLeft false as in the other modes.
			GData.PlayerParams.SetAccResData(recv.pBattle.aAccResData);
			GData.PlayerParams.m_HitWallData = recv.pBattle.aWallHitData;
			MainScreen.self.BeforeOpenHitWallBattleWnd(MakeTeam(recv.pBattle.cPlayerHeros, recv.pBattle.uPlayerTechDataIDs, false), recv.pBattle.uMapID, recv.pBattle.nSeed, recv.pBattle.uPlayerTechDataIDs, recv.pBattle.aWallHitData);
		}

		public void M2C_HitWallVerifyBattleFunc(ProtocolBase protocol)
		{
			M2C_HitWallVerifyBattle recv = new M2C_HitWallVerifyBattle();
			recv.Unpack(protocol.Data);
			// The wall data is replaced before the report is shown, with no result check.
			GData.PlayerParams.m_HitWallData = recv.aHitWalldata;
			ShowReport(BattleReportWnd.CreateByHitWall(BattleTransform, ReportPos, recv.bWin, recv.iReward, recv.myInjure));
		}

		public void M2C_BuyHitWallAPFunc(ProtocolBase protocol)
		{
			M2C_BuyHitWallAP recv = new M2C_BuyHitWallAP();
			recv.Unpack(protocol.Data);
			// A bResult of 0 means success here; anything else changes nothing.
			if (recv.bResult != 0)
			{
				return;
			}
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			GData.PlayerParams.SetPointsData(recv.cPointsData);
			GData.PlayerParams.m_HitWallData = recv.cHitWallData;
			ReFreshUIData();
		}

		public void M2C_HitWallBuySkillPointFunc(ProtocolBase protocol)
		{
			M2C_HitWallBuySkillPoint recv = new M2C_HitWallBuySkillPoint();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_HitWallBuySkillPoint.RESULT.SUCCESS)
			{
				return;
			}
			GData.PlayerParams.m_HitWallData = recv.aHitWalldata;
			GData.PlayerParams.SetPointsData(recv.pointData);
			// Buying skill points redraws the whole UI because points were spent; upgrading or
			// resetting a skill below only updates the skill window.
			ReFreshUIData();
			if (GeneralWnd<SkillAssignWnd>.m_Self != null)
			{
				GeneralWnd<SkillAssignWnd>.m_Self.UpdateData(recv.aHitWalldata);
			}
		}

		public void M2C_HitWallUpgradeSkillFunc(ProtocolBase protocol)
		{
			M2C_HitWallUpgradeSkill recv = new M2C_HitWallUpgradeSkill();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_HitWallUpgradeSkill.RESULT.SUCCESS)
			{
				return;
			}
			// The wall data is replaced before the skill window is given the same record.
			GData.PlayerParams.m_HitWallData = recv.aHitWalldata;
			if (GeneralWnd<SkillAssignWnd>.m_Self != null)
			{
				GeneralWnd<SkillAssignWnd>.m_Self.UpdateData(recv.aHitWalldata);
			}
		}

		public void M2C_HitWallResetSkillFunc(ProtocolBase protocol)
		{
			M2C_HitWallResetSkill recv = new M2C_HitWallResetSkill();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_HitWallResetSkill.RESULT.SUCCESS)
			{
				return;
			}
			GData.PlayerParams.m_HitWallData = recv.aHitWalldata;
			if (GeneralWnd<SkillAssignWnd>.m_Self != null)
			{
				GeneralWnd<SkillAssignWnd>.m_Self.UpdateData(recv.aHitWalldata);
			}
		}

		public void M2C_GetHitWallAccItemFunc(ProtocolBase protocol)
		{
			M2C_GetHitWallAccItem recv = new M2C_GetHitWallAccItem();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_GetHitWallAccItem.RESULT.SUCCESS)
			{
				return;
			}
			// The wall data and all items are replaced before the wall window resets its
			// bonus-type view.
			GData.PlayerParams.m_HitWallData = recv.aHitWallData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<HitWallWnd>.m_Self != null)
			{
				GeneralWnd<HitWallWnd>.m_Self.ReSetChangeBonusTypeWnd(recv.itemID);
			}
		}

		public void M2C_GetHitWallRankRewardFunc(ProtocolBase protocol)
		{
			M2C_GetHitWallRankReward recv = new M2C_GetHitWallRankReward();
			recv.Unpack(protocol.Data);
			if (recv.bResult != (byte)M2C_GetHitWallRankReward.RESULT_TYPE.SUCCESS)
			{
				return;
			}
			// This handler takes only the personal item id; unlike the boss version, it has no
			// personal or guild flag.
			GData.PlayerParams.m_HitWallData = recv.aHitWallData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<HitWallWnd>.m_Self != null)
			{
				GeneralWnd<HitWallWnd>.m_Self.ReSetClearRankRewardWnd(recv.personitemID);
			}
		}
		#endregion

		#region Challenge
		public void M2C_LoadChallengeDataFunc(M2C_LoadChallengeData recv)
		{
			// The challenge list is loaded wholesale; UpdateChallengeData in the handlers below
			// changes it from later replies.
			GData.PlayerParams.LoadChallengeData(recv.aChallenges);
		}

		public void M2C_GetChallengeMapDataFunc(ProtocolBase protocol)
		{
			M2C_GetChallengeMapData recv = new M2C_GetChallengeMapData();
			recv.Unpack(protocol.Data);
			GData.PlayerParams.UpdateChallengeData(recv.aChallengeData);
			// An open challenge window takes the new data in place; otherwise the window is opened
			// with it. Either way, the data is stored first.
			if (GeneralWnd<ChallengeWnd>.m_Self != null)
			{
				GeneralWnd<ChallengeWnd>.m_Self.SetData(recv);
			}
			else
			{
				MainScreen.self.OpenChallengeWnd(recv);
			}
		}

		public void M2C_GetChallengeMissionDataFunc(ProtocolBase protocol)
		{
			M2C_GetChallengeMissionData recv = new M2C_GetChallengeMissionData();
			recv.Unpack(protocol.Data);
			// Mission data only goes to an open challenge window and is dropped otherwise.
			if (GeneralWnd<ChallengeWnd>.m_Self != null)
			{
				GeneralWnd<ChallengeWnd>.m_Self.OnMissionBtn(recv);
			}
		}

		public void M2C_ChallengeCreateBattleFunc(M2C_ChallengeCreateBattle recv)
		{
			if (recv.cResult != (byte)M2C_ChallengeCreateBattle.RESULT.SUCCESS)
			{
				return;
			}
			// Resources are set before the battle window opens; the team gets bonuses from the
			// player's tech ids.
			GData.PlayerParams.SetAccResData(recv.pBattle.aAccResData);
			MainScreen.self.BeforeOpenChallengeBattleWnd(MakeTeam(recv.pBattle.cPlayerHeros, recv.pBattle.uPlayerTechDataIDs, false), recv.pBattle.nSeed, recv.pBattle.uPlayerTechDataIDs, recv.pBattle.aChallengeMapData);
		}

		public void M2C_ChallengeVerifyBattleFunc(M2C_ChallengeVerifyBattle recv)
		{
			// The win and first-win flags are kept in PlayerParams for use after the report
			// closes, and the report gets the win flag and 0.
			GData.PlayerParams.m_LastChallengeWin = recv.bWin;
			GData.PlayerParams.m_LastChallengeFirstWin = recv.bFirstWin;
			ShowReport(BattleReportWnd.Create(BattleTransform, ReportPos, recv.bWin, 0));
		}

		public void M2C_BuyStoryBFunc(M2C_BuyStoryB recv)
		{
			// A cResult of 0 is success here; any other value leaves the points and challenge data
			// unchanged.
			if (recv.cResult != 0)
			{
				return;
			}
			GData.PlayerParams.SetPointsData(recv.cPointsData);
			GData.PlayerParams.UpdateChallengeData(recv.aChallengeData);
			ReFreshUIData();
			if (GeneralWnd<ChallengeWnd>.m_Self != null)
			{
				// The window redraws its map after points and challenge data are updated.
				GeneralWnd<ChallengeWnd>.m_Self.SetMapObj(true);
			}
		}

		public void M2C_GetChallengeAccItemFunc(ProtocolBase protocol)
		{
			M2C_GetChallengeAccItem recv = new M2C_GetChallengeAccItem();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_GetChallengeAccItem.RESULT.SUCCESS)
			{
				return;
			}
			// This handler and the get-all-items handler below store data and reset the window in
			// exactly the same way.
			GData.PlayerParams.UpdateChallengeData(recv.aChallengeData);
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<ChallengeWnd>.m_Self != null)
			{
				GeneralWnd<ChallengeWnd>.m_Self.ReSetChangeBonusTypeWnd(recv.uItemID, recv.aChallengeData);
			}
		}

		public void M2C_GetChallengeAllItemFunc(ProtocolBase protocol)
		{
			M2C_GetChallengeAllItem recv = new M2C_GetChallengeAllItem();
			recv.Unpack(protocol.Data);
			if (recv.cResult != (byte)M2C_GetChallengeAllItem.RESULT.SUCCESS)
			{
				return;
			}
			GData.PlayerParams.UpdateChallengeData(recv.aChallengeData);
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<ChallengeWnd>.m_Self != null)
			{
				GeneralWnd<ChallengeWnd>.m_Self.ReSetChangeBonusTypeWnd(recv.uItemID, recv.aChallengeData);
			}
		}
		#endregion

		#region Point collection
		public void M2C_GetPointCollection(ProtocolBase protocol)
		{
			M2C_GetPointCollection recv = new M2C_GetPointCollection();
			recv.Unpack(protocol.Data);
			// After the fight (2) the window opens on its end screen (PointCollectionWnd.Init type 2).
			if (recv.bResult != 0 && recv.bResult != 2)
			{
				return;
			}
			// On both accepted results, the point data is stored before the window opens with its
			// activity, screen type, champion, end time, rank and banner.
			GData.PlayerParams.m_MyPointCollectionData = recv.cPointCollectionData;
			MainScreen.self.OpenPointCollectionWnd(recv.iActID, recv.bResult, recv.cChampionData, recv.cChampionTalk, recv.lEndTime, recv.iMyRank, recv.iBannerPic);
		}

		public void M2C_GetPointCollectionDef(ProtocolBase protocol)
		{
			M2C_GetPointCollectionDef recv = new M2C_GetPointCollectionDef();
			recv.Unpack(protocol.Data);
			// The defending heroes are shown only when bResult is 0 and the window is open;
			// otherwise the reply is dropped.
			if (recv.bResult == 0 && GeneralWnd<PointCollectionWnd>.m_Self != null)
			{
				GeneralWnd<PointCollectionWnd>.m_Self.SetReadyWnd(recv.cDefHeros);
			}
		}

		public void M2C_PointCollectionCreateBattle(ProtocolBase protocol)
		{
			M2C_PointCollectionCreateBattle recv = new M2C_PointCollectionCreateBattle();
			recv.Unpack(protocol.Data);
			if (recv.bResult != 0)
			{
				return;
			}
			// The four places in the order of the other teams: front up, back up, front down, back down.
			DB_HERO_DATA[] players = new DB_HERO_DATA[] { recv.cPlayerHeroFU, recv.cPlayerHeroBU, recv.cPlayerHeroFD, recv.cPlayerHeroBD };
			// The defenders' fields follow the same place order as the player's, so both teams
			// fill slots 0 to 3 alike.
			DB_HERO_DATA[] defenders = new DB_HERO_DATA[] { recv.cDefHero.cHeroData_UF, recv.cDefHero.cHeroData_UB, recv.cDefHero.cHeroData_DF, recv.cDefHero.cHeroData_DB };
			// The defenders are built with an empty tech list, so the player's tech ids never add
			// to their bonus.
			MainScreen.self.BeforeOpenPointCollectionBattleWnd(MakeTeam(players, recv.uPlayerTechDataIDs, false), MakeTeam(defenders, new uint[0], true), recv.uPlayerTechDataIDs, recv.nSeed);
		}

		public void M2C_PointCollectionVerifyBattle(ProtocolBase protocol)
		{
			M2C_PointCollectionVerifyBattle recv = new M2C_PointCollectionVerifyBattle();
			recv.Unpack(protocol.Data);
			// The point data is replaced before the report shows the win flag and reward.
			GData.PlayerParams.m_MyPointCollectionData = recv.cPointCollectionData;
			ShowReport(BattleReportWnd.CreateByPointCollection(BattleTransform, ReportPos, recv.bWin, recv.iReward));
		}

		public void M2C_BuyPointCollectionAP(ProtocolBase protocol)
		{
			M2C_BuyPointCollectionAP recv = new M2C_BuyPointCollectionAP();
			recv.Unpack(protocol.Data);
			if (recv.bResult != 0)
			{
				return;
			}
			// Items, points and point data are replaced only when bResult is 0, and then the UI is
			// redrawn.
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			GData.PlayerParams.SetPointsData(recv.cPointsData);
			GData.PlayerParams.m_MyPointCollectionData = recv.cPointCollectionData;
			ReFreshUIData();
		}

		public void M2C_GetPointCollectionAccItem(ProtocolBase protocol)
		{
			M2C_GetPointCollectionAccItem recv = new M2C_GetPointCollectionAccItem();
			recv.Unpack(protocol.Data);
			if (recv.bResult != 0)
			{
				return;
			}
			// The point data and items are stored before the window resets its bonus-type view
			// with the chosen item.
			GData.PlayerParams.m_MyPointCollectionData = recv.cPointCollectionData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<PointCollectionWnd>.m_Self != null)
			{
				GeneralWnd<PointCollectionWnd>.m_Self.ReSetChangeBonusTypeWnd(recv.itemID);
			}
		}

		public void M2C_GetPointCollectionRankReward(ProtocolBase protocol)
		{
			M2C_GetPointCollectionRankReward recv = new M2C_GetPointCollectionRankReward();
			recv.Unpack(protocol.Data);
			if (recv.bResult != 0)
			{
				return;
			}
			// This follows the same order as the accumulated-item reply, but ends by resetting the
			// rank-reward view.
			GData.PlayerParams.m_MyPointCollectionData = recv.cPointCollectionData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<PointCollectionWnd>.m_Self != null)
			{
				GeneralWnd<PointCollectionWnd>.m_Self.ReSetClearRankRewardWnd(recv.itemID);
			}
		}
		#endregion

		#region Immediate battle
		public void M2C_GetImmediateDataFunc(M2C_GetImmediateData recv)
		{
			// After the fights (CLEAR_TIME) the window opens on its record screen (ImmediateWnd.Init type 3).
			if (recv.cResult != (byte)M2C_GetImmediateData.RESULT.SUCCESS && recv.cResult != (byte)M2C_GetImmediateData.RESULT.CLEAR_TIME)
			{
				return;
			}
			// On both accepted results, the data and schedule are stored; cResult goes to the
			// window to choose its screen.
			GData.PlayerParams.m_ImmediateData = recv.aImmediateData;
			GData.PlayerParams.m_ImmediateSchedule = recv.aImmediateScheduleData;
			MainScreen.self.OpenImmediateWnd(recv.cResult, recv.cChampionData, recv.cChampionTalk, recv.lEndTime, recv.iMyRank, recv.iActID);
		}

		public void M2C_GetImmediateDailyRankDataFunc(M2C_GetImmediateDailyRankData recv)
		{
			if (recv.cResult != (byte)M2C_GetImmediateDailyRankData.RESULT.SUCCESS)
			{
				return;
			}
			// The daily rank reward and the daily quest reward below both replace the battle data
			// and all items, then reset the same bonus-type view.
			GData.PlayerParams.m_ImmediateData = recv.aImmediateData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<ImmediateWnd>.m_Self != null)
			{
				GeneralWnd<ImmediateWnd>.m_Self.ReSetChangeBonusTypeWnd(recv.uSPItemID);
			}
		}

		public void M2C_GetImmediateDailyQuestRewardFunc(M2C_GetImmediateDailyQuestReward recv)
		{
			if (recv.cResult != (byte)M2C_GetImmediateDailyQuestReward.RESULT.SUCCESS)
			{
				return;
			}
			GData.PlayerParams.m_ImmediateData = recv.aImmediateData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<ImmediateWnd>.m_Self != null)
			{
				GeneralWnd<ImmediateWnd>.m_Self.ReSetChangeBonusTypeWnd(recv.uItemID);
			}
		}

		public void M2C_GetImmediatePlaceRewardFunc(M2C_GetImmediatePlaceReward recv)
		{
			if (recv.bResult != (byte)M2C_GetImmediatePlaceReward.RESULT_TYPE.SUCCESS)
			{
				return;
			}
			// The place reward replaces the same data and items, then passes the new battle data
			// with the item id to the rank-reward view.
			GData.PlayerParams.m_ImmediateData = recv.aImmediateData;
			GData.PlayerParams.LoadItemData(recv.aAllItems);
			if (GeneralWnd<ImmediateWnd>.m_Self != null)
			{
				GeneralWnd<ImmediateWnd>.m_Self.ReSetClearRankRewardWnd(recv.personitemID, recv.aImmediateData);
			}
		}
		#endregion
	}
}
