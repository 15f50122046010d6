/*
 * Handles replies from the game server for heroes, raids, equipment buffs, daily gifts, guild and
 * message board, the peach tree, workshop techs and machine trials. Each handler reads a result
 * code from its packet. On success it writes the packet's data into the shared GData.PlayerParams
 * and then refreshes the UI: ReFreshUIData, plus any window that GeneralWnd<T>.m_Self or
 * MainScreen.self shows is open. On failure it shows a localized note through SendNote or sends
 * the player to GoToChargePoint. Player data is stored before windows are refreshed, so the
 * windows read the new values.
 */
using System.Collections.Generic;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using UnityEngine;
namespace Oblefen.Tasks
{
	public partial class MainTask : Task
	{
		/// <summary>
		/// Tells an active melting-pot window about the result before the account resources are
		/// replaced. It then stores the resources, refreshes the UI, rechecks the hero-full tip and
		/// rebuilds the pot's money block.
		/// </summary>
		public void M2C_FireHeroFunc(M2C_FireHero recvparam)
		{

			if (MainScreen.self.m_MeltingPotWnd != null && MainScreen.self.m_MeltingPotWnd.gameObject.activeInHierarchy == true)
			{
				MainScreen.self.m_MeltingPotWnd.AfterM2C_EatHero(1);
			}

			GData.PlayerParams.SetAccResData(recvparam.aAccResData);
			
			ReFreshUIData();
			GData.PlayerParams.CheckHeroFullTip();
			// Unlike the first check, this one does not require the window to be active, so an
			// open but hidden window is also re-initialised.
			if (MainScreen.self.m_MeltingPotWnd != null)
			{
				MainScreen.self.m_MeltingPotWnd.InitForMoneyBlock();
			}
		}
		
		public void M2C_GetFriendDatasFunc(M2C_GetFriendDatas recvparam)
		{
			GData.PlayerParams.LoadFriendData(recvparam.friendDatas);
		}
		public void M2C_LoadAnnouncesFunc(M2C_LoadAnnounces recvparam)
		{
			GData.PlayerParams.LoadAnnounce(recvparam.aAnnounces);

			// Announcements are stored in every case, but the announce window is only rebuilt when
			// CheckCountry_JP is false.
			if (MainScreen.self.m_AnnounceWnd != null && GData.CheckCountry_JP() == false)
			{
				MainScreen.self.m_AnnounceWnd.Init();
			}
		}
		public void M2C_DrawCardTimesData(M2C_DrawCardTimesData recvparam)
		{
			GData.PlayerParams.LoadDrawCardGiftTimes(recvparam.DrawCardTimes);
		}
		
		public void M2C_RaidsFunc(M2C_Raids recvparam)
		{
			// Only the OK result changes any state. Every other result falls to the single note
			// below.
			if (recvparam.GetAndSetResult == M2C_Raids.RESULT.OK)
			{
				GData.PlayerParams.SetAccResData(recvparam.accResData);
				// Reward items are applied one by one through UpdateItem, while the new heroes go
				// in as one batch.
				foreach(DB_ITEM_DATA data in recvparam.addRewardItems)
				{
					GData.PlayerParams.UpdateItem(data);
				}
				
				GData.PlayerParams.UpdateHeroData(recvparam.addHeros);
				
				ReFreshUIData();
				
				// Create makes m_Self usable. The window is then put under the main panel, placed
				// at z -1500 and activated before SetData and PlayAnim run on it.
				GeneralWnd<RaidsResultWnd>.Create("RaidsResultWnd", "ResGUI/BattleWnd/", false);
				// 增加父級
				GeneralWnd<RaidsResultWnd>.m_Self.transform.parent = GData.m_MainPanel.transform;
				// 更改坐標
				GeneralWnd<RaidsResultWnd>.m_Self.transform.localPosition = new Vector3(0, 0, -1500);
				GeneralWnd<RaidsResultWnd>.m_Self.gameObject.SetActive(true);
				GeneralWnd<RaidsResultWnd>.m_Self.SetData(recvparam);
				GeneralWnd<RaidsResultWnd>.m_Self.PlayAnim(true);

				// While the quest window is open, a C2M_UpdateQuest with update_type 0 is posted,
				// so the server sends quest state again after the raid.
				if (GeneralWnd<QuestWnd>.m_Self != null)
				{
                    C2M_UpdateQuest Packet = new C2M_UpdateQuest();
					Packet.update_type = 0;
					TELRELIN.NetworkTasks.NetworkTask.PostPacket(Packet);
				}
			}
			else
			{
				// 伺服器查詢個人資料失敗。
				SendNote(5323);
			}
		}
		/// <summary>
		/// The bonus data is stored for every country; only the UI updates depend on the country
		/// branch below.
		/// </summary>
		public void M2C_GetCHVIPBounsDataFunc(M2C_GetCHVIPBounsData recvparam)
		{
			GData.PlayerParams.m_CHVIPBounsData = recvparam.CHVIPBounsData;
			if (GData.CheckCountry_CH() || GData.CheckCountry_TI() || GData.CheckCountry_JP())
			{
				if (GeneralWnd<GuildMoneyTreeWnd>.m_Self != null)
				{
					// The remaining money-tree count fills the single format slot of string 5496.
					GeneralWnd<GuildMoneyTreeWnd>.m_Self.m_RemainTimes.text = string.Format(_STRINGDATA_.GetString(5496), GData.PlayerParams.m_CHVIPBounsData.nMoneyTreeTimes);
				}
				if (GeneralWnd<DrawCardWnd_New>.m_Self != null)
				{
					GeneralWnd<DrawCardWnd_New>.m_Self.UpdatenPointDrawTimes();
				}
			}
			else if (GData.CheckCountry_TW() && GData.PlayerParams.CheckSystemSwitchFlag(A2M_SNSwitch.SYSTEM_SWITCH_FLAG.PLATINUM_VIP_SYSTEM) && GeneralWnd<GuildMoneyTreeWnd>.m_Self != null)
			{
				GeneralWnd<GuildMoneyTreeWnd>.m_Self.m_RemainTimes.text = string.Format(_STRINGDATA_.GetString(5496), GData.PlayerParams.m_CHVIPBounsData.nMoneyTreeTimes);
			}
		}
		public void M2C_GetDrawItemListFunc(M2C_GetDrawItemList recvparam)
		{
			// 建立選單物件
			if (GeneralWnd<DrawCardWnd_New>.m_Self != null)
			{
				// The menu window has to be created first, because the next call reaches it
				// through m_DrawItemMenuWnd.
				GeneralWnd<DrawCardWnd_New>.m_Self.CreateDrawItemMenuWnd(recvparam.cDrawItemType);

				// 創造物品物件
				GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawItemMenuWnd.CreateItemObj(recvparam.uDrawItemList, recvparam.cDrawItemType, recvparam.nProbs);
			}
		}
		public void M2C_SaveBirthDayTicksFunc(M2C_SaveBirthDayTicks recvparam)
		{

		}
		public void M2C_GetVariousInfoFunc(M2C_GetVariousInfo recvparam)
		{
			if (GeneralWnd<VariousInfoWnd>.m_Self != null)
			{
				GeneralWnd<VariousInfoWnd>.m_Self.Init(recvparam.variousInfos);
			}
		}
		public void M2C_LoadQuestDataFunc(M2C_LoadQuestData recvparam)
		{
            // Quest data is stored before the activity and quest windows are shown or refreshed,
            // so both read the new list.
            GData.PlayerParams.LoadQuestData(recvparam.QuestDatas);
			if (GeneralWnd<ActivityWnd>.m_Self != null)
			{
				GeneralWnd<ActivityWnd>.m_Self.ObjShow(true);
			}
			if (GeneralWnd<FBQuestWnd>.m_Self != null)
			{
				GeneralWnd<FBQuestWnd>.m_Self.Refresh();
            }
		}
		public void M2C_GetPayingListFunc(M2C_GetPayingList recvparam)
		{
			// pSkus and nPayCoins are read with the same index, so they are parallel arrays:
			// nPayCoins needs at least as many entries as pSkus. Each SKU sends its own AppsFlyer
			// af_purchase event; for example, two SKUs send two events.
			for(int idx = 0; idx < recvparam.pSkus.Length; idx++)
			{
				Dictionary<string, string> eventValues = new Dictionary<string, string>();
				
				eventValues.Add("af_content_id", recvparam.pSkus[idx]);
				// Currency and quantity are fixed values; only the content id and revenue change
				// per entry.
				eventValues.Add("af_currency", "JPY");
				eventValues.Add("af_revenue", recvparam.nPayCoins[idx].ToString());
				eventValues.Add("af_quantity", "1");
				eventValues.Add("playerID", GData.PlayerParams.m_SelfData.login_id.ToString());
				// PlayerPrefs.GetInt returns 0 when the key has not been saved.
				eventValues.Add("world", PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX).ToString());
				
				AppsFlyer.trackRichEvent ("af_purchase", eventValues);
			}
		}
		public void M2C_GetDrawcardScheduleFunc(M2C_GetDrawcardSchedule recvparam)
		{
			// The packet is handed to a coroutine on the main game object, so the pictures load
			// over several frames and this method returns at once.
			GData.gameMainObject.StartCoroutine(DrawCardWnd_New.GetPic(recvparam));
		}
		public void M2C_GetOneSPAreaFunc(M2C_GetOneSPArea recvparam)
		{
			if (GeneralWnd<QuestWnd>.m_Self != null)
			{
				GeneralWnd<QuestWnd>.m_Self.GetOneSPArea(recvparam);
			}
		}

		/// <summary>
		/// 轉回收
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_DrawEquipBuffFunc(M2C_DrawEquipBuff recvparam)
		{
			// Result 0 is success. Results 1 and 4 show the same note, 6 opens the charge screen,
			// and unlisted codes do nothing.
			switch(recvparam.result)
			{
				case 0:
					GData.PlayerParams.LoadItemData(recvparam.UpdateItem);
					// In this file, every LoadItemData call is followed by setting m_ReloadItem to
					// true.
					GData.PlayerParams.m_ReloadItem = true;

					// The point and resource blocks are optional: when one is null, the values
					// already stored are kept.
					if (recvparam.pointData != null)
				    {
				        GData.PlayerParams.SetPointsData(recvparam.pointData);
				    }

					if (recvparam.accResData != null)
					{
						GData.PlayerParams.SetAccResData(recvparam.accResData);
						GeneralWnd<DrawEquipBuffWnd>.m_Self.UpdateMyRecyclingPoints();
					}
					

					ReFreshUIData();

					// UpdateHeroData takes an array, so the single updated hero is wrapped in a
					// one-element array.
					GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[]{recvparam.heroDBData});

					// The confirm value from the server is copied onto the window before its
					// animation plays.
					GeneralWnd<DrawEquipBuffWnd>.m_Self.m_Conform = recvparam.confirm;
					GeneralWnd<DrawEquipBuffWnd>.m_Self.playAnim();
					break;
				case 1:
					// 此英雄不存在
					SendNote(7622);
					break;
				case 2:
					// 你沒有這些素材
					SendNote(1249);
					break;
				case 3:
					// 你沒有足夠的水晶
					SendNote(1267);
					break;
				case 4:
					// 英雄不存在
					SendNote(7622);
					break;
				case 6:
					GoToChargePoint();
					break;
                case 5:
                    //行動力不足
                    SendNote(9950);
                    break;
				default:
					break;
			}
		}
		/// <summary>
		/// 轉自動
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_ChangeEquipBuffFunc(M2C_ChangeEquipBuff recvparam)
		{
			switch(recvparam.result)
			{
				case 0:
					// The hero is updated before EnterUpdateData, so the window reads the changed
					// hero.
					GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[]{recvparam.heroDBData});
					if (GeneralWnd<DrawEquipBuffWnd>.m_Self != null)
					{
						GeneralWnd<DrawEquipBuffWnd>.m_Self.EnterUpdateData();
					}
					break;
				case 1:
					// 以經鎖定無法轉換
					SendNote(10206);
					break;
				default:
					break;
			}
		}
		
		
		public void M2C_ItemMeltingPotFunc(M2C_ItemMeltingPot recvparam)
		{
			switch(recvparam.result)
			{
				case 0:
					GData.PlayerParams.SetAccResData(recvparam.accResData);
					
					GData.PlayerParams.LoadItemData(recvparam.itemDBDatas);
					GData.PlayerParams.m_ReloadItem = true;
					ReFreshUIData();
					if (GeneralWnd<ItemMeltingPotWnd>.m_Self != null)
					{
						GeneralWnd<ItemMeltingPotWnd>.m_Self.UpdateData();
						GeneralWnd<ItemMeltingPotWnd>.m_Self.AfterM2C_ItemMeltingPot();
						// The pending recycle list is cleared only after the window has processed
						// the result.
						GeneralWnd<ItemMeltingPotWnd>.m_Self.m_ToRecycleList.Clear();
					}
					break;
				case 1:
					// 沒有足夠的錢來回收裝備
					SendNote(1214);
					break;
				// Results 2 to 5 fall through to one shared note.
				case 2:
				case 3:
				case 4:
				case 5:
					// 以經鎖定無法轉換
					SendNote(10206);
					break;
				default:
					break;
			}
		}
		
		public void M2C_GetPreviousDailyGiftFunc(M2C_GetPreviousDailyGift recvparam)
		{
			switch(recvparam.cResult)
			{
				case 0:
					// The server's own comment text is shown in an alert at z -1450 before the
					// player and item data are reloaded.
					AlertWnd.Create(MainScreen.self.transform, new Vector3(0, 0, -1450), recvparam.pComment);
					GData.PlayerParams.LoadSelfData(recvparam.selfData);
					GData.PlayerParams.LoadItemData(recvparam.allItem);
					GData.PlayerParams.m_ReloadItem = true;
					
					MainScreen.self.m_DailyGiftWnd.UpdateDailyGift();
					
					MainScreen.self.m_DailyGiftWnd.AfterSign();
					break;
				case 3:
					// Result 3 asks the server for a fresh daily-gift board; the reply comes back
					// through M2C_RefreshDailyGiftFunc.
					TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_RefreshDailyGift());
					SendNote(10205);
					break;
				case 4:
					SendNote(10206);
					break;
				case 1:
					SendNote(10207);
					break;
				case 2:
					SendNote(10208);
					break;
				default:
					break;
			
			}
			
		}
		
		/// <summary>
		/// 重新建立簽到版面
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_RefreshDailyGiftFunc(M2C_RefreshDailyGift recvparam)
		{
			
			GData.PlayerParams.LoadSelfData(recvparam.selfData);
			// When the daily-gift window is not open, a back-key entry of type DAILY_GIFT_WND is
			// added before the window is opened. Otherwise the open window is updated in place.
			if (MainScreen.self.m_DailyGiftWnd == null)
			{
				MainScreen.self.m_BackKeys.AddWnd(BackKeys.BackBtnType.NULL, BackKeys.BackBtnType.DAILY_GIFT_WND);
				MainScreen.self.OpenDailyGiftWnd();
			}
			else
			{
			
				MainScreen.self.m_DailyGiftWnd.AfterRefreshDailyGift();
			}
		}
		
		public void M2C_GetSalePointDataFunc(M2C_GetSalePointData recvparam)
		{
			GData.PlayerParams.LoadSalePointData(recvparam.aSalePointDatas);
			if (GeneralWnd<BuyPointWnd>.m_Self != null)
			{
				// The buy buttons are built from the newly loaded sale data first, and then their
				// purchase state is set.
				GeneralWnd<BuyPointWnd>.m_Self.CreateBuyBtn();
				
				GeneralWnd<BuyPointWnd>.m_Self.UpdatePurchaseState();
			}
		}
		
		public void M2C_GetGuildDataFunc(M2C_GetGuildData recvparam)
		{
			// Any result other than 0 is ignored without a note.
			if (recvparam.aResult == 0)
			{
				GData.PlayerParams.UpdateGuildInfo(recvparam.guildInfo);
				GData.PlayerParams.UpdateGuildMyInfo(recvparam.guildMyInfo);
			}
		}
		
		public void M2C_UpdateMsgDatasFunc(M2C_UpdateMsgDatas recvparam)
		{
			// An open board is reset first; OpenMsgBoardWnd then runs whether or not a board was
			// open.
			if (GeneralWnd<MsgBoardWnd>.m_Self != null)
			{
				GeneralWnd<MsgBoardWnd>.m_Self.ResetAfterSendMsg();
			}
			
			MainScreen.self.OpenMsgBoardWnd(recvparam);
		}
		
		public void M2C_MsgLikeErrorFunc(M2C_MsgLikeError recvparam)
		{
			
			// Types other than 0 and 1 show nothing.
			if (recvparam.type == 0)
			{
				// 該留言者達到按讚次數上限
				SendNote(10502);
			}
			else if (recvparam.type == 1)
			{
				// 該留言者無剩餘讚數
				SendNote(10503);
			}
		}
		
		/// <summary>
		/// 轉回轉盤
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_ExtractEquipBuffFunc(M2C_ExtractEquipBuff recvparam)
		{
			// The numeric results differ between packets. Here 4 shows note 9950, which the draw
			// and inject handlers show for 5.
			switch(recvparam.result)
			{
				case 0:
				
					if (recvparam.accResData != null)
					{
						GData.PlayerParams.SetAccResData(recvparam.accResData);
					}
					
					GData.PlayerParams.LoadItemData(recvparam.UpdateItem);
					GData.PlayerParams.m_ReloadItem = true;
					GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[]{recvparam.heroDBData});
					
					// 抽取成功
					SendNote(9949);
					
					// 刷新英雄詳細版
					if (GeneralWnd<EquipWnd_Ver2>.m_Self != null)
					{
						// The hero detail window is rebuilt from the hero data that came with the
						// reply.
						GeneralWnd<EquipWnd_Ver2>.m_Self.Init(recvparam.heroDBData);
					}
					
					break;
				
				case 1:
					// 此英雄不存在
					SendNote(7622);
					break;
				case 3:
					// 你沒有足夠的水晶
					SendNote(1267);
					break;
				case 2:
					// 你沒有這些素材
					SendNote(1249);
					break;
					
				case 4:
					// 行動力不足
					SendNote(9950);
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// 加成結果
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_InjectEquipBuffFunc(M2C_InjectEquipBuff recvparam)
		{
			// Same success steps as the draw handler, but here the UI is refreshed before the
			// items and the hero are reloaded.
			switch(recvparam.result)
			{
				case 0:

					if (recvparam.pointData != null)
                    {
                        GData.PlayerParams.SetPointsData(recvparam.pointData);
                    }
                    
                    if (recvparam.accResData != null)
                    {
                        GData.PlayerParams.SetAccResData(recvparam.accResData);
                        GeneralWnd<DrawEquipBuffWnd>.m_Self.UpdateMyRecyclingPoints();
                    }
                    
                    ReFreshUIData();
				
					GData.PlayerParams.LoadItemData(recvparam.UpdateItem);
					GData.PlayerParams.m_ReloadItem = true;
					GData.PlayerParams.UpdateHeroData(new DB_HERO_DATA[]{recvparam.heroDBData});
					
					GeneralWnd<DrawEquipBuffWnd>.m_Self.CreateAlertForConfirm(false);
					
					break;
				
				case 1:
					// 此英雄不存在
					SendNote(7622);
					break;
				// Result 4 reuses the note shown for result 1.
				case 4:
					// 此英雄已經轉換，並等待確認結果
					SendNote(7622);
					break;
				case 3:
					// 你沒有足夠的水晶
					SendNote(1267);
					break;
				case 2:
					// 你沒有這些素材
					SendNote(1249);
					break;
				case 5:
					//行動力不足
					SendNote(9950);
					break;
				default:
					break;
			}
		}
		
		
		
		/// <summary>
		/// 取得指定技能裝備資料
		/// </summary>
		public void M2C_LoadEquipBuffDataFunc(M2C_LoadEquipBuffData recvparam)
		{
			switch(recvparam.result)
			{
				case 0:
					// The window is opened first, so m_Self exists when the skill list is passed
					// to it.
					MainScreen.self.OpenItemAppointWnd();
					GeneralWnd<ItemAppointWnd>.m_Self.UpdateItemDataBySkill(recvparam.aBuffSpecDatas);
					break;
				
				case 1:
					// 此英雄不存在
					SendNote(7622);
					break;
				default:
					break;
			}
		}
		
		public void M2C_GetSkillBallFunc(M2C_GetSkillBall recvparam)
		{
			// cType 1 is success, 2 and 3 show notes, and any other value does nothing.
			if (recvparam.cType == 1)	// 領取成功
			{
				GData.PlayerParams.LoadItemData(recvparam.itemData);
				GData.PlayerParams.m_ReloadItem = true;	

				// 刷新物品
				MainScreen.self.m_BackKeys.PlayBack();
				GeneralWnd<ItemDataWnd>.DestroyWnd();
				GeneralWnd<ItemMenu>.m_Self.UpdateItemObjList(true);
				
				// The item name comes from the ID chosen in the appoint window. It is appended to
				// string 8706 and shown in an alert at z -1300.
				_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(GeneralWnd<ItemAppointWnd>.m_Self.m_ChoiceItemID);
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0, 0, -1300), _STRINGDATA_.GetString(8706) + data.pName);
			}
			else if (recvparam.cType == 2)	// 已領取過
			{
				SendNote(8707);
			}
			else if (recvparam.cType == 3)	// 不能領取
			{
				SendNote(4917);
			}
		}
		
		public void M2C_SetAutoJoinSwitch(M2C_SetAutoJoinSwitch recvparam)
		{
			// Unlike most handlers here, an unlisted result still shows a note: the default case.
			switch (recvparam.result)
			{
			case 0:	
                SendNote(5902);
				GData.PlayerParams.UpdateGuildInfo(recvparam.newGuildInfo);

				if(GeneralWnd<GuildWnd_Ver2>.m_Self != null)
				{
					Debug.Log("GData.PlayerParams.m_GuildInfo.bAutoJoin " + GData.PlayerParams.m_GuildInfo.bAutoJoin);
					// The button sprite follows the stored bAutoJoin flag after the guild info has
					// been updated.
					GeneralWnd<GuildWnd_Ver2>.m_Self.m_AutoJoinBtnSprite.SetActive(GData.PlayerParams.m_GuildInfo.bAutoJoin);
				}
				break;
			case 1:	
				SendNote(5467);
				break;
			case 2:	
				SendNote(7031);
				break;
			default:
				SendNote(5465);
				break;
			}
		}
		
		public void M2C_GetMarqueeData(M2C_GetMarqueeData recvparam)
		{
			// 注入跑馬燈
			MarqueeWnd.AddMarquee(recvparam.MaeqeeDatas);
		}
		
		/// <summary>
		/// 蟠桃樹數據更新
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_LoadPeachClientData(M2C_LoadPeachClientData recvparam)
		{
			// Only stores the peach data; the update handler below also refreshes the tree window.
			GData.PlayerParams.LoadPeachClientData(recvparam.PeachClientData);
		}
		
		/// <summary>
		/// 蟠桃樹數據更新
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_UpdatePeachClientData(M2C_UpdatePeachClientData recvparam)
		{
			GData.PlayerParams.LoadPeachClientData(recvparam.PeachClientData);
			GeneralWnd<PeachTreeWnd>.m_Self.SetData();
		}
		
		/// <summary>
		/// 取得水滴
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_PeachTreeGetWater(M2C_PeachTreeGetWater recvparam)
		{
			// Success here is 3, not 0. Result 1 has its own note and every other value shows
			// 5323.
			if (recvparam.cResult == 3)
			{
				GData.PlayerParams.LoadPeachClientData(recvparam.PeachClientData);
				GeneralWnd<PeachTreeWnd>.m_Self.ShowTreeWater();
			}
			else if (recvparam.cResult == 1)
			{
				SendNote(9530);
			}
			else
			{
				SendNote(5323);
			}
		}

		/// <summary>
		/// 領取果實
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_PeachTreeGetItem(M2C_PeachTreeGetItem recvparam)
		{
			// Only aResult 3 shows the item result; any other value shows note 5323.
			if (recvparam.aResult == 3)
			{
				GeneralWnd<PeachTreeWnd>.m_Self.ShowGetItem(recvparam);
			}
			else
			{
				SendNote(5323);
			}
		}
		
		/// <summary>
		/// 事件完成包
		/// </summary>
		/// <param name="recvparam"></param>
		public void M2C_PeachTreeEvent(M2C_PeachTreeEvent recvparam)
		{
			// On failure the peach data sent with the reply is still loaded before the note, so
			// local state matches the server.
			if (recvparam.cResult == 3)
			{
				GeneralWnd<PeachTreeWnd>.m_Self.ShowEvent(recvparam);
			}
			else
			{
				GData.PlayerParams.LoadPeachClientData(recvparam.PeachClientData);
                //伺服器查詢個人資料失敗。
				SendNote(5323);
			}
		}

		/// <summary>
		/// Takes the raw protocol and unpacks it into a new M2C_TechResearch itself, unlike the
		/// handlers above, which get a decoded packet.
		/// </summary>
		public void M2C_TechResearch(ProtocolBase protocol)
		{
            M2C_TechResearch recvParam = new M2C_TechResearch();
            recvParam.Unpack(protocol.Data);

            switch (recvParam.cType)
            {
                case 0:
                    // The single researched tech is added, and the workshop window and general UI
                    // are refreshed from it.
                    GData.PlayerParams.AddTechResearch(recvParam.TechData);
                    if (GeneralWnd<WorkShopWnd>.m_Self != null)
                    {
                        GeneralWnd<WorkShopWnd>.m_Self.UpdateData();
                    }
                    ReFreshUIData();
                    // The data is looked up by tech ID. The success note is only shown when a
                    // matching entry exists, so a missing entry skips the note but keeps the other
                    // updates.
                    _WORKSHOPDATA_ data = _GAMEDATA_<uint, _WORKSHOPDATA_>.GetData(recvParam.TechData.uTechID);

					// Passes -2 when ShowHintForMenuInfoBtn is true, otherwise 0.
					CountObj.ShowCountObj(CountObj.CountType.MENU_INFO, GData.PlayerParams.ShowHintForMenuInfoBtn() ? -2 : 0);
					
                    if (data != null)
                    {
                        SendNote(string.Format(_STRINGDATA_.GetString(5315), data.pName));
                    }
                    break;
                case 1:
                    SendNote(5310);
                    break;
                case 2:
                    SendNote(5311);
                    break;
                case 3:
                    SendNote(5312);
                    break;
                case 4:
                    SendNote(5313);
                    break;
                case 5:
                    SendNote(5314);
                    break;
                case 6:
                    SendNote(1214);
                    break;
                case 7:
                    GoToChargePoint();
                    break;
                case 8:
                    SendNote(5399);
                    break;
                default:
                    break;
            }
		}

		public void M2C_TechReset(ProtocolBase protocol)
		{
            M2C_TechReset recvParam = new M2C_TechReset();
            recvParam.Unpack(protocol.Data);

            switch (recvParam.cType)
            {
                case 0:
                    // Tech data is reloaded from a zero-length array, then parties and account
                    // resources are reloaded from the reply before the UI refresh.
                    GData.PlayerParams.LoadTechData(new DB_TECH_DATA[0]);
                    GData.PlayerParams.LoadParty(recvParam.parties);
                    GData.PlayerParams.SetAccResData(recvParam.accResData);

                    ReFreshUIData();

                    if (GeneralWnd<WorkShopWnd>.m_Self != null)
                    {
                        GeneralWnd<WorkShopWnd>.m_Self.ResetData();
                    }
					
                    SendNote(5321);
                    break;
                case 1:
                    SendNote(5322);
                    break;
                case 2:
                    SendNote(5323);
                    break;
                case 3:
                    GoToChargePoint();
                    break;
                case 4:
                    SendNote(5328);
                    break;
                case 5:
                    // The fixed number 20 fills the format slot of string 5329.
                    SendNote(string.Format(_STRINGDATA_.GetString(5329), 20));
                    break;
                case 6:
                    // The base hero cap is chosen by country: CH or TI gives 48, JP gives 68 and
                    // any other gives 30. GetHeroPlusLimit is then added; for example, JP with a
                    // plus limit of 12 shows 80.
                    int maxHeroCount = 0;
                    if (GData.CheckCountry_CH() || GData.CheckCountry_TI())
                    {
                        maxHeroCount = 48;
                    }
                    else if(GData.CheckCountry_JP())
                    {
                        maxHeroCount = 68;
                    }
                    else
                    { 
                        maxHeroCount = 30;
                    }
                    SendNote(string.Format(_STRINGDATA_.GetString(5330), maxHeroCount + GData.PlayerParams.GetHeroPlusLimit()));
                    break;
                case 7:
                    // The base item cap is 50 for JP and 30 otherwise, plus GetItemPlusLimit. For
                    // example, a non-JP player with a plus limit of 5 shows 35.
                    int maxItemCount = GData.CheckCountry_JP() ? 50 : 30;
                    SendNote(string.Format(_STRINGDATA_.GetString(5331), maxItemCount + GData.PlayerParams.GetItemPlusLimit()));
                    break;
                default:
                    break;
            }
		}

        public void M2C_GetTechDataFunc(M2C_GetTechData recvparam)
        {
            GData.PlayerParams.LoadTechData(recvparam.allTechDBData);
        }

		public void M2C_GetExplodeDataFunc(M2C_GetExplodeData recvparam)
		{
			// Result 0 passes the guaranteed and chance gains to the window. Results 1 and 2 show
			// a note and clear the selected hero by passing null.
			switch(recvparam.cType)
			{
				case 0:
					// 掛著沒錯誤
					if (GeneralWnd<ExplodeWnd>.m_Self != null)
					{
						GeneralWnd<ExplodeWnd>.m_Self.SetExplodeData(recvparam.uCertainlyGets, recvparam.uOddsGets);
					}
					break;
				case 2:
					// 沒有足夠的錢來進行機器試驗
					SendNote(1410);
					if (GeneralWnd<ExplodeWnd>.m_Self != null)
					{
						GeneralWnd<ExplodeWnd>.m_Self.SetExplodeHero(null);
					}
					break;
				case 1:
					// 此機器不存在
					SendNote(1409);
					if (GeneralWnd<ExplodeWnd>.m_Self != null)
					{
						GeneralWnd<ExplodeWnd>.m_Self.SetExplodeHero(null);
					}
					break;
				default:
					break;
			}
		}
		
		public void M2C_ExplodeFunc(M2C_Explode recvparam)
		{
			switch(recvparam.cType)
			{
				case 0:
					// Resources, points and items are stored, and the consumed hero is removed
					// from m_HeroDatas by its lUniqID, all before the UI refresh and the hero-full
					// check.
					GData.PlayerParams.SetAccResData(recvparam.accResData);
					GData.PlayerParams.SetPointsData(recvparam.pointsData);
					GData.PlayerParams.LoadItemData(recvparam.UpdateItem);
					GData.PlayerParams.m_ReloadItem = true;
					GData.PlayerParams.m_HeroDatas.Remove(recvparam.HeroDBdata.lUniqID);
					
					ReFreshUIData();
					
					GData.PlayerParams.CheckHeroFullTip();
					
					// The animation coroutine is only started when the server sends a non-empty
					// comment. It runs on the explode window, together with the IDs of the items
					// gained.
					if (recvparam.pComment != string.Empty)
					{
						GeneralWnd<ExplodeWnd>.m_Self.StartCoroutine(GeneralWnd<ExplodeWnd>.m_Self.PlayAnim(recvparam.pComment, recvparam.GetItemIDs));
					}
					break;
				case 4:
					// 沒有足夠的錢來進行機器試驗
					SendNote(1410);
					break;
				case 3:
					// 此機器不存在
					SendNote(1409);
					break;
				case 1:
					// 沒有足夠的錢來回收裝備
					SendNote(1214);
					break;
				case 2:
					GoToChargePoint();
					break;
				default:
					break;
			}
		}
	}
}
