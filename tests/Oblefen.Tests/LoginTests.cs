using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Oblefen.Tasks;
using TELRELIN.GameData;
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
	}
}
