using Oblefen.Tasks;
using TELRELIN.Data;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
    // A window's reply comes in through the network task as the program joins it,
    // goes through MainTask's handler, and lands in GData.PlayerParams and the window.
    [Collection("GData")]
    public class JobsGuildEventTests
    {
        private static NetworkTask LoggedInClient()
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
            GData.m_MainPanel = new GameObject("Panel").AddComponent<UIPanel>();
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
            reply.guildInfo = new GuildInfo[] { new GuildInfo { pName = "Lions", nNum = 3, nMaxNum = 20 }, new GuildInfo { pName = "Bears", nNum = 1, nMaxNum = 20 } };
            Receive(network, reply);

            Assert.Equal("mine", GData.PlayerParams.m_GuildInfo.pName);
            Assert.Equal("2/3", wnd.m_LabelGuildNum.text);
            Assert.Equal(new[] { "Lions", "Bears" }, wnd.m_DragMenuBtns.Take(2).Select(row => row.m_LabelName.text).ToArray());
            Assert.Equal("3/20", wnd.m_DragMenuBtns[0].m_LabelMemberNum.text);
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

        private static GameServerStandIn.Player Role(GameServerStandIn.GameServer server, string name, uint hero)
        {
            GameServerStandIn.Player player = server.Players.Login(name);
            player.CreateRole(name, 1, hero, server.Players.NextID());
            return player;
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

        // The guild board with more guilds than it shows at once: its go-to-my-rank button scrolls
        // to the player's guild, the ninth.
        [Fact]
        public void GuildBoardGoesToThePlayersGuild()
        {
            LoggedInClient();
            RankingBoardWnd wnd = Open<RankingBoardWnd>("RankingBoardWnd", "ResGUI/RankingBoardWnd/");
            GData.PlayerParams.m_GuildInfo.pName = "Guild 9";
            wnd.nowType = C2M_GetRanking.RankingType.GUILD_INVESTMENT;
            // As MainTask hands the board's reply over.
            wnd.SetRankingDatas(1, Enumerable.Range(1, 12).Select(i => new RANKING_DATA { iRankingInt = i, sNameString = "Guild " + i }).ToList(), string.Empty);
            UIEventListener.Get(wnd.m_GoToRankBtn).onClick(wnd.m_GoToRankBtn);
            Assert.Equal(-105f * 8, wnd.m_RankingReset.panel.clipRange.y);
            PlayerLoopStandIn.Reset();
        }
    }

    // From the start (the client and the game server stand-in that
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
            // A question or note that an earlier test left open (a refusal's, as the point shop's
            // offer) would take this test's presses.
            foreach (Component note in GData.m_MainPanel.GetComponentsInChildren<AlertYesNo>().Cast<Component>().Concat(GData.m_MainPanel.GetComponentsInChildren<AlertWnd>()))
                UnityEngine.Object.DestroyImmediate(note.gameObject);
        }

        GameServerStandIn.Player Player()
        {
            return m_Client.Server.Players.Find(GData.PlayerParams.m_SelfData.login_id);
        }

        // Another player's link to the battle server, keeping what comes back.
        internal class Link : TELRELIN.Network.TcpClientTask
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

        // The ids of the player's first count heroes; where it has fewer, new heroes are added.
        long[] HeroIDs(int count)
        {
            while (Player().Heroes.Count < count)
                m_Client.NewHero(1001);
            return GData.PlayerParams.m_HeroDatas.Keys.Take(count).ToArray();
        }

        static T Find<T>(string name = null) where T : Component
        {
            return GData.m_MainPanel.GetComponentsInChildren<T>().FirstOrDefault(c => name == null || c.name == name);
        }

        // A press once the window's Start has set its buttons' listeners, and past the press pause
        // (PlayerParams.CanClickBtn) of the last one.
        void PressLater(GameObject go)
        {
            m_Client.WaitForTheClickThrottle();
            m_Client.PressWhenSet(go);
        }

        // Types a guild's name in the create window and confirms it.
        void CreateGuild(string name)
        {
            PressLater(GeneralWnd<GuildListWnd>.m_Self.m_CreateGuildBtn.gameObject);
            Assert.True(m_Client.RunUntil(() => Find<InputWnd>() != null, 10), "name window");
            Find<InputWnd>().m_Input.text = name;
            PressLater(Find<InputWnd>().m_OK);
            Assert.True(m_Client.Answered(), "name answered");
        }

        // The player's guild, made once (the first test to need it makes it): an empty name is
        // refused by the window with its note (not the server's refusal, 5420), then the guild made.
        // A guild the client shows is kept only when the server agrees that the player leads it (a
        // test that hands the guild over may stop half-way); another guild the player is in is left.
        void JoinGuild()
        {
            M2C_EnterGuild entered = (M2C_EnterGuild)GameServerStandIn.GuildsAndEvents.Answer(new C2M_EnterGuild(), Player(), m_Client.Server.Players);
            if (GData.PlayerParams.m_GuildInfo != null && GData.PlayerParams.m_GuildInfo.lGid != 0 && entered.aResult == 0 && entered.guildInfo.lGid == GData.PlayerParams.m_GuildInfo.lGid && entered.guildInfo.lLeader == Player().LoginID)
                return;
            if (entered.aResult == 0)
                GameServerStandIn.GuildsAndEvents.Answer(new C2M_DropGuild(), Player(), m_Client.Server.Players);
            MainScreen.self.OpenGuildListBtn(BackKeys.BackBtnType.MAIN_WND);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildListWnd>.m_Self != null && GeneralWnd<GuildListWnd>.m_Self.m_CreateGuildBtn.gameObject.activeSelf, 10), "guild list");
            foreach (AlertWnd note in GData.m_MainPanel.GetComponentsInChildren<AlertWnd>())
                UnityEngine.Object.DestroyImmediate(note.gameObject);
            CreateGuild(string.Empty);
            Assert.Equal(new[] { TELRELIN.GameData._STRINGDATA_.GetString(5605) }, GData.m_MainPanel.GetComponentsInChildren<AlertWnd>().Select(a => a.m_Text.text).ToArray());
            UnityEngine.Object.DestroyImmediate(Find<AlertWnd>().gameObject);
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

        // The guild made (after an empty name, refused, as JoinGuild makes it) lists its
        // founder as its member, takes a message and its boards' texts, its money tree gives the
        // workshop's tech points, and a part of a tech's level is put in.
        [Fact]
        public void GuildIsMadeAfterAnEmptyNameAndItsMembersMessagesAndMoneyTreeAnswer()
        {
            JoinGuild();

            MainScreen.self.OpenGuildMember();
            Assert.True(m_Client.RunUntil(() => Find<GuildMemberObj>() != null, 10), "members");
            Assert.Equal("Shopper", Find<GuildMemberObj>().m_MemberName.text);
            // A member's row shows no join button, and refers to the window that made it.
            Assert.False(Find<GuildMemberObj>().m_JoinBtn.activeInHierarchy);
            Assert.Same(GeneralWnd<GuildMemberWnd>.m_Self, Find<GuildMemberObj>().m_GuildMemberWnd);

            MainScreen.self.OpenGuildMessage();
            GeneralWnd<GuildMessageWnd>.m_Self.m_InputStr.text = "hello guild";
            PressLater(GeneralWnd<GuildMessageWnd>.m_Self.m_InputBtn);
            Assert.True(m_Client.RunUntil(() => Find<GuildMessageTalkerObj>() != null, 10), "message");
            Assert.Equal("hello guild", Find<GuildMessageTalkerObj>().m_LabelMsg.text);

            uint points = GData.PlayerParams.GetItemNum(251);
            MainScreen.self.OpenGuildWnd();
            // The recruit board and the bulletin, each written as the player does: its edit button
            // pressed, the text typed and returned; the guild's window shows the text sent.
            GuildWnd_Ver2 guild = GeneralWnd<GuildWnd_Ver2>.m_Self;
            m_Client.WaitUntilSet(() => guild.m_EditBulletinBtn);
            Assert.True(TouchScreen.Click("GuildWnd_Ver2(Clone)/m_EditRecruitBtn") && TouchScreen.Input("GuildWnd_Ver2(Clone)/m_EditRecruitBtn", "Lions hunt together"));
            Assert.True(m_Client.RunUntil(() => guild.m_GuildRecruitLabel.text == "Lions hunt together", 10), "recruit board");
            Assert.True(TouchScreen.Click("GuildWnd_Ver2(Clone)/m_EditBulletinBtn") && TouchScreen.Input("GuildWnd_Ver2(Clone)/m_EditBulletinBtn", "Meet at nine"));
            Assert.True(m_Client.RunUntil(() => guild.m_GuildBulletinLabel.text == "Meet at nine", 10), "bulletin");
            PressLater(GeneralWnd<GuildWnd_Ver2>.m_Self.m_GuildMoneyTreeBtn);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildMoneyTreeWnd>.m_Self != null, 10), "money tree");
            GuildMoneyTreeWnd tree = GeneralWnd<GuildMoneyTreeWnd>.m_Self;
            ShakeTree(tree);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(251) == points + 5, 10), "tech points");

            // Shaken until no shake is left, the count shown falls with each; the next is refused.
            for (int left = GData.PlayerParams.m_CHVIPBounsData.nMoneyTreeTimes; left >= 0; left--)
            {
                Assert.True(m_Client.RunUntil(() => tree.m_RemainTimes.text == string.Format(TELRELIN.GameData._STRINGDATA_.GetString(5496), left), 15), "shakes left " + left);
                ShakeTree(tree);
            }
            Assert.True(m_Client.RunUntil(() => GData.m_MainPanel.GetComponentsInChildren<AlertWnd>().Any(a => a.m_Text.text == TELRELIN.GameData._STRINGDATA_.GetString(5494)), 10), "no shakes left");

            // Half of the Guild Hall's first level put in from the workshop's menu: the open menu stays
            // on the Guild Hall, with what is put in and its level-up button.
            MainScreen.self.OpenGuildWnd();
            PressLater(GeneralWnd<GuildWnd_Ver2>.m_Self.m_GuildWorkShopBtn);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildWorkShopWnd>.m_Self != null && GeneralWnd<GuildWorkShopWnd>.m_Self.m_DragMenuBtns.Count > 0, 10), "workshop");
            GuildWorkShopWnd shop = GeneralWnd<GuildWorkShopWnd>.m_Self;
            int invested = GData.PlayerParams.GetInvestedTechItem(1501);
            PressLater(shop.m_DragMenuBtns.First(o => o.GetWorkShopDataID() == 1501).gameObject);
            PressLater(shop.m_GuildWorkShopMenu.m_LevelUpBtn);
            m_Client.WaitUntilSet(() => shop.m_GuildWorkShopItemWnd.m_MinusBtn);
            while (shop.m_GuildWorkShopItemWnd.m_InvestNumLabel.text != "5")
                m_Client.Press(shop.m_GuildWorkShopItemWnd.m_MinusBtn);
            PressLater(shop.m_GuildWorkShopItemWnd.m_ConfirmBtn);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetInvestedTechItem(1501) == invested + 5, 10), "invested");
            Assert.Equal(new[] { TELRELIN.GameData._WORKSHOPDATA_.GetData(1501).pName, (invested + 5) + "/10" }, new[] { shop.m_GuildWorkShopMenu.m_TechName.text, shop.m_GuildWorkShopMenu.m_CostPoint.text });
            Assert.True(shop.m_GuildWorkShopMenu.m_LevelUpBtn.activeSelf, "level-up button");
        }

        // A shake of the money tree, asked once the last one has played and its note is closed, and
        // confirmed.
        void ShakeTree(GuildMoneyTreeWnd tree)
        {
            Assert.True(m_Client.RunUntil(() =>
            {
                if (Find<AlertWnd>() != null)
                    m_Client.Press(Find<AlertWnd>().m_OK);
                else if (Find<AlertYesNo>() == null)
                    m_Client.Press(tree.gameObject);
                return Find<AlertYesNo>() != null;
            }, 20), "shake asked");
            PressLater(Find<AlertYesNo>().m_OK);
        }

        // A member the server takes in (asked and accepted as the guild windows send it), with a
        // rank-10 main hero, whose ball shows all its rank effects.
        GameServerStandIn.Player Member(string account)
        {
            GameServerStandIn.Player pal = m_Client.Server.Players.Login(account);
            pal.CreateRole(account, 2, 1103, m_Client.Server.Players.NextID());
            GameServerStandIn.GuildsAndEvents.Answer(new C2M_GuildAsk { lGid = GData.PlayerParams.m_GuildInfo.lGid }, pal, m_Client.Server.Players);
            GameServerStandIn.GuildsAndEvents.Answer(new C2M_ReplyGuildRecruit { lAskerAID = pal.LoginID, cReplyType = (byte)C2M_ReplyGuildRecruit.REPLY_TYPE.AGREE }, Player(), m_Client.Server.Players);
            return pal;
        }

        // The member's row in the member window, touched as a finger does (GuildMemberObj's press),
        // opens the member menu.
        void OpenMemberMenu(string name)
        {
            MainScreen.self.OpenGuildMember();
            GameObject row = null;
            Assert.True(m_Client.RunUntil(() => (row = GData.m_MainPanel.GetComponentsInChildren<GuildMemberObj>().Where(o => o.m_MemberName.text == name).Select(o => o.gameObject).FirstOrDefault()) != null && row.GetComponent<UIEventListener>() != null && row.GetComponent<UIEventListener>().onPress != null, 10), "member " + name);
            row.GetComponent<UIEventListener>().onPress(row, true);
            row.GetComponent<UIEventListener>().onPress(row, false);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<SocialMenuWnd>.m_Self != null, 10), "member menu");
        }

        // The member's menu, and its button of that index answered yes.
        void MemberMenu(string name, int button)
        {
            OpenMemberMenu(name);
            PressLater(GeneralWnd<SocialMenuWnd>.m_Self.m_Btns[button].gameObject);
            PressLater(Find<AlertYesNo>().m_OK);
        }

        // The first row the client's guild list shows that matches.
        static GuildListObj Listed(Func<GuildListObj, bool> shown)
        {
            return GData.m_MainPanel.GetComponentsInChildren<GuildListObj>().FirstOrDefault(shown);
        }

        string RankOf(string name)
        {
            GuildMemberObj row = GData.m_MainPanel.GetComponentsInChildren<GuildMemberObj>().FirstOrDefault(o => o.m_MemberName.text == name);
            return row == null ? null : row.m_GuildRankTitle.text;
        }

        // The ranking board: the sort list's guild tab lists the server's guilds by the tech points
        // put in their workshops, each with its points, and names the place of the player's guild.
        [Fact]
        public void RankingBoardsGuildTabRanksTheGuildsByTheirInvestment()
        {
            JoinGuild();
            // Another player's guild with 10 points put in a tech (as GuildWorkShopWnd sends them), and a
            // third player: the arena's board, which the tab is chosen from, shows a top three.
            GameServerStandIn.Player rival = m_Client.OtherPlayer("jobs-guild-rank-rival", "Ranker");
            m_Client.OtherPlayer("jobs-guild-rank-third", "Third");
            GameServerStandIn.GuildsAndEvents.Answer(new C2M_CreateGuild { pName = "Falcons" }, rival, m_Client.Server.Players);
            GameServerStandIn.HeroesAndStages.GiveItem(rival, 251, 10);
            GameServerStandIn.GuildsAndEvents.Answer(new C2M_GuildTechResearch { uTechID = 1501, nItemCount = 10 }, rival, m_Client.Server.Players);

            // The arena's board button (PvPWnd.OpenRankingBoard), then the guild tab.
            MainScreen.self.OpenRankingBoardWnd(3, string.Empty);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<RankingBoardWnd>.m_Self != null && GeneralWnd<RankingBoardWnd>.m_Self.m_RankingBoardTypeWnd.activeSelf, 10), "ranking board");
            RankingBoardWnd wnd = GeneralWnd<RankingBoardWnd>.m_Self;
            // The PvP board's list opened first: its rows are not shown on the guild board.
            PressLater(wnd.m_OpenPVPRanking);
            Assert.True(m_Client.RunUntil(() => wnd.GetComponentsInChildren<RankingPVPObj>().Length >= 2, 10), "PvP rows");
            PressLater(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
            PressLater(wnd.m_TypeChangeBtn);
            PressLater(wnd.m_SortByGuild);
            Assert.True(m_Client.RunUntil(() => wnd.GetComponentsInChildren<GuildRankObj>().Length >= 2, 10), "guild rows");
            Assert.Empty(wnd.GetComponentsInChildren<RankingPVPObj>());
            // Nor the other boards' top three, nor the closed sort list.
            Assert.False(wnd.m_1stName.gameObject.activeInHierarchy);
            Assert.False(wnd.m_SortByGuild.activeInHierarchy);
            GuildRankObj[] rows = wnd.GetComponentsInChildren<GuildRankObj>().OrderBy(r => int.Parse(r.m_RankingLabel.text)).ToArray();
            Assert.Equal(new[] { "Falcons", "1", "10" }, new[] { rows[0].m_LabelName.text, rows[0].m_RankingLabel.text, rows[0].m_RankPoint.text });
            GuildRankObj mine = rows.First(r => r.m_LabelName.text == GData.PlayerParams.m_GuildInfo.pName);
            Assert.Equal("2", mine.m_RankingLabel.text);
            Assert.Equal(GData.PlayerParams.m_GuildInfo.pName + ": 2", wnd.m_MyRankLabel.text);
            GeneralWnd<RankingBoardWnd>.DestroyWnd();
            m_Client.OpenMainWnd();
        }

        // A member is listed by name; the leader's member menu makes it the reserve leader,
        // recalls it, and removes it from the guild.
        [Fact]
        public void GuildMemberIsMadeReserveLeaderRecalledAndRemoved()
        {
            JoinGuild();
            Member("Mate");
            string member = TELRELIN.GameData._STRINGDATA_.GetString(0x1b6c), reserve = TELRELIN.GameData._STRINGDATA_.GetString(0x1b80);

            MemberMenu("Mate", 3);
            Assert.True(m_Client.RunUntil(() => RankOf("Mate") == reserve, 10), "reserve leader");
            MemberMenu("Mate", 3);
            Assert.True(m_Client.RunUntil(() => RankOf("Mate") == member, 10), "recalled");
            MemberMenu("Mate", 1);
            Assert.True(m_Client.RunUntil(() => RankOf("Mate") == null && RankOf("Shopper") != null, 10), "removed");
        }

        // The member list puts the leader in its first place, above a member who logged in since.
        [Fact]
        public void MemberListPutsTheLeaderFirst()
        {
            JoinGuild();
            GameServerStandIn.Player newer = Member("Newer");
            MainScreen.self.OpenGuildMember();
            Func<GuildMemberObj[]> first = () => GData.m_MainPanel.GetComponentsInChildren<GuildMemberObj>().Where(r => r.transform.localPosition.x == 0 && r.transform.localPosition.y == 0).ToArray();
            Assert.True(m_Client.RunUntil(() => RankOf("Newer") != null && first().Length == 1, 10), "members laid out");
            Assert.Equal(GData.PlayerParams.m_SelfData.pName, first()[0].m_MemberName.text);
            GameServerStandIn.GuildsAndEvents.Answer(new C2M_DropGuild(), newer, m_Client.Server.Players);
        }

        // A member's menu adds its leader hero's title to the attack and defence it shows
        // (specialname.xml 2 "Apprentice": no HP, 5 attack, 5 defence), beside a member with the
        // same hero and no title.
        [Fact]
        public void MembersMenuAddsTheLeaderHerosTitleToAttackAndDefence()
        {
            JoinGuild();
            GameServerStandIn.Player plain = Member("Plain"), titled = Member("Titled");
            GameServerStandIn.GuildsAndEvents.MainHero(titled).uSPNameXID = 2;
            Func<string, string[]> shown = name =>
            {
                OpenMemberMenu(name);
                return new[] { GeneralWnd<SocialMenuWnd>.m_Self.m_Hp.text, GeneralWnd<SocialMenuWnd>.m_Self.m_Atk.text, GeneralWnd<SocialMenuWnd>.m_Self.m_Def.text };
            };
            Func<string, int> bonus = text => text.Contains("+") ? int.Parse(text.Substring(text.IndexOf('+') + 1)) : 0;
            string[] without = shown("Plain"), with = shown("Titled");
            Assert.Equal(without[0], with[0]);
            Assert.Equal(bonus(without[1]) + 5, bonus(with[1]));
            Assert.Equal(bonus(without[2]) + 5, bonus(with[2]));
            foreach (GameServerStandIn.Player pal in new[] { plain, titled })
                GameServerStandIn.GuildsAndEvents.Answer(new C2M_DropGuild(), pal, m_Client.Server.Players);
        }

        // The leader hands the guild to a member and leaves it; the guild list then shows the
        // guild led by the new leader, its one member.
        [Fact]
        public void LeaderHandsTheGuildOverAndLeaves()
        {
            JoinGuild();
            GameServerStandIn.Player heir = Member("Heir");
            MemberMenu("Heir", 2);
            Assert.True(m_Client.RunUntil(() => !GData.PlayerParams.m_GuildInfo.bLeader && RankOf("Heir") == TELRELIN.GameData._STRINGDATA_.GetString(0x1b6b), 10), "handed over");
            // A plain member's window has no button to the applicants, nor its caption.
            Assert.False(GeneralWnd<GuildMemberWnd>.m_Self.m_LabelChangeWndType.gameObject.activeInHierarchy);
            PressLater(GeneralWnd<GuildMemberWnd>.m_Self.m_DropGuildBtn.gameObject);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_GuildInfo.lGid == 0, 10), "left");

            MainScreen.self.OpenGuildListBtn(BackKeys.BackBtnType.MAIN_WND);
            Func<GuildListObj> heirs = () => Listed(row => row.m_LabelLeaderName.text.EndsWith(":Heir"));
            Assert.True(m_Client.RunUntil(() => heirs() != null, 10), "the heir's guild listed");
            Assert.StartsWith("1/", heirs().m_LabelMemberNum.text);
            // The row holds its own parts, not a copy of the list window (its search box).
            Assert.DoesNotContain(heirs().GetComponentsInChildren<UIInput>(true), input => input.name == "m_InputStr");
            // Applied to from its popup, the popup closes (its buttons take no press); applied to
            // again, the refusal reads as a second application.
            PressLater(heirs().m_ApplyBtn.gameObject);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildDetailWnd>.m_Self != null && GeneralWnd<GuildDetailWnd>.m_Self.m_GuildYesBtn.activeInHierarchy, 10), "guild popup");
            PressLater(GeneralWnd<GuildDetailWnd>.m_Self.m_GuildYesBtn);
            Assert.True(m_Client.Answered(), "applied");
            Assert.False(GeneralWnd<GuildDetailWnd>.m_Self.m_GuildYesBtn.activeInHierarchy);
            Assert.False(GeneralWnd<GuildDetailWnd>.m_Self.m_GuildNoBtn.activeInHierarchy);
            UnityEngine.Object.DestroyImmediate(Find<AlertWnd>().gameObject);
            PressLater(heirs().m_ApplyBtn.gameObject);
            PressLater(GeneralWnd<GuildDetailWnd>.m_Self.m_GuildYesBtn);
            Assert.True(m_Client.Answered(), "applied again");
            Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(5424), Find<AlertWnd>().m_Text.text);
            // The new leader disbands it, and its name is free for the next guild made.
            GameServerStandIn.GuildsAndEvents.Answer(new C2M_DropGuild(), heir, m_Client.Server.Players);
        }

        // A merged guild's leader renames it in the guild window (the rename button shows for
        // such a guild); the guild list then finds it by its new name.
        [Fact]
        public void MergedGuildIsRenamed()
        {
            JoinGuild();
            GData.PlayerParams.m_GuildInfo.flag |= GuildInfo.FLAG_MERGE_RENAME;
            MainScreen.self.OpenGuildWnd();
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildWnd_Ver2>.m_Self != null && GeneralWnd<GuildWnd_Ver2>.m_Self.m_Rename.activeSelf, 10), "rename button");
            Assert.True(GeneralWnd<GuildWnd_Ver2>.m_Self.m_InputRenameWnd == null, "no name window before the press");
            PressLater(GeneralWnd<GuildWnd_Ver2>.m_Self.m_Rename);
            InputWnd input = GeneralWnd<GuildWnd_Ver2>.m_Self.m_InputRenameWnd;
            Assert.True(input != null, "name window");
            input.m_Input.text = "Tigers";
            PressLater(input.m_OK);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<GuildWnd_Ver2>.m_Self.m_GuildName.text == "Tigers", 10), "renamed");

            // The guild list shows it by its new name (its first page in, whose reply would clear
            // a name typed sooner); its search by the old name leaves it out, by the new one finds it.
            MainScreen.self.OpenGuildListBtn(BackKeys.BackBtnType.MAIN_WND);
            GuildListWnd list = GeneralWnd<GuildListWnd>.m_Self;
            Func<bool> tigers = () => Listed(row => row.m_LabelName.text == "Tigers") != null;
            Assert.True(m_Client.RunUntil(tigers, 10), "listed");
            list.m_InputStr.text = "Lions";
            PressLater(list.m_InputBtn);
            Assert.True(m_Client.RunUntil(() => !tigers(), 10), "old name searched");
            list.m_InputStr.text = "Tigers";
            PressLater(list.m_InputBtn);
            Assert.True(m_Client.RunUntil(tigers, 10), "new name searched");
            GameServerStandIn.GuildsAndEvents.Answer(new C2M_RenameGuild { name = "Lions" }, Player(), m_Client.Server.Players);
            GData.PlayerParams.m_GuildInfo.pName = "Lions";
        }

        // A won mission's report shows the exp and money the mission map gives.
        [Fact]
        public void WonMissionReportShowsItsExpAndMoney()
        {
            JoinGuild();
            NetworkTask.PostPacket(new C2M_GuildCreateBattle { uMapID = 3001001, lHeroIDs = new[] { Player().Heroes[0].lUniqID, 0L, 0L, 0L } });
            BattleReportWnd report = Fight();
            Assert.Equal("100", report.m_PlayerMoney.text);
            Assert.Equal("10", report.m_PlayerExp.text);
            Assert.Equal(GData.PlayerParams.m_SelfData.nMoney.ToString(), MainScreen.self.m_Money.text);
        }

        // Joining a guild clears its quest; claimed, it gives its money and an achievement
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
            // With no quest chosen the claim is disabled.
            Assert.False(MainScreen.self.m_QuestWndList.m_QuestWnd.m_GetRewardBtn.isEnabled);
            QuestObj row = Find<QuestObj>("00-CanComplete2");
            PressLater(row.m_Base.m_ClickQuestBtn);
            // Its tip shows the row's reward pictures, and the row keeps them.
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_QuestWndList.m_QuestWnd.m_QuestTipRewardPic[0].spriteName == "ExpIcon2", 10), "tip's reward picture");
            Assert.Equal("ExpIcon2", row.m_Base.m_RewardItemPics[0].spriteName);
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

        // The vientiane book's main story lists its chapters (its quests); the event book its sets, a complete one claimed.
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
            // "First Arms" lists the gear every hero starts with: complete, its claim gives its tech point once.
            EventBookObj arms = GData.m_MainPanel.GetComponentsInChildren<EventBookObj>().First(o => o.m_Title.text == "First Arms");
            Assert.Equal("2/2", arms.m_AccomplishNum.text);
            uint had = GData.PlayerParams.GetItemNum(251);
            PressLater(arms.m_Bg.gameObject);
            PressLater(MainScreen.self.m_EventBookWnd.m_GetBtn.gameObject);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(251) == had + 1 && arms.bGetReward, 10), "set claimed");
            // The chosen set's panel labels its claim button and stands alone, without the set cards.
            Assert.Equal("Claim", MainScreen.self.m_EventBookWnd.m_GetBtnName.text);
            Assert.False(arms.gameObject.activeInHierarchy);
        }

        // An event book set whose hero list names a picture with no hero group still lists it, with the others.
        [Fact]
        public void EventBookSetListsAHeroPictureWithoutAGroup()
        {
            MainScreen.self.OpenEventBookWnd();
            Assert.True(m_Client.RunUntil(() => GData.m_MainPanel.GetComponentsInChildren<EventBookObj>().Any(o => o.m_Title.text == "Prologue"), 10), "event book");
            EventBookObj prologue = GData.m_MainPanel.GetComponentsInChildren<EventBookObj>().First(o => o.m_Title.text == "Prologue");
            prologue.m_EventBookData.uIDs.Add(99999);
            try
            {
                PressLater(prologue.m_Bg.gameObject);
                Assert.True(m_Client.RunUntil(() => MainScreen.self.m_EventBookWnd.m_MainDataGrid.GetComponentsInChildren<EventBookHero>().Length == 4, 10), "four heroes");
                // Its picture held for 0.3 s throws nothing.
                GameObject pic = MainScreen.self.m_EventBookWnd.m_MainDataGrid.GetComponentsInChildren<EventBookHero>().Single(h => h.m_HeroName.text.Length == 0).m_PicAtkBtn;
                Assert.True(m_Client.RunUntil(() => UIEventListener.Get(pic).onPress != null, 5), "press listener");
                System.IO.TextWriter output = Console.Out;
                System.IO.StringWriter seen = new System.IO.StringWriter();
                Console.SetOut(seen);
                try
                {
                    UIEventListener.Get(pic).onPress(pic, true);
                    m_Client.RunUntil(() => false, 0.5);
                    UIEventListener.Get(pic).onPress(pic, false);
                }
                finally
                {
                    Console.SetOut(output);
                }
                Assert.DoesNotContain("Exception", seen.ToString());
            }
            finally
            {
                prologue.m_EventBookData.uIDs.Remove(99999);
            }
        }

        // The guild survival: its window opens at level 30 on the first wave; a guild member's
        // main hero is hired for the commission its row shows; a won wave leads back to the next
        // one, whose chest gives its items and PvE points, and a reset starts the run again.
        [Fact]
        public void GuildSurvivalWaveIsWonItsChestOpenedAndTheRunReset()
        {
            JoinGuild();
            GameServerStandIn.Player mate = Member("Mate");
            Player().Money = GData.PlayerParams.m_SelfData.nMoney = 200000;
            Player().Level = 30;
            GData.PlayerParams.m_SelfData.nLevel = 30;
            // The point as the map's SURVIVAL point asks for it.
            NetworkTask.PostPacket(new C2M_PvEData());
            Assert.True(m_Client.RunUntil(() => GeneralWnd<PvEWnd>.m_Self != null, 10), "guild survival");
            Assert.Equal(1, GData.PlayerParams.m_MyPvEBattleData.iWave);

            PressLater(GeneralWnd<PvEWnd>.m_Self.m_EmploymentBtn);
            Assert.True(m_Client.RunUntil(() => Find<PvEGuildObj>() != null && Find<PvEGuildObj>().m_Commission.text != string.Empty, 10), "guild members");
            // The row shows the ball that it fills with the member's main hero (its face), and no blank one.
            Assert.NotEmpty(Assert.Single(Find<PvEGuildObj>().GetComponentsInChildren<HeroBall>()).m_Face.spriteName);
            int fee = int.Parse(Find<PvEGuildObj>().m_Commission.text);
            PressLater(Find<PvEGuildObj>().m_InviteBtn);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_MyPvEBattleData.cFriendHeroData != string.Empty, 10), "hired");
            Assert.Equal(200000 - fee, GData.PlayerParams.m_SelfData.nMoney);
            GameServerStandIn.GuildsAndEvents.Answer(new C2M_DropGuild(), mate, m_Client.Server.Players);

            // The wave's defenders all but down, so that the fight is won.
            PVE_DATA run = Player().Survival.Data;
            foreach (DB_HERO_DATA defender in new[] { run.cDefenderHeroFU, run.cDefenderHeroBU, run.cDefenderHeroFD, run.cDefenderHeroBD })
                defender.iPvE_HP = defender.lUniqID != 0 ? 1 : 0;
            NetworkTask.PostPacket(new C2M_PvECreateBattle { lHeroiIDFU = Player().Heroes[0].lUniqID });
            Fight();
            BattleWnd battle = MainScreen.self.m_BattleWnd;
            Assert.True(m_Client.TapTheReportUntil(battle, () => GeneralWnd<PvEWnd>.m_Self != null && GData.PlayerParams.m_MyPvEBattleData.iWave == 2, 30), "next wave");

            uint potions = GData.PlayerParams.GetItemNum(6001);
            PressLater(GeneralWnd<PvEWnd>.m_Self.m_WaveChest[0].gameObject);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_MyPvEBattleData.iChest == 1 && GData.PlayerParams.GetItemNum(6001) == potions + 1, 10), "chest");
            Assert.Equal(10, GData.PlayerParams.m_MyPvEBattleData.iPvEPoint);

            PressLater(GeneralWnd<PvEWnd>.m_Self.m_ResetBtn);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_MyPvEBattleData.iWave == 1, 10), "reset");
            Assert.Equal(2, GData.PlayerParams.m_MyPvEBattleData.iResetCount);
        }

        // The party window with the team it was given, its first place filled.
        static bool PartyShown()
        {
            AlertPartyWnd party = Find<AlertPartyWnd>();
            return party != null && party.m_PartyObj != null && party.m_PartyObj.m_PartyHeroObjs[0].m_HeroDBData != null;
        }

        // The quick battle's window, opened at its map point, and the team window of its room buttons,
        // with the player's first hero as the team the party window kept.
        ImmediateWnd OpenQuickBattleTeam()
        {
            PlayerPrefs.SetString(SVR_DEFINE.PPKEYS_IMMEDIATE_HERO + "0", Player().Heroes[0].lUniqID.ToString());
            PressMapPoint(4);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<ImmediateWnd>.m_Self != null && GeneralWnd<ImmediateWnd>.m_Self.gameObject.activeInHierarchy, 10), "quick battle");
            PressLater(GeneralWnd<ImmediateWnd>.m_Self.m_CreateBtn);
            Assert.True(m_Client.RunUntil(() => PartyShown(), 10), "team");
            return GeneralWnd<ImmediateWnd>.m_Self;
        }

        // The quick battle's map point opens its window; a room made there (with the team
        // that the party window kept) is entered by another player, whose link to the battle server
        // ends that side's rounds; its stronger hero wins, the client's report shows the loss, and
        // the window then shows the points and the place the fight brought (one win and one loss
        // before it). The day's rank gift is taken, and the quests' gift from its window, the fight
        // being the day's third; once the fights are over, the record screen gives the place's reward.
        [Fact]
        public void QuickBattleRoomIsFoughtAndItsPointsPlaceAndGiftsTaken()
        {
            GameServerStandIn.Player rival = m_Client.OtherPlayer("jobs-quick-rival", "Quick");
            rival.Heroes[0].nLevel = 99;
            Player().ImmediatePoint = 120;
            Player().ImmediateFights = 2;
            Player().ImmediateWins = 1;
            Link other = new Link((ushort)m_Client.Server.BattlePort);
            try
            {
                ImmediateWnd wnd = OpenQuickBattleTeam();
                PressLater(Find<AlertPartyWnd>().m_ImmediateCreateBtn);
                // The team kept shows its hero's face in the first slot at its size, raised by its group's offset.
                TELRELIN.GameData._HEROGROUPDATA_ group = TELRELIN.GameData._HEROGROUPDATA_.GetData(TELRELIN.GameData._HERODATA_.GetData(Player().Heroes[0].uXID).uPicid);
                Assert.NotEqual(0f, wnd.m_BattleHeroFace[0].transform.localScale.x);
                Assert.Equal(-group.nOffsetY - 68, wnd.m_BattleHeroFace[0].transform.localPosition.y);
                PressLater(wnd.m_CreateRoomBtn);
                Assert.True(m_Client.RunUntil(() => wnd.m_BattleState == ImmediateWnd.BattleState.CREATEROOM, 10), "room made");
                long room = long.Parse(wnd.m_RoomID.text.Substring(wnd.m_RoomID.text.LastIndexOf(' ') + 1));

                // The other player enters by the number the window shows, is ready once matched,
                // and ends every second round, the room's maker ending the first.
                Assert.True(m_Client.RunUntil(() => { other.Update(); return other.CheckConnecting(); }, 10), "second link");
                other.PostPacket(new C2B_SearchBattleRoom { lAID = rival.LoginID, lHeroID = new long[] { rival.Heroes[0].lUniqID, 0, 0, 0 }, lRoomID = room });
                bool ready = false;
                int ended = 0;
                Assert.True(m_Client.RunUntil(() =>
                {
                    other.Update();
                    B2C_Immediate_matchResult match = other.Find<B2C_Immediate_matchResult>();
                    if (match != null && !ready)
                    {
                        other.PostPacket(new C2B_Immediate_Ready { lThreadKey = match.aThreadKey });
                        ready = true;
                    }
                    if (match != null && other.Got.Count(m => m.ID == ProtocolID.B2C_Immediate_GoRound) / 2 > ended)
                    {
                        other.PostPacket(new C2B_RoundSwitchCheck { lThreadKey = match.aThreadKey });
                        ended++;
                    }
                    return MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.m_BattleReportWnd != null;
                }, 90), "report");
                BattleWnd battle = MainScreen.self.m_BattleWnd;
                Assert.Equal("text_lose01", battle.m_BattleReportWnd.m_SpriteText01.spriteName);
                Assert.True(m_Client.TapTheReportUntil(battle, () => GeneralWnd<ImmediateWnd>.m_Self != null && GeneralWnd<ImmediateWnd>.m_Self.m_PointLabel.text == "140", 30), "points");
                wnd = GeneralWnd<ImmediateWnd>.m_Self;
                Assert.Equal(string.Format(TELRELIN.GameData._STRINGDATA_.GetString(10160), 1), wnd.m_RankLabel.text);

                uint potions = GData.PlayerParams.GetItemNum(6001), stones = GData.PlayerParams.GetItemNum(6002);
                PressLater(wnd.m_GetRankGiftBtn);
                Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6001) == potions + 1, 10), "rank gift");
                Assert.True(GData.PlayerParams.m_ImmediateData.lGetGiftTime > GData.PlayerParams.GetServerTimeTicks(), "the next gift waits");
                PressLater(wnd.m_OpenQuestGetWndBtn);
                Assert.True(m_Client.RunUntil(() => wnd.m_QuestGetWnd.activeSelf, 10), "quests' gift window");
                Assert.Equal("Quick Battle Quest Gift", wnd.m_QuestRewardTitle.text);
                PressLater(wnd.m_GetQuestRewardBtn);
                Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6002) == stones + 1 && GData.PlayerParams.m_ImmediateData.cQuestGetFlag == 1, 10), "quests' gift");
                TakeRankReward(new C2M_GetImmediateData(), () => GeneralWnd<ImmediateWnd>.m_Self.m_ClearMainWnd, () => GeneralWnd<ImmediateWnd>.m_Self.m_ClearGetRewardSprite.gameObject, 1014);
            }
            finally
            {
                other.CloseConnect();
                rival.Heroes[0].nLevel = 1;
            }
        }

        // A room that another player made on the battle server is entered by its number in the
        // quick battle's window; matched, the client's battle keeps its own side and names the other
        // player as the enemy, and its menu opens on the room's map. The room's maker acts first; the
        // client's hero (Corin, whose attribute beats the maker's Aren) wins the fight as both sides
        // play it, the report shows the win, and the window then shows the points and the place it brought.
        [Fact]
        public void QuickBattleRoomOfAnotherIsEnteredByItsNumber()
        {
            GameServerStandIn.Player maker = m_Client.OtherPlayer("jobs-room-maker", "Bryn");
            Link other = new Link((ushort)m_Client.Server.BattlePort);
            try
            {
                Assert.True(m_Client.RunUntil(() => { other.Update(); return other.CheckConnecting(); }, 10), "second link");
                other.PostPacket(new C2B_CreateBattleRoom { lAID = maker.LoginID, lHeroID = new long[] { maker.Heroes[0].lUniqID, 0, 0, 0 } });
                Assert.True(m_Client.RunUntil(() => { other.Update(); return other.Find<B2C_CreateBattleRoom>() != null; }, 10), "room made");
                ImmediateWnd wnd = OpenQuickBattleTeam();
                int points = int.Parse(wnd.m_PointLabel.text);
                // The room's team window offers entering a room beside making one.
                Assert.True(Find<AlertPartyWnd>().m_ImmediateEnterBtn.activeInHierarchy, "enter button shown");
                PressLater(Find<AlertPartyWnd>().m_ImmediateEnterBtn);
                wnd.m_Input.text = other.Find<B2C_CreateBattleRoom>().lRoomID.ToString();
                PressLater(wnd.m_SendSearchBtn);
                Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.m_ImmediateNameLeft.text != string.Empty, 20), "matched");
                BattleWnd battle = MainScreen.self.m_BattleWnd;
                Assert.Equal(string.Format(TELRELIN.GameData._STRINGDATA_.GetString(10460), "Bryn"), battle.m_ImmediateNameLeft.text);

                // The menu names the map of the room's kind (a free battle) and its area.
                PressLater(battle.m_MenuBtn);
                Assert.True(m_Client.RunUntil(() => battle.m_BattleMenu != null && battle.m_BattleMenu.gameObject.activeSelf, 10), "menu");
                Assert.Equal("Free battle", battle.m_BattleMenu.m_AreaName.text);
                Assert.Equal("Quick Battle", battle.m_BattleMenu.m_AreaCh.text);
                PressLater(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
                Assert.True(m_Client.RunUntil(() => !battle.m_BattleMenu.gameObject.activeSelf, 10), "menu closed");

                // The maker, ready once matched, ends its own rounds, the odd ones.
                B2C_Immediate_matchResult match = null;
                Assert.True(m_Client.RunUntil(() => { other.Update(); return (match = other.Find<B2C_Immediate_matchResult>()) != null; }, 10), "the maker matched");
                other.PostPacket(new C2B_Immediate_Ready { lThreadKey = match.aThreadKey });
                int ended = 0;
                Assert.True(m_Client.RunUntil(() =>
                {
                    other.Update();
                    if ((other.Got.Count(m => m.ID == ProtocolID.B2C_Immediate_GoRound) + 1) / 2 > ended)
                    {
                        other.PostPacket(new C2B_RoundSwitchCheck { lThreadKey = match.aThreadKey });
                        ended++;
                    }
                    return battle.m_BattleReportWnd != null;
                }, 90), "report");
                Assert.Equal("text_win01", battle.m_BattleReportWnd.m_SpriteText01.spriteName);
                // The quick battle's own countdown of rounds to its berserk (10172, 10173) stays shown.
                Assert.StartsWith("Berserk", battle.m_BerserkRound.text);
                Assert.True(m_Client.TapTheReportUntil(battle, () => GeneralWnd<ImmediateWnd>.m_Self != null && GeneralWnd<ImmediateWnd>.m_Self.m_PointLabel.text == (points + 100).ToString(), 30), "points");
                Assert.Equal(string.Format(TELRELIN.GameData._STRINGDATA_.GetString(10160), 1), GeneralWnd<ImmediateWnd>.m_Self.m_RankLabel.text);
            }
            finally
            {
                other.CloseConnect();
            }
        }

        // PvP: the arena's first visit opens its defence editor, whose team brings the other
        // players to challenge; the day's last fight, with the attack team that the party window
        // kept, beats the player placed just above, whose place the report and the window then show;
        // the ladder's reward is claimed into the PvP points, the fight replays from the review list
        // to the same report, more fights are bought with gems, and the PvP points buy an article.
        [Fact]
        public void PvPWinReportsTheRankReachedItsRewardIsClaimedItsFightReplaysAndFightsAreBought()
        {
            GameServerStandIn.Player rival = m_Client.OtherPlayer("jobs-pvp-rival", "Duel");
            long mine = Player().Heroes[0].lUniqID;
            int level = Player().Heroes[0].nLevel;
            PressMapPoint(3);
            Assert.True(m_Client.RunUntil(() => Find<AlertPartyWnd>() != null && Find<AlertPartyWnd>().m_PartyObj != null, 10), "defence editor");
            m_Client.PickForPlace(Find<AlertPartyWnd>().m_PartyObj, Find<AlertPartyWnd>().m_PartyObj.m_PartyHeroObjs[0], mine);
            PressLater(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<PvPWnd>.m_Self.m_DefendersNameLabel[0].text != string.Empty, 10), "defenders");
            // The day's first four fights fought, as the arena's windows send them, against the player
            // placed below; then the other player, its hero raised, beats the player and takes the place.
            for (int i = 0; i < 4; i++)
                GameServerStandIn.PvPAndRankings.Answer(new C2M_StartPvPBattle { playerHeroData = new[] { GameServerStandIn.PvPAndRankings.Copy(Player().Heroes[0]) }, defenderPvPData = new PVP_BATTLE_DATA { laid = rival.LoginID } }, Player(), m_Client.Server.Players);
            rival.Heroes[0].nLevel = 99;
            GameServerStandIn.PvPAndRankings.Answer(new C2M_StartPvPBattle { playerHeroData = new[] { GameServerStandIn.PvPAndRankings.Copy(rival.Heroes[0]) }, defenderPvPData = new PVP_BATTLE_DATA { laid = Player().LoginID } }, rival, m_Client.Server.Players);
            PlayerPrefs.SetString("PvPAct1", mine.ToString());
            Player().FreePoints = GData.PlayerParams.m_SelfData.nFreePoints = 100;
            try
            {
                // The attack team's hero, raised on the server as the client then loads it, strong enough to win.
                Assert.True(HeroLevel(mine, 99), "hero raised");
                PressMapPoint(3);
                Assert.True(m_Client.RunUntil(() => GeneralWnd<PvPWnd>.m_Self != null && GeneralWnd<PvPWnd>.m_Self.m_NowDefenders.Length > 0 && GData.PlayerParams.m_MyPvPBattleData.iRank > 1, 10), "arena");
                PvPWnd wnd = GeneralWnd<PvPWnd>.m_Self;
                PVP_BATTLE_DATA above = wnd.m_NowDefenders[0];
                Assert.True(above.iRank < GData.PlayerParams.m_MyPvPBattleData.iRank, "placed above");
                PressLater(wnd.m_BattleStart[0]);
                Assert.True(m_Client.RunUntil(() => PartyShown(), 10), "attack team");
                PressLater(Find<AlertPartyWnd>().m_BattleStartBtn);
                string rose = string.Format(TELRELIN.GameData._STRINGDATA_.GetString(8227), above.iRank);
                BattleReportWnd report = Fight();
                Assert.True(m_Client.RunUntil(() => report.m_PvPRankUp.text == rose, 10), "rank reached");
                string rank = TELRELIN.GameData._STRINGDATA_.GetString(8207) + above.iRank, left = TELRELIN.GameData._STRINGDATA_.GetString(8208);
                Assert.True(m_Client.TapTheReportUntil(MainScreen.self.m_BattleWnd, () => MainScreen.self.m_BattleWnd == null && GeneralWnd<PvPWnd>.m_Self != null && GeneralWnd<PvPWnd>.m_Self.m_MyPvPRankLabel.text == rank, 30), "back to the arena, its rank shown");
                Assert.Equal(left + 0, GeneralWnd<PvPWnd>.m_Self.m_SurplusCountLabel.text);

                wnd = GeneralWnd<PvPWnd>.m_Self;
                int points = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint, reward = GData.PlayerParams.m_MyPvPBattleData.iPvPReward;
                Assert.True(reward > 0, "reward");
                PressLater(wnd.m_GetRewardBtn);
                PressLater(Find<AlertYesNo>().m_OK);
                Assert.True(m_Client.RunUntil(() => wnd.m_PvPBonusPointLabel.text == (points + reward).ToString(), 10), "reward claimed");
                Assert.True(m_Client.RunUntil(() => GData.m_MainPanel.GetComponentsInChildren<AlertWnd>().Any(a => a.m_Text.text == TELRELIN.GameData._STRINGDATA_.GetString(5104)), 10), "reward's note");

                PressLater(wnd.m_BattleReveiwBtn);
                Assert.True(m_Client.RunUntil(() => Find<PvPReviewObj>() != null, 10), "reviews");
                PressLater(GData.m_MainPanel.GetComponentsInChildren<PvPReviewObj>().First().m_ShowReviewBtn);
                report = Fight();
                Assert.True(m_Client.RunUntil(() => report.m_PvPRankUp.text == rose, 10), "replayed");
                Assert.True(m_Client.TapTheReportUntil(MainScreen.self.m_BattleWnd, () => MainScreen.self.m_BattleWnd == null && GeneralWnd<PvPWnd>.m_Self != null, 30), "back from the replay");

                wnd = GeneralWnd<PvPWnd>.m_Self;
                Assert.True(m_Client.RunUntil(() => wnd.m_SurplusCountLabel.text == left + 0, 10), "no fights left");
                int price = (int)GData.PlayerParams.GetSpecialProduct(9202).uShopProductPrice;
                PressLater(wnd.m_BattleStart[0]);
                PressLater(Find<AlertYesNo>().m_OK);
                Assert.True(m_Client.RunUntil(() => wnd.m_SurplusCountLabel.text == left + 5, 10), "fights bought");
                Assert.Equal(100 - price, GData.PlayerParams.GetPoints());

                points = GData.PlayerParams.m_MyPvPBattleData.iPvPPoint;
                uint potions = GData.PlayerParams.GetItemNum(6001);
                PressLater(wnd.m_GetBonusBtn);
                Assert.True(m_Client.RunUntil(() => Find<PvPShopWnd>() != null && Find<PvPShopWnd>().GetComponentsInChildren<ShopObj>().Any(o => o.m_ItemName.text == "Potion"), 10), "PvP shop");
                ShopObj goods = Find<PvPShopWnd>().GetComponentsInChildren<ShopObj>().First(o => o.m_ItemName.text == "Potion");
                PressLater(goods.m_BuyBtn);
                Assert.True(m_Client.RunUntil(() => GeneralWnd<SelectNumWnd>.m_Self != null, 10), "how many");
                PressLater(GeneralWnd<SelectNumWnd>.m_Self.m_BuyBtn);
                PressLater(Find<AlertYesNo>().m_OK);
                Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6001) == potions + 1, 10), "article bought");
                Assert.Equal(points - int.Parse(goods.m_Price.text), GData.PlayerParams.m_MyPvPBattleData.iPvPPoint);
            }
            finally
            {
                HeroLevel(mine, level);
            }
        }

        // A hero's level set on the server and loaded by the client; false when the client has not
        // loaded it in time.
        bool HeroLevel(long hero, int level)
        {
            Player().Heroes.Find(h => h.lUniqID == hero).nLevel = level;
            NetworkTask.PostPacket(new C2M_LoadMainWndData());
            return m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas[hero].nLevel == level && NetworkTask.m_Connecting == null, 10);
        }

        // The battle that the server made, from its start button to its report.
        BattleReportWnd Fight()
        {
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCanCtrlStart && MainScreen.self.m_BattleWnd.m_BattleReportWnd == null, 20), "battle");
            m_Client.Press(MainScreen.self.m_BattleWnd.m_StartBtn);
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd.m_BattleReportWnd != null, 90), "report");
            return MainScreen.self.m_BattleWnd.m_BattleReportWnd;
        }

        // The event's window on its end screen (the server's schedules end at its start), to take the rank reward of item
        // as its button asks; the item comes into the bag.
        void TakeRankReward(ProtocolBase open, Func<GameObject> endScreen, Func<GameObject> button, uint item)
        {
            uint had = GData.PlayerParams.GetItemNum(item);
            AfterTheEnd(() =>
            {
                NetworkTask.PostPacket(open);
                Assert.True(m_Client.RunUntil(() => endScreen() != null && endScreen().activeInHierarchy, 10), "end screen");
                PressLater(button());
                Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(item) == had + 1, 10), "rank reward");
            });
        }

        // What the test does once the server's schedules have ended (at its start).
        void AfterTheEnd(Action act)
        {
            Environment.SetEnvironmentVariable("OBLEFEN_EVENT_MINUTES", "0");
            try
            {
                act();
            }
            finally
            {
                Environment.SetEnvironmentVariable("OBLEFEN_EVENT_MINUTES", null);
            }
        }

        // The raid boss's map point shows the boss the player meets; its battle takes the
        // blows it dealt (replayed by the server) from the boss's HP, a tenth of them as points, and
        // the boss's reports list it after a fight quit from the battle menu, lost with no blow; AP is
        // bought with points; the points reward is claimed; once the fight is over, the rank's reward
        // (specialitem.xml 95001001) comes into the bag.
        [Fact]
        public void RaidBossTakesTheBlowsDealtSellsAPAndGivesItsRankReward()
        {
            // As its map point asks (MapWnd2.DoClickEvent; the map's points wait for the magic wall's guide).
            NetworkTask.PostPacket(new C2M_GetBossFightData());
            Assert.True(m_Client.RunUntil(() => Find<BossFightObj>() != null, 10), "raid boss");
            Assert.Equal("50000/50000", Find<BossFightObj>().m_HPText.text);

            // A fight quit from its battle menu (BattleMenu.QuitBattle) is reported lost, with no blow dealt.
            NetworkTask.PostPacket(new C2M_BossCreateBattle { uMapID = 501, lHeroIDs = new[] { Player().Heroes[0].lUniqID, 0L, 0L, 0L }, DB_BOSSFIGHT_DATA = GData.PlayerParams.m_DBBossFightData });
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCanCtrlStart, 20), "battle");
            PressLater(MainScreen.self.m_BattleWnd.m_MenuBtn);
            Find<BattleMenu>().OpenCWnd03(null);
            PressLater(Find<AlertYesNo>().m_OK);
            NetworkTask.PostPacket(new C2M_GetBossReport());
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd == null && GData.PlayerParams.m_BossReportData.Length == 1, 10), "quit fight reported");
            Assert.Equal("Shopper:0,", GData.PlayerParams.m_BossReportData[0].pInjureData);

            // Its battle, as AlertPartyWnd asks.
            NetworkTask.PostPacket(new C2M_BossCreateBattle { uMapID = 501, lHeroIDs = new[] { Player().Heroes[0].lUniqID, 0L, 0L, 0L }, DB_BOSSFIGHT_DATA = GData.PlayerParams.m_DBBossFightData });
            BattleReportWnd report = Fight();
            Assert.True(report.BossInjure > 0);
            Assert.Equal(50000 - report.BossInjure, report.BossHP);
            Assert.Equal(report.BossInjure / 10, GData.PlayerParams.m_DBBossFightData.iPoint);
            // The boss stands, so the report offers help; its call to friends opens the friend picker
            // with the server's answer, and once the boss has had its friends' help (asked from
            // elsewhere), the answer opens no picker and says so.
            Assert.True(m_Client.RunUntil(() => report.m_FriendHelpBtn.activeSelf, 10), "help offered");
            PressLater(report.m_FriendHelpBtn);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<BossFriendWnd>.m_Self != null, 10), "friend picker");
            GeneralWnd<BossFriendWnd>.DestroyWnd();
            GameServerStandIn.GuildsAndEvents.EventRewards(new C2M_BossFightSendFriendHelp { FriendData = new[] { new CLIENT_FRIEND_DATA() } }, Player(), m_Client.Server.Players);
            PressLater(report.m_FriendHelpBtn);
            Assert.True(m_Client.RunUntil(() => Find<AlertWnd>() != null && Find<AlertWnd>().m_Text.text == TELRELIN.GameData._STRINGDATA_.GetString(9351), 10), "help refused");
            Assert.True(GeneralWnd<BossFriendWnd>.m_Self == null, "no picker");
            NetworkTask.PostPacket(new C2M_GetBossReport());
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_BossReportData.Length == 2, 10), "boss report");
            Assert.Equal("Shopper:" + report.BossInjure + ",", GData.PlayerParams.m_BossReportData[1].pInjureData);

            NetworkTask.PostPacket(new C2M_GetBossFightData());
            Assert.True(m_Client.RunUntil(() => GeneralWnd<BossFightWnd>.m_Self != null && GeneralWnd<BossFightWnd>.m_Self.gameObject.activeInHierarchy, 10), "boss window");
            int points = GData.PlayerParams.GetPoints();
            PressLater(GeneralWnd<BossFightWnd>.m_Self.m_GetAPBtn);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetPoints() == points - 50, 10), "AP bought");
            Assert.True(GData.PlayerParams.m_DBBossFightData.lApTime <= GData.PlayerParams.GetServerTimeTicks());
            // The points reward (specialitem.xml 95000001), its points reached, comes into the bag once; its board shows it taken.
            uint potions = GData.PlayerParams.GetItemNum(6001);
            PressLater(GeneralWnd<BossFightWnd>.m_Self.m_OpenChangeBonusBtn);
            Assert.Equal("Claim", Find<BossFightBonusItemBoard>().m_GetRewardLabel.text);
            PressLater(Find<BossFightBonusItemBoard>().m_GetRewardBtn);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6001) == potions + 1 && Find<BossFightBonusItemBoard>().bGetType == 2, 10), "points reward");

            // A fight asked for from the window left open past the end is refused: "The event has ended." (9043).
            AfterTheEnd(() =>
            {
                NetworkTask.PostPacket(new C2M_BossCreateBattle { uMapID = 501, lHeroIDs = new[] { Player().Heroes[0].lUniqID, 0L, 0L, 0L }, DB_BOSSFIGHT_DATA = GData.PlayerParams.m_DBBossFightData });
                Assert.True(m_Client.RunUntil(() => Find<AlertWnd>() != null && Find<AlertWnd>().m_Text.text == TELRELIN.GameData._STRINGDATA_.GetString(9043), 10), "event ended");
            });
            TakeRankReward(new C2M_GetBossFightData(), () => GeneralWnd<BossFightWnd>.m_Self.m_ClearWnd, () => GeneralWnd<BossFightWnd>.m_Self.m_GetRankBonusBtn, 1014);
        }

        // The magic wall's point opens the wall; its battle's report shows the blows dealt;
        // the skill point that entering gave raises a skill, the reset gives it back; the total
        // damage takes its reward (specialitem.xml 96000001), and, the fight over, the rank its own.
        [Fact]
        public void MagicWallCountsItsBlowsItsSkillsAndItsRewards()
        {
            PressMapPoint(22);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<HitWallWnd>.m_Self != null, 10), "magic wall");
            Assert.Equal(GData.PlayerParams.m_SelfData.login_id, GData.PlayerParams.m_HitWallData.iAID);

            // Its battle (as AlertPartyWnd asks), twice: each report shows the blows dealt the wall,
            // and the window shows the highest of them and their total.
            long[] blows = new long[2];
            for (int i = 0; i < 2; i++)
            {
                NetworkTask.PostPacket(new C2M_HitWallCreateBattle { lHeroIDs = new[] { Player().Heroes[0].lUniqID, 0L, 0L, 0L } });
                blows[i] = long.Parse(Fight().m_HitWallInjureLabel.text);
                Assert.NotEqual(0, blows[i]);
                MainScreen.self.m_BattleWnd.CloseBattle(true);
                Assert.True(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd == null, 10), "battle closed");
            }

            PressMapPoint(22);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<HitWallWnd>.m_Self != null && GeneralWnd<HitWallWnd>.m_Self.gameObject.activeInHierarchy, 10), "magic wall again");
            Assert.Equal(Math.Max(blows[0], blows[1]).ToString(), GeneralWnd<HitWallWnd>.m_Self.m_HighestHarmLabel.text);
            Assert.Equal((blows[0] + blows[1]).ToString(), GeneralWnd<HitWallWnd>.m_Self.m_TotalHarmLabel.text);
            PressLater(GeneralWnd<HitWallWnd>.m_Self.m_SkillAssignBtn);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<SkillAssignWnd>.m_Self != null, 10), "skills");
            int skillPoints = GData.PlayerParams.m_HitWallData.iTotalPoint;
            PressLater(GeneralWnd<SkillAssignWnd>.m_Self.m_UpgradeBtn);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HitWallData.iSkillPoint == skillPoints - 1, 10), "skill upgraded");
            Assert.StartsWith("1:1;", GData.PlayerParams.m_HitWallData.pSkillState);
            PressLater(GeneralWnd<SkillAssignWnd>.m_Self.m_ResetBtn);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HitWallData.iSkillPoint == skillPoints, 10), "skills reset");
            Assert.StartsWith("1:0;", GData.PlayerParams.m_HitWallData.pSkillState);

            uint potions = GData.PlayerParams.GetItemNum(6001);
            NetworkTask.PostPacket(new C2M_GetHitWallAccItem { ItemID = 96000001 });
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6001) == potions + 1, 10), "damage reward");

            // A fight asked for past the end is refused: no battle.
            AfterTheEnd(() =>
            {
                NetworkTask.PostPacket(new C2M_HitWallCreateBattle { lHeroIDs = new[] { Player().Heroes[0].lUniqID, 0L, 0L, 0L } });
                Assert.False(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null, 5), "no battle after the end");
            });
            TakeRankReward(new C2M_GetHitWallData(), () => GeneralWnd<HitWallWnd>.m_Self.m_ClearMainWnd, () => GeneralWnd<HitWallWnd>.m_Self.m_ClearGetRewardSprite.gameObject, 1014);
        }

        // The point collection's window shows three defenders, each with its player's level,
        // for the four places that its party window fills, however few the other players (here none:
        // the player's own party); the first, fought and beaten, gives the reward its panel showed, and
        // twice the points reach the rally's first target (point_collection.xml) and take its reward;
        // the fight over, the place takes its own.
        [Fact]
        public void PointCollectionShowsThreeDefenders()
        {
            long[] heroes = HeroIDs(4);
            // As its map point asks (MapWnd2.DoClickEvent).
            NetworkTask.PostPacket(new C2M_GetPointCollection());
            Assert.True(m_Client.RunUntil(() => GeneralWnd<PointCollectionWnd>.m_Self != null, 10), "point collection");
            PressLater(GeneralWnd<PointCollectionWnd>.m_Self.m_BattleHeroEditBtn);
            Assert.True(m_Client.RunUntil(() => Find<AlertPartyWnd>() != null && Find<AlertPartyWnd>().m_PartyObj != null, 10), "party window");
            for (int i = 0; i < 4; i++)
                m_Client.PickForPlace(Find<AlertPartyWnd>().m_PartyObj, Find<AlertPartyWnd>().m_PartyObj.m_PartyHeroObjs[i], heroes[i]);
            PressLater(MainScreen.self.m_BackKeys.m_BackBtn.gameObject);
            Assert.True(m_Client.RunUntil(() => Find<AlertPartyWnd>() == null, 10), "team kept");
            for (int i = 0; i < 2; i++)
            {
                PointCollectionWnd rally = GeneralWnd<PointCollectionWnd>.m_Self;
                PressLater(rally.m_GetDefBtn);
                Assert.True(m_Client.RunUntil(() => rally.m_DefNameLabel[2].text == "Shopper" && rally.m_DefPointLabel[0].text != string.Empty, 10), "defenders");
                for (int j = 0; j < 3; j++)
                    Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(172) + m_Client.Server.Players.FindByName(rally.m_DefNameLabel[j].text).Level, rally.m_DefRankLabel[j].text);
                string shown = rally.m_DefPointLabel[0].text;
                PressLater(rally.m_DefBtn[0]);
                PressLater(rally.m_StartBattleBtn);
                BattleReportWnd report = Fight();
                Assert.True(m_Client.RunUntil(() => report.m_PvPRankUp.text == shown + " points", 10), "reward shown");
                Assert.True(m_Client.TapTheReportUntil(MainScreen.self.m_BattleWnd, () => MainScreen.self.m_BattleWnd == null && GeneralWnd<PointCollectionWnd>.m_Self != null, 30), "back to the rally");
            }
            uint potions = GData.PlayerParams.GetItemNum(6001);
            Assert.True(GData.PlayerParams.m_MyPointCollectionData.iPoint >= 100, "points");
            PressLater(GeneralWnd<PointCollectionWnd>.m_Self.m_BonusBtn);
            Assert.True(m_Client.RunUntil(() => Find<PointCollectionBonusItemBoard>() != null, 10), "points rewards");
            PressLater(Find<PointCollectionBonusItemBoard>().m_GetRewardBtn);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6001) == potions + 1, 10), "points reward");

            // A fight asked for (as its start button asks) past the end is refused: no battle.
            AfterTheEnd(() =>
            {
                NetworkTask.PostPacket(new C2M_PointCollectionCreateBattle { selete_id = 0 });
                Assert.False(m_Client.RunUntil(() => MainScreen.self.m_BattleWnd != null, 5), "no battle after the end");
            });
            TakeRankReward(new C2M_GetPointCollection(), () => GeneralWnd<PointCollectionWnd>.m_Self.m_ClearMainWnd, () => GeneralWnd<PointCollectionWnd>.m_Self.m_ClearGetRewardSprite.gameObject, 6002);
        }

        // The trial tower's first floor, won (as its party window asks, with two lent heroes),
        // keeps its stars; story B, locked behind it, is bought with points; a star reward gives its item.
        [Fact]
        public void TrialTowerKeepsItsStarsSellsStoryBAndGivesAStarReward()
        {
            // As its map point asks (MapWnd2.GoFromMapPoint).
            NetworkTask.PostPacket(new C2M_GetChallengeMapData { uMapID = 101 });
            Assert.True(m_Client.RunUntil(() => ChallengeWnd.m_Self != null && ChallengeWnd.m_Self.m_NowChallengeMap.uMapID == 1, 10), "trial tower");
            // Its last wave marked a boss's: a challenge has no boss fight data, and the battle still opens.
            uint[] waves = TELRELIN.GameData._CHALLENGEWAVEDATA_.GetMapWaves(1);
            TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._CHALLENGEWAVEDATA_>.GetData(waves[waves.Length - 1]).nIsBoss = 1;
            NetworkTask.PostPacket(new C2M_ChallengeCreateBattle { lHeroXIDs = new uint[] { 1001, 1002, 0, 0 }, aChallengeMap = ChallengeWnd.m_Self.m_NowChallengeMap });
            Fight();
            TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._CHALLENGEWAVEDATA_>.GetData(waves[waves.Length - 1]).nIsBoss = 0;
            BattleWnd battle = MainScreen.self.m_BattleWnd;
            Func<ChallengeMapObj> storyB = () => ChallengeWnd.m_Self == null ? null : ChallengeWnd.m_Self.m_StoryBGrid.GetComponentInChildren<ChallengeMapObj>();
            Func<ChallengeMapObj> tower1 = () => ChallengeWnd.m_Self.m_AllStoryGrid.GetComponentInChildren<ChallengeMapObj>();
            // The report tapped through to the tower again.
            Assert.True(m_Client.TapTheReportUntil(battle, () => storyB() != null && tower1().m_StarPics[0].spriteName == "MissionStar_L", 30), "stars kept");
            Assert.Equal("MissionStar_L", tower1().m_StarPics[1].spriteName);

            int points = Player().FreePoints;
            PressLater(storyB().m_ClickObj);
            Assert.True(m_Client.RunUntil(() => Find<AlertYesNo>() != null, 10), "story B prompt");
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_ChallengeData[101].cBuyFlag == 1, 10), "story B bought");
            Assert.Equal(points - 50, Player().FreePoints);

            int potions = (int)GData.PlayerParams.GetItemNum(6001);
            PressLater(ChallengeWnd.m_Self.m_RewardBtn);
            PressLater(ChallengeWnd.m_Self.m_StarBonusBtn);
            Assert.True(m_Client.RunUntil(() => Find<ChallengeBonusItemBoard>() != null && Find<ChallengeBonusItemBoard>().bGetType == 1, 10), "star rewards");
            Assert.Equal("Claim", Find<ChallengeBonusItemBoard>().m_GetRewardLabel.text);
            PressLater(Find<ChallengeBonusItemBoard>().m_GetRewardBtn);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6001) == potions + 1, 10), "star reward taken");
        }

        // The activity's map point opens its map; its box gives the day's points, with which
        // the first tier of its rewards is taken; its stage won gives more.
        [Fact]
        public void ActivityMapsBoxGivesPointsThatTakeItsReward()
        {
            // A guide that another test left up holds the window back (MainTask.M2C_GetActivityData).
            if (NewHandWnd.m_Self != null)
                UnityEngine.Object.DestroyImmediate(NewHandWnd.m_Self.gameObject);
            // As its map point asks (MapWnd2.DoClickEvent).
            NetworkTask.PostPacket(new C2M_GetActivityData { uActivityID = 1 });
            Assert.True(m_Client.RunUntil(() => GeneralWnd<ActivityMapWnd>.m_Self != null, 10), "activity map");
            PressLater(GeneralWnd<ActivityMapWnd>.m_Self.m_GetBonusBtn);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_MyActivityData.ContainsKey(1) && GData.PlayerParams.m_MyActivityData[1].points == 10, 10), "box points");

            // Opened again, as the window reads the points it opens with.
            NetworkTask.PostPacket(new C2M_GetActivityData { uActivityID = 1 });
            Assert.True(m_Client.RunUntil(() => GeneralWnd<ActivityMapWnd>.m_Self != null && GeneralWnd<ActivityMapWnd>.m_Self.m_MyActivityPoint.text == GData.PlayerParams.m_MyActivityData[1].totalpoints.ToString(), 10), "opened with the points");
            int potions = (int)GData.PlayerParams.GetItemNum(6001);
            PressLater(GeneralWnd<ActivityMapWnd>.m_Self.m_ChangeBonusBtn);
            PressLater(GeneralWnd<ActivityMapWnd>.m_Self.m_OpenChangeBonusWnd);
            Assert.True(m_Client.RunUntil(() => Find<ActivityBounsItemBoard>() != null, 10), "rewards");
            PressLater(Find<ActivityBounsItemBoard>().m_GetRewardBtn);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(6001) == potions + 1, 10), "reward taken");
            Assert.Equal(1L, GData.PlayerParams.m_MyActivityData[1].flag);

            // Its stage (map.xml 901) won the first time with the recommended hero (Corin) adds what GetActivityPoint
            // gives, more than the stage's own points; the report goes back to the window (BattleWnd.PlayAndVerify.cs:171-173).
            long points = GData.PlayerParams.m_MyActivityData[1].points;
            int gained = TELRELIN.GameData.CalculationsData.GetActivityPoint(1, new[] { Player().Heroes[0].uXID }, 0, 901);
            Assert.True(gained > TELRELIN.GameData._MAPDATA_.GetData(901).nActivityPoint, "raised by the recommended hero");
            // Every guide done, so that none comes up on the way back from the report (MainWnd.IsShowNewHand).
            foreach (long flag in Enum.GetValues(typeof(PlayerDBData.NEW_HAND_FLAG)))
                Player().Flag |= flag;
            GData.PlayerParams.m_SelfData.lFlag = Player().Flag;
            Assert.True(HeroLevel(Player().Heroes[0].lUniqID, 30), "hero level");
            NetworkTask.PostPacket(new C2M_CreateBattle { uMapID = 901, lPartyMembers = new[] { Player().Heroes[0].lUniqID } });
            Fight();
            Assert.True(m_Client.TapTheReportUntil(MainScreen.self.m_BattleWnd, () => GeneralWnd<ActivityMapWnd>.m_Self != null && GeneralWnd<ActivityMapWnd>.m_Self.m_MyActivityPoint.text == (points + gained).ToString(), 30), "stage points");
            Assert.Equal(points + gained, GData.PlayerParams.m_MyActivityData[1].totalpoints);
        }

        // The activity's rule button, for an activity whose data names no recommended heroes, shows
        // the rule without the limited-hero block.
        [Fact]
        public void ActivityRuleWithoutRecommendedHeroesShowsTheRule()
        {
            if (NewHandWnd.m_Self != null)
                UnityEngine.Object.DestroyImmediate(NewHandWnd.m_Self.gameObject);
            System.Collections.Generic.List<TELRELIN.GameData._ACTIVITYDATA_> rows = TELRELIN.GameData._ACTIVITYDATA_.GetActivityDataByType(1);
            TELRELIN.GameData._ACTIVITYDATA_[] heroes = rows.FindAll(r => r.eType == TELRELIN.GameData._ACTIVITYDATA_.Type.RECOMMEND_HERO).ToArray();
            rows.RemoveAll(heroes.Contains);
            try
            {
                NetworkTask.PostPacket(new C2M_GetActivityData { uActivityID = 1 });
                Assert.True(m_Client.RunUntil(() => GeneralWnd<ActivityMapWnd>.m_Self != null, 10), "activity map");
                PressLater(GeneralWnd<ActivityMapWnd>.m_Self.m_RuleBtn);
                Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(8920), GeneralWnd<ActivityMapWnd>.m_Self.m_RuleLabel.text);
                Assert.False(GeneralWnd<ActivityMapWnd>.m_Self.m_LimitHeroObj.activeSelf);
            }
            finally
            {
                rows.AddRange(heroes);
            }
        }

        // A bonus that the server has open for an ordinary area (Windy Hills, 2) shows on its button
        // in the map point's area list.
        [Fact]
        public void MapAreaButtonShowsItsAreasOpenBonus()
        {
            ServerSet[] sets = MainScreen.self.m_ServerSet;
            // As M2C_LoadServerSet keeps them.
            MainScreen.self.m_ServerSet = new[] { new ServerSet { uType = (uint)ServerSet.Type.STAGE_MONEY, uArea = 2, lED = DateTime.Now.AddDays(1).Ticks } };
            try
            {
                PressMapPoint(2);
                Assert.True(m_Client.RunUntil(() => Find<MenuBtn01>("99998") != null, 10), "area list");
                Assert.StartsWith(TELRELIN.GameData._STRINGDATA_.GetString(_DBC_STID.MAINTAIN_GOLD), Find<MenuBtn01>("99998").m_ActiveInfo.text);
            }
            finally
            {
                MainScreen.self.m_ServerSet = sets;
            }
        }

        // The casino's point opens its two arenas; the peach tree's point opens the tree,
        // whose watering the server counts and whose peach goes into the bag.
        [Fact]
        public void CasinoOpensItsArenasAndThePeachTreeIsWatered()
        {
            // Both arenas take teams, as the window labels them.
            PressMapPoint(24);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<CasinoWnd>.m_Self != null && GeneralWnd<CasinoWnd>.m_Self.m_ArenaLimit[1].text != string.Empty, 10), "casino");
            Assert.Equal(new[] { 10381u, 10381u }.Select(id => TELRELIN.GameData._STRINGDATA_.GetString(id)), GeneralWnd<CasinoWnd>.m_Self.m_ArenaLimit.Select(l => l.text));

            PressMapPoint(25);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<PeachTreeWnd>.m_Self != null && GData.PlayerParams.m_PeachClientData.uSprinklerStock > 0, 10), "peach tree");
            uint water = GData.PlayerParams.m_PeachClientData.uSprinklerStock;
            PressLater(GeneralWnd<PeachTreeWnd>.m_Self.m_WaterBtn.gameObject);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_PeachClientData.uSprinklerStock == water - 1, 10), "watered");
            Assert.Equal("50%", GeneralWnd<PeachTreeWnd>.m_Self.m_Maturity.text);
            Assert.Equal("20%", GeneralWnd<PeachTreeWnd>.m_Self.m_TreeGrowth.text);
            Assert.Equal("Lv.1", GeneralWnd<PeachTreeWnd>.m_Self.m_TreeLevel.text);
            // Ripe at the second watering, the tree gives a peach, which the client finds in its bag.
            uint peaches = GData.PlayerParams.GetItemNum(701);
            NetworkTask.PostPacket(new C2M_PeachTreeGetWater());
            NetworkTask.PostPacket(new C2M_PeachTreeGetItem());
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.GetItemNum(701) == peaches + 1, 10), "peach");
        }

        // Two teams signed in the first arena open its bets; the bet fights the round, whose
        // result shows its champion, pays the bettor's coins and goes into the casino's history.
        [Fact]
        public void CasinoRoundIsFoughtForABetAndPaysItsCoins()
        {
            GameServerStandIn.Player rival = m_Client.OtherPlayer("rival", "Rival");
            foreach (GameServerStandIn.Player p in new[] { rival, Player() })
                GameServerStandIn.GuildsAndEvents.Answer(new C2M_SignCasinoKnockout { SignBattleTeam = new long[] { p.Heroes[0].lUniqID, 0, 0, 0 } }, p, m_Client.Server.Players);
            Player().Money = 1000;
            PressMapPoint(24);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<CasinoWnd>.m_Self != null && GeneralWnd<CasinoWnd>.m_Self.m_CasinoDatas[0].getStatus(0) == DB_CASINO_SCHEDULE_DATA.Status.BET_TARGET, 10), "bets open");
            CasinoWnd casino = GeneralWnd<CasinoWnd>.m_Self;
            PressLater(casino.m_FirstArenaBtn);
            Assert.True(m_Client.RunUntil(() => casino.m_CompetitionEventArea.activeSelf, 10), "fighters");
            // The player's bet target shows its team's strength as the rally reckons it (PointCollectionWnd.SetStrength).
            PressLater(casino.m_BetChangeTypeBtn);
            Assert.True(m_Client.RunUntil(() => casino.GetComponentsInChildren<BetTargetObj>().Length == 2, 10), "bet targets");
            TELRELIN.Battle.CHero hero = new TELRELIN.Battle.CHero(GData.PlayerParams.GetHeroDataBylUniqID(Player().Heroes[0].lUniqID), TELRELIN.GameData._WORKSHOPDATA_.GetTechBonus(GData.PlayerParams.m_TechDatas.Values.Select(t => t.uTechID).ToArray()), 0, TELRELIN.Battle.BattleCalc.TeamIndex(false));
            Assert.Equal(TELRELIN.GameData._STRINGDATA_.GetString(10341) + TELRELIN.GameData.CalculationsData.GetHeroStrength(hero.nHPMax, hero.nATK, hero.nDEF, hero.nLevel),
                casino.GetComponentsInChildren<BetTargetObj>().Single(t => t.aTargetData.lAid == Player().LoginID).m_BetTargetPower.text);
            NetworkTask.PostPacket(new C2M_GamblerBetEntrant { lBetid = rival.LoginID, nBetNum = 1, playerGamblerData = casino.m_GamblerDatas[0], casinoTimeData = casino.m_CasinoDatas[0] });
            Assert.True(m_Client.RunUntil(() => casino.m_GamblerDatas[0].lBetid == rival.LoginID, 10), "bet");
            PressMapPoint(24);
            Assert.True(m_Client.RunUntil(() => GeneralWnd<CasinoWnd>.m_Self != null && (GeneralWnd<CasinoWnd>.m_Self.m_GamblerDatas[0].cFlag & DB_CASINO_DATA.REWARDED) != 0, 10), "fought");
            casino = GeneralWnd<CasinoWnd>.m_Self;
            PressLater(casino.m_FirstArenaBtn);
            Assert.True(m_Client.RunUntil(() => casino.m_ChampionName.text != string.Empty, 10), "result");
            // The rival's detail in the bracket reads the money bet on it.
            PressLater(casino.m_ShowAllReviewBtn);
            Assert.True(m_Client.Answered(), "bracket");
            PressLater(casino.m_TopEight.First(t => t.m_CasionData != null && t.m_CasionData.lAid == rival.LoginID).m_TargetDetailBtn);
            Assert.Equal("1000", GeneralWnd<TopEightReviewWnd>.m_Self.m_BetTotalPrice.text);
            PressLater(casino.m_GetRewardBtn);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.nCasinoCoin > 0, 10), "coins");
            PressLater(casino.m_RankHistoryBtn);
            Assert.True(m_Client.RunUntil(() => casino.m_NowHistoryLabel.text.EndsWith("(First stage)"), 10), "history");
        }

        // Peaches given to the princess raise her favour and the stat of their gift type; the
        // favour reached opens her quest, which takes its money and gives its item, and the stat
        // reached puts the title on the hero.
        [Fact]
        public void PrincessTakesPeachesClearsHerQuestAndTheHeroTakesItsTitle()
        {
            GameServerStandIn.HeroesAndStages.GiveItem(Player(), 701, 5);
            Player().Money = 1000;
            DB_HERO_DATA hero = GData.PlayerParams.m_HeroDatas.Values.First();
            uint pic = TELRELIN.GameData._HERODATA_.GetData(hero.uXID).uPicid;
            int favour = GData.PlayerParams.m_HeroFeelings.ContainsKey(pic) ? GData.PlayerParams.m_HeroFeelings[pic].iFavorability : 0;
            NetworkTask.PostPacket(new C2M_GivePresentToHero { lGiftXID = 701, uPicXID = pic, iGiftNum = 5 });
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroFeelings.ContainsKey(pic) && GData.PlayerParams.m_HeroFeelings[pic].iFavorability == favour + 50, 10), "present");
            NetworkTask.PostPacket(new C2M_ClearFavorabilityQuest { uPicXID = pic, uQuestID = 9801 });
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroFeelings[pic].uTaskProgres == 1 && GData.PlayerParams.m_SelfData.nMoney == 900, 10), "quest");
            NetworkTask.PostPacket(new C2M_ChangeSpecialName { lHeroID = hero.lUniqID, uSPNameXID = 1 });
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_HeroDatas[hero.lUniqID].uSPNameXID == 1, 10), "title");
            Assert.True(m_Client.RunUntil(() => GData.m_MainPanel.GetComponentsInChildren<AlertWnd>().Any(a => a.m_Text.text == "The title was changed."), 10), "title's note");
        }

        // The main hero's window: the message typed goes with the keyboard's return and is kept.
        [Fact]
        public void MainHeroMessageIsSentOnReturnAndKept()
        {
            MainScreen.self.OpenChangeMainHeroWnd();
            Assert.True(m_Client.RunUntil(() => MainScreen.self.m_ChangeMainHeroWnd != null, 10), "window");
            MainScreen.self.m_ChangeMainHeroWnd.m_Input.text = "Hello";
            MainScreen.self.m_ChangeMainHeroWnd.m_Input.Submit();
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_SelfData.pMessage == "Hello", 10), "message");
            Assert.Equal("Hello", Player().Message);
        }

        // The event window's code tab: a code the server doesn't hold is refused in its own words; the
        // event's code gives its item.
        [Fact]
        public void EventCodeGivesItsItemAndAWrongOneIsRefused()
        {
            uint potions = GData.PlayerParams.FindItem(6001) != null ? GData.PlayerParams.FindItem(6001).uNum : 0;
            TakeVItemWnd.Create("TakeVItemWnd", "ResGUI/EventWnd/").transform.parent = GData.m_MainPanel.transform;
            TakeVItemWnd.m_Self.ObjShow(true);
            TakeVItemWnd.m_Self.m_Input.text = "NOSUCHCODE";
            PressLater(TakeVItemWnd.m_Self.m_OK);
            Assert.True(m_Client.RunUntil(() => GData.m_MainPanel.GetComponentsInChildren<AlertWnd>().Any(a => a.m_Text.text == "That code is wrong."), 10), "refused");
            TakeVItemWnd.m_Self.m_Input.text = "WELCOME2026";
            PressLater(TakeVItemWnd.m_Self.m_OK);
            Assert.True(m_Client.RunUntil(() => GData.m_MainPanel.GetComponentsInChildren<AlertWnd>().Any(a => a.m_Text.text == "Welcome event: you got Potion!"), 10), "given");
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.FindItem(6001) != null && GData.PlayerParams.FindItem(6001).uNum == potions + 1, 10), "item");
        }

        // The quest list's return tab: a player back after a week away finds the return event with the
        // quests and claims its gift once.
        [Fact]
        public void ReturnEventIsListedAndClaimedOnce()
        {
            Player().ReturnTime = DateTime.Now.Ticks;
            int money = Player().Money;
            NetworkTask.PostPacket(new C2M_UpdateQuest { update_type = 1 });
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_BKEvents.ContainsKey(1) && GData.PlayerParams.m_BKEvents[1].cState == (byte)BKEventClient.STATE.COMPLETE, 10), "listed");
            NetworkTask.PostPacket(new C2M_GetEventVitem { uBKEventID = new uint[] { 1 } });
            Assert.True(m_Client.RunUntil(() => GData.PlayerParams.m_BKEvents[1].cState == (byte)BKEventClient.STATE.FINISH, 10), "claimed");
            Assert.Equal(money + 500, GData.PlayerParams.m_SelfData.nMoney);
        }

        // The adventure: the workshop's research of its second slot (its button shown while the next
        // level's row stands) makes the adventure window's count "0/2"; a hero and a place chosen in
        // each slot's window, both heroes are sent at once with the window's send-all ("2/2"), each
        // finished at once for the speed-up's price, and both claimed together, each with the exp of
        // its adventure.
        [Fact]
        public void TwoAdventuresAreSentAtOnceSpedUpAndClaimed()
        {
            // The speed-ups' price in points (the class's other tests spend theirs), the research's money.
            Player().FreePoints = 100;
            Player().Money = 1000;
            long[] heroes = HeroIDs(2);
            MainScreen.self.OpenWorkShopWnd();
            Func<WorkshopObj> caravan = () => GeneralWnd<WorkShopWnd>.m_Self == null ? null : GeneralWnd<WorkShopWnd>.m_Self.m_DragMenuBtns.Find(o => o.m_NAME.text == "Caravan");
            Assert.True(m_Client.RunUntil(() => caravan() != null, 10), "workshop");
            PressLater(caravan().gameObject);
            GameObject research = GeneralWnd<WorkShopWnd>.m_Self.m_WorkShopMenu.m_LevelUpBtn;
            Assert.True(m_Client.RunUntil(() => research.activeInHierarchy, 10), "research button");
            PressLater(research);
            Assert.True(m_Client.RunUntil(() => caravan().m_Level.text == "1", 10), "researched");

            MainScreen.self.OpenAdvantureWnd();
            Func<AdvantureWnd> wnd = () => MainScreen.self.m_AdvantureWnd;
            Assert.True(m_Client.RunUntil(() => wnd() != null && wnd().m_AdvantureNum.text == "0/2", 10), "two slots");
            AdvantureObj[] slots = wnd().AdvantureList.Values.ToArray();
            long[] exp = heroes.Select(id => GData.PlayerParams.m_HeroDatas[id].lExp).ToArray();
            for (int i = 0; i < 2; i++)
            {
                PressLater(slots[i].m_AdvantureSetArea);
                Assert.True(m_Client.RunUntil(() => GeneralWnd<AdvantureSetWnd>.m_Self != null, 10), "slot's window");
                AdvantureSetWnd set = GeneralWnd<AdvantureSetWnd>.m_Self;
                PressLater(set.m_HeroSelect);
                HeroBall_Ver2 ball = null;
                Assert.True(m_Client.RunUntil(() => set.m_HeroSelectWnd != null && (ball = set.m_HeroSelectWnd.m_HeroBallObjList.Find(b => b.m_HeroDBData.lUniqID == heroes[i])) != null, 10), "hero list");
                m_Client.Touch(ball.m_HeroClickObj.gameObject);
                PressLater(set.m_MapObjGrid.GetComponentsInChildren<SelectStageObj>()[i].gameObject);
                PressLater(set.m_OKBtn);
                Assert.True(m_Client.RunUntil(() => GeneralWnd<AdvantureSetWnd>.m_Self == null, 10), "slot set");
            }
            PressLater(wnd().m_AllGoBtn);
            PressLater(Find<AlertYesNo>().m_OK);
            Assert.True(m_Client.RunUntil(() => wnd().m_AdvantureNum.text == "2/2", 10), "both sent");
            foreach (AdvantureObj slot in slots)
            {
                PressLater(slot.m_AddSpeedBtn);
                PressLater(Find<AlertYesNo>().m_OK);
                Assert.True(m_Client.RunUntil(() => slot.m_EndMark.activeSelf, 10), "sped up");
            }
            PressLater(wnd().m_AllGetBtn);
            Assert.True(m_Client.RunUntil(() => wnd().m_AdvantureNum.text == "0/2", 10), "both claimed");
            for (int i = 0; i < 2; i++)
            {
                Assert.False(GData.PlayerParams.m_HeroDatas[heroes[i]].IsAdvanture());
                Assert.True(GData.PlayerParams.m_HeroDatas[heroes[i]].lExp > exp[i]);
            }
        }
    }
}
