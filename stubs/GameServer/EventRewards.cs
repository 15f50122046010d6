// Stands in for the game's server: what the raid boss, the magic wall and the point rally sell and
// give: their AP bought with an item or points, the boss's reports and its calls for help, the wall's
// skills and skill points, the rewards of damage or points reached and, once an event's fight is over,
// of the rank the player holds, each reward as the setting pack's tables name it.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static partial class GuildsAndEvents
	{
		// The special products that the events' AP and skill points are bought as (in points), the items that pay
		// an AP instead, and the minutes each AP takes to come back.
		const uint BOSS_AP = 9601, WALL_AP = 9602, RALLY_AP = 9501, WALL_SKILL_POINT = 9603;
		const uint BOSS_AP_ITEM = 401, WALL_AP_ITEM = 402, RALLY_AP_ITEM = 301;
		const int BOSS_AP_MINUTES = 90, WALL_AP_MINUTES = 120, RALLY_AP_MINUTES = 120;
		// The first rows of the rewards in specialitem.xml (CalculationsData.GetBossFightBonusList,
		// GetHitWallRankingReward, GetHitWallAccumulateReward): each row's name is the rank it reaches down to, or the damage or points it asks.
		const uint BOSS_POINT_BONUS = 95000001, BOSS_RANK_BONUS = 95001001, BOSS_GUILD_RANK_BONUS = 95002001, WALL_DAMAGE_BONUS = 96000001, WALL_RANK_BONUS = 96001001;
		// The wall's skills (SkillAssignWnd.KIND_OF_SKILL), each at level 0 at first.
		const int WALL_SKILLS = 9;

		// The reply, or null when the request is not one of these.
		public static ProtocolBase EventRewards(ProtocolBase request, Player player, PlayerStore players)
		{
			if (player == null)
				return null;
			lock (s_Guilds)
			{
				switch (request.ID)
				{
				case ProtocolID.C2M_BuyBossAP:
					{
						EventPlay play = Play(player);
						byte result = play.Boss != null ? BuyAP(player, BOSS_AP, BOSS_AP_ITEM, ref play.Boss.lApTime) : (byte)1;
						return new M2C_BuyBossAP { bResult = result, cBossData = play.Boss ?? new DB_BOSSFIGHT_DATA(), aAllItems = player.Items.ToArray(), cPointsData = HeroesAndStages.PointsData(player) };
					}
				case ProtocolID.C2M_GetBossReport:
					{
						// The fights the player fought, each with the blows it dealt.
						EventPlay play = Play(player);
						M2C_GetBossReport reply = new M2C_GetBossReport();
						reply.cResult = (byte)(play.BossReports.Count == 0 ? M2C_GetBossReport.RESULT.NOREPORT : M2C_GetBossReport.RESULT.SUCCESS);
						reply.BossReport = play.BossReports.ToArray();
						return reply;
					}
				case ProtocolID.C2M_GetBossFightRankReward:
				case ProtocolID.C2M_GetBossFightGuildRankReward:
					{
						// The reward of the rank the player (or its guild) holds, once the fight is over.
						EventPlay play = Play(player);
						Guild mine = s_Guilds.Find(g => g.Members.Contains(player.LoginID));
						M2C_GetBasicEventData events = BasicEventData(player);
						bool guild = request.ID == ProtocolID.C2M_GetBossFightGuildRankReward;
						BossRanks(play, mine, events);
						byte result = 0;
						uint box = 0;
						if (play.Boss == null || DateTime.Now.Ticks < events.aBossSchdule.lCleartime)
							result = (byte)M2C_GetBossFightRankReward.RESULT_TYPE.NO_GET_TIME;
						else if ((guild ? play.Boss.iGetGuildRankflag : play.Boss.iGetRankflag) == 0)
							result = (byte)M2C_GetBossFightRankReward.RESULT_TYPE.ISGET;
						else
						{
							box = GiveBox(player, (uint)(guild ? play.Boss.iGetGuildRankflag : play.Boss.iGetRankflag));
							// Taken: its flag holds no box any more, as BossRanks now reckons it.
							if (guild)
							{
								play.GuildRankTaken = true;
								play.Boss.iGetGuildRankflag = 0;
							}
							else
							{
								play.BossRankTaken = true;
								play.Boss.iGetRankflag = 0;
							}
						}
						if (guild)
							return new M2C_GetBossFightGuildRankReward { bResult = result, guilditemID = box, aBossData = play.Boss ?? new DB_BOSSFIGHT_DATA(), aAllItems = player.Items.ToArray() };
						return new M2C_GetBossFightRankReward { bResult = result, personitemID = box, aBossData = play.Boss ?? new DB_BOSSFIGHT_DATA(), aAllItems = player.Items.ToArray() };
					}
				case ProtocolID.C2M_GetBossFightAccItem:
					{
						// A reward of the boss points gathered, once each (uGet_flag's bits), while the player has its boss.
						uint id = ((C2M_GetBossFightAccItem)request).ItemID;
						DB_BOSSFIGHT_DATA boss = Play(player).Boss;
						M2C_GetBossFightAccItem reply = new M2C_GetBossFightAccItem { itemID = id, DBBossData = boss ?? new DB_BOSSFIGHT_DATA() };
						reply.cResult = boss == null ? (byte)M2C_GetBossFightAccItem.RESULT.ACTIVITY_CLOSE : AccItem(player, id, BOSS_POINT_BONUS, boss.iPoint, ref boss.uGet_flag);
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_BossFightForHelp:
					{
						// The player's own boss, still alive, is shown to its guild's members.
						EventPlay play = Play(player);
						Guild mine = s_Guilds.Find(g => g.Members.Contains(player.LoginID));
						M2C_BossFightForHelp reply = new M2C_BossFightForHelp();
						if (play.Boss == null || play.Boss.iBossHP <= 0)
							reply.cResult = (byte)M2C_BossFightForHelp.RESULT.BOSSDIE;
						else if (mine == null)
							reply.cResult = (byte)M2C_BossFightForHelp.RESULT.NOGUILD;
						else if (play.Boss.bISAppeal == 1)
							reply.cResult = (byte)M2C_BossFightForHelp.RESULT.ISSUPPORT;
						else
						{
							play.Boss.bISAppeal = 1;
							play.Boss.lguildID = mine.Gid;
						}
						reply.BossData = play.Boss ?? reply.BossData;
						return reply;
					}
				case ProtocolID.C2M_BossFightForFriendHelp:
					{
						// The friends the player may call to its boss.
						EventPlay play = Play(player);
						M2C_BossFightForFriendHelp reply = new M2C_BossFightForFriendHelp();
						reply.cResult = (byte)(play.Boss != null && play.Boss.bISFriendHelp == 0 ? M2C_BossFightForFriendHelp.RESULT.SUCCESS : M2C_BossFightForFriendHelp.RESULT.ISSUPPORT);
						if (reply.cResult == 0)
							reply.FriendData = ShopsMailFriends.FriendDatas(player);
						return reply;
					}
				case ProtocolID.C2M_BossFightSendFriendHelp:
					{
						// The friends called see the player's boss among theirs (C2M_GetBossFightData).
						EventPlay play = Play(player);
						M2C_BossFightSendFriendHelp reply = new M2C_BossFightSendFriendHelp();
						C2M_BossFightSendFriendHelp req = (C2M_BossFightSendFriendHelp)request;
						if (play.Boss == null || play.Boss.bISFriendHelp == 1 || req.FriendData == null || req.FriendData.Length == 0)
							reply.cResult = (byte)M2C_BossFightSendFriendHelp.RESULT.ERROR;
						else
						{
							play.Boss.bISFriendHelp = 1;
							play.FriendHelp = Array.ConvertAll(req.FriendData, f => f.dbFriendData.lFAid);
						}
						reply.bossdata = play.Boss ?? reply.bossdata;
						return reply;
					}
				case ProtocolID.C2M_BuyHitWallAP:
					{
						byte result = BuyAP(player, WALL_AP, WALL_AP_ITEM, ref Wall(player).lApTime);
						return new M2C_BuyHitWallAP { bResult = result, cHitWallData = Wall(player), aAllItems = player.Items.ToArray(), cPointsData = HeroesAndStages.PointsData(player) };
					}
				case ProtocolID.C2M_BuyPointCollectionAP:
					{
						byte result = BuyAP(player, RALLY_AP, RALLY_AP_ITEM, ref Points(player).lAP);
						return new M2C_BuyPointCollectionAP { bResult = result, cPointCollectionData = Points(player), aAllItems = player.Items.ToArray(), cPointsData = HeroesAndStages.PointsData(player) };
					}
				case ProtocolID.C2M_GetHitWallAccItem:
					{
						// A reward of the wall's total damage, once each (uGetRewardflag's bits).
						uint id = ((C2M_GetHitWallAccItem)request).ItemID;
						DB_HITWALL_DATA wall = Wall(player);
						long taken = wall.uGetRewardflag;
						M2C_GetHitWallAccItem reply = new M2C_GetHitWallAccItem { itemID = id, aHitWallData = wall };
						reply.cResult = AccItem(player, id, WALL_DAMAGE_BONUS, wall.iTotalHarm, ref taken);
						wall.uGetRewardflag = (uint)taken;
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_GetHitWallRankReward:
					{
						EventPlay play = Play(player);
						M2C_GetBasicEventData events = BasicEventData(player);
						DB_HITWALL_DATA wall = Wall(player);
						WallRank(play, events);
						M2C_GetHitWallRankReward reply = new M2C_GetHitWallRankReward { aHitWallData = wall };
						if (DateTime.Now.Ticks < events.aHitWallSchdule.lCleartime)
							reply.bResult = (byte)M2C_GetHitWallRankReward.RESULT_TYPE.NO_GET_TIME;
						else if (wall.iGetRankflag == 0)
							reply.bResult = (byte)M2C_GetHitWallRankReward.RESULT_TYPE.DATA_ERROR;
						else
						{
							reply.personitemID = GiveBox(player, (uint)wall.iGetRankflag);
							play.WallRankTaken = true;
							wall.iGetRankflag = 0;
						}
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_HitWallUpgradeSkill:
					{
						// A skill point raises the chosen skill a level.
						C2M_HitWallUpgradeSkill req = (C2M_HitWallUpgradeSkill)request;
						DB_HITWALL_DATA wall = Wall(player);
						SortedList<byte, int> skills = CalculationsData.GetSkillStatus(wall.pSkillState);
						M2C_HitWallUpgradeSkill reply = new M2C_HitWallUpgradeSkill { bType = req.bType, aHitWalldata = wall };
						if (!skills.ContainsKey(req.bType))
							reply.cResult = (byte)M2C_HitWallUpgradeSkill.RESULT.ERROR;
						else if (wall.iSkillPoint <= 0)
							reply.cResult = (byte)M2C_HitWallUpgradeSkill.RESULT.NOSKILLPOINT;
						else
						{
							skills[req.bType]++;
							wall.iSkillPoint--;
							wall.pSkillState = SkillState(skills);
						}
						return reply;
					}
				case ProtocolID.C2M_HitWallReSetSkill:
					{
						// Every skill back to level 0, its points given back.
						DB_HITWALL_DATA wall = Wall(player);
						M2C_HitWallResetSkill reply = new M2C_HitWallResetSkill { aHitWalldata = wall };
						if (wall.iSkillPoint >= wall.iTotalPoint)
							reply.cResult = (byte)M2C_HitWallResetSkill.RESULT.NOUSESKILLPOINT;
						else
						{
							wall.pSkillState = NoSkills();
							wall.iSkillPoint = wall.iTotalPoint;
						}
						return reply;
					}
				case ProtocolID.C2M_HitWallBuySkillPoint:
					{
						// Skill points bought with points, as many as the schedule's limit leaves (SkillAssignWnd.SetBuyData).
						M2C_GetBasicEventData events = BasicEventData(player);
						int num = ((C2M_HitWallBuySkillPoint)request).num;
						DB_HITWALL_DATA wall = Wall(player);
						int canBuy = events.aHitWallSchdule.iLimitPoint - 2 - wall.iTotalPoint + wall.bPlayOneFlag + wall.bEnterFlag;
						M2C_HitWallBuySkillPoint reply = new M2C_HitWallBuySkillPoint { skillnum = num, aHitWalldata = wall };
						if (num <= 0 || num > canBuy)
							reply.cResult = (byte)M2C_HitWallBuySkillPoint.RESULT.NOBUY;
						else if (player.FreePoints < num * HeroesAndStages.SpecialPrice(WALL_SKILL_POINT))
							reply.cResult = (byte)M2C_HitWallBuySkillPoint.RESULT.NOPOINT;
						else
						{
							player.FreePoints -= num * HeroesAndStages.SpecialPrice(WALL_SKILL_POINT);
							wall.iSkillPoint += num;
							wall.iTotalPoint += num;
						}
						reply.pointData = HeroesAndStages.PointsData(player);
						return reply;
					}
				case ProtocolID.C2M_GetPointCollectionAccItem:
					{
						// A reward of the points gathered, once each: the want_id-th target of the rally's points row.
						M2C_GetBasicEventData events = BasicEventData(player);
						int want = ((C2M_GetPointCollectionAccItem)request).want_id;
						DB_POINT_COLLECTION_DATA points = Points(player);
						_POINTCOLLECTIONDATA_ row = RallyRow(events, _POINTCOLLECTIONDATA_.Type.INTEGRAL_BONUS);
						bool known = row != null && want >= 0 && want < row.iTargets.Length;
						int target = known ? row.iTargets[want] : 0, bonus = known ? row.iBonus[want] : 0;
						M2C_GetPointCollectionAccItem reply = new M2C_GetPointCollectionAccItem { cPointCollectionData = points };
						if (target <= 0 || bonus <= 0 || points.iPoint < target || (points.uGetFlag & (1L << want)) != 0)
							reply.bResult = 1;
						else
						{
							reply.itemID = GiveBox(player, (uint)bonus);
							points.uGetFlag |= 1L << want;
						}
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_GetPointCollectionRankReward:
					{
						// The reward of the place the player ended in: the first of the rank row's targets that reaches it.
						EventPlay play = Play(player);
						M2C_GetBasicEventData events = BasicEventData(player);
						DB_POINT_COLLECTION_DATA points = Points(player);
						RallyRank(play, events);
						_POINTCOLLECTIONDATA_ row = RallyRow(events, _POINTCOLLECTIONDATA_.Type.RANKING_BONUS);
						M2C_GetPointCollectionRankReward reply = new M2C_GetPointCollectionRankReward { cPointCollectionData = points };
						int bonus = 0;
						for (int i = 0; row != null && points.iPlace != 0 && bonus == 0 && i < row.iTargets.Length && row.iTargets[i] != 0; i++)
							if (row.iTargets[i] >= points.iPlace)
								bonus = row.iBonus[i];
						if (DateTime.Now.Ticks < events.aPointCollectionSchdule.lClearTime || bonus == 0)
							reply.bResult = 1;
						else
						{
							reply.itemID = GiveBox(player, (uint)bonus);
							play.RallyRankTaken = true;
							points.iPlace = 0;
						}
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				}
			}
			return null;
		}

		// A reward of a score reached (the raid boss's points, the magic wall's total damage), once each: the bit of its row
		// (id - the first row's) in the flags marks it taken. The result as both replies count it (SUCCESS when given).
		static byte AccItem(Player player, uint id, uint first, long score, ref long taken)
		{
			_SPECIALITEMDATA_ row = Box(id);
			long bit = id >= first && id - first < 32 ? 1L << (int)(id - first) : 0;
			if (row == null || bit == 0)
				return (byte)M2C_GetHitWallAccItem.RESULT.DATA_ERROR;
			if (score < Reach(row))
				return (byte)M2C_GetHitWallAccItem.RESULT.NOPOINT;
			if ((taken & bit) != 0)
				return (byte)M2C_GetHitWallAccItem.RESULT.ISGET;
			GiveBox(player, id);
			taken |= bit;
			return (byte)M2C_GetHitWallAccItem.RESULT.SUCCESS;
		}

		// An event's AP bar filled again (the time it is full is now), paid with the item that the
		// event's window offers, or with the special product's price in points; 1 when neither is there.
		static byte BuyAP(Player player, uint product, uint item, ref long fullTime)
		{
			if (HeroesAndItems.TakeItems(player, new uint[] { item }, new int[] { 1 }) == null)
			{
				if (player.FreePoints < HeroesAndStages.SpecialPrice(product))
					return 1;
				player.FreePoints -= HeroesAndStages.SpecialPrice(product);
			}
			fullTime = DateTime.Now.Ticks;
			return 0;
		}

		// One AP of the four an event's bar holds (the time the bar is full again moves on by one AP's
		// minutes); false when the bar is empty.
		static bool SpendAP(ref long fullTime, int minutes)
		{
			long now = DateTime.Now.Ticks;
			if (fullTime - now > 3 * minutes * TimeSpan.TicksPerMinute)
				return false;
			fullTime = Math.Max(fullTime, now) + minutes * TimeSpan.TicksPerMinute;
			return true;
		}

		// Whether an event's fights are over (its schedule's clear time is past); a fight asked for then is refused, as the log says.
		static bool Ended(Player player, long clearTime, string fight)
		{
			if (DateTime.Now.Ticks < clearTime)
				return false;
			GameServer.Log("map", player.Name + "'s " + fight + " refused: the event has ended");
			return true;
		}

		// A reward box, a row of specialitem.xml as the library reads it (null when there is none).
		public static _SPECIALITEMDATA_ Box(uint id)
		{
			return _SPECIALITEMDATA_.GetData(id);
		}

		// The number a box's name holds: the rank it reaches down to, or the damage, points or stars it
		// asks (0 when it holds none).
		public static int Reach(_SPECIALITEMDATA_ box)
		{
			int reach;
			return int.TryParse(box.pName, out reach) ? reach : 0;
		}

		// Puts a reward box's items (specialitem.xml's item1, item2, ...) in the bag; the box's id.
		public static uint GiveBox(Player player, uint id)
		{
			_SPECIALITEMDATA_ box = Box(id);
			foreach (int item in box == null ? new int[0] : box.nItem)
				if (item != 0)
					HeroesAndStages.GiveItem(player, (uint)item, 1);
			return id;
		}

		// The reward box of a rank: the first of the consecutive rows from first on whose name (the
		// rank it reaches down to) reaches it; 0 when the rank is 0 (not ranked) or none does.
		public static int RankBox(uint first, int rank)
		{
			_SPECIALITEMDATA_ box;
			for (uint id = first; rank > 0 && (box = Box(id)) != null; id++)
				if (Reach(box) >= rank)
					return (int)id;
			return 0;
		}

		// The place of a score among the others' (1 for the best), 0 when the player has none.
		public static int Place(long score, IEnumerable<long> scores)
		{
			if (score <= 0)
				return 0;
			int place = 1;
			foreach (long other in scores)
				if (other > score)
					place++;
			return place;
		}

		// An event's score as its ranking (C2M_GetRanking's type) and its rank rewards reckon it: an activity's
		// total points (of the activity given), the point rally's points, the raid boss's points, the magic wall's
		// total damage; null for a player who has not come to it.
		static Func<EventPlay, long?> Score(C2M_GetRanking.RankingType type, uint actID = 0)
		{
			switch (type)
			{
			case C2M_GetRanking.RankingType.ACTIVITY_POINT:
				return p => p.Activities.ContainsKey(actID) ? p.Activities[actID].totalpoints : (long?)null;
			case C2M_GetRanking.RankingType.POINT_COLLECTION:
				return p => p.Points != null ? p.Points.iPoint : (long?)null;
			case C2M_GetRanking.RankingType.BOSS_FIGHT:
				return p => p.Boss != null ? p.Boss.iPoint : (long?)null;
			case C2M_GetRanking.RankingType.HITWALL:
				return p => p.Wall != null ? p.Wall.iTotalHarm : (long?)null;
			}
			return null;
		}

		// A player's score in the event that a ranking names (Score), null when it has none.
		public static long? EventScore(C2M_GetRanking.RankingType type, uint actID, Player player)
		{
			lock (s_Guilds)
			{
				EventPlay play;
				return s_Events.TryGetValue(player.LoginID, out play) ? Score(type, actID)(play) : null;
			}
		}

		// The guilds as a ranking lists them: every guild by the tech points its members put in its workshop (the
		// board's GUILD_INVESTMENT), or the guilds whose members scored on the raid boss by their boss points, placed
		// as BossRanks places them (BOSS_FIGHT's guild list); equal scores share a place. The player's guild's place,
		// 0 when it is not among them.
		public static RANKING_DATA[] GuildRanking(bool boss, Player player, PlayerStore players, out int myRank)
		{
			lock (s_Guilds)
			{
				Dictionary<Guild, long> scores = boss ? BossGuildPoints() : s_Guilds.ToDictionary(g => g, g => (long)g.Techs.Values.Sum());
				List<Guild> ranked = scores.Keys.Where(g => !boss || scores[g] > 0).OrderByDescending(g => scores[g]).ToList();
				RANKING_DATA[] rows = ranked.Select(guild => new RANKING_DATA
				{
					lRankerID = guild.Gid,
					iRankingInt = 1 + ranked.Count(g => scores[g] > scores[guild]),
					sNameString = guild.Name,
					sLevelString = Level(guild).ToString(),
					sConditionValueString = scores[guild].ToString(),
					BossFightGuildData = Info(guild, player, players),
				}).ToArray();
				RANKING_DATA mine = Array.Find(rows, r => r.BossFightGuildData.bMember);
				myRank = mine != null ? mine.iRankingInt : 0;
				return rows;
			}
		}

		// The player's place by a score of an event (null for those who have not come to it).
		static int Rank(EventPlay play, Func<EventPlay, long?> score)
		{
			List<long> scores = new List<long>();
			foreach (EventPlay other in s_Events.Values)
				if (score(other).HasValue)
					scores.Add(score(other).Value);
			return score(play).HasValue ? Place(score(play).Value, scores) : 0;
		}

		// The player's rank and its guild's by the boss points (the damage table), and, once the fight is
		// over, the rank rewards the data holds for them, until taken (the flags hold the reward's box).
		static int BossRanks(EventPlay play, Guild mine, M2C_GetBasicEventData events)
		{
			Dictionary<Guild, long> guilds = BossGuildPoints();
			if (play.Boss == null)
				return 0;
			int rank = Rank(play, Score(C2M_GetRanking.RankingType.BOSS_FIGHT));
			int guildRank = mine != null && guilds.ContainsKey(mine) ? Place(guilds[mine], guilds.Values) : 0;
			bool over = DateTime.Now.Ticks >= events.aBossSchdule.lCleartime;
			play.Boss.iGetRankflag = over && !play.BossRankTaken ? RankBox(BOSS_RANK_BONUS, rank) : 0;
			play.Boss.iGetGuildRankflag = over && !play.GuildRankTaken ? RankBox(BOSS_GUILD_RANK_BONUS, guildRank) : 0;
			play.GuildRank = guildRank;
			return rank;
		}

		// The guilds' boss points: their members' who have come to the raid boss, together.
		static Dictionary<Guild, long> BossGuildPoints()
		{
			Dictionary<Guild, long> guilds = new Dictionary<Guild, long>();
			foreach (KeyValuePair<long, EventPlay> other in s_Events)
			{
				Guild guild = s_Guilds.Find(g => g.Members.Contains(other.Key));
				if (other.Value.Boss != null && guild != null)
					guilds[guild] = (guilds.ContainsKey(guild) ? guilds[guild] : 0) + other.Value.Boss.iPoint;
			}
			return guilds;
		}

		// The player's rank by the wall's total damage, and its rank reward once the fight is over, until taken.
		static int WallRank(EventPlay play, M2C_GetBasicEventData events)
		{
			int rank = Rank(play, Score(C2M_GetRanking.RankingType.HITWALL));
			if (play.Wall != null)
				play.Wall.iGetRankflag = DateTime.Now.Ticks >= events.aHitWallSchdule.lCleartime && !play.WallRankTaken ? RankBox(WALL_RANK_BONUS, rank) : 0;
			return rank;
		}

		// The player's rank by the rally's points; once the fight is over, the place its rank reward is
		// given for, until taken.
		static int RallyRank(EventPlay play, M2C_GetBasicEventData events)
		{
			int rank = Rank(play, Score(C2M_GetRanking.RankingType.POINT_COLLECTION));
			if (play.Points != null)
				play.Points.iPlace = DateTime.Now.Ticks >= events.aPointCollectionSchdule.lClearTime && !play.RallyRankTaken ? rank : 0;
			return rank;
		}

		// The rally's reward row of a type (point_collection.xml, of the schedule's activity).
		static _POINTCOLLECTIONDATA_ RallyRow(M2C_GetBasicEventData events, _POINTCOLLECTIONDATA_.Type type)
		{
			foreach (_POINTCOLLECTIONDATA_ row in _POINTCOLLECTIONDATA_.GetDataList())
				if (row.uActID == events.aPointCollectionSchdule.iID && row.eType == type)
					return row;
			return null;
		}

		// A team's strength as the point rally's window reckons it (PointCollectionWnd.SetStrength).
		static int Strength(DB_HERO_DATA[] team, uint[] techs)
		{
			int strength = 0;
			foreach (CHero hero in Heroes(team, techs))
				strength += CalculationsData.GetHeroStrength(hero.nHPMax, hero.nATK, hero.nDEF, hero.nLevel);
			return strength;
		}

		// A player's team's strength, with its guild's techs.
		static int Strength(DB_HERO_DATA[] team, Player player)
		{
			return Strength(team, TechIDs(s_Guilds.Find(g => g.Members.Contains(player.LoginID)), player));
		}

		// The wall's skills, each at level 0.
		static string NoSkills()
		{
			SortedList<byte, int> skills = new SortedList<byte, int>();
			for (byte skill = 1; skill <= WALL_SKILLS; skill++)
				skills[skill] = 0;
			return SkillState(skills);
		}

		// The wall's skills as pSkillState writes them ("1:0;2:3;...").
		static string SkillState(SortedList<byte, int> skills)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<byte, int> skill in skills)
				pairs.Add(skill.Key + ":" + skill.Value);
			return string.Join(";", pairs.ToArray());
		}
	}
}
