using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Oblefen.Tasks;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
    // The player's first scene against the game server stand-in (agent, map and file
    // servers in this process), pressed through the touch screen as the player does.
    [Collection("GData")]
    public class JobsRoleMainScreenTests
    {
        internal static bool RunUntil(Func<bool> done, double seconds = 20)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!done() && DateTime.UtcNow < end)
            {
                PlayerLoopStandIn.RunFrame(1.0f / 30.0f);
                Thread.Sleep(5);
            }
            return done();
        }

        private static void Click(GameObject button)
        {
            Assert.True(RunUntil(() => UIEventListener.Get(button).onClick != null));
            UIEventListener.Get(button).onClick(button);
            PlayerLoopStandIn.RunFrame(1.0f / 30.0f);
        }

        // Presses a button once it is on the screen and its window has hooked it up.
        internal static void Click(string name)
        {
            Assert.True(RunUntil(() => TouchScreen.Find(name) != null && UIEventListener.Get(TouchScreen.Find(name)).onClick != null), name + " is not on the screen");
            TouchScreen.Click(name);
            PlayerLoopStandIn.RunFrame(1.0f / 30.0f);
        }

        // The start up to the title screen, its connection pointed at this test's game server.
        private static void ToTitleScreen(GameServerStandIn.GameServer server)
        {
            PlayerLoopStandIn.Reset();
            Caching.CleanCache();
            FirstScene.Build();
            Assert.True(RunUntil(() => TitleTask.m_TitleWnd != null && TitleTask.m_TitleWnd.gameObject.activeInHierarchy
                && UIEventListener.Get(TitleTask.m_TitleWnd.m_BtnNoAcc).onClick != null, 30));
            TestSupport.PointConnectionsAt(server.AgentPort);
        }

        private static void WithServers(Action<GameServerStandIn.GameServer> job)
        {
            string root = GameServerStandIn.Program.FindRoot();
            string host = "127.0.0.1:" + TestSupport.FreePort(1);
            GameServerStandIn.FileServer files = new GameServerStandIn.FileServer(Path.Combine(root, "002_Oblefen", "Data"));
            GameServerStandIn.GameServer server = new GameServerStandIn.GameServer();
            files.VersionServed = text => server.Version = TELRELIN.Utility.GetMD5Hash(text);
            files.Start(host);
            server.Start(TestSupport.FreePort(3));
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", host);
            try
            {
                job(server);
            }
            finally
            {
                PlayerLoopStandIn.Reset();
                Time.timeScale = 1f;
                Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
                server.Stop();
                files.Stop();
            }
        }

        [Fact]
        public void NewPlayerCreatesRoleThroughTheGuide()
        {
            WithServers(server =>
            {
                ToTitleScreen(server);
                Click("m_BtnNoAcc");
                // A new account has no name yet: the first guide plays, its end opens CreateRoleWnd.
                Click("NewHandWnd(Clone)/m_NextBtn");
                Assert.NotNull(MainScreen.self.m_CreateRoleWnd);
                // The arrows turn the three heroes round to the first again, whose picture keeps its size.
                SelectMainHeroWnd select = MainScreen.self.m_CreateRoleWnd.m_SelectMainHeroWnd;
                float scale = select.m_HeroPic.transform.localScale.x;
                for (int i = 0; i < 3; i++)
                {
                    Click(select.m_NextHeroBtn);
                    Assert.True(RunUntil(() => select.m_EnableBtn.enabled));
                }
                Assert.Equal(scale, select.m_HeroPic.transform.localScale.x);

                Click("m_SelectBtn");
                Assert.True(RunUntil(() => TouchScreen.Find("m_Input") != null));
                Assert.True(TouchScreen.Input("m_Input", "Aria"));
                Click("m_DecideBtn");
                Click("m_OK");
                Assert.True(RunUntil(() => MainScreen.self.m_PlayerName.text == "Aria"));

                GameServerStandIn.Player player = server.Players.Find(GData.PlayerParams.m_SelfData.login_id);
                Assert.Equal("Aria", player.Name);
                Assert.Equal(1003u, GData.PlayerParams.GetMainHero().uXID);
                Assert.True(MainScreen.self.m_CreateRoleWnd == null);
                // The special products (the hero slot, the battle revive) come in this session too.
                Assert.True(RunUntil(() => GData.PlayerParams.GetSpecialProduct(9003) != null && GData.PlayerParams.GetSpecialProduct(9005) != null));

                // With the role made, the guide's next group plays; its end records its flag on the server.
                Assert.True(RunUntil(() => NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_TalkPlayer.m_Comment.text != string.Empty));
                Assert.Equal(2u, NewHandWnd.m_Self.m_Group.Values[0].uGroup);
                Click("NewHandWnd(Clone)/m_NextBtn");
                Assert.True(RunUntil(() => (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS) != 0));
                Assert.True(GData.PlayerParams.CheckNewHandFlag(PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS));

                // The first party edit: the guide's two taps put the main hero in the first place,
                // and the party is saved when the guide moves on to the map.
                AssertGroup(3);
                Click("m_ClickBoxPlayer/m_ClickArea");
                Click("m_ClickBoxPlayer/m_ClickArea");
                Click("NewHandWnd(Clone)/m_NextBtn");
                Click("NewHandWnd(Clone)/m_NextBtn");
                Assert.True(RunUntil(() => player.Party.lMain1 == player.Heroes[0].lUniqID && (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.FIRST_TEAM_EDIT) != 0));

                // The first battle: the training ground, its stage, a helper, and the battle won.
                AssertGroup(4);
                Assert.NotNull(GeneralWnd<MapWnd2>.m_Self);
                Click("m_ClickBoxPlayer/m_ClickArea");
                Click("m_ClickBoxPlayer/m_ClickArea");
                Assert.True(RunUntil(() => GeneralWnd<InviteFriendBattleWnd>.m_Self != null && NewHandWnd.m_Self.m_uPlayIndex == 4));
                Click("NewHandWnd(Clone)/m_NextBtn");
                Assert.True(RunUntil(() => (player.Flag & (long)PlayerDBData.NEW_HAND_FLAG.BATTLE) != 0 && NewHandWnd.m_Self == null));
                Click("m_Grid/1/m_InviteBtn");
                Click("m_GoBattleBtn");
                Assert.True(RunUntil(() => MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.bCanCtrlStart));
                Click(MainScreen.self.m_BattleWnd.m_StartBtn);
                Assert.True(RunUntil(() => MainScreen.self.m_BattleWnd.m_BattleReportWnd != null, 90));
                Assert.True(MainScreen.self.m_BattleWnd.m_BattleReportWnd.m_ptl.bWin);
                BattleWnd battle = MainScreen.self.m_BattleWnd;
                Assert.True(RunUntil(() =>
                {
                    if (battle.m_BattleReportWnd != null)
                        TouchScreen.Click("BattleReportWnd(Clone)");
                    return MainScreen.self.m_BattleWnd == null;
                }));

                // MainBtn: the main window's three guide groups, then the window with its menu.
                Click("MainBtn");
                foreach (uint group in new uint[] { 6, 36, 37 })
                {
                    AssertGroup(group);
                    while (NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group.Values[0].uGroup == group)
                        Click("NewHandWnd(Clone)/m_NextBtn");
                }
                long done = (long)(PlayerDBData.NEW_HAND_FLAG.MAIN_WND | PlayerDBData.NEW_HAND_FLAG.TEACH_DRAW_CARD | PlayerDBData.NEW_HAND_FLAG.FIRST_INVITE_CODE);
                Assert.True(RunUntil(() => (player.Flag & done) == done));
                Assert.True(NewHandWnd.m_Self == null);
                Assert.Equal(5, GeneralWnd<MainWnd>.m_Self.m_MenuBtns.Count);
            });
        }

        private static void AssertGroup(uint group)
        {
            Assert.True(RunUntil(() => NewHandWnd.m_Self != null && NewHandWnd.m_Self.m_Group != null && NewHandWnd.m_Self.m_Group.Values[0].uGroup == group), "guide group " + group);
        }

        [Fact]
        public void MainScreenMenusAnnouncementsSettingsSoundAndLeaderFace()
        {
            WithServers(server =>
            {
                // A player past the first guide groups, whose account the title screen signs in with.
                GameServerStandIn.Player player = server.Players.Login("veteran");
                player.CreateRole("Vet", 1, 1003, server.Players.NextID());
                player.Flag = (long)(PlayerDBData.NEW_HAND_FLAG.CREATE_ROLE_SUCCESS | PlayerDBData.NEW_HAND_FLAG.FIRST_TEAM_EDIT
                    | PlayerDBData.NEW_HAND_FLAG.BATTLE | PlayerDBData.NEW_HAND_FLAG.MAIN_WND
                    | PlayerDBData.NEW_HAND_FLAG.TEACH_DRAW_CARD | PlayerDBData.NEW_HAND_FLAG.FIRST_INVITE_CODE);
                // Today's gifts were given, so the main window opens on the announcements.
                player.DailyGiftTime = DateTime.Now.Ticks;
                DB_HERO_DATA second = new DB_HERO_DATA { lUniqID = server.Players.NextID(), uXID = 1001, nLevel = 1, lAccID = player.LoginID };
                player.Heroes.Add(second);
                string account = PlayerPrefs.GetString("ESTSAccountToken1");
                float bgm = PlayerPrefs.GetFloat("BGMValue", 1f);
                float se = PlayerPrefs.GetFloat("SEValue", 0f);
                PlayerPrefs.SetString("ESTSAccountToken1", "veteran");
                PlayerPrefs.SetFloat("BGMValue", 1f);
                PlayerPrefs.SetFloat("SEValue", 0f);
                try
                {
                    DB_Announces_DATA notice = new DB_Announces_DATA();
                    notice.uID = 7;
                    notice.pTitle = "Maintenance";
                    notice.pContent = "Servers rest at dawn.";
                    notice.uFlag = DB_Announces_DATA.WEEK | DB_Announces_DATA.TOP;
                    server.Announces.Add(notice);
                    DB_MARQUEE_DATA line = new DB_MARQUEE_DATA();
                    line.cType = (byte)DB_MARQUEE_DATA.MARQUEE_TYPE.IMPORTANT;
                    line.lCreateTime = DateTime.Now.Ticks;
                    line.pContent = "Double drops today";
                    server.Marquees.Add(line);

                    ToTitleScreen(server);
                    Click("m_BtnNoAcc");
                    // The main screen with the player's data, the day's announcements and the marquee.
                    Assert.True(RunUntil(() => MainScreen.self != null && MainScreen.self.m_AnnounceWnd != null && MainScreen.self.m_AnnounceWnd.m_DragMenuBtns.Count > 0
                        && GeneralWnd<MarqueeWnd>.m_Self.gameObject.activeInHierarchy && GeneralWnd<MarqueeWnd>.m_Self.m_LabelMarquee.text != string.Empty));
                    Assert.Equal("Vet", MainScreen.self.m_PlayerName.text);
                    Assert.Equal("Maintenance", MainScreen.self.m_AnnounceWnd.m_DragMenuBtns[0].m_LabelTitle.text);
                    Assert.Equal("Double drops today", GeneralWnd<MarqueeWnd>.m_Self.m_LabelMarquee.text);
                    Assert.Equal("05_lvup_take01", GData.soundManager.BgmPlayer.sldata.name);
                    Assert.True(GData.soundManager.BgmPlayer.SoundSource.isPlaying);

                    // The side menu, its settings button, and the BGM switch turned off: the music
                    // falls silent and the setting is kept when the window closes.
                    Click("MenuBtn");
                    SmallHexAgonObj setting = GeneralWnd<MenuInfo>.m_Self.m_MenuBtns.Find(b => b.m_Type == SmallHexAgonObj.TYPE.SETTING);
                    Click(setting.gameObject);
                    Click("SystemSettingWnd(Clone)/BGMValue/m_OffArea");
                    Assert.Equal(0f, GData.soundManager.BgmPlayer.SoundSource.volume);
                    // The sound effects switch, off by default, turned on.
                    Click("SystemSettingWnd(Clone)/SEValue/m_OnArea");
                    Assert.Equal(1f, GData.soundManager.SoundVolume);
                    Click("m_BackBtn");
                    Assert.True(SystemSettingWnd.m_Self == null);
                    Assert.Equal(0f, PlayerPrefs.GetFloat("BGMValue", 1f));
                    Assert.Equal(1f, PlayerPrefs.GetFloat("SEValue", 0f));

                    // Back from the announcements to the main window and its menu.
                    Click("m_BackBtn");
                    Assert.True(RunUntil(() => GeneralWnd<MainWnd>.m_Self != null && GeneralWnd<MainWnd>.m_Self.m_HeroNameLabel.text == "Corin"));
                    Assert.Equal(5, GeneralWnd<MainWnd>.m_Self.m_MenuBtns.Count);

                    // The leader face: another hero of the list becomes the leader.
                    Click("m_LeaderFaceBtn");
                    Click("m_OpenSelectHeroWndBtn");
                    Click("m_HeroArea/" + second.lUniqID + "/m_HeroClickObj");
                    Assert.True(RunUntil(() => MainScreen.self.m_LeaderFace.spriteName == "11001"));
                    Assert.True(second.IsMainHero());
                    Assert.Same(GData.PlayerParams.GetMainHero(), GData.PlayerParams.m_HeroDatas[second.lUniqID]);

                    // MapBtn pressed while the main window's menu still slides in: the back key then
                    // takes the map back to the main window.
                    Click("MapBtn");
                    Click("MainBtn");
                    Click("MapBtn");
                    Assert.True(RunUntil(() => GeneralWnd<MapWnd2>.m_Self != null && GeneralWnd<MainWnd>.m_Self == null));
                    Input.keyDown = KeyCode.Escape;
                    Assert.True(RunUntil(() => GeneralWnd<MainWnd>.m_Self != null));
                }
                finally
                {
                    PlayerPrefs.SetString("ESTSAccountToken1", account);
                    PlayerPrefs.SetFloat("BGMValue", bgm);
                    PlayerPrefs.SetFloat("SEValue", se);
                }
            });
        }
    }
}
