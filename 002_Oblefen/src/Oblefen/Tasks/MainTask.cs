/*
 * Runs the main-screen session: it watches the network task's connection state and, while
 * connected, forwards queued client packets and applies the server replies to player data and the
 * open windows. OnAddTask installs a per-frame hook and sets bConnected; LateUpdate runs that
 * hook, then, only while bConnected is true, sends at most one queued packet and handles the Menu
 * key. Each M2C_ handler unpacks a server packet into its protocol object, writes the result into
 * GData.PlayerParams, and then refreshes whichever singleton window (MainScreen.self or a
 * GeneralWnd<T>.m_Self) is open, or shows a note chosen by the result code. M2C_LoadMainWndData is
 * the login path: it loads all player data through LoadMainData, resumes any unfinished battle,
 * then posts follow-up requests. MainScreen.self is assumed to exist whenever these handlers run.
 */
namespace Oblefen.Tasks {
	using TELRELIN;
	using TELRELIN.NetworkTasks;
	using TELRELIN.Tasks.Base;
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public partial class MainTask : Task {
		public const float MAX_CONNECT_IDLE = 15f;
		public const int Message_Protocol = 0x59d8;
		/// <summary>
		/// Per-frame hook run first in LateUpdate. OnAddTask sets it to D_ConnectIDLEUpDate, and
		/// ReleaseTask sets it to null, which stops the connection check for good.
		/// D_ConnectIDLEUpDate also sets it to null when no network task is found.
		/// </summary>
		private delegateMethod m_lateUpdateHandler;

		/// <summary>
		/// Static handle to the running instance. It is assigned in OnAddTask rather than the
		/// constructor, so it stays null until the task has been added, and ReleaseTask leaves it
		/// set.
		/// </summary>
		public static MainTask m_MainTask;
		/// <summary>
		/// Gates the packet forwarding and Menu-key handling in LateUpdate. It becomes true only in
		/// OnAddTask and false after ReleaseTask or when the network task reports FailedConnect or
		/// DisConnected.
		/// </summary>
		public bool bConnected;

		/// <summary>
		/// The main screen is shown at construction, before OnAddTask wires the per-frame hook and
		/// sets bConnected.
		/// </summary>
		public MainTask(int priority, bool is_reconnect) : base(TaskType.MainTask, priority) {
			this.ShowMainScreen();
		}

		public override void OnAddTask() {
			this.m_lateUpdateHandler = new delegateMethod(this.D_ConnectIDLEUpDate);
			this.bConnected = true;
			m_MainTask = this;
		}

		/// <summary>
		/// Only one queued packet is dequeued per frame, so five queued requests take five frames
		/// to go out. A null entry is dequeued and dropped without sending.
		/// </summary>
		public override void LateUpdate() {
			if (this.m_lateUpdateHandler != null) {
				this.m_lateUpdateHandler();
			}
			if (this.bConnected) {
				if (TELRELIN.NetworkTasks.NetworkTask.m_C2M_Queue.Count > 0) {
					TELRELIN.Network.ProtocolBase protocol = TELRELIN.NetworkTasks.NetworkTask.m_C2M_Queue.Dequeue();
					if (protocol != null) {
						TELRELIN.NetworkTasks.NetworkTask.PostPacket(protocol);
					}
				}
				// Menu opens the main window only when the battle window and all five other
				// checked instances are null, so it cannot open over any of them.
				if (Input.GetKeyDown(KeyCode.Menu) && ((((MainScreen.self.m_BattleWnd == null) && (NewHandWnd.m_Self == null)) && (GeneralWnd<HeroDetailWnd>.m_Self == null)) && ((GeneralWnd<NewHeroWnd>.m_Self == null) && (DrawCardAnim.self == null)) && (GeneralWnd<HeroLvUpAnimWnd>.m_Self == null)))
				{
					MainScreen.self.OpenMainWnd();
				}
			}
		}

		public override void OnRelease() {
			if (MainScreen.self != null) {
				UnityEngine.Object.Destroy(MainScreen.self.gameObject);
			}
		}

		/// <summary>
		/// Clearing bConnected stops LateUpdate from forwarding packets even if the task keeps
		/// receiving LateUpdate calls. Clearing the hook ends the connection polling.
		/// </summary>
		public void ReleaseTask() {
			this.bConnected = false;
			GData.ReleaseTask(this);
			this.m_lateUpdateHandler = null;
		}

		/// <summary>
		/// Polls the network task once per frame. IDLE, Connecting and Connected leave state
		/// untouched, and only a failed connect or a disconnect clears bConnected; nothing here
		/// sets it back. If the network task is gone, the hook removes itself so the lookup is not
		/// repeated.
		/// </summary>
		private void D_ConnectIDLEUpDate() {
			NetworkTask task = (NetworkTask) GData.GetTask(TaskType.NetworkTask);
			if (task == null) {
				this.m_lateUpdateHandler = null;
				return;
			}
			switch (task.ConnectStatus) {
				case ConnectStatus.IDLE:
					return;

				case ConnectStatus.Connecting:
					return;

				case ConnectStatus.Connected:
					return;

				case ConnectStatus.FailedConnect:
					this.bConnected = false;
					return;

				case ConnectStatus.DisConnected:
					this.bConnected = false;
					return;
			}
		}

		/// <summary>
		/// Returns null for every message, so no message is handled through this path.
		/// </summary>
		public override object HandleMessage(Message msg) {
			return null;
		}

		/// <summary>
		/// On OK, the hero data is stored before the draw window is updated, so the window sees the
		/// new heroes. Setting m_bUpdateQuestData makes the next LoadMainData call refresh the
		/// event window. Every other listed result shows a note, except NO_POINT, and DATA_REFRESH
		/// also reopens the draw window. An unlisted result does nothing.
		/// </summary>
		public void M2C_DrawCardFunc(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard dcard = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard();
			dcard.Unpack(protocol.Data);
			switch (dcard.GetAndSetResult) {
				case TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.OK:
					GData.PlayerParams.UpdateHeroData(dcard.dbHeroData);
					if (GeneralWnd<DrawCardWnd_New>.m_Self != null) {
						GeneralWnd<DrawCardWnd_New>.m_Self.UpdataDrawTimes();
						GeneralWnd<DrawCardWnd_New>.m_Self.M2C_DrawCard(dcard);
					}
					GData.PlayerParams.LoadLogHero(dcard.LogHeros);
					GData.PlayerParams.LoadLogHeroPicID(dcard.uHeroPicIDs);
					MainScreen.self.m_bUpdateQuestData = true;
					return;

				case TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.DATA_ERROR:
					SendNote(0x10d8);
					return;

				case TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.NO_LINK:
					SendNote(0x4bf);
					return;

				case TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.NO_MONEY:
					SendNote(0x10dd);
					return;

				// NO_POINT sends the player to the charge screen instead of showing a notice.
				case TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.NO_POINT:
					this.GoToChargePoint();
					return;

				case TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.HERO_LIMIT:
					SendNote(0x4bd);
					return;

				case TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.DATA_REFRESH:
					SendNote(0x519);
					MainScreen.self.OpenDrawCardWnd(DrawCardWnd_New.OpenType.NotClose, true, 0);
					return;

				case TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.DRAW_LIMIT:
					SendNote(0x51a);
					return;
			}
		}

		/// <summary>
		/// Performs the same log-hero and picture-ID loads as the OK branch of M2C_DrawCardFunc,
		/// without touching any window.
		/// </summary>
		public void M2C_UpdateLogHeros(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UpdateLogHeros heros = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_UpdateLogHeros();
			heros.Unpack(protocol.Data);
			GData.PlayerParams.LoadLogHero(heros.LogHeros);
			GData.PlayerParams.LoadLogHeroPicID(heros.uHeroPicIDs);
		}

		/// <summary>
		/// After the heroes are removed, an open hero menu is reopened on its SELL subset so its
		/// list reflects the deletion.
		/// </summary>
		public void M2C_DeleteHero(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DeleteHero hero = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DeleteHero();
			hero.Unpack(protocol.Data);
			GData.PlayerParams.DeleteHeroData(hero.HerolUniqIDs);
			if (GeneralWnd<HeroMenuWnd>.m_Self != null) {
				GeneralWnd<HeroMenuWnd>.m_Self.OpenWndCallBack(HeroMenuWnd.SubsetType.SELL);
			}
		}

		/// <summary>
		/// The item data is loaded and m_ReloadItem is set before the draw window, if open,
		/// receives the packet.
		/// </summary>
		public void M2C_DrawItemFunc(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawItem ditem = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawItem();
			ditem.Unpack(protocol.Data);
			GData.PlayerParams.LoadItemData(ditem.dbItemData);
			GData.PlayerParams.m_ReloadItem = true;
			if (GeneralWnd<DrawCardWnd_New>.m_Self != null) {
				GeneralWnd<DrawCardWnd_New>.m_Self.M2C_DrawItem(ditem);
			}
		}

		/// <summary>
		/// M2C_SelfData, M2C_PointsData and M2C_AccResData share one shape: unpack the packet,
		/// store it in PlayerParams, then call ReFreshUIData so the UI reads the new values.
		/// </summary>
		public void M2C_SelfData(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SelfData recvpara = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_SelfData();
			recvpara.Unpack(protocol.Data);
			GData.PlayerParams.LoadSelfData(recvpara);
			this.ReFreshUIData();
		}

		public void M2C_PointsData(TELRELIN.Network.ProtocolBase protocol) {
			Debug.Log("M2C_PointsData");
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PointsData recvpara = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PointsData();
			recvpara.Unpack(protocol.Data);
			GData.PlayerParams.SetPointsData(recvpara);
			this.ReFreshUIData();
		}

		public void M2C_AccResData(TELRELIN.Network.ProtocolBase protocol) {
			Debug.Log("M2C_AccResData");
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AccResData recvpara = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AccResData();
			recvpara.Unpack(protocol.Data);
			GData.PlayerParams.SetAccResData(recvpara);
			this.ReFreshUIData();
		}

		public void M2C_LoadMainWndData(TELRELIN.Network.ProtocolBase protocol) {
			// The menus and scene are shown and the time scale is reset to 1 before any data
			// loads, so the session runs at normal speed whatever scale was set earlier.
			MainScreen.self.m_TopMenu.SetActive(true);
			MainScreen.self.m_BtmMenu.SetActive(true);
			MainScreen.self.m_SceenObj.SetActive(true);
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_LoadMainWndData recvpara = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_LoadMainWndData();
			Time.timeScale = 1f;
			recvpara.Unpack(protocol.Data);
			MainScreen.self.gameObject.SetActive(true);
			this.LoadMainData(recvpara);
			MainScreen.self.RefreshPlayerInfo();
			// In the JP, TW and TI regions, a billing request saved under "CheckToUpdatePoint"
			// plus the login id is parsed and re-sent; for example, login_id 1234 reads the key
			// CheckToUpdatePoint1234. An empty string or a failed Parse sends nothing.
			if ((GData.CheckCountry_JP() || GData.CheckCountry_TW()) || GData.CheckCountry_TI()) {
				string str = UnityEngine.PlayerPrefs.GetString("CheckToUpdatePoint" + GData.PlayerParams.m_SelfData.login_id.ToString());
				TELRELIN.Network.Protocols.GameClient.GameServer.C2M_InAppBilling iab = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_InAppBilling();
				if (!string.IsNullOrEmpty(str) && iab.Parse(str)) {
					TELRELIN.NetworkTasks.NetworkTask.PostPacket(iab);
				}
			}
			// DestroyImmediate removes the window within this call, before the main or battle
			// window opens below.
			if (MainScreen.self.m_NewHandWnd != null) {
				UnityEngine.Object.DestroyImmediate(MainScreen.self.m_NewHandWnd.gameObject);
			}
			// The login event carries the saved server index as "world", the player id and both
			// point balances, all converted to strings.
			AppsFlyer.setCustomerUserID(GData.PlayerParams.m_SelfData.login_id.ToString());
			Dictionary<string, string> eventValues = new Dictionary<string, string>();
			eventValues.Add("world", UnityEngine.PlayerPrefs.GetInt(TELRELIN.Network.Protocols.GameClient.GameServer.SVR_DEFINE.PPKEYS_SERVER_INDEX).ToString());
			eventValues.Add("playerID", GData.PlayerParams.m_SelfData.login_id.ToString());
			eventValues.Add("points", GData.PlayerParams.m_SelfData.nPoints.ToString());
			eventValues.Add("freepoints", GData.PlayerParams.m_SelfData.nFreePoints.ToString());
			AppsFlyer.trackRichEvent("af_login", eventValues);
			// bNotFinishedBattleType chooses how the session resumes. 0 opens the main window. 1
			// to 4 parse sNotFinishedBattle into the matching create-battle packet, Pack it and
			// pass it to that battle's handler, and type 1 also requires a nonzero map ID. Any
			// other value, or a failed parse, opens nothing here.
			switch (recvpara.bNotFinishedBattleType) {
				case 0:
					MainScreen.self.OpenMainWnd();
					break;

				case 1:
					TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateBattle battle = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateBattle();
					if (battle.Parse(recvpara.sNotFinishedBattle) && (battle.uMapID != 0)) {
						battle.Pack();
						this.M2C_CreateBattle(battle);
					}
					break;

				case 2:
					TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PointCollectionCreateBattle r2m2 = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_PointCollectionCreateBattle();
					if (r2m2.Parse(recvpara.sNotFinishedBattle)) {
						r2m2.Pack();
						this.M2C_PointCollectionCreateBattle(r2m2);
					}
					break;

				case 3:
					TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BossCreateBattle boss = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BossCreateBattle();
					if (boss.Parse(recvpara.sNotFinishedBattle)) {
						boss.Pack();
						this.M2C_BossCreateBattleFunc(boss);
					}
					break;

				case 4:
					TELRELIN.Network.Protocols.GameClient.GameServer.M2C_HitWallCreateBattle wall = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_HitWallCreateBattle();
					if (wall.Parse(recvpara.sNotFinishedBattle)) {
						wall.Pack();
						this.M2C_HitWallCreateBattleFunc(wall);
					}
					break;
			}
			// These two requests are posted on every load, after the resume branch. The marquee
			// request sends the saved MarqueePlayNow id, or 0 when the key is unset; a stored
			// string that is not a number makes Convert.ToInt64 throw here.
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_LoadServerSet());
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetMarqueeData{
				lUniqID = Convert.ToInt64(UnityEngine.PlayerPrefs.GetString("MarqueePlayNow", "0"))
			});
			// The announcement window is initialised in every region except JP.
			if ((MainScreen.self.m_AnnounceWnd != null) && !GData.CheckCountry_JP())
			{
				MainScreen.self.m_AnnounceWnd.Init();
			}
		}

		/// <summary>
		/// Shared by login and role creation. Each PlayerParams section is replaced from the
		/// packet, and LoadUnCashData runs after all the loads. The quest-refresh flag set by a
		/// successful card draw is consumed here: it is cleared, then the event window is updated.
		/// The wave data is filled last, after the map and item data are loaded.
		/// </summary>
		public void LoadMainData(TELRELIN.Network.Protocols.GameClient.GameServer.M2C_LoadMainWndData recvparam) {
			GData.PlayerParams.LoadHeroData(recvparam.HeroDats);
			GData.PlayerParams.LoadEventBookData(recvparam.EventBookDatas);
			GData.PlayerParams.LoadQuestData(recvparam.QuestDatas);
			GData.PlayerParams.LoadLogHero(recvparam.LogHeros);
			GData.PlayerParams.LoadHeroFeeling(recvparam.HeroFeelings);
			GData.PlayerParams.LoadLogHeroPicID(recvparam.uHeroPicIDs);
			GData.PlayerParams.LoadLogEquip(recvparam.LogEquips);
			GData.PlayerParams.LoadMapData(recvparam.MapDatas);
			GData.PlayerParams.LoadItemData(recvparam.ItemDatas);
			GData.PlayerParams.LoadShopData(recvparam.ShopDatas);
			GData.PlayerParams.LoadAdvantureData(recvparam.AdvantureDatas);
			GData.PlayerParams.LoadAchievementData(recvparam.AchievementDatas);
			GData.PlayerParams.LoadParty(recvparam.Party);
			GData.PlayerParams.LoadAccChargeData(recvparam.AccChargeDatas);
			GData.PlayerParams.LoadShoppingChargeData(recvparam.ShoppingChargeDatas);
			GData.PlayerParams.m_DBShopFlag = recvparam.ShopFlag;
			GData.PlayerParams.m_FbshareData = recvparam.FBShareDatas;
			GData.PlayerParams.LoadUnCashData();
			if (MainScreen.self.m_bUpdateQuestData) {
				MainScreen.self.m_bUpdateQuestData = false;
				MainScreen.self.UpdateEventWnd();
			}
			TELRELIN.GameData._WAVEDATA_.Fill_MAPDATA_();
			TELRELIN.GameData._WAVEDATA_.Fill_ITEMDATA_();
		}

		/// <summary>
		/// cResult 0 loads the self data before LoadMainData and opens the main window. Result 1
		/// and any other value show the same notes that M2C_Rename uses for its results 1 and 2.
		/// </summary>
		public void M2C_CreateRole(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateRole recvparam = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateRole();
			recvparam.Unpack(protocol.Data);
			if (recvparam.cResult == 0) {
				GData.PlayerParams.LoadSelfData(recvparam.SelfData);
				this.LoadMainData(recvparam.UpdateData);
				MainScreen.self.RefreshPlayerInfo();
				MainScreen.self.OpenMainWnd(null);
			} else if (recvparam.cResult == 1) {
				SendNote(8);
			} else {
				SendNote(0x1460);
			}
		}

		/// <summary>
		/// Results 1 to 3 each show a note. Result 0 shows a success note and then applies the new
		/// name, and values above 3 do nothing.
		/// </summary>
		public void M2C_Rename(TELRELIN.Network.ProtocolBase protocol_base) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Rename recvparam = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_Rename();
			recvparam.Unpack(protocol_base.Data);
			if (recvparam.result == 3) {
				SendNote(0x148b);
			} else if (recvparam.result == 2) {
				SendNote(0x1460);
			} else if (recvparam.result == 1) {
				SendNote(8);
			}
			if (recvparam.result == 0) {
				SendNote(0x1f4c);
				// In JP and TW, the input window inside the change-main-hero window is closed.
				// Other regions close the screen's own input window, clear a flag bit and hide the
				// rename button.
				if (GData.CheckCountry_JP() || GData.CheckCountry_TW()) {
					if (MainScreen.self.m_ChangeMainHeroWnd != null) {
						UnityEngine.Object.Destroy(MainScreen.self.m_ChangeMainHeroWnd.m_InputNameWnd.gameObject);
						MainScreen.self.m_ChangeMainHeroWnd.m_PlayerName.text = recvparam.new_name;
					}
					GData.PlayerParams.m_SelfData.pName = recvparam.new_name;
					MainScreen.self.m_PlayerName.text = recvparam.new_name;
				} else {
					if (MainScreen.self.m_InputNameWnd != null) {
						UnityEngine.Object.Destroy(MainScreen.self.m_InputNameWnd.gameObject);
					}
					GData.PlayerParams.m_SelfData.pName = recvparam.new_name;
					// The mask keeps every bit except bit 61 (0x3d); for example, lFlag
					// 0x2000000000000005 becomes 0x5.
					GData.PlayerParams.m_SelfData.lFlag &= ~(((long) 1L) << 0x3d);
					MainScreen.self.m_Rename.SetActive(false);
					MainScreen.self.m_PlayerName.text = recvparam.new_name;
				}
			}
		}

		/// <summary>
		/// The share data is stored whatever the result. Results 3 and 0 both hide the share panel
		/// and open the share with the same text, only 0 also shows the reward note, and other
		/// results change only the stored data.
		/// </summary>
		public void M2C_GetLineShareGiftFunc(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetLineShareGift recvpara = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetLineShareGift();
			recvpara.Unpack(protocol.Data);
			GData.PlayerParams.m_FbshareData = recvpara.fbShareData;
			if (recvpara.cResult == 3) {
				if (GeneralWnd<FriendWnd>.m_Self != null) {
					GeneralWnd<FriendWnd>.m_Self.m_ShareWnd.SetActive(false);
				}
				TELRELIN.Native.ShareViaLINE(TELRELIN.GameData._STRINGDATA_.GetString(0x1498));
			} else if (recvpara.cResult == 0) {
				if (GeneralWnd<FriendWnd>.m_Self != null) {
					GeneralWnd<FriendWnd>.m_Self.m_ShareWnd.SetActive(false);
				}
				TELRELIN.Native.ShareViaLINE(TELRELIN.GameData._STRINGDATA_.GetString(0x1498));
				SendNote(0x149a);
			}
		}

		/// <summary>
		/// Mirrors M2C_GetLineShareGiftFunc, using the Twitter share and its own reward note.
		/// </summary>
		public void M2C_GetTwitterShareGiftFunc(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetTwitterShareGift recvpara = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetTwitterShareGift();
			recvpara.Unpack(protocol.Data);
			GData.PlayerParams.m_FbshareData = recvpara.fbShareData;
			if (recvpara.cResult == 3) {
				if (GeneralWnd<FriendWnd>.m_Self != null) {
					GeneralWnd<FriendWnd>.m_Self.m_ShareWnd.SetActive(false);
				}
				TELRELIN.Native.ShareViaTwitter(TELRELIN.GameData._STRINGDATA_.GetString(0x1498));
			} else if (recvpara.cResult == 0) {
				if (GeneralWnd<FriendWnd>.m_Self != null) {
					GeneralWnd<FriendWnd>.m_Self.m_ShareWnd.SetActive(false);
				}
				TELRELIN.Native.ShareViaTwitter(TELRELIN.GameData._STRINGDATA_.GetString(0x1498));
				SendNote(0x149c);
			}
		}

		/// <summary>
		/// Passes the battle server IP and port to the C2B task, with false as the third argument.
		/// The cast assumes that task is registered.
		/// </summary>
		public void M2C_BServer_LoginFunc(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BServer_Login bserverlogin = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BServer_Login();
			bserverlogin.Unpack(protocol.Data);
			C2BTask task = (C2BTask) GData.GetTask(TaskType.C2BTask);
			task.SetData(bserverlogin.pbattleIP, bserverlogin.wbattlePort, false);
		}

		/// <summary>
		/// aResult 3 is the only value that calls CreateSuccess on an open guild list. Results 0,
		/// 1, 2 and 4 each show their own note, and other values do nothing.
		/// </summary>
		public void M2C_CreateGuild(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateGuild guild = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateGuild();
			guild.Unpack(protocol.Data);
			if (guild.aResult == 3) {
				if (GeneralWnd<GuildListWnd>.m_Self != null) {
					GeneralWnd<GuildListWnd>.m_Self.CreateSuccess();
				}
			} else if (guild.aResult == 4) {
				SendNote(0x1529);
			} else if (guild.aResult == 0) {
				SendNote(0x152a);
			} else if (guild.aResult == 2) {
				SendNote(0x152b);
			} else if (guild.aResult == 1) {
				SendNote(0x152c);
			}
		}

		/// <summary>
		/// Results 1, 3 and 0 each show a note, and result 0 also updates the stored guild info and
		/// the open guild window.
		/// </summary>
		public void _M2C_RenameGuild(TELRELIN.Network.ProtocolBase protocol_base) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_RenameGuild recvparam = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_RenameGuild();
			recvparam.Unpack(protocol_base.Data);
			if (recvparam.result == 1) {
				SendNote(0x15e5);
			} else if (recvparam.result == 3) {
				SendNote(0x1f4b);
			} else if (recvparam.result == 0) {
				SendNote(0x1f4c);
			}
			if ((recvparam.result == 0) && (GData.PlayerParams.m_GuildInfo != null)) {
				// Masking with 0xfffffffe clears only bit 0; for example, flag 5 becomes 4.
				GData.PlayerParams.m_GuildInfo.flag &= 0xfffffffe;
				GData.PlayerParams.m_GuildInfo.pName = recvparam.name;
			}
			if ((recvparam.result == 0) && (GeneralWnd<GuildWnd_Ver2>.m_Self != null)) {
				if (GeneralWnd<GuildWnd_Ver2>.m_Self.m_InputRenameWnd != null) {
					UnityEngine.Object.Destroy(GeneralWnd<GuildWnd_Ver2>.m_Self.m_InputRenameWnd.gameObject);
				}
				GeneralWnd<GuildWnd_Ver2>.m_Self.m_GuildName.text = recvparam.name;
				GeneralWnd<GuildWnd_Ver2>.m_Self.m_Rename.SetActive(false);
			}
		}

		/// <summary>
		/// The stored guild info is updated only while the guild list window is open. The create
		/// button is shown only when the stored guild id is 0.
		/// </summary>
		public void M2C_GetGuildList(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetGuildList recvparam = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetGuildList();
			recvparam.Unpack(protocol.Data);
			if (GeneralWnd<GuildListWnd>.m_Self != null) {
				GData.PlayerParams.UpdateGuildInfo(recvparam.myGuildInfo);
				GeneralWnd<GuildListWnd>.m_Self.UpdateGuildList(recvparam);
				GeneralWnd<GuildListWnd>.m_Self.m_CreateGuildBtn.gameObject.SetActive(GData.PlayerParams.m_GuildInfo.lGid == 0L);
			}
		}

		public void M2C_GuildAsk(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildAsk recvparam = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GuildAsk();
			recvparam.Unpack(protocol.Data);
			if ((GeneralWnd<GuildListWnd>.m_Self != null) && (GeneralWnd<GuildDetailWnd>.m_Self != null)) {
				// The guild detail window is closed only while both the guild list and the
				// detail window are open.
				GeneralWnd<GuildDetailWnd>.m_Self.CloseGuildDetail(null);
			}
			// The note joins the new-guild and old-guild lines, with a newline only when both are
			// present. If only the old name is set, the note has a single line with no leading
			// newline. If both names are empty, no note is shown.
			if (recvparam.aResult == 0) {
				if (GeneralWnd<GuildListWnd>.m_Self != null) {
					GeneralWnd<GuildListWnd>.m_Self.UpdateGuildList(recvparam);
				}
				string content = string.Empty;
				if (recvparam.pNewGuildName != string.Empty) {
					content = content + string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1527), recvparam.pNewGuildName);
				}
				if (recvparam.pOldGuildName != string.Empty) {
					content = content + ((content != string.Empty) ? "\n" : string.Empty) + string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1528), recvparam.pOldGuildName);
				}
				if (!string.IsNullOrEmpty(content)) {
					SendNote(content, null);
				}
			} else if (recvparam.aResult == 6) {
				BackKeys.self.PlayBack(null);
				if (GeneralWnd<GuildListWnd>.m_Self != null) {
					GeneralWnd<GuildListWnd>.m_Self.UpdateGuildList(recvparam);
				}
				string str2 = string.Empty;
				if (recvparam.pNewGuildName != string.Empty) {
					str2 = str2 + string.Format(TELRELIN.GameData._STRINGDATA_.GetString(0x1518), recvparam.pNewGuildName);
				}
				if (!string.IsNullOrEmpty(str2)) {
					SendNote(str2, new AlertWnd.OnCallBack(MainScreen.self.EnterGuildWnd));
				}
			} else if (recvparam.aResult == 3) {
				SendNote(0x152d);
			} else if (recvparam.aResult == 1) {
				SendNote(0x152e);
			} else if (recvparam.aResult == 4) {
				SendNote(0x152f);
			} else if (recvparam.aResult == 2) {
				SendNote(0x1530);
			} else if (recvparam.aResult == 5) {
				SendNote(0x1531);
			}
		}

		/// <summary>
		/// On 0, the guild info is stored and the guild window opens only from the main or event
		/// window. On 1, the event window gets a note, otherwise the main window opens the guild
		/// list.
		/// </summary>
		public void M2C_EnterGuild(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_EnterGuild recvparam = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_EnterGuild();
			recvparam.Unpack(protocol.Data);
			if (recvparam.aResult == 0) {
				GData.PlayerParams.UpdateGuildInfo(recvparam.guildInfo);
				GData.PlayerParams.UpdateGuildMyInfo(recvparam.guildMyInfo);
				if ((GeneralWnd<MainWnd>.m_Self != null) || (GeneralWnd<EventWnd>.m_Self != null)) {
					MainScreen.self.OpenGuildWnd();
				}
			} else if (recvparam.aResult == 1) {
				if (GeneralWnd<EventWnd>.m_Self != null) {
					SendNote(0x1711);
				} else if (GeneralWnd<MainWnd>.m_Self != null) {
					MainScreen.self.OpenGuildListBtn(BackKeys.BackBtnType.MAIN_WND);
				}
			}
		}

		/// <summary>
		/// Result 1 fills an open member window in MEMBER mode and 0 fills it in RECRUIT mode.
		/// Results 2 to 4 show notes, and other values do nothing.
		/// </summary>
		public void M2C_GetMemberList(TELRELIN.Network.ProtocolBase protocol) {
			TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetMemberList recvparam = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetMemberList();
			recvparam.Unpack(protocol.Data);
			if (recvparam.aResult == 1) {
				if (GeneralWnd<GuildMemberWnd>.m_Self != null) {
					GeneralWnd<GuildMemberWnd>.m_Self.Init(recvparam.memberObjs, GuildMemberWnd.WNDTYPE.MEMBER);
				}
			} else if (recvparam.aResult == 0) {
				if (GeneralWnd<GuildMemberWnd>.m_Self != null) {
					GeneralWnd<GuildMemberWnd>.m_Self.Init(recvparam.memberObjs, GuildMemberWnd.WNDTYPE.RECRUIT);
				}
			} else if (recvparam.aResult == 2) {
				SendNote(0x1539);
			} else if (recvparam.aResult == 3) {
				SendNote(0x1544);
			} else if (recvparam.aResult == 4) {
				SendNote(0x1545);
			}
		}
	}
}
