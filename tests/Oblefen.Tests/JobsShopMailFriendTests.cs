using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Oblefen.Tasks;
using TELRELIN;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
	// Jobs 9 to 12 from the start: the game server stand-in (agent, map and file server) runs in this
	// process, the first scene is built as the player builds it, the title's one-touch login is
	// pressed (for a player past the guide) and frames run until the main screen; then each job's
	// buttons are pressed.
	public class StartedClient : IDisposable
	{
		public readonly GameServerStandIn.GameServer Server = new GameServerStandIn.GameServer();
		readonly GameServerStandIn.FileServer m_Files;

		const string Account = "jobs-shop-mail-friend";
		readonly string m_SavedAccount;
		// The main window opens the day's announcements once an app session; a session ends with
		// this fixture.
		readonly bool m_SavedOpenAnnounce = MainWnd.m_bOpenAnnounceWnd;

		public StartedClient()
		{
			string root = GameServerStandIn.Program.FindRoot();
			string www = "127.0.0.1:" + TestSupport.FreePort(1);
			m_Files = new GameServerStandIn.FileServer(Path.Combine(root, "002_Oblefen", "Data"));
			m_Files.VersionServed = text => Server.Version = Utility.GetMD5Hash(text);
			m_Files.Start(www);
			Server.Start(TestSupport.FreePort(3));
			Environment.SetEnvironmentVariable("UNITY_WWW_HOST", www);

			// A player past the guide: its role made, its guide's steps done.
			GameServerStandIn.Player player = Server.Players.Login(Account);
			player.CreateRole("Shopper", 1, 1003, Server.Players.NextID());
			player.Party.lMain1 = player.Heroes[0].lUniqID;
			player.Flag = (long)(PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS | PlayerDBData.NEW_HAND_FLAG.FIRST_TEAM_EDIT
				| PlayerDBData.NEW_HAND_FLAG.BATTLE | PlayerDBData.NEW_HAND_FLAG.MAIN_WND | PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD
				| PlayerDBData.NEW_HAND_FLAG.TEACH_DRAW_CARD | PlayerDBData.NEW_HAND_FLAG.FIRST_INVITE_CODE);
			m_SavedAccount = PlayerPrefs.GetString("ESTSAccountToken1");
			PlayerPrefs.SetString("ESTSAccountToken1", Account);

			PlayerLoopStandIn.Reset();
			// The packs are fetched anew from Data/.
			Caching.CleanCache();
			PlayerLoopStandIn.SceneLoader = level => FirstScene.Build();
			FirstScene.Build();
			// The title waits for the setting pack (the hero table among it) before a login goes on.
			Assert.True(RunUntil(() => TitleWnd() != null && TitleWnd().m_BtnNoAcc.activeInHierarchy && TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetMaxCount() > 0, 60), "title screen");
			// The front page's connection names the default port; this run's agent server is elsewhere.
			global::TitleWnd.m_CurrentConnection.wPort = (ushort)Server.AgentPort;
			RunFor(1);
			Press(TitleWnd().m_BtnNoAcc);
			Assert.True(RunUntil(() => MainScreen.self != null && MainScreen.self.gameObject.activeInHierarchy && MainScreen.self.m_PlayerName.text == "Shopper", 60), "main screen");
			RunFor(1);
		}

		static TitleWnd TitleWnd()
		{
			return TitleTask.m_TitleWnd;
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
			PlayerPrefs.SetString("ESTSAccountToken1", m_SavedAccount);
			MainWnd.m_bOpenAnnounceWnd = m_SavedOpenAnnounce;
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

			DrawCardObj pool = GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardObjs[1];
			m_Client.Press(pool.m_DrawCardBtn);
			// The price asked for is confirmed.
			Assert.True(m_Client.RunUntil(() => pool.GetComponentInChildren<AlertYesNo>() != null, 10), "confirmation");
			m_Client.RunFor(0.5);
			m_Client.Press(pool.GetComponentInChildren<AlertYesNo>().m_OK);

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
			m_Client.Press(MainScreen.self.m_MenuTitle.m_BuyPointBtn);
			Assert.True(m_Client.RunUntil(() => BuyPointWnd.m_Self != null, 10), "point window");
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

		// Job 12: the friend window, opened as the stamina window's friend button opens it, splits its
		// two titles after two characters (FriendWnd.Init), and a bonus's time left keeps the first
		// three characters of its prefix (PlayerParams.ShowRemain): the shipped texts fit both cuts.
		[Fact]
		public void FriendWindowTitlesAndTimeLeftFitTheirCuts()
		{
			MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
			FriendWnd wnd = MainScreen.self.m_FriendWnd;
			Assert.True(m_Client.RunUntil(() => wnd.m_MyInviteID.text != string.Empty, 10), "friend window");
			// The whole title shows, two characters a line.
			Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(5233).Insert(2, "  \n  "), wnd.m_FriendApply.text);
			Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(5235).Insert(2, "  \n  "), wnd.m_GetLink.text);

			long day = 10000000L * 60 * 60 * 24;
			Assert.Matches(@"^.{3}3 \S", GData.PlayerParams.ShowRemain(GData.PlayerParams.GetServerTimeTicks() + 3 * day + day / 2));
		}
	}
}
