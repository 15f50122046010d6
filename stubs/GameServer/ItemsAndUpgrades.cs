// Stands in for the game's server: the replies of the equipment upgrade (the client's own
// CalculationsData.SmithEquip, its points drawn into the gear's open slots), worked out from the
// player's heroes, items and money by the setting pack's tables.
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class ItemsAndUpgrades
	{
		static readonly Random s_Random = new Random();
		// The workshop's reset item (WorkShopWnd.OnClickResetBtn).
		const uint ResetItem = 1013;

		// The requests answered here.
		static readonly ProtocolID[] s_Requests = { ProtocolID.C2M_SmithEquip2, ProtocolID.C2M_SellItem, ProtocolID.C2M_InjectionItem, ProtocolID.C2M_UseAppointItemBox,
			ProtocolID.C2M_UseAppointHeroBox, ProtocolID.C2M_TechReset, ProtocolID.C2M_GetExplodeData, ProtocolID.C2M_Explode, ProtocolID.C2M_DrawEquipBuff,
			ProtocolID.C2M_ChangeEquipBuff, ProtocolID.C2M_InjectEquipBuff, ProtocolID.C2M_ExtractEquipBuff, ProtocolID.C2M_LoadEquipBuffData, ProtocolID.C2M_GetSkillBall };

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player)
		{
			if (player == null || Array.IndexOf(s_Requests, request.ID) < 0)
				return null;
			LoadServerTables();
			switch (request.ID)
			{
			case ProtocolID.C2M_SmithEquip2:
				return SmithEquip((C2M_SmithEquip2)request, player);
			case ProtocolID.C2M_SellItem:
				{
					// Sold at the item's money price each.
					C2M_SellItem req = (C2M_SellItem)request;
					M2C_SellItem reply = new M2C_SellItem();
					_ITEMDATA_ data = Spend(player, req.lItemUniqueID, (int)req.uSellNum, d => true);
					if (data == null)
						reply.cResult = (byte)M2C_SellItem.RESULT.DATA_ERROR;
					else
						player.Money += data.nMoneyPrice * (int)req.uSellNum;
					reply.aAccResData = HeroesAndStages.AccResData(player);
					reply.UpdateItem = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_InjectionItem:
				{
					// An item's inject exp poured into the melting pot, as many as asked, up to the pot's limit
					// (result 0; the client reads 1 as a refusal).
					C2M_InjectionItem req = (C2M_InjectionItem)request;
					M2C_InjectionItem reply = new M2C_InjectionItem();
					_ITEMDATA_ data = Spend(player, req.lItemUniqueID, req.iInjectionNum, d => d.iInjectExp > 0);
					if (data == null)
						reply.cResult = 1;
					else
						HeroesAndItems.AddPotExp(player, data.iInjectExp * req.iInjectionNum);
					reply.aAccResData = HeroesAndStages.AccResData(player);
					reply.UpdateItem = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_UseAppointItemBox:
				{
					// A choose-one box: one box gives the item chosen among its special item row's
					// (a choice with no item row is refused with the box kept).
					C2M_UseAppointItemBox req = (C2M_UseAppointItemBox)request;
					M2C_UseAppointItemBox reply = new M2C_UseAppointItemBox();
					List<DB_ITEM_DATA> taken = _ITEMDATA_.GetData(req.ChoiceItemID) == null ? null : Choose(player, req.AppointItemBoxID, (byte)_ITEMDATA_.Type.APPOINT_ITEM_BOX, req.ChoiceItemID);
					if (taken == null)
						reply.cType = (byte)C2M_UseAppointItemBox.AppointItemBoxType.F_NOT_ITEMS;
					else
						taken.Add(HeroesAndStages.GiveItem(player, req.ChoiceItemID, 1));
					reply.itemData = taken == null ? new DB_ITEM_DATA[0] : taken.ToArray();
					return reply;
				}
			case ProtocolID.C2M_TechReset:
				{
					// Every research undone (its tech points free again) for one reset item 1013, or the
					// special product 9004's price in points when none is held.
					M2C_TechReset reply = new M2C_TechReset();
					if (player.Techs.Count == 0)
						reply.cType = (byte)C2M_TechReset.TYPE.F_DENY_RESET;
					else if (!player.Items.Exists(i => i.uXID == ResetItem) && player.FreePoints < HeroesAndStages.SpecialPrice(9004))
						reply.cType = (byte)C2M_TechReset.TYPE.F_POINT_NOT_ENOUGH;
					else
					{
						if (HeroesAndItems.TakeItems(player, new uint[] { ResetItem }, new int[] { 1 }) == null)
							player.FreePoints -= HeroesAndStages.SpecialPrice(9004);
						player.Techs.Clear();
					}
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.parties = player.Parties;
					return reply;
				}
			case ProtocolID.C2M_GetExplodeData:
				{
					// The explosion's rewards for the hero's level range: the certain items and the odds items.
					M2C_GetExplodeData reply = new M2C_GetExplodeData();
					DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == ((C2M_GetExplodeData)request).lExplodeHeroUID);
					_EXPLODEDATA_ data = hero == null ? null : Explosion(hero);
					if (hero == null)
						reply.cType = (byte)C2M_GetExplodeData.ExplodeType.F_NO_HERO;
					else if (data == null || !hero.CanFire())
						reply.cType = (byte)C2M_GetExplodeData.ExplodeType.F_CANT_EXPLODE;
					else
					{
						reply.uCertainlyGets = data.uCertainlyGet;
						reply.uOddsGets = data.uItem;
					}
					return reply;
				}
			case ProtocolID.C2M_Explode:
				return Explode((C2M_Explode)request, player);
			case ProtocolID.C2M_DrawEquipBuff:
				return DrawBuff((C2M_DrawEquipBuff)request, player);
			case ProtocolID.C2M_ChangeEquipBuff:
				{
					// The draw answered "keep old": the buff that the last draw replaced goes back on.
					M2C_ChangeEquipBuff reply = new M2C_ChangeEquipBuff();
					if (player.BuffReplaced == null || !player.Heroes.Contains(player.BuffDrawnHero))
						reply.result = (byte)M2C_ChangeEquipBuff.Result.DATA_ERROR;
					else
					{
						SetBuff(player.BuffDrawnHero, player.BuffDrawnType, player.BuffReplaced);
						reply.newEquipBuff = player.BuffReplaced;
						reply.heroDBData = player.BuffDrawnHero;
					}
					player.BuffReplaced = null;
					return reply;
				}
			case ProtocolID.C2M_InjectEquipBuff:
				return InjectBuff((C2M_InjectEquipBuff)request, player);
			case ProtocolID.C2M_ExtractEquipBuff:
				{
					// The gear's buff taken off into a skill ball for special product 9722's price in recycling points.
					C2M_ExtractEquipBuff req = (C2M_ExtractEquipBuff)request;
					M2C_ExtractEquipBuff reply = new M2C_ExtractEquipBuff();
					DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lUniqueID);
					DB_EQUIP_BUFF_DATA buff = Buff(hero, req.cType);
					if (hero == null)
						reply.result = (byte)M2C_ExtractEquipBuff.Result.DATA_ERROR;	// note 7622, no such hero
					else if (buff == null || buff.cBufftype == 0)
						reply.result = (byte)M2C_ExtractEquipBuff.Result.F_EQUIP_NOT_FOUND;
					else if (player.RecyclingPoint < HeroesAndStages.SpecialPrice(ExtractProduct))
						reply.result = (byte)M2C_ExtractEquipBuff.Result.F_NOT_ENOUGH_RECYCLING_POINT;
					else
					{
						player.RecyclingPoint -= HeroesAndStages.SpecialPrice(ExtractProduct);
						GiveBall(player, buff);
						SetBuff(hero, req.cType, new DB_EQUIP_BUFF_DATA());
						player.BuffReplaced = null;
					}
					reply.heroDBData = hero ?? new DB_HERO_DATA();
					reply.accResData = HeroesAndStages.AccResData(player);
					reply.UpdateItem = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_LoadEquipBuffData:
				{
					// A skill ball box's choices: the draw table's buffs of its grade group (its sp_val) or better.
					M2C_LoadEquipBuffData reply = new M2C_LoadEquipBuffData();
					DB_ITEM_DATA box = player.Items.Find(i => i.lUniqID == ((C2M_LoadEquipBuffData)request).lItemUniqueID);
					_ITEMDATA_ data = box == null ? null : _ITEMDATA_.GetData(box.uXID);
					if (data == null || data.cType != (byte)_ITEMDATA_.Type.APPOINT_SKILLBALL_BOX)
						reply.result = (byte)M2C_LoadEquipBuffData.Result.DATA_ERROR;
					else
						reply.aBuffSpecDatas = _DRAWEQUIPBUFF_.GetBetterProbListByBall((byte)data.nSPVal).ConvertAll(Spec).ToArray();
					return reply;
				}
			case ProtocolID.C2M_GetSkillBall:
				{
					// One skill ball box taken for the chosen buff's ball, its values drawn within the buff's ranges.
					C2M_GetSkillBall req = (C2M_GetSkillBall)request;
					M2C_GetSkillBall reply = new M2C_GetSkillBall();
					_ITEMDATA_ data = _ITEMDATA_.GetData(req.uItemID);
					_DRAWEQUIPBUFF_ row = _DRAWEQUIPBUFF_.GetData(req.uGetSkillDataID);
					DB_EQUIP_BUFF_DATA buff = row == null ? null : _DRAWEQUIPBUFF_.GetBuffAttribute(row.id);
					if (data == null || data.cType != (byte)_ITEMDATA_.Type.APPOINT_SKILLBALL_BOX || buff == null || row.cGroup > data.nSPVal
						|| HeroesAndItems.TakeItems(player, new uint[] { req.uItemID }, new int[] { 1 }) == null)
						reply.cType = (byte)M2C_GetSkillBall.RESULT.F_NOT_ITEMS;
					else
					{
						GiveBall(player, buff);
						reply.cType = (byte)M2C_GetSkillBall.RESULT.SUCCESS;
					}
					reply.itemData = player.Items.ToArray();
					return reply;
				}
			case ProtocolID.C2M_UseAppointHeroBox:
				{
					// A choose-one hero box: one box gives the hero chosen among its special item row's
					// (a choice with no hero row is refused with the box kept).
					C2M_UseAppointHeroBox req = (C2M_UseAppointHeroBox)request;
					M2C_UseAppointHeroBox reply = new M2C_UseAppointHeroBox();
					List<DB_ITEM_DATA> taken = _HERODATA_.GetData(req.ChoiceHeroID) == null ? null : Choose(player, req.AppointHeroBoxID, (byte)_ITEMDATA_.Type.APPOINT_HERO_BOX, req.ChoiceHeroID);
					if (taken == null)
						reply.cType = (byte)C2M_UseAppointHeroBox.AppointItemBoxType.F_NOT_ITEMS;
					else
						reply.heroData = new DB_HERO_DATA[] { ShopsMailFriends.GiveHero(player, req.ChoiceHeroID) };
					reply.itemData = taken == null ? new DB_ITEM_DATA[0] : taken.ToArray();
					return reply;
				}
			}
			return null;
		}

		// The chosen reinforcement items spent on the hero's weapon (1) or armour (2): SmithEquip gives
		// the price and the points won, each put in one of the gear's open slots drawn at random.
		static M2C_SmithEquip2 SmithEquip(C2M_SmithEquip2 req, Player player)
		{
			M2C_SmithEquip2 reply = new M2C_SmithEquip2();
			reply.cEquipType = req.cEquipType;
			DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lHeroUID);
			Dictionary<DB_ITEM_DATA, int> costItems = new Dictionary<DB_ITEM_DATA, int>();
			bool itemsOk = req.lUpgradeItemUIDs.Length > 0 && req.lUpgradeItemUIDs.Length == req.nUpgradeItemCounts.Length;
			for (int i = 0; itemsOk && i < req.lUpgradeItemUIDs.Length; i++)
			{
				DB_ITEM_DATA item = player.Items.Find(it => it.lUniqID == req.lUpgradeItemUIDs[i]);
				_ITEMDATA_ data = item == null ? null : _ITEMDATA_.GetData(item.uXID);
				itemsOk = data != null && data.GetUpgradeCostMoneyRate() > 0 && req.nUpgradeItemCounts[i] > 0 && req.nUpgradeItemCounts[i] <= item.uNum && !costItems.ContainsKey(item);
				if (itemsOk)
					costItems[item] = req.nUpgradeItemCounts[i];
			}
			int cost;
			float odds;
			int points;
			List<_EQUIPDATA_.EffectType> open;
			if (hero == null)
				reply.cResult = (byte)M2C_SmithEquip2.Result.HERO_ERROR;
			else if (!itemsOk)
				reply.cResult = (byte)M2C_SmithEquip2.Result.ITEM_ERROR;
			else if ((req.cEquipType != (byte)_EQUIPDATA_.Type.WEAPON && req.cEquipType != (byte)_EQUIPDATA_.Type.ARMOR) || !CalculationsData.SmithEquip(req.cEquipType, hero, costItems, out cost, out odds, out points, out open))
				reply.cResult = (byte)M2C_SmithEquip2.Result.NOW_EQUIP_ERROR;
			else if (open.Count == 0)
				reply.cResult = (byte)M2C_SmithEquip2.Result.NO_EMPTY_SLOT;
			else if (player.Money < cost)
				reply.cResult = (byte)M2C_SmithEquip2.Result.NO_MONEY_CAN_PAY;
			else
			{
				player.Money -= cost;
				List<uint> ids = new List<uint>();
				List<int> nums = new List<int>();
				foreach (KeyValuePair<DB_ITEM_DATA, int> pair in costItems)
				{
					ids.Add(pair.Key.uXID);
					nums.Add(pair.Value);
				}
				reply.dbItemDatas = HeroesAndItems.TakeItems(player, ids.ToArray(), nums.ToArray()).ToArray();
				List<uint> gained = new List<uint>();
				for (int n = 0; n < points; n++)
				{
					int slot = s_Random.Next(open.Count);
					gained.Add((uint)open[slot]);
					AddPoint(hero, req.cEquipType == (byte)_EQUIPDATA_.Type.WEAPON, open[slot]);
					open.RemoveAt(slot);
				}
				reply.uUpgradeStatus = gained.ToArray();
				reply.uBouns = (uint)points;
				reply.cResult = (byte)M2C_SmithEquip2.Result.SUCCESS;
			}
			reply.dbHeroData = hero ?? new DB_HERO_DATA();
			reply.accResData = HeroesAndStages.AccResData(player);
			return reply;
		}

		// The tables that only the server reads (explode.xml, drawequipbuff.xml), loaded once.
		static readonly object s_ExplodeLock = new object();
		static bool s_ExplodeLoaded;

		static void LoadServerTables()
		{
			lock (s_ExplodeLock)
			{
				foreach (string name in s_ExplodeLoaded ? new string[0] : new[] { "explode.xml", "drawequipbuff.xml" })
				{
					string file = Program.DataFile(name);
					if (file != null && name == "explode.xml")
						_EXPLODEDATA_.Load(_GAMEDATA_.LoadData(new System.Xml.XmlTextReader(file)));
					else if (file != null)
						_DRAWEQUIPBUFF_.Load(_GAMEDATA_.LoadData(new System.Xml.XmlTextReader(file)));
				}
				s_ExplodeLoaded = true;
			}
		}

		static _EXPLODEDATA_ Explosion(DB_HERO_DATA hero)
		{
			return _EXPLODEDATA_.GetThisLevelData(hero.uXID, hero.nLevel);
		}

		// The equipment buff extraction's price (special product 9722), in recycling points.
		const uint ExtractProduct = 9722;

		// A buff drawn onto the hero's weapon (1) or armour (2) from the draw table's rows of the group or
		// better, paid as the request says at the recycling shop's price of the group (the point shop's in
		// points), group 1 also taking a Fire Stone (1028), group 2 a Holy Stone (1027). When the gear had
		// a buff, the reply asks the player which to keep and the old one is kept for C2M_ChangeEquipBuff.
		static M2C_DrawEquipBuff DrawBuff(C2M_DrawEquipBuff req, Player player)
		{
			M2C_DrawEquipBuff reply = new M2C_DrawEquipBuff();
			DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lUniqueID);
			DB_EQUIP_BUFF_DATA old = Buff(hero, req.cType);
			uint stone = req.cGroup == 1 ? 1028u : req.cGroup == 2 ? 1027u : 0u;
			DB_EQUIP_BUFF_DATA drawn = _DRAWEQUIPBUFF_.GetBuffAttribute(_DRAWEQUIPBUFF_.GetDrawBuffID(req.cType, req.cGroup));
			if (hero == null)
				reply.result = (byte)M2C_DrawEquipBuff.Result.DATA_ERROR;	// note 7622, no such hero
			else if (old == null)
				reply.result = (byte)M2C_DrawEquipBuff.Result.F_EQUIP_NOT_FOUND;
			else if (stone != 0 && !player.Items.Exists(i => i.uXID == stone))
				reply.result = 2;	// note 1249, the materials missing
			else if (drawn == null)
				reply.result = (byte)M2C_DrawEquipBuff.Result.DATA_ERROR;
			else if ((reply.result = Pay(player, req.cGroup, req.cWayToDraw)) == 0)
			{
				HeroesAndItems.TakeItems(player, new uint[] { stone }, new int[] { 1 });
				SetBuff(hero, req.cType, drawn);
				reply.confirm = old.cBufftype != 0;
				player.BuffReplaced = reply.confirm ? old : null;
				player.BuffDrawnHero = hero;
				player.BuffDrawnType = req.cType;
				reply.newEquipBuff = drawn;
			}
			reply.heroDBData = hero ?? new DB_HERO_DATA();
			reply.accResData = HeroesAndStages.AccResData(player);
			reply.pointData = HeroesAndStages.PointsData(player);
			reply.UpdateItem = player.Items.ToArray();
			return reply;
		}

		// A skill ball's buff put on the hero's gear of its type, paid at the draw price of the ball's group;
		// the ball is used up.
		static M2C_InjectEquipBuff InjectBuff(C2M_InjectEquipBuff req, Player player)
		{
			M2C_InjectEquipBuff reply = new M2C_InjectEquipBuff();
			DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lHeroUniqueID);
			DB_ITEM_DATA ball = player.Items.Find(i => i.lUniqID == req.lItemUniqueID);
			_ITEMDATA_ data = ball == null ? null : _ITEMDATA_.GetData(ball.uXID);
			if (hero == null)
				reply.result = (byte)M2C_InjectEquipBuff.Result.DATA_ERROR;	// note 7622, no such hero
			else if (Buff(hero, req.cType) == null)
				reply.result = (byte)M2C_InjectEquipBuff.Result.F_EQUIP_NOT_FOUND;
			else if (data == null || data.cType != (byte)_ITEMDATA_.Type.SKILLBALL || ball.aBuffdata.cItemType != req.cType)
				reply.result = 2;	// note 1249, the materials missing
			else if ((reply.result = Pay(player, ball.aBuffdata.cGroup, req.cWayToDraw)) == 0)
			{
				HeroesAndItems.TakeItems(player, new uint[] { ball.uXID }, new int[] { 1 }, ball.lUniqID);
				SetBuff(hero, req.cType, ball.aBuffdata);
				player.BuffReplaced = null;
			}
			reply.UpdateItem = player.Items.ToArray();
			reply.heroDBData = hero ?? new DB_HERO_DATA();
			reply.accResData = HeroesAndStages.AccResData(player);
			reply.pointData = HeroesAndStages.PointsData(player);
			return reply;
		}

		// Pays a buff draw of the group (the shop's type 8 goods of that group): in points when the way
		// says so, else in recycling points. 0 when paid, else the result both draw replies read (1 no such
		// group, 5 too few recycling points, 6 too few points), nothing taken.
		static byte Pay(Player player, byte group, byte way)
		{
			bool points = way == (byte)C2M_DrawEquipBuff.WayToDraw.POINT;
			byte currency = (byte)(points ? DB_SHOP_ITEM_DATA.Currency.POINTS : DB_SHOP_ITEM_DATA.Currency.RECYCLINGPOINT);
			DB_SHOP_ITEM_DATA goods = ShopsMailFriends.FindGoods(g => g.cShopProductType == 8 && g.cShopProductCurrency == currency && g.uShopItemID == group);
			if (goods == null)
				return 1;
			int price = (int)goods.uShopProductPrice;
			if ((points ? player.FreePoints : player.RecyclingPoint) < price)
				return (byte)(points ? 6 : 5);
			if (points)
				player.FreePoints -= price;
			else
				player.RecyclingPoint -= price;
			return 0;
		}

		// The buff of the hero's weapon (1) or armour (2), or null for no hero, no such gear or another type.
		static DB_EQUIP_BUFF_DATA Buff(DB_HERO_DATA hero, byte type)
		{
			if (hero == null)
				return null;
			return type == (byte)_EQUIPDATA_.Type.WEAPON && hero.uWeapon != 0 ? hero.pWBuff : type == (byte)_EQUIPDATA_.Type.ARMOR && hero.uArmor != 0 ? hero.pABuff : null;
		}

		static void SetBuff(DB_HERO_DATA hero, byte type, DB_EQUIP_BUFF_DATA buff)
		{
			if (type == (byte)_EQUIPDATA_.Type.WEAPON)
				hero.pWBuff = buff;
			else
				hero.pABuff = buff;
		}

		// A skill ball of its own (each carries its buff), the item the library names for the buff.
		static void GiveBall(Player player, DB_EQUIP_BUFF_DATA buff)
		{
			DB_ITEM_DATA ball = HeroesAndStages.NewItem(player, TransData.GetSkillBallID(buff));
			ball.uNum = 1;
			ball.aBuffdata = buff;
		}

		// A draw table row as the skill ball box lists it: chance and scale in percent (SP in points), turns.
		static EQUIP_BUFF_SPEC_DATA Spec(_DRAWEQUIPBUFF_ row)
		{
			int unit = _DRAWEQUIPBUFF_.ScaleMustNoDecimal(row.cBufftype) ? 1 : 100;
			EQUIP_BUFF_SPEC_DATA spec = new EQUIP_BUFF_SPEC_DATA();
			spec.uID = row.id;
			spec.cBuffType = row.cBufftype;
			spec.cItemType = row.cItemType;
			spec.pProbSpec = ((int)Math.Round(row.fMaxBuffProb * 100)).ToString();
			spec.pScaleSpec = (int)Math.Round(row.fMinBuffScale * unit) + "~" + (int)Math.Round(row.fMaxBuffScale * unit);
			spec.pDuringSpec = row.fMinBuffDuring + "~" + row.fMaxBuffDuring;
			return spec;
		}

		// A hero exploded for the special product 9007's price in money (9006's in points), or one
		// fragment 1016 (1017) in its place: the hero goes, its certain items and gear come into the
		// bag, and each odds item by its odds in percent.
		static M2C_Explode Explode(C2M_Explode req, Player player)
		{
			M2C_Explode reply = new M2C_Explode();
			DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == req.lExplodeHeroUID);
			_EXPLODEDATA_ data = hero == null ? null : Explosion(hero);
			bool money = req.cCurrecyType == (byte)C2M_Explode.CurrecyType.MONEY;
			uint fragment = money ? 1016u : 1017u;
			bool held = player.Items.Exists(i => i.uXID == fragment);
			if (hero == null)
				reply.cType = (byte)C2M_Explode.ExpoideType.F_NO_HERO;
			else if (data == null || !hero.CanFire() || !_HERODATA_.CanDelete(hero.uXID) || !_HERODATA_.CanSell(hero.uXID))
				reply.cType = (byte)C2M_Explode.ExpoideType.F_CANT_EXPLODE;
			else if (!held && money && player.Money < HeroesAndStages.SpecialPrice(9007))
				reply.cType = (byte)C2M_Explode.ExpoideType.F_NOT_ENOUGH_MONEY;
			else if (!held && !money && player.FreePoints < HeroesAndStages.SpecialPrice(9006))
				reply.cType = (byte)C2M_Explode.ExpoideType.F_NOT_ENOUGH_POINT;
			else
			{
				if (held)
					HeroesAndItems.TakeItems(player, new uint[] { fragment }, new int[] { 1 });
				else if (money)
					player.Money -= HeroesAndStages.SpecialPrice(9007);
				else
					player.FreePoints -= HeroesAndStages.SpecialPrice(9006);
				player.Heroes.Remove(hero);
				List<uint> gifts = new List<uint>(data.uCertainlyGet);
				foreach (_ITEMDATA_ row in _ITEMDATA_.GetDataList())
				{
					if (row.cType == (byte)_ITEMDATA_.Type.EQUIP && (row.nSPVal == hero.uWeapon || row.nSPVal == hero.uArmor))
						gifts.Add(row.id);
				}
				List<uint> won = new List<uint>();
				for (int i = 0; i < data.uItem.Length && i < data.uOdds.Length; i++)
				{
					if (data.uItem[i] != 0 && s_Random.Next(100) < data.uOdds[i])
						won.Add(data.uItem[i]);
				}
				gifts.AddRange(won);
				List<string> names = new List<string>();
				foreach (uint id in gifts)
				{
					if (_ITEMDATA_.GetData(id) == null)
						continue;
					HeroesAndStages.GiveItem(player, id, 1);
					names.Add(_ITEMDATA_.GetData(id).pName);
				}
				reply.GetItemIDs = won.ToArray();
				reply.pComment = string.Join("\n", names);
			}
			reply.HeroDBdata = hero ?? new DB_HERO_DATA();
			reply.accResData = HeroesAndStages.AccResData(player);
			reply.pointsData = HeroesAndStages.PointsData(player);
			reply.UpdateItem = player.Items.ToArray();
			return reply;
		}

		// What the server sends on its own after a reply: the points after a workshop reset (its reply
		// carries none).
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			if (player != null && request.ID == ProtocolID.C2M_TechReset)
				yield return HeroesAndStages.PointsData(player);
		}

		// The item's data when num of it (at least one) were taken from the player's stack of that id,
		// or null, taking nothing, when it is not the player's, not usable so or too few.
		static _ITEMDATA_ Spend(Player player, long uid, int num, Predicate<_ITEMDATA_> usable)
		{
			DB_ITEM_DATA item = player.Items.Find(i => i.lUniqID == uid);
			_ITEMDATA_ data = item == null ? null : _ITEMDATA_.GetData(item.uXID);
			if (data == null || num <= 0 || !usable(data) || HeroesAndItems.TakeItems(player, new uint[] { item.uXID }, new int[] { num }, uid) == null)
				return null;
			return data;
		}

		// One box of that type taken when the choice is among its special item row's entries, or null.
		static List<DB_ITEM_DATA> Choose(Player player, uint box, byte type, uint choice)
		{
			_ITEMDATA_ data = _ITEMDATA_.GetData(box);
			_SPECIALITEMDATA_ spec = data == null || data.cType != type ? null : _SPECIALITEMDATA_.GetData((uint)data.nSPVal);
			if (spec == null || choice == 0 || Array.IndexOf(spec.nItem, (int)choice) < 0)
				return null;
			return HeroesAndItems.TakeItems(player, new uint[] { box }, new int[] { 1 });
		}

		static void AddPoint(DB_HERO_DATA hero, bool weapon, _EQUIPDATA_.EffectType effect)
		{
			switch (effect)
			{
			case _EQUIPDATA_.EffectType.HP:
				if (weapon) hero.uWReinHP++; else hero.uAReinHP++;
				break;
			case _EQUIPDATA_.EffectType.ATK:
				if (weapon) hero.uWReinATK++; else hero.uAReinATK++;
				break;
			case _EQUIPDATA_.EffectType.DEF:
				if (weapon) hero.uWReinDEF++; else hero.uAReinDEF++;
				break;
			case _EQUIPDATA_.EffectType.CRIT:
				if (weapon) hero.uWReinCRIT++; else hero.uAReinCRIT++;
				break;
			}
		}
	}
}
