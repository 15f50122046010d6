// Stands in for the game's servers: the agent server (C2A), the map server (C2M) and the real-time
// battle server (C2B) on 127.0.0.1, on three ports in a row, built on the library's own Listener,
// TcpEndPoint and message classes.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using TELRELIN.Debug.Loggers;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public class GameServer
	{
		public const string Host = "127.0.0.1";

		public readonly PlayerStore Players = new PlayerStore();
		public int AgentPort;
		public int MapPort;
		public int BattlePort;
		// The version the map login reports: the one the file server last handed out.
		public string Version = string.Empty;
		// What the server hands every player: the announcements and the marquee lines (none until
		// someone puts them here).
		public readonly List<DB_Announces_DATA> Announces = new List<DB_Announces_DATA>();
		public readonly List<DB_MARQUEE_DATA> Marquees = new List<DB_MARQUEE_DATA>();

		ServerListener m_Agent;
		ServerListener m_Map;
		ServerListener m_Battle;
		Thread m_Thread;
		volatile bool m_Running;

		class ServerListener : Listener
		{
			protected override TcpEndPoint CreateTcpEndPoint(TcpClient tcpClient, ulong id)
			{
				return new TcpEndPoint(tcpClient, id);
			}
		}

		// The library's own log lines (listen, accept, socket errors) go to standard output.
		class ConsoleLogTarget : ILogTarget
		{
			public void Notice(string message) { Log("lib", message); }
			public void Warning(string message) { Log("lib", message); }
			public void Error(string message) { Log("lib", message); }
		}

		public void Start(int port)
		{
			Logger.Instance.Initialize(new ConsoleLogTarget());
			AgentPort = port;
			MapPort = port + 1;
			BattlePort = port + 2;
			m_Agent = Listen("agent", AgentPort);
			m_Map = Listen("map", MapPort);
			m_Battle = Listen("battle", BattlePort);
			m_Running = true;
			m_Thread = new Thread(Run);
			m_Thread.IsBackground = true;
			m_Thread.Start();
			Log("server", "listening on " + Host + ":" + AgentPort + " (agent), " + MapPort + " (map), " + BattlePort + " (battle)");
		}

		public void Stop()
		{
			m_Running = false;
			if (m_Thread != null)
				m_Thread.Join();
			foreach (ServerListener listener in new ServerListener[] { m_Agent, m_Map, m_Battle })
			{
				if (listener == null)
					continue;
				listener.Close();
				foreach (TcpEndPoint endpoint in listener.GetEndPointList())
				{
					endpoint.Disconnect();
					endpoint.Think();
				}
			}
		}

		ServerListener Listen(string name, int port)
		{
			ServerListener listener = new ServerListener();
			listener.Accepted += (sender, e) =>
			{
				Log(name, "client connected");
				e.Endpoint.BinaryReceived += (s, r) => Received(name, r.remoteEndPoint, r.binary);
				e.Endpoint.Disconnected += (s, d) => Log(name, "client disconnected");
			};
			if (listener.StartListen(Host, (ushort)port, string.Empty) != NetworkError.Success)
				throw new InvalidOperationException("cannot listen on " + Host + ":" + port);
			return listener;
		}

		void Run()
		{
			// The parts' state is this server's on this thread, where the listeners' Think receives every request.
			Players.Use();
			while (m_Running)
			{
				// A fault on one link is logged; the server keeps running.
				try
				{
					m_Agent.Think();
					m_Map.Think();
					m_Battle.Think();
					// What is waiting for a player, for what another player did, goes on its map link.
					foreach (TcpEndPoint endpoint in m_Map.GetEndPointList())
						foreach (ProtocolBase push in ShopsMailFriends.TakePushes(endpoint.PrivateObject as Player))
							Send("map", endpoint, push);
				}
				catch (Exception e)
				{
					Log("server", "!! " + e.GetType().Name + ": " + e.Message);
				}
				Thread.Sleep(5);
			}
		}

		void Received(string server, TcpEndPoint endpoint, byte[] data)
		{
			ProtocolBase request = Replies.Unpack(data);
			if (request == null)
			{
				Log(server, "<- unknown protocol " + (uint)ProtocolBase.UnpackProtocolID(data));
				return;
			}
			Log(server, "<- " + request.GetType().Name);
			ProtocolBase reply;
			try
			{
				reply = Answer(endpoint, request);
			}
			catch (Exception e)
			{
				Log(server, "!! " + request.GetType().Name + ": " + e.Message);
				return;
			}
			if (reply == null)
			{
				BattleRooms.SendOutbox();
				return;
			}
			// A reply that cannot be packed is not sent, so that the link stays up.
			try
			{
				reply.Pack();
			}
			catch (Exception e)
			{
				Log(server, "!! cannot pack " + reply.GetType().Name + ": " + e.Message);
				return;
			}
			foreach (ProtocolBase push in ShopsMailFriends.Before(request, endpoint.PrivateObject as Player))
				Send(server, endpoint, push);
			NetworkError sent = endpoint.SendProtocol(reply);
			Log(server, "-> " + reply.GetType().Name + (sent == NetworkError.Success ? string.Empty : " (not sent: " + sent + ")"));
			// What the server sends on its own after that reply.
			Player owner = endpoint.PrivateObject as Player;
			foreach (IEnumerable<ProtocolBase> pushes in new IEnumerable<ProtocolBase>[] { HeroesAndStages.After(request, owner), ShopsMailFriends.After(request, owner), GuildsAndEvents.After(request, owner),
				HeroesAndItems.After(request, owner), ItemsAndUpgrades.After(request, owner), AdventuresAndPrincess.After(request, owner) })
				foreach (ProtocolBase push in pushes)
					Send(server, endpoint, push);
			BattleRooms.SendOutbox();
		}

		void Send(string server, TcpEndPoint endpoint, ProtocolBase push)
		{
			push.Pack();
			endpoint.SendProtocol(push);
			Log(server, "-> " + push.GetType().Name);
		}

		ProtocolBase Answer(TcpEndPoint endpoint, ProtocolBase request)
		{
			Player player = endpoint.PrivateObject as Player;
			// The setting pack's tables, which the answers read through the library.
			HeroesAndItems.LoadTables();
			switch (request.ID)
			{
			case ProtocolID.C2A_BSGameLogin:
				{
					// The channel's account check passes.
					A2C_BSGameLogin reply = new A2C_BSGameLogin();
					reply.msg = "0";
					return reply;
				}
			case ProtocolID.C2A_Login:
				{
					C2A_Login req = (C2A_Login)request;
					player = Players.Login(req.pAccount);
					endpoint.PrivateObject = player;
					return EntryWorld(player);
				}
			case ProtocolID.C2A_ChooseMergePlayer:
				{
					C2A_ChooseMergePlayer req = (C2A_ChooseMergePlayer)request;
					player = Players.Find(req.login_id) ?? Players.Login(req.pAccount);
					endpoint.PrivateObject = player;
					return EntryWorld(player);
				}
			case ProtocolID.CMD_Disconnect:
				endpoint.Disconnect();
				return null;
			case ProtocolID.C2M_MapLogin:
				{
					C2M_MapLogin req = (C2M_MapLogin)request;
					player = Players.Find(req.login_id);
					M2C_MapLogin reply = new M2C_MapLogin();
					reply.is_succeeded = player != null && player.Verify == req.pVerify;
					reply.SelfData = reply.is_succeeded ? player.SelfData() : new M2C_SelfData();
					reply.version = Version;
					reply.UnloginDay = -1;
					lock (Announces)
						reply.pAnnounce = Announces.ToArray();
					// Every system the client can switch on (point purchase, shops, message board...) is on.
					reply.lSystemSwitch = -1L;
					if (reply.is_succeeded)
					{
						endpoint.PrivateObject = player;
						ShopsMailFriends.LoginGifts(player, reply);
					}
					return reply;
				}
			case ProtocolID.C2M_CreateRole:
				{
					C2M_CreateRole req = (C2M_CreateRole)request;
					M2C_CreateRole reply = new M2C_CreateRole();
					if (player == null || string.IsNullOrEmpty(req.pName))
						reply.cResult = 1;
					else if (Players.NameTaken(req.pName, player))
						reply.cResult = 2;
					else
					{
						// The hero the client's role window offers for each cSex.
						uint hero = req.cSex == 1 ? 1003u : req.cSex == 2 ? 1001u : 1002u;
						player.CreateRole(req.pName, req.cSex, hero, Players.NextID());
						reply.SelfData = player.SelfData();
						reply.UpdateData = player.MainWndData();
					}
					return reply;
				}
			case ProtocolID.C2M_ModifyFlag:
				{
					// The new-hand guide's flags: the player keeps them, the reply hands them back.
					C2M_ModifyFlag req = (C2M_ModifyFlag)request;
					M2C_ModifyFlag reply = new M2C_ModifyFlag();
					if (player != null)
						player.Flag = (player.Flag | req.add) & ~req.del;
					reply.selfData = player != null ? player.SelfData() : new M2C_SelfData();
					return reply;
				}
			case ProtocolID.C2M_LoadAnnounces:
				{
					M2C_LoadAnnounces reply = new M2C_LoadAnnounces();
					lock (Announces)
						reply.aAnnounces = Announces.ToArray();
					return reply;
				}
			case ProtocolID.C2M_GetMarqueeData:
				{
					// The lines newer than the one the client played last.
					C2M_GetMarqueeData req = (C2M_GetMarqueeData)request;
					M2C_GetMarqueeData reply = new M2C_GetMarqueeData();
					lock (Marquees)
						reply.MaeqeeDatas = Marquees.FindAll(m => m.lCreateTime > req.lUniqID).ToArray();
					return reply;
				}
			case ProtocolID.C2M_LoadMainWndData:
				return player != null ? player.MainWndData() : new M2C_LoadMainWndData();
			case ProtocolID.C2M_Rename:
				{
					C2M_Rename req = (C2M_Rename)request;
					M2C_Rename reply = new M2C_Rename();
					reply.new_name = req.new_name;
					if (player == null || string.IsNullOrEmpty(req.new_name))
						reply.result = 1;
					else if (Players.NameTaken(req.new_name, player))
						reply.result = 2;
					else
						player.Name = req.new_name;
					return reply;
				}
			case ProtocolID.C2M_ChangeMainHero:
				{
					// The leader face's choice becomes the main hero; both heroes go back changed.
					C2M_ChangeMainHero req = (C2M_ChangeMainHero)request;
					M2C_ChangeMainHero reply = new M2C_ChangeMainHero();
					DB_HERO_DATA chosen = player == null ? null : player.Heroes.Find(h => h.lUniqID == req.lUniqID);
					DB_HERO_DATA old = player == null ? null : player.Heroes.Find(h => h.IsMainHero());
					reply.HeroDatas = new DB_HERO_DATA[0];
					if (chosen == null)
						reply.GetAndSetResult = M2C_ChangeMainHero.RESULT.NO_HERO;
					else if (old == null || old == chosen)
						reply.GetAndSetResult = M2C_ChangeMainHero.RESULT.NO_OLD_MAIN;
					else
					{
						old.uFlag &= ~DB_HERO_DATA.FLAG_MAIN_HERO;
						chosen.uFlag |= DB_HERO_DATA.FLAG_MAIN_HERO;
						reply.HeroDatas = new DB_HERO_DATA[] { old, chosen };
					}
					return reply;
				}
			case ProtocolID.C2M_BServer_Login:
				{
					M2C_BServer_Login reply = new M2C_BServer_Login();
					reply.pbattleIP = Host;
					reply.wbattlePort = (ushort)BattlePort;
					return reply;
				}
			}
			// The battle server's requests: a room's messages go to both its players.
			if (request.GetType().Name.StartsWith("C2B_"))
				return BattleRooms.Answer(endpoint, request, Players);
			ProtocolBase answered = HeroesAndItems.Answer(request, player) ?? ItemsAndUpgrades.Answer(request, player) ?? HeroesAndStages.Answer(request, player, Players) ?? ShopsMailFriends.Answer(request, player, Players) ?? GuildsAndEvents.Answer(request, player, Players) ?? GuildsAndEvents.TowerAnswer(request, player) ?? PvPAndRankings.Answer(request, player, Players)
				?? GuildsAndEvents.EventRewards(request, player, Players) ?? AdventuresAndPrincess.Answer(request, player)
				?? GuildSurvival.Answer(request, player, Players) ?? GuildsAndEvents.MenusAndCharges(request, player, Players, Announces);
			if (answered == null)
				Log("server", "no reply for " + request.GetType().Name);
			return answered;
		}

		// Hands on the map server's address with the login id and the check word for C2M_MapLogin.
		A2C_EntryWorld EntryWorld(Player player)
		{
			A2C_EntryWorld reply = new A2C_EntryWorld();
			reply.login_id = player.LoginID;
			reply.id = player.LoginID;
			reply.pAccount = player.Account;
			reply.pIP = Host;
			reply.wPort = (ushort)MapPort;
			reply.pVerify = player.Verify;
			return reply;
		}

		public static void Log(string server, string text)
		{
			Console.WriteLine("[" + server + "] " + text);
		}
	}
}
