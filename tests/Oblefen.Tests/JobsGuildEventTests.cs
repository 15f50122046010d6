using Oblefen.Tasks;
using TELRELIN.Data;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using System;
using System.Diagnostics;
using System.Linq;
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

        // The immediate fight as the battle server plays it along with the rounds its two sides
        // end: its end closes the room and gives each side its result, and the immediate data then
        // carries the points and the place it brought.
        [Fact]
        public void ImmediateFightEndClosesTheRoomAndGivesItsPointsAndPlace()
        {
            LoggedInClient(false);
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            server.Start(TestSupport.FreePort(3));
            Link first = new Link((ushort)server.BattlePort), second = new Link((ushort)server.BattlePort);
            try
            {
                GameServerStandIn.Player maker = Role(server, "Aria", 1003), joiner = Role(server, "Bryn", 1001);
                Assert.True(Run(() => { first.Update(); second.Update(); return first.CheckConnecting() && second.CheckConnecting(); }), "links");
                first.PostPacket(new C2B_CreateBattleRoom { lAID = maker.LoginID, lHeroID = new long[] { maker.Heroes[0].lUniqID, 0, 0, 0 } });
                Assert.True(Run(() => { first.Update(); return first.Find<B2C_CreateBattleRoom>() != null; }), "room made");
                second.PostPacket(new C2B_SearchBattleRoom { lAID = joiner.LoginID, lHeroID = new long[] { joiner.Heroes[0].lUniqID, 0, 0, 0 }, lRoomID = first.Find<B2C_CreateBattleRoom>().lRoomID });
                Assert.True(Run(() => { first.Update(); return first.Find<B2C_Immediate_matchResult>() != null; }), "matched");
                long key = first.Find<B2C_Immediate_matchResult>().aThreadKey;

                // The sides end their rounds by turns, the room's maker first.
                int rounds = 0;
                while (rounds < 40 && first.Find<B2C_Immediate_Result>() == null)
                {
                    (rounds % 2 == 0 ? first : second).PostPacket(new C2B_RoundSwitchCheck { lThreadKey = key });
                    rounds++;
                    Assert.True(Run(() => { first.Update(); return first.Got.Count(m => m.ID == ProtocolID.B2C_Immediate_RoundTimeEnd) == rounds; }), "round " + rounds);
                }
                Assert.True(Run(() => { first.Update(); second.Update(); return first.Find<B2C_Immediate_Result>() != null && second.Find<B2C_Immediate_Result>() != null; }), "result");
                bool makerWon = first.Find<B2C_Immediate_Result>().cResult == (byte)B2C_Immediate_Result.RESULT.WIN;
                Assert.NotEqual(makerWon, second.Find<B2C_Immediate_Result>().cResult == (byte)B2C_Immediate_Result.RESULT.WIN);
                M2C_GetImmediateData won = (M2C_GetImmediateData)GameServerStandIn.PvPAndRankings.Answer(new C2M_GetImmediateData(), makerWon ? maker : joiner, server.Players);
                M2C_GetImmediateData lost = (M2C_GetImmediateData)GameServerStandIn.PvPAndRankings.Answer(new C2M_GetImmediateData(), makerWon ? joiner : maker, server.Players);
                Assert.Equal(new[] { 100, 1, 1 }, new[] { won.aImmediateData.iPoint, won.iMyRank, won.aImmediateData.iQuest1Times });
                Assert.Equal(new[] { 20, 2, 0 }, new[] { lost.aImmediateData.iPoint, lost.iMyRank, lost.aImmediateData.iQuest1Times });

                // The room is closed: a further round end goes nowhere.
                first.PostPacket(new C2B_RoundSwitchCheck { lThreadKey = key });
                for (int i = 0; i < 50; i++, Thread.Sleep(10))
                    first.Update();
                Assert.Equal(rounds, first.Got.Count(m => m.ID == ProtocolID.B2C_Immediate_RoundTimeEnd));
            }
            finally
            {
                first.CloseConnect();
                second.CloseConnect();
                server.Stop();
                GData.taskScheduler.ReleaseAllTask();
                PlayerLoopStandIn.Reset();
            }
        }

        // The immediate battle's day gifts: the rank's gift once a day, the quests' gift once two of
        // the day's quests are done; the client keeps the items and the data they changed.
        [Fact]
        public void ImmediateDailyGiftsAreGivenOnceEarned()
        {
            NetworkTask network = LoggedInClient();
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            GameServerStandIn.HeroesAndItems.LoadTables();
            GameServerStandIn.Player mine = Role(server, "Aria", 1003);
            M2C_GetImmediateDailyRankData gift = (M2C_GetImmediateDailyRankData)GameServerStandIn.PvPAndRankings.Answer(new C2M_GetImmediateDailyRankData { uSPItemID = 97000001 }, mine, server.Players);
            Receive(network, gift);
            Assert.Equal(1u, GData.PlayerParams.GetItemNum(6001));
            Assert.True(GData.PlayerParams.m_ImmediateData.lGetGiftTime > DateTime.Now.Ticks);
            Assert.Equal((byte)M2C_GetImmediateDailyRankData.RESULT.NOTTIME, ((M2C_GetImmediateDailyRankData)GameServerStandIn.PvPAndRankings.Answer(new C2M_GetImmediateDailyRankData { uSPItemID = 97000001 }, mine, server.Players)).cResult);

            C2M_GetImmediateDailyQuestReward claim = new C2M_GetImmediateDailyQuestReward();
            Assert.Equal((byte)M2C_GetImmediateDailyQuestReward.RESULT.NOTFINISH, ((M2C_GetImmediateDailyQuestReward)GameServerStandIn.PvPAndRankings.Answer(claim, mine, server.Players)).cResult);
            GameServerStandIn.PvPAndRankings.ImmediateResult(mine, true);
            GameServerStandIn.PvPAndRankings.ImmediateResult(mine, false);
            GameServerStandIn.PvPAndRankings.ImmediateResult(mine, false);
            Receive(network, GameServerStandIn.PvPAndRankings.Answer(claim, mine, server.Players));
            Assert.Equal(1, GData.PlayerParams.m_ImmediateData.cQuestGetFlag);
            Assert.Equal(1u, GData.PlayerParams.GetItemNum(6002));
            PlayerLoopStandIn.Reset();
        }

        // PvP: the defence team set as the editor sends it brings the other players to challenge;
        // a fight against one is decided, counted and the battle opened.
        [Fact]
        public void PvPTeamBringsDefendersAndAFightIsCounted()
        {
            NetworkTask network = LoggedInClient();
            PvPWnd wnd = Open<PvPWnd>("PvPWnd", "ResGUI/MapWnd/");
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            GameServerStandIn.HeroesAndItems.LoadTables();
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

        // PvP from the bottom of the ladder: a won fight against the first reports the rank reached,
        // brings a reward claimed into the points, is kept for its replay, and the points buy an article.
        [Fact]
        public void PvPWinReportsTheRankReachedItsRewardIsClaimedAndItsFightReplays()
        {
            NetworkTask network = LoggedInClient();
            PvPWnd wnd = Open<PvPWnd>("PvPWnd", "ResGUI/MapWnd/");
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            GameServerStandIn.HeroesAndItems.LoadTables();
            // The arena outlives a server: players of ids of their own come in at the ladder's bottom.
            while (server.Players.NextID() < 20000) { }
            GameServerStandIn.Player first = Role(server, "Bryn", 1001);
            Role(server, "Cato", 1002);
            GameServerStandIn.Player mine = Role(server, "Aria", 1003);
            DB_HERO_DATA hero = mine.Heroes[0];
            hero.nLevel = 99;
            PVP_BATTLE_DATA defender = ((M2C_GetPvPBattleData)GameServerStandIn.PvPAndRankings.Answer(new C2M_GetPvPBattleData(), mine, server.Players)).defenderPvPDatas.First(d => d.laid == first.LoginID);

            M2C_StartPvPBattle fight = (M2C_StartPvPBattle)GameServerStandIn.PvPAndRankings.Answer(new C2M_StartPvPBattle { playerHeroData = new DB_HERO_DATA[] { hero }, defenderPvPData = defender }, mine, server.Players);
            Assert.True(fight.bWinOrLose);
            Assert.Equal(defender.iRank, fight.iChangeRank);
            Assert.Equal(defender.iRank, fight.playerPvPData.iRank);
            int reward = fight.playerPvPData.iPvPReward;
            Assert.True(reward > 0);
            Receive(network, GameServerStandIn.PvPAndRankings.Answer(new C2M_GetPvPReward(), mine, server.Players));
            Assert.Equal(fight.playerPvPData.iPvPPoint + reward, GData.PlayerParams.m_MyPvPBattleData.iPvPPoint);
            Assert.Equal("The PvP reward was claimed.", GeneralWnd<AlertWnd>.m_Self.m_Text.text);
            Assert.Equal(1, ((M2C_GetPvPReward)GameServerStandIn.PvPAndRankings.Answer(new C2M_GetPvPReward(), mine, server.Players)).result);

            M2C_GetPvPReview reviews = (M2C_GetPvPReview)GameServerStandIn.PvPAndRankings.Answer(new C2M_GetPvPReview(), first, server.Players);
            Receive(network, reviews);
            Assert.Equal("Aria", wnd.m_PvPReviewGrid.GetComponentsInChildren<PvPReviewObj>().Single().m_PlayerName.text);
            M2C_SelectPvPReview replay = (M2C_SelectPvPReview)GameServerStandIn.PvPAndRankings.Answer(new C2M_SelectPvPReview { index = int.Parse(reviews.cPvPReviewDatas[0].pBattle.Split(',')[0]) }, first, server.Players);
            PVP_CREATE_BATTLE battle = new PVP_CREATE_BATTLE();
            Assert.True(replay.result && battle.Parse(replay.cPvPReviewData.pBattle));
            Assert.Equal(fight.pPvPBattle.nSeed, battle.nSeed);
            Assert.Equal(hero.lUniqID, battle.cPlayerHeros[0].lUniqID);

            M2C_BuyPvPArticle bought = (M2C_BuyPvPArticle)GameServerStandIn.PvPAndRankings.Answer(new C2M_BuyPvPArticle { iArticleID = 521, iCount = 2 }, mine, server.Players);
            Assert.Equal(0, bought.result);
            Assert.Equal(GData.PlayerParams.m_MyPvPBattleData.iPvPPoint - 10, bought.playerPvPData.iPvPPoint);
            Assert.Contains(mine.Items, i => i.uXID == 6001);
            PlayerLoopStandIn.Reset();
        }

        // PvP fights bought again once the day's are used: refused while some are left and for want
        // of points, then bought at special product 9202's price.
        [Fact]
        public void PvPFightsAreBoughtOnceUsedUpForPoints()
        {
            NetworkTask network = LoggedInClient();
            Open<PvPWnd>("PvPWnd", "ResGUI/MapWnd/");
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            GameServerStandIn.HeroesAndItems.LoadTables();
            while (server.Players.NextID() < 30000) { }
            GameServerStandIn.Player mine = Role(server, "Aria", 1003), other = Role(server, "Bryn", 1001);
            C2M_StartPvPBattle attack = new C2M_StartPvPBattle { playerHeroData = new DB_HERO_DATA[] { mine.Heroes[0] }, defenderPvPData = new PVP_BATTLE_DATA { laid = other.LoginID } };
            Func<int> buy = () => ((M2C_BuyPvPBattleCount)GameServerStandIn.PvPAndRankings.Answer(new C2M_BuyPvPBattleCount(), mine, server.Players)).result;
            Assert.Equal(2, buy());
            for (int fights = 5; fights > 0; fights--)
                GameServerStandIn.PvPAndRankings.Answer(attack, mine, server.Players);
            mine.FreePoints = 40;
            Assert.Equal(4, buy());
            mine.FreePoints = 100;
            Receive(network, GameServerStandIn.PvPAndRankings.Answer(new C2M_BuyPvPBattleCount(), mine, server.Players));
            Assert.Equal(5, GData.PlayerParams.m_MyPvPBattleData.bPvPCount);
            Assert.Equal(50, mine.FreePoints);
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
            GameServerStandIn.HeroesAndItems.LoadTables();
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

    // Jobs 13, 14, 16 and 17 from the start (the client and the game server stand-in that
    // StartedClient starts): a player at level 20 presses each job's buttons; the server's answers
    // come back to the windows.
    [Collection("GData")]
    public class JobsGuildEventStartedTests : IClassFixture<StartedClient>
    {
        readonly StartedClient m_Client;

        public JobsGuildEventStartedTests(StartedClient client)
        {
            m_Client = client;
            // The guild, the raid boss and the challenge ask for levels 10 and 15; the events' map
            // points show once the guide's first battle is done.
            Player().Level = 20;
            GData.PlayerParams.m_SelfData.nLevel = 20;
            Player().Flag |= (long)PlayerDBData.NEW_HAND_FLAG.BATTLE;
            GData.PlayerParams.m_SelfData.lFlag = Player().Flag;
        }

        GameServerStandIn.Player Player()
        {
            return m_Client.Server.Players.Find(GData.PlayerParams.m_SelfData.login_id);
        }

        static T Find<T>(string name = null) where T : Component
        {
            return GData.m_MainPanel.GetComponentsInChildren<T>().FirstOrDefault(c => name == null || c.name == name);
        }

        // A press once the window's Start has set its buttons' listeners, and past the press pause
        // (PlayerParams.CanClickBtn) of the last one.
        void PressLater(GameObject go)
        {
            m_Client.RunFor(1.2);
            m_Client.Press(go);
        }

        // Types a guild's name in the create window and confirms it.
        void CreateGuild(string name)
        {
            PressLater(GeneralWnd<GuildListWnd>.m_Self.m_CreateGuildBtn.gameObject);
            Assert.True(m_Client.RunUntil(() => Find<InputWnd>() != null, 10), "name window");
            Find<InputWnd>().m_Input.text = name;
            PressLater(Find<InputWnd>().m_OK);
            m_Client.RunFor(1);
        }

        // The player's guild, made once (the first test to need it makes it).
        void JoinGuild()
        {
            if (GData.PlayerParams.m_GuildInfo != null && GData.PlayerParams.m_GuildInfo.lGid != 0)
                return;
            MainScreen.self.OpenGuildListBtn(BackKeys.BackBtnType.MAIN_WND);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildListWnd>.m_Self != null, 10), "guild list");
            CreateGuild("Lions");
            MainScreen.self.EnterGuildWnd();
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_GuildInfo.pName == "Lions", 10), "guild entered");
        }

        // Presses the map point of that id on the adventure map.
        void PressMapPoint(uint id)
        {
            MainScreen.self.OpenMapWnd();
            Assert.True(m_Client.RunUntil(() => Find<MapPointObj>((100000 - id).ToString()) != null, 10), "map point " + id);
            PressLater(Find<MapPointObj>((100000 - id).ToString()).gameObject);
        }

        // Job 13: an empty name is refused before it is sent; the guild made lists its founder as
        // its member, takes a message, and its money tree gives the workshop's tech points.
        [Fact]
        public void GuildIsMadeAfterAnEmptyNameAndItsMembersMessagesAndMoneyTreeAnswer()
        {
            MainScreen.self.OpenGuildListBtn(BackKeys.BackBtnType.MAIN_WND);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildListWnd>.m_Self != null, 10), "guild list");
            if (GData.PlayerParams.m_GuildInfo.lGid == 0)
            {
                CreateGuild(string.Empty);
                Assert.True(Find<AlertWnd>() != null);
                Assert.Equal(0L, GData.PlayerParams.m_GuildInfo.lGid);
            }
            JoinGuild();

            MainScreen.self.OpenGuildMember();
            Assert.True(m_Client.RunUntil(() => Find<GuildMemberObj>() != null, 10), "members");
            Assert.Equal("Shopper", Find<GuildMemberObj>().m_MemberName.text);

            MainScreen.self.OpenGuildMessage();
            GeneralWnd<GuildMessageWnd>.m_Self.m_InputStr.text = "hello guild";
            PressLater(GeneralWnd<GuildMessageWnd>.m_Self.m_InputBtn);
            Assert.True(m_Client.RunUntil(() => Find<GuildMessageTalkerObj>() != null, 10), "message");
            Assert.Equal("hello guild", Find<GuildMessageTalkerObj>().m_LabelMsg.text);

            uint points = GData.PlayerParams.GetItemNum(251);
            MainScreen.self.OpenGuildWnd();
            PressLater(GeneralWnd<GuildWnd_Ver2>.m_Self.m_GuildMoneyTreeBtn);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildMoneyTreeWnd>.m_Self != null, 10), "money tree");
            PressLater(GeneralWnd<GuildMoneyTreeWnd>.m_Self.gameObject);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(251) == points + 5, 10), "tech points");
        }

        // Job 14: joining a guild clears its quest; claimed, it gives its money and an achievement
        // point, which buys an achievement.
        [Fact]
        public void GuildQuestIsClaimedAndItsPointBuysAnAchievement()
        {
            JoinGuild();
            // The main window asks the server for the quests as they stand.
            MainScreen.self.OpenMainWnd();
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_QuestData.ContainsKey(2) && GData.PlayerParams.m_QuestData[2].cStep != DB_QUEST_DATA.STEP_ACCEPT, 10), "quests");
            MainScreen.self.OpenQuestListWnd();
            MainScreen.self.m_QuestWndList.OpenMainQuestList(null);
            Assert.True(m_Client.RunUntil(() => Find<QuestObj>("00-CanComplete2") != null, 10), "cleared quest");
            int money = Player().Money;
            PressLater(Find<QuestObj>("00-CanComplete2").m_Base.m_ClickQuestBtn);
            PressLater(MainScreen.self.m_QuestWndList.m_QuestWnd.m_GetRewardBtn.gameObject);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.nAchievement == 1, 10), "achievement point");
            Assert.Equal(money + 200, GData.PlayerParams.m_SelfData.nMoney);

            MainScreen.self.m_QuestWndList.OpenAchievementWnd(null);
            Assert.True(m_Client.RunUntil(() => Find<AchievementObj>() != null, 10), "achievements");
            PressLater(Find<AchievementObj>().m_Base.m_ClickQuestBtn);
            PressLater(MainScreen.self.m_QuestWndList.m_QuestWnd.m_GetRewardBtn.gameObject);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_AchievementData.Count == 1, 10), "achievement bought");
            Assert.Equal(0, GData.PlayerParams.m_SelfData.nAchievement);
        }

        // The vientiane book's main story lists its chapters (its quests); the event book its sets.
        [Fact]
        public void VientianeBookListsTheMainStorysChaptersAndTheEventBookItsSets()
        {
            MainScreen.self.OpenVientianeBookWnd();
            Assert.True(m_Client.RunUntil(() => Find<BigTitleObj>("101") != null, 10), "big titles");
            PressLater(Find<BigTitleObj>("101").m_ShowTipBtn);
            Assert.True(m_Client.RunUntil(() => Find<LittleTitleObj>() != null, 10), "chapters");
            Assert.Equal(new[] { "First Steps", "Guild Member" }, GData.m_MainPanel.GetComponentsInChildren<LittleTitleObj>().Select(t => t.m_Title.text).ToArray());

            // The illustrations: each hero's picture walks once it is loaded.
            VientianeBookWnd.m_Self.OpenHeroDataWnd();
            Assert.True(m_Client.RunUntil(() => Find<HeroFourObj>("HeroFourObj(Clone)") != null && Find<HeroFourObj>("HeroFourObj(Clone)").m_Pics[0].GetComponent<UISpriteAnimation>().namePrefix.EndsWith("w-"), 10), "illustrations");

            MainScreen.self.OpenEventBookWnd();
            Assert.True(m_Client.RunUntil(() => Find<EventBookObj>("EventBookObj(Clone)") != null, 10), "event book");
            Assert.Equal(new[] { "Prologue", "First Arms" }, GData.m_MainPanel.GetComponentsInChildren<EventBookObj>().Where(o => o.name == "EventBookObj(Clone)").Select(o => o.m_Title.text).ToArray());
        }

        // Job 16: the raid boss's map point shows the boss the player meets; the magic wall's
        // point opens the wall, and its battle's report shows the blows dealt.
        // Job 15's guild survival: its window opens at level 30 on the first wave; a won wave
        // leads back to the next one, whose chest gives its items and PvE points, and a reset starts
        // the run again.
        [Fact]
        public void GuildSurvivalWaveIsWonItsChestOpenedAndTheRunReset()
        {
            Player().Level = 30;
            GData.PlayerParams.m_SelfData.nLevel = 30;
            // The point as the map's SURVIVAL point asks for it.
            NetworkTask.PostPacket(new C2M_PvEData());
            Assert.True(m_Client.RunUntil(() => GeneralWnd<PvEWnd>.m_Self != null, 10), "guild survival");
            Assert.Equal(1, GData.PlayerParams.m_MyPvEBattleData.iWave);

            // The wave's defenders all but down, so that the fight is won.
            PVE_DATA run = Player().Survival.Data;
            foreach (DB_HERO_DATA defender in new[] { run.cDefenderHeroFU, run.cDefenderHeroBU, run.cDefenderHeroFD, run.cDefenderHeroBD })
                defender.iPvE_HP = defender.lUniqID != 0 ? 1 : 0;
            NetworkTask.PostPacket(new C2M_PvECreateBattle { lHeroiIDFU = Player().Heroes[0].lUniqID });
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCanCtrlStart, 20), "survival battle");
            m_Client.Press(MainScreen.self.m_BattleWnd.m_StartBtn);
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd.m_BattleReportWnd != null, 90), "report");
            BattleWnd battle = MainScreen.self.m_BattleWnd;
            Assert.True(m_Client.RunUntil(() =>
            {
                if (battle.m_BattleReportWnd != null)
                    battle.m_BattleReportWnd.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                return GeneralWnd<PvEWnd>.m_Self != null && GData.PlayerParams.m_MyPvEBattleData.iWave == 2;
            }, 30), "next wave");

            uint potions = GData.PlayerParams.GetItemNum(6001);
            PressLater(GeneralWnd<PvEWnd>.m_Self.m_WaveChest[0].gameObject);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_MyPvEBattleData.iChest == 1 && GData.PlayerParams.GetItemNum(6001) == potions + 1, 10), "chest");
            Assert.Equal(10, GData.PlayerParams.m_MyPvEBattleData.iPvEPoint);

            PressLater(GeneralWnd<PvEWnd>.m_Self.m_ResetBtn);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_MyPvEBattleData.iWave == 1, 10), "reset");
            Assert.Equal(2, GData.PlayerParams.m_MyPvEBattleData.iResetCount);
        }

        [Fact]
        public void RaidBossAndMagicWallPointsOpenTheirEvents()
        {
            PressMapPoint(20);
            Assert.True(m_Client.RunUntil(() => Find<BossFightObj>() != null, 10), "raid boss");
            Assert.Equal("400/400", Find<BossFightObj>().m_HPText.text);

            PressMapPoint(22);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<HitWallWnd>.m_Self != null, 10), "magic wall");
            Assert.Equal(GData.PlayerParams.m_SelfData.login_id, GData.PlayerParams.m_HitWallData.iAID);

            // Its battle (as AlertPartyWnd asks): the report shows the blows dealt the wall.
            NetworkTask.PostPacket(new C2M_HitWallCreateBattle { lHeroIDs = new[] { Player().Heroes[0].lUniqID, 0L, 0L, 0L } });
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCanCtrlStart, 20), "wall battle");
            m_Client.Press(MainScreen.self.m_BattleWnd.m_StartBtn);
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd.m_BattleReportWnd != null, 90), "report");
            Assert.NotEqual("0", MainScreen.self.m_BattleWnd.m_BattleReportWnd.m_HitWallInjureLabel.text);
        }

        // Job 16: the point collection's window shows three defenders, however few the other
        // players (here none: the player's own party).
        [Fact]
        public void PointCollectionShowsThreeDefenders()
        {
            // As its map point asks (MapWnd2.DoClickEvent).
            NetworkTask.PostPacket(new C2M_GetPointCollection());
            Assert.True(m_Client.RunUntil(() => GeneralWnd<PointCollectionWnd>.m_Self != null, 10), "point collection");
            long hero = Player().Heroes[0].lUniqID;
            GeneralWnd<PointCollectionWnd>.m_Self.m_BattleHeroUID = new long[] { hero, hero, hero, hero };
            PressLater(GeneralWnd<PointCollectionWnd>.m_Self.m_GetDefBtn);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<PointCollectionWnd>.m_Self.m_DefNameLabel[2].text == "Shopper", 10), "defenders");
        }

        // Job 17: the casino's point opens its two arenas; the peach tree's point opens the tree,
        // whose watering the server counts.
        [Fact]
        public void CasinoOpensItsArenasAndThePeachTreeIsWatered()
        {
            PressMapPoint(24);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<CasinoWnd>.m_Self != null, 10), "casino");
            Assert.Equal(DB_CASINO_SCHEDULE_DATA.Status.SIGN, GeneralWnd<CasinoWnd>.m_Self.m_CasinoDatas[0].getStatus(0));
            Assert.Equal(DB_CASINO_SCHEDULE_DATA.Status.BET_TARGET, GeneralWnd<CasinoWnd>.m_Self.m_CasinoDatas[1].getStatus(0));

            PressMapPoint(25);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<PeachTreeWnd>.m_Self != null && GData.PlayerParams.m_PeachClientData.uSprinklerStock > 0, 10), "peach tree");
            uint water = GData.PlayerParams.m_PeachClientData.uSprinklerStock;
            PressLater(GeneralWnd<PeachTreeWnd>.m_Self.m_WaterBtn.gameObject);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_PeachClientData.uSprinklerStock == water - 1, 10), "watered");
            Assert.Equal("50%", GeneralWnd<PeachTreeWnd>.m_Self.m_Maturity.text);
        }
    }
}
