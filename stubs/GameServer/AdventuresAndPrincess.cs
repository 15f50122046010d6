// Stands in for the game's server: the adventures (expeditions) that a player sends its heroes on, as
// the setting pack's advanture.xml gives them: started for their money or gems, finished at once for
// a speed-up's price, called off, and claimed for their exp and item once their time is up; the
// princess's presents, quests and the heroes' titles; the event codes and the return event; the store's receipts.
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class AdventuresAndPrincess
	{
		static readonly Random s_Random = new Random();
		// What a speed-up spends (AdvantureObj.AddSpeed): its item when the player holds one, else the price
		// of the special product 6002 in gems.
		const uint SPEED_UP_ITEM = 1011;

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player)
		{
			if (player == null)
				return null;
			lock (player)
			{
				switch (request.ID)
				{
				case ProtocolID.C2M_StartAdvanture:
					return Start((C2M_StartAdvanture)request, player);
				case ProtocolID.C2M_FinishAdvanture:
					return Finish(((C2M_FinishAdvanture)request).cIndexs, player);
				case ProtocolID.C2M_RemoveAdvanture:
					{
						// The hero comes back with nothing.
						C2M_RemoveAdvanture req = (C2M_RemoveAdvanture)request;
						M2C_RemoveAdvanture reply = new M2C_RemoveAdvanture { cIndex = req.cIndex, HeroDBData = new DB_HERO_DATA() };
						DB_ADVANTURE_DATA running = player.Adventures.Find(a => a.cAdvantureIndex == req.cIndex);
						DB_HERO_DATA hero = running == null ? null : player.Heroes.Find(h => h.lUniqID == running.lHeroUniqueID);
						if (running == null)
							reply.GetAndSetResult = M2C_RemoveAdvanture.RESULT.NO_ADVANTURE;
						else if (hero == null)
							reply.GetAndSetResult = M2C_RemoveAdvanture.RESULT.HERO_ERROR;
						else
						{
							player.Adventures.Remove(running);
							hero.uFlag &= ~DB_HERO_DATA.FLAG_ADVANTURE;
							reply.HeroDBData = hero;
						}
						return reply;
					}
				case ProtocolID.C2M_UsePointFinishAdvanture:
					{
						// Its answer is the running adventure with its time up (M2C_AdvantureAddSpeed); without the item
						// or the gems, the finish's refusal for too few gems (NOPOINT).
						byte index = ((C2M_UsePointFinishAdvanture)request).cIndexs;
						DB_ADVANTURE_DATA running = player.Adventures.Find(a => a.cAdvantureIndex == index);
						int price = HeroesAndStages.SpecialPrice(6002);
						if (running == null)
							return new M2C_FinishAdvanture { GetAndSetResult = M2C_FinishAdvanture.RESULT.DATA_ERROR };
						if (HeroesAndItems.TakeItems(player, new uint[] { SPEED_UP_ITEM }, new int[] { 1 }) == null)
						{
							if (player.FreePoints < price)
								return new M2C_FinishAdvanture { GetAndSetResult = M2C_FinishAdvanture.RESULT.NOPOINT };
							player.FreePoints -= price;
						}
						running.lFinishTime = Math.Min(running.lFinishTime, DateTime.Now.Ticks);
						return new M2C_AdvantureAddSpeed { UpdateData = Sent(running), accResData = HeroesAndStages.AccResData(player), pointsData = HeroesAndStages.PointsData(player) };
					}
				case ProtocolID.C2M_GivePresentToHero:
					{
						// Presents of an item with a favour value (good_point, in tenths of a percent) raise the
						// princess's favour for the hero's picture, twice for one it likes, and its stat (gift types
						// A to E) by the item's numerical value.
						C2M_GivePresentToHero req = (C2M_GivePresentToHero)request;
						M2C_GivePresentToHero reply = new M2C_GivePresentToHero { result = 2 };
						DB_HERO_FEELING feeling = HeroesAndItems.Feeling(player, req.uPicXID);
						_ITEMDATA_ data = _GAMEDATA_<uint, _ITEMDATA_>.GetData(req.lGiftXID);
						if (feeling == null)
							return reply;
						reply.result = 3;
						if (data == null || data.iGoodPoint <= 0 || req.iGiftNum <= 0 || HeroesAndItems.TakeItems(player, new uint[] { req.lGiftXID }, new int[] { req.iGiftNum }) == null)
							return reply;
						_HEROGROUPDATA_ group = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(req.uPicXID);
						reply.iLovePoint = data.iGoodPoint * req.iGiftNum * (group != null && Array.IndexOf(group.uLikeGift, data.id) >= 0 ? 2 : 1);
						reply.iNumerical = data.iNumerical * req.iGiftNum;
						feeling.iFavorability = Math.Min(feeling.iFavorability + reply.iLovePoint, 1000);
						switch ((_ITEMDATA_.Type)data.cType)
						{
						case _ITEMDATA_.Type.HERO_GIFT_A: feeling.iNumericalA += reply.iNumerical; break;
						case _ITEMDATA_.Type.HERO_GIFT_B: feeling.iNumericalB += reply.iNumerical; break;
						case _ITEMDATA_.Type.HERO_GIFT_C: feeling.iNumericalC += reply.iNumerical; break;
						case _ITEMDATA_.Type.HERO_GIFT_D: feeling.iNumericalD += reply.iNumerical; break;
						case _ITEMDATA_.Type.HERO_GIFT_E: feeling.iNumericalE += reply.iNumerical; break;
						}
						reply.result = 0;
						reply.cHerofeeling = feeling;
						reply.cItemData = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_ClearFavorabilityQuest:
					{
						// The princess's quests for a hero's picture go in order from its group's first (hero_quest), each
						// open from its favour (favorability); a quest that costs money takes it, and each gives its money
						// and items.
						C2M_ClearFavorabilityQuest req = (C2M_ClearFavorabilityQuest)request;
						M2C_ClearFavorabilityQuest reply = new M2C_ClearFavorabilityQuest { result = 2 };
						DB_HERO_FEELING feeling = HeroesAndItems.Feeling(player, req.uPicXID);
						_HEROGROUPDATA_ group = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData(req.uPicXID);
						_QUESTDATA_ quest = _GAMEDATA_<uint, _QUESTDATA_>.GetData(req.uQuestID);
						if (feeling == null || group == null)
							return reply;
						uint next = group.uHeroQuestID + feeling.uTaskProgres;
						reply.result = (byte)(quest == null || group.uHeroQuestID == 0 ? 1 : req.uQuestID < next ? 9 : req.uQuestID > next ? 4 : 0);
						if (reply.result == 0 && feeling.iFavorability < quest.iFavorability)
							reply.result = 4;
						else if (reply.result == 0 && quest.cFinType1 == (byte)_QUESTDATA_.FinType.COST_MONEY && player.Money < quest.uFinCnt1)
							reply.result = 5;
						else if (reply.result == 0 && quest.cFinType1 != (byte)_QUESTDATA_.FinType.COST_MONEY)
							reply.result = 4;
						if (reply.result != 0)
							return reply;
						player.Money -= (int)quest.uFinCnt1 - (int)quest.uMoney;
						Array.ForEach(quest.uItems, id => { if (id != 0) HeroesAndStages.GiveItem(player, id, 1); });
						feeling.uTaskProgres++;
						reply.cHerofeeling = feeling;
						reply.cItemData = player.Items.ToArray();
						reply.cAccResData = HeroesAndStages.AccResData(player);
						return reply;
					}
				case ProtocolID.C2M_ChangeSpecialName:
					{
						// A title the hero's princess stats reach (specialname.xml's conditions) is put on the hero; the
						// title it wears is taken off.
						C2M_ChangeSpecialName req = (C2M_ChangeSpecialName)request;
						M2C_ChangeSpecialName reply = new M2C_ChangeSpecialName { result = 1 };
						DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lHeroID);
						_HERODATA_ data = hero == null ? null : _HERODATA_.GetData(hero.uXID);
						_SPECIALNAMEDATA_ title = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(req.uSPNameXID);
						DB_HERO_FEELING feeling = data == null ? null : HeroesAndItems.Feeling(player, data.uPicid);
						if (feeling == null)
							return reply;
						reply.result = 2;
						if (title == null || feeling.iNumericalA < title.iCondition_A || feeling.iNumericalB < title.iCondition_B || feeling.iNumericalC < title.iCondition_C
							|| feeling.iNumericalD < title.iCondition_D || feeling.iNumericalE < title.iCondition_E)
							return reply;
						hero.uSPNameXID = hero.uSPNameXID == title.id ? 0 : title.id;
						reply.result = 0;
						reply.heroData = hero;
						return reply;
					}
				case ProtocolID.C2M_ChangeMessage:
					// The main hero's message (ChangeMainHeroWnd), kept with the player.
					player.Message = ((C2M_ChangeMessage)request).pMessage ?? string.Empty;
					return new M2C_ChangeMessage { SelfData = player.SelfData() };
				case ProtocolID.C2M_SendVitemCardno:
					{
						// An event's code gives its item once to each player; a code the server doesn't hold is wrong.
						string code = (((C2M_SendVitemCardno)request).pCardno ?? string.Empty).Trim().ToUpperInvariant();
						M2C_GetVitem reply = new M2C_GetVitem { cSendVitemCardnoResult = (byte)C2M_SendVitemCardno.RESULT.F_ERROR_CODE };
						int known = Array.FindIndex(s_Codes, c => c.Code == code);
						if (known >= 0 && player.UsedCodes.Contains(code))
							reply.cSendVitemCardnoResult = (byte)C2M_SendVitemCardno.RESULT.F_REUSE_BY_PLAYER;
						else if (known >= 0)
						{
							player.UsedCodes.Add(code);
							HeroesAndStages.GiveItem(player, s_Codes[known].Item, 1);
							reply.pEventName = s_Codes[known].Event;
							reply.uVitemID = s_Codes[known].Item;
							reply.cSendVitemCardnoResult = (byte)C2M_SendVitemCardno.RESULT.SUCCESS;
						}
						return reply;
					}
				case ProtocolID.C2M_GetEventVitem:
					{
						// The return events asked for that the player has and hasn't claimed give their money, points and
						// item; the list goes back with them claimed (FINISH).
						M2C_GetEventVitem reply = new M2C_GetEventVitem();
						foreach (uint id in ((C2M_GetEventVitem)request).uBKEventID ?? new uint[0])
						{
							BKEventClient won = Array.Find(AccountEvents(player), e => e.uID == id && e.cState == (byte)BKEventClient.STATE.COMPLETE);
							if (won == null)
								continue;
							player.ClaimedEvents.Add(id);
							player.Money += won.nMoney;
							player.FreePoints += won.nFreePoints;
							if (won.uVitemID != 0)
								HeroesAndStages.GiveItem(player, won.uVitemID, 1);
						}
						reply.allItems = player.Items.ToArray();
						reply.allBKEventData = AccountEvents(player);
						reply.accResData = HeroesAndStages.AccResData(player);
						reply.pointsData = HeroesAndStages.PointsData(player);
						return reply;
					}
				case ProtocolID.C2M_InAppBilling:
					// The stand-in can ask no store about a receipt, so none is confirmed and no point is added.
					return new M2C_InAppBilling { bSuccess = false, pointsData = HeroesAndStages.PointsData(player) };
				}
			}
			return null;
		}

		// The event codes the operators handed out: the event's name and the item each gives.
		class EventCode
		{
			public string Code, Event;
			public uint Item;
		}
		static readonly EventCode[] s_Codes = { new EventCode { Code = "WELCOME2026", Event = "Welcome event", Item = 6001 } };

		// The return event (BK events, the quest list's return tab): a player back after a week or more away
		// gets a gift for the week after its return, claimed once.
		public static BKEventClient[] AccountEvents(Player player)
		{
			BKEventClient back = new BKEventClient { uID = 1, pName = "Welcome back", pDescription = "A gift for coming back after a week away.", lStarttime = player.ReturnTime,
				lExpiretime = player.ReturnTime + TimeSpan.TicksPerDay * 7, nMoney = 500, nFreePoints = 10, uVitemID = 6001 };
			back.cState = (byte)(player.ClaimedEvents.Contains(back.uID) ? BKEventClient.STATE.FINISH : BKEventClient.STATE.COMPLETE);
			return player.ReturnTime != 0 && DateTime.Now.Ticks < back.lExpiretime ? new BKEventClient[] { back } : new BKEventClient[0];
		}

		// What the server sends on its own: the bag after an event code gave an item (its reply only names it).
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			if (player != null && request.ID == ProtocolID.C2M_SendVitemCardno)
				lock (player)
					yield return new M2C_ReloadItemData { ItemData = player.Items.ToArray() };
		}

		// The player's adventures as the client takes them: each one's finish time as the time left.
		public static DB_ADVANTURE_DATA[] Sent(Player player)
		{
			lock (player)
				return player.Adventures.ConvertAll(Sent).ToArray();
		}

		static DB_ADVANTURE_DATA Sent(DB_ADVANTURE_DATA running)
		{
			DB_ADVANTURE_DATA sent = running.CopyData();
			sent.lFinishTime = Math.Max(0, running.lFinishTime - DateTime.Now.Ticks);
			return sent;
		}

		// Each named hero goes to its slot on the group's adventure for its level, when the slot is free and
		// within the player's slots (one, and the workshop's), and the player pays them all.
		static M2C_StartAdvanture Start(C2M_StartAdvanture req, Player player)
		{
			M2C_StartAdvanture reply = new M2C_StartAdvanture();
			int slots = 1 + Convert.ToInt32(_WORKSHOPDATA_.GetTechBonus(player.Techs.ToArray()).fAdventureSlotAdd);
			int money = 0, points = 0;
			List<DB_HERO_DATA> heroes = new List<DB_HERO_DATA>();
			List<DB_ADVANTURE_DATA> started = new List<DB_ADVANTURE_DATA>();
			int count = req.cIndexs == null ? 0 : req.cIndexs.Length;
			for (int i = 0; i < count && reply.cResult == 0; i++)
			{
				byte index = req.cIndexs[i];
				DB_HERO_DATA hero = i < req.lHeroUniqIDs.Length ? player.Heroes.Find(h => h.lUniqID == req.lHeroUniqIDs[i]) : null;
				_ADVANTRUE_ data = hero == null || i >= req.nGroupIDs.Length ? null : _ADVANTRUE_.GetAdvantureData(req.nGroupIDs[i], hero.nLevel);
				if (hero == null)
					reply.GetAndSetResult = M2C_StartAdvanture.RESULT.HERO_ERROR;
				else if (data == null || index >= slots)
					reply.GetAndSetResult = M2C_StartAdvanture.RESULT.DATA_ERROR;
				else if (hero.IsAdvanture() || heroes.Contains(hero))
					reply.GetAndSetResult = M2C_StartAdvanture.RESULT.HERO_ADVANTURE;
				else if (player.Adventures.Exists(a => a.cAdvantureIndex == index) || started.Exists(a => a.cAdvantureIndex == index))
					reply.GetAndSetResult = M2C_StartAdvanture.RESULT.INDEX_ADVANTURE;
				else
				{
					// A gem adventure's cost number names the special product whose price it costs.
					money += data.cCostType == _ADVANTRUE_.CostType.MONEY ? data.nCostNum : 0;
					points += data.cCostType == _ADVANTRUE_.CostType.POINT ? HeroesAndStages.SpecialPrice((uint)data.nCostNum) : 0;
					heroes.Add(hero);
					started.Add(new DB_ADVANTURE_DATA { login_id = player.LoginID, lHeroUniqueID = hero.lUniqID, uAdvantureGroupID = (uint)data.nGroup, cAdvantureIndex = index, lFinishTime = DateTime.Now.AddHours(data.nCostTime).Ticks });
				}
			}
			if (reply.cResult == 0 && started.Count == 0)
				reply.GetAndSetResult = M2C_StartAdvanture.RESULT.DATA_ERROR;
			else if (reply.cResult == 0 && player.Money < money)
				reply.GetAndSetResult = M2C_StartAdvanture.RESULT.NO_MONEY;
			else if (reply.cResult == 0 && player.FreePoints < points)
				reply.GetAndSetResult = M2C_StartAdvanture.RESULT.NO_POINT;
			if (reply.cResult == 0)
			{
				player.Money -= money;
				player.FreePoints -= points;
				heroes.ForEach(h => h.uFlag |= DB_HERO_DATA.FLAG_ADVANTURE);
				player.Adventures.AddRange(started);
			}
			reply.AdvantureDBDatas = Sent(player);
			reply.HeroDBDatas = heroes.ToArray();
			reply.accResData = HeroesAndStages.AccResData(player);
			reply.pointsData = HeroesAndStages.PointsData(player);
			return reply;
		}

		// The adventures of these slots whose time is up come home: each hero gets the exp of its row (a
		// number in the row's range) and, at the row's odds in percent, its item.
		static M2C_FinishAdvanture Finish(byte[] indexs, Player player)
		{
			M2C_FinishAdvanture reply = new M2C_FinishAdvanture();
			List<DB_ADVANTURE_DATA> done = player.Adventures.FindAll(a => Array.IndexOf(indexs ?? new byte[0], a.cAdvantureIndex) >= 0);
			if (done.Count == 0)
			{
				reply.GetAndSetResult = M2C_FinishAdvanture.RESULT.DATA_ERROR;
				return reply;
			}
			if (done.Exists(a => a.lFinishTime > DateTime.Now.Ticks))
			{
				reply.GetAndSetResult = M2C_FinishAdvanture.RESULT.UNFINISH;
				return reply;
			}
			List<DB_HERO_DATA> heroes = new List<DB_HERO_DATA>();
			List<uint> items = new List<uint>();
			long total = 0;
			foreach (DB_ADVANTURE_DATA running in done)
			{
				player.Adventures.Remove(running);
				DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == running.lHeroUniqueID);
				_ADVANTRUE_ data = hero == null ? null : _ADVANTRUE_.GetAdvantureData((int)running.uAdvantureGroupID, hero.nLevel);
				if (data == null)
					continue;
				hero.uFlag &= ~DB_HERO_DATA.FLAG_ADVANTURE;
				string[] range = data.pExp.Split('-');
				int low, high;
				int.TryParse(range[0], out low);
				if (range.Length < 2 || !int.TryParse(range[1], out high) || high < low)
					high = low;
				int exp = s_Random.Next(low, high + 1);
				total += exp;
				_HERODATA_ heroData = _HERODATA_.GetData(hero.uXID);
				hero.lExp += exp;
				if (heroData != null)
					hero.nLevel = Math.Max(hero.nLevel, Math.Min(_EXPDATA_.g_HeroExp.FindLevel(hero.lExp), heroData.GetLvMax(heroData.cRank, heroData.cRankType, player.Level)));
				heroes.Add(hero);
				if (data.uItemID != 0 && s_Random.Next(100) < data.nItemProb)
				{
					HeroesAndStages.GiveItem(player, data.uItemID, 1);
					items.Add(data.uItemID);
				}
			}
			reply.cIndexs = done.ConvertAll(a => a.cAdvantureIndex).ToArray();
			reply.HeroDatas = heroes.ToArray();
			reply.UpdateItem = player.Items.ToArray();
			reply.ItemIDs = items.ToArray();
			reply.pExp = total.ToString();
			reply.accResData = HeroesAndStages.AccResData(player);
			reply.pointsData = HeroesAndStages.PointsData(player);
			return reply;
		}
	}
}
