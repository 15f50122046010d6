// Stands in for the game's server: the PvP arena (each player's defence team and ladder rank, the
// defenders to challenge, fights decided by the library's battle calculation as the client replays
// them), the ranking boards of the players it holds, and the immediate battle's window data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class PvPAndRankings
	{
		// The points an immediate battle's win and loss bring.
		const int ImmediateWinPoints = 100, ImmediateLosePoints = 20;
		// The special item that the day's immediate quests give.
		const uint QuestGift = 97100001;
		// The fights a player has a day, and the PvP points a win and a loss bring.
		const int DailyFights = 5;
		const int WinPoints = 10;
		const int LosePoints = 2;
		// M2C_StartPvPBattle.result as the client reads it (its E_PVP_BATTLE_RESULT).
		const int Success = 0, NoMoreLimit = 4, AttackSelf = 5, InvalidData = 6;
		// The ladder's reward (PvP points to claim, iPvPReward) that a fight brings by the rank it
		// leaves the player at, up to the cap the window shows it against; the fights' purchases a
		// day (special product 9202), each of a day's fights; the fights a player's review list keeps.
		const int RewardCap = 10000;
		const int DailyPurchases = 3;
		const int KeptReviews = 10;
		// M2C_BuyPvPBattleCount.result as the client reads it: bought, none left to buy today,
		// fights still left, points short (the charge window).
		const int Bought = 0, NoPurchaseLeft = 1, FightsLeft = 2, PointsShort = 4;

		class Arena
		{
			public int Fights = DailyFights;
			public int Points;
			public int BestRank;
			public int Reward;
			public int Purchases;
			// The fights the player fought or defended, the newest last, each with its whole battle
			// (PVP_CREATE_BATTLE as text) for its replay.
			public readonly List<PVP_REVIEW_DATA> Reviews = new List<PVP_REVIEW_DATA>();
			// The defence team the player set, with its places' flags; none until it is set.
			public DB_HERO_DATA[] Team = new DB_HERO_DATA[0];
		}

		static Dictionary<long, Arena> s_Arenas { get { return PlayerStore.Kept("PvPAndRankings.Arenas", () => new Dictionary<long, Arena>()); } }
		// The ladder, first place first: a player comes in at the bottom when first seen in the arena.
		static List<long> s_Ladder { get { return PlayerStore.Kept("PvPAndRankings.Ladder", () => new List<long>()); } }
		static readonly Random s_Random = new Random();

		public static ProtocolBase Answer(ProtocolBase request, Player player, PlayerStore players)
		{
			if (player == null)
				return null;
			lock (s_Arenas)
			{
				// The ladder takes the players with a role in the order they came.
				foreach (Player held in players.All().OrderBy(p => p.LoginID))
				{
					if (held.Heroes.Count > 0)
						ArenaOf(held);
				}
				switch (request.ID)
				{
				case ProtocolID.C2M_GetPvPAndPvEData:
					// The login's: the player's own arena data, and its survival run's (none before it is first opened).
					return new M2C_GetPvPAndPvEData { playerPvPData = PvPData(player, false), myPvEData = player.Survival != null ? player.Survival.Data : new PVE_DATA { laid = player.LoginID } };
				case ProtocolID.C2M_GetPvPBattleData:
					{
						M2C_GetPvPBattleData reply = new M2C_GetPvPBattleData();
						reply.playerPvPData = PvPData(player, false);
						reply.defenderPvPDatas = Defenders(player, players);
						return reply;
					}
				case ProtocolID.C2M_SetPvPTeam:
					{
						C2M_SetPvPTeam req = (C2M_SetPvPTeam)request;
						ArenaOf(player).Team = Array.FindAll(req.playerPvPData.cHeroDatas ?? new DB_HERO_DATA[0], h => h != null && h.lUniqID != 0 && player.Heroes.Exists(mine => mine.lUniqID == h.lUniqID));
						M2C_SetPvPTeam reply = new M2C_SetPvPTeam();
						reply.playerPvPData = PvPData(player, false);
						reply.defenderPvPDatas = Defenders(player, players);
						return reply;
					}
				case ProtocolID.C2M_StartPvPBattle:
					return StartPvPBattle((C2M_StartPvPBattle)request, player, players);
				case ProtocolID.C2M_GetPvPReward:
					{
						// The ladder's reward is claimed into the PvP points.
						Arena arena = ArenaOf(player);
						M2C_GetPvPReward reply = new M2C_GetPvPReward();
						reply.result = (byte)(arena.Reward > 0 ? 0 : 1);
						arena.Points += arena.Reward;
						arena.Reward = 0;
						reply.playerPvPData = PvPData(player, false);
						return reply;
					}
				case ProtocolID.C2M_GetPvPReview:
					{
						// The list names each fight by its place in the player's list and its side
						// (PvPReviewObj reads "index,status sprite"), the other player shown.
						List<PVP_REVIEW_DATA> reviews = ArenaOf(player).Reviews;
						M2C_GetPvPReview reply = new M2C_GetPvPReview();
						reply.cPvPReviewDatas = reviews.Select((r, i) => Review(r, player, players, i + "," + (r.lChallenger == player.LoginID ? "Attack" : "Defend"))).Reverse().ToArray();
						return reply;
					}
				case ProtocolID.C2M_SelectPvPReview:
					{
						List<PVP_REVIEW_DATA> reviews = ArenaOf(player).Reviews;
						int index = ((C2M_SelectPvPReview)request).index;
						M2C_SelectPvPReview reply = new M2C_SelectPvPReview();
						reply.result = index >= 0 && index < reviews.Count;
						if (reply.result)
							reply.cPvPReviewData = Review(reviews[index], player, players, reviews[index].pBattle);
						return reply;
					}
				case ProtocolID.C2M_BuyPvPBattleCount:
					{
						// The day's fights bought again at special product 9202's price in points.
						Arena arena = ArenaOf(player);
						M2C_BuyPvPBattleCount reply = new M2C_BuyPvPBattleCount();
						reply.result = arena.Fights > 0 ? FightsLeft : arena.Purchases >= DailyPurchases ? NoPurchaseLeft : player.FreePoints < HeroesAndStages.SpecialPrice(9202) ? PointsShort : Bought;
						if (reply.result == Bought)
						{
							player.FreePoints -= HeroesAndStages.SpecialPrice(9202);
							arena.Fights += DailyFights;
							arena.Purchases++;
						}
						reply.playerPvPData = PvPData(player, false);
						reply.aAccResData = HeroesAndStages.AccResData(player);
						return reply;
					}
				case ProtocolID.C2M_BuyPvPArticle:
					{
						// The PvP shop's goods, paid in PvP points.
						C2M_BuyPvPArticle req = (C2M_BuyPvPArticle)request;
						Arena arena = ArenaOf(player);
						M2C_BuyPvPArticle reply = new M2C_BuyPvPArticle();
						reply.iArticleID = req.iArticleID;
						reply.iCount = req.iCount;
						reply.result = ShopsMailFriends.BuyArticle(player, req.iArticleID, req.iCount, (byte)DB_SHOP_ITEM_DATA.Currency.PVPPOINTS, ref arena.Points);
						reply.playerPvPData = PvPData(player, false);
						return reply;
					}
				case ProtocolID.C2M_GetRanking:
					{
						// The ranking board's (players by level or arena place, guilds by investment) and each event
						// window's (the activity map's of its activity), the raid boss's with its guilds'; the
						// champion's talk is its message. No window asks for the types 5 and 6.
						C2M_GetRanking req = (C2M_GetRanking)request;
						C2M_GetRanking.RankingType type = (C2M_GetRanking.RankingType)req.eType;
						if (type == C2M_GetRanking.RankingType.BOSS_FIGHT_GUILD || type == C2M_GetRanking.RankingType.BOSS_FIGHT_PLAYER || type >= C2M_GetRanking.RankingType.NULL)
							return null;
						M2C_GetRanking reply = new M2C_GetRanking();
						reply.eType = req.eType;
						if (type == C2M_GetRanking.RankingType.GUILD_INVESTMENT)
						{
							reply.cRankingDatas = GuildsAndEvents.GuildRanking(false, player, players, out reply.iMyGuildRank);
							return reply;
						}
						reply.cRankingDatas = Ranking(type, req.uActID, players);
						reply.iMyRank = MyRank(reply.cRankingDatas, player);
						reply.sChampionTalk = reply.cRankingDatas.Length > 0 ? players.Find(reply.cRankingDatas[0].lPlayerID).Message : string.Empty;
						if (type == C2M_GetRanking.RankingType.BOSS_FIGHT)
							reply.cRankingGuildData = GuildsAndEvents.GuildRanking(true, player, players, out reply.iMyGuildRank);
						return reply;
					}
				case ProtocolID.C2M_GetImmediateData:
					{
						// The window opens on the schedule the server sends with the events' (GuildsAndEvents).
						M2C_GetImmediateData reply = new M2C_GetImmediateData();
						reply.aImmediateScheduleData = GuildsAndEvents.BasicEventData(player).aImmdiateSchdule;
						reply.lEndTime = reply.aImmediateScheduleData.lCleartime;
						reply.iActID = reply.aImmediateScheduleData.iPicID;
						reply.aImmediateData = ImmediateData(player);
						reply.iMyRank = ImmediatePlace(player, players);
						// Once the fights are over, the record screen, with the place whose reward is still to take.
						if (DateTime.Now.Ticks >= reply.aImmediateScheduleData.lCleartime)
							reply.cResult = (byte)M2C_GetImmediateData.RESULT.CLEAR_TIME;
						reply.aImmediateData.iPlace = player.ImmediatePlaceTaken ? 0 : reply.iMyRank;
						return reply;
					}
				case ProtocolID.C2M_GetImmediatePlaceReward:
					{
						// Once the event's fights are over, the reward of the place held (the first of
						// specialitem.xml's rows from 97001001 whose name, the place it reaches down to, reaches it), once.
						M2C_GetImmediatePlaceReward reply = new M2C_GetImmediatePlaceReward();
						uint box = (uint)GuildsAndEvents.RankBox(97001001, ImmediatePlace(player, players));
						if (GuildsAndEvents.BasicEventData(player).aImmdiateSchdule.lCleartime > DateTime.Now.Ticks)
							reply.bResult = (byte)M2C_GetImmediatePlaceReward.RESULT_TYPE.NO_GET_TIME;
						else if (player.ImmediatePlaceTaken)
							reply.bResult = (byte)M2C_GetImmediatePlaceReward.RESULT_TYPE.ISGET;
						else if (box == 0)
							reply.bResult = (byte)M2C_GetImmediatePlaceReward.RESULT_TYPE.NOGIFT;
						else
						{
							GuildsAndEvents.GiveBox(player, box);
							player.ImmediatePlaceTaken = true;
							reply.personitemID = box;
						}
						reply.aImmediateData = ImmediateData(player);
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_GetImmediateDailyRankData:
					{
						// The day's gift of the player's points rank (special item 97000000 + the rank),
						// once a day: the items its row holds.
						C2M_GetImmediateDailyRankData req = (C2M_GetImmediateDailyRankData)request;
						M2C_GetImmediateDailyRankData reply = new M2C_GetImmediateDailyRankData();
						_SPECIALITEMDATA_ gift = GuildsAndEvents.Box(req.uSPItemID);
						if (player.ImmediateGiftTime > DateTime.Now.Ticks)
							reply.cResult = (byte)M2C_GetImmediateDailyRankData.RESULT.NOTTIME;
						else if (gift == null || req.uSPItemID != 97000000 + CalculationsData.CheckImmediateRank(player.ImmediatePoint))
							reply.cResult = (byte)M2C_GetImmediateDailyRankData.RESULT.ERROR;
						else
						{
							GuildsAndEvents.GiveBox(player, req.uSPItemID);
							player.ImmediateGiftTime = DateTime.Today.AddDays(1).Ticks;
						}
						reply.uSPItemID = req.uSPItemID;
						reply.aImmediateData = ImmediateData(player);
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_GetImmediateDailyQuestReward:
					{
						// The day's quest gift once two of its three quests are done.
						M2C_GetImmediateDailyQuestReward reply = new M2C_GetImmediateDailyQuestReward();
						DB_IMMEDIATE_FIGHT_DATA data = ImmediateData(player);
						int done = (data.iQuest1Times >= 1 ? 1 : 0) + (data.iQuest2Times >= 3 ? 1 : 0);
						reply.cResult = (byte)(player.ImmediateQuestGiftTaken ? M2C_GetImmediateDailyQuestReward.RESULT.ALREADYGET : done < 2 ? M2C_GetImmediateDailyQuestReward.RESULT.NOTFINISH : M2C_GetImmediateDailyQuestReward.RESULT.SUCCESS);
						if (reply.cResult == (byte)M2C_GetImmediateDailyQuestReward.RESULT.SUCCESS)
						{
							GuildsAndEvents.GiveBox(player, QuestGift);
							player.ImmediateQuestGiftTaken = true;
						}
						reply.uItemID = QuestGift;
						reply.aImmediateData = ImmediateData(player);
						reply.aAllItems = player.Items.ToArray();
						return reply;
					}
				}
			}
			return null;
		}

		// The player's immediate data: its points, the day's gift taken, and the day's three quests
		// (quest.xml's type 17 rows: a win, three fights) as far as the player's fights took them.
		static DB_IMMEDIATE_FIGHT_DATA ImmediateData(Player player)
		{
			DB_IMMEDIATE_FIGHT_DATA data = new DB_IMMEDIATE_FIGHT_DATA();
			data.lAID = player.LoginID;
			data.pName = player.Name;
			data.ilevel = player.Level;
			data.lMainHeroXID = player.Heroes.Count > 0 ? player.Heroes[0].uXID : 0;
			data.iPoint = player.ImmediatePoint;
			data.lGetGiftTime = player.ImmediateGiftTime;
			data.lRandomQuest1 = 9901;
			data.iQuest1Times = player.ImmediateWins;
			data.lRandomQuest2 = 9902;
			data.iQuest2Times = player.ImmediateFights;
			data.lRandomQuest3 = 9903;
			data.cQuestGetFlag = (byte)(player.ImmediateQuestGiftTaken ? 1 : 0);
			return data;
		}

		// The player's place among those who fought (none before a fight), as the quick battle's ranking shows it.
		static int ImmediatePlace(Player player, PlayerStore players)
		{
			return MyRank(Ranking(C2M_GetRanking.RankingType.IMMEDIATE_FIGHT, 0, players), player);
		}

		// The player's place in a ranking's rows, 0 when it has none.
		static int MyRank(RANKING_DATA[] rows, Player player)
		{
			RANKING_DATA mine = Array.Find(rows, r => r.lPlayerID == player.LoginID);
			return mine != null ? mine.iRankingInt : 0;
		}

		// An immediate battle's end, as the battle server played it: its points and record.
		public static void ImmediateResult(Player player, bool won)
		{
			player.ImmediatePoint += won ? ImmediateWinPoints : ImmediateLosePoints;
			player.ImmediateFights++;
			if (won)
				player.ImmediateWins++;
		}

		static M2C_StartPvPBattle StartPvPBattle(C2M_StartPvPBattle req, Player player, PlayerStore players)
		{
			M2C_StartPvPBattle reply = new M2C_StartPvPBattle();
			Player defender = players.Find(req.defenderPvPData.laid);
			Arena arena = ArenaOf(player);
			DB_HERO_DATA[] attackers = Array.FindAll(req.playerHeroData ?? new DB_HERO_DATA[0], h => h != null && h.lUniqID != 0);
			if (defender == player)
				reply.result = AttackSelf;
			else if (arena.Fights <= 0)
				reply.result = NoMoreLimit;
			else if (defender == null || attackers.Length == 0 || !Array.TrueForAll(attackers, h => player.Heroes.Exists(mine => mine.lUniqID == h.lUniqID)))
				reply.result = InvalidData;
			if (reply.result != Success)
			{
				reply.playerPvPData = PvPData(player, false);
				return reply;
			}
			reply.pPvPBattle.nSeed = s_Random.Next(1, int.MaxValue);
			reply.pPvPBattle.cPlayerHeros = attackers;
			reply.pPvPBattle.cDefenderHeros = PvPData(defender, true).cHeroDatas;
			bool? won = AttackerWins(reply.pPvPBattle);
			if (won == null)
			{
				// The battle calculation cannot start this fight: nothing is counted.
				reply.result = InvalidData;
				reply.playerPvPData = PvPData(player, false);
				return reply;
			}
			reply.bWinOrLose = won.Value;
			arena.Fights--;
			arena.Points += reply.bWinOrLose ? WinPoints : LosePoints;
			// A win over a player placed higher takes that player's place.
			int rank = s_Ladder.IndexOf(player.LoginID), defenderRank = s_Ladder.IndexOf(defender.LoginID);
			if (reply.bWinOrLose && defenderRank < rank)
			{
				s_Ladder[rank] = defender.LoginID;
				s_Ladder[defenderRank] = player.LoginID;
				// The report shows the rank reached (string 8227).
				reply.iChangeRank = defenderRank + 1;
			}
			arena.Reward = Math.Min(RewardCap, arena.Reward + 10 * Math.Max(1, 11 - (s_Ladder.IndexOf(player.LoginID) + 1)));
			PVP_REVIEW_DATA review = new PVP_REVIEW_DATA { lChallenger = player.LoginID, lDefender = defender.LoginID, iRankingInt = reply.iChangeRank, bResult = reply.bWinOrLose, pBattle = reply.pPvPBattle.ToString(), lTime = DateTime.Now.Ticks };
			foreach (Arena side in new[] { arena, ArenaOf(defender) })
			{
				side.Reviews.Add(review);
				if (side.Reviews.Count > KeptReviews)
					side.Reviews.RemoveAt(0);
			}
			reply.playerPvPData = PvPData(player, false);
			reply.defenderPvPDatas = Defenders(player, players);
			GameServer.Log("map", "PvP " + player.Name + " against " + defender.Name + ": " + (reply.bWinOrLose ? "won" : "lost") + ", rank " + reply.playerPvPData.iRank);
			return reply;
		}

		static Arena ArenaOf(Player player)
		{
			Arena arena;
			if (!s_Arenas.TryGetValue(player.LoginID, out arena))
			{
				s_Arenas[player.LoginID] = arena = new Arena();
				s_Ladder.Add(player.LoginID);
				arena.BestRank = s_Ladder.Count;
			}
			return arena;
		}

		// The player's arena data; a defender who set no team defends with the party.
		static PVP_BATTLE_DATA PvPData(Player player, bool defending)
		{
			Arena arena = ArenaOf(player);
			PVP_BATTLE_DATA data = new PVP_BATTLE_DATA();
			data.laid = player.LoginID;
			data.iRank = s_Ladder.IndexOf(player.LoginID) + 1;
			arena.BestRank = Math.Min(arena.BestRank, data.iRank);
			data.iHistoryRank = arena.BestRank;
			data.iPvPPoint = arena.Points;
			data.bPvPCount = (byte)arena.Fights;
			data.iCanBuy = arena.Purchases < DailyPurchases ? DailyFights : 0;
			data.iPvPReward = arena.Reward;
			data.cHeroDatas = arena.Team.Length > 0 || !defending ? arena.Team : PartyTeam(player);
			data.uMainHeroID = data.cHeroDatas.Length > 0 ? data.cHeroDatas[0].uXID : player.Heroes.Count > 0 ? player.Heroes[0].uXID : 0;
			data.sNameString = player.Name;
			data.sLevelString = player.Level.ToString();
			return data;
		}

		// The party's heroes at their places (Main1 to Main4 take the defence places 1 to 4); the main
		// hero alone when the party is empty.
		static DB_HERO_DATA[] PartyTeam(Player player)
		{
			return Placed(PartyCopies(player));
		}

		// The heroes given (copies, that can change without changing the player's) at the defence places 1 to 4
		// in their order, each flagged with its place; an empty place (none, or a hero with no unique id) is left out.
		public static DB_HERO_DATA[] Placed(DB_HERO_DATA[] heroes)
		{
			List<DB_HERO_DATA> team = new List<DB_HERO_DATA>();
			for (int i = 0; i < heroes.Length; i++)
			{
				if (heroes[i] == null || heroes[i].lUniqID == 0)
					continue;
				heroes[i].uFlag |= s_Places[i];
				team.Add(heroes[i]);
			}
			return team.ToArray();
		}

		// Copies of a player's party heroes at its four places, Main1 to Main4 (the main hero alone when
		// the party is empty), each whole; an empty hero (no unique id) at an empty place.
		public static DB_HERO_DATA[] PartyCopies(Player player)
		{
			DB_PARTY party = player.Party;
			long[] ids = { party.lMain1, party.lMain2, party.lMain3, party.lMain4 };
			if (Array.TrueForAll(ids, id => id == 0))
				ids[0] = player.Heroes[0].lUniqID;
			return ids.Select(id =>
			{
				DB_HERO_DATA hero = player.Heroes.Find(h => h.lUniqID == id && id != 0);
				return hero != null ? Copy(hero) : new DB_HERO_DATA();
			}).ToArray();
		}

		// A copy of a hero, whole (packed and unpacked), that can change without changing the hero.
		public static DB_HERO_DATA Copy(DB_HERO_DATA hero)
		{
			hero.Pack();
			DB_HERO_DATA copy = new DB_HERO_DATA();
			copy.Unpack(hero.Data);
			return copy;
		}

		// A kept fight as the player's list shows it: the other player's name, level and main hero.
		static PVP_REVIEW_DATA Review(PVP_REVIEW_DATA fight, Player player, PlayerStore players, string battle)
		{
			PVP_REVIEW_DATA review = fight.CloneData();
			Player other = players.Find(fight.lChallenger == player.LoginID ? fight.lDefender : fight.lChallenger);
			review.pBattle = battle;
			review.sNameString = other.Name;
			review.sLevelString = other.Level.ToString();
			review.uMainHeroID = other.Heroes[0].uXID;
			return review;
		}

		// The other players with heroes, the ones placed nearest above first.
		static PVP_BATTLE_DATA[] Defenders(Player player, PlayerStore players)
		{
			List<Player> others = players.All().FindAll(p => p != player && p.Heroes.Count > 0);
			int rank = s_Ladder.IndexOf(player.LoginID);
			others.Sort((a, b) => Math.Abs(s_Ladder.IndexOf(a.LoginID) - rank + 0.5).CompareTo(Math.Abs(s_Ladder.IndexOf(b.LoginID) - rank + 0.5)));
			return others.Select(p => PvPData(p, true)).ToArray();
		}

		// The players the server holds with a role, by level (and exp), by their arena place, or by their score in
		// an event (those with one above 0: the quick battle's points, or GuildsAndEvents.EventScore), placed
		// as the events' rank rewards place them (GuildsAndEvents.Place); each row shows the score, the quick
		// battle's its wins (the column ImmediateWnd names).
		static RANKING_DATA[] Ranking(C2M_GetRanking.RankingType type, uint actID, PlayerStore players)
		{
			bool pvp = type == C2M_GetRanking.RankingType.PLAYER_PVP, level = type == C2M_GetRanking.RankingType.PLAYER_RANK;
			Func<Player, long?> score = p => type == C2M_GetRanking.RankingType.IMMEDIATE_FIGHT ? (p.ImmediateFights > 0 ? p.ImmediatePoint : (long?)null) : GuildsAndEvents.EventScore(type, actID, p);
			List<Player> ranked = players.All().FindAll(p => p.Heroes.Count > 0 && (pvp || level || score(p) > 0));
			if (pvp)
				ranked.Sort((a, b) => s_Ladder.IndexOf(a.LoginID).CompareTo(s_Ladder.IndexOf(b.LoginID)));
			else if (level)
				ranked.Sort((a, b) => b.Level != a.Level ? b.Level.CompareTo(a.Level) : b.Exp.CompareTo(a.Exp));
			else
				ranked = ranked.OrderByDescending(p => score(p)).ToList();
			RANKING_DATA[] rows = new RANKING_DATA[ranked.Count];
			for (int i = 0; i < rows.Length; i++)
			{
				Player p = ranked[i];
				PVP_BATTLE_DATA arena = pvp ? PvPData(p, true) : null;
				rows[i] = new RANKING_DATA();
				rows[i].lRankerID = p.LoginID;
				rows[i].lPlayerID = p.LoginID;
				rows[i].iRankingInt = pvp || level ? i + 1 : GuildsAndEvents.Place(score(p).Value, ranked.Select(o => score(o).Value));
				rows[i].sNameString = p.Name;
				rows[i].sLevelString = p.Level.ToString();
				rows[i].uMainHeroID = p.Heroes[0].uXID;
				rows[i].sConditionValueString = pvp ? arena.iPvPPoint.ToString() : level ? p.Exp.ToString() : type == C2M_GetRanking.RankingType.IMMEDIATE_FIGHT ? p.ImmediateWins.ToString() : score(p).ToString();
				rows[i].uPvPTeamHeroID = pvp ? arena.cHeroDatas.Select(h => h.uXID).ToArray() : new uint[0];
			}
			return rows;
		}

		// The fight as the client replays it (MainTask.M2C_StartPvPBattle, BattleWnd.OpenPvPBattle and
		// its AutoProcess): the heroes at their flagged places, both sides attacking by turns from the
		// seed, the attackers losing past round 100; null when the fight cannot start.
		public static bool? AttackerWins(PVP_CREATE_BATTLE fight)
		{
			ServerBattle battle = new ServerBattle();
			Dictionary<byte, List<uint>> buffs = new Dictionary<byte, List<uint>>();
			for (byte i = 0; i < 7; i++)
				buffs[i] = new List<uint>();
			if (battle.StartNewPvPBattle(fight.nSeed, Team(fight.cPlayerHeros, false), Team(fight.cDefenderHeros, true), buffs) != 0)
				return null;
			battle.Attack(100000, null, 100);
			return battle.Won == true;
		}

		// Each hero at the place of its flag, as MainTask.M2C_StartPvPBattle reads it.
		static CHero[] Team(DB_HERO_DATA[] heroes, bool left)
		{
			return ServerBattle.Team(heroes.Select(h => ServerBattle.Carried(h, new uint[0], Math.Max(0, Array.FindIndex(s_Places, p => (h.uFlag & p) != 0)))), left);
		}

		// The flags of the defence places 1 to 4.
		static readonly uint[] s_Places = { DB_HERO_DATA.FLAG_PVP_DEFENDER_1, DB_HERO_DATA.FLAG_PVP_DEFENDER_2, DB_HERO_DATA.FLAG_PVP_DEFENDER_3, DB_HERO_DATA.FLAG_PVP_DEFENDER_4 };
	}
}
