// Stands in for the game's server: the guilds the players create (list, create, ask to join and the
// leader's answer, enter, members, messages, the money tree, the workshop's techs and the missions'
// battles), the peach tree, the quests that playing clears (their rewards) and the achievements bought with their
// points, and the event replies that carry what the server keeps: the casino's two arenas'
// schedules, the challenge map and the princess's action asked for; and the schedules of the boss
// fight, point collection, hit wall and immediate battle, sent on its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.Battle;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class GuildsAndEvents
	{
		class Guild
		{
			public long Gid;
			public string Name;
			public long Leader;
			public bool AutoJoin;
			public string Recruit = string.Empty;
			public string Bulletin = string.Empty;
			public List<long> Members = new List<long>();
			public List<long> Askers = new List<long>();
			public List<GuildMsgObj> Messages = new List<GuildMsgObj>();
			// The techs' invested tech points, by tech id.
			public Dictionary<uint, int> Techs = new Dictionary<uint, int>();
			// How far each of the eight mission heads is sealed, in percent.
			public int[] Missions = new int[8];
		}

		// What a player does in the guild: the money tree's plays, the missions' battles, the points given.
		class Membership
		{
			public long JoinTime = DateTime.Now.Ticks;
			public int MoneyTreePlays;
			public int Battles;
			public int Contribution;
			public uint MissionMap;
		}

		// What a player has of the events: its boss, its blows on the wall, its points gathered, the
		// challenge maps it cleared and the stage it fights.
		class EventPlay
		{
			public DB_BOSSFIGHT_DATA Boss;
			public DB_HITWALL_DATA Wall;
			public HITWALL_CREATE_BATTLE WallBattle;
			public DB_POINT_COLLECTION_DATA Points;
			public long[] Defenders = new long[0];
			public long[] Attackers = new long[0];
			public int Defender = -1;
			public Dictionary<uint, DB_CHALLENGEMAP_DATA> Challenges = new Dictionary<uint, DB_CHALLENGEMAP_DATA>();
			public DB_CHALLENGEMAP_DATA Challenge;
			// The casino's record of the player in each arena: the team it signed, the bets it placed.
			public PEACH_TREE_CLIENT_DATA Peach;
			public DB_CASINO_DATA[] Casino = { new DB_CASINO_DATA { cStageType = 1 }, new DB_CASINO_DATA { cStageType = 2 } };
		}

		const int PAGE_SIZE = 20;
		const int MONEY_TREE_PLAYS = 3;
		const uint TECH_POINT_ITEM = 251;	// what the workshop's techs are researched with (GuildWorkShopWnd)
		static readonly List<Guild> s_Guilds = new List<Guild>();
		static readonly Dictionary<long, Membership> s_Memberships = new Dictionary<long, Membership>();
		static readonly Random s_Random = new Random();
		static readonly Dictionary<long, EventPlay> s_Events = new Dictionary<long, EventPlay>();
		const uint BOSS_ID = 1, HIT_WALL_MAP = 502, PEACH_ITEM = 701;	// the schedule's boss (bossfight.xml) and the wall's stage (map.xml)
		// Each player's quests (by login id), by quest id.
		static readonly Dictionary<long, Dictionary<uint, DB_QUEST_DATA>> s_Quests = new Dictionary<long, Dictionary<uint, DB_QUEST_DATA>>();

		// The quest table's finish types that the server counts (_QUESTDATA_.FinType).
		const byte MAP_PROGRESS = 1, MAP_PASS = 2, TECH_RESEARCH = 5, BATTLE_WIN_TIMES = 10, MONEY_TREE_TIMES = 22, ACTIVITY_POINT = 25, GUILD_MISSION_TIME = 46, GUILD_JOIN_TIME = 47,
			BOSSFIGHT_TIME = 52, POINT_COLLECTION_TIME = 53, HITWALL_TIME = 63, CASINO_SIGN_TIME = 68, CASINO_BET_TIME = 69;
		const byte QUEST_ACTIVITY = 8;	// _QUESTDATA_.QuestType.ACTIVITY: its comment holds the activity points it gives

		// The reply, or null when the request is not one of these.
		public static ProtocolBase Answer(ProtocolBase request, Player player, PlayerStore players)
		{
			if (player == null)
				return null;
			lock (s_Guilds)
			{
				Guild mine = s_Guilds.Find(g => g.Members.Contains(player.LoginID));
				switch (request.ID)
				{
				case ProtocolID.C2M_CreateGuild:
					{
						C2M_CreateGuild req = (C2M_CreateGuild)request;
						M2C_CreateGuild reply = (M2C_CreateGuild)Replies.Create(typeof(M2C_CreateGuild), player);
						// 3 is the client's success; any other result it shows as a refusal.
						if (mine != null || string.IsNullOrEmpty(req.pName) || s_Guilds.Exists(g => g.Name == req.pName))
							reply.aResult = 1;
						else
						{
							mine = new Guild { Gid = players.NextID(), Name = req.pName, Leader = player.LoginID };
							Join(mine, player, players);
							s_Guilds.Add(mine);
							reply.aResult = 3;
							reply.guildData.lGid = mine.Gid;
							reply.guildData.pName = mine.Name;
							reply.guildData.lLeader = mine.Leader;
							reply.guildData.cLevel = Level(mine);
						}
						return reply;
					}
				case ProtocolID.C2M_GetGuildList:
					{
						C2M_GetGuildList req = (C2M_GetGuildList)request;
						return List(req.nPage, req.pFilterStr, mine, player, players);
					}
				case ProtocolID.C2M_GuildAsk:
					{
						// A guild that takes all comers takes the player at once (6); the others
						// keep the asker for the leader to answer (0).
						C2M_GuildAsk req = (C2M_GuildAsk)request;
						Guild asked = s_Guilds.Find(g => g.Gid == req.lGid);
						M2C_GuildAsk reply = new M2C_GuildAsk();
						if (mine != null || asked == null || asked.Askers.Contains(player.LoginID))
							reply.aResult = (byte)(mine != null ? 2 : asked == null ? 3 : 4);
						else if (asked.Members.Count >= PAGE_SIZE)
							reply.aResult = 5;
						else
						{
							if (asked.AutoJoin)
								Join(mine = asked, player, players);
							else
								asked.Askers.Add(player.LoginID);
							reply.aResult = (byte)(asked.AutoJoin ? 6 : 0);
							reply.pNewGuildName = asked.Name;
						}
						reply.UpdateGuildList = List(req.nPage, req.pFilterStr, mine, player, players);
						return reply;
					}
				case ProtocolID.C2M_ReplyGuildRecruit:
					{
						// The leader takes in or turns away one asker; the reply lists those left.
						C2M_ReplyGuildRecruit req = (C2M_ReplyGuildRecruit)request;
						M2C_ReplyGuildRecruit reply = new M2C_ReplyGuildRecruit();
						Player asker = players.Find(req.lAskerAID);
						if (mine == null || mine.Leader != player.LoginID)
							reply.aResult = (byte)C2M_ReplyGuildRecruit.RESULT_TYPE.F_NOT_LEADER;
						else if (asker == null || !mine.Askers.Remove(req.lAskerAID))
							reply.aResult = 2;
						else
						{
							bool agree = req.cReplyType == (byte)C2M_ReplyGuildRecruit.REPLY_TYPE.AGREE && !s_Guilds.Exists(g => g.Members.Contains(asker.LoginID));
							if (agree)
								Join(mine, asker, players);
							reply.aResult = (byte)(agree ? C2M_ReplyGuildRecruit.RESULT_TYPE.SUCCESS_AGREE : C2M_ReplyGuildRecruit.RESULT_TYPE.SUCCESS_DISAGREE);
						}
						reply.memberObjs = mine != null ? Members(mine, mine.Askers, players) : new MemberObj[0];
						return reply;
					}
				case ProtocolID.C2M_EnterGuild:
					{
						// 0 enters the player's guild, 1 sends a player with none to the guild list.
						M2C_EnterGuild reply = new M2C_EnterGuild();
						reply.aResult = (byte)(mine != null ? 0 : 1);
						if (mine != null)
						{
							reply.guildInfo = Info(mine, player, players);
							reply.guildMyInfo = Member(mine, player);
						}
						return reply;
					}
				case ProtocolID.C2M_GetMemberList:
					{
						C2M_GetMemberList req = (C2M_GetMemberList)request;
						M2C_GetMemberList reply = (M2C_GetMemberList)Replies.Create(typeof(M2C_GetMemberList), player);
						if (mine == null)
						{
							reply.aResult = (byte)C2M_GetMemberList.RESULT_TYPE.F_NO_GUILD;
							return reply;
						}
						bool members = req.aMemberType == (byte)C2M_GetMemberList.MEMBER_TYPE.MEMBER;
						reply.aResult = members ? (byte)C2M_GetMemberList.RESULT_TYPE.SUCCESS_MEMBER : (byte)C2M_GetMemberList.RESULT_TYPE.SUCCESS_RECRUIT;
						reply.memberObjs = Members(mine, members ? mine.Members : mine.Askers, players);
						return reply;
					}
				case ProtocolID.C2M_SetAutoJoinSwitch:
					{
						// The leader switches taking all comers on and off.
						M2C_SetAutoJoinSwitch reply = new M2C_SetAutoJoinSwitch();
						if (mine == null || mine.Leader != player.LoginID)
							reply.result = (byte)(mine == null ? 1 : 2);
						else
						{
							mine.AutoJoin = !mine.AutoJoin;
							reply.newGuildInfo = Info(mine, player, players);
						}
						return reply;
					}
				case ProtocolID.C2M_SetRecruitBoard:
				case ProtocolID.C2M_SetBulletinBoard:
					{
						bool recruit = request.ID == ProtocolID.C2M_SetRecruitBoard;
						string text = recruit ? ((C2M_SetRecruitBoard)request).sContents : ((C2M_SetBulletinBoard)request).sContents;
						byte result = (byte)(mine == null ? 3 : mine.Leader != player.LoginID ? 4 : 0);
						if (result == 0 && recruit)
							mine.Recruit = text ?? string.Empty;
						else if (result == 0)
							mine.Bulletin = text ?? string.Empty;
						GuildInfo info = mine != null ? Info(mine, player, players) : new GuildInfo();
						if (recruit)
							return new M2C_SetRecruitBoard { aResult = result, myGuildInfo = info };
						return new M2C_SetBulletinBoard { aResult = result, myGuildInfo = info };
					}
				case ProtocolID.C2M_SendGuildMsg:
					{
						// A member's message goes on the guild's board; the reply hands it back.
						C2M_SendGuildMsg req = (C2M_SendGuildMsg)request;
						M2C_SendGuildMsg reply = new M2C_SendGuildMsg();
						if (mine == null)
							reply.aResult = 4;
						else if (string.IsNullOrEmpty(req.pMsg))
							reply.aResult = (byte)C2M_SendGuildMsg.RESULT_TYPE.F_NO_MSG;
						else
						{
							GuildMsgObj msg = new GuildMsgObj { msg_id = players.NextID(), lGid = mine.Gid, lAid = player.LoginID, lTime = DateTime.Now.Ticks, pContent = req.pMsg, pName = player.Name, mainHero = MainHero(player) };
							mine.Messages.Add(msg);
							reply.guildMsg = new GuildMsgObj[] { msg };
						}
						return reply;
					}
				case ProtocolID.C2M_GetOldGuildMsg:
					{
						// The ten messages before the oldest one the client holds (0: the newest ten).
						C2M_GetOldGuildMsg req = (C2M_GetOldGuildMsg)request;
						M2C_GetOldGuildMsg reply = new M2C_GetOldGuildMsg();
						if (mine == null)
						{
							reply.aResult = 1;
							return reply;
						}
						List<GuildMsgObj> older = mine.Messages.FindAll(m => req.lOldestMsgID == 0 || m.msg_id < req.lOldestMsgID);
						int skip = Math.Max(0, older.Count - 10);
						reply.bMoreMsg = skip > 0;
						reply.guildMsg = older.GetRange(skip, older.Count - skip).ToArray();
						return reply;
					}
				case ProtocolID.C2M_EnablePlayMoneyTree:
					{
						// The guild's money tree is for its members.
						M2C_EnablePlayMoneyTree reply = (M2C_EnablePlayMoneyTree)Replies.Create(typeof(M2C_EnablePlayMoneyTree), player);
						reply.bEnable = mine != null;
						if (mine != null)
							reply.allTechData = TechDatas(mine, player);
						return reply;
					}
				case ProtocolID.C2M_PlayMoneyTree:
					{
						// A member shakes the tree a few times a day: money, and a tech point for the workshop.
						M2C_PlayMoneyTree reply = (M2C_PlayMoneyTree)Replies.Create(typeof(M2C_PlayMoneyTree), player);
						Membership membership = mine != null ? Of(player) : null;
						if (mine == null)
							reply.aResult = 4;
						else if (membership.MoneyTreePlays >= MONEY_TREE_PLAYS)
							reply.aResult = 3;
						else
						{
							membership.MoneyTreePlays++;
							reply.nAddMoney = 100 * (1 + TechDatas(mine, player).Length) + s_Random.Next(0, 100);
							player.Money += reply.nAddMoney;
							Give(player, players, TECH_POINT_ITEM, 5);
							Progress(player, MONEY_TREE_TIMES, 0, 1);
							reply.itemXID = new uint[] { TECH_POINT_ITEM };
							reply.itemCount = new uint[] { 5 };
							reply.memberObj = Member(mine, player);
							reply.accResData = HeroesAndStages.AccResData(player);
						}
						return reply;
					}
				case ProtocolID.C2M_GetGuildTechDBData:
					{
						// 1 hands a member the guild's workshop with the tech points put in so far.
						M2C_GetGuildTechDBData reply = (M2C_GetGuildTechDBData)Replies.Create(typeof(M2C_GetGuildTechDBData), player);
						reply.result = (byte)(mine != null ? 1 : 0);
						if (mine != null)
							reply.GTechDBData = GuildTechs(mine);
						return reply;
					}
				case ProtocolID.C2M_GuildTechResearch:
					{
						// A member puts tech points into one of the guild's techs.
						C2M_GuildTechResearch req = (C2M_GuildTechResearch)request;
						M2C_GuildTechResearch reply = (M2C_GuildTechResearch)Replies.Create(typeof(M2C_GuildTechResearch), player);
						DB_ITEM_DATA points = player.Items.Find(i => i.uXID == TECH_POINT_ITEM);
						if (mine == null)
							reply.result = 1;
						else if (Row("workshop", req.uTechID) == null || req.nItemCount <= 0)
							reply.result = 2;
						else if (points == null || points.uNum < req.nItemCount)
							reply.result = 7;
						else
						{
							points.uNum -= (uint)req.nItemCount;
							int invested;
							mine.Techs.TryGetValue(req.uTechID, out invested);
							mine.Techs[req.uTechID] = invested + req.nItemCount;
							Of(player).Contribution += req.nItemCount;
							Progress(player, TECH_RESEARCH, req.uTechID, 1);
							reply.allTechDBData = TechDatas(mine, player);
							reply.allGTechDBData = GuildTechs(mine);
							reply.myGuildInfo = Info(mine, player, players);
							reply.allItems = player.Items.ToArray();
						}
						return reply;
					}
				case ProtocolID.C2M_GuildCreateBattle:
					{
						// A member takes today's mission map with up to four heroes, three battles a day.
						C2M_GuildCreateBattle req = (C2M_GuildCreateBattle)request;
						M2C_GuildCreateBattle reply = (M2C_GuildCreateBattle)Replies.Create(typeof(M2C_GuildCreateBattle), player);
						Membership membership = mine != null ? Of(player) : null;
						if (mine == null)
							reply.iResult = 2;
						else if (Row("map", req.uMapID) == null)
							reply.iResult = 5;
						else if (membership.Battles >= 3)
							reply.iResult = 4;
						else
						{
							membership.MissionMap = req.uMapID;
							reply.pBattle.uMapID = req.uMapID;
							reply.pBattle.nSeed = s_Random.Next(1, int.MaxValue);
							reply.pBattle.aAccResData = HeroesAndStages.AccResData(player);
							reply.pBattle.uPlayerTechDataIDs = TechIDs(mine, player);
							reply.pBattle.cPlayerHeros = Team(player, req.lHeroIDs);
						}
						return reply;
					}
				case ProtocolID.C2M_GuildVerifyBattle:
					{
						// A won mission seals a tenth more of its head and gives the map's money and exp.
						C2M_GuildVerifyBattle req = (C2M_GuildVerifyBattle)request;
						M2C_GuildVerifyBattle reply = (M2C_GuildVerifyBattle)Replies.Create(typeof(M2C_GuildVerifyBattle), player);
						reply.bWin = req.bWin;
						if (mine == null)
						{
							reply.iResult = 2;
							return reply;
						}
						Membership membership = Of(player);
						membership.Battles++;
						XmlElement map = Row("map", membership.MissionMap);
						if (req.bWin && map != null)
						{
							int head = (int)((membership.MissionMap - 3001001) % 24 / 3);
							mine.Missions[head] = Math.Min(100, mine.Missions[head] + 10);
							membership.Contribution += 10;
							Progress(player, GUILD_MISSION_TIME, 0, 1);
							reply.nAddMoney = Int(map, "money");
							reply.nAddPlayerExp = Int(map, "player_exp");
							player.Money += reply.nAddMoney;
							player.Exp += reply.nAddPlayerExp;
						}
						reply.AccResData = HeroesAndStages.AccResData(player);
						reply.PointsData = HeroesAndStages.PointsData(player);
						reply.guildInfo = Info(mine, player, players);
						reply.guildMyInfo = Member(mine, player);
						return reply;
					}
				case ProtocolID.C2M_UpdateQuest:
					{
						M2C_UpdateQuest reply = new M2C_UpdateQuest();
						reply.update_type = ((C2M_UpdateQuest)request).update_type;
						reply.UpdateQuestData = new List<DB_QUEST_DATA>(Quests(player).Values).ToArray();
						return reply;
					}
				case ProtocolID.C2M_FinishQuest:
					{
						// Claims the quests cleared: each gives its exp, money, points, achievement points and items.
						C2M_FinishQuest req = (C2M_FinishQuest)request;
						M2C_FinishQuest reply = (M2C_FinishQuest)Replies.Create(typeof(M2C_FinishQuest), player);
						Dictionary<uint, DB_QUEST_DATA> quests = Quests(player);
						string rewards = string.Empty;
						foreach (uint id in req.uQuestIDs ?? new uint[0])
						{
							DB_QUEST_DATA quest;
							XmlElement row = Row("quest", id);
							if (row == null || !quests.TryGetValue(id, out quest))
								reply.GetAndSetResult = M2C_FinishQuest.RESULT.DATA_ERROR;
							else if (quest.cStep == DB_QUEST_DATA.STEP_FINISH)
								reply.GetAndSetResult = M2C_FinishQuest.RESULT.HAS_FINISH;
							else if (quest.cStep != DB_QUEST_DATA.STEP_COMPLETE)
								reply.GetAndSetResult = M2C_FinishQuest.RESULT.UNACCOMPLISH;
							else
							{
								quest.cStep = DB_QUEST_DATA.STEP_FINISH;
								player.Exp += Int(row, "exp");
								player.FreePoints += Int(row, "point");
								player.Achievement += Int(row, "achievement");
								rewards += Reward(player, players, row);
								continue;
							}
							return reply;
						}
						reply.pRewardString = rewards;
						reply.UpdateQuestData = new List<DB_QUEST_DATA>(Quests(player).Values).ToArray();
						reply.accResData = HeroesAndStages.AccResData(player);
						reply.aPointsData = HeroesAndStages.PointsData(player);
						reply.UpdateItem = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_FinishAchievement:
					{
						// An achievement is bought once with the achievement points the quests gave.
						C2M_FinishAchievement req = (C2M_FinishAchievement)request;
						M2C_FinishAchievement reply = (M2C_FinishAchievement)Replies.Create(typeof(M2C_FinishAchievement), player);
						XmlElement row = Row("achievement", req.XID);
						if (row == null)
							reply.cResult = (byte)M2C_FinishAchievement.RESULT.DATA_ERROR;
						else if (player.Achievements.Exists(a => a.XID == req.XID))
							reply.cResult = (byte)M2C_FinishAchievement.RESULT.HAS_FINISH;
						else if (player.Achievement < Int(row, "cost"))
							reply.cResult = (byte)M2C_FinishAchievement.RESULT.NO_ACHIEVEMENT_POINT;
						else
						{
							player.Achievement -= Int(row, "cost");
							Reward(player, players, row);
							reply.AchievementData = new DB_ACHIEVEMENT_DATA { XID = req.XID, lAID = player.LoginID, lFinish = DateTime.Now.Ticks };
							player.Achievements.Add(reply.AchievementData);
							reply.cResult = (byte)M2C_FinishAchievement.RESULT.OK;
						}
						reply.accResData = HeroesAndStages.AccResData(player);
						reply.UpdateItem = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_GetBossFightData:
					{
						// A player who comes to the raid boss while its schedule runs meets its own boss,
						// which stays open for the schedule's survival hours; the guild's bosses are shown too.
						M2C_GetBossFightData reply = (M2C_GetBossFightData)Replies.Create(typeof(M2C_GetBossFightData), player);
						EventPlay play = Play(player);
						XmlElement row = Row("bossfight", BOSS_ID);
						M2C_GetBasicEventData events = BasicEventData(player);
						if (play.Boss == null && row != null)
							play.Boss = new DB_BOSSFIGHT_DATA { iAID = player.LoginID, lguildID = mine != null ? mine.Gid : 0, lApTime = DateTime.Now.Ticks, pPlayerName = player.Name, iBossID = (int)BOSS_ID, iBOssLV = 1, iBossHP = Int(row, "hp"), bISOpen = 1,
								lBossSurvivalTime = DateTime.Now.AddHours(events.aBossSchdule.iBossSurvivalTime).Ticks };
						reply.aBossFightData = play.Boss ?? events.aBossFightData;
						reply.aBossScheduleData = events.aBossSchdule;
						List<DB_BOSSFIGHT_DATA> guildBosses = new List<DB_BOSSFIGHT_DATA>();
						foreach (long id in mine != null ? mine.Members : new List<long>())
						{
							EventPlay other;
							if (id != player.LoginID && s_Events.TryGetValue(id, out other) && other.Boss != null)
								guildBosses.Add(other.Boss);
						}
						reply.aGuildSupportData = guildBosses.ToArray();
						reply.iMyRank = 1;
						reply.lEndTime = events.aBossSchdule.lEndTime;
						return reply;
					}
				case ProtocolID.C2M_GetChallengeBossData:
					{
						// The boss a player chose to fight: 3 when it is beaten, 5 when its time is over.
						DB_BOSSFIGHT_DATA boss = FindBoss(((C2M_GetChallengeBossData)request).lXID);
						M2C_GetChallengeBossData reply = (M2C_GetChallengeBossData)Replies.Create(typeof(M2C_GetChallengeBossData), player);
						reply.cResult = (byte)(boss == null || boss.iBossHP <= 0 ? 3 : boss.lBossSurvivalTime < DateTime.Now.Ticks ? 5 : 0);
						reply.BossData = boss ?? reply.BossData;
						return reply;
					}
				case ProtocolID.C2M_BossCreateBattle:
					{
						C2M_BossCreateBattle req = (C2M_BossCreateBattle)request;
						M2C_BossCreateBattle reply = (M2C_BossCreateBattle)Replies.Create(typeof(M2C_BossCreateBattle), player);
						DB_BOSSFIGHT_DATA boss = FindBoss(req.DB_BOSSFIGHT_DATA.iAID);
						if (boss == null || boss.iBossHP <= 0 || boss.lBossSurvivalTime < DateTime.Now.Ticks)
						{
							reply.cResult = 6;	// the client asks for the boss data again
							return reply;
						}
						reply.pBattle.uMapID = req.uMapID;
						reply.pBattle.nSeed = s_Random.Next(1, int.MaxValue);
						reply.pBattle.aAccResData = HeroesAndStages.AccResData(player);
						reply.pBattle.uPlayerTechDataIDs = TechIDs(mine, player);
						reply.pBattle.cPlayerHeros = Team(player, req.lHeroIDs);
						reply.pBattle.BossData = boss;
						return reply;
					}
				case ProtocolID.C2M_BossVerifyBattle:
					{
						// A won fight beats the boss; the blows dealt are the player's points.
						C2M_BossVerifyBattle req = (C2M_BossVerifyBattle)request;
						M2C_BossVerifyBattle reply = (M2C_BossVerifyBattle)Replies.Create(typeof(M2C_BossVerifyBattle), player);
						DB_BOSSFIGHT_DATA boss = FindBoss(req.DBbossData.iAID);
						EventPlay play = Play(player);
						reply.bWin = req.bWin;
						if (boss != null && req.bWin)
						{
							reply.myInjure = boss.iBossHP;
							boss.iBossHP = 0;
							boss.bISFinish = 1;
						}
						reply.iReward = reply.myInjure / 10;
						if (play.Boss != null)
							play.Boss.iPoint += reply.iReward;
						reply.BossHP = boss != null ? boss.iBossHP : 0;
						reply.cBossFightData = play.Boss ?? new DB_BOSSFIGHT_DATA();
						Progress(player, BOSSFIGHT_TIME, 0, 1);
						return reply;
					}
				case ProtocolID.C2M_GetHitWallData:
					{
						M2C_GetHitWallData reply = (M2C_GetHitWallData)Replies.Create(typeof(M2C_GetHitWallData), player);
						M2C_GetBasicEventData events = BasicEventData(player);
						reply.aHitWallData = Wall(player);
						reply.aHitWallScheduleData = events.aHitWallSchdule;
						reply.iMyRank = 1;
						reply.iActID = events.aHitWallSchdule.iID;
						reply.lEndTime = events.aHitWallSchdule.lEndTime;
						return reply;
					}
				case ProtocolID.C2M_HitWallCreateBattle:
					{
						C2M_HitWallCreateBattle req = (C2M_HitWallCreateBattle)request;
						M2C_HitWallCreateBattle reply = (M2C_HitWallCreateBattle)Replies.Create(typeof(M2C_HitWallCreateBattle), player);
						reply.pBattle.nSeed = s_Random.Next(1, int.MaxValue);
						reply.pBattle.aAccResData = HeroesAndStages.AccResData(player);
						reply.pBattle.uPlayerTechDataIDs = TechIDs(mine, player);
						reply.pBattle.cPlayerHeros = Team(player, req.lHeroIDs);
						reply.pBattle.aWallHitData = Wall(player);
						reply.pBattle.uMapID = HIT_WALL_MAP;
						Play(player).WallBattle = reply.pBattle;
						return reply;
					}
				case ProtocolID.C2M_HitWallVerifyBattle:
					{
						// The blows the battle dealt the wall, replayed from its commands, are kept, the best and the total, and are the points.
						C2M_HitWallVerifyBattle req = (C2M_HitWallVerifyBattle)request;
						M2C_HitWallVerifyBattle reply = (M2C_HitWallVerifyBattle)Replies.Create(typeof(M2C_HitWallVerifyBattle), player);
						DB_HITWALL_DATA wall = Wall(player);
						reply.bWin = req.bWin;
						reply.myInjure = WallInjure(Play(player).WallBattle, req.VerifyTeamCmds);
						GameServer.Log("map", player.Name + " dealt the wall " + reply.myInjure);
						wall.iHighestHarm = Math.Max(wall.iHighestHarm, reply.myInjure);
						wall.iTotalHarm += reply.myInjure;
						wall.bPlayOneFlag = 1;
						reply.iReward = (int)(reply.myInjure / 10);
						reply.aHitWalldata = wall;
						Progress(player, HITWALL_TIME, 0, 1);
						return reply;
					}
				case ProtocolID.C2M_GetPointCollection:
					{
						M2C_GetPointCollection reply = (M2C_GetPointCollection)Replies.Create(typeof(M2C_GetPointCollection), player);
						M2C_GetBasicEventData events = BasicEventData(player);
						reply.iActID = events.aPointCollectionSchdule.iID;
						reply.iBannerPic = events.aPointCollectionSchdule.iBannerPic;
						reply.cPointCollectionData = Points(player);
						reply.iMyRank = 1;
						reply.lEndTime = events.aPointCollectionSchdule.lEndTime;
						return reply;
					}
				case ProtocolID.C2M_GetPointCollectionDef:
					{
						// Three defenders, as the client shows them: the other players with a party, met
						// again in turn when fewer (the player's own party when there is none).
						C2M_GetPointCollectionDef req = (C2M_GetPointCollectionDef)request;
						M2C_GetPointCollectionDef reply = new M2C_GetPointCollectionDef();
						EventPlay play = Play(player);
						play.Attackers = req.lHeroIDs ?? new long[0];
						List<DB_POINT_COLLECTION_HERO> defenders = new List<DB_POINT_COLLECTION_HERO>();
						List<Player> others = players.All().FindAll(o => o != player && !Array.TrueForAll(Team(o, new long[] { o.Party.lMain1, o.Party.lMain3, o.Party.lMain2, o.Party.lMain4 }), h => h.lUniqID == 0));
						if (others.Count == 0)
							others.Add(player);
						while (defenders.Count < 3)
						{
							Player other = others[defenders.Count % others.Count];
							DB_HERO_DATA[] team = Team(other, new long[] { other.Party.lMain1, other.Party.lMain3, other.Party.lMain2, other.Party.lMain4 });
							defenders.Add(new DB_POINT_COLLECTION_HERO { lAID = other.LoginID, sName = other.Name, iRank = defenders.Count + 1, iStrength = other.Level,
								cHeroData_UF = team[0], cHeroData_UB = team[1], cHeroData_DF = team[2], cHeroData_DB = team[3] });
						}
						play.Defenders = defenders.ConvertAll(d => d.lAID).ToArray();
						reply.cDefHeros = defenders.ToArray();
						return reply;
					}
				case ProtocolID.C2M_PointCollectionCreateBattle:
					{
						C2M_PointCollectionCreateBattle req = (C2M_PointCollectionCreateBattle)request;
						M2C_PointCollectionCreateBattle reply = new M2C_PointCollectionCreateBattle();
						EventPlay play = Play(player);
						Player defender = req.selete_id >= 0 && req.selete_id < play.Defenders.Length ? players.Find(play.Defenders[req.selete_id]) : null;
						if (defender == null)
						{
							reply.bResult = 1;
							return reply;
						}
						play.Defender = req.selete_id;
						DB_HERO_DATA[] mineTeam = Team(player, play.Attackers);
						DB_HERO_DATA[] theirs = Team(defender, new long[] { defender.Party.lMain1, defender.Party.lMain3, defender.Party.lMain2, defender.Party.lMain4 });
						reply.selete_id = req.selete_id;
						reply.nSeed = s_Random.Next(1, int.MaxValue);
						reply.uPlayerTechDataIDs = TechIDs(mine, player);
						reply.cPlayerHeroFU = mineTeam[0];
						reply.cPlayerHeroBU = mineTeam[1];
						reply.cPlayerHeroFD = mineTeam[2];
						reply.cPlayerHeroBD = mineTeam[3];
						reply.cDefHero = new DB_POINT_COLLECTION_HERO { lAID = defender.LoginID, sName = defender.Name, iStrength = defender.Level, cHeroData_UF = theirs[0], cHeroData_UB = theirs[1], cHeroData_DF = theirs[2], cHeroData_DB = theirs[3] };
						return reply;
					}
				case ProtocolID.C2M_PointCollectionVerifyBattle:
					{
						// A win takes ten points and counts in the record of wins and losses.
						C2M_PointCollectionVerifyBattle req = (C2M_PointCollectionVerifyBattle)request;
						M2C_PointCollectionVerifyBattle reply = new M2C_PointCollectionVerifyBattle();
						DB_POINT_COLLECTION_DATA points = Points(player);
						string[] record = points.sRecord.Split('-');
						int won = int.Parse(record[0]) + (req.bWin ? 1 : 0), lost = int.Parse(record[1]) + (req.bWin ? 0 : 1);
						points.sRecord = won + "-" + lost;
						reply.bWin = req.bWin;
						reply.iReward = req.bWin ? 10 : 0;
						points.iPoint += reply.iReward;
						points.iWinCount += req.bWin ? 1 : 0;
						reply.cPointCollectionData = points;
						Progress(player, POINT_COLLECTION_TIME, 0, 1);
						return reply;
					}
				case ProtocolID.C2M_GetChallengeMapData:
					{
						// The challenge's maps the player cleared; the first visit plays the opening.
						C2M_GetChallengeMapData req = (C2M_GetChallengeMapData)request;
						M2C_GetChallengeMapData reply = (M2C_GetChallengeMapData)Replies.Create(typeof(M2C_GetChallengeMapData), player);
						EventPlay play = Play(player);
						reply.aChallengeData.lAid = player.LoginID;
						reply.aChallengeData.uSpMapID = req.uMapID;
						List<DB_CHALLENGEMAP_DATA> cleared = new List<DB_CHALLENGEMAP_DATA>(play.Challenges.Values).FindAll(c => c.uSpMapID == req.uMapID);
						reply.bFirstIn = play.Challenge == null;
						play.Challenge = play.Challenge ?? new DB_CHALLENGEMAP_DATA { lAid = player.LoginID, uSpMapID = req.uMapID };
						reply.aChallengeMaps = cleared.ToArray();
						return reply;
					}
				case ProtocolID.C2M_ChallengeCreateBattle:
					{
						// The challenge lends its heroes of the kinds asked for, at level 80 as the client shows them.
						C2M_ChallengeCreateBattle req = (C2M_ChallengeCreateBattle)request;
						M2C_ChallengeCreateBattle reply = (M2C_ChallengeCreateBattle)Replies.Create(typeof(M2C_ChallengeCreateBattle), player);
						if (Row("challenge_map", req.aChallengeMap.uMapID) == null)
						{
							reply.cResult = 1;
							return reply;
						}
						Play(player).Challenge = req.aChallengeMap;
						reply.pBattle.nSeed = s_Random.Next(1, int.MaxValue);
						reply.pBattle.aChallengeMapData = req.aChallengeMap;
						reply.pBattle.aAccResData = HeroesAndStages.AccResData(player);
						reply.pBattle.uPlayerTechDataIDs = TechIDs(mine, player);
						reply.pBattle.cPlayerHeros = Team(player, null);
						for (int i = 0; req.lHeroXIDs != null && i < req.lHeroXIDs.Length && i < 4; i++)
						{
							if (req.lHeroXIDs[i] == 0 || Row("hero", req.lHeroXIDs[i]) == null)
								continue;
							DB_HERO_DATA lent = new DB_HERO_DATA { lUniqID = req.lHeroXIDs[i], lAccID = player.LoginID, uXID = req.lHeroXIDs[i], nLevel = 80 };
							HeroesAndStages.DefaultGear(lent);
							reply.pBattle.cPlayerHeros[i] = lent;
						}
						return reply;
					}
				case ProtocolID.C2M_ChallengeVerifyBattle:
					{
						// A won map is kept as cleared, with the conditions the client met.
						C2M_ChallengeVerifyBattle req = (C2M_ChallengeVerifyBattle)request;
						M2C_ChallengeVerifyBattle reply = (M2C_ChallengeVerifyBattle)Replies.Create(typeof(M2C_ChallengeVerifyBattle), player);
						EventPlay play = Play(player);
						reply.bWin = req.bWin;
						if (req.bWin)
						{
							reply.bFirstWin = !play.Challenges.ContainsKey(req.aChallengeMapdata.uMapID);
							req.aChallengeMapdata.lAid = player.LoginID;
							play.Challenges[req.aChallengeMapdata.uMapID] = req.aChallengeMapdata;
						}
						return reply;
					}
				case ProtocolID.C2M_AddendumBossVerifyBattle:
					{
						// Beating the boss that came after a stage gives its reward item.
						C2M_AddendumBossVerifyBattle req = (C2M_AddendumBossVerifyBattle)request;
						M2C_AddendumBossVerifyBattle reply = (M2C_AddendumBossVerifyBattle)Replies.Create(typeof(M2C_AddendumBossVerifyBattle), player);
						XmlElement row = Row("addendum_boss", req.uAddBossID);
						reply.bWin = req.bWin;
						if (row == null)
							reply.cResult = 1;
						else if (req.bWin && Row("item", (uint)Int(row, "reward_item")) != null)
							reply.GetReward = new DB_ITEM_DATA[] { Give(player, players, (uint)Int(row, "reward_item"), 1) };
						return reply;
					}
				case ProtocolID.C2M_GetCasinoGamblerData:
					{
						// The first arena takes teams all day; the second takes bets on the teams signed in the first.
						M2C_GetCasinoGamblerData reply = (M2C_GetCasinoGamblerData)Replies.Create(typeof(M2C_GetCasinoGamblerData), player);
						reply.casinoTimeDatas = CasinoSchedule();
						reply.playerGamblerDataA = Play(player).Casino[0];
						reply.playerGamblerDataB = Play(player).Casino[1];
						return reply;
					}
				case ProtocolID.C2M_SignCasinoKnockout:
					{
						C2M_SignCasinoKnockout req = (C2M_SignCasinoKnockout)request;
						M2C_SignCasinoKnockout reply = (M2C_SignCasinoKnockout)Replies.Create(typeof(M2C_SignCasinoKnockout), player);
						DB_HERO_DATA[] team = Team(player, req.SignBattleTeam);
						// The team comes as FU, FD, BU, BD, for the first arena (0).
						if (req.stageType != 0 || Array.TrueForAll(team, h => h.lUniqID == 0))
						{
							reply.result = (int)M2C_SignCasinoKnockout.Result.ERROR_DATA;
							return reply;
						}
						DB_CASINO_DATA signed = Play(player).Casino[0];
						signed.lAid = player.LoginID;
						signed.cHeroData_UF = team[0];
						signed.cHeroData_DF = team[1];
						signed.cHeroData_UB = team[2];
						signed.cHeroData_DB = team[3];
						signed.uMainHeroID = MainHero(player).uXID;
						signed.sNameString = player.Name;
						signed.sLevelString = player.Level.ToString();
						signed.nTeamPower = Array.FindAll(team, h => h.lUniqID != 0).Length;
						reply.playerGamblerData = signed;
						reply.lNextChangeTeamTime = DateTime.Now.AddHours(1).Ticks;
						Progress(player, CASINO_SIGN_TIME, 0, 1);
						return reply;
					}
				case ProtocolID.C2M_GetBetFighterData:
					{
						M2C_GetBetFighterData reply = (M2C_GetBetFighterData)Replies.Create(typeof(M2C_GetBetFighterData), player);
						reply.FighterDatas = CasinoFighters(players);
						reply.result = reply.FighterDatas.Length > 0 ? 0 : 2;
						return reply;
					}
				case ProtocolID.C2M_GamblerBetEntrant:
					{
						// A bet costs BASIC_BET_MONEY (SVR_DEFINE) a share; a player without the money is refused.
						C2M_GamblerBetEntrant req = (C2M_GamblerBetEntrant)request;
						M2C_GamblerBetEntrant reply = (M2C_GamblerBetEntrant)Replies.Create(typeof(M2C_GamblerBetEntrant), player);
						DB_CASINO_DATA bet = Play(player).Casino[1];
						int cost = 1000 * req.nBetNum;
						if (req.nBetNum <= 0 || !Array.Exists(CasinoFighters(players), f => f.lAid == req.lBetid) || player.Money < cost)
							reply.result = (int)M2C_GamblerBetEntrant.Result.ERROR_DATA;
						else
						{
							player.Money -= cost;
							bet.lAid = player.LoginID;
							bet.lBetid = req.lBetid;
							bet.nBetPrice += req.nBetNum;
							bet.nTotalBetPrice += cost;
							Progress(player, CASINO_BET_TIME, 0, 1);
						}
						reply.playerGamblerData = bet;
						reply.accResData = HeroesAndStages.AccResData(player);
						return reply;
					}
				case ProtocolID.C2M_UpdatePeachClientData:
					return new M2C_UpdatePeachClientData { PeachClientData = Peach(player) };
				case ProtocolID.C2M_PeachTreeGetWater:
					{
						// Each sprinkler of the day brings the peaches half way to ripe (1000) and grows the tree.
						PEACH_TREE_CLIENT_DATA peach = Peach(player);
						M2C_PeachTreeGetWater reply = new M2C_PeachTreeGetWater { cResult = 1, PeachClientData = peach };
						if (peach.uSprinklerStock > 0 && peach.uMaturity < 1000)
						{
							peach.uSprinklerStock--;
							peach.uFertilizeTime++;
							peach.uMaturity = Math.Min(1000u, peach.uMaturity + 500);
							reply.cResult = 3;
						}
						return reply;
					}
				case ProtocolID.C2M_PeachTreeGetItem:
					{
						// A ripe tree gives a peach.
						PEACH_TREE_CLIENT_DATA peach = Peach(player);
						M2C_PeachTreeGetItem reply = new M2C_PeachTreeGetItem { aResult = 1, PeachClientData = peach };
						if (peach.uMaturity >= 1000)
						{
							peach.uMaturity = 0;
							peach.uHarvestTime++;
							reply.uItemID = PEACH_ITEM;
							Give(player, players, PEACH_ITEM, 1);
							reply.aResult = 3;
						}
						return reply;
					}
				case ProtocolID.C2M_PeachTreeEvent:
					{
						// A weapon drives off the robbers or bad guys that came to the tree.
						PEACH_TREE_CLIENT_DATA peach = Peach(player);
						M2C_PeachTreeEvent reply = new M2C_PeachTreeEvent { nEventType = ((C2M_PeachTreeEvent)request).nEventType, cResult = 1, PeachClientData = peach };
						if ((peach.bBadGuyEvent || peach.bRobberEvent) && peach.uWeaponStock > 0)
						{
							peach.uWeaponStock--;
							peach.bBadGuyEvent = peach.bRobberEvent = false;
							reply.cResult = 3;
						}
						return reply;
					}
				}
			}
			return null;
		}

		// What the server sends on its own: the events' schedules and the player's daily plays,
		// when the main screen asks its first data, and the bag after a play that filled it.
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			// A won stage counts for the quests that ask for it.
			C2M_VerifyBattle battle = request as C2M_VerifyBattle;
			if (player != null && battle != null && battle.bWin)
			{
				lock (s_Guilds)
				{
					Progress(player, MAP_PROGRESS, battle.uMapID, 1);
					Progress(player, MAP_PASS, battle.uMapID, 1);
					Progress(player, BATTLE_WIN_TIMES, 0, 1);
				}
			}
			// The items a play put in the bag, which its reply only names.
			if (player != null && request.ID == ProtocolID.C2M_PlayMoneyTree)
				yield return new M2C_ReloadItemData { ItemData = player.Items.ToArray() };
			if (player == null || request.ID != ProtocolID.C2M_GetPvPAndPvEData)
				yield break;
			yield return BasicEventData(player);
			M2C_GetCHVIPBounsData bonus = new M2C_GetCHVIPBounsData();
			bonus.CHVIPBounsData = new DB_CHVIP_BOUNS_DATA();
			bonus.CHVIPBounsData.login_id = player.LoginID;
			lock (s_Guilds)
				bonus.CHVIPBounsData.nMoneyTreeTimes = MONEY_TREE_PLAYS - Of(player).MoneyTreePlays;
			bonus.CHVIPBounsData.lResetTime = DateTime.Today.AddDays(1).Ticks;
			yield return bonus;
		}

		// Every event opened a day ago, fights until six days from now and hands its rewards a day more.
		public static M2C_GetBasicEventData BasicEventData(Player player)
		{
			long start = DateTime.Now.AddDays(-1).Ticks, clear = DateTime.Now.AddDays(6).Ticks, end = DateTime.Now.AddDays(7).Ticks;
			M2C_GetBasicEventData data = new M2C_GetBasicEventData();
			data.aBossSchdule = new DB_BOSSFIGHTSCHEDULE_DATA { iID = 1, iBossID = 1, iPicID = 1, lStartTime = start, lCleartime = clear, lEndTime = end, iBossSurvivalTime = 24 };
			data.aBossFightData = new DB_BOSSFIGHT_DATA { iAID = player.LoginID, lApTime = start, pPlayerName = player.Name, iBossID = 1 };
			data.aPointCollectionSchdule = new PointCollectionSet { iID = 1, iBannerPic = 1, lStartTime = start, lClearTime = clear, lEndTime = end };
			data.aHitWallSchdule = new DB_HITWALL_SCHEDULE { iID = 1, iPicID = 1, lStartTime = start, lCleartime = clear, lEndTime = end, iLimitPoint = 10, lPointRefreshTime = DateTime.Today.AddDays(1).Ticks };
			data.aImmdiateSchdule = new DB_IMMEDIATE_SCHEDULE_DATA { iID = 1, iPicID = 1, lStartTime = start, lCleartime = clear, lEndTime = end };
			return data;
		}

		static void Join(Guild guild, Player player, PlayerStore players)
		{
			guild.Members.Add(player.LoginID);
			s_Guilds.ForEach(g => g.Askers.Remove(player.LoginID));
			s_Memberships[player.LoginID] = new Membership();
			Progress(player, GUILD_JOIN_TIME, 0, 1);
		}

		static Membership Of(Player player)
		{
			Membership membership;
			if (!s_Memberships.TryGetValue(player.LoginID, out membership))
				s_Memberships[player.LoginID] = membership = new Membership();
			return membership;
		}

		static M2C_GetGuildList List(int page, string filter, Guild mine, Player player, PlayerStore players)
		{
			List<Guild> found = s_Guilds.FindAll(g => string.IsNullOrEmpty(filter) || g.Name.Contains(filter));
			M2C_GetGuildList reply = new M2C_GetGuildList();
			reply.nMaxPages = Math.Max(1, (found.Count + PAGE_SIZE - 1) / PAGE_SIZE);
			reply.nPage = Math.Max(0, Math.Min(page, reply.nMaxPages - 1));
			reply.pFilterStr = filter ?? string.Empty;
			reply.myGuildInfo = mine != null ? Info(mine, player, players) : new GuildInfo();
			List<GuildInfo> shown = new List<GuildInfo>();
			for (int i = reply.nPage * PAGE_SIZE; i < found.Count && i < (reply.nPage + 1) * PAGE_SIZE; i++)
				shown.Add(Info(found[i], player, players));
			reply.guildInfo = shown.ToArray();
			return reply;
		}

		// The guild as the player sees it.
		static GuildInfo Info(Guild guild, Player viewer, PlayerStore players)
		{
			Player leader = players.Find(guild.Leader);
			GuildInfo info = new GuildInfo();
			info.lGid = guild.Gid;
			info.pName = guild.Name;
			info.lLeader = guild.Leader;
			info.pLeaderName = leader != null ? leader.Name : string.Empty;
			info.cLevel = Level(guild);
			info.nNum = guild.Members.Count;
			info.nMaxNum = PAGE_SIZE;
			info.bMember = info.bGuild = guild.Members.Contains(viewer.LoginID);
			info.bAsker = guild.Askers.Contains(viewer.LoginID);
			info.bLeader = guild.Leader == viewer.LoginID;
			info.bAutoJoin = guild.AutoJoin;
			info.sRecruitBoard = guild.Recruit;
			info.sBulletinBoard = guild.Bulletin;
			info.iMissionSchedule = (int[])guild.Missions.Clone();
			return info;
		}

		static MemberObj[] Members(Guild guild, List<long> ids, PlayerStore players)
		{
			List<MemberObj> members = new List<MemberObj>();
			foreach (long id in ids)
			{
				Player member = players.Find(id);
				if (member != null)
					members.Add(Member(guild, member));
			}
			return members.ToArray();
		}

		// The members of the player's guild (the player among them), none without a guild.
		public static MemberObj[] GuildMembers(Player player, PlayerStore players)
		{
			lock (s_Guilds)
			{
				Guild mine = s_Guilds.Find(g => g.Members.Contains(player.LoginID));
				return mine != null ? Members(mine, mine.Members, players) : new MemberObj[0];
			}
		}

		static MemberObj Member(Guild guild, Player player)
		{
			Membership membership = Of(player);
			MemberObj member = new MemberObj();
			member.lAid = player.LoginID;
			member.lGid = guild.Members.Contains(player.LoginID) ? guild.Gid : 0;
			member.pName = player.Name;
			member.nLevel = player.Level;
			member.lJoinTime = membership.JoinTime;
			member.lLoginTime = DateTime.Now.Ticks;
			member.cMoneyTreeCount = (byte)membership.MoneyTreePlays;
			member.nContribution = membership.Contribution;
			member.iGuildBattleCount = membership.Battles;
			// The client's member rank: 100 is the leader.
			member.cType = (byte)(guild.Leader == player.LoginID ? 100 : 0);
			member.mainHeroDBData = MainHero(player);
			return member;
		}

		static DB_HERO_DATA MainHero(Player player)
		{
			return player.Heroes.Find(h => h.uFlag == DB_HERO_DATA.FLAG_MAIN_HERO) ?? new DB_HERO_DATA();
		}

		static DB_TECH_GUILD_DATA[] GuildTechs(Guild guild)
		{
			List<DB_TECH_GUILD_DATA> techs = new List<DB_TECH_GUILD_DATA>();
			foreach (KeyValuePair<uint, int> tech in guild.Techs)
				techs.Add(new DB_TECH_GUILD_DATA { lGID = guild.Gid, uTechID = tech.Key, nInvestItemCount = tech.Value });
			return techs.ToArray();
		}

		// The guild's techs whose points are all put in, as the member's own.
		static DB_TECH_DATA[] TechDatas(Guild guild, Player player)
		{
			List<DB_TECH_DATA> techs = new List<DB_TECH_DATA>();
			foreach (KeyValuePair<uint, int> tech in guild.Techs)
			{
				XmlElement row = Row("workshop", tech.Key);
				if (row != null && tech.Value >= Int(row, "need_workshoppoint"))
					techs.Add(new DB_TECH_DATA { lAccID = player != null ? player.LoginID : 0, uTechID = tech.Key });
			}
			return techs.ToArray();
		}

		// 1, and the levels the guild hall's highest tech adds.
		static byte Level(Guild guild)
		{
			float added = 0;
			foreach (DB_TECH_DATA tech in TechDatas(guild, null))
			{
				XmlElement row = Row("workshop", tech.uTechID);
				if (Int(row, "type") == 15)	// the workshop's GUILD_LEVEL_UP
					added = Math.Max(added, float.Parse(row.GetAttribute("effect"), System.Globalization.CultureInfo.InvariantCulture));
			}
			return (byte)(1 + added);
		}

		// The boss that comes after a won stage: the one its map row names (map.xml addendum_boss), or 0.
		public static uint AddendumBoss(uint mapID)
		{
			XmlElement map = Row("map", mapID);
			uint boss;
			return map != null && uint.TryParse(map.GetAttribute("addendum_boss"), out boss) && Row("addendum_boss", boss) != null ? boss : 0;
		}

		// The day of the two arenas: the first signs teams from 0 to 23 o'clock, the second takes bets.
		static DB_CASINO_SCHEDULE_DATA[] CasinoSchedule()
		{
			DateTime today = DateTime.Today;
			return new DB_CASINO_SCHEDULE_DATA[]
			{
				new DB_CASINO_SCHEDULE_DATA { id = 1, cTimeType = 1, cStageType = 1, cSignStartHour = 0, cSignEndHour = 23, lStartTime = today.Ticks, lEndTime = today.AddDays(1).Ticks, lCloseime = today.AddDays(1).Ticks, cStatus = (byte)DB_CASINO_SCHEDULE_DATA.Status.SIGN },
				new DB_CASINO_SCHEDULE_DATA { id = 2, cTimeType = 2, cStageType = 2, cSignStartHour = 0, cSignEndHour = 23, lStartTime = today.Ticks, lEndTime = today.AddDays(1).Ticks, lCloseime = today.AddDays(1).Ticks, cStatus = (byte)DB_CASINO_SCHEDULE_DATA.Status.BET_TARGET },
			};
		}

		// The teams signed in the first arena, which the second arena's bets are on.
		static DB_CASINO_DATA[] CasinoFighters(PlayerStore players)
		{
			List<DB_CASINO_DATA> fighters = new List<DB_CASINO_DATA>();
			foreach (Player other in players.All())
			{
				EventPlay play;
				if (s_Events.TryGetValue(other.LoginID, out play) && play.Casino[0].lAid != 0)
					fighters.Add(play.Casino[0]);
			}
			return fighters.ToArray();
		}

		// The player's peach tree: three sprinklers and a weapon a day.
		static PEACH_TREE_CLIENT_DATA Peach(Player player)
		{
			EventPlay play = Play(player);
			if (play.Peach == null)
				play.Peach = new PEACH_TREE_CLIENT_DATA { laid = player.LoginID, uSprinklerStock = 3, uWeaponStock = 1 };
			return play.Peach;
		}

		static EventPlay Play(Player player)
		{
			EventPlay play;
			if (!s_Events.TryGetValue(player.LoginID, out play))
				s_Events[player.LoginID] = play = new EventPlay();
			return play;
		}

		// A player's boss, by the player's login id.
		static DB_BOSSFIGHT_DATA FindBoss(long aid)
		{
			EventPlay play;
			return s_Events.TryGetValue(aid, out play) ? play.Boss : null;
		}

		static DB_HITWALL_DATA Wall(Player player)
		{
			EventPlay play = Play(player);
			if (play.Wall == null)
				play.Wall = new DB_HITWALL_DATA { iAID = player.LoginID, lApTime = DateTime.Now.Ticks, pPlayerName = player.Name };
			return play.Wall;
		}

		// The wall's battle as the client played it (MainTask.M2C_HitWallCreateBattleFunc,
		// BattleWnd.OpenHitWallBattleAfterPreLoad), replayed from the commands it sent back.
		static long WallInjure(HITWALL_CREATE_BATTLE fight, TeamCmdVerify[] commands)
		{
			if (fight == null)
				return 0;
			HeroesAndItems.LoadTables();
			List<CHero> heroes = new List<CHero>();
			for (int i = 0; i < fight.cPlayerHeros.Length; i++)
				if (fight.cPlayerHeros[i].lUniqID != 0)
					heroes.Add(new CHero(fight.cPlayerHeros[i], _WORKSHOPDATA_.GetTechBonus(fight.uPlayerTechDataIDs), i, BattleCalc.TeamIndex(false)));
			BattleCalc battle = new BattleCalc();
			long injure = 0;
			if (battle.StartHitWallBattle(fight.nSeed, fight.uMapID, heroes.ToArray(), 0f, fight.aWallHitData))
			{
				foreach (TeamCmdVerify c in commands ?? new TeamCmdVerify[0])
					battle.TeamAction(new TeamCmd((BattleCmd)c.cBCmd, c.cActTeam, (CTeamPos)c.cActTeamPos, c.cTargetTeam, (CTeamPos)c.cTargetTeamPos, c.bubbleIndex));
				injure = BattleCalc.nHitWallInjure;
			}
			BattleCalc.ReSetSpecialSkill();
			return injure;
		}

		static DB_POINT_COLLECTION_DATA Points(Player player)
		{
			EventPlay play = Play(player);
			if (play.Points == null)
				play.Points = new DB_POINT_COLLECTION_DATA { lAID = player.LoginID, lAP = DateTime.Now.Ticks, lGetPointTime = DateTime.Now.Ticks };
			return play.Points;
		}

		// The four places of a battle team, an empty hero where the player names none.
		static DB_HERO_DATA[] Team(Player player, long[] ids)
		{
			DB_HERO_DATA[] heroes = new DB_HERO_DATA[4];
			for (int i = 0; i < heroes.Length; i++)
				heroes[i] = (ids != null && i < ids.Length && ids[i] != 0 ? player.Heroes.Find(h => h.lUniqID == ids[i]) : null) ?? new DB_HERO_DATA();
			return heroes;
		}

		static uint[] TechIDs(Guild guild, Player player)
		{
			return guild != null ? Array.ConvertAll(TechDatas(guild, player), t => t.uTechID) : new uint[0];
		}

		// The player's quests: those it has, and those of the table that its level and finished quests now open.
		static Dictionary<uint, DB_QUEST_DATA> Quests(Player player)
		{
			Dictionary<uint, DB_QUEST_DATA> quests;
			if (!s_Quests.TryGetValue(player.LoginID, out quests))
				s_Quests[player.LoginID] = quests = new Dictionary<uint, DB_QUEST_DATA>();
			foreach (KeyValuePair<uint, XmlElement> row in Table("quest"))
			{
				DB_QUEST_DATA before;
				uint pre = (uint)Int(row.Value, "prequest");
				if (quests.ContainsKey(row.Key) || Int(row.Value, "open") == 0 || Int(row.Value, "prelevel") > player.Level
					|| (pre != 0 && !(quests.TryGetValue(pre, out before) && before.cStep == DB_QUEST_DATA.STEP_FINISH)))
					continue;
				quests[row.Key] = new DB_QUEST_DATA { lID = row.Key, lAID = player.LoginID, uQuestID = row.Key, cStep = DB_QUEST_DATA.STEP_ACCEPT, lAccept = DateTime.Now.Ticks };
			}
			return quests;
		}

		// Counts something the player did for the quests that ask for it (of that target, or of any
		// when the quest names none); a quest whose counts are all reached is cleared.
		static void Progress(Player player, byte finType, uint target, int count)
		{
			foreach (DB_QUEST_DATA quest in new List<DB_QUEST_DATA>(Quests(player).Values))
			{
				XmlElement row = Row("quest", quest.uQuestID);
				if (quest.cStep != DB_QUEST_DATA.STEP_ACCEPT || row == null)
					continue;
				bool done = true;
				for (int k = 1; k <= 3; k++)
				{
					int type = Int(row, "fintype" + k), needed = Int(row, "fincnt" + k), tar = Int(row, "fintar" + k);
					uint had = k == 1 ? quest.uFinCnt1 : k == 2 ? quest.uFinCnt2 : quest.uFinCnt3;
					if (type == 0)
						continue;
					if (type == finType && (tar == 0 || tar == target))
						had = (uint)Math.Min(had + count, needed);
					if (k == 1) quest.uFinCnt1 = had; else if (k == 2) quest.uFinCnt2 = had; else quest.uFinCnt3 = had;
					done &= had >= needed;
				}
				if (!done)
					continue;
				quest.cStep = DB_QUEST_DATA.STEP_COMPLETE;
				quest.lFinish = DateTime.Now.Ticks;
				int points;
				if (Int(row, "type") == QUEST_ACTIVITY && int.TryParse(row.GetAttribute("comment"), out points))
					Progress(player, ACTIVITY_POINT, 0, points);
			}
		}

		// Gives a quest's or an achievement's money and items; tells what it gave, a line each.
		static string Reward(Player player, PlayerStore players, XmlElement row)
		{
			int money = Int(row, "money");
			player.Money += money;
			string told = money != 0 ? "\n" + money + " money" : string.Empty;
			for (int k = 1; k <= 3; k++)
			{
				XmlElement item = Row("item", (uint)Int(row, "item" + k));
				if (item == null)
					continue;
				Give(player, players, (uint)Int(row, "item" + k), 1);
				told += "\n" + item.GetAttribute("name") + " x1";
			}
			return told;
		}

		// Puts count of an item in the player's bag, on the stack it has or a new one.
		static DB_ITEM_DATA Give(Player player, PlayerStore players, uint xid, uint count)
		{
			DB_ITEM_DATA item = player.Items.Find(i => i.uXID == xid);
			if (item == null)
				player.Items.Add(item = new DB_ITEM_DATA { lUniqID = players.NextID(), lAccID = player.LoginID, uXID = xid });
			item.uNum += count;
			return item;
		}

		// The setting pack's tables, by name, then by row id.
		static readonly Dictionary<string, Dictionary<uint, XmlElement>> s_Tables = new Dictionary<string, Dictionary<uint, XmlElement>>();

		static XmlElement Row(string table, uint id)
		{
			XmlElement row;
			return Table(table).TryGetValue(id, out row) ? row : null;
		}

		static Dictionary<uint, XmlElement> Table(string table)
		{
			lock (s_Tables)
			{
				Dictionary<uint, XmlElement> rows;
				if (s_Tables.TryGetValue(table, out rows))
					return rows;
				s_Tables[table] = rows = new Dictionary<uint, XmlElement>();
				string root = Program.FindRoot();
				string[] files = root == null ? new string[0] : Directory.GetFiles(Path.Combine(root, "002_Oblefen", "Data"), table + ".xml", SearchOption.AllDirectories);
				if (files.Length > 0)
				{
					XmlDocument doc = new XmlDocument();
					doc.Load(files[0]);
					foreach (XmlElement row in doc.GetElementsByTagName("row"))
					{
						uint id;
						if (uint.TryParse(row.GetAttribute("id"), out id))
							rows[id] = row;
					}
				}
				return rows;
			}
		}

		static int Int(XmlElement row, string name)
		{
			int value;
			return int.TryParse(row.GetAttribute(name), out value) ? value : 0;
		}
	}
}
