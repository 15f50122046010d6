using Oblefen.Tasks;
using TELRELIN.Data;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
    // Jobs 13 to 17: a window's reply comes in through the network task as the program joins it,
    // goes through MainTask's (or C2BTask's) handler, and lands in GData.PlayerParams and the window.
    [Collection("GData")]
    public class JobsGuildEventTests
    {
        private static NetworkTask LoggedInClient(bool mainScreen = true)
        {
            PlayerLoopStandIn.Reset();
            GData.taskScheduler = new TaskScheduler(null);
            GData.taskScheduler.Awake();
            // The first scene's object, kept inactive: its country settings are read, its start
            // path is not run.
            GameObject root = new GameObject("GameMainObject");
            root.SetActive(false);
            GData.gameMainObject = root.AddComponent<GameMainObject>();
            GData.dataLoadManager = root.AddComponent<DataLoadManager>();
            GData.soundManager = root.AddComponent<SoundManager>();
            GData.wwwResLoader = root.AddComponent<WWWResLoader>();
            GData.PlayerParams = new PlayerParams();
            // The main panel that MainTask puts the main screen on.
            GData.m_MainPanel = mainScreen ? new GameObject("Panel").AddComponent<UIPanel>() : null;
            NetworkTask network = new NetworkTask(10);
            GData.AddTask(network);
            GData.AddTask(new MainTask(50, false));
            return network;
        }

        private static void Receive(NetworkTask network, ProtocolBase reply)
        {
            reply.Pack();
            network.RecvBinary(reply.Data);
        }

        private static T Open<T>(string prefab, string path) where T : GeneralWnd<T>, new()
        {
            T wnd = GeneralWnd<T>.Create(prefab, path);
            wnd.gameObject.SetActive(true);
            PlayerLoopStandIn.RunFrame(0.03f);
            return wnd;
        }

        [Fact]
        public void GuildListReplyFillsTheGuildListWnd()
        {
            NetworkTask network = LoggedInClient();
            GuildListWnd wnd = Open<GuildListWnd>("GuildListWnd", "ResGUI/GuildWnd/");

            M2C_GetGuildList reply = new M2C_GetGuildList();
            reply.nPage = 1;
            reply.nMaxPages = 3;
            reply.myGuildInfo.pName = "mine";
            Receive(network, reply);

            Assert.Equal("mine", GData.PlayerParams.m_GuildInfo.pName);
            Assert.Equal("2/3", wnd.m_LabelGuildNum.text);
            Assert.Equal(20, wnd.m_DragMenuBtns.Count);
            Assert.True(wnd.m_CreateGuildBtn.gameObject.activeSelf);
            PlayerLoopStandIn.Reset();
        }

        [Fact]
        public void QuestUpdateReplyKeepsTheQuestStepInPlayerParams()
        {
            NetworkTask network = LoggedInClient();
            MainScreen.self.m_bUpdateQuestData = true;

            M2C_UpdateQuest reply = new M2C_UpdateQuest();
            reply.update_type = 1;
            reply.UpdateQuestData = new DB_QUEST_DATA[] { new DB_QUEST_DATA { uQuestID = 100050, cStep = 2, lAccept = 1 } };
            Receive(network, reply);

            Assert.Equal(2, GData.PlayerParams.m_QuestData[100050].cStep);
            Assert.False(MainScreen.self.m_bUpdateQuestData);
            PlayerLoopStandIn.Reset();
        }

        // The real-time battle: the battle server's address comes from the map server, C2BTask
        // connects to it (here the game server stand-in's battle port) and its sign-up reply puts
        // the immediate window into the search.
        [Fact]
        public void BattleServerSignUpPutsTheImmediateWndIntoTheSearch()
        {
            NetworkTask network = LoggedInClient(false);
            ImmediateWnd wnd = GeneralWnd<ImmediateWnd>.Create("ImmediateWnd", "ResGUI/ImmediateBattleWnd/");
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            server.Start(TestSupport.FreePort());
            try
            {
                GData.AddTask(new C2BTask(50));
                M2C_BServer_Login login = new M2C_BServer_Login();
                login.pbattleIP = "127.0.0.1";
                login.wbattlePort = (ushort)server.BattlePort;
                Receive(network, login);
                C2BTask c2b = (C2BTask)GData.GetTask(TaskType.C2BTask);

                Stopwatch watch = Stopwatch.StartNew();
                bool signedUp = false;
                while (wnd.m_BattleState != ImmediateWnd.BattleState.SEARCHBATTLE && watch.ElapsedMilliseconds < 10000)
                {
                    if (!signedUp && c2b.m_C2BNetworkTask.CheckConnecting())
                    {
                        c2b.C2B_PVP_SignUp(new long[] { 1 });
                        signedUp = true;
                    }
                    GData.taskScheduler.Update();
                    Thread.Sleep(5);
                }
                Assert.Equal(ImmediateWnd.BattleState.SEARCHBATTLE, wnd.m_BattleState);
            }
            finally
            {
                server.Stop();
                GData.taskScheduler.ReleaseAllTask();
                PlayerLoopStandIn.Reset();
            }
        }

        [Fact]
        public void BossFightReplyKeepsTheBossAndOpensBossFightWnd()
        {
            NetworkTask network = LoggedInClient();

            M2C_GetBossFightData reply = new M2C_GetBossFightData();
            reply.aBossFightData.bISOpen = 1;
            Receive(network, reply);

            Assert.Equal(1, GData.PlayerParams.m_DBBossFightData.bISOpen);
            Assert.True(GeneralWnd<BossFightWnd>.m_Self != null);
            PlayerLoopStandIn.Reset();
        }

        [Fact]
        public void CasinoGamblerReplyOpensCasinoWnd()
        {
            NetworkTask network = LoggedInClient();

            M2C_GetCasinoGamblerData reply = new M2C_GetCasinoGamblerData();
            reply.casinoTimeDatas = new DB_CASINO_SCHEDULE_DATA[] {
                new DB_CASINO_SCHEDULE_DATA { cTimeType = 1, cSignStartHour = 10, cSignEndHour = 12 },
                new DB_CASINO_SCHEDULE_DATA { cTimeType = 2, cSignStartHour = 18, cSignEndHour = 20 } };
            Receive(network, reply);

            Assert.True(GeneralWnd<CasinoWnd>.m_Self != null);
            Assert.Same(MainScreen.self.transform, GeneralWnd<CasinoWnd>.m_Self.transform.parent);
            PlayerLoopStandIn.Reset();
        }

    }
}
