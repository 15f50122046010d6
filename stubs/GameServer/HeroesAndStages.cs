// Stands in for the game's server: the replies of hero level-up, item reload, party saving, stage
// battles and their verification that carry the player's own heroes, items, party, resources and
// cleared maps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class HeroesAndStages
	{
		// The maps each player has cleared (by login id), with their rate.
		static readonly Dictionary<long, Dictionary<uint, DB_MAP_DATA>> s_Maps = new Dictionary<long, Dictionary<uint, DB_MAP_DATA>>();
		static readonly Random s_Random = new Random();

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player)
		{
			if (player == null)
				return null;
			switch (request.ID)
			{
			case ProtocolID.C2M_LevelUpHero:
				{
					C2M_LevelUpHero req = (C2M_LevelUpHero)request;
					M2C_UpdataLevelUp reply = new M2C_UpdataLevelUp();
					DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lUniqID);
					reply.accResData = AccResData(player);
					if (hero == null)
					{
						reply.cResultType = (byte)C2M_LevelUpHero.HeroLeveUpType.F_NO_HERO;
						return reply;
					}
					reply.lExpOld = hero.lExp;
					reply.nLevelOld = hero.nLevel;
					hero.nLevel++;
					reply.cResultType = (byte)C2M_LevelUpHero.HeroLeveUpType.LEVELUP;
					reply.bUpdateSuccess = true;
					reply.HeroData = hero;
					return reply;
				}
			case ProtocolID.C2M_ReloadItemData:
				{
					M2C_ReloadItemData reply = new M2C_ReloadItemData();
					reply.ItemData = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_SaveParty:
				{
					// The client lists the places as Main1, Main3, Main2, Main4, Sub1, Sub2.
					C2M_SaveParty req = (C2M_SaveParty)request;
					long[] ids = req.HeroUniqIDs ?? new long[0];
					DB_PARTY party = player.Party;
					party.lAID = player.LoginID;
					party.cNum = req.cPartyNum;
					party.lMain1 = ids.Length > 0 ? ids[0] : 0;
					party.lMain3 = ids.Length > 1 ? ids[1] : 0;
					party.lMain2 = ids.Length > 2 ? ids[2] : 0;
					party.lMain4 = ids.Length > 3 ? ids[3] : 0;
					party.lSub1 = ids.Length > 4 ? ids[4] : 0;
					party.lSub2 = ids.Length > 5 ? ids[5] : 0;
					M2C_SaveParty reply = new M2C_SaveParty();
					reply.LogParty = new DB_PARTY[] { party };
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
					reply.accResData = AccResData(player);
					reply.RightHeros = PartyHeroes(player, req.lPartyMembers != null && req.lPartyMembers.Length > 0 ? req.lPartyMembers : null);
					return reply;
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
					reply.AccResData = AccResData(player);
					reply.PointsData = PointsData(player);
					return reply;
				}
			}
			return null;
		}

		// The products bought with points that the client finds by id (the hero slot 9003, the battle revive 9005, the item slot 211,
		// the stamina drinks 101 to 103 of the AP recovery window, the daily gift's sign ticket 9013).
		static readonly uint[] s_SpecialProducts = { 9003, 9005, 211, 101, 102, 103, 9013 };

		// What the server sends on its own after a reply: the special products with the main window's data,
		// or with the new role's data in the session where the role is created.
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			if (player == null || (request.ID != ProtocolID.C2M_LoadMainWndData && request.ID != ProtocolID.C2M_CreateRole))
				yield break;
			M2C_GetShopProduct products = (M2C_GetShopProduct)Replies.Create(typeof(M2C_GetShopProduct), player);
			products.ProductType = 7;	// the client's ShopProductType.SpecialProduct
			List<DB_SHOP_ITEM_DATA> special = new List<DB_SHOP_ITEM_DATA>();
			foreach (uint id in s_SpecialProducts)
			{
				DB_SHOP_ITEM_DATA item = (DB_SHOP_ITEM_DATA)Replies.Create(typeof(DB_SHOP_ITEM_DATA), player);
				item.uShopProductID = id;
				item.uShopProductPrice = 50;
				item.uShopProductLimit = 10;
				item.cShopProductCurrency = (byte)DB_SHOP_ITEM_DATA.Currency.POINTS;
				special.Add(item);
			}
			products.specialProducts = special.ToArray();
			yield return products;
		}

		// The gear each hero comes with, as the setting pack's hero table names it (weapon, armor).
		static Dictionary<uint, uint[]> s_Gear;

		public static void DefaultGear(DB_HERO_DATA hero)
		{
			lock (s_Maps)
			{
				if (s_Gear == null)
				{
					s_Gear = new Dictionary<uint, uint[]>();
					string root = Program.FindRoot();
					string[] tables = root == null ? new string[0] : Directory.GetFiles(Path.Combine(root, "002_Oblefen", "Data"), "hero.xml", SearchOption.AllDirectories);
					if (tables.Length > 0)
					{
						XmlDocument doc = new XmlDocument();
						doc.Load(tables[0]);
						foreach (XmlElement row in doc.GetElementsByTagName("row"))
						{
							uint id, weapon, armor;
							if (uint.TryParse(row.GetAttribute("id"), out id) && uint.TryParse(row.GetAttribute("weapon"), out weapon) && uint.TryParse(row.GetAttribute("armor"), out armor))
								s_Gear[id] = new uint[] { weapon, armor };
						}
					}
				}
				uint[] gear;
				if (s_Gear.TryGetValue(hero.uXID, out gear))
				{
					hero.uWeapon = gear[0];
					hero.uArmor = gear[1];
				}
			}
		}

		static Dictionary<uint, DB_MAP_DATA> Maps(Player player)
		{
			lock (s_Maps)
			{
				Dictionary<uint, DB_MAP_DATA> maps;
				if (!s_Maps.TryGetValue(player.LoginID, out maps))
					s_Maps[player.LoginID] = maps = new Dictionary<uint, DB_MAP_DATA>();
				return maps;
			}
		}

		// The heroes of the party (or of the given members, in the party's order) at their places.
		static CHeroData[] PartyHeroes(Player player, long[] members)
		{
			DB_PARTY party = player.Party;
			long[] ids = members ?? new long[] { party.lMain1, party.lMain3, party.lMain2, party.lMain4, party.lSub1, party.lSub2 };
			byte[] places = { 1, 3, 2, 4, 5, 6 };	// CTeamPos Main_1, Main_3, Main_2, Main_4, Sub_1, Sub_2
			List<CHeroData> heroes = new List<CHeroData>();
			for (int i = 0; i < ids.Length && i < places.Length; i++)
			{
				DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == ids[i]);
				if (hero == null || ids[i] <= 0)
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
			data.nCharm = player.Charm;
			data.lLastAPTime = player.CreatedTicks - TimeSpan.TicksPerDay;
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
