// Stands in for the game's server: the replies of item reload, party saving, stage
// battles, their verification and raids that carry the player's own heroes, items, party, resources
// and cleared maps, with the rewards, stamina and levels of the setting pack's map and exp tables.
using System;
using System.Collections.Generic;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class HeroesAndStages
	{
		// The maps each player has cleared (by login id), with their rate.
		static Dictionary<long, Dictionary<uint, DB_MAP_DATA>> s_Maps { get { return PlayerStore.Kept("HeroesAndStages.Maps", () => new Dictionary<long, Dictionary<uint, DB_MAP_DATA>>()); } }
		static readonly Random s_Random = new Random();

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player, PlayerStore players)
		{
			if (player == null)
				return null;
			switch (request.ID)
			{
			case ProtocolID.C2M_ReloadItemData:
				{
					M2C_ReloadItemData reply = new M2C_ReloadItemData();
					reply.ItemData = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_SaveParty:
				{
					// The party of that number; the client lists the places as Main1, Main3, Main2, Main4, Sub1, Sub2,
					// and reloads all three parties from the reply.
					C2M_SaveParty req = (C2M_SaveParty)request;
					long[] ids = req.HeroUniqIDs ?? new long[0];
					DB_PARTY party = player.Parties[req.cPartyNum];
					party.lAID = player.LoginID;
					party.lMain1 = ids.Length > 0 ? ids[0] : 0;
					party.lMain3 = ids.Length > 1 ? ids[1] : 0;
					party.lMain2 = ids.Length > 2 ? ids[2] : 0;
					party.lMain4 = ids.Length > 3 ? ids[3] : 0;
					party.lSub1 = ids.Length > 4 ? ids[4] : 0;
					party.lSub2 = ids.Length > 5 ? ids[5] : 0;
					M2C_SaveParty reply = new M2C_SaveParty();
					reply.LogParty = player.Parties;
					reply.cType = req.cType;
					return reply;
				}
			case ProtocolID.C2M_CreateBattle:
				{
					C2M_CreateBattle req = (C2M_CreateBattle)request;
					M2C_CreateBattle reply = new M2C_CreateBattle();
					reply.uMapID = req.uMapID;
					reply.nSeed = s_Random.Next(1, int.MaxValue);
					reply.lBattleStartTime = DateTime.Now.Ticks;
					// The stage's stamina is spent when the battle is made (the client has checked it).
					_MAPDATA_ stage = _MAPDATA_.GetData(req.uMapID);
					SpendAP(player, stage != null ? stage.nCostAP : 0);
					reply.accResData = AccResData(player);
					player.StageHelper = req.FriendInviteID;
					Player helper = players != null ? players.Find(req.FriendInviteID) : null;
					DB_HERO_DATA support = req.bCooperationHero ? CooperationHero(player, req.uMapID) : helper != null && helper != player ? GuildsAndEvents.MainHero(helper) : null;
					if (req.bCooperationHero && support != null)
						GameServer.Log("map", player.Name + " takes stage " + req.uMapID + "'s support hero " + support.uXID + " at Lv." + support.nLevel);
					reply.RightHeros = PartyHeroes(player, req.lPartyMembers != null && req.lPartyMembers.Length > 0 ? req.lPartyMembers : null, req.cPartyNum, support);
					player.StageHeroes = reply.RightHeros;
					player.StageSupport = support != null ? support.uXID : 0;
					return reply;
				}
			case ProtocolID.C2M_BattleRebirth:
				{
					// The defeated party revived at the command count the client sends (BattleWnd.RequestReBirth): by a
					// Revive Stone when one is held, else at the revive's special product price in points, as the
					// client's prompt offers it; with neither the battle is refused.
					C2M_BattleRebirth req = (C2M_BattleRebirth)request;
					List<DB_ITEM_DATA> stone = HeroesAndItems.TakeItems(player, new uint[] { ReviveStone }, new int[] { 1 });
					int price = SpecialPrice(Revive);
					if (stone == null && player.FreePoints < price)
						return new M2C_BattleError { cResult = (byte)M2C_BattleError.BATTLE_ERROR_TYPE.F_DATA_ERROR };
					if (stone == null)
						player.FreePoints -= price;
					return new M2C_BattleRebirth { nThCmd = req.nThCmd, UpdateItem = (stone ?? new List<DB_ITEM_DATA>()).ToArray() };
				}
			case ProtocolID.C2M_AutoBattle:
				{
					// A cleared stage skipped (BattleWnd.RequestAutoBattle): the server plays its battle out from the
					// client's seed with the heroes it was made with, and answers as the client's verification of
					// that result, whose reply shows the battle's report.
					C2M_AutoBattle req = (C2M_AutoBattle)request;
					if (!Maps(player).ContainsKey(req.uMapID))
						return new M2C_BattleError { cResult = (byte)M2C_BattleError.BATTLE_ERROR_TYPE.F_DATA_ERROR };
					return Answer(new C2M_VerifyBattle { uMapID = req.uMapID, nSeed = req.nSeed, bWin = StageWon(req.nSeed, req.uMapID, player.StageHeroes ?? PartyHeroes(player, null)) }, player, players);
				}
			case ProtocolID.C2M_VerifyBattle:
				{
					C2M_VerifyBattle req = (C2M_VerifyBattle)request;
					M2C_VerifyBattle reply = new M2C_VerifyBattle();
					reply.uMapID = req.uMapID;
					reply.bWin = req.bWin;
					Dictionary<uint, DB_MAP_DATA> maps = Maps(player);
					DB_MAP_DATA map;
					reply.bFirstWin = req.bWin && !maps.ContainsKey(req.uMapID);
					_MAPDATA_ row = _MAPDATA_.GetData(req.uMapID);
					if (req.bWin && row != null)
					{
						// The map row's rewards, its first-win values on the first win, and its gifts then.
						reply.nAddPlayerExp = row.nPlayerExp;
						reply.nAddMoney = reply.bFirstWin ? row.nFirstMoney : row.nMoney;
						reply.nAddMeltingPotExp = reply.bFirstWin ? row.nFirstMeltingPotExp : row.nMeltingPotExp;
						int level = player.Level;
						Reward(player, reply.nAddPlayerExp, reply.nAddMoney, reply.nAddMeltingPotExp);
						if (reply.bFirstWin)
						{
							player.FreePoints += row.nFirstFreePoint;
							List<DB_ITEM_DATA> gifts = new List<DB_ITEM_DATA>();
							foreach (uint gift in new uint[] { row.uGiftItem1, row.uGiftItem2, row.uGiftItem3 })
							{
								if (gift > 0)
									gifts.Add(GiveItem(player, gift, 1));
							}
							reply.FirstKillRewardItems = gifts.ToArray();
							reply.AddRewardItems = gifts.ToArray();
							reply.iActivityPoint = GuildsAndEvents.StagePoints(player, row);
						}
						// The rank-up lesson's gift (MainWnd starts the lesson from level 5), given as the player reaches it.
						if (level < 5 && player.Level >= 5 && (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP) == 0)
							reply.AddRewardItems = new List<DB_ITEM_DATA>(reply.AddRewardItems) { GiveItem(player, _NEWHAND_.RankUpPresentItemID, 1) }.ToArray();
						DB_ITEM_DATA stones = UpgradeGift(player, level);
						if (stones != null)
							reply.AddRewardItems = new List<DB_ITEM_DATA>(reply.AddRewardItems) { stones }.ToArray();
					}
					if (req.bWin)
					{
						if (!maps.TryGetValue(req.uMapID, out map))
						{
							map = new DB_MAP_DATA();
							map.lAid = player.LoginID;
							map.uMapID = req.uMapID;
							maps[req.uMapID] = map;
						}
						map.cRate = 1;
						reply.AddDBMapData = map;
					}
					else
					{
						maps.TryGetValue(req.uMapID, out map);
						reply.AddDBMapData = map ?? new DB_MAP_DATA();
					}
					// Another player's hero that helped gives both the link points its row offered, and the report
					// offers to befriend that player when not yet on the list.
					Player helper = players != null && req.bWin ? players.Find(player.StageHelper) : null;
					if (helper != null && helper != player)
					{
						reply.nAddLink = ShopsMailFriends.HelperLink(player, helper);
						reply.FriendData = ShopsMailFriends.HelperFriend(player, helper);
					}
					player.StageHelper = 0;
					reply.AccResData = AccResData(player);
					reply.PointsData = PointsData(player);
					reply.uAddendumBossID = req.bWin ? GuildsAndEvents.AddendumBoss(req.uMapID) : 0;
					return reply;
				}
			case ProtocolID.C2M_BuyShopItem:
				{
					// The AP recovery window's stamina drinks (101 to 103, bought by their item id): one the
					// player holds is drunk, else one is bought at its special product's price in points; its
					// stamina (the item row's sp_val) is added. The money and points follow the reply.
					C2M_BuyShopItem req = (C2M_BuyShopItem)request;
					if (Array.IndexOf(s_StaminaDrinks, req.uShopID) < 0)
						return null;
					M2C_BuyShopItem reply = new M2C_BuyShopItem();
					if (AP(player) >= MaxAP)
					{
						reply.cResult = (byte)M2C_BuyShopItem.Result.AP_OVERFLOW;	// full already: nothing taken
						return reply;
					}
					if (HeroesAndItems.TakeItems(player, new uint[] { req.uShopID }, new int[] { 1 }) == null)
					{
						if (player.FreePoints < SpecialProductPrice)
						{
							reply.cResult = (byte)M2C_BuyShopItem.Result.POINT_NOT_ENOUGH;
							return reply;
						}
						player.FreePoints -= SpecialProductPrice;
					}
					SpendAP(player, -_ITEMDATA_.GetData(req.uShopID).nSPVal);
					return reply;
				}
			case ProtocolID.C2M_Raids:
				{
					// A cleared stage played again at once: one raid ticket (item 252) and the stage's
					// stamina a time, its rewards as a win that isn't the first.
					C2M_Raids req = (C2M_Raids)request;
					M2C_Raids reply = new M2C_Raids();
					reply.uMapID = req.mapID;
					_MAPDATA_ row = _MAPDATA_.GetData(req.mapID);
					DB_ITEM_DATA ticket = player.Items.Find(i => i.uXID == RaidTicket);
					int cost = row != null ? row.nCostAP : 0;
					int count = Math.Min(req.count, ticket == null ? 0 : (int)ticket.uNum);
					if (cost > 0)
						count = Math.Min(count, AP(player) / cost);
					if (row == null || !Maps(player).ContainsKey(req.mapID) || count <= 0)
					{
						reply.result = (byte)M2C_Raids.RESULT.DATA_ERROR;
						return reply;
					}
					SpendAP(player, cost * count);
					List<DB_ITEM_DATA> items = HeroesAndItems.TakeItems(player, new uint[] { RaidTicket }, new int[] { count });
					reply.raidsCount = count;
					reply.nAddPlayerExp = row.nPlayerExp * count;
					reply.nAddMoney = row.nMoney * count;
					reply.nAddMeltingPotExp = row.nMeltingPotExp * count;
					int level = player.Level;
					Reward(player, reply.nAddPlayerExp, reply.nAddMoney, reply.nAddMeltingPotExp);
					DB_ITEM_DATA stones = UpgradeGift(player, level);
					if (stones != null)
						items.Add(stones);
					reply.addRewardItems = items.ToArray();
					reply.accResData = AccResData(player);
					return reply;
				}
			}
			return null;
		}

		// The item that a raid spends (MapWnd2.OnSendRaids).
		const uint RaidTicket = 252;

		// Stamina as the client reckons it for its country (PlayerParams.GetApLimit and GetAP): 20 at
		// most, one more every 3 minutes.
		const int MaxAP = 20;
		const int APMinutes = 3;

		public static int AP(Player player)
		{
			APData ap = new APData();
			ap.lLastAPTime = player.LastAPTime;
			return ap.GetAP(DateTime.Now.Ticks, MaxAP, APMinutes);
		}

		static void SpendAP(Player player, int cost)
		{
			APData ap = new APData();
			ap.lLastAPTime = player.LastAPTime;
			ap.AddAP(DateTime.Now.Ticks, -cost, MaxAP, APMinutes);
			player.LastAPTime = ap.lLastAPTime;
		}

		// Rewards to the player; the exp raises the level as the exp table's player column (exp0, the
		// total from level 1) reaches it.
		static void Reward(Player player, int exp, int money, int meltingPotExp)
		{
			player.Exp += exp;
			player.Money += money;
			player.MeltingPotExp += meltingPotExp;
			while (player.Level < _EXPDATA_.g_PlayerExp.GetMaxLevel() && _EXPDATA_.g_PlayerExp.GetExp(player.Level + 1) <= player.Exp)
				player.Level++;
		}

		// The equipment lesson's gifts of reinforcement stones (MainWnd starts the lesson from level 25),
		// given as the player reaches it; a stack of them already held is returned as it is, none added.
		static DB_ITEM_DATA UpgradeGift(Player player, int levelBefore)
		{
			uint gift = _NEWHAND_.EquipUpgradePresentItemID;
			if (levelBefore >= 25 || player.Level < 25 || (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.FIRST_EQUIP) != 0)
				return null;
			return player.Items.Find(i => i.uXID == gift) ?? GiveItem(player, gift, 3);
		}

		static ref long s_NextItemID { get { return ref PlayerStore.Kept("HeroesAndStages.NextItemID", () => new Held<long> { Value = 1000000000 }).Value; } }

		// The item added to the player's stack of that item (a new one when it has none); the stack
		// as the client updates it.
		public static DB_ITEM_DATA GiveItem(Player player, uint xid, int num)
		{
			DB_ITEM_DATA item = player.Items.Find(i => i.uXID == xid) ?? NewItem(player, xid);
			item.uNum += (uint)num;
			return item;
		}

		// A new item of that id (none of it yet, under a new unique id) put in the player's bag.
		public static DB_ITEM_DATA NewItem(Player player, uint xid)
		{
			DB_ITEM_DATA item = new DB_ITEM_DATA();
			item.lUniqID = System.Threading.Interlocked.Increment(ref s_NextItemID);
			item.lAccID = player.LoginID;
			item.uXID = xid;
			player.Items.Add(item);
			return item;
		}

		// The products that the client finds by id (GetSpecialProduct), each as ShopsMailFriends.Goods(id, currency, effect
		// type, what one gives, name, price): currency 1 points, 5 money, 6 PvE points; effect 1 an item (of the item table),
		// 5 and 6 hero and item slots (the slots one adds), 4 a service. The draw prices are the draw pools' own.
		static readonly DB_SHOP_ITEM_DATA[] s_SpecialProducts =
		{
			ShopsMailFriends.Goods(101, 1, 1, 101, "Stamina Drink 10", SpecialProductPrice),	// the AP recovery window's drinks
			ShopsMailFriends.Goods(102, 1, 1, 102, "Stamina Drink 50", SpecialProductPrice),
			ShopsMailFriends.Goods(103, 1, 1, 103, "Stamina Drink 999", SpecialProductPrice),
			ShopsMailFriends.Goods(201, 1, 5, 5, "Hero Slots", 50),	// the hero and item slot purchases, 5 slots each
			ShopsMailFriends.Goods(202, 1, 5, 5, "Hero Slots", 50),
			ShopsMailFriends.Goods(211, 1, 6, 5, "Item Slots", 50),
			ShopsMailFriends.Goods(212, 1, 6, 5, "Item Slots", 50),
			ShopsMailFriends.Goods(9003, 1, 5, 5, "Hero Slots", 50),
			ShopsMailFriends.Goods(5001, 1, 4, 0, "Melting Pot", 10),
			ShopsMailFriends.Goods(6002, 1, 4, 0, "Adventure Finish", 20),
			ShopsMailFriends.Goods(9001, 1, 4, 0, "Point Draw", 100),	// the hero pool's single and ten draw, the item pool's
			ShopsMailFriends.Goods(9002, 1, 4, 0, "Point Draw x10", 500),
			ShopsMailFriends.Goods(9010, 1, 4, 0, "Item Draw", 50),
			ShopsMailFriends.Goods(9011, 1, 4, 0, "Item Draw x10", 250),
			ShopsMailFriends.Goods(9004, 1, 4, 0, "Workshop", 50),
			ShopsMailFriends.Goods(9005, 1, 1, 1014, "Revive", 50),	// the battle revive, in points or a Revive Stone
			ShopsMailFriends.Goods(9006, 1, 4, 0, "Explode", 20),
			ShopsMailFriends.Goods(9007, 5, 4, 0, "Explode", 1000),
			ShopsMailFriends.Goods(9008, 1, 4, 0, "Main Hero Change", 100),
			ShopsMailFriends.Goods(9012, 5, 4, 0, "Awakening", 100),
			ShopsMailFriends.Goods(9013, 1, 1, 253, "Sign Ticket", 50),
			ShopsMailFriends.Goods(9100, 4, 1, 6002, "Blessing Gift", 0),	// the random shop's gifts for 30 points of each
			ShopsMailFriends.Goods(9101, 4, 1, 1014, "Lucky Gift", 0),
			ShopsMailFriends.Goods(9201, 6, 4, 0, "Party Alert", 10),
			ShopsMailFriends.Goods(9202, 1, 4, 0, "PvP Battles", 20),
			ShopsMailFriends.Goods(9203, 5, 4, 0, "Defense Change", 100),	// the PvE defense change by wave, in money and points
			ShopsMailFriends.Goods(9204, 5, 4, 0, "Defense Change", 200),
			ShopsMailFriends.Goods(9205, 5, 4, 0, "Defense Change", 300),
			ShopsMailFriends.Goods(9206, 5, 4, 0, "Defense Change", 400),
			ShopsMailFriends.Goods(9207, 5, 4, 0, "Defense Change", 500),
			ShopsMailFriends.Goods(9208, 5, 4, 0, "Defense Change", 600),
			ShopsMailFriends.Goods(9209, 5, 4, 0, "Defense Change", 700),
			ShopsMailFriends.Goods(9210, 1, 4, 0, "Defense Change", 10),
			ShopsMailFriends.Goods(9211, 1, 4, 0, "Defense Change", 20),
			ShopsMailFriends.Goods(9212, 1, 4, 0, "Defense Change", 30),
			ShopsMailFriends.Goods(9213, 1, 4, 0, "Defense Change", 40),
			ShopsMailFriends.Goods(9214, 1, 4, 0, "Defense Change", 50),
			ShopsMailFriends.Goods(9215, 1, 4, 0, "Defense Change", 60),
			ShopsMailFriends.Goods(9216, 1, 4, 0, "Defense Change", 70),
			ShopsMailFriends.Goods(9501, 1, 4, 0, "Point Rally AP", 50),	// the events' AP, the magic wall's skill point
			ShopsMailFriends.Goods(9601, 1, 4, 0, "Boss AP", 50),
			ShopsMailFriends.Goods(9602, 1, 4, 0, "Magic Wall AP", 50),
			ShopsMailFriends.Goods(9603, 1, 4, 0, "Skill Point", 20),
			ShopsMailFriends.Goods(9604, 1, 4, 0, "Story B", 50),	// the trial tower's second story
			ShopsMailFriends.Goods(9721, 1, 4, 0, "Keep Bonus", 30),	// the equipment change's kept bonus, the equipment window's
			ShopsMailFriends.Goods(9722, 8, 4, 0, "Equipment", 20),	// buff extraction, in recycling points
		};
		static readonly uint[] s_StaminaDrinks = { 101, 102, 103 };
		const int SpecialProductPrice = 50;

		// What the server sends on its own after a reply: the special products with the main window's data,
		// or with the new role's data in the session where the role is created; the items after a drink.
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			// After a stamina drink, the player's items (the drink held one fewer); after an article of
			// the PvP or PvE shop or a guild survival chest, with what it gave.
			if (player != null && (request.ID == ProtocolID.C2M_BuyShopItem && Array.IndexOf(s_StaminaDrinks, ((C2M_BuyShopItem)request).uShopID) >= 0 || request.ID == ProtocolID.C2M_BuyPvPArticle || request.ID == ProtocolID.C2M_BuyPvEArticle || request.ID == ProtocolID.C2M_PvEGetChest))
				yield return Answer(new C2M_ReloadItemData(), player, null);
			// After a revive, the points (its reply carries none, and the prompt offers the next by them).
			if (player != null && request.ID == ProtocolID.C2M_BattleRebirth)
				yield return PointsData(player);
			if (player == null || (request.ID != ProtocolID.C2M_LoadMainWndData && request.ID != ProtocolID.C2M_CreateRole))
				yield break;
			M2C_GetShopProduct products = (M2C_GetShopProduct)Replies.Create(typeof(M2C_GetShopProduct), player);
			products.ProductType = 7;	// the client's ShopProductType.SpecialProduct
			products.specialProducts = SpecialProducts(player);
			yield return products;
		}

		// The special products as the player's shop lists them (product type 7).
		public static DB_SHOP_ITEM_DATA[] SpecialProducts(Player player)
		{
			List<DB_SHOP_ITEM_DATA> special = new List<DB_SHOP_ITEM_DATA>();
			foreach (DB_SHOP_ITEM_DATA product in s_SpecialProducts)
			{
				DB_SHOP_ITEM_DATA item = (DB_SHOP_ITEM_DATA)Replies.Create(typeof(DB_SHOP_ITEM_DATA), player);
				item.uShopProductID = product.uShopProductID;
				item.uShopProductPrice = item.uShopProductOriginalPrice = product.uShopProductPrice;
				item.uShopItemID = product.uShopItemID;
				item.cShopProductType = product.cShopProductType;
				// Its name as the item table calls what it gives, for the prompts that name it.
				_ITEMDATA_ given = product.cShopProductType == 1 ? _ITEMDATA_.GetData(product.uShopItemID) : null;
				item.pShopProductName = given != null ? given.pName : product.pShopProductName;
				item.uShopProductLimit = 10;
				item.cShopProductCurrency = product.cShopProductCurrency;
				special.Add(item);
			}
			return special.ToArray();
		}

		// The price of a special product (in its currency).
		public static int SpecialPrice(uint id)
		{
			return (int)Array.Find(s_SpecialProducts, p => p.uShopProductID == id).uShopProductPrice;
		}

		const uint Revive = 9005;
		const uint ReviveStone = 1014;

		// A stage's battle as the client plays it (BattleWnd.OpenBattle and its Update): the party at its places
		// against the map's waves, the acting team's hero attacking on each pass until the battle ends.
		static bool StageWon(int seed, uint mapID, CHeroData[] heroes)
		{
			BattleCalc.isBossFight = false;
			BattleCalc.ReSetSpecialSkill();
			ServerBattle battle = new ServerBattle();
			if (!battle.StartNewMapBattle(seed, mapID, ServerBattle.Team(heroes, false), 0f, new byte[0]))
				return false;
			battle.Attack(100000);
			return battle.Won == true;
		}

		// The gear each hero comes with, as the setting pack's hero table names it (weapon, armor).
		public static void DefaultGear(DB_HERO_DATA hero)
		{
			_HERODATA_ row = _HERODATA_.GetData(hero.uXID);
			if (row != null)
			{
				hero.uWeapon = row.uWeapon;
				hero.uArmor = row.uArmor;
			}
		}

		internal static Dictionary<uint, DB_MAP_DATA> Maps(Player player)
		{
			lock (s_Maps)
			{
				Dictionary<uint, DB_MAP_DATA> maps;
				if (!s_Maps.TryGetValue(player.LoginID, out maps))
					s_Maps[player.LoginID] = maps = new Dictionary<uint, DB_MAP_DATA>();
				return maps;
			}
		}

		// The stage's support hero as InviteFriendBattleWnd offers it: the map row's cooperation_hero at its
		// cooperation_herolv, made as the client makes it (none when the row names none).
		static DB_HERO_DATA CooperationHero(Player player, uint mapID)
		{
			_MAPDATA_ map = _GAMEDATA_<uint, _MAPDATA_>.GetData(mapID);
			_HERODATA_ hero = map != null && map.uCooperationHeroLv != 0 ? _GAMEDATA_<uint, _HERODATA_>.GetData(map.uCooperationHero) : null;
			return hero != null ? CalculationsData.HeroTurntoDBHero(hero, player.LoginID, map.uCooperationHeroLv) : null;
		}

		// The heroes of the party of that number (or of the given members, in the party's order) at their
		// places; the first place the client marks -1 is the helper's: the stage's support hero, or another
		// player's leader as its row offered it (before the arena's guide the client marks a second place
		// too, PartyObj.SetData).
		static CHeroData[] PartyHeroes(Player player, long[] members, byte partyNum = 0, DB_HERO_DATA helper = null)
		{
			DB_PARTY party = player.Parties[partyNum];
			long[] ids = members ?? new long[] { party.lMain1, party.lMain3, party.lMain2, party.lMain4, party.lSub1, party.lSub2 };
			byte[] places = { 1, 3, 2, 4, 5, 6 };	// CTeamPos Main_1, Main_3, Main_2, Main_4, Sub_1, Sub_2
			List<CHeroData> heroes = new List<CHeroData>();
			for (int i = 0; i < ids.Length && i < places.Length; i++)
			{
				DB_HERO_DATA hero = ids[i] == -1 && helper != null && Array.IndexOf(ids, -1L) == i ? helper : player.Heroes.Find(h => h.lUniqID == ids[i]);
				if (hero == null || ids[i] == 0)
					continue;
				CHeroData data = new CHeroData();
				data.uXid = hero.uXID;
				data.nLevel = hero.nLevel;
				data.uWeapon = hero.uWeapon;
				data.uWReinHP = hero.uWReinHP;
				data.uWReinATK = hero.uWReinATK;
				data.uWReinDEF = hero.uWReinDEF;
				data.uWReinCRIT = hero.uWReinCRIT;
				data.uArmor = hero.uArmor;
				data.uAReinHP = hero.uAReinHP;
				data.uAReinATK = hero.uAReinATK;
				data.uAReinDEF = hero.uAReinDEF;
				data.uAReinCRIT = hero.uAReinCRIT;
				data.uSPNameXID = hero.uSPNameXID;
				data.cTeamPos = places[i];
				data.aTechBonus = new TechBonus();
				heroes.Add(data);
			}
			return heroes.ToArray();
		}

		public static M2C_AccResData AccResData(Player player)
		{
			M2C_AccResData data = new M2C_AccResData();
			data.nLevel = player.Level;
			data.nMoney = player.Money;
			data.lExp = player.Exp;
			data.nMeltingPotExp = player.MeltingPotExp;
			data.nAchievement = player.Achievement;
			data.nCasinoCoin = player.CasinoCoin;
			data.nCharm = player.Charm;
			data.nRecyclingPoint = player.RecyclingPoint;
			data.nLink = player.Link;
			data.nLinkBox = player.LinkBox;
			data.lLastAPTime = player.LastAPTime;
			return data;
		}

		public static M2C_PointsData PointsData(Player player)
		{
			M2C_PointsData data = new M2C_PointsData();
			data.nFreePoints = player.FreePoints;
			data.nTotalFreePoints = player.FreePoints;
			return data;
		}
	}
}
