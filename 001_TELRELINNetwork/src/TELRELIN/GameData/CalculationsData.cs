/*
 * Static game-rule arithmetic that turns loaded game data tables (looked up through
 * _GAMEDATA_<uint, T>.GetData) and saved player records into ranks, odds, points, costs and reward
 * lists. Nearly every method is a standalone pure calculation, but several chain together:
 * GetDrawCardGiftNeedTime builds on GetDrawCardGiftIndex, and GetBuffIDForBoss and
 * IsCanGetBossBonus build on IsBuffHero and GetBossFightBonusList. No state is shared between
 * calls. SmithEquip and the boss bonus helpers walk consecutive data IDs and stop at the first
 * missing one.
 */
namespace TELRELIN.GameData
{
	using TELRELIN;
	using TELRELIN.Battle;
	using TELRELIN.Network.Protocols.GameClient.GameServer;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public static class CalculationsData
	{
		public const int NUMERICAL_RANDOM_RANGE = 1;

		/// <summary>
		/// Maps a point total onto rank bands: 0–999 gives 1, 1000–4999 gives 2, 5000–19999 gives
		/// 3, 20000–59999 gives 4, 60000–99999 gives 5, 100000–199999 gives 6, and 200000 or more
		/// gives 7. A negative input falls through every band and returns 0.
		/// </summary>
		public static int CheckImmediateRank(int point)
		{
			if ((point >= 0) && (point < 0x3e8))
			{
				return 1;
			}
			if ((point >= 0x3e8) && (point < 0x1388))
			{
				return 2;
			}
			if ((point >= 0x1388) && (point < 0x4e20))
			{
				return 3;
			}
			if ((point >= 0x4e20) && (point < 0xea60))
			{
				return 4;
			}
			if ((point >= 0xea60) && (point < 0x186a0))
			{
				return 5;
			}
			if ((point >= 0x186a0) && (point < 0x30d40))
			{
				return 6;
			}
			if (point >= 0x30d40)
			{
				return 7;
			}
			return 0;
		}

		/// <summary>
		/// Returns 0 when the activity has no POINT_BONUS entry or the map is unknown, and
		/// otherwise starts from the map's nActivityPoint.
		/// </summary>
		public static int GetActivityPoint(uint act_id, uint[] hero_xid, uint friend_hero_xid, uint map_id)
		{
			int num = 0;
			List<_ACTIVITYDATA_> activityDataByType = _ACTIVITYDATA_.GetActivityDataByType(act_id);
			if (activityDataByType != null)
			{
				_ACTIVITYDATA_ _activitydata_ = activityDataByType.Find(r => r.eType == _ACTIVITYDATA_.Type.POINT_BONUS);
				_MAPDATA_ _mapdata_ = _GAMEDATA_<uint, _MAPDATA_>.GetData(map_id);
				if ((_mapdata_ != null) && (_activitydata_ != null))
				{
					num = _mapdata_.nActivityPoint;
					int num2 = 0;
					bool flag = false;
					// Find returns null when the activity has no RECOMMEND_HERO entry, and the
					// points then stay the map's base.
					List<int> recommendHero = activityDataByType.Find(r => r.eType == _ACTIVITYDATA_.Type.RECOMMEND_HERO)?.iBonus.ToList<int>();
					if (recommendHero != null)
					{
						// Counts the team heroes whose uPicid appears in the recommend list.
						// Unknown hero IDs are skipped, and a hero listed twice is counted twice.
						foreach (uint num4 in hero_xid)
						{
							_HERODATA_ _herodata_ = _GAMEDATA_<uint, _HERODATA_>.GetData(num4);
							if (_herodata_ != null)
							{
								if (recommendHero.Contains((int) _herodata_.uPicid))
								{
									num2++;
								}
							}
						}
						_HERODATA_ _herodata_2 = _GAMEDATA_<uint, _HERODATA_>.GetData(friend_hero_xid);
						if (_herodata_2 != null)
						{
							flag = recommendHero.Contains((int) _herodata_2.uPicid);
						}
						// iBonus[0..4] are percentages for one to five recommended heroes, and
						// iBonus[5] is the friend bonus. Example: a base of 100 with 2 matches and
						// iBonus[1]=150 gives 150; a matching friend with iBonus[5]=20 then adds
						// 20 for 170. Math.Round rounds midpoints to even.
						if ((num2 > 0) && (num2 <= 5))
						{
							num = Convert.ToInt32(Math.Round((double) ((((float) num) * ((float) _activitydata_.iBonus[num2 - 1])) / 100f)));
						}
						if (flag)
						{
							// The friend bonus is a percentage of the unmodified map base, not of
							// the already scaled value.
							num += Convert.ToInt32(Math.Round((double) ((((float) _mapdata_.nActivityPoint) * ((float) _activitydata_.iBonus[5])) / 100f)));
						}
					}
				}
			}
			return num;
		}

		/// <summary>
		/// Fixed-limit items give odds only to the hero whose ID matches uLimitCharID and return 0
		/// for any other hero. An appointed or limit hero gets +20, plus feeling×0.02 that tops out
		/// at +20 once feeling reaches 1000. Example: fOdds 30 and feeling 500 give 30+20+10=60.
		/// The result is capped at 100.
		/// </summary>
		public static float GetCombineOdds(_COMBINEDATA_ ItemData, bool Limit, uint HeroID, int HeroFeel)
		{
			float num = 0f;
			if (Limit && (ItemData.uLimitCharID == HeroID))
			{
				if (HeroFeel >= 0x3e8)
				{
					num = ((ItemData.fOdds + 20f) + 20f);
				}
				else
				{
					num = (ItemData.fOdds + 20f) + (HeroFeel * 0.02f);
				}
			}
			if (!Limit)
			{
				if (ItemData.uAppointCharID != null)
				{
					foreach (uint num2 in ItemData.uAppointCharID)
					{
						if (HeroID == num2)
						{
							if (HeroFeel >= 0x3e8)
							{
								num = ((ItemData.fOdds + 20f) + 20f);
							}
							else
							{
								num = (ItemData.fOdds + 20f) + (HeroFeel * 0.02f);
							}
						}
					}
					// A hero who is not in the appointed list still gets the feeling bonus but not
					// the +20 for being appointed.
					if (num == 0f)
					{
						num = HeroFeel >= 0x3e8 ? (ItemData.fOdds + 20f) : (ItemData.fOdds + (HeroFeel * 0.02f));
					}
				}
				else
				{
					num = ItemData.fOdds + (HeroFeel * 0.02f);
				}
			}
			if (num >= 100f)
			{
				num = 100f;
			}
			return num;
		}

		/// <summary>
		/// Returns the first tier whose times is 0 or still greater than drawcardtimes, or the last
		/// tier when every threshold has been passed. An empty array gives 0. Example: times
		/// [10,30,0] with 12 draws gives index 1.
		/// </summary>
		public static int GetDrawCardGiftIndex(DB_DRAWCARDGIFT_DATA drawgiftdata, int drawcardtimes)
		{
			int num = 0;
			for (int i = 0; i < drawgiftdata.giftDatas.Length; i++)
			{
				if (drawgiftdata.giftDatas[i].times != 0)
				{
					num = i;
					if (drawcardtimes < drawgiftdata.giftDatas[i].times)
					{
						return num;
					}
					continue;
				}
				num = i;
				return num;
			}
			return num;
		}

		public static int GetDrawCardGiftNeedTime(DB_DRAWCARDGIFT_DATA drawcardGiftData, int drawcardtimes)
		{
			int index = GetDrawCardGiftIndex(drawcardGiftData, drawcardtimes);
			// A times value of 0 means the tier has no threshold, so 0 is returned. With the
			// example above, the result is 30−12=18.
			return ((drawcardGiftData.giftDatas[index].times == 0) ? 0 : (drawcardGiftData.giftDatas[index].times - drawcardtimes));
		}

		public static string GetGiftItemSring(_SPECIALITEMDATA_ spItem)
		{
			SortedList<int, int> list = new SortedList<int, int>();
			string str = string.Empty;
			// Counting stops at a 0 that is followed by another 0 or that is the last element, so
			// a lone 0 between items is counted as item 0. Example: [5,7,5,0,0] serializes to
			// {"5":"2","7":"1"}, with keys in ascending order and counts written as strings.
			for (int i = 0; i < spItem.nItem.Length; i++)
			{
				if ((spItem.nItem[i] == 0) && ((i + 1 >= spItem.nItem.Length) || (spItem.nItem[i + 1] == 0)))
				{
					break;
				}
				if (list.ContainsKey(spItem.nItem[i]))
				{
					list[spItem.nItem[i]] = list[spItem.nItem[i]] + 1;
				}
				else
				{
					list.Add(spItem.nItem[i], 1);
				}
			}
			JObject content = new JObject();
			for (int j = 0; j < list.Count; j++)
			{
				((JContainer) content).Add(new JProperty(list.Keys[j].ToString(), list.Values[j].ToString()));
			}
			str = JsonConvert.SerializeObject(content, Formatting.Indented);
			return str;
		}

		/// <summary>
		/// Feelings are keyed by the hero's uPicid from its XML data rather than by its XID. A hero
		/// with no entry has favorability 0.
		/// </summary>
		public static int GetHeroFavorability(DB_HERO_DATA herodata, Dictionary<uint, DB_HERO_FEELING> m_HeroFeelings)
		{
			int num = 0;
			if (m_HeroFeelings.ContainsKey(new ProtoHero(herodata).XmlData.uPicid))
			{
				num = m_HeroFeelings[new ProtoHero(herodata).XmlData.uPicid].iFavorability;
			}
			return num;
		}

		/// <summary>
		/// Adds the special-name bonus, or 0 when uSPNameXID has no data, to the ProtoHero stat.
		/// GetPlusDef and GetPlusHP follow the same pattern.
		/// </summary>
		public static int GetPlusAtk(DB_HERO_DATA herodata)
		{
			int num = 0;
			_SPECIALNAMEDATA_ _specialnamedata_ = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(herodata.uSPNameXID);
			num = (_specialnamedata_ == null) ? 0 : _specialnamedata_.iEffectATK;
			return (num + new ProtoHero(herodata).nATK);
		}

		public static int GetPlusDef(DB_HERO_DATA herodata)
		{
			int num = 0;
			_SPECIALNAMEDATA_ _specialnamedata_ = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(herodata.uSPNameXID);
			num = (_specialnamedata_ == null) ? 0 : _specialnamedata_.iEffectDEF;
			return (num + new ProtoHero(herodata).nDEF);
		}

		public static int GetPlusHP(DB_HERO_DATA herodata)
		{
			int num = 0;
			_SPECIALNAMEDATA_ _specialnamedata_ = _GAMEDATA_<uint, _SPECIALNAMEDATA_>.GetData(herodata.uSPNameXID);
			num = (_specialnamedata_ == null) ? 0 : _specialnamedata_.iEffectHP;
			return (num + new ProtoHero(herodata).nHPMax);
		}

		/// <summary>
		/// Each point of total reinforcement adds 1% to the multiplier plus a flat amount: 5 for
		/// types 1 and 2, and 50 for type 3. Any other type adds nothing per point. equipType 1
		/// ignores the armor and equipType 2 ignores the weapon.
		/// </summary>
		public static int GetHeroAttributeWithEquip(int type, int iAttribute, uint uWeaponRein, uint uArmorRein, float fWeaponRate, float fArmorRate, int WeaponAttribute, int ArmorAttribute, float self = 1f, int equipType = 0)
		{
			float num = 0f;
			float num2 = 0f;
			switch (type)
			{
				case 1:
					num = 0.01f;
					num2 = 5f;
					break;

				case 2:
					num = 0.01f;
					num2 = 5f;
					break;

				case 3:
					num = 0.01f;
					num2 = 50f;
					break;
			}
			switch (equipType)
			{
				case 1:
					uArmorRein = 0;
					fArmorRate = 0f;
					ArmorAttribute = 0;
					break;

				case 2:
					uWeaponRein = 0;
					fWeaponRate = 0f;
					WeaponAttribute = 0;
					break;
			}
			// The rate parameters are set to zero here, so only self, the reinforcement count and
			// the flat attributes affect the result. Example for type 1: attribute 200, reins 3+2,
			// self 1 and attributes 10 and 4 give 200×1.05+25+10+4=249.
			fWeaponRate = 0f;
			fArmorRate = 0f;
			float num3 = uWeaponRein + uArmorRein;
			return Utility.ToInt((((iAttribute * (((self + (num3 * num)) + fWeaponRate) + fArmorRate)) + (num3 * num2)) + WeaponAttribute) + ArmorAttribute);
		}

		/// <summary>
		/// Float variant: each reinforcement point adds 0.01 to the multiplier and 0.01 flat, with
		/// the same equipType exclusions.
		/// </summary>
		public static float GetHeroAttributeWithEquip(float iAttribute, uint uWeaponRein, uint uArmorRein, float WeaponAttribute, float ArmorAttribute, float self = 1f, int equipType = 0)
		{
			switch (equipType)
			{
				case 1:
					uArmorRein = 0;
					ArmorAttribute = 0f;
					break;

				case 2:
					uWeaponRein = 0;
					WeaponAttribute = 0f;
					break;
			}
			float num = uWeaponRein + uArmorRein;
			return ((((iAttribute * (self + (num * 0.01f))) + (num * 0.01f)) + WeaponAttribute) + ArmorAttribute);
		}

		/// <summary>
		/// Draw types 0–12 map to 1, 13–17 to 2, 18–22 to 3, and anything higher to −1.
		/// </summary>
		public static int WhatToDraw(byte drawType)
		{
			if (drawType <= 12)
			{
				return 1;
			}
			if (drawType <= 17)
			{
				return 2;
			}
			if (drawType <= 22)
			{
				return 3;
			}
			return -1;
		}

		/// <summary>
		/// Builds a fresh level-`level` record from template data. hero.id fills both uXID and
		/// lUniqID, all reinforcements and experience start at zero, iPvE_HP is −1, and the
		/// equipment buffs are new empty objects.
		/// </summary>
		public static TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA HeroTurntoDBHero(_HERODATA_ hero, long aid, int level)
		{
			return new TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA { 
				uXID = hero.id, 
				lUniqID = hero.id, 
				nLevel = level, 
				lAccID = aid, 
				lExp = 0L, 
				uFlag = 0, 
				lDeleteTime = 0L, 
				uGP = 0, 
				uWeapon = hero.uWeapon, 
				uWReinHP = 0, 
				uWReinATK = 0, 
				uWReinDEF = 0, 
				uWReinCRIT = 0, 
				uArmor = hero.uArmor, 
				uAReinHP = 0, 
				uAReinATK = 0, 
				uAReinDEF = 0, 
				uAReinCRIT = 0, 
				cParty = 0, 
				iPvE_HP = -1, 
				iPvE_SP = 0, 
				uSPNameXID = 0, 
				pWBuff = new DB_EQUIP_BUFF_DATA(), 
				pABuff = new DB_EQUIP_BUFF_DATA()
			 };
		}

		/// <summary>
		/// A null command yields a default TeamCmdVerify instead of throwing.
		/// </summary>
		public static TeamCmdVerify TurnTeamCmdToTeamCmdVerify(TeamCmd teamcmd)
		{
			TeamCmdVerify verify = new TeamCmdVerify();
			if (teamcmd != null)
			{
				verify.cBCmd = (byte) teamcmd.BCmd;
				verify.cActTeam = teamcmd.cActTeam;
				verify.cActTeamPos = (byte) teamcmd.ActTeamPos;
				verify.cTargetTeam = teamcmd.cTargetTeam;
				verify.cTargetTeamPos = (byte) teamcmd.TargetTeamPos;
				verify.bubbleIndex = teamcmd.bubbleIndex;
			}
			return verify;
		}

		/// <summary>
		/// Returns false when the selected equipment or any cost item has no data, leaving the out
		/// values as far as they were filled. Other cEquipType values skip the equipment lookup, so
		/// emptyList stays empty and nCalcRein ends at 0.
		/// </summary>
		public static bool SmithEquip(byte cEquipType, DB_HERO_DATA dbHeroData, Dictionary<DB_ITEM_DATA, int> costItems, out int costMoney, out float fGetSuccessOdds, out int nCalcRein, out List<_EQUIPDATA_.EffectType> emptyList)
		{
			costMoney = 0;
			fGetSuccessOdds = 0f;
			nCalcRein = 0;
			emptyList = new List<_EQUIPDATA_.EffectType>();
			_EQUIPDATA_ _equipdata_ = null;
			float cRein = 0f;
			byte cAttrib = 0;
			if (cEquipType == 1)
			{
				_equipdata_ = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(dbHeroData.uWeapon);
				if (_equipdata_ != null)
				{
					cAttrib = _equipdata_.cAttrib;
					// emptyList receives one entry per free reinforcement slot of each stat (cap
					// minus current). Its length is the upper bound on how many reinforcements
					// this smith can grant.
					if (_equipdata_.uHPCap > dbHeroData.uWReinHP)
					{
						for (int j = 0; j < (_equipdata_.uHPCap - dbHeroData.uWReinHP); j++)
						{
							emptyList.Add(_EQUIPDATA_.EffectType.HP);
						}
					}
					if (_equipdata_.uATKCap > dbHeroData.uWReinATK)
					{
						for (int k = 0; k < (_equipdata_.uATKCap - dbHeroData.uWReinATK); k++)
						{
							emptyList.Add(_EQUIPDATA_.EffectType.ATK);
						}
					}
					if (_equipdata_.uDEFCap > dbHeroData.uWReinDEF)
					{
						for (int n = 0; n < (_equipdata_.uDEFCap - dbHeroData.uWReinDEF); n++)
						{
							emptyList.Add(_EQUIPDATA_.EffectType.DEF);
						}
					}
					if (_equipdata_.uCRITCap > dbHeroData.uWReinCRIT)
					{
						for (int m = 0; m < (_equipdata_.uCRITCap - dbHeroData.uWReinCRIT); m++)
						{
							emptyList.Add(_EQUIPDATA_.EffectType.CRIT);
						}
					}
				}
				else
				{
					return false;
				}
				// The current total of reinforcements on this equipment is passed into the upgrade
				// odds lookup.
				cRein = ((dbHeroData.uWReinATK + dbHeroData.uWReinDEF) + dbHeroData.uWReinHP) + dbHeroData.uWReinCRIT;
			}
			else if (cEquipType == 2)
			{
				_equipdata_ = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(dbHeroData.uArmor);
				if (_equipdata_ != null)
				{
					cAttrib = _equipdata_.cAttrib;
					if (_equipdata_.uHPCap > dbHeroData.uAReinHP)
					{
						for (int num6 = 0; num6 < (_equipdata_.uHPCap - dbHeroData.uAReinHP); num6++)
						{
							emptyList.Add(_EQUIPDATA_.EffectType.HP);
						}
					}
					if (_equipdata_.uATKCap > dbHeroData.uAReinATK)
					{
						for (int num7 = 0; num7 < (_equipdata_.uATKCap - dbHeroData.uAReinATK); num7++)
						{
							emptyList.Add(_EQUIPDATA_.EffectType.ATK);
						}
					}
					if (_equipdata_.uDEFCap > dbHeroData.uAReinDEF)
					{
						for (int num8 = 0; num8 < (_equipdata_.uDEFCap - dbHeroData.uAReinDEF); num8++)
						{
							emptyList.Add(_EQUIPDATA_.EffectType.DEF);
						}
					}
					if (_equipdata_.uCRITCap > dbHeroData.uAReinCRIT)
					{
						for (int num9 = 0; num9 < (_equipdata_.uCRITCap - dbHeroData.uAReinCRIT); num9++)
						{
							emptyList.Add(_EQUIPDATA_.EffectType.CRIT);
						}
					}
				}
				else
				{
					return false;
				}
				cRein = ((dbHeroData.uAReinATK + dbHeroData.uAReinDEF) + dbHeroData.uAReinHP) + dbHeroData.uAReinCRIT;
			}
			int num2 = 0;
			float num11 = 0f;
			// Each unit of each cost item adds its odds to the expected total and also rolls
			// independently for one success.
			foreach (KeyValuePair<DB_ITEM_DATA, int> pair in costItems)
			{
				num2 += pair.Value;
				_ITEMDATA_ _itemdata_ = _GAMEDATA_<uint, _ITEMDATA_>.GetData(pair.Key.uXID);
				if (_itemdata_ == null)
				{
					return false;
				}
				num11 += _itemdata_.GetUpgradeCostMoneyRate() * pair.Value;
				fGetSuccessOdds += _itemdata_.GetUpgradeOdds(cAttrib, cRein) * pair.Value;
				for (int i = 0; i < pair.Value; i++)
				{
					if (Utility.GetRandomFloat(0f, 1f) <= _itemdata_.GetUpgradeOdds(cAttrib, cRein))
					{
						nCalcRein++;
					}
				}
			}
			if (num2 > 0)
			{
				// The summed money rate is scaled by (2/n)^0.25, where n is the total item count.
				// Two items give a factor of 1, and 32 items give (1/16)^0.25=0.5.
				costMoney = Convert.ToInt32(num11 * Math.Pow((double) (2f / ((float) num2)), 0.25));
			}
			// The integer part of the summed odds is a guaranteed minimum number of successes.
			// When that is 0 and every roll failed, one extra roll against the summed odds gives a
			// last chance.
			int num4 = (int) fGetSuccessOdds;
			if (((nCalcRein == 0) && (num4 == 0)) && (Utility.GetRandomFloat(0f, 1f) <= fGetSuccessOdds))
			{
				nCalcRein++;
			}
			if (nCalcRein < num4)
			{
				nCalcRein = num4;
			}
			// Successes can never exceed the free slots.
			if (nCalcRein > emptyList.Count)
			{
				nCalcRein = emptyList.Count;
			}
			return true;
		}

		public static int GetHeroStrength(int hp, int atk, int def, int lv)
		{
			// Example: hp 1000, atk 200, def 100 and lv 10 give 50+150+18+40=258.
			return Convert.ToInt32(Math.Round((double) ((((hp * 0.05f) + (atk * 0.75f)) + (def * 0.18f)) + ((atk * 0.02f) * lv))));
		}

		public static int GetPointCollectionReward(int strength, int winCount, int type)
		{
			float num = 1f;
			if (winCount >= 10)
			{
				num = 1.2f;
			}
			// strength/100 is integer division before the win bonus is applied. Example: 250 with
			// 10 wins gives 2×1.2=2.4, which rounds to 2.
			return Convert.ToInt32(Math.Round((double) ((strength / 100) * num)));
		}

		/// <summary>
		/// Expects a "wins-losses" string such as "3-1". An empty record leaves both counts
		/// unchanged.
		/// </summary>
		public static void GetPointCollectionRecord(string record, ref int winCount, ref int loseCount)
		{
			if (record != string.Empty)
			{
				string[] strArray = record.Split(new char[] { '-' });
				winCount = Convert.ToInt32(strArray[0]);
				loseCount = Convert.ToInt32(strArray[1]);
			}
		}

		public static int GetPvEResetCount(string country, int vipLv)
		{
			// Only the four listed country codes receive a VIP bonus from the level table; every
			// other code gets 0. The following VIP helpers use the same gate.
			return ((((country != "TW") && (country != "CH")) && ((country != "TI") && (country != "JP"))) ? 0 : ((int) _EXPDATA_.g_VIPPvEResetCountPlus.GetExp(vipLv)));
		}

		public static int GetPvPBattleCanBuy(string country, int vipLv)
		{
			return ((((country != "TW") && (country != "CH")) && ((country != "TI") && (country != "JP"))) ? 0 : ((int) _EXPDATA_.g_VIPPvPBattleCanBuyPlus.GetExp(vipLv)));
		}

		public static int GetPvPBattleCount(string country, int vipLv)
		{
			return ((((country != "TW") && (country != "CH")) && ((country != "TI") && (country != "JP"))) ? 0 : ((int) _EXPDATA_.g_VIPPVPPlus.GetExp(vipLv)));
		}

		public static int GetInteractive(string country, int vipLv)
		{
			return ((((country != "TW") && (country != "CH")) && ((country != "TI") && (country != "JP"))) ? 0 : ((int) _EXPDATA_.g_VIPInteractivePlus.GetExp(vipLv)));
		}

		public static int GetGuildBattle(string country, int vipLv)
		{
			return ((((country != "TW") && (country != "CH")) && ((country != "TI") && (country != "JP"))) ? 0 : ((int) _EXPDATA_.g_VIPGuildBattlePlus.GetExp(vipLv)));
		}

		public static int GetVIPLevel(string country, int t_TotalPoint)
		{
			return ((((country != "TW") && (country != "CH")) && ((country != "TI") && (country != "JP"))) ? 0 : _EXPDATA_.g_VIPNeedPoint.FindLevel(t_TotalPoint));
		}

		/// <summary>
		/// Checks are applied in level order, so a hero listed at several levels gets the highest
		/// level's buff. A hero in none of the lists gets 0.
		/// </summary>
		public static uint GetBuffIDForBoss(DB_BOSSFIGHTSCHEDULE_DATA data, uint heroID)
		{
			uint num = 0;
			bool flag = IsBuffHero(data.spHeroID, heroID);
			bool flag2 = IsBuffHero(data.spHeroID_Lv2, heroID);
			bool flag3 = IsBuffHero(data.spHeroID_Lv3, heroID);
			if (flag)
			{
				num = _SKILLDATA_.BossFightBuffLv1;
			}
			if (flag2)
			{
				num = _SKILLDATA_.BossFightBuffLv2;
			}
			if (flag3)
			{
				num = _SKILLDATA_.BossFightBuffLv3;
			}
			return num;
		}

		/// <summary>
		/// Walks consecutive IDs from BossID and returns the first entry whose pLvRange is at least
		/// BossLv. When the walk reaches a missing ID, it returns the entry just before it, so a
		/// level above every range maps to the last entry.
		/// </summary>
		public static _BOSSFIGHTDATA_ GetBossDataByIDLV(int BossID, int BossLv)
		{
			_BOSSFIGHTDATA_ _bossfightdata_ = null;
			int i = 0;
			while (true)
			{
				_BOSSFIGHTDATA_ _bossfightdata_2 = _GAMEDATA_<uint, _BOSSFIGHTDATA_>.GetData((uint) (BossID + i));
				if (_bossfightdata_2 == null)
				{
					_bossfightdata_ = _GAMEDATA_<uint, _BOSSFIGHTDATA_>.GetData((uint) ((BossID + i) - 1));
					break;
				}
				if (BossLv <= _bossfightdata_2.pLvRange)
				{
					_bossfightdata_ = _bossfightdata_2;
					break;
				}
				i++;
			}
			return _bossfightdata_;
		}

		public static List<_SPECIALITEMDATA_> GetBossFightBonusList(uint SpStartID)
		{
			List<_SPECIALITEMDATA_> speItemData = new List<_SPECIALITEMDATA_>();
			// Collects entries from SpStartID upward until the first missing ID. An empty result
			// is returned as null, not as an empty list.
			for (uint i = 0; _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint) (i + SpStartID)) != null; i++)
			{
				speItemData.Add(_GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData((uint) (i + SpStartID)));
			}
			return ((speItemData.Count == 0) ? null : speItemData);
		}

		public static List<_SPECIALITEMDATA_> GetHitWallAccumulateReward(uint SpStartID)
		{
			uint id = 96000000;
			bool last = false;
			// The closure counter advances once for each entry with an ID of 96000001 or more in
			// the list's order, and keeps the n-th such entry only while ID 96000000+n exists.
			// After the first miss, every later entry is dropped.
			return (from r in _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetDataList() select r).ToList<_SPECIALITEMDATA_>().FindAll(delegate (_SPECIALITEMDATA_ r) {
				if ((r.id >= 96000001) && !last)
				{
					if (_GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(++id) == null)
					{
						last = true;
						return false;
					}
					return true;
				}
				return false;
			});
		}

		public static List<_SPECIALITEMDATA_> GetHitWallRankingReward(uint spStartID)
		{
			uint id = 96001000;
			bool last = false;
			// Same counting scheme as the accumulate reward, starting from 96001001.
			return (from r in _GAMEDATA_<uint, _SPECIALITEMDATA_>.GetDataList() select r).ToList<_SPECIALITEMDATA_>().FindAll(delegate (_SPECIALITEMDATA_ r) {
				if ((r.id >= 96001001) && !last)
				{
					if (_GAMEDATA_<uint, _SPECIALITEMDATA_>.GetData(++id) == null)
					{
						last = true;
						return false;
					}
					return true;
				}
				return false;
			});
		}

		/// <summary>
		/// Parses "key:value;key:value" into a sorted map. A string with neither separator returns
		/// null, and a repeated key makes SortedList.Add throw.
		/// </summary>
		public static SortedList<byte, int> GetSkillStatus(string status)
		{
			if (!status.Contains(";") && !status.Contains(":"))
			{
				return null;
			}
			SortedList<byte, int> list = new SortedList<byte, int>();
			string[] strArray = status.Split(new char[] { ';' });
			for (int i = 0; i < strArray.Length; i++)
			{
				string[] strArray2 = strArray[i].Split(new char[] { ':' });
				list.Add(byte.Parse(strArray2[0]), int.Parse(strArray2[1]));
			}
			return list;
		}

		public static bool IsBuffHero(string spHero, uint heroID)
		{
			bool flag = false;
			// Empty entries, such as those from a trailing ';', are skipped. A matching ID counts
			// only if it also exists in the hero group data.
			string[] strArray = spHero.Split(new char[] { ';' });
			for (int i = 0; i < strArray.Length; i++)
			{
				if (strArray[i] != string.Empty)
				{
					_HEROGROUPDATA_ _herogroupdata_ = _GAMEDATA_<uint, _HEROGROUPDATA_>.GetData((uint) Convert.ToInt32(strArray[i]));
					if ((_herogroupdata_ != null) && (((int) heroID) == Convert.ToInt32(strArray[i])))
					{
						flag = true;
					}
				}
			}
			return flag;
		}

		public static bool IsCanGetBossBonus(DB_BOSSFIGHT_DATA data)
		{
			// Bonus i is claimable when its pName, parsed as a point threshold, is at most iPoint
			// and bit i of uGet_flag, which marks claimed bonuses, is clear. The method returns on
			// the first such bonus.
			List<_SPECIALITEMDATA_> bossFightBonusList = GetBossFightBonusList(95000001);
			bool flag = false;
			for (int i = 0; i < bossFightBonusList.Count; i++)
			{
				long num2 = Convert.ToInt64((double) Math.Pow(2.0, i));
				if ((Convert.ToInt32(bossFightBonusList[i].pName) <= data.iPoint) && ((data.uGet_flag & num2) == 0L))
				{
					flag = true;
					return flag;
				}
			}
			return flag;
		}
	}
}
