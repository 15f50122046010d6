using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Oblefen.Tasks;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
	// The login that TitleTask drives, through the game's own NetworkTask, against the game server
	// stand-in started in this process: agent login, map server connect and map login.
	[Collection("GData")]
	public class LoginTests
	{
		[Fact]
		public void TitleTaskLogsInAndFillsPlayerParams()
		{
			int port = TestSupport.FreePort();
			PlayerLoopStandIn.Reset();
			// The first scene's object, kept inactive: only its country and channel settings are
			// read here, its own start path is not run.
			GameObject root = new GameObject("GameMainObject");
			root.SetActive(false);
			GData.gameMainObject = root.AddComponent<GameMainObject>();
			GData.dataLoadManager = root.AddComponent<DataLoadManager>();
			GData.taskScheduler = new TaskScheduler(GData.gameMainObject);
			GData.taskScheduler.Awake();
			GData.PlayerParams = new TELRELIN.Data.PlayerParams();
			GData.m_MainPanel = null;
			// No version pack loaded here, so the map login's version starts no patch reload.
			_VERSION_.g_Version = string.Empty;
			_CONNECTION_.Load(new List<Hashtable> { new Hashtable {
				{ "id", "1" }, { "connection_name", "Local" }, { "connection_ip", "127.0.0.1" },
				{ "connection_port", port.ToString() }, { "state", "new" }, { "channel_id", "" } } });

			GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
			server.Start(port);
			try
			{
				GData.AddTask(new NetworkTask(50));
				TitleTask title = new TitleTask(50, true);
				GData.AddTask(title);
				title.C2A_RequestConnect(1, "tester", string.Empty, string.Empty);

				Stopwatch watch = Stopwatch.StartNew();
				while (GData.GetTask(TaskType.MainTask) == null && watch.ElapsedMilliseconds < 15000)
				{
					GData.taskScheduler.Update();
					GData.taskScheduler.LateUpdate();
					Thread.Sleep(5);
				}

				Assert.NotNull(GData.GetTask(TaskType.MainTask));
				Assert.True(title.IsReleased);
				GameServerStandIn.Player player = server.Players.Find(GData.PlayerParams.m_SelfData.login_id);
				Assert.NotNull(player);
				Assert.Equal("tester", player.Account);
				Assert.Equal("tester", GData.PlayerParams.m_SelfData.pAccount);
				Assert.Equal(1, GData.PlayerParams.m_SelfData.nLevel);
			}
			finally
			{
				server.Stop();
				GData.taskScheduler.ReleaseAllTask();
				PlayerLoopStandIn.Reset();
			}
		}

		// The started client: the second row of the title's server list is chosen by a press and
		// logged into; with the servers gone the no-network alert shows, and once they are back its
		// retry, then the lost link's retry, log in again.
		[Fact]
		public void ChosenServerLoggedIntoAndReconnectedAfterNoNetwork()
		{
			string host = "127.0.0.1:" + TestSupport.FreePort(1);
			int port = TestSupport.FreePort(3);
			GameServerStandIn.FileServer files = new GameServerStandIn.FileServer(Path.Combine(GameServerStandIn.Program.FindRoot(), "002_Oblefen", "Data"));
			GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
			files.VersionServed = text => server.Version = TELRELIN.Utility.GetMD5Hash(text);
			files.Start(host);
			server.Start(port);
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", host);
			int serverIndex = PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX);
			string account = PlayerPrefs.GetString("ESTSAccountToken2");
			// A player with a role, whose account the title signs in with on the second server.
			server.Players.Login("second").CreateRole("Sec", 1, 1003, server.Players.NextID());
			PlayerPrefs.SetString("ESTSAccountToken2", "second");
			try
			{
				PlayerLoopStandIn.Reset();
				Caching.CleanCache();
				FirstScene.Build();
				JobsRoleMainScreenTests.Click("m_SerSelect");
				Assert.True(JobsRoleMainScreenTests.RunUntil(() => TouchScreen.Click("m_DragPanelGrid/2")));
				Assert.Equal("Second", TitleTask.m_TitleWnd.m_ServerName2.text);
				TestSupport.PointConnectionsAt(port);
				JobsRoleMainScreenTests.Click("m_BtnNoAcc");
				Assert.True(JobsRoleMainScreenTests.RunUntil(() => MainScreen.self != null && MainScreen.self.m_PlayerName.text == "Sec"));
				Assert.Equal(2, PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX));
				GameServerStandIn.Player player = server.Players.Find(GData.PlayerParams.m_SelfData.login_id);
				string verify = player.Verify;

				server.Stop();
				files.Stop();
				NetworkTask.PostPacket(new C2M_LoadAnnounces());
				Assert.True(JobsRoleMainScreenTests.RunUntil(() => TouchScreen.Find("AlertWndNoNetwork(Clone)/m_OK") != null));
				Assert.NotEqual(string.Empty, TouchScreen.Find("AlertWndNoNetwork(Clone)/m_Text").GetComponent<UILabel>().text);
				files.Start(host);
				server.Start(port);
				// Its retry finds the web again; the lost link's alerts that follow (its retry's and
				// MainTask's own) are each turned down, as a player does, until one logs in anew.
				JobsRoleMainScreenTests.Click("AlertWndNoNetwork(Clone)/m_OK");
				Assert.True(JobsRoleMainScreenTests.RunUntil(() => TouchScreen.Find("CheckConnecting") == null));
				Func<bool> loggedIn = () => player.Verify != verify && MainTask.m_MainTask != null && MainTask.m_MainTask.bConnected;
				for (int press = 0; press < 3 && !loggedIn(); press++)
				{
					JobsRoleMainScreenTests.Click("AlertYesNo(Clone)/m_Cancel");
					JobsRoleMainScreenTests.RunUntil(() => loggedIn() || TouchScreen.Find("AlertYesNo(Clone)/m_Cancel") != null);
				}
				Assert.True(loggedIn());
			}
			finally
			{
				PlayerLoopStandIn.Reset();
				PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX, serverIndex);
				PlayerPrefs.SetString("ESTSAccountToken2", account);
				Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
				server.Stop();
				files.Stop();
			}
		}
	}
}
