// Stands in for the game's server: the guilds the players create (list, create, enter, members,
// the money tree and workshop for members), and the event replies that carry what the server
// keeps: the casino's two arenas' schedules, the challenge map and the princess's action asked for;
// and the schedules of the boss fight, point collection, hit wall and immediate battle, sent on its own.
using System;
using System.Collections.Generic;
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
			public List<long> Members = new List<long>();
		}

		const int PAGE_SIZE = 20;
		static readonly List<Guild> s_Guilds = new List<Guild>();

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
							mine.Members.Add(player.LoginID);
							s_Guilds.Add(mine);
							reply.aResult = 3;
							reply.guildData.lGid = mine.Gid;
							reply.guildData.pName = mine.Name;
							reply.guildData.lLeader = mine.Leader;
							reply.guildData.cLevel = 1;
						}
						return reply;
					}
				case ProtocolID.C2M_GetGuildList:
					{
						C2M_GetGuildList req = (C2M_GetGuildList)request;
						List<Guild> found = s_Guilds.FindAll(g => string.IsNullOrEmpty(req.pFilterStr) || g.Name.Contains(req.pFilterStr));
						M2C_GetGuildList reply = new M2C_GetGuildList();
						reply.nMaxPages = Math.Max(1, (found.Count + PAGE_SIZE - 1) / PAGE_SIZE);
						reply.nPage = Math.Max(0, Math.Min(req.nPage, reply.nMaxPages - 1));
						reply.pFilterStr = req.pFilterStr ?? string.Empty;
						reply.myGuildInfo = mine != null ? Info(mine, player, players) : new GuildInfo();
						List<GuildInfo> page = new List<GuildInfo>();
						for (int i = reply.nPage * PAGE_SIZE; i < found.Count && i < (reply.nPage + 1) * PAGE_SIZE; i++)
							page.Add(Info(found[i], player, players));
						reply.guildInfo = page.ToArray();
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
						// No one asks to join a guild here, so the recruit list is empty.
						reply.aResult = req.aMemberType == (byte)C2M_GetMemberList.MEMBER_TYPE.MEMBER ? (byte)C2M_GetMemberList.RESULT_TYPE.SUCCESS_MEMBER : (byte)C2M_GetMemberList.RESULT_TYPE.SUCCESS_RECRUIT;
						List<MemberObj> members = new List<MemberObj>();
						if (reply.aResult == (byte)C2M_GetMemberList.RESULT_TYPE.SUCCESS_MEMBER)
						{
							foreach (long id in mine.Members)
							{
								Player member = players.Find(id);
								if (member != null)
									members.Add(Member(mine, member));
							}
						}
						reply.memberObjs = members.ToArray();
						return reply;
					}
				case ProtocolID.C2M_EnablePlayMoneyTree:
					{
						// The guild's money tree is for its members.
						M2C_EnablePlayMoneyTree reply = (M2C_EnablePlayMoneyTree)Replies.Create(typeof(M2C_EnablePlayMoneyTree), player);
						reply.bEnable = mine != null;
						return reply;
					}
				case ProtocolID.C2M_GetGuildTechDBData:
					{
						// 1 hands a member the guild's workshop (no tech researched yet).
						M2C_GetGuildTechDBData reply = (M2C_GetGuildTechDBData)Replies.Create(typeof(M2C_GetGuildTechDBData), player);
						reply.result = (byte)(mine != null ? 1 : 0);
						return reply;
					}
				case ProtocolID.C2M_GetCasinoGamblerData:
					{
						// Arena 1 signs up from 10 to 12 o'clock, arena 2 from 18 to 20, every day.
						M2C_GetCasinoGamblerData reply = (M2C_GetCasinoGamblerData)Replies.Create(typeof(M2C_GetCasinoGamblerData), player);
						DateTime today = DateTime.Today;
						reply.casinoTimeDatas = new DB_CASINO_SCHEDULE_DATA[]
						{
							new DB_CASINO_SCHEDULE_DATA { id = 1, cTimeType = 1, cSignStartHour = 10, cSignEndHour = 12, lStartTime = today.Ticks, lEndTime = today.AddDays(1).Ticks },
							new DB_CASINO_SCHEDULE_DATA { id = 2, cTimeType = 2, cSignStartHour = 18, cSignEndHour = 20, lStartTime = today.Ticks, lEndTime = today.AddDays(1).Ticks },
						};
						return reply;
					}
				case ProtocolID.C2M_GetChallengeMapData:
					{
						M2C_GetChallengeMapData reply = (M2C_GetChallengeMapData)Replies.Create(typeof(M2C_GetChallengeMapData), player);
						reply.aChallengeData.uSpMapID = ((C2M_GetChallengeMapData)request).uMapID;
						return reply;
					}
				case ProtocolID.C2M_PrincessMaker:
					{
						// The action succeeds (1) and the reply names the action and the portrait.
						C2M_PrincessMaker req = (C2M_PrincessMaker)request;
						M2C_PrincessMaker reply = (M2C_PrincessMaker)Replies.Create(typeof(M2C_PrincessMaker), player);
						reply.result = 1;
						reply.bAction = req.bAction;
						reply.cHerofeeling.uPic_XID = req.uXID;
						return reply;
					}
				}
			}
			return null;
		}

		// What the server sends on its own: the events' schedules, when the main screen asks its first data.
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
			if (player == null || request.ID != ProtocolID.C2M_GetPvPAndPvEData)
				yield break;
			yield return BasicEventData(player);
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

		// The guild as the player sees it.
		static GuildInfo Info(Guild guild, Player viewer, PlayerStore players)
		{
			Player leader = players.Find(guild.Leader);
			GuildInfo info = new GuildInfo();
			info.lGid = guild.Gid;
			info.pName = guild.Name;
			info.lLeader = guild.Leader;
			info.pLeaderName = leader != null ? leader.Name : string.Empty;
			info.cLevel = 1;
			info.nNum = guild.Members.Count;
			info.nMaxNum = PAGE_SIZE;
			info.bMember = info.bGuild = guild.Members.Contains(viewer.LoginID);
			info.bLeader = guild.Leader == viewer.LoginID;
			return info;
		}

		static MemberObj Member(Guild guild, Player player)
		{
			MemberObj member = new MemberObj();
			member.lAid = player.LoginID;
			member.lGid = guild.Gid;
			member.pName = player.Name;
			member.nLevel = player.Level;
			// The client's member rank: 100 is the leader.
			member.cType = (byte)(guild.Leader == player.LoginID ? 100 : 0);
			DB_HERO_DATA main = player.Heroes.Find(h => h.uFlag == DB_HERO_DATA.FLAG_MAIN_HERO);
			if (main != null)
				member.mainHeroDBData = main;
			return member;
		}
	}
}
