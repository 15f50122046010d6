using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Oblefen.Tasks;
using TELRELIN;
using TELRELIN.Data;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
	// The rules of the game's core that the windows rest on: PlayerParams' bookkeeping of the
	// server's replies (items, heroes, parties, research, resources), NetworkTask's connection
	// states and delivery of replies, TitleTask's branches on a refused login.
	[Collection("GData")]
	public class CoreRuleTests
	{
		// A fresh PlayerParams beside an inactive first-scene object (country and channel are read
		// from it), as the login leaves them.
		static PlayerParams NewPlayer(GameMainObject.Country country = GameMainObject.Country.FY)
		{
			PlayerLoopStandIn.Reset();
			GameObject root = new GameObject("GameMainObject");
			root.SetActive(false);
			GData.gameMainObject = root.AddComponent<GameMainObject>();
			GData.gameMainObject.m_Country = country;
			GData.PlayerParams = new PlayerParams();
			return GData.PlayerParams;
		}

		static DB_ITEM_DATA Item(long uniq, uint xid, uint num)
		{
			DB_ITEM_DATA item = new DB_ITEM_DATA();
			item.lUniqID = uniq;
			item.uXID = xid;
			item.uNum = num;
			return item;
		}

		static DB_HERO_DATA Hero(long uniq, uint xid)
		{
			DB_HERO_DATA hero = new DB_HERO_DATA();
			hero.lUniqID = uniq;
			hero.uXID = xid;
			return hero;
		}

		// Stacks of one item kind are counted together; an update to count 0 or with a delete time
		// takes the stack out, and an update of a held stack replaces it.
		[Fact]
		public void ItemUpdatesStackAndRemoveAndCountsSumOverStacks()
		{
			PlayerParams player = NewPlayer();
			player.LoadItemData(new[] { Item(1, 500, 3), Item(2, 500, 4), Item(3, 600, 1) });
			Assert.Equal(7u, player.GetItemNum(500));

			player.UpdateItem(Item(2, 500, 9));
			Assert.Equal(12u, player.GetItemNum(500));

			player.UpdateItem(Item(1, 500, 0));
			DB_ITEM_DATA gone = Item(3, 600, 1);
			gone.lDeleteTime = 1;
			player.UpdateItem(gone);
			Assert.Equal(9u, player.GetItemNum(500));
			Assert.Equal(0u, player.GetItemNum(600));
			Assert.Null(player.FindItem(600));
			Assert.Equal(new long[] { 2 }, player.m_ItemDatas.Keys);
		}

		// A hero update adds a new hero, replaces a held one and removes one with a delete time.
		[Fact]
		public void HeroUpdatesUpsertAndDeleteByDeleteTime()
		{
			PlayerParams player = NewPlayer();
			player.LoadHeroData(new[] { Hero(10, 1003), Hero(11, 1004) });

			DB_HERO_DATA levelled = Hero(11, 1004);
			levelled.nLevel = 5;
			DB_HERO_DATA dropped = Hero(10, 1003);
			dropped.lDeleteTime = 99;
			player.UpdateHeroData(new[] { levelled, dropped, Hero(12, 1005) });

			Assert.Equal(new long[] { 11, 12 }, player.m_HeroDatas.Keys);
			Assert.Equal(5, player.GetHeroDataBylUniqID(11).nLevel);
			Assert.Null(player.FindHero(1003));
		}

		// The party list always holds slots 0 to 2 (the player's own); a server party fills its
		// slot, one numbered past them is dropped, and a party's heroes are the held ones in it.
		[Fact]
		public void PartiesKeepThreeSlotsAndListTheirHeldHeroes()
		{
			PlayerParams player = NewPlayer();
			player.m_SelfData.login_id = 77;
			player.LoadHeroData(new[] { Hero(10, 1003), Hero(11, 1004), Hero(12, 1005) });
			DB_PARTY second = new DB_PARTY();
			second.cNum = 1;
			second.lMain1 = 12;
			second.lSub2 = 10;
			second.lMain2 = 999;
			DB_PARTY beyond = new DB_PARTY();
			beyond.cNum = 3;
			player.LoadParty(new[] { second, beyond });

			Assert.Equal(3, player.m_Party.Count);
			Assert.Equal(77, player.GetPartyByNum(0).lAID);
			Assert.Same(second, player.GetPartyByNum(1));
			Assert.Null(player.GetPartyByNum(3));
			DB_HERO_DATA[] heroes = player.GetPartyHero(second);
			Assert.Equal(new long[] { 10, 12 }, System.Array.ConvertAll(heroes, h => h.lUniqID));
		}

		// The highest level held of a research line (ids line * 100 + level, up to the line's
		// table max); 0 when none is held or the line is unknown.
		[Fact]
		public void MaxLevelTechIsTheHighestHeldLevelOfTheLine()
		{
			PlayerParams player = NewPlayer();
			SortedList<uint, uint> saved = new SortedList<uint, uint>(_WORKSHOPDATA_.MaxTechLv);
			try
			{
				_WORKSHOPDATA_.MaxTechLv.Clear();
				_WORKSHOPDATA_.MaxTechLv.Add(12, 5);
				_WORKSHOPDATA_.MaxTechLv.Add(13, 3);
				foreach (uint id in new uint[] { 1201, 1203, 1301, 1404 })
				{
					DB_TECH_DATA tech = new DB_TECH_DATA();
					tech.uTechID = id;
					player.AddTechResearch(tech);
				}

				Assert.Equal(1203u, player.GetMaxLevelTechID(12));
				Assert.Equal(1301u, player.GetMaxLevelTechID(13));
				Assert.Equal(0u, player.GetMaxLevelTechID(14));
				player.RemoveTech(1301);
				Assert.Equal(0u, player.GetMaxLevelTechID(13));
			}
			finally
			{
				_WORKSHOPDATA_.MaxTechLv.Clear();
				foreach (KeyValuePair<uint, uint> pair in saved)
					_WORKSHOPDATA_.MaxTechLv.Add(pair.Key, pair.Value);
			}
		}

		// A resource reply sets the player's level and purses and tells whether it was a level up;
		// what can be bought is the purse of the price's currency divided by the price.
		[Fact]
		public void ResourceReplyReportsLevelUpAndSetsWhatCanBeBought()
		{
			PlayerParams player = NewPlayer();
			player.m_SelfData.nLevel = 4;
			player.m_SelfData.nPoints = 30;
			player.m_SelfData.nFreePoints = 12;
			M2C_AccResData res = new M2C_AccResData();
			res.nLevel = 5;
			res.nMoney = 1000;
			res.nCharm = 7;

			Assert.True(player.SetAccResDataAndReturnIsLvUp(res));
			Assert.False(player.SetAccResDataAndReturnIsLvUp(res));
			Assert.Equal(5, player.m_SelfData.nLevel);
			Assert.Equal(3, player.GetBuyMax((byte)DB_SHOP_ITEM_DATA.Currency.MONEYS, 300));
			Assert.Equal(3, player.GetBuyMax((byte)DB_SHOP_ITEM_DATA.Currency.CHARMS, 2));
			Assert.Equal(4, player.GetBuyMax((byte)DB_SHOP_ITEM_DATA.Currency.POINTS, 10));
		}
		// The scheduler, the loader and the main panel of the first scene, with one connection listed.
		static NetworkTask NewTasks()
		{
			NewPlayer();
			GData.dataLoadManager = GData.gameMainObject.gameObject.AddComponent<DataLoadManager>();
			GData.taskScheduler = new TaskScheduler(GData.gameMainObject);
			GData.taskScheduler.Awake();
			GData.m_MainPanel = new GameObject("MainPanel").AddComponent<UIPanel>();
			_CONNECTION_.Load(new List<Hashtable> { new Hashtable {
				{ "id", "1" }, { "connection_name", "Local" }, { "connection_ip", "127.0.0.1" },
				{ "connection_port", "1" }, { "state", "new" }, { "channel_id", "" } } });
			NetworkTask net = new NetworkTask(50);
			GData.AddTask(net);
			return net;
		}

		static void EndTasks()
		{
			GData.taskScheduler.ReleaseAllTask();
			GData.taskScheduler.LateUpdate();
			GData.m_MainPanel = null;
			TitleTask.m_TitleWnd = null;
			PlayerLoopStandIn.Reset();
		}

		static void Frames(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done() && watch.ElapsedMilliseconds < 10000)
			{
				GData.taskScheduler.Update();
				GData.taskScheduler.LateUpdate();
				Thread.Sleep(5);
			}
		}

		// Nothing is sent before a connect is started; a connect to a closed port ends FailedConnect,
		// one to a listener Connected, and the peer closing the link turns it DisConnected.
		[Fact]
		public void NetworkTaskConnectionStatesFollowTheLink()
		{
			NetworkTask net = NewTasks();
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			try
			{
				Assert.Equal(ConnectStatus.IDLE, net.ConnectStatus);
				Assert.Null(GData.PostMessage(TaskType.NetworkTask, 1, new M2C_RandomName()));

				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				ushort closed = (ushort)((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_Connect, new MessageObject_ConnectServer("127.0.0.1", closed, 3f));
				Assert.Equal(ConnectStatus.Connecting, net.ConnectStatus);
				Frames(() => net.ConnectStatus != ConnectStatus.Connecting);
				Assert.Equal(ConnectStatus.FailedConnect, net.ConnectStatus);

				listener.Start();
				ushort port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
				GData.PostMessage(TaskType.NetworkTask, NetworkTask.MessageHandle_Reconnect, new MessageObject_ConnectServer("127.0.0.1", port, 3f));
				Assert.Equal(ConnectStatus.Connecting, net.ConnectStatus);
				Frames(() => net.ConnectStatus != ConnectStatus.Connecting);
				Assert.Equal(ConnectStatus.Connected, net.ConnectStatus);
				Socket peer = listener.AcceptSocket();

				peer.Close();
				Frames(() => net.ConnectStatus != ConnectStatus.Connected);
				Assert.Equal(ConnectStatus.DisConnected, net.ConnectStatus);
			}
			finally
			{
				listener.Stop();
				EndTasks();
			}
		}

		// A reply whose task isn't there is dropped (the self data, before the login made the main
		// task); any reply but the map login's and the common one drops the backed-up clicks; a
		// login-stage reply waits for the title task's frame (RefusedLoginShowsItsAlertAndTheTitleAgain).
		[Fact]
		public void RepliesGoToTheirTaskAndClearTheResendBackup()
		{
			NetworkTask net = NewTasks();
			try
			{
				NetworkTask.m_C2M_BackupList.Clear();
				NetworkTask.m_C2M_BackupList.Add(new M2C_RandomName());
				BinaryPacker common = new BinaryPacker();
				common.PackU32((uint)ProtocolID.M2C_Common);
				net.RecvBinary(common.GetBuffer());
				M2C_MapLogin login = new M2C_MapLogin();
				login.SelfData = new M2C_SelfData();
				login.version = TELRELIN.GameData._VERSION_.g_Version;
				login.Pack();
				net.RecvBinary(login.Data);
				GData.taskScheduler.LateUpdate();
				Assert.Single(NetworkTask.m_C2M_BackupList);

				int money = GData.PlayerParams.m_SelfData.nMoney;
				M2C_SelfData self = new M2C_SelfData();
				self.nMoney = money + 777;
				self.Pack();
				net.RecvBinary(self.Data);
				GData.taskScheduler.LateUpdate();
				Assert.Empty(NetworkTask.m_C2M_BackupList);
				Assert.Equal(money, GData.PlayerParams.m_SelfData.nMoney);
			}
			finally
			{
				NetworkTask.m_C2M_BackupList.Clear();
				EndTasks();
			}
		}

		// A refused login (A2C_Login) ends the attempt: an alert whose button fits the reason
		// (update the app, the maintenance page, none), and the title window shown again.
		[Theory]
		[InlineData(C2A_Login.TYPE.FAIL_VERSION_CODE, "UpdateApp")]
		[InlineData(C2A_Login.TYPE.MAINTENANCE, "OpenMaintanURL")]
		[InlineData(C2A_Login.TYPE.FAIL, null)]
		public void RefusedLoginShowsItsAlertAndTheTitleAgain(C2A_Login.TYPE reason, string button)
		{
			NetworkTask net = NewTasks();
			try
			{
				TitleTask title = new TitleTask(50, true);
				GData.AddTask(title);
				A2C_Login refused = new A2C_Login();
				refused.uAct = (uint)reason;
				refused.uEntryServers = new uint[0];
				refused.Pack();
				net.RecvBinary(refused.Data);
				Assert.True(AlertWnd.m_Self == null);
				GData.taskScheduler.LateUpdate();

				Assert.True(AlertWnd.m_Self != null && AlertWnd.m_Self.gameObject.activeSelf);
				Assert.Equal(button, AlertWnd.m_Self.OnOkBack == null ? null : AlertWnd.m_Self.OnOkBack.Method.Name);
				Assert.True(TitleTask.m_TitleWnd != null && TitleTask.m_TitleWnd.gameObject.activeSelf);
				Assert.Same(title, GData.GetTask(TaskType.TitleTask));
			}
			finally
			{
				EndTasks();
			}
		}
	}
}
