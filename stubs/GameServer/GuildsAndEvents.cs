// Stands in for the game's server: the guilds the players create (list, create, ask to join and the
// leader's answer, enter, members, messages, the money tree, the workshop's techs and the missions'
// battles), and the event replies that carry what the server keeps: the casino's two arenas'
// schedules, the challenge map and the princess's action asked for; and the schedules of the boss
// fight, point collection, hit wall and immediate battle, sent on its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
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
			// What is left of each of the eight mission heads, in percent.
			public int[] Missions = { 100, 100, 100, 100, 100, 100, 100, 100 };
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

		const int PAGE_SIZE = 20;
		const int MONEY_TREE_PLAYS = 3;
		const uint TECH_POINT_ITEM = 251;	// what the workshop's techs are researched with (GuildWorkShopWnd)
		static readonly List<Guild> s_Guilds = new List<Guild>();
		static readonly Dictionary<long, Membership> s_Memberships = new Dictionary<long, Membership>();
		static readonly Random s_Random = new Random();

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
							Join(mine, player);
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
								Join(mine = asked, player);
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
								Join(mine, asker);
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
							reply.pBattle.uPlayerTechDataIDs = Array.ConvertAll(TechDatas(mine, player), t => t.uTechID);
							DB_HERO_DATA[] heroes = new DB_HERO_DATA[4];
							for (int i = 0; i < heroes.Length; i++)
								heroes[i] = (req.lHeroIDs != null && i < req.lHeroIDs.Length ? player.Heroes.Find(h => h.lUniqID == req.lHeroIDs[i] && h.lUniqID != 0) : null) ?? new DB_HERO_DATA();
							reply.pBattle.cPlayerHeros = heroes;
						}
						return reply;
					}
				case ProtocolID.C2M_GuildVerifyBattle:
					{
						// A won mission takes a tenth off its head and gives the map's money and exp.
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
							mine.Missions[head] = Math.Max(0, mine.Missions[head] - 10);
							membership.Contribution += 10;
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

		// What the server sends on its own: the events' schedules and the player's daily plays,
		// when the main screen asks its first data, and the bag after a play that filled it.
		public static IEnumerable<ProtocolBase> After(ProtocolBase request, Player player)
		{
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

		static void Join(Guild guild, Player player)
		{
			guild.Members.Add(player.LoginID);
			s_Guilds.ForEach(g => g.Askers.Remove(player.LoginID));
			s_Memberships[player.LoginID] = new Membership();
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
