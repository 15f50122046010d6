/*
 * Drives many simulated game clients from one Unity scene, first against an account server and
 * then against a map server. Pressing Begin reads the address, account prefix and client count
 * from input fields. It then builds one DummyClient per index, keyed by the same number as its
 * TcpEndPoint ID. Each frame, Update calls Think on every endpoint, and about five times a second
 * it picks one random client: an idle one starts the account login, and a ready one asks for
 * casino data. Replies from every endpoint go through OnRecvBinary into one multicast delegate
 * whose handlers each act only on their own protocol ID. Login therefore advances through
 * callbacks: account login, entry-world reply, map connect, map login, optional role creation,
 * main window data, then ready.
 */
using UnityEngine;
using TELRELIN.Network;
using TELRELIN.Network.Protocols;
using System.Collections.Generic;
using Oblefen.Tasks;
using System;
using System.Linq;
using ProtocolID = TELRELIN.Network.ProtocolID;

/// <summary>
/// Unity calls Start once and Update every frame. The public GameObject fields must be assigned in
/// the scene, because Start, OnClickBegin, Update and ShowLog read components from them directly.
/// </summary>
public class TestObject : MonoBehaviour
{
    /// <summary>
    /// Per-client state for one simulated player. There is one instance in m_DummyClientList for
    /// each index from 0 to the client count minus one, and every callback finds it again through
    /// its endpoint's ID.
    /// </summary>
    [System.Serializable]
    class DummyClient
    {
        /// <summary>
        /// Replaced with a fresh endpoint after a failed account connect and on every map connect,
        /// so Update's Think calls reach the endpoint currently in use.
        /// </summary>
        public TcpEndPoint m_tcpEndPoint;
        /// <summary>
        /// The login ID and the verify string below come from the entry-world reply and are sent
        /// again on every map reconnect.
        /// </summary>
        public long m_loginID;
        public string m_Verify;
        /// <summary>
        /// The map address and port also come from the entry-world reply; ConnectToMap casts the
        /// port to ushort.
        /// </summary>
        public string m_MapIP;
        public int m_MapPort;
        /// <summary>
        /// Update counts clients in ready and chooses work from this value. Only nothing and ready
        /// trigger sends there; clients still connecting are skipped.
        /// </summary>
        public networkStatus m_networkStatus;
        /// <summary>
        /// Local copy of the player's data, filled from the map login, main window, draw card,
        /// message change and resource replies. The draw-card sends read money, points and link
        /// from it.
        /// </summary>
        public TELRELIN.Data.PlayerParams m_playerParams = new TELRELIN.Data.PlayerParams();
        /// <summary>
        /// Set only when the battle-server login reply arrives; SendC2B_SignUp posts through it, so
        /// that reply must come first.
        /// </summary>
        public C2BTask m_C2BTask;
        /// <summary>
        /// Set when a fire-hero request goes out and cleared by its reply, so a client has at most
        /// one fire-hero request open.
        /// </summary>
        public bool isSendingProtocol;
        public bool isSignUpImmediate;
        /// <summary>
        /// Set once the casino sign-up has been sent; after that Update stops asking this client
        /// for casino data.
        /// </summary>
        public bool isSiupUpCasino;
        /// <summary>
        /// Set when a boss-fight data reply arrives.
        /// </summary>
        public bool isBossfight;
        /// <summary>
        /// Progress moves from nothing to connectingToAcc, then connectingToMap, then ready.
        /// Only a failed account connect moves a client back to nothing.
        /// </summary>
        public enum networkStatus
        {
            nothing,
            connectingToAcc,
            connectingToMap,
            ready
        }
    }

    /// <summary>
    /// Protocol IDs that the handlers compare with the ID unpacked from each packet. A packet whose
    /// ID matches none of them is ignored by every handler.
    /// </summary>
    const int PACKET_A2C_ENTRYWORLD = -1977335672;
    const int PACKET_M2C_MAPLOGIN = 1485649646;
    const int PACKET_M2C_BSERVER_LOGIN = 2129165159;
    const int PACKET_M2C_CREATEROLE = -219925326;
    const int PACKET_M2C_LOADMAINWNDDATE = -720427049;
    const int PACKET_M2C_DRAWCARD = 1193761805;
    const int PACKET_M2C_CHANGEMESSAGE = 1686199877;
    const int PACKET_M2C_GETBOSSFIGHTDATA = 1230936329;
    const int PACKET_M2C_GETCASINOGAMBLERDATA = -565665374;
    const int PACKET_M2C_FIREHERO = -764613385;
    const int PACKET_M2C_DELETEHERO = -938094345;
    const int PACKET_M2C_ACCRESDATA = -1384252867;

    /// <summary>
    /// Defaults only; OnClickBegin replaces both with the input-field text.
    /// </summary>
    public string m_AccountIP = "127.0.0.1";
    public string m_Prefix = "A_FYBOT";

    /// <summary>
    /// The first three hold the inputs read by OnClickBegin, m_Begin is the start button, and the
    /// last two are labels for the latest log line and the ready count.
    /// </summary>
    public GameObject m_IP;
    public GameObject m_AccPrefix;
    public GameObject m_MaxConn;
    public GameObject m_Begin;
    public GameObject m_DebugLabel;
    public GameObject m_CurrentAliveUser;

    /// <summary>
    /// Account name for each client, indexed by the same number as the client's dictionary key and
    /// endpoint ID.
    /// </summary>
    string[] m_testAccounts;
    /// <summary>
    /// Keyed by endpoint ID. It stays empty until Begin succeeds, which keeps Update idle.
    /// </summary>
    Dictionary<ulong, DummyClient> m_DummyClientList = new Dictionary<ulong, DummyClient>();

    /// <summary>
    /// Client count, and also the exclusive upper bound for the random pick in Update, so every
    /// pick lands on an existing key.
    /// </summary>
    public int m_MaxConnect = 500;
    int m_NowConnect = 0;
    /// <summary>
    /// Time of the last random pick in milliseconds since 1970 UTC. Starting at 0 makes the first
    /// Update after Begin pick at once.
    /// </summary>
    double m_LastSendTestPacketTime = 0;
    System.Random m_randomGen = new System.Random();

    /// <summary>
    /// Signature shared by all receive handlers; each gets the sending endpoint, the unpacked ID
    /// and the full packet bytes.
    /// </summary>
    delegate void HandleProtocolMethod(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData);
    /// <summary>
    /// Multicast delegate: each received packet is passed to every subscribed handler in
    /// subscription order.
    /// </summary>
    HandleProtocolMethod m_ProtocolHandler;

    /// <summary>
    /// Hooks the Begin button and subscribes the twelve receive handlers. OnRecvBinary invokes the
    /// delegate directly, so these subscriptions must exist before any client connects, and Start
    /// runs before Begin can be clicked.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_Begin).onClick = OnClickBegin;

        m_ProtocolHandler += ReceiveA2C_EntryWorld;
        m_ProtocolHandler += ReceiveM2C_MapLogin;
        m_ProtocolHandler += ReceiveM2C_CreateRole;
        m_ProtocolHandler += ReceiveM2C_LoadMainWndData;
        m_ProtocolHandler += ReceiveM2C_AccResData;
        m_ProtocolHandler += ReceiveM2C_DrawCard;
        m_ProtocolHandler += ReceiveM2C_ChangeMessage;
        m_ProtocolHandler += ReceiveM2C_DeleteHero;
        m_ProtocolHandler += ReceiveM2C_FireHero;
        m_ProtocolHandler += ReceiveM2C_BServer_Login;
        m_ProtocolHandler += ReceiveM2C_GetCasinoGamblerData;
        m_ProtocolHandler += ReceiveM2C_GetBossFightData;

        m_IP.SetActive(true);
        m_AccPrefix.SetActive(true);
        m_MaxConn.SetActive(true);
        m_Begin.SetActive(true);
    }

    void Update()
    {
        // Before Begin there are no clients, so there is nothing to pump or pick.
        if (m_DummyClientList.Count() <= 0)
            return;

        int nReadyDummyCount = 0;

        foreach (var item in m_DummyClientList)
        {
            // Think runs on every client's current endpoint each frame, whatever state the client
            // is in.
            item.Value.m_tcpEndPoint.Think();

            if (item.Value.m_networkStatus == DummyClient.networkStatus.ready)
            {
                nReadyDummyCount++;
            }
        }

        m_CurrentAliveUser.GetComponent<UILabel>().text = nReadyDummyCount.ToString();

        // Milliseconds since the Unix epoch as a double, used only to space out the random picks.
        var currentUnixTimeStamp = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;

        // At most one pick per frame and at least 200 ms apart, so about five picks a second. With
        // 500 clients, a given client is picked on average once every 100 seconds.
        if (currentUnixTimeStamp - m_LastSendTestPacketTime > 200)
        {
            m_LastSendTestPacketTime = currentUnixTimeStamp;

            // Next's upper bound is exclusive: with m_MaxConnect of 500 the ID runs from 0 to 499,
            // matching the keys built in OnClickBegin.
            int tcpEndPointID = m_randomGen.Next(0, m_MaxConnect);

            // Idle clients start the account login, and ready clients without a casino sign-up ask
            // for casino data. Clients in either connecting state are left alone this round.
            if (m_DummyClientList[(ulong)tcpEndPointID].m_networkStatus == DummyClient.networkStatus.nothing)
            {
                ConnectToAccount((ulong)tcpEndPointID);
            }
            else if (m_DummyClientList[(ulong)tcpEndPointID].m_networkStatus == DummyClient.networkStatus.ready)
            {
                // The casino flag is set only when the reply arrives, so a ready client picked
                // again before then sends another request.
                if (!m_DummyClientList[(ulong)tcpEndPointID].isSiupUpCasino)
                    SendC2M_GetCasinoGamblerData((ulong)tcpEndPointID);
            }


        }
    }


    /// <summary>
    /// Reads the settings, hides the inputs and builds the clients. No connection starts here;
    /// connections begin from Update's random picks.
    /// </summary>
    void OnClickBegin(GameObject obj)
    {

        m_AccountIP = m_IP.GetComponent<UIInput>().text;
        m_Prefix = m_AccPrefix.GetComponent<UIInput>().text;
        // Convert.ToInt32 throws a FormatException when the text is not a number.
        m_MaxConnect = Convert.ToInt32(m_MaxConn.GetComponent<UIInput>().text);

        // An empty address or prefix, or a count of zero, returns early and leaves the inputs
        // visible so they can be changed.
        if(m_AccountIP == string.Empty || m_Prefix == string.Empty || m_MaxConnect == 0)
            return;

        m_Begin.SetActive(false);
        m_IP.SetActive(false);
        m_AccPrefix.SetActive(false);
        m_MaxConn.SetActive(false);

        m_testAccounts = new string[m_MaxConnect];

        for (int i = 0; i < m_MaxConnect; i++)
        {
            // For example, prefix A_FYBOT and i of 3 give the account A_FYBOT3.
            m_testAccounts[i] = string.Format("{0}{1}", m_Prefix, i);
            DummyClient dummyClient = new DummyClient();
            dummyClient.m_tcpEndPoint = new TcpEndPoint();
            // The endpoint ID doubles as the dictionary key, which is how every callback finds its
            // client from the sender.
            dummyClient.m_tcpEndPoint.ID = (ulong)i;
            m_DummyClientList[dummyClient.m_tcpEndPoint.ID] = dummyClient;
        }
    }

    #region account
    // call back of connect
    public void OnConnectedToAcc(object sender, ConnectedEventArgs e)
    {
        // The account connect callback logs in once connected. On failure the client gets a fresh
        // endpoint and goes back to nothing, so a later pick in Update tries again.
        TcpEndPoint endPoint = (TcpEndPoint)sender;
        if (e.result == ConnectedResult.Success)
        {
            SendC2A_Login(endPoint.ID);
        }
        else
        {
            DummyClient dummyClient = m_DummyClientList[endPoint.ID];
            // The fresh endpoint has none of the handlers attached to the failed one;
            // ConnectToAccount attaches them again on the next try.
            dummyClient.m_tcpEndPoint = new TcpEndPoint();
            dummyClient.m_tcpEndPoint.ID = endPoint.ID;
            dummyClient.m_networkStatus = DummyClient.networkStatus.nothing;
        }
    }

    // call back of disconnect
    public void OnDisconnectFromAcc(object sender, DisconnectedEventArgs e)
    {
    }


    // call back of recv data
    public void OnRecvBinary(object sender, BinaryReceivedEventArgs e)
    {
        // The ID is read from the raw bytes, and the whole buffer is passed on, so each handler's
        // Unpack works on the complete packet.
        ProtocolBase protocol = new ProtocolBase();
        protocol.ID = ProtocolBase.UnpackProtocolID(e.binary);
        protocol.Data = e.binary;
        TcpEndPoint endpo = (TcpEndPoint)sender;

        // Every handler sees every packet and does nothing unless the ID is its own.
        m_ProtocolHandler.Invoke(endpo, protocol.ID, protocol.Data);
    }

    public void OnException(object sender, ExceptionEventArgs e)
    {
    }

    /// <summary>
    /// Called from Update only for clients in nothing. Such a client holds either the endpoint made
    /// in OnClickBegin or a fresh one from a failed connect, so handlers are attached once per
    /// endpoint.
    /// </summary>
    void ConnectToAccount(ulong nTcpEndPointID)
    {

        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        dummyClient.m_tcpEndPoint.Connected += OnConnectedToAcc;
        dummyClient.m_tcpEndPoint.BinaryReceived += OnRecvBinary;
        dummyClient.m_tcpEndPoint.Excepted += OnException;
        dummyClient.m_tcpEndPoint.Disconnected += OnDisconnectFromAcc;

        // The account server port is the setting OBLEFEN_GAME_PORT (default 19100). The last
        // argument is passed to StartConnect as 10000.
        dummyClient.m_tcpEndPoint.StartConnect(this.m_AccountIP, ushort.Parse(Environment.GetEnvironmentVariable("OBLEFEN_GAME_PORT") ?? "19100"), 10000);
        // The state changes right after StartConnect, so later picks in Update skip this client
        // while it connects.
        dummyClient.m_networkStatus = DummyClient.networkStatus.connectingToAcc;
    }

    /// <summary>
    /// Sent from the account connect callback. The account name is the one built for this index in
    /// OnClickBegin, and the other fields are fixed values.
    /// </summary>
    void SendC2A_Login(ulong nTcpEndPointID)
    {
        TELRELIN.Network.Protocols.GameClient.GameServer.C2A_Login login = new TELRELIN.Network.Protocols.GameClient.GameServer.C2A_Login();
        login.pAccount = m_testAccounts[nTcpEndPointID];
        login.uVersion = 54;
        login.pTime = string.Empty;
        login.pTicket = string.Empty;
        login.cSubSet = 0;
        login.login_id = 0;
        login.pVerify = string.Empty;
        login.bReconnect = false;
        login.pMobileAccount = string.Empty;
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        dummyClient.m_tcpEndPoint.SendProtocol(login);
        ShowLog(nTcpEndPointID, "SendC2A_Login and Account is:" + login.pAccount);
    }

    /// <summary>
    /// The account server's reply carries the map address, port, verify string and login ID. All
    /// four are stored on the client before switching to the map server, because a map reconnect
    /// reuses them.
    /// </summary>
    void ReceiveA2C_EntryWorld(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_A2C_ENTRYWORLD)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.A2C_EntryWorld entryWorld = new TELRELIN.Network.Protocols.GameClient.GameServer.A2C_EntryWorld();
            entryWorld.Unpack(ptcData);

            DummyClient dummyClient = m_DummyClientList[endPoint.ID];
            dummyClient.m_MapIP = entryWorld.pIP;
            dummyClient.m_MapPort = entryWorld.wPort;
            dummyClient.m_Verify = entryWorld.pVerify;
            dummyClient.m_loginID = entryWorld.login_id;

            // ConnectToMap replaces m_tcpEndPoint, so from here on Update's Think calls go to the
            // map endpoint.
            ConnectToMap(endPoint.ID);
        }
    }
    #endregion

    #region map

    /// <summary>
    /// A failed map connect retries at once with a new endpoint, unlike the account path, which
    /// waits for a later random pick.
    /// </summary>
    public void OnConnectedToMap(object sender, ConnectedEventArgs e)
    {
        TcpEndPoint endPoint = (TcpEndPoint)sender;
        if (e.result == ConnectedResult.Success)
        {
            SendC2M_RequestMapLogin(endPoint.ID);
        }
        else
        {
            ConnectToMap(endPoint.ID);
        }
    }

    /// <summary>
    /// A disconnect from the map server reconnects, and the client leaves ready. It then no longer
    /// counts as alive or gets picked for casino work until main window data arrives again.
    /// </summary>
    public void OnDisconnectFromMap(object sender, DisconnectedEventArgs e)
    {
        TcpEndPoint endPoint = (TcpEndPoint)sender;
        ConnectToMap(endPoint.ID);
    }

    /// <summary>
    /// Exceptions reconnect the same way as disconnects.
    /// </summary>
    public void OnExceptionFromMap(object sender, ExceptionEventArgs e)
    {
        TcpEndPoint endPoint = (TcpEndPoint)sender;
        ConnectToMap(endPoint.ID);
    }

    /// <summary>
    /// Builds a new endpoint each time and attaches the map handlers. It sets the ID before
    /// connecting so callbacks can find the client, then marks the client connectingToMap.
    /// </summary>
    void ConnectToMap(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        dummyClient.m_tcpEndPoint = new TcpEndPoint();
        dummyClient.m_tcpEndPoint.Connected += OnConnectedToMap;
        dummyClient.m_tcpEndPoint.BinaryReceived += OnRecvBinary;
        dummyClient.m_tcpEndPoint.Excepted += OnExceptionFromMap;
        dummyClient.m_tcpEndPoint.Disconnected += OnDisconnectFromMap;
        dummyClient.m_tcpEndPoint.ID = nTcpEndPointID;
        dummyClient.m_tcpEndPoint.StartConnect(dummyClient.m_MapIP, (ushort)dummyClient.m_MapPort, 10000);
        dummyClient.m_networkStatus = DummyClient.networkStatus.connectingToMap;
    }

    /// <summary>
    /// Logs in to the map server with the login ID and verify string from the entry-world reply;
    /// the notify token is sent as a new, unfilled object.
    /// </summary>
    void SendC2M_RequestMapLogin(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MapLogin login = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_MapLogin();
        login.login_id = dummyClient.m_loginID;
        login.pVerify = dummyClient.m_Verify;
        login.notify_token = new TELRELIN.Network.Protocols.GameClient.GameServer.DB_NotifyToken();

        dummyClient.m_tcpEndPoint.SendProtocol(login);
        ShowLog(nTcpEndPointID, "SendC2M_RequestMapLogin LoginID:" + login.login_id + " And verify:" + login.pVerify);
    }

        /// <summary>
        /// Self data from the reply decides the next step. An empty name means no role yet, so a
        /// role is created first; otherwise main window data is requested straight away.
        /// </summary>
        void ReceiveM2C_MapLogin(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
        {
            if ((int)ptcID == PACKET_M2C_MAPLOGIN)
            {
                TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MapLogin mapLogin = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_MapLogin();
                mapLogin.Unpack(ptcData);

                DummyClient dummyClient = m_DummyClientList[endPoint.ID];
                dummyClient.m_playerParams.LoadSelfData(mapLogin.SelfData);

                // Only an empty string takes the create-role path; any other name, null included,
                // goes to main window data.
                if (dummyClient.m_playerParams.m_SelfData.pName == string.Empty)
                {
                    SendC2M_CreateRole(endPoint.ID);
                }
                else
                {
                    SendC2M_LoadMainWndData(endPoint.ID);
                }
            }
        }

    /// <summary>
    /// Asks the map server for battle-server access; the reply is handled by
    /// ReceiveM2C_BServer_Login.
    /// </summary>
    void SendC2M_BServer_Login(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];

        var send2BServerTask = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_BServer_Login();
        dummyClient.m_tcpEndPoint.SendProtocol(send2BServerTask);
    }

    /// <summary>
    /// Registers a new C2BTask with GData, reads a task of that type back from GData and keeps it
    /// on the client. It then gives that task the battle server address and port from the reply.
    /// </summary>
    void ReceiveM2C_BServer_Login(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_BSERVER_LOGIN)
        {
            var proM_BServer_Login = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_BServer_Login();
            proM_BServer_Login.Unpack(ptcData);

            DummyClient dummyClient = m_DummyClientList[endPoint.ID];

            GData.AddTask(new Oblefen.Tasks.C2BTask(50));
            Oblefen.Tasks.C2BTask c2bTask = (Oblefen.Tasks.C2BTask)GData.GetTask(TELRELIN.Tasks.Base.TaskType.C2BTask);
            dummyClient.m_C2BTask = c2bTask;
            c2bTask.SetData(proM_BServer_Login.pbattleIP, proM_BServer_Login.wbattlePort, true);
        }
    }

    /// <summary>
    /// Posts a PvP sign-up with four zero hero IDs and the client's login ID through the battle
    /// task. m_C2BTask is set only by the battle-server login reply, so that reply must already
    /// have arrived.
    /// </summary>
    void SendC2B_SignUp(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2B_PVP_SignUp signUpProtocol = new TELRELIN.Network.Protocols.GameClient.GameServer.C2B_PVP_SignUp();
        signUpProtocol.lHeroID = new long[4] { 0, 0, 0, 0 };
        signUpProtocol.aid = dummyClient.m_loginID;
        signUpProtocol.bIsFakeData = true;

        dummyClient.m_C2BTask.m_C2BNetworkTask.PostPacket(signUpProtocol);
    }

    /// <summary>
    /// The role name is prefix, index and NAME, for example A_FYBOT7NAME for client 7. It is also
    /// written into the local self data right after sending.
    /// </summary>
    void SendC2M_CreateRole(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CreateRole createrRole = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_CreateRole();
        createrRole.pName = this.m_Prefix + nTcpEndPointID.ToString() + "NAME";
        createrRole.cSex = 1;
        dummyClient.m_tcpEndPoint.SendProtocol(createrRole);
        dummyClient.m_playerParams.m_SelfData.pName = createrRole.pName;
        ShowLog(nTcpEndPointID, "SendC2M_CreateRole");
    }

    /// <summary>
    /// The reply is unpacked but not inspected: any create-role reply moves the client on to main
    /// window data.
    /// </summary>
    void ReceiveM2C_CreateRole(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_CREATEROLE)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateRole createRole = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_CreateRole();
            createRole.Unpack(ptcData);
            SendC2M_LoadMainWndData(endPoint.ID);
        }
    }

    #endregion

    #region loadMainWnd
    /// <summary>
    /// Last request of the login chain; both the existing-role path and the new-role path end here.
    /// </summary>
    void SendC2M_LoadMainWndData(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_LoadMainWndData loadWnd = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_LoadMainWndData();
        dummyClient.m_tcpEndPoint.SendProtocol(loadWnd);
        ShowLog(nTcpEndPointID, "SendC2M_LoadMainWndData");
    }

    /// <summary>
    /// This is the only place a client becomes ready. Hero data from the reply is loaded before the
    /// state changes, so a ready client has hero data for later requests such as firing a hero.
    /// </summary>
    void ReceiveM2C_LoadMainWndData(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_LOADMAINWNDDATE)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_LoadMainWndData loadMain = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_LoadMainWndData();
            loadMain.Unpack(ptcData);
            DummyClient dummyClient = m_DummyClientList[endPoint.ID];
            dummyClient.m_playerParams.LoadHeroData(loadMain.HeroDats);
            dummyClient.m_networkStatus = DummyClient.networkStatus.ready;

        }
    }
    #endregion

    #region drawCard
    /// <summary>
    /// Sends only when local money is at least 1000. Below that, nothing is sent or logged.
    /// </summary>
    private void sendC2M_DrawCardByMoney(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        if (dummyClient.m_playerParams.m_SelfData.nMoney >= 1000)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard drawCard = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard();
            drawCard.cType = (byte)TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_MONEY;
            dummyClient.m_tcpEndPoint.SendProtocol(drawCard);
            ShowLog(nTcpEndPointID, "sendC2M_DrawCardByMoney");
        }
    }

    /// <summary>
    /// Sends only when GetPoints returns more than zero.
    /// </summary>
    private void sendC2M_DrawCardByPoint(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        if (dummyClient.m_playerParams.GetPoints() > 0)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard drawCard = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard();
            drawCard.cType = (byte)TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_POINT;
            dummyClient.m_tcpEndPoint.SendProtocol(drawCard);
            ShowLog(nTcpEndPointID, "sendC2M_DrawCardByPoint");
        }
    }

    /// <summary>
    /// Sends only when the local link value is at least 500.
    /// </summary>
    private void sendC2M_DrawCardByLink(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        if (dummyClient.m_playerParams.m_SelfData.nLink >= 500)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard drawCard = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard();
            drawCard.cType = (byte)TELRELIN.Network.Protocols.GameClient.GameServer.C2M_DrawCard.Colume.DRAW_LINK;
            dummyClient.m_tcpEndPoint.SendProtocol(drawCard);
            ShowLog(nTcpEndPointID, "sendC2M_DrawCardByLink");
        }
    }

    /// <summary>
    /// Hero data is updated only when the result is OK; any other result leaves the local copy
    /// unchanged.
    /// </summary>
    private void ReceiveM2C_DrawCard(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_DRAWCARD)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard drawCard = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard();
            drawCard.Unpack(ptcData);
            DummyClient dummyClient = m_DummyClientList[endPoint.ID];

            if (drawCard.GetAndSetResult == TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DrawCard.RESULT.OK)
            {
                dummyClient.m_playerParams.UpdateHeroData(drawCard.dbHeroData);
            }
        }
    }

    #endregion

    #region changeMessage
    /// <summary>
    /// The message text is prefix, index and MSG, for example A_FYBOT7MSG for client 7.
    /// </summary>
    private void SendC2M_ChangeMessage(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ChangeMessage changeMessage = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_ChangeMessage();
        changeMessage.pMessage = this.m_Prefix + nTcpEndPointID.ToString() + "MSG";
        dummyClient.m_tcpEndPoint.SendProtocol(changeMessage);
        ShowLog(nTcpEndPointID, "SendC2M_ChangeMessage");
    }

    /// <summary>
    /// The reply carries fresh self data, which replaces the local copy.
    /// </summary>
    private void ReceiveM2C_ChangeMessage(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_CHANGEMESSAGE)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ChangeMessage changeMessage = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_ChangeMessage();
            changeMessage.Unpack(ptcData);
            DummyClient dummyClient = m_DummyClientList[endPoint.ID];
            dummyClient.m_playerParams.LoadSelfData(changeMessage.SelfData);
        }
    }
    #endregion

    #region Bossfight

    /// <summary>
    /// The request has no fields set; its reply sets isBossfight.
    /// </summary>
    private void SendC2M_GetBossfightData(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData msg = new global::TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetBossFightData();
        dummyClient.m_tcpEndPoint.SendProtocol(msg);
        ShowLog(nTcpEndPointID, "SendC2M_GetBossFightData");
    }

    private void ReceiveM2C_GetBossFightData(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_GETBOSSFIGHTDATA)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetBossFightData msg = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetBossFightData();
            msg.Unpack(ptcData);
            DummyClient dummyClient = m_DummyClientList[endPoint.ID];
            Debug.Log("T");
            dummyClient.isBossfight = true;
        }
    }
    #endregion

    #region Casino
    /// <summary>
    /// Sent from Update for ready clients whose casino flag is still false.
    /// </summary>
    private void SendC2M_GetCasinoGamblerData(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetCasinoGamblerData msg = new global::TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetCasinoGamblerData();
        dummyClient.m_tcpEndPoint.SendProtocol(msg);
        ShowLog(nTcpEndPointID, "SendC2M_GetCasinoGamblerData");
    }

    /// <summary>
    /// The reply is unpacked but its fields are not read; its arrival alone triggers the knockout
    /// sign-up.
    /// </summary>
    private void ReceiveM2C_GetCasinoGamblerData(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_GETCASINOGAMBLERDATA)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetCasinoGamblerData getCasinoGamblerData = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_GetCasinoGamblerData();
            getCasinoGamblerData.Unpack(ptcData);
            DummyClient dummyClient = m_DummyClientList[endPoint.ID];

            // nSignUpType is fixed at 0, so the switch takes case 0 and the inner check picks the
            // gambler stage type.
            int nSignUpType = 0;
            switch (nSignUpType)
            {
                case 0:
                    {

                        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SignCasinoKnockout msg = new global::TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SignCasinoKnockout();
                        // The team is four zero entries, and IsBot marks the sign-up as coming
                        // from a bot.
                        msg.SignBattleTeam = new long[4] { 0, 0, 0, 0 };
                        if (nSignUpType == 0)
                        {
                            msg.stageType = (byte)EM_CASINO_FITER_TYPE.EM_CASINO_FITER_TYPE_GAMBLER;
                        }
                        else
                        {
                            msg.stageType = (byte)EM_CASINO_FITER_TYPE.EM_CASINO_FITER_TYPE_WARIA;
                        }

                        msg.IsBot = true;
                        dummyClient.m_tcpEndPoint.SendProtocol(msg);
                        // Setting the flag after sending stops Update from requesting casino data
                        // for this client again.
                        dummyClient.isSiupUpCasino = true;
                    }
                    break;


            }

        }
    }

    #endregion

    #region fireHero

    /// <summary>
    /// Returns while an earlier fire-hero request is still open. Otherwise it needs more than one
    /// hero; with three heroes the random index is 0, 1 or 2.
    /// </summary>
    void SendC2M_FireHero(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        if (dummyClient.isSendingProtocol)
            return;

        int heroCount = m_DummyClientList[nTcpEndPointID].m_playerParams.m_HeroDatas.Count();
        if (heroCount > 1)
        {
            int heroIndex = m_randomGen.Next(0, heroCount);
            TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA[] heroDataArray =
                                                m_DummyClientList[nTcpEndPointID].m_playerParams.m_HeroDatas.Values.ToArray();

            TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA hero = heroDataArray[heroIndex];
            // If the pick is the main hero, nothing is sent and the flag stays clear, so the next
            // call simply picks again.
            if (!hero.IsMainHero())
            {
                TELRELIN.Network.Protocols.GameClient.GameServer.C2M_FireHero fireHero = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_FireHero();
                fireHero.lUniqID = new long[] { hero.lUniqID };
                dummyClient.m_tcpEndPoint.SendProtocol(fireHero);
                dummyClient.isSendingProtocol = true;
                ShowLog(nTcpEndPointID, "SendC2M_FireHero");
            }
        }
    }

    /// <summary>
    /// Clears the pending flag before storing the resource data, so any fire-hero reply allows a
    /// new request.
    /// </summary>
    void ReceiveM2C_FireHero(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_FIREHERO)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_FireHero m2cFireHero = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_FireHero();
            m2cFireHero.Unpack(ptcData);

            DummyClient dummyClient = m_DummyClientList[endPoint.ID];
            dummyClient.isSendingProtocol = false;
            dummyClient.m_playerParams.SetAccResData(m2cFireHero.aAccResData);
        }
    }

    #endregion


    #region deleteHero
    /// <summary>
    /// Removes the heroes listed by unique ID in the reply from the local hero data.
    /// </summary>
    void ReceiveM2C_DeleteHero(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_DELETEHERO)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DeleteHero m2cFireHero = new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_DeleteHero();
            m2cFireHero.Unpack(ptcData);

            DummyClient dummyClient = m_DummyClientList[endPoint.ID];

            dummyClient.m_playerParams.DeleteHeroData(m2cFireHero.HerolUniqIDs);
        }
    }

    #endregion

    #region updateQuest
    /// <summary>
    /// Sends a quest update with update_type set to 1.
    /// </summary>
    void SendC2M_UpdateQuest(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UpdateQuest msg = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_UpdateQuest();
        msg.update_type = 1;
        dummyClient.m_tcpEndPoint.SendProtocol(msg);
        ShowLog(nTcpEndPointID, "SendC2M_UpdateQuest");
    }
    #endregion

    #region randomFriend

    /// <summary>
    /// Asks for random friends for the invite-battle-friend window.
    /// </summary>
    void SendC2M_GetRandomFriend(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetRandomFriend msg = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetRandomFriend();
        msg.GetAndSetOpenWhat = TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetRandomFriend.OPEN_WHAT.INVITE_BATTLE_FRIEND_WND;
        dummyClient.m_tcpEndPoint.SendProtocol(msg);
        ShowLog(nTcpEndPointID, "SendC2M_GetRandomFriend");
    }

    /// <summary>
    /// Asks for invite-battle friends with a stamp of 0.
    /// </summary>
    void sendC2M_GetInviteBattleFriend(ulong nTcpEndPointID)
    {
        DummyClient dummyClient = m_DummyClientList[nTcpEndPointID];
        TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetInviteBattleFriend msg = new TELRELIN.Network.Protocols.GameClient.GameServer.C2M_GetInviteBattleFriend();
        msg.stamp = 0;
        dummyClient.m_tcpEndPoint.SendProtocol(msg);
        ShowLog(nTcpEndPointID, "sendC2M_GetInviteBattleFriend");
    }

    /// <summary>
    /// Stores the account resource data from the reply on the local player data.
    /// </summary>
    void ReceiveM2C_AccResData(TcpEndPoint endPoint, ProtocolID ptcID, byte[] ptcData)
    {
        if ((int)ptcID == PACKET_M2C_ACCRESDATA)
        {
            TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AccResData m2cACCResData =
                new TELRELIN.Network.Protocols.GameClient.GameServer.M2C_AccResData();

            m2cACCResData.Unpack(ptcData);

            DummyClient dummyClient = m_DummyClientList[endPoint.ID];
            dummyClient.m_playerParams.SetAccResData(m2cACCResData);
        }
    }

    #endregion

    /// <summary>
    /// Writes to the Unity console and to the debug label. The label shows only the latest line,
    /// for example "TcpEndpoint:7 doing SendC2M_CreateRole at" followed by the local time.
    /// </summary>
    void ShowLog(ulong endpointID, string logStr)
    {
        string log = string.Format("TcpEndpoint:{0} doing {1} at {2}", endpointID.ToString(), logStr, DateTime.Now.ToString());
        Debug.Log(log);
        this.m_DebugLabel.GetComponent<UILabel>().text = log;
    }

}
