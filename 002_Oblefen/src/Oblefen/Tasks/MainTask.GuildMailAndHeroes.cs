/*
 * Handles server replies for the guild, mail, gift box, ranking and hero upgrade features, as
 * handlers on the main task. Most handlers build a fresh message object, unpack the protocol
 * payload into it and branch on a result code. On success they write the returned data into
 * GData.PlayerParams and refresh whichever window instance is live, read each time through a
 * window's m_Self or a MainScreen.self field. On failure they show a note through SendNote, keyed
 * by a numeric string id. Because window references are checked at reply time, a reply that
 * arrives after its window has closed usually only updates the stored data.
 */
namespace Oblefen.Tasks
{
	using TELRELIN.GameData;
	using TELRELIN.Network;
	using TELRELIN.Network.Protocols.GameClient.GameServer;
	using TELRELIN.Tasks.Base;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public partial class MainTask : Task
	{
		/// <summary>
		/// Result 0 merges the returned guild info and re-inits the guild window if it is open.
		/// Codes 3 and 5 show the same note, and any code not listed falls through to the default
		/// note.
		/// </summary>
		public void M2C_SetBulletinBoard(ProtocolBase protocol)
		{
			M2C_SetBulletinBoard _board = new M2C_SetBulletinBoard();
			_board.Unpack(protocol.Data);
			switch (_board.aResult)
			{
				case 0:
					GData.PlayerParams.UpdateGuildInfo(_board.myGuildInfo);
					if (GeneralWnd<GuildWnd_Ver2>.m_Self != null)
					{
						GeneralWnd<GuildWnd_Ver2>.m_Self.Init();
					}
					break;

				case 2:
					SendNote(0x155B, null);
					break;

				case 1:
					SendNote(0x1B77, null);
					break;

				case 4:
					SendNote(0x155C, null);
					break;

				case 5:
					SendNote(0x1B7F, null);
					break;

				case 3:
					SendNote(0x1B7F, null);
					break;

				default:
					SendNote(0x1559, null);
					break;
			}
		}

		/// <summary>
		/// Success stores the new battle count and item list and flags items for reload before the
		/// mission window, if open, starts the mission battle. Any nonzero result shows a single
		/// note, the same id used as the bulletin board fallback.
		/// </summary>
		public void M2C_AddGuildBattleCount(ProtocolBase protocol)
		{
			M2C_AddGuildBattleCount _count = new M2C_AddGuildBattleCount();
			_count.Unpack(protocol.Data);
			if (_count.aResult == 0)
			{
				GData.PlayerParams.m_GuildMyInfo.iGuildBattleCount = _count.iCount;
				GData.PlayerParams.LoadItemData(_count.newItemDatas);
				GData.PlayerParams.m_ReloadItem = true;
				if (GeneralWnd<GuildMissionWnd>.m_Self != null)
				{
					GeneralWnd<GuildMissionWnd>.m_Self.GoMissionBattle(null);
				}
			}
			else
			{
				SendNote(0x1559, null);
			}
		}

		/// <summary>
		/// On success the message window receives the sent message, and the immediate window is
		/// marked as having sent, with its send background turned gray. Result codes other than 0
		/// to 6 get no feedback.
		/// </summary>
		public void M2C_SendGuildMsg(ProtocolBase protocol)
		{
			M2C_SendGuildMsg _msg = new M2C_SendGuildMsg();
			_msg.Unpack(protocol.Data);
			if (_msg.aResult == 0)
			{
				if (GeneralWnd<GuildMessageWnd>.m_Self != null)
				{
					GeneralWnd<GuildMessageWnd>.m_Self.ResetAfterSendMsg(_msg.guildMsg);
				}
				if (GeneralWnd<ImmediateWnd>.m_Self != null)
				{
					GeneralWnd<ImmediateWnd>.m_Self.m_IsSendGuildMsg = true;
					GeneralWnd<ImmediateWnd>.m_Self.m_SendGuildMsgBg.color = Color.gray;
				}
			}
			else if (_msg.aResult == 4)
			{
				SendNote(0x1559, null);
			}
			else if (_msg.aResult == 6)
			{
				SendNote(0x1560, null);
			}
			else if (_msg.aResult == 1)
			{
				SendNote(0x1561, null);
			}
			else if (_msg.aResult == 5)
			{
				SendNote(0x155B, null);
			}
			else if (_msg.aResult == 2)
			{
				SendNote(0x1562, null);
			}
			else if (_msg.aResult == 3)
			{
				SendNote(0x1563, null);
			}
		}

		/// <summary>
		/// The returned messages and the bMoreMsg flag are passed unchanged to the message window.
		/// Codes other than 0, 1 and 2 are ignored.
		/// </summary>
		public void M2C_GetOldGuildMsg(ProtocolBase protocol)
		{
			M2C_GetOldGuildMsg _msg = new M2C_GetOldGuildMsg();
			_msg.Unpack(protocol.Data);
			if (_msg.aResult == 0)
			{
				if (GeneralWnd<GuildMessageWnd>.m_Self != null)
				{
					GeneralWnd<GuildMessageWnd>.m_Self.AfterGetOldMsg(_msg.guildMsg, _msg.bMoreMsg);
				}
			}
			else if (_msg.aResult == 1)
			{
				SendNote(0x1559, null);
			}
			else if (_msg.aResult == 2)
			{
				SendNote(0x155B, null);
			}
		}

		/// <summary>
		/// The reply goes to the first open window in a fixed order: mail window, then friend tip,
		/// then social menu. Resource data is applied and the UI refreshed only inside these
		/// branches, so if none of the windows is open the reply's resource data is not stored.
		/// </summary>
		public void M2C_SendMail(ProtocolBase protocol)
		{
			M2C_SendMail mail = new M2C_SendMail();
			mail.Unpack(protocol.Data);
			if (MainScreen.self.m_MailWnd != null)
			{
				GData.PlayerParams.SetAccResData(mail.aAccResData);
				this.ReFreshUIData();
				MainScreen.self.m_MailWnd.SendMailResult(mail);
			}
			else if (GeneralWnd<FriendDataTip>.m_Self != null)
			{
				GData.PlayerParams.SetAccResData(mail.aAccResData);
				this.ReFreshUIData();
				GeneralWnd<FriendDataTip>.m_Self.SendMailResult(mail);
			}
			else if (GeneralWnd<SocialMenuWnd>.m_Self != null)
			{
				GData.PlayerParams.SetAccResData(mail.aAccResData);
				this.ReFreshUIData();
				GeneralWnd<SocialMenuWnd>.m_Self.SendMailResult(mail);
			}
		}

		/// <summary>
		/// No result code is checked here. The list and total count go straight to MainScreen,
		/// which creates and opens the gift box window.
		/// </summary>
		public void M2C_LoadGiftBoxList(ProtocolBase protocol)
		{
			M2C_LoadGiftBoxList _box = new M2C_LoadGiftBoxList();
			_box.Unpack(protocol.Data);
			MainScreen.self.CreateAndOpenGiftBoxWnd(_box.cGiftBoxDatas, _box.iTotalCount);
		}

		/// <summary>
		/// On success, resources, items, heroes and points are all stored before ReFreshUIData, so
		/// the refresh sees the new values. The gift box window is then told of the success and
		/// given the new list. This path relies on the gift box window being open. Codes above 3
		/// are ignored.
		/// </summary>
		public void M2C_GetGiftBox(ProtocolBase protocol)
		{
			M2C_GetGiftBox _box = new M2C_GetGiftBox();
			_box.Unpack(protocol.Data);
			switch (_box.bResult)
			{
				case 0:
					GData.PlayerParams.SetAccResData(_box.aAccResData);
					GData.PlayerParams.LoadItemData(_box.aUpdateItem);
					GData.PlayerParams.m_ReloadItem = true;
					GData.PlayerParams.UpdateHeroData(_box.aUpdateHeroDatas);
					GData.PlayerParams.SetPointsData(_box.aPointsData);
					this.ReFreshUIData();
					GeneralWnd<GiftBoxWnd>.m_Self.GetGiftSuccess();
					GeneralWnd<GiftBoxWnd>.m_Self.SetData(_box.cGiftBoxDatas, 0);
					break;

				case 1:
					SendNote(0x1460, null);
					break;

				case 2:
					SendNote(0x2391, null);
					break;

				case 3:
					SendNote(0x2390, null);
					break;
			}
		}

		public void M2C_LoadMailList(ProtocolBase protocol)
		{
			M2C_LoadMailList mailList = new M2C_LoadMailList();
			mailList.Unpack(protocol.Data);
			if (MainScreen.self.m_MailWnd != null)
			{
				MainScreen.self.m_MailWnd.UpdateMailList(mailList);
			}
		}

		/// <summary>
		/// Success applies the same update sequence as the gift box handler. The read-mail view is
		/// refreshed only when both the mail window and its read panel exist.
		/// </summary>
		public void M2C_GetMailGift(ProtocolBase protocol)
		{
			M2C_GetMailGift gift = new M2C_GetMailGift();
			gift.Unpack(protocol.Data);
			switch (gift.eResult)
			{
				case 0:
					GData.PlayerParams.SetAccResData(gift.aAccResData);
					GData.PlayerParams.LoadItemData(gift.aUpdateItem);
					GData.PlayerParams.m_ReloadItem = true;
					GData.PlayerParams.UpdateHeroData(gift.aUpdateHeroDatas);
					GData.PlayerParams.SetPointsData(gift.aPointsData);
					this.ReFreshUIData();
					if ((MainScreen.self.m_MailWnd != null) && (MainScreen.self.m_MailWnd.m_MailRead != null))
					{
						MainScreen.self.m_MailWnd.m_MailRead.UpdateMail(gift.aDBMail);
					}
					break;

				case 1:
					SendNote(0x1460, null);
					break;

				case 3:
					SendNote(0x1335, null);
					break;

				case 7:
					SendNote(0x1602, null);
					break;

				case 5:
					SendNote(0x1603, null);
					break;

				case 4:
					// Instead of a note, result 4 opens a yes/no alert on the main panel at z
					// -1300. Its confirm callback opens the melting pot window, and the second
					// button takes its text from a string id.
					AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1300f), _STRINGDATA_.GetString(0x1336), null, new AlertYesNo.OnCallBack(this.OpenMeltingPotWnd), string.Empty, _STRINGDATA_.GetString(0x4F4), false, false, false, false);
					break;

				case 6:
					SendNote(0x12C7, null);
					break;
			}
		}

		public void M2C_LoadMailData(ProtocolBase protocol)
		{
			M2C_LoadMailData mailData = new M2C_LoadMailData();
			mailData.Unpack(protocol.Data);
			if (MainScreen.self.m_MailWnd != null)
			{
				MainScreen.self.m_MailWnd.OpenMail(mailData);
			}
		}

		/// <summary>
		/// Self data is loaded whatever the reply contains, and the main hero change window is
		/// updated only if it is open.
		/// </summary>
		public void M2C_ChangeMessage(ProtocolBase protocol)
		{
			M2C_ChangeMessage change = new M2C_ChangeMessage();
			change.Unpack(protocol.Data);
			GData.PlayerParams.LoadSelfData(change.SelfData);
			if (MainScreen.self.m_ChangeMainHeroWnd != null)
			{
				MainScreen.self.m_ChangeMainHeroWnd.UpdateMessage();
			}
		}

		/// <summary>
		/// Resources and guild member info are stored before the money tree window plays its
		/// animation with the whole reply. Codes above 5 are ignored.
		/// </summary>
		public void M2C_PlayMoneyTree(ProtocolBase protocol)
		{
			M2C_PlayMoneyTree result = new M2C_PlayMoneyTree();
			result.Unpack(protocol.Data);
			if (result.aResult == 0)
			{
				GData.PlayerParams.SetAccResData(result.accResData);
				GData.PlayerParams.UpdateGuildMyInfo(result.memberObj);
				if (GeneralWnd<GuildMoneyTreeWnd>.m_Self != null)
				{
					GeneralWnd<GuildMoneyTreeWnd>.m_Self.PlayAnimWishoutGyro(result);
				}
			}
			else if (result.aResult == 1)
			{
				SendNote(0x1559, null);
			}
			else if (result.aResult == 2)
			{
				SendNote(0x155B, null);
			}
			else if (result.aResult == 3)
			{
				SendNote(0x155C, null);
			}
			else if (result.aResult == 4)
			{
				SendNote(0x1575, null);
			}
			else if (result.aResult == 5)
			{
				SendNote(0x1576, null);
			}
		}

		/// <summary>
		/// When enabled, tech data is loaded before the money tree opens and the player info
		/// refreshes. When not enabled, the same note is shown as for money tree result 4.
		/// </summary>
		public void M2C_EnablePlayMoneyTree(ProtocolBase protocol)
		{
			M2C_EnablePlayMoneyTree result = new M2C_EnablePlayMoneyTree();
			result.Unpack(protocol.Data);
			if (result.bEnable)
			{
				GData.PlayerParams.LoadTechData(result.allTechData);
				MainScreen.self.OpenGuildMoneyTree();
				MainScreen.self.RefreshPlayerInfo();
			}
			else
			{
				SendNote(0x1575, null);
			}
		}

		/// <summary>
		/// Success loads personal techs, guild techs and guild info. Items are loaded, and the
		/// reload flag set, only when the item array is non-null and non-empty. The success note is
		/// shown after the workshop window updates.
		/// </summary>
		public void M2C_GuildTechResearch(ProtocolBase protocol)
		{
			M2C_GuildTechResearch result = new M2C_GuildTechResearch();
			result.Unpack(protocol.Data);
			if (result.result == 0)
			{
				GData.PlayerParams.LoadTechData(result.allTechDBData);
				GData.PlayerParams.LoadGTechData(result.allGTechDBData);
				GData.PlayerParams.UpdateGuildInfo(result.myGuildInfo);
				if ((result.allItems != null) && (result.allItems.Length > 0))
				{
					GData.PlayerParams.LoadItemData(result.allItems);
					GData.PlayerParams.m_ReloadItem = true;
				}
				if (GeneralWnd<GuildWorkShopWnd>.m_Self != null)
				{
					GeneralWnd<GuildWorkShopWnd>.m_Self.UpdateData();
				}
				SendNote(0x1B61, null);
			}
			else if (result.result == 7)
			{
				SendNote(0x1B63, null);
			}
			else if (result.result == 8)
			{
				SendNote(0x1B64, null);
			}
			else if (result.result == 1)
			{
				SendNote(0x1559, null);
			}
			else if (result.result == 2)
			{
				SendNote(0x155B, null);
			}
			else if (result.result == 6)
			{
				SendNote(0x14C1, null);
			}
			else if (result.result == 5)
			{
				SendNote(0x1B67, null);
			}
			else if (result.result == 9)
			{
				SendNote(0x1517, null);
			}
			else if (result.result == 4)
			{
				SendNote(0x1B65, null);
			}
			else if (result.result == 3)
			{
				SendNote(0x1B66, null);
			}
		}

		/// <summary>
		/// Unlike most handlers here, only result 1 acts; every other code is ignored. Guild techs
		/// held in player params are rebuilt from the server list before the workshop opens.
		/// </summary>
		public void M2C_GetGuildTechDBData(ProtocolBase protocol)
		{
			M2C_GetGuildTechDBData result = new M2C_GetGuildTechDBData();
			result.Unpack(protocol.Data);
			if (result.result == 1)
			{
				// The tech type keys are copied into an array, and the loop runs over that copy.
				foreach (uint typesId in _WORKSHOPDATA_.MaxTechLv.Keys.ToArray<uint>())
				{
					_WORKSHOPDATA_ shopData = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(typesId);
					// Personal techs are kept; every guild tech is cleared and rebuilt
					// from the server's guild tech list.
					if ((shopData != null) && (shopData.ShopType != _WORKSHOPDATA_.SHOP_TYPE.PERSONAL))
					{
						// The highest-level tech id of this type is removed repeatedly until
						// GetMaxLevelTechID returns 0, which the loop treats as none left. As a
						// result, every tech of a non-personal type is cleared.
						uint techId = 0;
						while ((techId = GData.PlayerParams.GetMaxLevelTechID(typesId)) != 0)
						{
							GData.PlayerParams.RemoveTech(techId);
						}
					}
				}
				// A guild tech counts as owned only when its invested item count reaches the
				// tech's needed point count. For example, with a need of 100, an investment of 100
				// adds the tech and 99 does not. Ids with no workshop data are skipped.
				for (int i = 0; i < result.GTechDBData.Length; i++)
				{
					_WORKSHOPDATA_ data = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(result.GTechDBData[i].uTechID);
					if ((data != null) && (result.GTechDBData[i].nInvestItemCount >= data.uNeedTechPoint))
					{
						// The record carries only the player's login id and the tech id.
						// ReplaceTech stores it under that id.
						DB_TECH_DATA tech = new DB_TECH_DATA();
						tech.lAccID = GData.PlayerParams.m_SelfData.login_id;
						tech.uTechID = result.GTechDBData[i].uTechID;
						GData.PlayerParams.ReplaceTech(tech);
					}
				}
				// The raw guild tech list is stored after the owned techs are rebuilt, and then
				// the workshop is opened.
				GData.PlayerParams.LoadGTechData(result.GTechDBData);
				MainScreen.self.OpenGuildWorkShop();
			}
		}

		/// <summary>
		/// Everything here is skipped if the mail window is closed. Otherwise the list reloads, the
		/// select-all mark is hidden and the delete button icon is reset. The note is added only
		/// when some mail could not be deleted.
		/// </summary>
		public void M2C_DeleteMail(ProtocolBase protocol)
		{
			M2C_DeleteMail delete = new M2C_DeleteMail();
			delete.Unpack(protocol.Data);
			if (MainScreen.self.m_MailWnd != null)
			{
				MainScreen.self.m_MailWnd.LoadMailList(true);
				MainScreen.self.m_MailWnd.m_AllCheckBtnSprite.SetActive(false);
				MainScreen.self.m_MailWnd.m_DeleteBtnPic.LoadAndSetIconExbyAtlas("BtnBlack", "ui_common01", true);
				if (delete.canNotDelete)
				{
					SendNote(0x1601, null);
				}
			}
		}

		public void M2C_GetCountByBtnMenuWnd(ProtocolBase protocol)
		{
			M2C_GetCountByBtnMenuWnd counts = new M2C_GetCountByBtnMenuWnd();
			counts.Unpack(protocol.Data);
			MainScreen.self.UpdateCount(counts);
		}

		/// <summary>
		/// Item data is loaded without setting m_ReloadItem, unlike the other item-loading handlers
		/// here.
		/// </summary>
		public void M2C_ReloadItemData(ProtocolBase protocol)
		{
			M2C_ReloadItemData datas = new M2C_ReloadItemData();
			datas.Unpack(protocol.Data);
			GData.PlayerParams.LoadItemData(datas.ItemData);
		}

		/// <summary>
		/// Result 2 shows a note. Result 0 stores the report and then lets the boss window read it.
		/// Other codes are ignored.
		/// </summary>
		public void M2C_GetBossReportFunc(ProtocolBase protocol)
		{
			M2C_GetBossReport result = new M2C_GetBossReport();
			result.Unpack(protocol.Data);
			if (result.cResult == 2)
			{
				SendNote(0x2470, null);
			}
			else if (result.cResult == 0)
			{
				GData.PlayerParams.m_BossReportData = result.BossReport;
				if (GeneralWnd<BossFightWnd>.m_Self != null)
				{
					GeneralWnd<BossFightWnd>.m_Self.SetBossReportData();
				}
			}
		}

		/// <summary>
		/// Types 3, 4, 7, 8 and 9 each go to one specific window, and type 7 also carries the guild
		/// ranking list and guild rank. Only other types reach the ranking board, which gets the
		/// type as well. If, for example, type 3 arrives while the activity map is closed, nothing
		/// is shown.
		/// </summary>
		public void M2C_GetRanking(ProtocolBase protocol)
		{
			M2C_GetRanking result = new M2C_GetRanking();
			result.Unpack(protocol.Data);
			if (result.eType == 3)
			{
				if (GeneralWnd<ActivityMapWnd>.m_Self != null)
				{
					GeneralWnd<ActivityMapWnd>.m_Self.SetRankingDatas(result.cRankingDatas.ToList<RANKING_DATA>(), result.sChampionTalk, result.iMyRank);
				}
			}
			else if (result.eType == 4)
			{
				if (GeneralWnd<PointCollectionWnd>.m_Self != null)
				{
					GeneralWnd<PointCollectionWnd>.m_Self.SetRankingDatas(result.cRankingDatas.ToList<RANKING_DATA>(), result.sChampionTalk, result.iMyRank);
				}
			}
			else if (result.eType == 7)
			{
				if (GeneralWnd<BossFightWnd>.m_Self != null)
				{
					GeneralWnd<BossFightWnd>.m_Self.SetRankingDatas(result.cRankingDatas.ToList<RANKING_DATA>(), result.sChampionTalk, result.iMyRank, result.cRankingGuildData.ToList<RANKING_DATA>(), result.iMyGuildRank);
				}
			}
			else if (result.eType == 8)
			{
				if (GeneralWnd<HitWallWnd>.m_Self != null)
				{
					GeneralWnd<HitWallWnd>.m_Self.SetRankingDatas(result.cRankingDatas.ToList<RANKING_DATA>(), result.sChampionTalk, result.iMyRank);
				}
			}
			else if (result.eType == 9)
			{
				if (GeneralWnd<ImmediateWnd>.m_Self != null)
				{
					GeneralWnd<ImmediateWnd>.m_Self.SetRankingDatas(result.cRankingDatas.ToList<RANKING_DATA>(), result.sChampionTalk, result.iMyRank);
				}
			}
			else if (GeneralWnd<RankingBoardWnd>.m_Self != null)
			{
				GeneralWnd<RankingBoardWnd>.m_Self.SetRankingDatas(result.eType, result.cRankingDatas.ToList<RANKING_DATA>(), result.sChampionTalk);
			}
		}

		/// <summary>
		/// The reply is unpacked, but none of its fields are used.
		/// </summary>
		public void M2C_RandomName(ProtocolBase protocol)
		{
			M2C_RandomName result = new M2C_RandomName();
			result.Unpack(protocol.Data);
		}

		/// <summary>
		/// Result types 1 and 2 are both handled as success. The animation plays only if the window
		/// exists and is active in the hierarchy, so a hidden window gets the data but no
		/// animation.
		/// </summary>
		public void M2C_UpdataLevelUp(ProtocolBase protocol)
		{
			M2C_UpdataLevelUp result = new M2C_UpdataLevelUp();
			result.Unpack(protocol.Data);
			if ((result.cResultType == 1) || (result.cResultType == 2))
			{
				GData.PlayerParams.SetAccResData(result.accResData);
				GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { result.HeroData });
				if ((GeneralWnd<HeroLevelUpWnd>.m_Self != null) && GeneralWnd<HeroLevelUpWnd>.m_Self.gameObject.activeInHierarchy)
				{
					GeneralWnd<HeroLevelUpWnd>.m_Self.ShowSuccessAnim(result);
				}
			}
			else if (result.cResultType == 6)
			{
				SendNote(0x46C, null);
			}
			else if (result.cResultType == 4)
			{
				SendNote(0x46B, null);
			}
			else if (result.cResultType == 5)
			{
				SendNote(0x46A, null);
			}
			else if (result.cResultType == 3)
			{
				SendNote(0x469, null);
			}
		}

		/// <summary>
		/// On success, result types 1 and 2 store resources and points and remove each consumed
		/// hero by its id. The melting pot window then gets the experience gained, but only when it
		/// is active. Result 4 sends the player to the charge point instead of showing a note.
		/// </summary>
		public void M2C_EatHero(ProtocolBase protocol)
		{
			M2C_EatHero eatHero = new M2C_EatHero();
			eatHero.Unpack(protocol.Data);
			if ((eatHero.cResultType == 1) || (eatHero.cResultType == 2))
			{
				GData.PlayerParams.SetAccResData(eatHero.accResData);
				GData.PlayerParams.SetPointsData(eatHero.pointsData);
				foreach (long i in eatHero.removeHeroUID)
				{
					GData.PlayerParams.m_HeroDatas.Remove(i);
				}
				if ((MainScreen.self.m_MeltingPotWnd != null) && MainScreen.self.m_MeltingPotWnd.gameObject.activeInHierarchy)
				{
					MainScreen.self.m_MeltingPotWnd.AfterM2C_EatHero(eatHero.nExp);
				}
				this.ReFreshUIData();
				// The first condition holds when the tutorial window's second group is 0x27 and
				// the first-eat flag is still unset. In that case the first-quest tutorial step is
				// not shown. Reading m_Group[1] requires the group to have at least two entries.
				if (((NewHandWnd.m_Self != null) && (NewHandWnd.m_Self.m_Group != null)) && (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_EAT_HERO) && (NewHandWnd.m_Self.m_Group[1].uGroup == 0x27)))
				{
				}
				else if (!GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.FIRST_QUEST))
				{
					NewHandWnd.ShowNewHand(0x19, null);
				}
				GData.PlayerParams.CheckHeroFullTip();
				// The hero-full tip check and the quest update flag run on every success path,
				// whether or not a tutorial was shown.
				MainScreen.self.m_bUpdateQuestData = true;
			}
			else if (eatHero.cResultType == 7)
			{
				SendNote(0x491, null);
			}
			else if (eatHero.cResultType == 3)
			{
				SendNote(0x4BE, null);
			}
			else if (eatHero.cResultType == 4)
			{
				this.GoToChargePoint();
			}
			else if (eatHero.cResultType == 6)
			{
				SendNote(0x46E, null);
			}
			else if (eatHero.cResultType == 5)
			{
				SendNote(0x46F, null);
			}
		}

		/// <summary>
		/// Here cType 0 means success. Items are loaded in full and flagged for reload, and the
		/// rank-up window gets the upgraded hero only if it is active.
		/// </summary>
		public void M2C_RankUp(ProtocolBase ptl)
		{
			M2C_RankUp result = new M2C_RankUp();
			result.Unpack(ptl.Data);
			if (result.cType == 0)
			{
				GData.PlayerParams.SetAccResData(result.accResData);
				GData.PlayerParams.LoadItemData(result.itemData);
				GData.PlayerParams.m_ReloadItem = true;
				GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { result.HeroDBdata });
				this.ReFreshUIData();
				if ((GeneralWnd<HeroRankUpWnd>.m_Self != null) && GeneralWnd<HeroRankUpWnd>.m_Self.gameObject.activeInHierarchy)
				{
					GeneralWnd<HeroRankUpWnd>.m_Self.AfterM2C_RankUp(result.HeroDBdata);
				}
			}
			else if (result.cType == 4)
			{
				SendNote(0x472, null);
			}
			else if (result.cType == 2)
			{
				SendNote(0x473, null);
			}
			else if (result.cType == 1)
			{
				SendNote(0x4BE, null);
			}
			else if (result.cType == 3)
			{
				SendNote(0x469, null);
			}
		}

		/// <summary>
		/// This mirrors the rank-up handler, with the same notes and window callback. The
		/// difference is that it uses UpdateItem on the returned item data instead of LoadItemData,
		/// and it does not set m_ReloadItem.
		/// </summary>
		public void M2C_BlessRankUp(ProtocolBase ptl)
		{
			M2C_BlessRankUp result = new M2C_BlessRankUp();
			result.Unpack(ptl.Data);
			if (result.cType == 0)
			{
				GData.PlayerParams.SetAccResData(result.accResData);
				GData.PlayerParams.UpdateItem(result.itemData);
				GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[] { result.HeroDBdata });
				this.ReFreshUIData();
				if ((GeneralWnd<HeroRankUpWnd>.m_Self != null) && GeneralWnd<HeroRankUpWnd>.m_Self.gameObject.activeInHierarchy)
				{
					GeneralWnd<HeroRankUpWnd>.m_Self.AfterM2C_RankUp(result.HeroDBdata);
				}
			}
			else if (result.cType == 4)
			{
				SendNote(0x472, null);
			}
			else if (result.cType == 2)
			{
				SendNote(0x473, null);
			}
			else if (result.cType == 1)
			{
				SendNote(0x4BE, null);
			}
			else if (result.cType == 3)
			{
				SendNote(0x469, null);
			}
		}
	}
}
