// Stands in for the game's server: the replies of the hero requests (level-up from the melting
// pot by the exp table, feeding and selling heroes, rank-up and awakening, a hero's lock and awakened
// pictures), the equipment and item requests (changing gear, melting items, combining, workshop
// research) and the princess's (her lessons and the interactions bought for them), worked out from
// the player's heroes and items by the setting pack's tables, as the client's windows preview them.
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
		static readonly Random s_Random = new Random();

		// The setting pack's tables, loaded once unless a client in this process has loaded them.
		public static void LoadTables()
		{
			lock (s_Lock)
			{
				if (_EXPDATA_.g_HeroExp != null)
					return;
				string heroes = Program.DataFile("hero.xml");
				if (heroes == null)
					return;
				string folder = Path.GetDirectoryName(heroes);
				_GAMEDATA_.LoadDataFromXML(name => File.Exists(Path.Combine(folder, name + ".xml")) ? new XmlTextReader(Path.Combine(folder, name + ".xml")) : null);
			}
		}

		// The melting's exp, raised by the researched techs' bonus, poured into the melting pot up to its
		// cap (raised by the techs too); the raised exp is returned.
		public static int AddPotExp(Player player, int baseExp)
		{
			TechBonus bonus = _WORKSHOPDATA_.GetTechBonus(player.Techs.ToArray());
			int exp = (int)(baseExp * (1 + bonus.fMeltingPotChangeExpAdd));
			player.MeltingPotExp = Math.Min(player.MeltingPotExp + exp, MeltingPotMax + (int)bonus.fMeltingPotMaxAdd);
			return exp;
		}

		// The requests answered here.
		static readonly ProtocolID[] s_Requests = { ProtocolID.C2M_LevelUpHero, ProtocolID.C2M_EatHero, ProtocolID.C2M_FireHero, ProtocolID.C2M_RankUp, ProtocolID.C2M_AwakeningRankUp,
			ProtocolID.C2M_EquipItem, ProtocolID.C2M_ItemMeltingPot, ProtocolID.C2M_CombineItem, ProtocolID.C2M_TechResearch, ProtocolID.C2M_PrincessMaker, ProtocolID.C2M_BuyInteractiveTimes, ProtocolID.C2M_UseItem,
			ProtocolID.C2M_LockHero, ProtocolID.C2M_AwakeSetHero, ProtocolID.C2M_AwakeSDSetHero };

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player)
		{
			if (player == null || Array.IndexOf(s_Requests, request.ID) < 0)
				return null;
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
						reply.nExp = AddPotExp(player, _HERODATA_.GetMeltingExp(fed.ToArray(), (C2M_EatHero.COST_TYPE)req.cType));
						player.Heroes.RemoveAll(fed.Contains);
						reply.removeHeroUID = req.HeroUniqIDs;
						reply.cResultType = req.cType;
					}
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.pointsData = HeroesAndStages.PointsData(player);
					return reply;
				}
			case ProtocolID.C2M_LockHero:
				{
					// The hero detail window's lock and awakened pictures, sent as it closes: kept on the player's hero.
					C2M_LockHero req = (C2M_LockHero)request;
					DB_HERO_DATA[] heroes = SetHeroFlag(player, req.lUniqID, DB_HERO_DATA.FLAG_LOCK, req.bLock);
					return new M2C_LockHeroResult { HeroDatas = heroes, GetAndSetResult = heroes.Length > 0 ? M2C_LockHeroResult.RESULT.OK : M2C_LockHeroResult.RESULT.NO_HERO };
				}
			case ProtocolID.C2M_AwakeSetHero:
				{
					C2M_AwakeSetHero req = (C2M_AwakeSetHero)request;
					DB_HERO_DATA[] heroes = SetHeroFlag(player, req.lUniqID, DB_HERO_DATA.FLAG_AWAKE_SET, req.bAwakeSet);
					return new M2C_AwakeSetHeroResult { HeroDatas = heroes, cResult = (byte)(heroes.Length > 0 ? M2C_AwakeSetHeroResult.RESULT.OK : M2C_AwakeSetHeroResult.RESULT.NO_HERO) };
				}
			case ProtocolID.C2M_AwakeSDSetHero:
				{
					C2M_AwakeSDSetHero req = (C2M_AwakeSDSetHero)request;
					DB_HERO_DATA[] heroes = SetHeroFlag(player, req.lUniqID, DB_HERO_DATA.FLAG_AWAKE_SD_SET, req.bAwakeSDSet);
					return new M2C_AwakeSDSetHeroResult { HeroDatas = heroes, cResult = (byte)(heroes.Length > 0 ? M2C_AwakeSDSetHeroResult.RESULT.OK : M2C_AwakeSDSetHeroResult.RESULT.NO_HERO) };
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
			case ProtocolID.C2M_UseItem:
				{
					// A box (item type 3) opened, as many as asked: each gives one of its special item
					// row's items, drawn by their probs; other items are used elsewhere.
					C2M_UseItem req = (C2M_UseItem)request;
					DB_ITEM_DATA item = player.Items.Find(i => i.lUniqID == req.lUniqID);
					_ITEMDATA_ itemData = item == null ? null : _ITEMDATA_.GetData(item.uXID);
					if (itemData == null || itemData.cType != 3)
						return null;
					_SPECIALITEMDATA_ box = _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint)itemData.nSPVal);
					M2C_UseItem reply = new M2C_UseItem();
					int total = 0;
					for (int i = 0; box != null && i < box.nItem.Length; i++)
						total += box.nItem[i] > 0 ? box.nProbs[i] : 0;
					if (total <= 0 || req.uUseNum == 0 || TakeItems(player, new uint[] { item.uXID }, new int[] { (int)req.uUseNum }) == null)
					{
						reply.cResult = (byte)M2C_UseItem.RESULT.DATA_ERROR;
						return reply;
					}
					List<string> gifts = new List<string>();
					for (int n = 0; n < req.uUseNum; n++)
					{
						int draw = s_Random.Next(total);
						int i = 0;
						while (box.nItem[i] <= 0 || (draw -= box.nProbs[i]) >= 0)
							i++;
						HeroesAndStages.GiveItem(player, (uint)box.nItem[i], 1);
						gifts.Add(_ITEMDATA_.GetData((uint)box.nItem[i]).pName);
					}
					reply.pComment = string.Join("\n", gifts);
					reply.UpdateItem = player.Items.ToArray();
					reply.aAccResData = HeroesAndStages.AccResData(player);
					return reply;
				}
			case ProtocolID.C2M_RankUp:
				{
					C2M_RankUp req = (C2M_RankUp)request;
					M2C_RankUp reply = new M2C_RankUp();
					// The price is waived until the rank-up lesson is done, as the window shows it.
					int cost = (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.TEACH_HERO_RANK_UP) == 0 ? 0 : C2M_RankUp.COST_MONEY;
					DB_HERO_DATA hero;
					List<DB_ITEM_DATA> taken;
					reply.cType = RankUp(player, req.lRankUpHeroUID, cost, out hero, out taken);
					reply.HeroDBdata = hero ?? new DB_HERO_DATA();
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.itemData = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_AwakeningRankUp:
				{
					// Awakening takes special product 9012's price in money and its table items, or the special item
					// 6177 (6178 for the magic one) in their place.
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
					else if (player.Money < HeroesAndStages.SpecialPrice(9012))
						reply.cResult = (byte)M2C_AwakeningRankUp.RankUpResult.F_NOT_ENOUGH_MONEY;
					else if ((taken = req.bUseSpecilItem ? TakeItems(player, new uint[] { magic ? 6178u : 6177u }, new int[] { 1 }) : TakeItems(player, magic ? data.uRankUp3Items : data.uRankUp2Items, magic ? data.uRankUp3ItemNum : data.uRankUp2ItemNum)) == null)
						reply.cResult = (byte)M2C_AwakeningRankUp.RankUpResult.F_NOT_ENOUGH_ITEMS;
					else
					{
						player.Money -= HeroesAndStages.SpecialPrice(9012);
						hero.uXID = target;
						reply.cResult = (byte)M2C_AwakeningRankUp.RankUpResult.Success;
					}
					reply.HeroDBdata = hero ?? new DB_HERO_DATA();
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.itemData = taken == null ? new DB_ITEM_DATA[0] : taken.ToArray();
					return reply;
				}
			case ProtocolID.C2M_EquipItem:
				{
					// The item's gear goes on the hero; the gear taken off goes back into the bag as its item.
					C2M_EquipItem req = (C2M_EquipItem)request;
					M2C_EquipItem reply = new M2C_EquipItem();
					reply.cEquipType = req.cEquipType;
					DB_HERO_DATA hero = req.aHeroDBData == null ? null : player.Heroes.Find(h => h.lUniqID == req.aHeroDBData.lUniqID);
					_HERODATA_ data = hero == null ? null : _HERODATA_.GetData(hero.uXID);
					DB_ITEM_DATA item = req.aChangeEquipItemData == null ? null : player.Items.Find(i => i.lUniqID == req.aChangeEquipItemData.lUniqID);
					_ITEMDATA_ itemData = item == null ? null : _ITEMDATA_.GetData(item.uXID);
					_EQUIPDATA_ equip = itemData == null || itemData.cType != (byte)_ITEMDATA_.Type.EQUIP ? null : _EQUIPDATA_.GetData((uint)itemData.nSPVal);
					if (data == null)
						reply.cResult = (byte)M2C_EquipItem.Result.HERO_ERROR;
					else if (equip == null || equip.cType != req.cEquipType)
						reply.cResult = (byte)M2C_EquipItem.Result.ITEM_ERROR;
					else if (equip.cAttrib != data.cAttrib)
						reply.cResult = (byte)M2C_EquipItem.Result.ITEM_ATTRIB;
					else if (player.Money < _EQUIPDATA_.GetChangeCostMoney(equip))
						reply.cResult = (byte)M2C_EquipItem.Result.NO_MONEY_CAN_PAY;
					else
					{
						player.Money -= _EQUIPDATA_.GetChangeCostMoney(equip);
						TakeItems(player, new uint[] { item.uXID }, new int[] { 1 });
						bool weapon = equip.cType == (byte)_EQUIPDATA_.Type.WEAPON;
						uint old = weapon ? hero.uWeapon : hero.uArmor;
						foreach (_ITEMDATA_ row in _ITEMDATA_.GetDataList())
						{
							if (row.cType == (byte)_ITEMDATA_.Type.EQUIP && row.nSPVal == old)
							{
								HeroesAndStages.GiveItem(player, row.id, 1);
								break;
							}
						}
						if (weapon)
							hero.uWeapon = equip.id;
						else
							hero.uArmor = equip.id;
						reply.cResult = (byte)M2C_EquipItem.Result.SUCCESS;
					}
					reply.aHeroDBData = hero ?? new DB_HERO_DATA();
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.pointsData = HeroesAndStages.PointsData(player);
					return reply;
				}
			case ProtocolID.C2M_ItemMeltingPot:
				{
					// Each item's recycling points for the money of its rank, the points up to their limit.
					C2M_ItemMeltingPot req = (C2M_ItemMeltingPot)request;
					M2C_ItemMeltingPot reply = new M2C_ItemMeltingPot();
					int cost = 0;
					List<uint> ids = new List<uint>();
					List<int> nums = new List<int>();
					for (int i = 0; i < req.lItemUqIDs.Length && i < req.nNums.Length; i++)
					{
						DB_ITEM_DATA item = player.Items.Find(it => it.lUniqID == req.lItemUqIDs[i]);
						_ITEMDATA_ data = item == null ? null : _ITEMDATA_.GetData(item.uXID);
						if (data == null || data.nRecyclingPoint <= 0 || req.nNums[i] <= 0 || req.nNums[i] > item.uNum)
						{
							reply.result = 2;
							return reply;
						}
						cost += data.GetItemMeltingCostMoney(req.nNums[i]);
						reply.nAddRecycPoints += data.nRecyclingPoint * req.nNums[i];
						ids.Add(item.uXID);
						nums.Add(req.nNums[i]);
					}
					if (player.Money < cost)
						reply.result = 1;
					else
					{
						player.Money -= cost;
						TakeItems(player, ids.ToArray(), nums.ToArray());
						player.RecyclingPoint = Math.Min(player.RecyclingPoint + reply.nAddRecycPoints, RecyclingPointMax);
					}
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.itemDBDatas = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_CombineItem:
				{
					// A recipe takes its materials and its price Num times: consume type 1 in money, 2 in link points
					// (the combine window's cost labels), which the stand-in's player does not earn.
					C2M_CombineItem req = (C2M_CombineItem)request;
					M2C_CombineItem reply = new M2C_CombineItem();
					_COMBINEDATA_ data = _COMBINEDATA_.GetData(req.ItemID);
					int num = Math.Max(req.Num, 1);
					int price = data == null ? 0 : data.nConsumeTatal * num;
					List<DB_ITEM_DATA> taken = null;
					if (data == null || _ITEMDATA_.GetData(data.uCombineItemID) == null)
						reply.cType = (byte)C2M_CombineItem.CombineType.F_CANT_COMBINE;
					else if (data.uLimitCharID != 0 && !player.Heroes.Exists(h => _HERODATA_.GetData(h.uXID) != null && _HERODATA_.GetData(h.uXID).uPicid == req.HeroID))
						reply.cType = (byte)C2M_CombineItem.CombineType.F_NO_HERO;
					else if ((data.uConsumeType == 1 && player.Money < price) || (data.uConsumeType == 2 && price > 0))
						reply.cType = (byte)C2M_CombineItem.CombineType.F_NOT_ENOUGH_MONEY;
					else if ((taken = TakeItems(player, data.uItemID, Array.ConvertAll(data.nNums, n => n * num))) == null)
						reply.cType = (byte)C2M_CombineItem.CombineType.F_NOT_ENOUGH_ITEMS;
					else
					{
						if (data.uConsumeType == 1)
							player.Money -= price;
						// The recipe's odds are in percent; a failed combine spends its materials and price too.
						bool made = s_Random.NextDouble() * 100 < data.fOdds;
						if (made)
							taken.Add(HeroesAndStages.GiveItem(player, data.uCombineItemID, num));
						reply.cType = (byte)(made ? C2M_CombineItem.CombineType.SUCCESS : C2M_CombineItem.CombineType.FAILURE);
					}
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.itemData = taken == null ? new DB_ITEM_DATA[0] : taken.ToArray();
					return reply;
				}
			case ProtocolID.C2M_TechResearch:
				{
					// The next level of a tech (tech * 100 + level) for the player's tech points and its price.
					C2M_TechResearch req = (C2M_TechResearch)request;
					M2C_TechResearch reply = new M2C_TechResearch();
					reply.TechData = new DB_TECH_DATA();
					reply.TechData.lAccID = player.LoginID;
					reply.TechData.uTechID = req.uTechID;
					_WORKSHOPDATA_ data = _WORKSHOPDATA_.GetData(req.uTechID);
					uint used = 0;
					foreach (uint tech in player.Techs)
						used += _WORKSHOPDATA_.GetData(tech) != null && _WORKSHOPDATA_.GetData(tech).ShopType == _WORKSHOPDATA_.SHOP_TYPE.PERSONAL ? _WORKSHOPDATA_.GetData(tech).uNeedTechPoint : 0;
					if (data == null)
						reply.cType = (byte)C2M_TechResearch.TYPE.F_TECH_NOT_FOUND;
					else if (!data.bOpen || player.Techs.Contains(req.uTechID))
						reply.cType = (byte)C2M_TechResearch.TYPE.F_TECH_NOT_OPENED;
					else if (data.ShopType != _WORKSHOPDATA_.SHOP_TYPE.PERSONAL)
						reply.cType = (byte)C2M_TechResearch.TYPE.F_SHOP_TYPE;
					else if ((data.uLv > 1 && !player.Techs.Contains(req.uTechID - 1)) || (data.uPreWork != 0 && !player.Techs.Contains(data.uPreWork)) || (data.uPreWork2 != 0 && !player.Techs.Contains(data.uPreWork2)))
						reply.cType = (byte)C2M_TechResearch.TYPE.F_PRETECH_NOT_REACHED;
					else if (_EXPDATA_.g_TechPoint.GetExp(player.Level) < used + data.uNeedTechPoint)
						reply.cType = (byte)C2M_TechResearch.TYPE.F_TECHPOINT_NOT_ENOUGH;
					else if (player.Money < data.uNeedMoney)
						reply.cType = (byte)C2M_TechResearch.TYPE.F_MONEY_NOT_ENOUGH;
					else if (player.FreePoints < data.uNeedPoint)
						reply.cType = (byte)C2M_TechResearch.TYPE.F_POINT_NOT_ENOUGH;
					else
					{
						player.Money -= (int)data.uNeedMoney;
						player.FreePoints -= (int)data.uNeedPoint;
						player.Techs.Add(req.uTechID);
						reply.cType = (byte)C2M_TechResearch.TYPE.SUCCESS;
					}
					return reply;
				}
			case ProtocolID.C2M_PrincessMaker:
				{
					// A lesson, or a stroke of her head (InteractiveWnd's Head), spends one of the day's interactions
					// and raises the princess's feeling for the hero.
					C2M_PrincessMaker req = (C2M_PrincessMaker)request;
					M2C_PrincessMaker reply = new M2C_PrincessMaker();
					reply.bAction = req.bAction;
					DB_HERO_FEELING feeling = Feeling(player, req.uXID);
					if (feeling == null || req.bAction < (byte)C2M_PrincessMaker.TYPE.RACE || req.bAction > (byte)C2M_PrincessMaker.TYPE.Head)
						reply.result = 3;
					else if (player.Interactive >= Interactions)
						reply.result = 4;
					else
					{
						player.Interactive++;
						// Race, adventure, storm, training and prayer each raise one of the five values; meditation all of
						// them; the head only her favour.
						int[] up = new int[5];
						for (int i = 0; i < up.Length; i++)
							up[i] = req.bAction == (byte)C2M_PrincessMaker.TYPE.MEDITATION || req.bAction == i + 1 ? LessonGain : 0;
						reply.iNumericalA = up[0];
						reply.iNumericalB = up[1];
						reply.iNumericalC = up[2];
						reply.iNumericalD = up[3];
						reply.iNumericalE = up[4];
						feeling.iNumericalA += up[0];
						feeling.iNumericalB += up[1];
						feeling.iNumericalC += up[2];
						feeling.iNumericalD += up[3];
						feeling.iNumericalE += up[4];
						reply.iLovePoint = LessonGain;
						feeling.iFavorability = Math.Min(feeling.iFavorability + LessonGain, FavorabilityMax);
						reply.result = 1;
					}
					reply.cHerofeeling = feeling ?? new DB_HERO_FEELING();
					reply.mySelfData = player.SelfData();
					return reply;
				}
			case ProtocolID.C2M_BuyInteractiveTimes:
				{
					// Item 1015 buys back the day's interactions.
					M2C_BuyInteractiveTimes reply = new M2C_BuyInteractiveTimes();
					List<DB_ITEM_DATA> taken = TakeItems(player, new uint[] { InteractionItem }, new int[] { 1 });
					if (taken == null)
						reply.result = 3;
					else
						player.Interactive = 0;
					reply.mySelfData = player.SelfData();
					reply.newItemDatas = player.Items.ToArray();
					return reply;
				}
			}
			return null;
		}

		// The interactions a day outside the VIP regions (PlayerParams.GetInteractive), the feeling
		// a lesson adds (in tenths of a percent, 1000 the most) and the item that buys more.
		const int Interactions = 10;
		const int LessonGain = 10;
		const int FavorabilityMax = 1000;
		const uint InteractionItem = 1015;
		// The recycling points' limit without the shop's additions (PlayerParams.GetRecyclingPointLimit).
		const int RecyclingPointMax = 100000;

		// The player's feeling record of a hero picture the player has a hero of (a new one at first).
		public static DB_HERO_FEELING Feeling(Player player, uint pic)
		{
			if (!player.Heroes.Exists(h => _HERODATA_.GetData(h.uXID) != null && _HERODATA_.GetData(h.uXID).uPicid == pic))
				return null;
			DB_HERO_FEELING feeling = player.Feelings.Find(f => f.uPic_XID == pic);
			if (feeling == null)
			{
				feeling = new DB_HERO_FEELING();
				feeling.lID = player.Feelings.Count + 1;
				feeling.lAID = player.LoginID;
				feeling.uPic_XID = pic;
				player.Feelings.Add(feeling);
			}
			return feeling;
		}

		// What the server sends on its own after a reply: the money of sold heroes after their removal,
		// the bag after a gear change, the money after a research (their replies carry neither).
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			if (player == null)
				yield break;
			if (request.ID == ProtocolID.C2M_FireHero)
			{
				M2C_FireHero fired = new M2C_FireHero();
				fired.aAccResData = HeroesAndStages.AccResData(player);
				yield return fired;
			}
			else if (request.ID == ProtocolID.C2M_EquipItem)
			{
				M2C_ReloadItemData items = new M2C_ReloadItemData();
				items.ItemData = player.Items.ToArray();
				yield return items;
			}
			else if (request.ID == ProtocolID.C2M_TechResearch)
				yield return HeroesAndStages.AccResData(player);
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

		// Sets or clears a flag of the player's hero of that id: the hero changed, or none when the player has no such hero.
		static DB_HERO_DATA[] SetHeroFlag(Player player, long id, uint flag, bool set)
		{
			DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == id);
			if (hero == null)
				return new DB_HERO_DATA[0];
			hero.uFlag = set ? hero.uFlag | flag : hero.uFlag & ~flag;
			return new DB_HERO_DATA[] { hero };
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

		// Ranks a hero of the player up at a price in money, with the items the hero's row asks (C2M_RankUp and
		// C2M_BlessRankUp): the result as both name it, the hero (null when the player has none of that id) and
		// the items taken (null unless it ranked up).
		public static byte RankUp(Player player, long heroUID, int cost, out DB_HERO_DATA hero, out List<DB_ITEM_DATA> taken)
		{
			hero = player.Heroes.Find(h => h.lUniqID == heroUID);
			_HERODATA_ data = hero == null ? null : _HERODATA_.GetData(hero.uXID);
			taken = null;
			if (data == null)
				return (byte)C2M_RankUp.RankUpType.F_NO_HERO;
			if (data.uRankUp == 0 || _HERODATA_.GetData(data.uRankUp) == null)
				return (byte)C2M_RankUp.RankUpType.F_CANT_RANKUP;
			if (cost < 0 || player.Money < cost)
				return (byte)C2M_RankUp.RankUpType.F_NOT_ENOUGH_MONEY;
			if ((taken = TakeItems(player, data.uRankUpItems, data.nRankUpItemNum)) == null)
				return (byte)C2M_RankUp.RankUpType.F_NOT_ENOUGH_ITEMS;
			player.Money -= cost;
			hero.uXID = data.uRankUp;
			return (byte)C2M_RankUp.RankUpType.Success;
		}

		// Takes nums[i] of each item ids[i] (id 0 takes nothing), only from the stack of that unique id where
		// one is given (each skill ball carries its own buff), and returns the changed items (a used-up one with
		// count 0), or null, taking nothing, when the player has too few.
		public static List<DB_ITEM_DATA> TakeItems(Player player, uint[] ids, int[] nums, long uniqueID = 0)
		{
			for (int i = 0; i < ids.Length; i++)
			{
				if (ids[i] != 0 && Count(player, ids[i], uniqueID) < nums[i])
					return null;
			}
			List<DB_ITEM_DATA> changed = new List<DB_ITEM_DATA>();
			for (int i = 0; i < ids.Length; i++)
			{
				int left = ids[i] == 0 ? 0 : nums[i];
				foreach (DB_ITEM_DATA item in player.Items.FindAll(it => Of(it, ids[i], uniqueID)))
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

		static int Count(Player player, uint id, long uniqueID)
		{
			int count = 0;
			foreach (DB_ITEM_DATA item in player.Items)
			{
				if (Of(item, id, uniqueID))
					count += (int)item.uNum;
			}
			return count;
		}

		static bool Of(DB_ITEM_DATA item, uint id, long uniqueID)
		{
			return item.uXID == id && (uniqueID == 0 || item.lUniqID == uniqueID);
		}
	}
}
