using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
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
	// From the start: the game server stand-in (agent, map and file server) runs in this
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

			// A player past the guide: its role made (its hero's gear from the setting pack's tables, which the
			// server loads as it answers a request), its guide's steps done.
			GameServerStandIn.HeroesAndItems.LoadTables();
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
			// The title waits for the setting pack (the hero table among it) before a login goes on, and
			// its login goes to the row of the front page's connection list that it has chosen.
			Assert.True(RunUntil(() => TitleWnd() != null && TitleWnd().m_BtnNoAcc.activeInHierarchy && TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._HERODATA_>.GetMaxCount() > 0
				&& TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._CONNECTION_>.GetDataList().Contains(global::TitleWnd.m_CurrentConnection), 60), "title screen");
			// The front page's connection names the default port; this run's agent server is elsewhere.
			TestSupport.PointConnectionsAt(Server.AgentPort);
			WaitForTheClickThrottle();
			PressWhenSet(TitleWnd().m_BtnNoAcc);
			Assert.True(RunUntil(() => MainScreen.self != null && MainScreen.self.gameObject.activeInHierarchy && MainScreen.self.m_PlayerName.text == "Shopper", 60), "main screen");
			Assert.True(Answered(), "the login's replies");
		}

		static TitleWnd TitleWnd()
		{
			return TitleTask.m_TitleWnd;
		}

		// A player of the server's besides the client's, with a role.
		public GameServerStandIn.Player OtherPlayer(string account, string name)
		{
			GameServerStandIn.Player other = Server.Players.Login(account);
			if (other.Name.Length == 0)
				other.CreateRole(name, 2, 1001, Server.Players.NextID());
			return other;
		}

		// A new hero of the player's, of level 1, as the server hands it over, and the client's copy of it.
		public DB_HERO_DATA NewHero(uint xid)
		{
			GameServerStandIn.Player player = Server.Players.Find(GData.PlayerParams.m_SelfData.login_id);
			DB_HERO_DATA hero = new DB_HERO_DATA { lUniqID = Server.Players.NextID(), lAccID = player.LoginID, uXID = xid, nLevel = 1 };
			GameServerStandIn.HeroesAndStages.DefaultGear(hero);
			player.Heroes.Add(hero);
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_LoadMainWndData());
			Assert.True(RunUntil(() => GData.PlayerParams.m_HeroDatas.ContainsKey(hero.lUniqID), 10), "new hero");
			return GData.PlayerParams.m_HeroDatas[hero.lUniqID];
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

		// The buttons whose handlers ask PlayerParams.CanClickBtn answer one press in a while (up to 5 s
		// after the last one let through): frames until a press would be let through.
		public void WaitForTheClickThrottle()
		{
			Assert.True(RunUntil(() => GData.PlayerParams.CanClickBtn(0), 10), "click throttle");
		}

		// A window's buttons answer once its Start, a frame after the window comes up, has set their
		// listeners (a button that sends its message with a UIButtonMessage answers at once): frames
		// until the button's is set, the button found anew each frame where a list's rows are made
		// again as its data comes in.
		public GameObject WaitUntilSet(Func<GameObject> button)
		{
			Func<GameObject, bool> set = go => go.GetComponent<UIButtonMessage>() != null || (go.GetComponent<UIEventListener>() != null && go.GetComponent<UIEventListener>().onClick != null);
			Assert.True(RunUntil(() => button() != null && set(button()), 10), "a button's listener");
			return button();
		}

		public void PressWhenSet(GameObject go)
		{
			Press(WaitUntilSet(() => go));
		}

		// Frames until the client waits for no reply (NetworkTask's connecting overlay, up from a
		// request's sending until a message comes in).
		public bool Answered()
		{
			return RunUntil(() => TELRELIN.NetworkTasks.NetworkTask.m_Connecting == null, 10);
		}

		// The main window opened (as its menu button opens it, closing the others), and frames until the
		// replies it asks for are in.
		public void OpenMainWnd()
		{
			MainScreen.self.OpenMainWnd();
			Assert.True(Answered(), "main window's replies");
		}

		// A press as NGUI gives it: the listener's onClick and the OnClick message.
		public void Press(GameObject go)
		{
			UIEventListener listener = go.GetComponent<UIEventListener>();
			if (listener != null && listener.onClick != null)
				listener.onClick(go);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		// A touch as NGUI gives it to a listener: down, up, then the click.
		public void Touch(GameObject go)
		{
			UIEventListener listener = go.GetComponent<UIEventListener>();
			if (listener != null && listener.onPress != null)
			{
				listener.onPress(go, true);
				listener.onPress(go, false);
			}
			Press(go);
		}

		// A party window's place tapped opens the hero list, where the hero is tapped; the list closes
		// with the hero in the place (or out of it, when it was there).
		public void PickForPlace(PartyObj party, PartyHeroObj place, long heroID)
		{
			Touch(place.m_EventBtn);
			HeroBall_Ver2 ball = null;
			Assert.True(RunUntil(() => party.m_HeroSelectWnd != null && (ball = party.m_HeroSelectWnd.m_HeroBallObjList.Find(b => b.m_HeroDBData.lUniqID == heroID)) != null, 10), "hero list");
			Touch(WaitUntilSet(() => ball.m_HeroClickObj.gameObject));
			Assert.True(RunUntil(() => party.m_HeroSelectWnd == null, 10), "hero list closed");
		}

		// The battle's report tapped away, as the player does, in frames until done holds.
		public bool TapTheReportUntil(BattleWnd battle, Func<bool> done, double seconds)
		{
			return RunUntil(() =>
			{
				if (battle.m_BattleReportWnd != null)
					battle.m_BattleReportWnd.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				return done();
			}, seconds);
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

		int ItemCount()
		{
			int count = 0;
			foreach (DB_ITEM_DATA item in GData.PlayerParams.m_ItemDatas.Values)
				count += (int)item.uNum;
			return count;
		}

		// The text of the note shown, or null.
		static string Note()
		{
			AlertWnd note = UnityEngine.Object.FindObjectOfType<AlertWnd>();
			return note == null ? null : note.m_Text.text;
		}

		void CloseNote()
		{
			AlertWnd note = UnityEngine.Object.FindObjectOfType<AlertWnd>();
			if (note != null)
				UnityEngine.Object.DestroyImmediate(note.gameObject);
		}

		// A press, and the yes of the confirmation it asks; the question it read.
		string PressAndConfirm(GameObject button)
		{
			m_Client.PressWhenSet(button);
			Assert.True(m_Client.RunUntil(() => UnityEngine.Object.FindObjectOfType<AlertYesNo>() != null, 10), "confirmation");
			string question = UnityEngine.Object.FindObjectOfType<AlertYesNo>().m_Text.text;
			m_Client.PressWhenSet(UnityEngine.Object.FindObjectOfType<AlertYesNo>().m_OK);
			return question;
		}

		DrawCardWnd_New OpenDrawWindow()
		{
			m_Client.Press(MainScreen.self.m_MenuBtn[4].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<DrawCardWnd_New>.m_Self != null && GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardObjs[1].m_DrawcardDataEx.drawcardSchedule.id > 0, 20), "draw window");
			return GeneralWnd<DrawCardWnd_New>.m_Self;
		}

		// The main screen's draw button opens the draw window with the server's two pools; a
		// single hero draw adds the hero and shows the draw animation, a ten-draw of the item pool adds
		// ten items; each is charged, and the money shown follows the server's.
		[Fact]
		public void DrawsFromBothPoolsAddWhatIsDrawnAndChargeTheMoney()
		{
			DrawCardWnd_New wnd = OpenDrawWindow();
			DrawCardObj heroPool = Array.Find(wnd.m_DrawCardObjs, o => o.m_DrawcardDataEx.drawcardSchedule.drawType == 0);
			DrawCardObj itemPool = Array.Find(wnd.m_DrawCardObjs, o => o.m_DrawcardDataEx.drawcardSchedule.drawType == 13);
			int heroes = GData.PlayerParams.m_HeroDatas.Count, items = ItemCount(), money = GData.PlayerParams.m_SelfData.nMoney;

			PressAndConfirm(heroPool.m_DrawCardBtn);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas.Count == heroes + 1, 20), "drawn hero");
			Assert.True(DrawCardAnim.self != null);
			PressAndConfirm(itemPool.m_DrawCardTenBtn);
			Assert.True(m_Client.RunUntil(() => ItemCount() == items + 10, 20), "ten drawn items");
			Assert.True(DrawItemAnim.self != null);

			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.nMoney == money - heroPool.m_DrawcardDataEx.drawcardSchedule.onedrawPrice - itemPool.m_DrawcardDataEx.drawcardSchedule.tendrawPrice, 10), "money charged");
			Assert.Equal(ServerPlayer().Money, GData.PlayerParams.m_SelfData.nMoney);
			Assert.Equal(GData.PlayerParams.m_SelfData.nMoney.ToString(), MainScreen.self.m_Money.text);
		}

		// A draw the server finds too dear is refused with the note the client reads for it, and once
		// the money shown is too little the client refuses the next draw itself, sending nothing.
		[Fact]
		public void DrawWithTooLittleMoneyIsRefused()
		{
			DrawCardObj heroPool = Array.Find(OpenDrawWindow().m_DrawCardObjs, o => o.m_DrawcardDataEx.drawcardSchedule.drawType == 0);
			int heroes = ServerPlayer().Heroes.Count, money = ServerPlayer().Money;
			ServerPlayer().Money = 10;
			try
			{
				PressAndConfirm(heroPool.m_DrawCardBtn);
				Assert.True(m_Client.RunUntil(() => Note() == TELRELIN.GameData._STRINGDATA_.GetString(4317) && GData.PlayerParams.m_SelfData.nMoney == 10, 10), "refused by the server");
				CloseNote();

				m_Client.Press(heroPool.m_DrawCardBtn);
				Assert.True(m_Client.RunUntil(() => Note() == TELRELIN.GameData._STRINGDATA_.GetString(4317), 10), "refused by the client");
				Assert.Null(UnityEngine.Object.FindObjectOfType<AlertYesNo>());
				Assert.Equal(heroes, ServerPlayer().Heroes.Count);
			}
			finally
			{
				ServerPlayer().Money = GData.PlayerParams.m_SelfData.nMoney = money;
				CloseNote();
			}
		}

		// The special pool's menu, from the draw window opened anew from the main window (on that pool), and
		// the heroes it shows left in the box (each hero's "xN").
		DrawHeroMenuWnd OpenBoxMenu()
		{
			m_Client.OpenMainWnd();
			DrawCardObj box = OpenDrawWindow().m_DrawCardObjs[1];
			Assert.Equal(18, box.m_DrawcardDataEx.drawcardSchedule.drawType);
			m_Client.WaitForTheClickThrottle();
			m_Client.PressWhenSet(box.m_ShowHeroMenuBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd != null && GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd.m_HeroBallList.Count > 0, 10), "special pool's menu");
			return GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd;
		}

		static int LeftInBox(DrawHeroMenuWnd menu)
		{
			int left = 0;
			foreach (HeroMenuBall ball in menu.m_HeroBallList)
				left += int.Parse(ball.m_LastTime.text.Substring(1));
			return left;
		}

		// The special pool, where the draw window opens: a draw, asked for with its price, takes a
		// hero from its box, which its menu, opened from the same window, then shows one fewer, the reset
		// button lit; the reset, asked first, puts the box back, and the open menu then shows it full, the
		// reset button grey, over the pool with both its buttons.
		[Fact]
		public void SpecialPoolDrawIsTakenFromTheBoxAndTheResetPutsItBack()
		{
			int full = LeftInBox(OpenBoxMenu()), heroes = GData.PlayerParams.m_HeroDatas.Count;
			try
			{
				m_Client.Press(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
				DrawCardObj box = GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardObjs[1];
				// The box's heroes are drawn as the hero pool's are (2002).
				Assert.Equal(string.Format(TELRELIN.GameData._STRINGDATA_.GetString(2001), box.m_DrawPrice.text, TELRELIN.GameData._STRINGDATA_.GetString(102), TELRELIN.GameData._STRINGDATA_.GetString(2002)), PressAndConfirm(box.m_DrawCardBtn));
				Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas.Count == heroes + 1, 20), "drawn hero");
				GeneralWnd<DrawCardWnd_New>.m_Self.CloseDrawAnim();
				m_Client.WaitForTheClickThrottle();
				m_Client.PressWhenSet(box.m_ShowHeroMenuBtn);
				Assert.True(m_Client.RunUntil(() => GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd != null && GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd.m_HeroBallList.Count > 0, 10), "special pool's menu");
				DrawHeroMenuWnd menu = GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd;
				Assert.Equal(full - 1, LeftInBox(menu));
				Assert.Equal(Color.white, menu.m_ResetBtnPic.color);

				m_Client.PressWhenSet(menu.m_ResetBtn);
				Assert.True(m_Client.RunUntil(() => UnityEngine.Object.FindObjectOfType<AlertYesNo>() != null, 10), "reset's question");
				Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(1318), UnityEngine.Object.FindObjectOfType<AlertYesNo>().m_Text.text);
				m_Client.PressWhenSet(UnityEngine.Object.FindObjectOfType<AlertYesNo>().m_OK);
				Assert.True(m_Client.RunUntil(() => GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd != null && LeftInBox(GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd) == full, 10), "reset");
				Assert.Equal(Color.gray, GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd.m_ResetBtnPic.color);
				Assert.Equal(18, box.m_DrawcardDataEx.drawcardSchedule.drawType);
				Assert.True(box.m_DrawCardBtn.activeSelf && box.m_DrawCardTenBtn.activeSelf);
			}
			finally
			{
				if (DrawCardAnim.self != null)
					UnityEngine.Object.DestroyImmediate(DrawCardAnim.self.gameObject);
				GeneralWnd<DrawCardWnd_New>.m_Self.CloseDrawAnim();
				if (GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd != null)
					GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawHeroMenuWnd.CloseWnd();
				// Back on the main window, so that the next draw test opens the draw window anew.
				m_Client.OpenMainWnd();
			}
		}

		// The shop street's point shop opens with the server's goods; buying one charges its
		// price in points and gives the item; a point purchase goes to the store, which answers unpaid,
		// so no points are added and nothing is sent.
		[Fact]
		public void ShopPurchaseChargesAndGivesAndAPointPurchaseStaysUnpaid()
		{
			m_Client.Press(MainScreen.self.m_MenuBtn[3].gameObject);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<ShopStreetWnd>.m_Self != null, 10), "shop street");
			m_Client.WaitForTheClickThrottle();
			m_Client.PressWhenSet(GeneralWnd<ShopStreetWnd>.m_Self.m_BuyShopBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<BuyShopWnd>.m_Self != null && GeneralWnd<BuyShopWnd>.m_Self.GetComponentInChildren<ShopObj>() != null, 10), "point shop");

			ShopObj goods = GeneralWnd<BuyShopWnd>.m_Self.GetComponentInChildren<ShopObj>();
			int points = GData.PlayerParams.GetPoints(), items = ItemCount();
			m_Client.PressWhenSet(goods.m_BuyBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<SelectNumWnd>.m_Self != null, 10), "how many");
			// The count's buttons move its slider, which the total follows.
			m_Client.PressWhenSet(GeneralWnd<SelectNumWnd>.m_Self.m_PlusBtn);
			m_Client.Press(GeneralWnd<SelectNumWnd>.m_Self.m_PlusBtn);
			m_Client.Press(GeneralWnd<SelectNumWnd>.m_Self.m_MinusBtn);
			Assert.Equal((2 * int.Parse(goods.m_Price.text)).ToString(), GeneralWnd<SelectNumWnd>.m_Self.m_PriceTotle.text);
			m_Client.Press(GeneralWnd<SelectNumWnd>.m_Self.m_MinusBtn);
			PressAndConfirm(GeneralWnd<SelectNumWnd>.m_Self.m_BuyBtn);
			Assert.True(m_Client.RunUntil(() => ItemCount() == items + 1 && GData.PlayerParams.GetPoints() == points - int.Parse(goods.m_Price.text), 10), "bought");
			Assert.Equal(ServerPlayer().FreePoints, GData.PlayerParams.GetPoints());

			points = GData.PlayerParams.GetPoints();
			m_Client.Press(MainScreen.self.m_MenuTitle.m_BuyPointBtn);
			Assert.True(m_Client.RunUntil(() => BuyPointWnd.m_Self != null && BuyPointWnd.m_Self.m_DragMenuBtns.Count > 0 && TELRELIN.NetworkTasks.NetworkTask.m_Connecting == null, 10), "point window's packages");
			// What a package's buy button ends in once its confirmations are answered: the store is
			// asked (the billing stand-in says so on the output) and answers with no purchase.
			m_Client.WaitForTheClickThrottle();
			TELRELIN.GameData._IAB_ package = BuyPointWnd.m_Self.m_DragMenuBtns[0].m_IabData;
			TextWriter output = Console.Out;
			StringWriter said = new StringWriter();
			Console.SetOut(said);
			try
			{
				BuyPointWnd.m_Self.OnBuyPoint(package);
			}
			finally
			{
				Console.SetOut(output);
			}

			// Nothing sent: no reply is waited for.
			Assert.Null(TELRELIN.NetworkTasks.NetworkTask.m_Connecting);
			Assert.Contains("Native.AskToBuy " + package.pSku + ": no store", said.ToString());
			Assert.Empty(BuyPointWnd.m_Iabs);
			Assert.Equal(points, GData.PlayerParams.GetPoints());
			Assert.Equal(ServerPlayer().FreePoints, GData.PlayerParams.GetPoints());
		}

		// The main window's gift box gives its gifts, its mail button opens the mail, and a
		// mail of the game gives its attachment once; the day's and week's gifts came with the login.
		[Fact]
		public void GiftBoxAndMailAttachmentsAreTakenAndTheDaysGiftsCameWithTheLogin()
		{
			Assert.Equal(1, GData.PlayerParams.m_SelfData.cDailyGiftCount);
			Assert.Equal(ServerPlayer().WeeklyGiftCount, GData.PlayerParams.m_SelfData.cWeeklyGiftCount);

			int money = ServerPlayer().Money, charm = ServerPlayer().Charm;
			MainScreen.self.OpenMainWnd();
			GeneralWnd<MainWnd>.m_Self.OnPressBtn(MainWndListObj.TYPE.GIFTBOX);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<GiftBoxWnd>.m_Self != null && GeneralWnd<GiftBoxWnd>.m_Self.GetComponentInChildren<GiftBoxObj>() != null, 10), "gift box");
			m_Client.PressWhenSet(GeneralWnd<GiftBoxWnd>.m_Self.m_AllReceiveBtn);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.nCharms > charm && GData.PlayerParams.m_SelfData.nMoney > money, 10), "gifts taken");
			Assert.Equal(ServerPlayer().Money, GData.PlayerParams.m_SelfData.nMoney);

			m_Client.Press(GeneralWnd<GiftBoxWnd>.m_Self.m_MailBtn);
			MailWnd mail = MainScreen.self.m_MailWnd;
			Assert.True(m_Client.RunUntil(() => mail != null && Array.Exists(mail.GetComponentsInChildren<MailObj>(), m => m.lMailID != 0 && m.m_MailTitle.text == "Welcome"), 10), "mail list");
			m_Client.Press(m_Client.WaitUntilSet(() => Array.Find(mail.GetComponentsInChildren<MailObj>(), m => m.m_MailTitle.text == "Welcome").gameObject));
			Assert.True(m_Client.RunUntil(() => mail.m_MailRead.m_Title.text == "Welcome" && mail.m_MailRead.m_Respond.activeSelf, 10), "mail read");
			money = GData.PlayerParams.m_SelfData.nMoney;
			m_Client.PressWhenSet(mail.m_MailRead.m_Respond);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.nMoney == money + 500 && !mail.m_MailRead.m_Respond.activeSelf, 10), "attachment taken");
			Assert.Equal(ServerPlayer().Money, GData.PlayerParams.m_SelfData.nMoney);
		}

		// A missed day signed in the daily gift window with a sign ticket is marked claimed,
		// with the days claimed before it.
		[Fact]
		public void DailyGiftWindowMarksADaySignedWithATicket()
		{
			int days = ServerPlayer().DailyGiftCount;
			GameServerStandIn.HeroesAndStages.GiveItem(ServerPlayer(), 253, 1);
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_LoadMainWndData());
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(253) == 1, 10), "sign ticket");
			MainScreen.self.OpenDailyGiftWnd();
			DailyGiftWnd wnd = MainScreen.self.m_DailyGiftWnd;
			Assert.True(m_Client.RunUntil(() => wnd.m_bShow && wnd.m_ItemObjList.Count > days, 10), "daily gift window");
			m_Client.PressWhenSet(wnd.m_SignOneBtn);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.cDailyGiftCount == days + 1, 10), "signed");
			Assert.True(Enumerable.Range(0, days + 1).All(i => wnd.m_ItemObjList[i].m_LastDay.activeSelf), "claimed days marked");
			Assert.False(wnd.m_ItemObjList[days + 1].m_LastDay.activeSelf);
			// The login's count, which the gift box's case reads, back as it was.
			ServerPlayer().DailyGiftCount = (byte)days;
			GData.PlayerParams.m_SelfData.cDailyGiftCount = (byte)days;
			CloseNote();
			UnityEngine.Object.DestroyImmediate(wnd.gameObject);
		}

		// A mail written in the mail window (to the player's own id, as the friend picker
		// sets it) is sent and paid for; the window's list, asked anew, shows it.
		[Fact]
		public void MailWrittenInTheMailWindowIsListed()
		{
			MainScreen.self.OpenMailWnd(null);
			MailWnd wnd = MainScreen.self.m_MailWnd;
			Assert.True(wnd != null);
			Assert.True(m_Client.RunUntil(() => wnd.m_MailBtnLabel.text == TELRELIN.GameData._STRINGDATA_.GetString(5610), 10), "mail list");

			wnd.HideReadAndShowWrite();
			MailWrite write = wnd.m_MailWrite;
			m_Client.WaitUntilSet(() => write.m_Send);
			write.m_TarLoginID = GData.PlayerParams.m_SelfData.login_id;
			write.m_Receiver.text = "me";
			write.m_Title.text = "a note to myself";
			write.m_Content.text = "a mail";
			int money = ServerPlayer().Money;
			// The send prompt's parts show only with it.
			Assert.False(write.m_SendCancel.activeInHierarchy || write.m_WarningMsg1.gameObject.activeInHierarchy);
			m_Client.Press(write.m_Send);
			m_Client.PressWhenSet(write.m_SendConfirm);
			// The 100 that the window states the mail costs.
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.nMoney == money - 100 && write.m_Title.text == string.Empty, 10), "mail sent and paid");
			Assert.Equal(ServerPlayer().Money, GData.PlayerParams.m_SelfData.nMoney);

			wnd.LoadMailList();
			Assert.True(m_Client.RunUntil(() => Array.Exists(wnd.GetComponentsInChildren<MailObj>(), m => m.lMailID != 0 && m.gameObject.activeSelf && m.m_MailTitle.text == "a note to myself"), 10), "mail listed");
		}

		// A friend picked in the mail window and the receiver then typed over with another
		// player's name, the mail goes to the player named, not to the friend picked.
		[Fact]
		public void MailToAReceiverTypedOverAPickedFriendGoesToTheTypedName()
		{
			GameServerStandIn.Player me = ServerPlayer(), pal = m_Client.OtherPlayer("jobs-picked", "Picked"), typed = m_Client.OtherPlayer("jobs-typed", "Typed");
			GameServerStandIn.ShopsMailFriends.Answer(new C2M_AddNewFriend { lInviteID = pal.LoginID }, me, m_Client.Server.Players);
			GameServerStandIn.ShopsMailFriends.Answer(new C2M_AgreeFriend { lInviteID = me.LoginID }, pal, m_Client.Server.Players);
			Assert.True(m_Client.RunUntil(() => Friend(pal) != null && Friend(pal).dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND, 10), "a friend");
			me.Money += 100;

			MainScreen.self.OpenMailWnd(null);
			MailWnd wnd = MainScreen.self.m_MailWnd;
			Assert.True(m_Client.RunUntil(() => wnd.m_MailBtnLabel.text == TELRELIN.GameData._STRINGDATA_.GetString(5610), 10), "mail list");
			wnd.HideReadAndShowWrite();
			MailWrite write = wnd.m_MailWrite;
			m_Client.PressWhenSet(write.m_ChooseFriendBtn);
			FriendObj row = null;
			Assert.True(m_Client.RunUntil(() => GeneralWnd<FriendSelectWnd>.m_Self != null && (row = Array.Find(GeneralWnd<FriendSelectWnd>.m_Self.GetComponentsInChildren<FriendObj>(), f => f.m_FriendData.dbFriendData.lFAid == pal.LoginID)) != null && row.enabled, 10), "the friend offered");
			m_Client.Press(row.m_Btn);
			Assert.Equal("Picked", write.m_Receiver.text);
			write.m_Receiver.text = "Typed";
			write.m_Title.text = "typed over";
			write.m_Content.text = "a mail";
			m_Client.Press(write.m_Send);
			m_Client.PressWhenSet(write.m_SendConfirm);
			Assert.True(m_Client.RunUntil(() => write.m_Title.text == string.Empty, 10), "mail sent");

			M2C_LoadMailList typedsMails = (M2C_LoadMailList)GameServerStandIn.ShopsMailFriends.Answer(new C2M_LoadMailList(), typed, m_Client.Server.Players);
			M2C_LoadMailList palsMails = (M2C_LoadMailList)GameServerStandIn.ShopsMailFriends.Answer(new C2M_LoadMailList(), pal, m_Client.Server.Players);
			Assert.Contains(typedsMails.DBMailList, m => m.pTitle == "typed over");
			Assert.DoesNotContain(palsMails.DBMailList, m => m.pTitle == "typed over");
		}

		// A mail from another player makes the gift box's mail badge show; read and
		// deleted in the mail window, it is gone from the list the window asks for anew.
		[Fact]
		public void MailIsBadgedReadAndDeleted()
		{
			GameServerStandIn.Player pal = m_Client.OtherPlayer("jobs-mailer", "Mailer");
			GameServerStandIn.ShopsMailFriends.Answer(new C2M_SendMail { lFAid = GData.PlayerParams.m_SelfData.login_id, pTitle = "Bye", pContent = "delete me" }, pal, m_Client.Server.Players);
			MainScreen.self.OpenMainWnd();
			GeneralWnd<MainWnd>.m_Self.OnPressBtn(MainWndListObj.TYPE.GIFTBOX);
			Assert.True(m_Client.RunUntil(() => CountObj.g_CountObjList.ContainsKey(CountObj.CountType.GIFT_BOX_MAIL) && GeneralWnd<GiftBoxWnd>.m_Self != null, 10), "new mail badge");

			m_Client.PressWhenSet(GeneralWnd<GiftBoxWnd>.m_Self.m_MailBtn);
			MailWnd mail = MainScreen.self.m_MailWnd;
			Assert.True(m_Client.RunUntil(() => mail != null && Array.Exists(mail.GetComponentsInChildren<MailObj>(), m => m.m_MailTitle.text == "Bye"), 10), "mail listed");
			m_Client.Press(m_Client.WaitUntilSet(() => Array.Find(mail.GetComponentsInChildren<MailObj>(), m => m.m_MailTitle.text == "Bye").gameObject));
			Assert.True(m_Client.RunUntil(() => mail.m_MailRead.m_Title.text == "Bye", 10), "mail read");
			m_Client.PressWhenSet(mail.m_MailRead.m_Delete);
			Assert.True(m_Client.RunUntil(() => !Array.Exists(mail.GetComponentsInChildren<MailObj>(), m => m.m_MailTitle.text == "Bye" && m.lMailID != 0), 10), "mail deleted");
		}

		// A new player's free draw is shown free and charged nothing; the window then shows the
		// draw's price, and the next draw is charged it.
		[Fact]
		public void FreeDrawIsTakenOnceAndThenPriced()
		{
			long flag = (long)PlayerDBData.NEW_HAND_FLAG.FIRST_DRAW_CARD;
			ServerPlayer().Flag &= ~flag;
			GData.PlayerParams.m_SelfData.lFlag &= ~flag;
			try
			{
				DrawCardObj heroPool = Array.Find(OpenDrawWindow().m_DrawCardObjs, o => o.m_DrawcardDataEx.drawcardSchedule.drawType == 0);
				Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(1279), heroPool.m_DrawPrice.text);
				int heroes = GData.PlayerParams.m_HeroDatas.Count, money = ServerPlayer().Money;
				m_Client.PressWhenSet(heroPool.m_DrawCardBtn);
				Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas.Count == heroes + 1, 20), "free draw");
				heroPool = Array.Find(GeneralWnd<DrawCardWnd_New>.m_Self.m_DrawCardObjs, o => o.m_DrawcardDataEx.drawcardSchedule.drawType == 0);
				Assert.Equal(heroPool.m_DrawcardDataEx.drawcardSchedule.onedrawPrice.ToString(), heroPool.m_DrawPrice.text);
				Assert.Equal(money, ServerPlayer().Money);
			}
			finally
			{
				ServerPlayer().Flag |= flag;
				GData.PlayerParams.m_SelfData.lFlag |= flag;
				if (DrawCardAnim.self != null)
					UnityEngine.Object.DestroyImmediate(DrawCardAnim.self.gameObject);
				GeneralWnd<DrawCardWnd_New>.m_Self.CloseDrawAnim();
				// Back on the main window: the window opened before the free draw was taken shows the hero pool alone.
				m_Client.OpenMainWnd();
			}
		}

		// The hero's message board opens with the server's messages; a posted message comes
		// back from the server and is listed with its writer's face, the leader hero's picture.
		[Fact]
		public void MessageBoardListsAPostedMessage()
		{
			MsgBoardWnd.C2M_GetMsgDatas(1001);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<MsgBoardWnd>.m_Self != null, 10), "message board");
			m_Client.WaitUntilSet(() => GeneralWnd<MsgBoardWnd>.m_Self.m_InputBtn);

			GeneralWnd<MsgBoardWnd>.m_Self.m_InputStr.text = "hello board";
			m_Client.Press(GeneralWnd<MsgBoardWnd>.m_Self.m_InputBtn);

			Assert.True(m_Client.RunUntil(() => GeneralWnd<MsgBoardWnd>.m_Self.m_ObjList.Count == 1, 10), "posted message");
			DB_HERO_DATA leader = GData.PlayerParams.GetMainHero();
			foreach (MsgBoardObj row in GeneralWnd<MsgBoardWnd>.m_Self.m_ObjList.Values)
				Assert.Equal(TELRELIN.GameData._HERODATA_.GetData(leader.uXID).uPicid.ToString(), row.m_HeroFace.spriteName);

			// Liked, the row comes back liked with one like; liked again, it still counts one.
			MsgBoardObj posted = GeneralWnd<MsgBoardWnd>.m_Self.m_ObjList.Values.Single();
			m_Client.PressWhenSet(posted.m_LikeBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<MsgBoardWnd>.m_Self.m_ObjList.Values.Single() != posted, 10), "liked");
			MsgBoardObj liked = GeneralWnd<MsgBoardWnd>.m_Self.m_ObjList.Values.Single();
			Assert.Equal("MsgBoard_Liked", liked.m_LikePic.spriteName);
			m_Client.PressWhenSet(liked.m_LikeBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<MsgBoardWnd>.m_Self.m_ObjList.Values.Single() != liked, 10), "liked again");
			Assert.Equal("1", GeneralWnd<MsgBoardWnd>.m_Self.m_ObjList.Values.Single().m_LabelLike.text);
		}

		// Another player's invitation reaches the started client on its own; accepted in the
		// friend window, both are friends; the other's invite code is entered; removed, the friend is
		// gone from both lists.
		[Fact]
		public void FriendInvitedAcceptedAndRemovedOnBothSides()
		{
			GameServerStandIn.Player pal = m_Client.OtherPlayer("jobs-friend", "Pal");
			GameServerStandIn.ShopsMailFriends.Answer(new C2M_AddNewFriend { lInviteID = GData.PlayerParams.m_SelfData.login_id }, pal, m_Client.Server.Players);
			Assert.True(m_Client.RunUntil(() => Friend(pal) != null && Friend(pal).dbFriendData.uStatus == DB_FRIEND_DATA.FAID_UNACCEPT, 10), "invitation");

			MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
			m_Client.PressWhenSet(MainScreen.self.m_FriendWnd.m_CheckFriendBtn);
			PressFriendRow(pal);
			Assert.Equal("Accept", GeneralWnd<FriendDataTip>.m_Self.m_Btn2Labal.text);
			m_Client.Press(GeneralWnd<FriendDataTip>.m_Self.m_DeleteFriendBtn);
			Assert.True(m_Client.RunUntil(() => Friend(pal).dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND, 10), "accepted");
			Assert.Equal(DB_FRIEND_DATA.FRIEND, GameServerStandIn.ShopsMailFriends.FriendDatas(pal)[0].dbFriendData.uStatus);

			InviteRewardWnd.Create("InviteRewardWnd", "ResGUI/EventWnd/", false);
			InviteRewardWnd.m_Self.ObjShow(true);
			// A code that is no player's is refused, and the invite quest's row stays.
			EnterInviteCode("424242");
			Assert.True(m_Client.Answered(), "code answered");
			Assert.NotEmpty(InviteRewardWnd.m_Self.GetComponentsInChildren<InviteObj>());
			EnterInviteCode(pal.LoginID.ToString());
			Assert.True(m_Client.RunUntil(() => Array.Exists(InviteRewardWnd.m_Self.GetComponentsInChildren<InviteObj>(), q => q.m_QuestDBData.cStep == DB_QUEST_DATA.STEP_COMPLETE), 10), "invite code entered");
			InviteRewardWnd.DestroyWnd();

			MainScreen.self.m_FriendWnd.OpenFriendList(null);
			PressFriendRow(pal);
			PressAndConfirm(GeneralWnd<FriendDataTip>.m_Self.m_DeleteFriendBtn);
			Assert.True(m_Client.RunUntil(() => Friend(pal) == null, 10), "removed");
			Assert.Empty(GameServerStandIn.ShopsMailFriends.FriendDatas(pal));
			Assert.False(MainScreen.self.m_FriendWnd.m_FriendObjList.ContainsKey(pal.LoginID));
		}

		// The other player's row in the friend window, pressed once it has come into view, when the
		// window binds its button (FriendWnd.UpdateWidges).
		void PressFriendRow(GameServerStandIn.Player other)
		{
			FriendObj row = null;
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_FriendWnd.m_FriendObjList.TryGetValue(other.LoginID, out row) && row.enabled, 10), "row of " + other.Name);
			// The row shows the ball that it fills with the friend's leader (its face), and no blank one.
			Assert.NotEmpty(Assert.Single(row.GetComponentsInChildren<HeroBall>()).m_Face.spriteName);
			m_Client.Press(row.m_Btn);
		}

		void EnterInviteCode(string text)
		{
			m_Client.PressWhenSet(InviteRewardWnd.m_Self.m_PutInviteCodeBtn.gameObject);
			InputWnd code = UnityEngine.Object.FindObjectOfType<InputWnd>();
			m_Client.WaitUntilSet(() => code.m_OK);
			code.m_Input.text = text;
			m_Client.Press(code.m_OK);
		}

		// A gift sent from a friend's card spends the gift and gives the sender and the
		// friend's link box its link points; the friend's gift back fills the player's link box, which
		// the friend window's link button empties into the gift box.
		[Fact]
		public void FriendGiftsFillTheLinkBoxThatGoesToTheGiftBox()
		{
			GameServerStandIn.Player me = ServerPlayer(), pal = m_Client.OtherPlayer("jobs-gifts", "Giver");
			GameServerStandIn.ShopsMailFriends.Answer(new C2M_AddNewFriend { lInviteID = pal.LoginID }, me, m_Client.Server.Players);
			GameServerStandIn.ShopsMailFriends.Answer(new C2M_AgreeFriend { lInviteID = me.LoginID }, pal, m_Client.Server.Players);
			GameServerStandIn.HeroesAndStages.GiveItem(me, 2001, 1);
			GameServerStandIn.HeroesAndStages.GiveItem(pal, 2001, 1);
			// The friend list comes after the main window's data, as at a login (once the friendship's
			// own message has come).
			Assert.True(m_Client.RunUntil(() => Friend(pal) != null && Friend(pal).dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND, 10), "friendship told");
			GData.PlayerParams.m_FriendDatas.Clear();
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_LoadMainWndData());
			Assert.True(m_Client.RunUntil(() => Friend(pal) != null && Friend(pal).dbFriendData.uStatus == DB_FRIEND_DATA.FRIEND && GData.PlayerParams.GetItemNum(2001) == 1, 10), "a friend and a gift");
			int link = GData.PlayerParams.m_SelfData.nLink;

			MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
			PressFriendRow(pal);
			m_Client.Press(GeneralWnd<FriendDataTip>.m_Self.m_SendFriendTicket);
			Assert.True(m_Client.RunUntil(() => UnityEngine.Object.FindObjectOfType<AlertYesNo>() != null, 10), "which gift");
			// Its second button sends the normal gift.
			m_Client.PressWhenSet(UnityEngine.Object.FindObjectOfType<AlertYesNo>().m_Cancel);
			Assert.True(m_Client.RunUntil(() => Note() == string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5253), 10), 10), "gift sent");
			Assert.Equal(link + 10, GData.PlayerParams.m_SelfData.nLink);
			Assert.Equal(0u, GData.PlayerParams.GetItemNum(2001));
			CloseNote();
			FriendDataTip.DestroyWnd();

			GameServerStandIn.ShopsMailFriends.Answer(new C2M_FriendTicket { lInviteID = me.LoginID }, pal, m_Client.Server.Players);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.nLinkBox == 10, 10), "gift received");
			PressAndConfirm(MainScreen.self.m_FriendWnd.m_GetLinkBtn);
			Assert.True(m_Client.RunUntil(() => Note() == string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5224), 10), 10), "link box taken");
			Assert.Equal(0, GData.PlayerParams.m_SelfData.nLinkBox);
			CloseNote();

			link = GData.PlayerParams.m_SelfData.nLink;
			MainScreen.self.OpenMainWnd();
			GeneralWnd<MainWnd>.m_Self.OnPressBtn(MainWndListObj.TYPE.GIFTBOX);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<GiftBoxWnd>.m_Self != null && GeneralWnd<GiftBoxWnd>.m_Self.GetComponentInChildren<GiftBoxObj>() != null, 10), "gift box");
			m_Client.PressWhenSet(GeneralWnd<GiftBoxWnd>.m_Self.m_AllReceiveBtn);
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.nLink == link + 10, 10), "link points taken");
		}

		// The friend search offers other players as candidates, and the helpers offered before
		// a stage are the player's friends and other players.
		[Fact]
		public void OtherPlayersAreOfferedInTheSearchAndAsHelpers()
		{
			GameServerStandIn.Player stranger = m_Client.OtherPlayer("jobs-stranger", "Stranger");
			// Its leader is a hero other than its first (Belis), which its rows show.
			DB_HERO_DATA leader = new DB_HERO_DATA { lUniqID = m_Client.Server.Players.NextID(), lAccID = stranger.LoginID, uXID = 1002, nLevel = 1, uFlag = DB_HERO_DATA.FLAG_MAIN_HERO };
			GameServerStandIn.HeroesAndStages.DefaultGear(leader);
			stranger.Heroes[0].uFlag &= ~DB_HERO_DATA.FLAG_MAIN_HERO;
			stranger.Heroes.Add(leader);
			string leaderFace = TELRELIN.GameData._HERODATA_.GetData(leader.uXID).uPicid.ToString();
			MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
			m_Client.PressWhenSet(MainScreen.self.m_FriendWnd.m_SearchFriendBtn);
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_FriendWnd.m_FriendObjList.ContainsKey(stranger.LoginID), 10), "a candidate");
			Assert.Equal(leaderFace, MainScreen.self.m_FriendWnd.m_FriendObjList[stranger.LoginID].m_HeroBall.m_Face.spriteName);

			// Taken as the helper of a stage (Windy Hills 1), its leader (raised to level 30) fights in it and the
			// win gives the link points its row offers: the report shows them and the player has them.
			leader.nLevel = 30;
			MainScreen.self.OpenInviteFriendBattleWnd(101);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<InviteFriendBattleWnd>.m_Self.m_FriendObjList.ContainsKey(stranger.LoginID), 10), "a helper");
			Assert.Equal(leaderFace, GeneralWnd<InviteFriendBattleWnd>.m_Self.m_FriendObjList[stranger.LoginID].m_HeroBall.m_Face.spriteName);
			int link = GData.PlayerParams.m_SelfData.nLink, offered = int.Parse(GeneralWnd<InviteFriendBattleWnd>.m_Self.m_FriendObjList[stranger.LoginID].m_FP.text);
			m_Client.Press(GeneralWnd<InviteFriendBattleWnd>.m_Self.m_FriendObjList[stranger.LoginID].m_InviteBtn);
			Assert.True(m_Client.RunUntil(() => GeneralWnd<PartyWnd>.m_Self != null && GeneralWnd<PartyWnd>.m_Self.m_PartyObj != null, 10), "party");
			m_Client.PressWhenSet(GeneralWnd<PartyWnd>.m_Self.m_GoBattleBtn);
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCanCtrlStart, 20), "battle");
			BattleWnd battle = MainScreen.self.m_BattleWnd;
			m_Client.Press(battle.m_StartBtn);
			Assert.True(m_Client.RunUntil(() => battle.m_BattleReportWnd != null, 90), "report");
			Assert.Equal(offered.ToString(), battle.m_BattleReportWnd.m_PlayerLink.text);
			Assert.Equal(link + offered, GData.PlayerParams.m_SelfData.nLink);
			// The report then offers to befriend the helper's player; declined, the battle closes.
			Assert.True(m_Client.TapTheReportUntil(battle, () => GeneralWnd<AlertYesNo>.m_Self != null, 90), "befriending offered");
			Assert.Equal(string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5012), stranger.Name), GeneralWnd<AlertYesNo>.m_Self.m_Text.text);
			// Its card of the player hides the status and the bond with it.
			InviteFriendObj card = GeneralWnd<AlertYesNo>.m_Self.GetComponentInChildren<InviteFriendObj>();
			Assert.False(card.m_FriendOrNot.gameObject.activeInHierarchy || card.m_FP.gameObject.activeInHierarchy);
			m_Client.PressWhenSet(GeneralWnd<AlertYesNo>.m_Self.m_Cancel);
			Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd == null, 10), "battle closed");
			m_Client.OpenMainWnd();
		}

		// A share from the friend window's share panel is rewarded once (the player's share
		// record says so), and refused the second time.
		[Fact]
		public void ShareGiftIsGivenOnce()
		{
			MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
			FriendWnd wnd = MainScreen.self.m_FriendWnd;
			m_Client.PressWhenSet(wnd.m_OpenShareWndBtn);
			m_Client.PressWhenSet(wnd.m_ShareToTwitterBtn);
			Assert.True(m_Client.RunUntil(() => Note() == TELRELIN.GameData._STRINGDATA_.GetString(5276), 10), "rewarded");
			Assert.Equal(1, GData.PlayerParams.m_FbshareData[0].cShareTwitter);
			CloseNote();

			// A client that no longer holds the record (a new session) asks again.
			GData.PlayerParams.m_FbshareData = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_FBShare_DATA[0];
			m_Client.Press(wnd.m_OpenShareWndBtn);
			m_Client.Press(wnd.m_ShareToTwitterBtn);
			// No note comes with the reply that brings the record back.
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_FbshareData.Length == 1, 10), "asked again");
			Assert.Null(Note());
			// A login brings the record with the main window's data.
			GData.PlayerParams.m_FbshareData = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_FBShare_DATA[0];
			TELRELIN.NetworkTasks.NetworkTask.PostPacket(new C2M_LoadMainWndData());
			Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_FbshareData.Length == 1, 10), "record at login");
		}

		CLIENT_FRIEND_DATA Friend(GameServerStandIn.Player other)
		{
			CLIENT_FRIEND_DATA friend;
			return GData.PlayerParams.m_FriendDatas.TryGetValue(other.LoginID, out friend) ? friend : null;
		}

		// An empty friend id is refused by the friend window, an id that is no player's by the server.
		[Fact]
		public void EmptyAndUnknownFriendIdsAreRefused()
		{
			MainScreen.self.OpenFindFriendWnd(FriendWnd.WndType.FRIEND_MENU);
			FriendWnd wnd = MainScreen.self.m_FriendWnd;
			Assert.True(m_Client.RunUntil(() => wnd.m_MyInviteID.text != string.Empty, 10), "friend window");
			m_Client.PressWhenSet(wnd.m_OpenInputWndBtn);
			wnd.m_Input.text = string.Empty;
			m_Client.Press(wnd.m_FindFriendBtn);
			Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(5240), Note());
			CloseNote();

			wnd.m_Input.text = "424242";
			m_Client.Press(wnd.m_FindFriendBtn);
			Assert.True(m_Client.RunUntil(() => wnd.m_InputStatus.text == TELRELIN.GameData._STRINGDATA_.GetString(5217), 10), "no such player");
		}
	}
}
