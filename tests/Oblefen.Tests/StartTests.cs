/*
 * Serves the game's Data folder from a local file server on a free loopback port, then builds the
 * first scene and runs frames until startup reaches the title screen. The loop stops once the
 * start state reads "WayToGo", the title window is active and a connection is set, and the asserts
 * then check each of these. The finally block undoes the shared state so later tests in the
 * collection start clean.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Oblefen.Tasks;
using TELRELIN.Tasks.Base;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
    // The start: the player's first scene, served Data/ by the game server stand-in's
    // file server, runs through frames to the title screen.
    [Collection("GData")]
    public class StartTests
    {
        [Fact]
        public void FirstSceneRunsToTitleScreen()
        {
            string root = GameServerStandIn.Program.FindRoot();
            // Port 0 makes the OS pick a free port, which is read and then released so the file
            // server can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string host = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            GameServerStandIn.FileServer files = new GameServerStandIn.FileServer(Path.Combine(root, "002_Oblefen", "Data"));
            files.Start(host);
            Environment.SetEnvironmentVariable("UNITY_WWW_HOST", host);
            try
            {
                // Clears leftover player-loop state and cached downloads from earlier runs.
                PlayerLoopStandIn.Reset();
                Caching.CleanCache();
                GameMainObject main = FirstScene.Build();
                // The start state is private, so it is read by reflection and compared by its enum
                // name.
                FieldInfo state = typeof(GameMainObject).GetField("m_StartState", BindingFlags.Instance | BindingFlags.NonPublic);

                DateTime end = DateTime.UtcNow.AddSeconds(30);
                // The limit is 30 seconds; each pass advances one 1/30 s frame, then sleeps 5 ms.
                while (DateTime.UtcNow < end && !(state.GetValue(main).ToString() == "WayToGo" && TitleTask.m_TitleWnd != null && TitleTask.m_TitleWnd.gameObject.activeInHierarchy && TitleWnd.m_CurrentConnection != null))
                {
                    PlayerLoopStandIn.RunFrame(1.0f / 30.0f);
                    Thread.Sleep(5);
                }

                Assert.Equal("WayToGo", state.GetValue(main).ToString());
                Assert.Same(TitleTask.m_TitleTask, GData.GetTask(TaskType.TitleTask));
                Assert.True(TitleTask.m_TitleWnd.gameObject.activeInHierarchy);
                Assert.Equal("127.0.0.1", TitleWnd.m_CurrentConnection.pIP);
            }
            finally
            {
                PlayerLoopStandIn.Reset();
                // The version hash that the start kept would make a later map login reload the patch.
                TELRELIN.GameData._VERSION_.g_Version = string.Empty;
                TELRELIN.GameData._GAMEDATA_.g_AssetVersion = null;
                Environment.SetEnvironmentVariable("UNITY_WWW_HOST", null);
                files.Stop();
            }
        }
    }
}
