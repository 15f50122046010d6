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

        // Frames of the network tasks until the condition holds (10 s at most).
        private static bool Run(System.Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                GData.taskScheduler.Update();
                Thread.Sleep(5);
            }
            return done();
        }

        private static GameServerStandIn.Player Role(GameServerStandIn.GameServer server, string name, uint hero)
        {
            GameServerStandIn.Player player = server.Players.Login(name);
            player.CreateRole(name, 1, hero, server.Players.NextID());
            return player;
        }

        // The second player's link to the battle server, keeping what comes back.
        private class Link : TELRELIN.Network.TcpClientTask
        {
            public readonly System.Collections.Generic.List<ProtocolBase> Got = new System.Collections.Generic.List<ProtocolBase>();
            public Link(ushort port) : base("127.0.0.1", port) { StartConnect(); }
            public override void DeliveryPacket(ProtocolBase protocolBase) { Got.Add(protocolBase); }

            public T Find<T>() where T : ProtocolBase, new()
            {
                T message = new T();
                ProtocolBase got = Got.Find(p => p.ID == message.ID);
                if (got == null)
                    return null;
                message.Unpack(got.Data);
                return message;
            }
        }

        // The real-time battle: the battle server's address comes from the map server and C2BTask
        // connects to it; it joins the room that a second player made, and both sides are matched,
        // each with its own side first.
        [Fact]
        public void BattleServerRoomIsMadeJoinedAndMatched()
        {
            NetworkTask network = LoggedInClient(false);
            ImmediateWnd wnd = GeneralWnd<ImmediateWnd>.Create("ImmediateWnd", "ResGUI/ImmediateBattleWnd/");
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            server.Start(TestSupport.FreePort(3));
            Link other = new Link((ushort)server.BattlePort);
            try
            {
                GameServerStandIn.Player mine = Role(server, "Aria", 1003), maker = Role(server, "Bryn", 1001);
                GData.PlayerParams.m_SelfData.login_id = mine.LoginID;
                Assert.True(Run(() => { other.Update(); return other.CheckConnecting(); }), "second link");
                other.PostPacket(new C2B_CreateBattleRoom { lAID = maker.LoginID, lHeroID = new long[] { maker.Heroes[0].lUniqID, 0, 0, 0 } });
                Assert.True(Run(() => { other.Update(); return other.Find<B2C_CreateBattleRoom>() != null; }), "room made");

                GData.AddTask(new C2BTask(50));
                Receive(network, new M2C_BServer_Login { pbattleIP = "127.0.0.1", wbattlePort = (ushort)server.BattlePort });
                C2BTask c2b = (C2BTask)GData.GetTask(TaskType.C2BTask);
                Assert.True(Run(() => c2b.m_C2BNetworkTask.CheckConnecting()), "connected");
                c2b.C2B_EnterBattleRoomFunc(new long[] { mine.Heroes[0].lUniqID, 0, 0, 0 }, other.Find<B2C_CreateBattleRoom>().lRoomID);

                Assert.True(Run(() => wnd.m_BattleState == ImmediateWnd.BattleState.SEARCHROOM), "room joined");
                Assert.True(Run(() => { other.Update(); return other.Find<B2C_Immediate_matchResult>() != null; }), "matched");
                B2C_Immediate_matchResult match = other.Find<B2C_Immediate_matchResult>();
                Assert.Equal("Bryn", match.pBattle.pName);
                Assert.Equal("Aria", match.pMatchBattle.pName);
                Assert.True(match.bFirst);
            }
            finally
            {
                other.CloseConnect();
                server.Stop();
                GData.taskScheduler.ReleaseAllTask();
                PlayerLoopStandIn.Reset();
            }
        }

        // PvP: the defence team set as the editor sends it brings the other players to challenge;
        // a fight against one is decided, counted and the battle opened.
        [Fact]
        public void PvPTeamBringsDefendersAndAFightIsCounted()
        {
            NetworkTask network = LoggedInClient();
            PvPWnd wnd = Open<PvPWnd>("PvPWnd", "ResGUI/MapWnd/");
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            GameServerStandIn.PvPAndRankings.LoadBattleTables();
            GameServerStandIn.Player mine = Role(server, "Aria", 1003);
            Role(server, "Bryn", 1001);
            DB_HERO_DATA hero = mine.Heroes[0];
            hero.uFlag |= DB_HERO_DATA.FLAG_PVP_DEFENDER_1;
            GData.PlayerParams.m_MyPvPBattleData.cHeroDatas = new DB_HERO_DATA[] { hero };

            Receive(network, GameServerStandIn.PvPAndRankings.Answer(new C2M_SetPvPTeam { playerPvPData = GData.PlayerParams.m_MyPvPBattleData }, mine, server.Players));
            Assert.Equal("Bryn", wnd.m_DefendersNameLabel[0].text);
            int fights = GData.PlayerParams.m_MyPvPBattleData.bPvPCount;

            M2C_StartPvPBattle fight = (M2C_StartPvPBattle)GameServerStandIn.PvPAndRankings.Answer(new C2M_StartPvPBattle { login_id = mine.LoginID, playerHeroData = new DB_HERO_DATA[] { hero }, defenderPvPData = wnd.m_NowDefenders[0] }, mine, server.Players);
            Receive(network, fight);
            Assert.Equal(0, fight.result);
            Assert.Equal(fights - 1, fight.playerPvPData.bPvPCount);
            Assert.Equal(wnd.m_NowDefenders[0].cHeroDatas[0].lUniqID, fight.pPvPBattle.cDefenderHeros[0].lUniqID);
            PlayerLoopStandIn.Reset();
        }

        // Rankings: the board lists the players the server holds, the player's own place among them.
        [Fact]
        public void RankingBoardListsTheServersPlayers()
        {
            NetworkTask network = LoggedInClient();
            RankingBoardWnd wnd = Open<RankingBoardWnd>("RankingBoardWnd", "ResGUI/RankingBoardWnd/");
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            GameServerStandIn.Player mine = Role(server, "Aria", 1003), other = Role(server, "Bryn", 1001);
            Role(server, "Cato", 1002);
            other.Level = 5;
            mine.Exp = 10;
            GData.PlayerParams.m_SelfData.pName = mine.Name;
            GameServerStandIn.PvPAndRankings.LoadBattleTables();
            wnd.nowType = C2M_GetRanking.RankingType.PLAYER_RANK;

            Receive(network, GameServerStandIn.PvPAndRankings.Answer(new C2M_GetRanking { eType = (byte)C2M_GetRanking.RankingType.PLAYER_RANK }, mine, server.Players));
            Assert.Equal("Bryn", wnd.m_1stName.text);
            Assert.Equal("Aria", wnd.m_2ndName.text);
            Assert.EndsWith("2", wnd.m_MyRankLabel.text);
            PlayerLoopStandIn.Reset();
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
