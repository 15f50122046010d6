using Oblefen.Tasks;
using TELRELIN.Data;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.NetworkTasks;
using TELRELIN.Tasks;
using UnityEngine;
using Xunit;

namespace Oblefen.Tests
{
    // Jobs 13 to 17: a window's reply comes in through the network task as the program joins it,
    // goes through MainTask's (or C2BTask's) handler, and lands in GData.PlayerParams and the window.
    [Collection("GData")]
    public class JobsGuildEventTests
    {
        private static NetworkTask LoggedInClient()
        {
            PlayerLoopStandIn.Reset();
            GData.taskScheduler = new TaskScheduler(null);
            GData.taskScheduler.Awake();
            GData.dataLoadManager = new GameObject("GameMainObject").AddComponent<DataLoadManager>();
            GData.PlayerParams = new PlayerParams();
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
    }
}
