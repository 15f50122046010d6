using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Oblefen.Tasks;
using TELRELIN;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
	// Jobs 9 to 12 from the start: the game server stand-in (agent, map and file server) runs in this
	// process, the first scene is built as the player builds it, the title's one-touch login is
	// pressed and frames run until the main screen; then each job's buttons are pressed.
	public class StartedClient : IDisposable
	{
		public readonly GameServerStandIn.GameServer Server = new GameServerStandIn.GameServer();
		readonly GameServerStandIn.FileServer m_Files;
		readonly string m_Data;

		static int FreePort(int count)
		{
			for (;;)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				if (port + count < 65535)
					return port;
			}
		}

		public StartedClient()
		{
			// The front page's connection list names this run's agent port.
			string root = GameServerStandIn.Program.FindRoot();
			int port = FreePort(3);
			int www = FreePort(1);
			m_Data = Path.Combine(Path.GetTempPath(), "oblefen-jobs-" + Guid.NewGuid().ToString("N"));
			CopyFolder(Path.Combine(root, "002_Oblefen", "Data"), m_Data);
			string connection = Path.Combine(m_Data, "BiliAndroid", "connection.xml");
			File.WriteAllText(connection, File.ReadAllText(connection).Replace("connection_port=\"19100\"", "connection_port=\"" + port + "\""));
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", "127.0.0.1:" + www);

			m_Files = new GameServerStandIn.FileServer(m_Data);
			m_Files.VersionServed = text => Server.Version = Utility.GetMD5Hash(text);
			Server.Start(port);
			m_Files.Start("127.0.0.1:" + www);

			PlayerLoopStandIn.Reset();
			// The packs are fetched anew from this run's Data/.
			Caching.CleanCache();
			PlayerLoopStandIn.SceneLoader = level => FirstScene.Build();
			FirstScene.Build();
			// The title waits for the setting pack (the hero table among it) before a login goes on.
			Assert.True(RunUntil(() => TitleWnd() != null && TitleWnd().m_BtnNoAcc.activeInHierarchy && TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetMaxCount() > 0, 60), "title screen");
			RunFor(1);
			Press(TitleWnd().m_BtnNoAcc);
			Assert.True(RunUntil(() => MainScreen.self != null && GData.GetTask(TaskType.MainTask) != null, 60), "main screen");
			RunFor(1);
		}

		static TitleWnd TitleWnd()
		{
			return TitleTask.m_TitleWnd;
		}

		static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string dir in Directory.GetDirectories(from))
				CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
		}

		// Frames in real time until the condition holds; false when the time runs out.
		public bool RunUntil(Func<bool> done, double seconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			double last = 0.0;
			while (watch.Elapsed.TotalSeconds < seconds)
			{
				if (done())
					return true;
				double now = watch.Elapsed.TotalSeconds;
				PlayerLoopStandIn.RunFrame((float)(now - last));
				last = now;
				Thread.Sleep(10);
			}
			return done();
		}

		public void RunFor(double seconds)
		{
			RunUntil(() => false, seconds);
		}

		// A press as NGUI gives it: the listener's onClick and the OnClick message.
		public void Press(GameObject go)
		{
			UIEventListener listener = go.GetComponent<UIEventListener>();
			if (listener != null && listener.onClick != null)
				listener.onClick(go);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		public void Dispose()
		{
			if (GData.taskScheduler != null)
				GData.taskScheduler.ReleaseAllTask();
			PlayerLoopStandIn.Reset();
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
			m_Files.Stop();
			Server.Stop();
			try
			{
				Directory.Delete(m_Data, true);
			}
			catch (IOException)
			{
			}
		}
	}

	[Collection("GData")]
	public class JobsShopMailFriendTests : IClassFixture<StartedClient>
	{
		readonly StartedClient m_Client;

		public JobsShopMailFriendTests(StartedClient client)
		{
			m_Client = client;
		}

		GameServerStandIn.Player ServerPlayer()
		{
			return m_Client.Server.Players.Find(GData.PlayerParams.m_SelfData.login_id);
		}

		// Job 9: the main screen's draw button opens the draw window with the server's pool; a draw
		// adds the drawn hero to PlayerParams and shows the draw animation.
		[Fact]
		public void DrawButtonOpensThePoolAndADrawAddsTheHero()
		{
			m_Client.Press(MainScreen.self.m_MenuBtn[4].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<DrawCardWnd_New>.m_Self != null && GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardObjs[1].m_DrawcardDataEx.drawcardSchedule.id > 0, 20), "draw window");
			m_Client.RunFor(0.5);
			int heroes = GData.PlayerParams.m_HeroDatas.Count;

			m_Client.Press(GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardObjs[1].m_DrawCardBtn);

			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas.Count == heroes + 1, 20), "drawn hero");
			Assert.Equal(ServerPlayer().Heroes.Count, GData.PlayerParams.m_HeroDatas.Count);
			Assert.True(DrawCardAnim.self != null);
		}

		// Job 10: the shop street's point shop opens with the server's product list; a point purchase
		// goes to the store, which answers unpaid, so no points are added and nothing is sent.
		[Fact]
		public void ShopOpensAndAPointPurchaseStaysUnpaid()
		{
			m_Client.Press(MainScreen.self.m_MenuBtn[3].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<ShopStreetWnd>.m_Self != null, 10), "shop street");
			// Buttons answer one press in a while (up to a few seconds after the last one).
			m_Client.RunFor(3.5);
			m_Client.Press(GeneralWnd<ShopStreetWnd>.m_Self.m_BuyShopBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<BuyShopWnd>.m_Self != null, 10), "point shop");

			int points = GData.PlayerParams.GetPoints();
			// The title bar's point button opens it so (with the server's point purchase switched on).
			Assert.True(GData.PlayerParams.CheckSystemSwitchFlag(TELRELIN.Network.Protocols.GameClient.GameServer.A2M_SNSwitch.SYSTEM_SWITCH_FLAG.BUY_POINT_SYSTEM));
			MainScreen.self.CreateAndOpenBuyPointWnd();
			m_Client.RunFor(0.5);
			Assert.NotEmpty(BuyPointWnd.m_Self.m_DragMenuBtns);
			// What a package's buy button ends in once its confirmations are answered.
			BuyPointWnd.m_Self.OnBuyPoint(BuyPointWnd.m_Self.m_DragMenuBtns[0].m_IabData);
			m_Client.RunFor(1);

			Assert.Empty(BuyPointWnd.m_Iabs);
			Assert.Equal(points, GData.PlayerParams.GetPoints());
			Assert.Equal(ServerPlayer().FreePoints, GData.PlayerParams.GetPoints());
		}

		// Job 11: a mail written in the mail window (to the player's own id, as the friend picker
		// sets it) is sent and paid for; the window's list, asked anew, shows it.
		[Fact]
		public void MailWrittenInTheMailWindowIsListed()
		{
			MainScreen.self.OpenMailWnd(null);
			MailWnd wnd = MainScreen.self.m_MailWnd;
			Assert.True(wnd != null);
			Assert.True(m_Client.RunUntil(() => wnd.m_MailBtnLabel.text == TELRELIN.GameData._STRINGDATA_.GetString(5610), 10), "mail list");

			wnd.HideReadAndShowWrite();
			m_Client.RunFor(1);
			MailWrite write = wnd.m_MailWrite;
			write.m_TarLoginID = GData.PlayerParams.m_SelfData.login_id;
			write.m_Receiver.text = "me";
			write.m_Title.text = "hello";
			write.m_Content.text = "a mail";
			m_Client.Press(write.m_Send);
			m_Client.Press(write.m_SendConfirm);
			Assert.True(m_Client.RunUntil(() => ServerPlayer().Money == GData.PlayerParams.m_SelfData.nMoney && write.m_Title.text == string.Empty, 10), "mail sent");

			wnd.LoadMailList();
			Assert.True(m_Client.RunUntil(() => Array.Exists(wnd.GetComponentsInChildren<MailObj>(), m => m.lMailID != 0 && m.gameObject.activeSelf), 10), "mail listed");
		}

		// Job 12: the hero's message board opens with the server's messages; a posted message comes
		// back from the server and is listed.
		[Fact]
		public void MessageBoardListsAPostedMessage()
		{
			MsgBoardWnd.C2M_GetMsgDatas(1001);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<MsgBoardWnd>.m_Self != null, 10), "message board");
			m_Client.RunFor(0.5);

			GeneralWnd<MsgBoardWnd>.m_Self.m_InputStr.text = "hello board";
			m_Client.Press(GeneralWnd<MsgBoardWnd>.m_Self.m_InputBtn);

			Assert.True(m_Client.RunUntil(() => GeneralWnd<MsgBoardWnd>.m_Self.m_ObjList.Count == 1, 10), "posted message");
		}
	}
}
