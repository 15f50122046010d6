// Stands in for the game's real-time battle server (C2B): the immediate battle's rooms and match
// search, their two players and the rounds of their fight. A room's players are matched (both get
// their side and the other's), get ready, and then take turns: the server opens each round with its
// time limit and, when the acting side ends it, hands both sides the round's commands, closed by the
// acting team's attack; a skill or a switch of places goes to both sides at once. Each side sees
// itself as the right team, so the other side's commands reach it with the teams turned round.
// The server plays the fight along with them, as the room's first side plays it, so that it knows
// when and how it ends: the room closes then, and each player's immediate points and record keep
// the result.
using System;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Battle;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class BattleRooms
	{
		// The time a side has for its moves in a round, and how long a match search runs.
		const int RoundSeconds = 3;
		const int SearchSeconds = 60;
		// The turns an immediate battle allows (BattleWnd.ShowBerserkRound); no round opens after them.
		const int MaxRounds = 40;

		class Side
		{
			public Player Player;
			public TcpEndPoint Endpoint;
			public long[] Heroes;
			public bool Ready;
		}

		class Room
		{
			public long ID;
			public byte Type;
			public int Seed;
			public int Round;
			public readonly List<Side> Sides = new List<Side>();
			// The fight as the first side's client plays it, the first side's own team on the right.
			public ServerBattle Fight;
			// The fight's own random numbers, kept here between its turns (see SwapRandom).
			public Random Random;

			public Side Other(Side side) { return Sides[0] == side ? Sides[1] : Sides[0]; }
		}

		static List<Room> s_Rooms { get { return PlayerStore.Kept("BattleRooms.Rooms", () => new List<Room>()); } }
		// The player whose match search waits for another.
		static ref Side s_Searching { get { return ref PlayerStore.Kept("BattleRooms.Searching", () => new Held<Side>()).Value; } }
		static ref long s_NextRoomID { get { return ref PlayerStore.Kept("BattleRooms.NextRoomID", () => new Held<long> { Value = 1001 }).Value; } }
		static readonly Random s_Random = new Random();
		// What goes out after the reply, to either side.
		static List<KeyValuePair<TcpEndPoint, ProtocolBase>> s_Outbox { get { return PlayerStore.Kept("BattleRooms.Outbox", () => new List<KeyValuePair<TcpEndPoint, ProtocolBase>>()); } }

		public static ProtocolBase Answer(TcpEndPoint endpoint, ProtocolBase request, PlayerStore players)
		{
			lock (s_Rooms)
			{
				switch (request.ID)
				{
				case ProtocolID.C2B_PVP_SignUp:
					{
						C2B_PVP_SignUp req = (C2B_PVP_SignUp)request;
						B2C_PVP_SignUp reply = new B2C_PVP_SignUp();
						Side side = Join(endpoint, players.Find(req.aid), req.lHeroID);
						if (side == null)
							reply.cResult = (byte)B2C_PVP_SignUp.RESULT.NOHERO;
						else if (s_Searching != null && s_Searching.Player == side.Player)
							reply.cResult = (byte)B2C_PVP_SignUp.RESULT.ALREADYSIGNUP;
						else if (s_Searching == null)
						{
							s_Searching = side;
							reply.lTime = DateTime.Now.AddSeconds(SearchSeconds).Ticks;
						}
						else
						{
							Room room = Open(s_Searching, 0);
							s_Searching = null;
							Match(room, side);
						}
						return reply;
					}
				case ProtocolID.C2B_StopBattleMatch:
					if (s_Searching != null && s_Searching.Player.LoginID == ((C2B_StopBattleMatch)request).lAID)
						s_Searching = null;
					return null;
				case ProtocolID.C2B_CreateBattleRoom:
					{
						C2B_CreateBattleRoom req = (C2B_CreateBattleRoom)request;
						B2C_CreateBattleRoom reply = new B2C_CreateBattleRoom();
						Side side = Join(endpoint, players.Find(req.lAID), req.lHeroID);
						if (side == null)
						{
							reply.cResult = (byte)B2C_CreateBattleRoom.RESULT.NOHERO;
							return reply;
						}
						// A player keeps one room that waits.
						s_Rooms.RemoveAll(r => r.Sides.Count == 1 && r.Sides[0].Player == side.Player);
						reply.lRoomID = Open(side, req.type).ID;
						return reply;
					}
				case ProtocolID.C2B_SearchBattleRoom:
					{
						C2B_SearchBattleRoom req = (C2B_SearchBattleRoom)request;
						B2C_SearchBattleRoom reply = new B2C_SearchBattleRoom();
						Room room = s_Rooms.Find(r => r.ID == req.lRoomID && r.Sides.Count == 1);
						Side side = Join(endpoint, players.Find(req.lAID), req.lHeroID);
						if (side == null)
							reply.cResult = (byte)B2C_SearchBattleRoom.RESULT.NOHERO;
						else if (room == null || room.Sides[0].Player == side.Player)
							reply.cResult = (byte)B2C_SearchBattleRoom.RESULT.NOROOM;
						else
							Match(room, side);
						return reply;
					}
				case ProtocolID.C2B_CloseBattleRoom:
					s_Rooms.RemoveAll(r => r.Sides.Count == 1 && r.Sides[0].Player.LoginID == ((C2B_CloseBattleRoom)request).lAID);
					return null;
				case ProtocolID.C2B_Immediate_Ready:
					{
						Side side;
						Room room = RoomOf(endpoint, ((C2B_Immediate_Ready)request).lThreadKey, out side);
						if (room == null)
							return new B2C_Immediate_Ready { cResult = (byte)B2C_Immediate_Ready.RESULT.ERROR };
						side.Ready = true;
						// Both sides start together, with the first round.
						if (room.Other(side).Ready)
						{
							foreach (Side each in room.Sides)
								Send(each, new B2C_Immediate_Ready());
							GoRound(room);
						}
						return null;
					}
				case ProtocolID.C2B_RoundSwitchCheck:
					{
						C2B_RoundSwitchCheck req = (C2B_RoundSwitchCheck)request;
						Side side;
						Room room = RoomOf(endpoint, req.lThreadKey, out side);
						if (room == null)
							return null;
						// The acting side's places, then its team's attacks.
						List<TeamCmdVerify> commands = new List<TeamCmdVerify>(req.TeamCmdS ?? new TeamCmdVerify[0]);
						commands.Add(new TeamCmdVerify { cBCmd = (byte)BattleCmd.HERO_ATK, cActTeam = BattleCalc.TeamIndex(false) });
						foreach (Side each in room.Sides)
							Send(each, new B2C_Immediate_RoundTimeEnd { teamCmds = Seen(commands.ToArray(), each != side) });
						if (Play(room, Seen(commands.ToArray(), room.Sides[0] != side)))
							return null;
						if (++room.Round < MaxRounds)
							GoRound(room);
						else
						{
							s_Rooms.Remove(room);
							GameServer.Log("battle", "room " + room.ID + " closed after " + room.Round + " rounds");
						}
						return null;
					}
				case ProtocolID.C2B_Immediate_Click_SKillUse:
				case ProtocolID.C2B_Immediate_Switch_Pos:
					{
						C2B_Immediate_Click_SKillUse skill = request as C2B_Immediate_Click_SKillUse;
						C2B_Immediate_Switch_Pos place = request as C2B_Immediate_Switch_Pos;
						Side side;
						Room room = RoomOf(endpoint, skill != null ? skill.lThreadKey : place.lThreadKey, out side);
						if (room == null)
							return null;
						TeamCmdVerify[] command = { skill != null ? skill.teamCmds : place.teamCmds };
						foreach (Side each in room.Sides)
						{
							if (skill != null)
								Send(each, new B2C_Immediate_Click_SKillUse { teamCmds = Seen(command, each != side) });
							else
								Send(each, new B2C_Immediate_Switch_Pos { teamCmds = Seen(command, each != side) });
						}
						Play(room, Seen(command, room.Sides[0] != side));
						return null;
					}
				}
			}
			return null;
		}

		// What the server sends after its reply (the requests that the client waits no reply for have none).
		public static void SendOutbox()
		{
			List<KeyValuePair<TcpEndPoint, ProtocolBase>> outbox;
			lock (s_Rooms)
			{
				outbox = new List<KeyValuePair<TcpEndPoint, ProtocolBase>>(s_Outbox);
				s_Outbox.Clear();
			}
			foreach (KeyValuePair<TcpEndPoint, ProtocolBase> message in outbox)
			{
				message.Value.Pack();
				message.Key.SendProtocol(message.Value);
				Player player = message.Key.PrivateObject as Player;
				GameServer.Log("battle", "-> " + message.Value.GetType().Name + (player != null ? " (to " + player.Name + ")" : string.Empty));
			}
		}

		// The player of the link, with the heroes it brings (their ids; 0 for an empty place).
		static Side Join(TcpEndPoint endpoint, Player player, long[] heroes)
		{
			if (player == null || heroes == null || !Array.Exists(heroes, id => id != 0 && player.Heroes.Exists(h => h.lUniqID == id)))
				return null;
			endpoint.PrivateObject = player;
			return new Side { Player = player, Endpoint = endpoint, Heroes = heroes };
		}

		static Room Open(Side side, byte type)
		{
			Room room = new Room { ID = s_NextRoomID++, Type = type, Seed = s_Random.Next(1, int.MaxValue) };
			room.Sides.Add(side);
			s_Rooms.Add(room);
			GameServer.Log("battle", "room " + room.ID + " opened by " + side.Player.Name);
			return room;
		}

		// The second player comes in: each side gets its own side first, the room's creator acting first.
		static void Match(Room room, Side side)
		{
			room.Sides.Add(side);
			GameServer.Log("battle", "room " + room.ID + ": " + room.Sides[0].Player.Name + " against " + side.Player.Name);
			foreach (Side each in room.Sides)
			{
				B2C_Immediate_matchResult match = new B2C_Immediate_matchResult();
				match.pBattle = Battle(room, each);
				match.pMatchBattle = Battle(room, room.Other(each));
				match.bFirst = each == room.Sides[0];
				match.aThreadKey = room.ID;
				match.bRoomType = room.Type;
				Send(each, match);
			}
			Start(room);
		}

		// The fight starts as the first side's client starts it (C2BTask's match, BattleWnd.OpenImmediateBattle).
		static void Start(Room room)
		{
			Func<Side, bool, CHero[]> heroes = (side, left) => ServerBattle.Team(Battle(room, side).cPlayerHeros.Select((h, place) => ServerBattle.Carried(h, new uint[0], place, true)), left);
			room.Fight = new ServerBattle();
			SwapRandom(room);
			room.Fight.StartImmediateBattle(room.Seed, heroes(room.Sides[0], false), heroes(room.Sides[1], true), true, (BattleCalc.ImmediateRoomType)room.Type);
			SwapRandom(room);
		}

		// The battle calculation draws its chances from one static generator (BattleCalc.aRandom), which each
		// fight's start seeds anew. The room's fight has it only while it plays (swapped in and out again), so
		// that a fight played between its turns (another room's, a stage or a PvP fight that the server checks,
		// or the client's own where the client runs in the same process) neither draws its numbers nor seeds it anew.
		static void SwapRandom(Room room)
		{
			Random other = BattleCalc.aRandom;
			BattleCalc.aRandom = room.Random;
			room.Random = other;
		}

		// The commands as the first side's client runs them (BattleWnd's immediate pass): the attack
		// stands for the acting team's attacks until its turn is over. True when the fight is over:
		// the room closes and the players keep its result.
		static bool Play(Room room, TeamCmdVerify[] commands)
		{
			SwapRandom(room);
			foreach (TeamCmdVerify c in commands)
			{
				TeamCmd command = new TeamCmd((BattleCmd)c.cBCmd, c.cActTeam, (TELRELIN.GameData.CTeamPos)c.cActTeamPos, c.cTargetTeam, (TELRELIN.GameData.CTeamPos)c.cTargetTeamPos, c.bubbleIndex);
				if (command.BCmd != BattleCmd.HERO_ATK)
					room.Fight.TeamAction(command);
				else
					room.Fight.Attack(100, command.cActTeam);
			}
			SwapRandom(room);
			if (room.Fight.Won == null)
				return false;
			Side winner = room.Fight.Won.Value ? room.Sides[0] : room.Sides[1];
			foreach (Side each in room.Sides)
			{
				PvPAndRankings.ImmediateResult(each.Player, each == winner);
				Send(each, new B2C_Immediate_Result { cResult = (byte)(each == winner ? B2C_Immediate_Result.RESULT.WIN : B2C_Immediate_Result.RESULT.LOSE) });
			}
			s_Rooms.Remove(room);
			GameServer.Log("battle", "room " + room.ID + ": " + winner.Player.Name + " won after " + room.Round + " rounds, the room closes");
			return true;
		}

		static IMMEDIATE_CREATE_BATTLE Battle(Room room, Side side)
		{
			IMMEDIATE_CREATE_BATTLE battle = new IMMEDIATE_CREATE_BATTLE();
			battle.nSeed = room.Seed;
			battle.aAccResData = HeroesAndStages.AccResData(side.Player);
			battle.pName = side.Player.Name;
			// The heroes at their places (an empty place is a hero with no id), as the client reads them.
			battle.cPlayerHeros = Array.ConvertAll(side.Heroes, id => side.Player.Heroes.Find(h => h.lUniqID == id && id != 0) ?? new DB_HERO_DATA());
			return battle;
		}

		static void GoRound(Room room)
		{
			long limit = DateTime.Now.AddSeconds(RoundSeconds).Ticks;
			foreach (Side side in room.Sides)
				Send(side, new B2C_Immediate_GoRound { lControlLimitTime = limit });
		}

		// The room the link's player fights in, by the key the match handed out.
		static Room RoomOf(TcpEndPoint endpoint, long key, out Side side)
		{
			Room room = s_Rooms.Find(r => r.ID == key && r.Sides.Count == 2);
			side = room == null ? null : room.Sides.Find(s => s.Endpoint == endpoint);
			return side == null ? null : room;
		}

		// The commands as a side sees them: the other side's, with the teams turned round.
		static TeamCmdVerify[] Seen(TeamCmdVerify[] commands, bool turned)
		{
			return Array.ConvertAll(commands, c => new TeamCmdVerify
			{
				cBCmd = c.cBCmd,
				cActTeam = turned ? Turned(c.cActTeam) : c.cActTeam,
				cActTeamPos = c.cActTeamPos,
				cTargetTeam = turned ? Turned(c.cTargetTeam) : c.cTargetTeam,
				cTargetTeamPos = c.cTargetTeamPos,
				bubbleIndex = c.bubbleIndex,
			});
		}

		static byte Turned(byte team)
		{
			return team == BattleCalc.TeamIndex(false) ? BattleCalc.TeamIndex(true) : team == BattleCalc.TeamIndex(true) ? BattleCalc.TeamIndex(false) : team;
		}

		static void Send(Side side, ProtocolBase message)
		{
			s_Outbox.Add(new KeyValuePair<TcpEndPoint, ProtocolBase>(side.Endpoint, message));
		}
	}
}
