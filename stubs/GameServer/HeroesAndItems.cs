// Stands in for the game's server: the replies of the hero requests (level-up from the melting
// pot by the exp table, feeding and selling heroes, rank-up and awakening) worked out from the
// player's heroes and items by the setting pack's tables, as the client's windows preview them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class HeroesAndItems
	{
		// The melting pot's cap outside the CH, TI and JP regions (the client's GetMaxMelitingPotExp).
		const int MeltingPotMax = 20000;
		static readonly object s_Lock = new object();

		// The setting pack's tables, loaded once unless a client in this process has loaded them.
		public static void LoadTables()
		{
			lock (s_Lock)
			{
				if (_EXPDATA_.g_HeroExp != null)
					return;
				string root = Program.FindRoot();
				string[] heroes = root == null ? new string[0] : Directory.GetFiles(Path.Combine(root, "002_Oblefen", "Data"), "hero.xml", SearchOption.AllDirectories);
				if (heroes.Length == 0)
					return;
				string folder = Path.GetDirectoryName(heroes[0]);
				_GAMEDATA_.LoadDataFromXML(name => File.Exists(Path.Combine(folder, name + ".xml")) ? new XmlTextReader(Path.Combine(folder, name + ".xml")) : null);
			}
		}

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player)
		{
			if (player == null)
				return null;
			LoadTables();
			switch (request.ID)
			{
			case ProtocolID.C2M_LevelUpHero:
				return LevelUp((C2M_LevelUpHero)request, player);
			case ProtocolID.C2M_EatHero:
				{
					C2M_EatHero req = (C2M_EatHero)request;
					M2C_EatHero reply = new M2C_EatHero();
					reply.login_id = player.LoginID;
					List<DB_HERO_DATA> fed = FindHeroes(player, req.HeroUniqIDs);
					int cost = fed == null ? 0 : _HERODATA_.GetMeltingCostMoney(fed.ToArray());
					if (fed == null || (req.cType != (byte)C2M_EatHero.COST_TYPE.MONEY && req.cType != (byte)C2M_EatHero.COST_TYPE.POINT))
						reply.cResultType = (byte)C2M_EatHero.COST_TYPE.F_NO_HERO;
					else if (fed.Exists(h => !h.CanFire() || !_HERODATA_.CanEat(h.uXID)))
						reply.cResultType = (byte)C2M_EatHero.COST_TYPE.F_CANT_EAT_HERO;
					else if (req.cType == (byte)C2M_EatHero.COST_TYPE.MONEY && player.Money < cost)
						reply.cResultType = (byte)C2M_EatHero.COST_TYPE.F_NOT_ENOUGH_MONEY;
					else
					{
						// Paid in points, the pot's price is the special product 5001's, which the stand-in does not offer.
						if (req.cType == (byte)C2M_EatHero.COST_TYPE.MONEY)
							player.Money -= cost;
						reply.nExp = (int)(_HERODATA_.GetMeltingExp(fed.ToArray(), (C2M_EatHero.COST_TYPE)req.cType) * (1 + _WORKSHOPDATA_.GetTechBonus(new uint[0]).fMeltingPotChangeExpAdd));
						player.MeltingPotExp = Math.Min(player.MeltingPotExp + reply.nExp, MeltingPotMax + (int)_WORKSHOPDATA_.GetTechBonus(new uint[0]).fMeltingPotMaxAdd);
						player.Heroes.RemoveAll(fed.Contains);
						reply.removeHeroUID = req.HeroUniqIDs;
						reply.cResultType = req.cType;
					}
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.pointsData = HeroesAndStages.PointsData(player);
					return reply;
				}
			case ProtocolID.C2M_FireHero:
				{
					// The sold heroes leave the client's list by M2C_DeleteHero; M2C_FireHero follows with the money.
					C2M_FireHero req = (C2M_FireHero)request;
					M2C_DeleteHero reply = new M2C_DeleteHero();
					List<DB_HERO_DATA> sold = FindHeroes(player, req.lUniqID);
					if (sold == null || sold.Exists(h => !h.CanFire() || !_HERODATA_.CanDelete(h.uXID) || !_HERODATA_.CanSell(h.uXID)))
						return null;
					player.Money += _HERODATA_.GetTotalMoney(sold.ToArray());
					player.Charm += _HERODATA_.GetTotalCharm(sold.ToArray());
					player.Heroes.RemoveAll(sold.Contains);
					reply.HerolUniqIDs = req.lUniqID;
					return reply;
				}
			case ProtocolID.C2M_RankUp:
				{
					C2M_RankUp req = (C2M_RankUp)request;
					M2C_RankUp reply = new M2C_RankUp();
					DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lRankUpHeroUID);
					_HERODATA_ data = hero == null ? null : _HERODATA_.GetData(hero.uXID);
					// The price is waived until the rank-up lesson is done, as the window shows it.
					int cost = (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP) == 0 ? 0 : C2M_RankUp.COST_MONEY;
					if (data == null)
						reply.cType = (byte)C2M_RankUp.RankUpType.F_NO_HERO;
					else if (data.uRankUp == 0 || _HERODATA_.GetData(data.uRankUp) == null)
						reply.cType = (byte)C2M_RankUp.RankUpType.F_CANT_RANKUP;
					else if (player.Money < cost)
						reply.cType = (byte)C2M_RankUp.RankUpType.F_NOT_ENOUGH_MONEY;
					else if (TakeItems(player, data.uRankUpItems, data.nRankUpItemNum) == null)
						reply.cType = (byte)C2M_RankUp.RankUpType.F_NOT_ENOUGH_ITEMS;
					else
					{
						player.Money -= cost;
						hero.uXID = data.uRankUp;
						reply.cType = (byte)C2M_RankUp.RankUpType.Success;
					}
					reply.HeroDBdata = hero ?? new DB_HERO_DATA();
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.itemData = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_AwakeningRankUp:
				{
					// Awakening takes its table items, or the special item 6177 (6178 for the magic one) in their place.
					C2M_AwakeningRankUp req = (C2M_AwakeningRankUp)request;
					M2C_AwakeningRankUp reply = new M2C_AwakeningRankUp();
					reply.lRankUpHeroUID = req.lRankUpHeroUID;
					reply.cType = req.cType;
					DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lRankUpHeroUID);
					_HERODATA_ data = hero == null ? null : _HERODATA_.GetData(hero.uXID);
					bool magic = req.GetAndSetType == C2M_AwakeningRankUp.AwakeningRankUpType.Magic_Awakening;
					uint target = data == null ? 0 : magic ? data.uRankUp3 : data.uRankUp2;
					List<DB_ITEM_DATA> taken = null;
					if (data == null)
						reply.cResult = (byte)M2C_AwakeningRankUp.RankUpResult.F_NO_HERO;
					else if (data.cRank < _HERODATA_.HERO_LIMIT_UP || target == 0 || _HERODATA_.GetData(target) == null)
						reply.cResult = (byte)M2C_AwakeningRankUp.RankUpResult.F_CANT_RANKUP;
					else if ((taken = req.bUseSpecilItem ? TakeItems(player, new uint[] { magic ? 6178u : 6177u }, new int[] { 1 }) : TakeItems(player, magic ? data.uRankUp3Items : data.uRankUp2Items, magic ? data.uRankUp3ItemNum : data.uRankUp2ItemNum)) == null)
						reply.cResult = (byte)M2C_AwakeningRankUp.RankUpResult.F_NOT_ENOUGH_ITEMS;
					else
					{
						hero.uXID = target;
						reply.cResult = (byte)M2C_AwakeningRankUp.RankUpResult.Success;
					}
					reply.HeroDBdata = hero ?? new DB_HERO_DATA();
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.itemData = taken == null ? new DB_ITEM_DATA[0] : taken.ToArray();
					return reply;
				}
			}
			return null;
		}

		// What the server sends on its own after a reply: the money of sold heroes after their removal.
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			if (player == null || request.ID != ProtocolID.C2M_FireHero)
				yield break;
			M2C_FireHero fired = new M2C_FireHero();
			fired.aAccResData = HeroesAndStages.AccResData(player);
			yield return fired;
		}

		// A level-up spends the pot's exp up to the next level, or (MAXLEVELUP) to the highest level
		// that the pot and the hero's rank allow, at least one.
		static M2C_UpdataLevelUp LevelUp(C2M_LevelUpHero req, Player player)
		{
			M2C_UpdataLevelUp reply = new M2C_UpdataLevelUp();
			DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lUniqID);
			_HERODATA_ data = hero == null ? null : _HERODATA_.GetData(hero.uXID);
			if (data == null)
				reply.cResultType = (byte)C2M_LevelUpHero.HeroLeveUpType.F_NO_HERO;
			else
			{
				reply.lExpOld = hero.lExp;
				reply.nLevelOld = hero.nLevel;
				int max = data.GetLvMax(data.cRank, data.cRankType, player.Level);
				int level = hero.nLevel + 1;
				if (req.type == (byte)C2M_LevelUpHero.HeroLeveUpType.MAXLEVELUP)
					level = Math.Max(level, _EXPDATA_.g_HeroExp.FindLevel(hero.lExp + player.MeltingPotExp));
				level = Math.Min(level, max);
				long need = Math.Max(0, _EXPDATA_.g_HeroExp.GetExp(level) - hero.lExp);
				if (req.type != (byte)C2M_LevelUpHero.HeroLeveUpType.LEVELUP && req.type != (byte)C2M_LevelUpHero.HeroLeveUpType.MAXLEVELUP)
					reply.cResultType = (byte)C2M_LevelUpHero.HeroLeveUpType.F_ERROR_TYPE;
				else if (hero.nLevel >= max)
					reply.cResultType = (byte)C2M_LevelUpHero.HeroLeveUpType.F_MAX_LEVEL;
				else if (need > player.MeltingPotExp)
					reply.cResultType = (byte)C2M_LevelUpHero.HeroLeveUpType.F_NO_EXP;
				else
				{
					player.MeltingPotExp -= (int)need;
					hero.lExp += need;
					hero.nLevel = level;
					reply.cResultType = req.type;
					reply.bUpdateSuccess = true;
				}
			}
			reply.HeroData = hero ?? new DB_HERO_DATA();
			reply.accResData = HeroesAndStages.AccResData(player);
			return reply;
		}

		// The player's heroes of these ids, or null when one is not the player's.
		static List<DB_HERO_DATA> FindHeroes(Player player, long[] ids)
		{
			List<DB_HERO_DATA> heroes = new List<DB_HERO_DATA>();
			foreach (long id in ids ?? new long[0])
			{
				DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == id);
				if (hero == null || heroes.Contains(hero))
					return null;
				heroes.Add(hero);
			}
			return heroes.Count > 0 ? heroes : null;
		}

		// Takes nums[i] of each item ids[i] (id 0 takes nothing) and returns the changed items (a used-up
		// one with count 0), or null, taking nothing, when the player has too few.
		public static List<DB_ITEM_DATA> TakeItems(Player player, uint[] ids, int[] nums)
		{
			for (int i = 0; i < ids.Length; i++)
			{
				if (ids[i] != 0 && Count(player, ids[i]) < nums[i])
					return null;
			}
			List<DB_ITEM_DATA> changed = new List<DB_ITEM_DATA>();
			for (int i = 0; i < ids.Length; i++)
			{
				int left = ids[i] == 0 ? 0 : nums[i];
				foreach (DB_ITEM_DATA item in player.Items.FindAll(it => it.uXID == ids[i]))
				{
					if (left <= 0)
						break;
					uint taken = (uint)Math.Min(left, (int)item.uNum);
					item.uNum -= taken;
					left -= (int)taken;
					changed.Add(item);
				}
			}
			player.Items.RemoveAll(it => it.uNum == 0);
			return changed;
		}

		static int Count(Player player, uint id)
		{
			int count = 0;
			foreach (DB_ITEM_DATA item in player.Items)
			{
				if (item.uXID == id)
					count += (int)item.uNum;
			}
			return count;
		}
	}
}
