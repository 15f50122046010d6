// Stands in for the game's server: the guilds the players create (list, create, ask to join and the
// leader's answer, enter, members, messages, the money tree, the workshop's techs and the missions'
// battles), the peach tree, the quests that playing clears (their rewards) and the achievements bought with their
// points, the event book's sets claimed, and the event replies that carry what the server keeps: the casino's two arenas'
// schedules, the challenge map and the princess's action asked for; and the schedules of the boss
// fight, point collection, hit wall and immediate battle, sent on its own.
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
	public static partial class GuildsAndEvents
	{
		class Guild
		{
			public long Gid;
			public string Name;
			public long Leader;
			// The reserve leader (sub-leader), 0 when none.
			public long Reserve;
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
			// The money other members paid to hire the player's main hero, until it is taken.
			public int Commission;
		}

		// What a player has of the events: its boss, its blows on the wall, its points gathered, the
		// challenge maps it cleared and the stage it fights.
		class EventPlay
		{
			public DB_BOSSFIGHT_DATA Boss;
			public BOSS_CREATE_BATTLE BossBattle;
			public List<DB_BOSSREPORT_DATA> BossReports = new List<DB_BOSSREPORT_DATA>();
			// The friends called to the boss, the guild's rank and the rank rewards taken (EventRewards).
			public long[] FriendHelp = new long[0];
			public int GuildRank;
			public bool BossRankTaken, GuildRankTaken, WallRankTaken, RallyRankTaken;
			public DB_HITWALL_DATA Wall;
			public HITWALL_CREATE_BATTLE WallBattle;
			public DB_POINT_COLLECTION_DATA Points;
			public long[] Defenders = new long[0];
			public long[] Attackers = new long[0];
			public int Defender = -1;
			public int DefenderStrength;
			public Dictionary<uint, DB_CHALLENGEMAP_DATA> Challenges = new Dictionary<uint, DB_CHALLENGEMAP_DATA>();
			public DB_CHALLENGEMAP_DATA Challenge;
			// The trial tower's record (story B, star rewards taken) and its battle made last.
			public DB_CHALLENGE_DATA Tower;
			public CHALLENGE_CREATE_BATTLE TowerBattle;
			// Each activity's record and the day its box was last taken.
			public Dictionary<uint, DB_ACTIVITY_DATA> Activities = new Dictionary<uint, DB_ACTIVITY_DATA>();
			public Dictionary<uint, DateTime> ActivityBoxes = new Dictionary<uint, DateTime>();
			// The casino's record of the player in each arena: the team it signed, the bets it placed.
			public PEACH_TREE_CLIENT_DATA Peach;
			public DB_CASINO_DATA[] Casino = { new DB_CASINO_DATA { cStageType = 1 }, new DB_CASINO_DATA { cStageType = 2 } };
		}

		const int PAGE_SIZE = 20;
		const int MONEY_TREE_PLAYS = 3;
		const int USURP_DAYS = 7;	// how long the leader is away before the reserve leader may take over
		const uint BATTLE_COUNT_ITEM = 1019;	// gives one more mission battle (GuildMissionWnd)
		const byte GUILD_MEMBER_TYPE_VICELEADER = 99, GUILD_MEMBER_TYPE_LEADER = 100, GUILD_MEMBER_TYPE_MEMBER = 1;	// MemberObj.cType (GuildMemberObj)
		const uint TECH_POINT_ITEM = 251;	// what the workshop's techs are researched with (GuildWorkShopWnd)
		static List<Guild> s_Guilds { get { return PlayerStore.Kept("GuildsAndEvents.Guilds", () => new List<Guild>()); } }
		static Dictionary<long, Membership> s_Memberships { get { return PlayerStore.Kept("GuildsAndEvents.Memberships", () => new Dictionary<long, Membership>()); } }
		static readonly Random s_Random = new Random();
		static Dictionary<long, EventPlay> s_Events { get { return PlayerStore.Kept("GuildsAndEvents.Events", () => new Dictionary<long, EventPlay>()); } }
		static readonly DateTime s_Started = System.Diagnostics.Process.GetCurrentProcess().StartTime;
		const uint BOSS_ID = 1, HIT_WALL_MAP = 502, PEACH_ITEM = 701;	// the schedule's boss (bossfight.xml) and the wall's stage (map.xml)
		// Each player's quests (by login id), by quest id.
		static Dictionary<long, Dictionary<uint, DB_QUEST_DATA>> s_Quests { get { return PlayerStore.Kept("GuildsAndEvents.Quests", () => new Dictionary<long, Dictionary<uint, DB_QUEST_DATA>>()); } }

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
						// 3 is the client's success; its refusals: 1 already in a guild, 4 a taken name, 0 any other.
						if (mine != null || string.IsNullOrEmpty(req.pName) || s_Guilds.Exists(g => g.Name == req.pName))
							reply.aResult = (byte)(mine != null ? 1 : string.IsNullOrEmpty(req.pName) ? 0 : 4);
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
						// keep the asker for the leader to answer (0). The client's refusals: 1 already in a guild,
						// 2 asked already, 3 full, 4 not taking askers (a guild that is gone).
						C2M_GuildAsk req = (C2M_GuildAsk)request;
						Guild asked = s_Guilds.Find(g => g.Gid == req.lGid);
						M2C_GuildAsk reply = new M2C_GuildAsk();
						if (mine != null || asked == null || asked.Askers.Contains(player.LoginID))
							reply.aResult = (byte)(mine != null ? 1 : asked == null ? 4 : 2);
						else if (asked.Members.Count >= PAGE_SIZE)
							reply.aResult = 3;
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
				case ProtocolID.C2M_ChangeMemberType:
					{
						// The leader (or the reserve leader, a plain member) removes a member with new
						// type 0; the leader makes one the reserve leader (99) or a plain member.
						C2M_ChangeMemberType req = (C2M_ChangeMemberType)request;
						M2C_ChangeMemberType reply = new M2C_ChangeMemberType { cNewType = req.cNewType };
						if (mine == null)
							reply.aResult = (byte)C2M_ChangeMemberType.RESULT_TYPE.F_NO_GUILD;
						else if (!mine.Members.Contains(req.lMemberAID) || req.lMemberAID == player.LoginID)
							reply.aResult = (byte)C2M_ChangeMemberType.RESULT_TYPE.F_NO_MEMBER;
						else if (mine.Leader != player.LoginID && (mine.Reserve != player.LoginID || req.cNewType != 0 || req.lMemberAID == mine.Leader))
							reply.aResult = (byte)C2M_ChangeMemberType.RESULT_TYPE.F_NOT_LEADER;
						else if (req.cNewType == 0)
						{
							Leave(mine, req.lMemberAID);
							reply.aResult = (byte)C2M_ChangeMemberType.RESULT_TYPE.SUCCESS_KICKOUT;
						}
						else
							mine.Reserve = req.cNewType == (byte)GUILD_MEMBER_TYPE_VICELEADER ? req.lMemberAID : mine.Reserve == req.lMemberAID ? 0 : mine.Reserve;
						reply.memberObjs = mine != null ? Members(mine, mine.Members, players) : new MemberObj[0];
						return reply;
					}
				case ProtocolID.C2M_SetReserveLeader:
				case ProtocolID.C2M_RecallReserveLeader:
					{
						// The leader names one member its reserve leader (4: there is one already, 5: it
						// is that one), or recalls it (4: that member is not the reserve leader).
						bool set = request.ID == ProtocolID.C2M_SetReserveLeader;
						long target = set ? ((C2M_SetReserveLeader)request).tarAID : ((C2M_RecallReserveLeader)request).tarAID;
						byte result = Refusal(mine, player, target);
						if (result == 0 && set)
							result = (byte)(mine.Reserve == target ? 5 : mine.Reserve != 0 ? 4 : 0);
						else if (result == 0)
							result = (byte)(mine.Reserve != target ? 4 : 0);
						if (result == 0)
							mine.Reserve = set ? target : 0;
						MemberObj[] members = mine != null ? Members(mine, mine.Members, players) : new MemberObj[0];
						if (set)
							return new M2C_SetReserveLeader { result = result, cMemberObjs = members };
						return new M2C_RecallReserveLeader { result = result, cMemberObjs = members };
					}
				case ProtocolID.C2M_ResetLeader:
				case ProtocolID.C2M_DoUsurpTheThrone:
					{
						// The leader hands the guild to a member; the reserve leader takes it from a
						// leader who has been away for USURP_DAYS (4 before then).
						bool reset = request.ID == ProtocolID.C2M_ResetLeader;
						long target = reset ? ((C2M_ResetLeader)request).tarAID : player.LoginID;
						Player leader = mine != null ? players.Find(mine.Leader) : null;
						byte result = reset ? Refusal(mine, player, target) : (byte)(mine == null ? 1 : mine.Reserve != player.LoginID ? 2 : 0);
						if (result == 0 && !reset && leader != null && DateTime.Now.Ticks - leader.LoginTime < TimeSpan.TicksPerDay * USURP_DAYS)
							result = 4;
						if (result == 0)
						{
							mine.Leader = target;
							mine.Reserve = mine.Reserve == target ? 0 : mine.Reserve;
						}
						GuildInfo info = mine != null ? Info(mine, player, players) : new GuildInfo();
						MemberObj[] members = mine != null ? Members(mine, mine.Members, players) : new MemberObj[0];
						if (reset)
							return new M2C_ResetLeader { result = result, newGuildInfo = info, cMemberObjs = members };
						return new M2C_DoUsurpTheThrone { result = result, newGuildInfo = info, cMemberObjs = members };
					}
				case ProtocolID.C2M_DropGuild:
					{
						// A member leaves (1); the leader disbands the guild, its members all leave (0).
						M2C_DropGuild reply = new M2C_DropGuild();
						if (mine == null)
							reply.aResult = (byte)C2M_DropGuild.RESULT_TYPE.F_NO_GUILD;
						else if (mine.Leader == player.LoginID)
						{
							s_Guilds.Remove(mine);
							reply.aResult = (byte)C2M_DropGuild.RESULT_TYPE.SUCCESS_DISBAND;
						}
						else
						{
							Leave(mine, player.LoginID);
							reply.aResult = (byte)C2M_DropGuild.RESULT_TYPE.SUCCESS_EXIT;
						}
						return reply;
					}
				case ProtocolID.C2M_RenameGuild:
					{
						// The leader renames the guild: 1 an empty name, 3 another guild's name, 2 no guild to lead.
						string name = ((C2M_RenameGuild)request).name;
						M2C_RenameGuild reply = new M2C_RenameGuild();
						if (string.IsNullOrEmpty(name))
							reply.result = M2C_RenameGuild.BAD_NAME;
						else if (mine == null || mine.Leader != player.LoginID)
							reply.result = M2C_RenameGuild.ERROR;
						else if (s_Guilds.Exists(g => g != mine && g.Name == name))
							reply.result = M2C_RenameGuild.REPEAT;
						else
							reply.name = mine.Name = name;
						return reply;
					}
				case ProtocolID.C2M_GetGuildCommission:
					{
						// The member takes the commission its hired hero earned (1: there is none).
						M2C_GetGuildCommission reply = new M2C_GetGuildCommission();
						Membership membership = mine != null ? Of(player) : null;
						reply.iResult = membership == null || membership.Commission <= 0 ? 1 : 0;
						if (reply.iResult == 0)
						{
							reply.iCost = membership.Commission;
							player.Money += membership.Commission;
							membership.Commission = 0;
						}
						reply.aAccResData = HeroesAndStages.AccResData(player);
						return reply;
					}
				case ProtocolID.C2M_AddGuildBattleCount:
					{
						// An item BATTLE_COUNT_ITEM gives the member one more mission battle today.
						M2C_AddGuildBattleCount reply = new M2C_AddGuildBattleCount();
						List<DB_ITEM_DATA> used = mine != null ? HeroesAndItems.TakeItems(player, new uint[] { BATTLE_COUNT_ITEM }, new int[] { 1 }) : null;
						reply.aResult = (byte)(mine == null ? 1 : used == null ? 2 : 0);
						if (used != null)
						{
							Membership membership = Of(player);
							membership.Battles = Math.Max(0, membership.Battles - 1);
							reply.iCount = membership.Battles;
						}
						reply.newItemDatas = player.Items.ToArray();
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
							reply.aResult = (byte)C2M_PlayMoneyTree.RESULT_TYPE.F_NO_GUILD;
						else if (membership.MoneyTreePlays >= MONEY_TREE_PLAYS)
							reply.aResult = (byte)C2M_PlayMoneyTree.RESULT_TYPE.F_NOT_ENOUGH_COUNT;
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
						if (mine == null)
							reply.result = 1;
						else if (_WORKSHOPDATA_.GetData(req.uTechID) == null || req.nItemCount <= 0)
							reply.result = 2;
						else if (HeroesAndItems.TakeItems(player, new uint[] { TECH_POINT_ITEM }, new int[] { req.nItemCount }) == null)
							reply.result = 7;
						else
						{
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
						else if (_MAPDATA_.GetData(req.uMapID) == null)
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
						_MAPDATA_ map = _MAPDATA_.GetData(membership.MissionMap);
						if (req.bWin && map != null)
						{
							int head = (int)((membership.MissionMap - 3001001) % 24 / 3);
							mine.Missions[head] = Math.Min(100, mine.Missions[head] + 10);
							membership.Contribution += 10;
							Progress(player, GUILD_MISSION_TIME, 0, 1);
							reply.nAddMoney = map.nMoney;
							reply.nAddPlayerExp = map.nPlayerExp;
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
						reply.UpdateQuestData = QuestDatas(player);
						reply.BKEventData = AdventuresAndPrincess.AccountEvents(player);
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
							_QUESTDATA_ row = _QUESTDATA_.GetData(id);
							if (row == null || !quests.TryGetValue(id, out quest))
								reply.GetAndSetResult = M2C_FinishQuest.RESULT.DATA_ERROR;
							else if (quest.cStep == DB_QUEST_DATA.STEP_FINISH)
								reply.GetAndSetResult = M2C_FinishQuest.RESULT.HAS_FINISH;
							else if (quest.cStep != DB_QUEST_DATA.STEP_COMPLETE)
								reply.GetAndSetResult = M2C_FinishQuest.RESULT.UNACCOMPLISH;
							else
							{
								quest.cStep = DB_QUEST_DATA.STEP_FINISH;
								player.Exp += (int)row.uExp;
								player.FreePoints += (int)row.uPoint;
								player.Achievement += (int)row.uAchievement;
								rewards += Reward(player, players, (int)row.uMoney, row.uItems) + (row.uPoint != 0 ? "\n" + row.uPoint + " gems" : string.Empty);
								continue;
							}
							return reply;
						}
						reply.pRewardString = rewards;
						reply.UpdateQuestData = QuestDatas(player);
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
						_ACHIEVEMENT_ row = _ACHIEVEMENT_.GetData(req.XID);
						if (row == null)
							reply.cResult = (byte)M2C_FinishAchievement.RESULT.DATA_ERROR;
						else if (player.Achievements.Exists(a => a.XID == req.XID))
							reply.cResult = (byte)M2C_FinishAchievement.RESULT.HAS_FINISH;
						else if (player.Achievement < row.uCost)
							reply.cResult = (byte)M2C_FinishAchievement.RESULT.NO_ACHIEVEMENT_POINT;
						else
						{
							player.Achievement -= (int)row.uCost;
							Reward(player, players, row.nGetMoney, row.uItems);
							reply.AchievementData = new DB_ACHIEVEMENT_DATA { XID = req.XID, lAID = player.LoginID, lFinish = DateTime.Now.Ticks };
							player.Achievements.Add(reply.AchievementData);
							reply.cResult = (byte)M2C_FinishAchievement.RESULT.OK;
						}
						reply.accResData = HeroesAndStages.AccResData(player);
						reply.UpdateItem = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_FinishEventBook:
					{
						// An event book's set gives its item once, when the player has every hero picture or piece of equipment it lists.
						_EVENTBOOKDATA_ row = _EVENTBOOKDATA_.GetData(((C2M_FinishEventBook)request).uEventBookID);
						M2C_FinishEventBook reply = new M2C_FinishEventBook { UpdateEventBookData = new DB_EVENTBOOK_DATA() };
						if (row == null)
							reply.cResult = (byte)M2C_FinishEventBook.RESULT.DATA_ERROR;
						else if (player.EventBooks.Exists(b => b.uXID == row.id))
							reply.cResult = (byte)M2C_FinishEventBook.RESULT.HAS_FINISH;
						else if (!row.uIDs.TrueForAll((row.cSetType == _EVENTBOOKDATA_.SET_TYPE.HERO ? ShopsMailFriends.HeroPics(player).ToList() : player.Equips()).Contains))
							reply.cResult = (byte)M2C_FinishEventBook.RESULT.UNACCOMPLISH;
						else
						{
							reply.UpdateEventBookData = new DB_EVENTBOOK_DATA { lAID = player.LoginID, uXID = row.id, lFinishTime = DateTime.Now.Ticks };
							player.EventBooks.Add(reply.UpdateEventBookData);
							HeroesAndStages.GiveItem(player, row.uItem, 1);
						}
						reply.UpdateItem = player.Items.ToArray();
						return reply;
					}
				case ProtocolID.C2M_GetBossFightData:
					{
						// A player who comes to the raid boss while its schedule runs meets its own boss,
						// which stays open for the schedule's survival hours; the guild's bosses are shown too.
						M2C_GetBossFightData reply = (M2C_GetBossFightData)Replies.Create(typeof(M2C_GetBossFightData), player);
						EventPlay play = Play(player);
						_BOSSFIGHTDATA_ row = _BOSSFIGHTDATA_.GetData(BOSS_ID);
						M2C_GetBasicEventData events = BasicEventData(player);
						if (play.Boss == null && row != null)
							play.Boss = new DB_BOSSFIGHT_DATA { iAID = player.LoginID, lguildID = mine != null ? mine.Gid : 0, lApTime = DateTime.Now.Ticks, pPlayerName = player.Name, iBossID = (int)BOSS_ID, iBOssLV = 1, iBossHP = row.nHp, bISOpen = 1,
								lBossSurvivalTime = DateTime.Now.AddHours(events.aBossSchdule.iBossSurvivalTime).Ticks };
						reply.aBossFightData = play.Boss ?? events.aBossFightData;
						if (play.Boss != null)
							play.Boss.lguildID = mine != null ? mine.Gid : 0;	// the guild its finder is in, which its call for help reaches
						reply.aBossScheduleData = events.aBossSchdule;
						List<DB_BOSSFIGHT_DATA> guildBosses = new List<DB_BOSSFIGHT_DATA>();
						foreach (long id in mine != null ? mine.Members : new List<long>())
						{
							EventPlay other;
							if (id != player.LoginID && s_Events.TryGetValue(id, out other) && other.Boss != null)
								guildBosses.Add(other.Boss);
						}
						reply.aGuildSupportData = guildBosses.ToArray();
						List<DB_BOSSFIGHT_DATA> friendBosses = new List<DB_BOSSFIGHT_DATA>();
						foreach (EventPlay other in s_Events.Values)
							if (other.Boss != null && Array.IndexOf(other.FriendHelp, player.LoginID) >= 0)
								friendBosses.Add(other.Boss);
						reply.FriendBossData = friendBosses.ToArray();
						reply.iMyRank = BossRanks(play, mine, events);
						reply.iGuildRank = play.GuildRank;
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
						if (Ended(player, BasicEventData(player).aBossSchdule.lCleartime, "boss fight"))
						{
							reply.cResult = (byte)M2C_BossCreateBattle.RESULT.NOOPEN;	// "The event has ended." (9043)
							return reply;
						}
						if (boss == null || boss.iBossHP <= 0 || boss.lBossSurvivalTime < DateTime.Now.Ticks)
						{
							reply.cResult = 6;	// the client asks for the boss data again
							return reply;
						}
						if (Play(player).Boss != null && !SpendAP(ref Play(player).Boss.lApTime, BOSS_AP_MINUTES))
						{
							reply.cResult = (byte)M2C_BossCreateBattle.RESULT.NOAP;	// the client offers to buy AP
							return reply;
						}
						reply.pBattle.uMapID = req.uMapID;
						reply.pBattle.nSeed = s_Random.Next(1, int.MaxValue);
						reply.pBattle.aAccResData = HeroesAndStages.AccResData(player);
						reply.pBattle.uPlayerTechDataIDs = TechIDs(mine, player);
						reply.pBattle.cPlayerHeros = Team(player, req.lHeroIDs);
						reply.pBattle.BossData = boss;
						Play(player).BossBattle = reply.pBattle;
						return reply;
					}
				case ProtocolID.C2M_BossVerifyBattle:
					{
						// The blows the battle dealt the boss, replayed from its commands, take its HP; a tenth of them are the player's points.
						C2M_BossVerifyBattle req = (C2M_BossVerifyBattle)request;
						M2C_BossVerifyBattle reply = (M2C_BossVerifyBattle)Replies.Create(typeof(M2C_BossVerifyBattle), player);
						DB_BOSSFIGHT_DATA boss = FindBoss(req.DBbossData.iAID);
						EventPlay play = Play(player);
						reply.bWin = req.bWin;
						if (boss != null)
						{
							reply.myInjure = BossInjure(play.BossBattle, req.VerifyTeamCmds);
							GameServer.Log("map", player.Name + " dealt the boss " + reply.myInjure);
							boss.iBossHP -= reply.myInjure;
							boss.bISFinish = (byte)(boss.iBossHP <= 0 ? 1 : 0);
							play.BossReports.Add(new DB_BOSSREPORT_DATA { lAID = boss.iAID, lCreateTime = DateTime.Now.Ticks, iBossLv = boss.iBOssLV, iBossID = boss.iBossID, iGetPoint = reply.myInjure / 10,
								bIsWin = boss.bISFinish, pInjureData = player.Name + ":" + reply.myInjure + ",", pDiscoverPlayer = boss.pPlayerName });
						}
						reply.iReward = reply.myInjure / 10;
						play.BossBattle = null;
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
						reply.iMyRank = WallRank(Play(player), events);
						if (DateTime.Now.Ticks >= events.aHitWallSchdule.lCleartime)
							reply.cResult = (byte)M2C_GetHitWallData.RESULT.CLEAR_TIME;
						reply.iActID = events.aHitWallSchdule.iID;
						reply.lEndTime = events.aHitWallSchdule.lCleartime;	// the fights' end, which the raid boss's window counts to
						return reply;
					}
				case ProtocolID.C2M_HitWallCreateBattle:
					{
						C2M_HitWallCreateBattle req = (C2M_HitWallCreateBattle)request;
						M2C_HitWallCreateBattle reply = (M2C_HitWallCreateBattle)Replies.Create(typeof(M2C_HitWallCreateBattle), player);
						if (Ended(player, BasicEventData(player).aHitWallSchdule.lCleartime, "wall fight"))
						{
							reply.cResult = (byte)M2C_HitWallCreateBattle.RESULT.NOOPEN;
							return reply;
						}
						if (!SpendAP(ref Wall(player).lApTime, WALL_AP_MINUTES))
						{
							reply.cResult = (byte)M2C_HitWallCreateBattle.RESULT.NOAP;
							return reply;
						}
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
						// The first play gives a skill point, as entering did (SkillAssignWnd's buy limit counts both).
						wall.iSkillPoint += 1 - wall.bPlayOneFlag;
						wall.iTotalPoint += 1 - wall.bPlayOneFlag;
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
						reply.iMyRank = RallyRank(Play(player), events);
						if (DateTime.Now.Ticks >= events.aPointCollectionSchdule.lClearTime)
							reply.bResult = 2;	// the rally's end screen (PointCollectionWnd.Init type 2)
						reply.lEndTime = events.aPointCollectionSchdule.lClearTime;
						return reply;
					}
				case ProtocolID.C2M_GetPointCollectionDef:
					{
						// Three defenders, as the client shows them: the other players with a party, met
						// again in turn when fewer (the player's own party when there is none), each with its
						// player's level in iRank, which the row reads after "Lv.".
						C2M_GetPointCollectionDef req = (C2M_GetPointCollectionDef)request;
						M2C_GetPointCollectionDef reply = new M2C_GetPointCollectionDef();
						EventPlay play = Play(player);
						play.Attackers = req.lHeroIDs ?? new long[0];
						List<DB_POINT_COLLECTION_HERO> defenders = new List<DB_POINT_COLLECTION_HERO>();
						List<Player> others = players.All().FindAll(o => o != player && !Array.TrueForAll(PartyTeam(o), h => h.lUniqID == 0));
						if (others.Count == 0)
							others.Add(player);
						while (defenders.Count < 3)
						{
							Player other = others[defenders.Count % others.Count];
							DB_HERO_DATA[] team = PartyTeam(other);
							defenders.Add(new DB_POINT_COLLECTION_HERO { lAID = other.LoginID, sName = other.Name, iRank = other.Level, iStrength = Strength(team, other),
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
						if (Ended(player, BasicEventData(player).aPointCollectionSchdule.lClearTime, "rally fight"))
						{
							reply.bResult = (byte)C2M_PointCollectionCreateBattle.RESULT_TYPE.ACTIVITY_CLOSE;
							return reply;
						}
						EventPlay play = Play(player);
						Player defender = req.selete_id >= 0 && req.selete_id < play.Defenders.Length ? players.Find(play.Defenders[req.selete_id]) : null;
						if (defender == null)
						{
							reply.bResult = 1;
							return reply;
						}
						if (!SpendAP(ref Points(player).lAP, RALLY_AP_MINUTES))
						{
							reply.bResult = 2;
							return reply;
						}
						play.Defender = req.selete_id;
						DB_HERO_DATA[] theirs = PartyTeam(defender);
						play.DefenderStrength = Strength(theirs, defender);
						DB_HERO_DATA[] mineTeam = Team(player, play.Attackers);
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
						// A win takes the points the defender's panel shows (PointCollectionWnd: the reward of its strength
						// and the player's wins, and 50 more), and counts in the record of wins and losses.
						C2M_PointCollectionVerifyBattle req = (C2M_PointCollectionVerifyBattle)request;
						M2C_PointCollectionVerifyBattle reply = new M2C_PointCollectionVerifyBattle();
						DB_POINT_COLLECTION_DATA points = Points(player);
						string[] record = points.sRecord.Split('-');
						int won = int.Parse(record[0]) + (req.bWin ? 1 : 0), lost = int.Parse(record[1]) + (req.bWin ? 0 : 1);
						points.sRecord = won + "-" + lost;
						reply.bWin = req.bWin;
						reply.iReward = req.bWin ? CalculationsData.GetPointCollectionReward(Play(player).DefenderStrength, points.iWinCount, Play(player).Defender) + 50 : 0;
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
						reply.aChallengeData = Tower(player, req.uMapID);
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
						if (_CHALLENGEMAPDATA_.GetData(req.aChallengeMap.uMapID) == null)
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
							if (req.lHeroXIDs[i] == 0 || _HERODATA_.GetData(req.lHeroXIDs[i]) == null)
								continue;
							DB_HERO_DATA lent = new DB_HERO_DATA { lUniqID = req.lHeroXIDs[i], lAccID = player.LoginID, uXID = req.lHeroXIDs[i], nLevel = 80 };
							HeroesAndStages.DefaultGear(lent);
							reply.pBattle.cPlayerHeros[i] = lent;
						}
						Play(player).TowerBattle = reply.pBattle;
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
							// Cleared, with the stars its battle met and those it had.
							DB_CHALLENGEMAP_DATA before;
							play.Challenges.TryGetValue(req.aChallengeMapdata.uMapID, out before);
							req.aChallengeMapdata.nConditionFlag = TowerFlags(play.TowerBattle, req.VerifyTeamCmds) | (before == null ? 0 : before.nConditionFlag);
							play.Challenges[req.aChallengeMapdata.uMapID] = req.aChallengeMapdata;
						}
						return reply;
					}
				case ProtocolID.C2M_AddendumBossVerifyBattle:
					{
						// Beating the boss that came after a stage gives its reward item.
						C2M_AddendumBossVerifyBattle req = (C2M_AddendumBossVerifyBattle)request;
						M2C_AddendumBossVerifyBattle reply = (M2C_AddendumBossVerifyBattle)Replies.Create(typeof(M2C_AddendumBossVerifyBattle), player);
						_ADDENDUMBOSSDATA_ row = _ADDENDUMBOSSDATA_.GetData(req.uAddBossID);
						reply.bWin = req.bWin;
						if (row == null)
							reply.cResult = 1;
						else if (req.bWin && _ITEMDATA_.GetData(row.uRewardID) != null)
							reply.GetReward = new DB_ITEM_DATA[] { Give(player, players, row.uRewardID, 1) };
						return reply;
					}
				case ProtocolID.C2M_GetCasinoGamblerData:
					{
						// Each arena signs teams until two have signed, then takes bets on them (CasinoRound).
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
						// The team comes as FU, FD, BU, BD, for the arena the window shows (0 or 1), while it signs teams.
						if (req.stageType > 1 || s_Arenas[req.stageType].Status != (byte)DB_CASINO_SCHEDULE_DATA.Status.SIGN || Array.TrueForAll(team, h => h.lUniqID == 0))
						{
							reply.result = (int)M2C_SignCasinoKnockout.Result.ERROR_DATA;
							return reply;
						}
						DB_CASINO_DATA signed = Play(player).Casino[req.stageType];
						signed.lAid = player.LoginID;
						signed.cHeroData_UF = team[0];
						signed.cHeroData_DF = team[1];
						signed.cHeroData_UB = team[2];
						signed.cHeroData_DB = team[3];
						signed.uMainHeroID = MainHero(player).uXID;
						signed.sNameString = player.Name;
						signed.sLevelString = player.Level.ToString();
						signed.nTeamPower = Strength(team, player);
						if (CasinoFighters(players, req.stageType).Length >= 2)
							s_Arenas[req.stageType].Status = (byte)DB_CASINO_SCHEDULE_DATA.Status.BET_TARGET;
						reply.playerGamblerData = signed;
						reply.lNextChangeTeamTime = DateTime.Now.AddHours(1).Ticks;
						Progress(player, CASINO_SIGN_TIME, 0, 1);
						return reply;
					}
				case ProtocolID.C2M_GetBetFighterData:
					{
						// The arena's teams, with the draw of the bracket's first fights.
						int arena = ArenaOf(((C2M_GetBetFighterData)request).casinoTimeData);
						M2C_GetBetFighterData reply = (M2C_GetBetFighterData)Replies.Create(typeof(M2C_GetBetFighterData), player);
						reply.FighterDatas = arena < 0 ? new DB_CASINO_DATA[0] : CasinoFighters(players, arena);
						reply.TopPlayerReview = Bracket(arena, reply.FighterDatas, false).FindAll(r => r.cGameTime == FIRST_FIGHTS).ToArray();
						reply.result = reply.FighterDatas.Length > 0 ? 0 : 2;
						return reply;
					}
				case ProtocolID.C2M_GamblerBetEntrant:
					{
						// A bet costs BASIC_BET_MONEY (SVR_DEFINE) a share, counted in its fighter's total bet; a player without the money is refused. The
						// stand-in keeps no clock: the first bet closes the betting and the round is fought.
						C2M_GamblerBetEntrant req = (C2M_GamblerBetEntrant)request;
						M2C_GamblerBetEntrant reply = (M2C_GamblerBetEntrant)Replies.Create(typeof(M2C_GamblerBetEntrant), player);
						int arena = ArenaOf(req.casinoTimeData);
						DB_CASINO_DATA bet = Play(player).Casino[Math.Max(arena, 0)];
						int cost = BET_MONEY * req.nBetNum;
						DB_CASINO_DATA fighter = arena < 0 ? null : Array.Find(CasinoFighters(players, arena), f => f.lAid == req.lBetid);
						if (arena < 0 || s_Arenas[arena].Status != (byte)DB_CASINO_SCHEDULE_DATA.Status.BET_TARGET || req.nBetNum <= 0 || fighter == null || player.Money < cost)
							reply.result = (int)M2C_GamblerBetEntrant.Result.ERROR_DATA;
						else
						{
							player.Money -= cost;
							bet.lAid = player.LoginID;
							bet.lBetid = req.lBetid;
							bet.nBetPrice += req.nBetNum;
							fighter.nTotalBetPrice += cost;
							Progress(player, CASINO_BET_TIME, 0, 1);
							CasinoRound(players, arena);
						}
						reply.playerGamblerData = bet;
						reply.accResData = HeroesAndStages.AccResData(player);
						return reply;
					}
				case ProtocolID.C2M_GamblerGetReviewData:
					{
						// The bracket of the arena's last round, fought or drawn.
						int arena = ArenaOf(((C2M_GamblerGetReviewData)request).casinoTimeData);
						M2C_GamblerGetReviewData reply = new M2C_GamblerGetReviewData { result = 2 };
						if (arena >= 0 && s_Arenas[arena].Fighters.Length > 0)
						{
							reply.result = 0;
							reply.aTopEightDatas = s_Arenas[arena].Fighters;
							reply.ReviewDatas = s_Arenas[arena].Reviews;
						}
						return reply;
					}
				case ProtocolID.C2M_GamblerGetResult:
					{
						// The champion of the round the player signed or bet in, the lucky bettor and the money bet.
						int arena = ArenaOf(((C2M_GamblerGetResult)request).casinoTimeData);
						M2C_GamblerGetResult reply = new M2C_GamblerGetResult { result = 2 };
						if (arena >= 0 && s_Arenas[arena].Result != null && (Play(player).Casino[arena].cFlag & DB_CASINO_DATA.REWARDED) != 0)
							reply = s_Arenas[arena].Result;
						return reply;
					}
				case ProtocolID.C2M_GamblerGetReward:
					{
						// The coins of the player's part in the round: its bet's, the champion's and the lucky bettor's; the
						// arena's record then starts over for the next round.
						int arena = ArenaOf(((C2M_GamblerGetReward)request).casinoTimeData);
						M2C_GamblerGetReward reply = new M2C_GamblerGetReward { result = (int)M2C_GamblerGetReward.Result.ERROR_DATA };
						DB_CASINO_DATA part = arena < 0 ? null : Play(player).Casino[arena];
						if (part != null && (part.cFlag & DB_CASINO_DATA.REWARDED) != 0)
						{
							reply.result = (int)M2C_GamblerGetReward.Result.SUCCESS;
							reply.reward = part.nBetReward + part.nChampionReward + part.nLuckyReward;
							player.CasinoCoin += reply.reward;
							Play(player).Casino[arena] = new DB_CASINO_DATA { cStageType = part.cStageType, cBestBattleFlag = part.cBestBattleFlag };
						}
						reply.playerGamblerData = arena < 0 ? new DB_CASINO_DATA() : Play(player).Casino[arena];
						reply.aAccResData = HeroesAndStages.AccResData(player);
						return reply;
					}
				case ProtocolID.C2M_CasinoGetHistory:
					// The rounds fought, each with its champion and runner-up; none yet is the casino closed (2).
					return new M2C_CasinoGetHistory { result = s_CasinoHistory.Count > 0 ? 0 : 2, aHistoryDatas = s_CasinoHistory.ToArray() };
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
		// when the main screen asks its first data, and the bag after a play or a harvest that filled it.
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
			// The items a play put in the bag, which its reply only names, and the shakes left.
			if (player != null && request.ID == ProtocolID.C2M_PlayMoneyTree)
			{
				yield return new M2C_ReloadItemData { ItemData = player.Items.ToArray() };
				yield return DailyPlays(player);
			}
			// The peach a harvest put in the bag, which its reply only names.
			if (player != null && request.ID == ProtocolID.C2M_PeachTreeGetItem)
				yield return new M2C_ReloadItemData { ItemData = player.Items.ToArray() };
			if (player == null || request.ID != ProtocolID.C2M_GetPvPAndPvEData)
				yield break;
			yield return BasicEventData(player);
			yield return ActivityMap();
			yield return DailyPlays(player);
		}

		// The player's daily plays: the money tree's shakes left today.
		static M2C_GetCHVIPBounsData DailyPlays(Player player)
		{
			M2C_GetCHVIPBounsData bonus = new M2C_GetCHVIPBounsData();
			bonus.CHVIPBounsData = new DB_CHVIP_BOUNS_DATA();
			bonus.CHVIPBounsData.login_id = player.LoginID;
			lock (s_Guilds)
				bonus.CHVIPBounsData.nMoneyTreeTimes = MONEY_TREE_PLAYS - Of(player).MoneyTreePlays;
			bonus.CHVIPBounsData.lResetTime = DateTime.Today.AddDays(1).Ticks;
			return bonus;
		}

		// The guild's badges: the askers its leaders answer, and the others' messages since the time the
		// player last read the board.
		public static void Badges(Player player, long readTime, M2C_GetCountByBtnMenuWnd counts)
		{
			lock (s_Guilds)
			{
				Guild mine = s_Guilds.Find(g => g.Members.Contains(player.LoginID));
				if (mine == null)
					return;
				counts.nGuildApplyCount = mine.Leader == player.LoginID || mine.Reserve == player.LoginID ? mine.Askers.Count : 0;
				counts.nGuildMagCount = mine.Messages.FindAll(m => m.lTime > readTime && m.lAid != player.LoginID).Count;
			}
		}

		// Every event opened a day before the server started, fights until six days after its start and hands its
		// rewards a day more (OBLEFEN_EVENT_MINUTES=N: the fights end N minutes after the start, for plays of the rank rewards).
		public static M2C_GetBasicEventData BasicEventData(Player player)
		{
			int minutes;
			DateTime fightEnd = int.TryParse(Environment.GetEnvironmentVariable("OBLEFEN_EVENT_MINUTES"), out minutes) ? s_Started.AddMinutes(minutes) : s_Started.AddDays(6);
			long start = fightEnd.AddDays(-7).Ticks, clear = fightEnd.Ticks, end = fightEnd.AddDays(1).Ticks;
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

		// A member out of the guild (and out of its reserve leader's place).
		static void Leave(Guild guild, long id)
		{
			guild.Members.Remove(id);
			if (guild.Reserve == id)
				guild.Reserve = 0;
		}

		// Why the player can't change the rank of that member: 1 no guild, 2 not its leader, 3 no such
		// other member; 0 when it can.
		static byte Refusal(Guild mine, Player player, long target)
		{
			return (byte)(mine == null ? 1 : mine.Leader != player.LoginID ? 2 : !mine.Members.Contains(target) || target == player.LoginID ? 3 : 0);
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
			info.bReserveLeader = guild.Reserve == viewer.LoginID;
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

		// The money paid to hire a member's main hero, the member's commission until it is taken.
		public static void AddCommission(Player member, int money)
		{
			lock (s_Guilds)
				Of(member).Commission += money;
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
			member.lLoginTime = player.LoginTime;
			member.cMoneyTreeCount = (byte)membership.MoneyTreePlays;
			member.nContribution = membership.Contribution;
			member.iGuildBattleCount = membership.Battles;
			member.iCommission = membership.Commission;
			// The client's member rank: 100 the leader, 99 the reserve leader, 1 a member, 0 an asker.
			member.cType = guild.Leader == player.LoginID ? GUILD_MEMBER_TYPE_LEADER : guild.Reserve == player.LoginID ? GUILD_MEMBER_TYPE_VICELEADER
				: guild.Members.Contains(player.LoginID) ? GUILD_MEMBER_TYPE_MEMBER : (byte)0;
			member.mainHeroDBData = MainHero(player);
			return member;
		}

		public static DB_HERO_DATA MainHero(Player player)
		{
			return player.Heroes.Find(h => h.IsMainHero()) ?? new DB_HERO_DATA();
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
				_WORKSHOPDATA_ row = _WORKSHOPDATA_.GetData(tech.Key);
				if (row != null && tech.Value >= row.uNeedTechPoint)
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
				_WORKSHOPDATA_ row = _WORKSHOPDATA_.GetData(tech.uTechID);
				if (row.cType == 15)	// the workshop's GUILD_LEVEL_UP
					added = Math.Max(added, row.fEffect);
			}
			return (byte)(1 + added);
		}

		// The boss that comes after a won stage: the one its map row names (map.xml addendum_boss), or 0.
		public static uint AddendumBoss(uint mapID)
		{
			_MAPDATA_ map = _MAPDATA_.GetData(mapID);
			uint boss;
			return map != null && uint.TryParse(map.pAddendumBoss, out boss) && _ADDENDUMBOSSDATA_.GetData(boss) != null ? boss : 0;
		}

		// The day of the two arenas (stage types 1 and 2), each in the state of its round; a round's coins go 70% to
		// the winning bets, 20% to the champion and 10% to a lucky bettor.
		static DB_CASINO_SCHEDULE_DATA[] CasinoSchedule()
		{
			DateTime today = DateTime.Today;
			DB_CASINO_SCHEDULE_DATA[] days = new DB_CASINO_SCHEDULE_DATA[2];
			for (int i = 0; i < days.Length; i++)
				days[i] = new DB_CASINO_SCHEDULE_DATA { id = i + 1, cTimeType = (byte)(i + 1), cStageType = (byte)(i + 1), cSignStartHour = 0, cSignEndHour = 23, lStartTime = today.Ticks, lEndTime = today.AddDays(1).Ticks, lCloseime = today.AddDays(1).Ticks, nBasePersent = 70, nChapionPersent = 20, nLuckyPersent = 10, cStatus = s_Arenas[i].Status };
			return days;
		}

		// The arena (0 or 1) of a schedule the client sends back, -1 for none.
		static int ArenaOf(DB_CASINO_SCHEDULE_DATA day)
		{
			return day != null && day.cTimeType >= 1 && day.cTimeType <= 2 ? day.cTimeType - 1 : -1;
		}

		// The teams signed in that arena for its round.
		static DB_CASINO_DATA[] CasinoFighters(PlayerStore players, int arena)
		{
			List<DB_CASINO_DATA> fighters = new List<DB_CASINO_DATA>();
			foreach (Player other in players.All())
			{
				EventPlay play;
				if (s_Events.TryGetValue(other.LoginID, out play) && play.Casino[arena].uMainHeroID != 0 && (play.Casino[arena].cFlag & DB_CASINO_DATA.REWARDED) == 0)
					fighters.Add(play.Casino[arena]);
			}
			return fighters.ToArray();
		}

		// An arena's round: its teams and bracket when last fought, its result; and the rounds of both arenas.
		class CasinoArena
		{
			public byte Status = (byte)DB_CASINO_SCHEDULE_DATA.Status.SIGN;
			public DB_CASINO_DATA[] Fighters = new DB_CASINO_DATA[0];
			public DB_CASINO_REVIEW[] Reviews = new DB_CASINO_REVIEW[0];
			public M2C_GamblerGetResult Result;
		}
		static CasinoArena[] s_Arenas { get { return PlayerStore.Kept("GuildsAndEvents.Arenas", () => new CasinoArena[] { new CasinoArena(), new CasinoArena() }); } }
		static List<DB_CASINO_HISTORY> s_CasinoHistory { get { return PlayerStore.Kept("GuildsAndEvents.CasinoHistory", () => new List<DB_CASINO_HISTORY>()); } }
		// The bracket's stages as the client reads a review's cGameTime (CasinoWnd): the first fights of eight
		// places, the semi-finals, the final; the coins a share bet puts in the round, and the money a share costs
		// (SVR_DEFINE.BASIC_BET_MONEY).
		const int FIRST_FIGHTS = 1 | 2 | 4 | 8, SEMI_FINALS = FIRST_FIGHTS | 16, FINAL = SEMI_FINALS | 32, SHARE_COINS = 100, BET_MONEY = 1000;

		// The teams drawn into eight places in the order they signed; each fight of a stage fought through the
		// library's battle calculation when asked, else only drawn (a team without a foe goes on unfought). The
		// teams' records take the stage they reached (IN_8, IN_4, IN_2); the last fight is the final.
		static List<DB_CASINO_REVIEW> Bracket(int arena, DB_CASINO_DATA[] fighters, bool fight)
		{
			List<DB_CASINO_REVIEW> reviews = new List<DB_CASINO_REVIEW>();
			DB_CASINO_DATA[] places = new DB_CASINO_DATA[8];
			Array.Copy(fighters, places, Math.Min(fighters.Length, places.Length));
			int[] stages = { FIRST_FIGHTS, SEMI_FINALS, FINAL };
			for (int stage = 0; places.Length > 1; stage++)
			{
				DB_CASINO_DATA[] next = new DB_CASINO_DATA[places.Length / 2];
				for (int m = 0; m < next.Length; m++)
				{
					DB_CASINO_DATA a = places[2 * m], d = places[2 * m + 1];
					foreach (DB_CASINO_DATA f in fight ? new DB_CASINO_DATA[] { a, d } : new DB_CASINO_DATA[0])
						if (f != null)
							f.cBattleFlag = stages[stage] & ~(stages[stage] >> 1);
					next[m] = a ?? d;
					if (a == null || d == null)
						continue;
					DB_CASINO_REVIEW review = new DB_CASINO_REVIEW { cStageType = (byte)(arena + 1), cGameTime = stages[stage], cGameRound = (byte)(m + 1), lTime = DateTime.Now.Ticks,
						lAttack = a.lAid, uAMainHeroID = a.uMainHeroID, sANameString = a.sNameString, lDefence = d.lAid, uDMainHeroID = d.uMainHeroID, sDNameString = d.sNameString };
					reviews.Add(review);
					if (!fight)
						continue;
					review.cResult = (byte)(PvPAndRankings.AttackerWins(new PVP_CREATE_BATTLE { nSeed = s_Random.Next(1, int.MaxValue), cPlayerHeros = CasinoTeam(a), cDefenderHeros = CasinoTeam(d) }) == true ? 1 : 2);
					next[m] = review.cResult == 1 ? a : d;
				}
				places = next;
			}
			return reviews;
		}

		// A signed team as the battle calculation places it (PvPAndRankings), its four places in the order signed.
		static DB_HERO_DATA[] CasinoTeam(DB_CASINO_DATA signed)
		{
			DB_HERO_DATA[] team = { signed.cHeroData_UF, signed.cHeroData_DF, signed.cHeroData_UB, signed.cHeroData_DB };
			return PvPAndRankings.Placed(Array.ConvertAll(team, hero => hero != null ? PvPAndRankings.Copy(hero) : null));
		}

		// The arena's round fought: the champion's bettors share the coins of the bets by their shares, the
		// champion and a lucky bettor take theirs, everyone in the round finds its result (REWARDED, which the
		// client reads as a result to see), and the arena signs teams for its next round.
		static void CasinoRound(PlayerStore players, int arena)
		{
			CasinoArena round = s_Arenas[arena];
			round.Fighters = CasinoFighters(players, arena);
			List<DB_CASINO_REVIEW> reviews = Bracket(arena, round.Fighters, true);
			round.Reviews = reviews.ToArray();
			if (reviews.Count == 0)
				return;
			DB_CASINO_REVIEW final = reviews[reviews.Count - 1];
			long champion = final.cResult == 1 ? final.lAttack : final.lDefence;
			List<DB_CASINO_DATA> bettors = new List<DB_CASINO_DATA>();
			foreach (Player other in players.All())
			{
				EventPlay play;
				if (s_Events.TryGetValue(other.LoginID, out play) && play.Casino[arena].lBetid != 0 && (play.Casino[arena].cFlag & DB_CASINO_DATA.REWARDED) == 0)
					bettors.Add(play.Casino[arena]);
			}
			int pool = 0, winning = 0;
			bettors.ForEach(b => { pool += b.nBetPrice * SHARE_COINS; winning += b.lBetid == champion ? b.nBetPrice : 0; });
			DB_CASINO_SCHEDULE_DATA day = CasinoSchedule()[arena];
			round.Result = new M2C_GamblerGetResult();
			foreach (DB_CASINO_DATA b in bettors)
			{
				if (b.lBetid == champion)
				{
					b.cFlag |= DB_CASINO_DATA.BET_WIN;
					b.nBetReward = pool * day.nBasePersent / 100 * b.nBetPrice / winning;
				}
				round.Result.TotalBetPrice += b.nBetPrice * BET_MONEY;
			}
			if (bettors.Count > 0)
			{
				DB_CASINO_DATA lucky = bettors[s_Random.Next(bettors.Count)];
				lucky.cFlag |= DB_CASINO_DATA.LUCKY;
				lucky.nLuckyReward = pool * day.nLuckyPersent / 100;
				round.Result.LuckierName = players.Find(lucky.lAid).Name;
			}
			foreach (DB_CASINO_DATA f in round.Fighters)
			{
				if (f.lAid == champion)
				{
					f.cFlag |= DB_CASINO_DATA.CHAMPION;
					f.cBattleFlag = DB_CASINO_DATA.WINNER;
					f.nChampionReward = pool * day.nChapionPersent / 100;
					round.Result.WinnerData = f;
					round.Result.ChampionTalk = players.Find(f.lAid).Message;
				}
				f.cBestBattleFlag = Math.Max(f.cBestBattleFlag, f.cBattleFlag);
			}
			bettors.ForEach(b => b.cFlag |= DB_CASINO_DATA.REWARDED);
			Array.ForEach(round.Fighters, f => f.cFlag |= DB_CASINO_DATA.REWARDED);
			DB_CASINO_DATA second = Array.Find(round.Fighters, f => f.lAid == (final.cResult == 1 ? final.lDefence : final.lAttack)) ?? new DB_CASINO_DATA();
			s_CasinoHistory.Add(new DB_CASINO_HISTORY
			{
				lCreateTimeTick = DateTime.Now.Ticks, cStageType = (byte)(arena + 1), lFirstAid = champion, lSecondAid = second.lAid,
				uFirstMainHeroID = round.Result.WinnerData.uMainHeroID, uSecondMainHeroID = second.uMainHeroID,
				aFirstTeam = Array.ConvertAll(CasinoTeam(round.Result.WinnerData), h => h.uXID), aSecondTeam = Array.ConvertAll(CasinoTeam(second), h => h.uXID),
				pFirstName = round.Result.WinnerData.sNameString, pFirstMessage = round.Result.ChampionTalk,
				pSecondName = second.sNameString, pSecondMessage = second.lAid != 0 ? players.Find(second.lAid).Message : string.Empty,
			});
			round.Status = (byte)DB_CASINO_SCHEDULE_DATA.Status.SIGN;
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
				play.Wall = new DB_HITWALL_DATA { iAID = player.LoginID, lApTime = DateTime.Now.Ticks, pPlayerName = player.Name, bEnterFlag = 1, iSkillPoint = 1, iTotalPoint = 1, pSkillState = NoSkills() };
			return play.Wall;
		}

		// The wall's battle as the client played it (MainTask.M2C_HitWallCreateBattleFunc,
		// BattleWnd.OpenHitWallBattleAfterPreLoad), replayed from the commands it sent back.
		static long WallInjure(HITWALL_CREATE_BATTLE fight, TeamCmdVerify[] commands)
		{
			if (fight == null)
				return 0;
			BattleCalc battle = new BattleCalc();
			long injure = 0;
			if (battle.StartHitWallBattle(fight.nSeed, fight.uMapID, Heroes(fight.cPlayerHeros, fight.uPlayerTechDataIDs), 0f, fight.aWallHitData))
			{
				Replay(battle, commands);
				injure = BattleCalc.nHitWallInjure;
			}
			BattleCalc.ReSetSpecialSkill();
			return injure;
		}

		// The boss's battle as the client played it (MainTask.M2C_BossCreateBattleFunc,
		// BattleWnd.OpenBossFightBattleAfterPreLoad), replayed from the commands it sent back: the HP it took from the boss.
		static int BossInjure(BOSS_CREATE_BATTLE fight, TeamCmdVerify[] commands)
		{
			if (fight == null)
				return 0;
			BattleCalc battle = new BattleCalc();
			int before = fight.BossData.iBossHP;
			BattleCalc.nBossHP = before;
			if (!battle.StartBossFightBattle(fight.nSeed, fight.uMapID, Heroes(fight.cPlayerHeros, fight.uPlayerTechDataIDs), 0f, fight.BossData, BasicEventData(new Player()).aBossSchdule))
				return 0;
			Replay(battle, commands);
			return Math.Max(0, before - Math.Max(0, BattleCalc.nBossHP));
		}

		// A battle team's heroes as the client builds them, at their places.
		static CHero[] Heroes(DB_HERO_DATA[] team, uint[] techs)
		{
			return ServerBattle.Team(team.Select((h, i) => ServerBattle.Carried(h, techs, i)), false);
		}

		static void Replay(BattleCalc battle, TeamCmdVerify[] commands)
		{
			foreach (TeamCmdVerify c in commands ?? new TeamCmdVerify[0])
				battle.TeamAction(new TeamCmd((BattleCmd)c.cBCmd, c.cActTeam, (CTeamPos)c.cActTeamPos, c.cTargetTeam, (CTeamPos)c.cTargetTeamPos, c.bubbleIndex));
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

		// The player's party as a battle team: its four main heroes at the places the point rally shows them.
		static DB_HERO_DATA[] PartyTeam(Player player)
		{
			return Team(player, new long[] { player.Party.lMain1, player.Party.lMain3, player.Party.lMain2, player.Party.lMain4 });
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
			foreach (_QUESTDATA_ row in _QUESTDATA_.GetDataList())
			{
				DB_QUEST_DATA before;
				if (quests.ContainsKey(row.id) || row.cOpen == 0 || row.iPreLevel > player.Level
					|| (row.uPreQuest != 0 && !(quests.TryGetValue(row.uPreQuest, out before) && before.cStep == DB_QUEST_DATA.STEP_FINISH)))
					continue;
				quests[row.id] = new DB_QUEST_DATA { lID = row.id, lAID = player.LoginID, uQuestID = row.id, cStep = DB_QUEST_DATA.STEP_ACCEPT, lAccept = DateTime.Now.Ticks };
			}
			return quests;
		}

		// The player's quests as the client takes them.
		public static DB_QUEST_DATA[] QuestDatas(Player player)
		{
			return new List<DB_QUEST_DATA>(Quests(player).Values).ToArray();
		}

		// Counts something the player did for the quests that ask for it (of that target, or of any
		// when the quest names none); a quest whose counts are all reached is cleared.
		public static void Progress(Player player, byte finType, uint target, int count)
		{
			foreach (DB_QUEST_DATA quest in new List<DB_QUEST_DATA>(Quests(player).Values))
			{
				_QUESTDATA_ row = _QUESTDATA_.GetData(quest.uQuestID);
				if (quest.cStep != DB_QUEST_DATA.STEP_ACCEPT || row == null)
					continue;
				bool done = true;
				for (int k = 1; k <= 3; k++)
				{
					int type = k == 1 ? row.cFinType1 : k == 2 ? row.cFinType2 : row.cFinType3;
					uint needed = k == 1 ? row.uFinCnt1 : k == 2 ? row.uFinCnt2 : row.uFinCnt3, tar = k == 1 ? row.uFinTar1 : k == 2 ? row.uFinTar2 : row.uFinTar3;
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
				if (row.cType == QUEST_ACTIVITY && int.TryParse(row.pComment, out points))
					Progress(player, ACTIVITY_POINT, 0, points);
			}
		}

		// Gives a quest's or an achievement's money and items; tells what it gave, a line each.
		static string Reward(Player player, PlayerStore players, int money, uint[] items)
		{
			player.Money += money;
			string told = money != 0 ? "\n" + money + " money" : string.Empty;
			foreach (uint id in items)
			{
				_ITEMDATA_ item = _ITEMDATA_.GetData(id);
				if (item == null)
					continue;
				Give(player, players, id, 1);
				told += "\n" + item.pName + " x1";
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
	}
}
