/*
 * Runs the client's TCP connection as a task and routes every server packet to the task that
 * handles it. The constructor creates a TcpEndPoint and subscribes to its connect, receive,
 * exception and disconnect events. Once a connect message sets OnCycle, LateUpdate calls
 * NormalUpdate every frame, which calls Think on the endpoint. Other code controls the task by
 * message: ID 1 sends a protocol, and 20000 to 20003 connect, reconnect, reset or close. Each
 * received binary becomes a ProtocolBase and goes to DeliveryPacket, which sends login-stage
 * packets to the title task and most others to handlers on the main task. The static PostPacket
 * helpers show a shared "Connecting" overlay and report the outcome through the m_bConnecting
 * flag, which every delivered packet clears.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using TELRELIN.GameData;
using Oblefen.Tasks;
using TELRELIN.Tasks.Base;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.NetworkTasks
{
	using Debug = UnityEngine.Debug;

	//////////////////////////////////////////////////////////////////////////
	//CHNetworkTask

	public class NetworkTask : Task
	{
		/// <summary>
		/// The endpoint and all four event handlers are in place before any connect message
		/// arrives. OnCycle starts null, so LateUpdate does nothing until MessageHandle_Connect or
		/// MessageHandle_Reconnect sets it.
		/// </summary>
		public NetworkTask(int priority)
			: base(TaskType.NetworkTask, priority)
		{
			///
			///創建連線
			///
			net = new TcpEndPoint();
			// Handlers are attached to this one TcpEndPoint instance. That is why the reconnect
			// and reset cases in HandleMessage subscribe the same four methods again after they
			// replace net.
			net.Connected += OnConnect;
			net.BinaryReceived += OnRecvBinary;
			net.Excepted += OnException;
			net.Disconnected += OnDisconnect;

			///
			///創建默認回呼函數
			///
			OnCycle = null;
            // Status stays IDLE until a connect message. ConnectingPostPacket polls this property
            // to learn when a connect attempt has finished.
            ConnectStatus = ConnectStatus.IDLE;
		}
		/// <summary>
		/// Only this class writes the status. It becomes Connecting when a connect starts,
		/// Connected or FailedConnect from OnConnect, and DisConnected from OnDisconnect. The reset
		/// and disconnect messages do not set it themselves.
		/// </summary>
		public ConnectStatus ConnectStatus { get; private set; }

		/// <summary>
		/// Runs once per frame through the task system. After a connect, OnCycle is NormalUpdate,
		/// so this is where the endpoint is pumped by default.
		/// </summary>
		public override void LateUpdate()
		{
			if (OnCycle != null)
			{
				OnCycle();
			}
		}

		/// <summary>
		/// Maps the endpoint's connect result onto ConnectStatus. Success gives Connected, and both
		/// Failure and TimeOut give FailedConnect. Any other result value leaves the status as it
		/// was, normally Connecting.
		/// </summary>
		public void OnConnect(object sender, ConnectedEventArgs e)
		{
			Debug.Log("OnConnect, result = " + e.result);
			switch (e.result)
			{
				case ConnectedResult.Success:
					ConnectStatus = ConnectStatus.Connected;
					break;
				
				// A timeout is treated exactly like a refused connect, so pollers only need to
				// test for FailedConnect.
				case ConnectedResult.Failure:
				case ConnectedResult.TimeOut:
					ConnectStatus = ConnectStatus.FailedConnect;
					break;
			}
		}

		/// <summary>
		/// Any disconnect event, whatever its arguments, ends in DisConnected. ConnectingPostPacket
		/// treats that state as final and gives up on the post.
		/// </summary>
		public void OnDisconnect(object sender, DisconnectedEventArgs e)
		{
            ConnectStatus = ConnectStatus.DisConnected;
		}

		/// <summary>
		/// Passes the payload straight to RecvBinary. Bytes read from the socket and bytes handed
		/// in by other code therefore go through the same routing.
		/// </summary>
		public void OnRecvBinary(object sender, BinaryReceivedEventArgs e)
		{
			RecvBinary(e.binary);
		}

		/// <summary>
		/// Reads only the protocol ID from the front of the buffer here. The same array is stored
		/// as Data, and UnpackPacket&lt;T&gt; later parses the full body from it. For packets
		/// routed as raw ProtocolBase, the handler receives this wrapper with its ID and bytes and
		/// nothing else parsed.
		/// </summary>
		public void RecvBinary(byte[] binary)
		{
			ProtocolBase protocolBase = new ProtocolBase();
			protocolBase.ID = ProtocolBase.UnpackProtocolID(binary);
			protocolBase.Data = binary;

			// Passed by reference, but DeliveryPacket never reassigns it, so the caller's variable
			// is unchanged afterwards.
			DeliveryPacket(ref protocolBase);
		}

		/// <summary>
		/// The body is empty, so an endpoint exception changes neither ConnectStatus nor OnCycle.
		/// Any effect on state has to come later through the disconnect or connect events.
		/// </summary>
		public void OnException(object sender, ExceptionEventArgs e)
		{
            
		}
		/// <summary>
		/// Besides being the per-frame pump, this method is also the value HandleMessage compares
		/// OnCycle against. Its identity therefore marks that a connect has been requested.
		/// ConnectingPostPacket also calls it directly to pump while it waits.
		/// </summary>
		public void NormalUpdate()
		{
			net.Think();
		}
		/// <summary>
		/// Returns the endpoint's send result only for message 1 when a connect has been requested.
		/// Every other path, including an unknown message ID, returns null.
		/// </summary>
		public override object HandleMessage(Message msg)
		{
			switch (msg.ID)
			{
				// Message 1 means "send this protocol", and msg.Param must be a ProtocolBase for
				// the cast to work. If no connect has been started, nothing is sent and the method
				// falls through to return null.
				case 1:
					ProtocolBase protocolBase = (ProtocolBase)msg.Param;
					// This is delegate equality: it is true once a connect or reconnect has set
					// OnCycle to this instance's NormalUpdate. It stays true after ResetConnect or
					// Disconnect, because neither of them clears OnCycle.
					if (OnCycle == NormalUpdate)
					{
						return net.SendProtocol(protocolBase);
					}
					break;

				// msg.Param must be a MessageObject_ConnectServer. Its timeout is in seconds and
				// is turned into whole milliseconds by multiplying by 1000 and truncating. For
				// example, 3.0f gives 3000 and 2.5f gives 2500.
				case MessageHandle_Connect:
					{
						MessageObject_ConnectServer messageObject = (MessageObject_ConnectServer)msg.Param;

						// The status is set before StartConnect so that anything polling sees
						// Connecting for the whole attempt, until OnConnect replaces it.
						ConnectStatus = ConnectStatus.Connecting;

						net.StartConnect(messageObject.ipaddress, messageObject.port, (int)(messageObject.timeout * 1000));
						// From here on LateUpdate pumps the endpoint every frame, and message 1 is
						// allowed to send.
						OnCycle = NormalUpdate;
					}
					break;
                //關閉連線並重新連
                case MessageHandle_Reconnect:
                    {
                        // Closes the current endpoint and calls Think once so the old instance can
                        // process the close. Only then is it replaced with a new endpoint that
                        // connects to the address in the message.
                        net.CloseConnect();
                        net.Think();

                        ///
                        ///創建連線
                        ///
                        net = new TcpEndPoint();
                        net.Connected += OnConnect;
                        net.BinaryReceived += OnRecvBinary;
                        net.Excepted += OnException;
                        net.Disconnected += OnDisconnect;

                        // Takes the same payload as MessageHandle_Connect. ConnectingPostPacket
                        // builds it from the IP and port stored on TitleTask with a 3-second
                        // timeout, which becomes 3000 ms below.
                        MessageObject_ConnectServer messageObject = (MessageObject_ConnectServer)msg.Param;

                        ConnectStatus = ConnectStatus.Connecting;

                        net.StartConnect(messageObject.ipaddress, messageObject.port, (int)(messageObject.timeout * 1000));
                        OnCycle = NormalUpdate;
                    }
                    break;
                //關閉連線 重置狀態
                case MessageHandle_ResetConnect:
                    {
                        // Closes and replaces the endpoint without starting a connect. msg.Param
                        // is never read, so PostPacket can send null. ConnectStatus and OnCycle
                        // keep their earlier values, so a previously set NormalUpdate goes on
                        // pumping the new, unconnected endpoint.
                        Debug.Log("MessageHandle_ResetConnect");
                        net.CloseConnect();
                        net.Think();

                        ///
                        ///創建連線
                        ///
                        net = new TcpEndPoint();
                        net.Connected += OnConnect;
                        net.BinaryReceived += OnRecvBinary;
                        net.Excepted += OnException;
                        net.Disconnected += OnDisconnect;
                    }
                    break;
				// Closes the connection but keeps the same endpoint and handlers. ConnectStatus
				// changes only if the endpoint raises its Disconnected event.
				case MessageHandle_Disconnect:
					net.CloseConnect();
					net.Think();
					break;
			}
			return null;
		}

		/// <summary>
		/// The message IDs used with HandleMessage. MessageHandle_Connect (20000) is also the
		/// message ID that DeliveryPacket and MapLogin use when they forward packets to the
		/// TitleTask.
		/// </summary>
		public const int MessageHandle_Connect = 20000;
        public const int MessageHandle_Reconnect = 20001;
        public const int MessageHandle_ResetConnect = 20002;
		public const int MessageHandle_Disconnect = 20003;
        /// <summary>
        /// bState is true when a packet was delivered, which clears m_bConnecting, before
        /// PoskPacketWithCallbackCo timed out. param is passed through unchanged.
        /// </summary>
        public delegate void PostPacketCallBack(bool bState, object param);
        public static Queue<ProtocolBase> m_C2M_Queue = new Queue<ProtocolBase>();
        /// <summary>
        /// 由點擊而產生的封包 如果遇到斷線要重發的封包
        /// </summary>
        public static List<ProtocolBase> m_C2M_BackupList = new List<ProtocolBase>();
        /// <summary>
        /// The one shared "Connecting" overlay. It is non-null while shown; ShowConnectingObject
        /// creates it only when it is null, and DestroyConnectingObject destroys it and sets it
        /// back to null. Its m_nMaxTime is also the timeout used by PoskPacketWithCallbackCo.
        /// </summary>
        public static Connecting m_Connecting = null;
        /// <summary>
        /// Every PostPacket call sets this to true, and the end of every DeliveryPacket sets it to
        /// false. Any delivered packet clears it, not only a reply to the packet that was posted.
        /// </summary>
        private static bool m_bConnecting = false;
        /// <summary>
        /// Has three paths. If there is no main task, it shows the overlay and, when there is no
        /// title task either, resets the connection and starts a new title login. In that path
        /// protocolBase is not sent. If a main task exists and is connected, it sends through
        /// message 1 and calls Reconnect on a non-zero error. If the main task is not connected, it
        /// only calls Reconnect.
        /// </summary>
        public static void PostPacket(ProtocolBase protocolBase)
        {
            // Set first so that a callback coroutine started right after this call waits for a
            // delivery instead of seeing a cleared flag.
            m_bConnecting = true;
			TitleTask _titleTask = GData.GetTask(TaskType.TitleTask) as TitleTask;
            MainTask _mainTask  = GData.GetTask(TaskType.MainTask) as MainTask;
            if (_mainTask == null)
            {
                // Shows the overlay only if it is not already up. An overlay that is already shown
                // keeps its earlier time limit.
                ShowConnectingObject(5.0f);
                if (_titleTask == null)
                {
                    // The reset is posted before the new TitleTask is added and asked to connect,
                    // so the endpoint is replaced without reconnecting to the old address.
                    GData.PostMessage(TaskType.NetworkTask, MessageHandle_ResetConnect, null);
					_titleTask = new TitleTask(50,true);
					GData.AddTask(_titleTask as Task);
                    // Login uses the static fields held on TitleTask (sid, account, time, ticket,
                    // subset) and an empty final argument.
                    _titleTask.C2A_RequestConnect(TitleTask.m_uSid, TitleTask.m_pAccount, TitleTask.m_pTime, TitleTask.m_pTicket, TitleTask.m_cSubSet,string.Empty);
                }
            }
            else
            {
                if (_mainTask.bConnected)
                {
                    // Closes the RePostPacketWnd window before the new attempt shows the overlay.
                    GeneralWnd<RePostPacketWnd>.DestroyWnd();
                    ShowConnectingObject(5.0f);
                    // Message 1 returns the endpoint's SendProtocol result. Here it is cast to
                    // NetworkError, zero counts as success, and any other value makes the main
                    // task reconnect.
                    if (0 != (NetworkError)GData.PostMessage(TaskType.NetworkTask, 1, protocolBase))
                    {
                        _mainTask.Reconnect();
                    }
                }
                else if (!_mainTask.bConnected)
                {
                    // This path neither shows the overlay nor sends the packet. A callback waiting
                    // on it times out after the 3-second default unless some other packet arrives
                    // first.
                    _mainTask.Reconnect();
                }
            }
        }

        /// <summary>
        /// MainScreen.self must exist, because it hosts the coroutine that reports whether a packet
        /// arrived after the post.
        /// </summary>
        public static void PostPacket(ProtocolBase protocolBase, PostPacketCallBack callBack, object param = null)
        {
            PostPacket(protocolBase);
            MainScreen.self.StartCoroutine(PoskPacketWithCallbackCo(callBack, param));
        }

        /// <summary>
        /// Waits each frame until m_bConnecting is cleared or the time limit passes. The limit is
        /// read once at the start. For example, if the overlay's limit is 5 and a packet is
        /// delivered at 1.2 s, the loop ends on the next check and the callback gets true. If
        /// nothing arrives by 5 s, it gets false.
        /// </summary>
        private static IEnumerator PoskPacketWithCallbackCo(PostPacketCallBack callBack, object param)
        {
            float fSTartTime = Time.time;
            // m_Connecting can be null here, for instance after PostPacket's "main task not
            // connected" path, which never shows the overlay. In that case 3 seconds is used.
            float fMaxTime = m_Connecting != null ? m_Connecting.m_nMaxTime : 3.0f;
            while (m_bConnecting && fSTartTime + fMaxTime > Time.time)
            { 
                yield return new WaitForEndOfFrame();
            }
            // Waits one more frame after the loop, so the callback runs at least one frame after
            // the delivery or the timeout.
            yield return new WaitForEndOfFrame();

            if (callBack != null)
            {
                // The flag is read again at callback time. A new PostPacket that sets it during
                // the final frame would make the result false.
                callBack(!m_bConnecting, param);
            }
        }

        /// <summary>
        /// A coroutine that the caller must start itself. It shows the overlay, posts a reconnect
        /// to TitleTask.m_pIP and m_wPort with a 3-second timeout, and pumps the network task until
        /// the status is Connected, FailedConnect or DisConnected. Only when it is Connected does
        /// it post the packet and start the callback wait. On failure the callback is never
        /// invoked.
        /// </summary>
        public static IEnumerator ConnectingPostPacket( ProtocolBase protocolBase, PostPacketCallBack callBack = null, object param = null)
        {            
            ShowConnectingObject(5.0f);
            GData.PostMessage(TaskType.NetworkTask, MessageHandle_Reconnect, new MessageObject_ConnectServer(TitleTask.m_pIP, TitleTask.m_wPort, 3.0f));
            // The network task must exist, because it is dereferenced in the loop condition
            // without a null check.
            NetworkTask nettask = GData.GetTask( TaskType.NetworkTask ) as NetworkTask;
            while (nettask.ConnectStatus != ConnectStatus.Connected && nettask.ConnectStatus != ConnectStatus.FailedConnect && nettask.ConnectStatus != ConnectStatus.DisConnected)
            {
                // Calls Think directly every frame while waiting, whether or not OnCycle has been
                // set yet.
                nettask.NormalUpdate();
                yield return null;
            }
            // On failure or disconnect the overlay is removed and the coroutine ends. The packet
            // is not sent.
            if (nettask.ConnectStatus == ConnectStatus.FailedConnect || nettask.ConnectStatus == ConnectStatus.DisConnected)
            {
                DestroyConnectingObject();
                yield break;
            }

            // Once the connection is up, the rest is the same as the two-argument-plus-callback
            // PostPacket overload.
            PostPacket(protocolBase);
            MainScreen.self.StartCoroutine(PoskPacketWithCallbackCo(callBack, param));
        }

        /// <summary>
        /// Creates and configures the overlay only when none exists. Calling Show(5) and then
        /// Show(10) leaves m_nMaxTime at 5. The overlay is parented under GData.m_MainPanel and
        /// activated only when that panel exists. The string "D_Disconnected" is stored in its
        /// m_Coroutine field.
        /// </summary>
        public static void ShowConnectingObject(float maxTime = 5.0f)
        {
            if (m_Connecting == null)
            {
                m_Connecting = GData.dataLoadManager.LoadObject("Connecting", "ResGUI/Connecting/").GetComponent<Connecting>();
                if (GData.m_MainPanel != null)
                {
                    m_Connecting.transform.parent = GData.m_MainPanel.transform;
                    NGUITools.SetActive(m_Connecting.gameObject, true);
                }

                m_Connecting.m_nMaxTime = maxTime;
                m_Connecting.m_Coroutine = "D_Disconnected";
            }
        }

        /// <summary>
        /// Does nothing when no overlay exists, so it can be called freely. DeliveryPacket calls it
        /// for every received packet, so any incoming data removes the overlay.
        /// </summary>
        public static void DestroyConnectingObject()
        {
            if (m_Connecting != null)
            {
                GameObject.Destroy(m_Connecting.gameObject);
                m_Connecting = null;
            }
        }

        #region 此處網路封包分發都由WorldServer至客戶端
        /// <summary>
        /// Called for every received binary, in this order: remove the overlay, maybe clear the
        /// backup list, look up the main and title tasks, route by ID, and finally clear
        /// m_bConnecting. The tasks are looked up for each packet, so routing follows whichever
        /// tasks exist at that moment.
        /// </summary>
        private void DeliveryPacket(ref ProtocolBase protocolBase)
        {
            DestroyConnectingObject();
            // The backup list survives only when the incoming packet is M2C_MapLogin or
            // M2C_Common. Any other ID empties it.
            if (protocolBase.ID != ProtocolID.M2C_MapLogin && 
                protocolBase.ID != ProtocolID.M2C_Common && 
                protocolBase.ID != ProtocolID.M2C_MapLogin)
            {
                m_C2M_BackupList.Clear();
            }
           
            MainTask maintask = GData.GetTask(TaskType.MainTask) as MainTask;
            TitleTask titletask = GData.GetTask(TaskType.TitleTask) as TitleTask; 
            // An ID with no case is ignored, but the overlay is still removed and m_bConnecting
            // still cleared after the switch.
            switch (protocolBase.ID)
            {

            // Login-stage and account IDs, both M2C_ and A2C_, go to the TitleTask as message
            // 20000 carrying the raw ProtocolBase. This happens whether or not a main task exists.
            case ProtocolID.M2C_Connect:
            case ProtocolID.M2C_Common:
            case ProtocolID.M2C_AccountLink:
            case ProtocolID.M2C_ParallelMessage:
            case ProtocolID.M2C_Login:
            case ProtocolID.M2C_ServerList:
            case ProtocolID.M2C_CheckVersion:
            case ProtocolID.M2C_RequestConnect:
            case ProtocolID.A2C_MergePlayerSelect:
            case ProtocolID.A2C_EntryWorld:
            case ProtocolID.A2C_Login:
            case ProtocolID.A2C_BSGameLogin:
            case ProtocolID.A2C_EnterSecretAccount:
            case ProtocolID.A2C_RegisterAccount:
            case ProtocolID.A2C_InputContinueCode:
            case ProtocolID.A2C_CheckContinueCode:
				GData.SendMessage(TaskType.TitleTask, MessageHandle_Connect, protocolBase);
                break;
            // From here most cases follow one pattern. If a main task exists, its handler receives
            // either the raw ProtocolBase or a typed packet from UnpackPacket<T>. Otherwise the
            // packet is dropped.
            case ProtocolID.M2C_RandomName:
                if (maintask != null)
					maintask.M2C_RandomName(protocolBase);
                break;
            case ProtocolID.M2C_DrawItem:
                if (maintask != null)
					maintask.M2C_DrawItemFunc(protocolBase);
                break;
            case ProtocolID.M2C_LoadMainWndData:
                if (maintask != null)
					maintask.M2C_LoadMainWndData(protocolBase);
                break;

            // For typed cases elsewhere, UnpackPacket sits inside the null check, so the body is
            // parsed only when a main task exists to receive it.
            case ProtocolID.M2C_SelfData:
                if (maintask != null)
                    maintask.M2C_SelfData(protocolBase);
				break;
			case ProtocolID.M2C_PointsData:
                if (maintask != null)
					maintask.M2C_PointsData(protocolBase);
				break;
            case ProtocolID.M2C_AccResData:
                if (maintask != null)
					maintask.M2C_AccResData(protocolBase);
				break;
            case ProtocolID.M2C_DeleteHero:
                if (maintask != null)
					maintask.M2C_DeleteHero(protocolBase);
				break;
            case ProtocolID.M2C_UseAppointItemBox:
                if (maintask != null)
					maintask.M2C_UseAppointItemBox(protocolBase);
				break;
            case ProtocolID.M2C_UseAppointHeroBox:
                if (maintask != null)
					maintask.M2C_UseAppointHeroBox(protocolBase);
				break;
            // Routing for map login has four branches, tried in order. If the battle window is
            // open with m_Repatch false, only the flag is set. Otherwise, a known local version
            // that differs from the packet's version triggers ReloadPatch. Otherwise the main task
            // handles it, or, with no main task, the raw packet goes to the TitleTask.
            case ProtocolID.M2C_MapLogin:
                // Unpacked before any branch is chosen, because the version check needs
                // aprotocol.version. For example, a local version "a" and a packet version "b"
                // with no battle window open lead to ReloadPatch.
                var aprotocol = UnpackPacket<M2C_MapLogin>(protocolBase);
                // 若battle開啟狀態下 接受到重發封包再進行遊戲
                if (maintask != null && MainScreen.self != null && MainScreen.self.m_BattleWnd != null && MainScreen.self.m_BattleWnd.m_Repatch == false)
                {
                    // Because the flag is now set, the next M2C_MapLogin skips this branch and
                    // reaches the version check or the normal handlers.
                    MainScreen.self.m_BattleWnd.m_Repatch = true;
                }
				else if (TELRELIN.GameData._VERSION_.g_Version != string.Empty && TELRELIN.GameData._VERSION_.g_Version != aprotocol.version)
                {
                    //更新patch     
                    ReloadPatch(aprotocol);
                }
                else if (maintask != null)
				    maintask.M2C_MapLogin(aprotocol);
                else
					GData.SendMessage(TaskType.TitleTask, NetworkTask.MessageHandle_Connect,protocolBase);
                break;

                //大魔王戰斗封包
            case ProtocolID.M2C_GetBossFightData:   //大魔王信息
                // Boss-fight data is parsed into its typed packet, while most of the boss-fight
                // cases below pass the raw ProtocolBase.
                if (maintask != null)
                    maintask.M2C_GetBossFightDataFunc(UnpackPacket<M2C_GetBossFightData>(protocolBase));
                break;
            case ProtocolID.M2C_GetBossFightAccItem:    //大魔王結束後得到的道具
                if (maintask != null)
                    maintask.M2C_GetBossFightAccItemFunc(protocolBase);
                break;
            case ProtocolID.M2C_GetTwitterShareGift:    //得到已發送的推文獎勵
                if (maintask != null)
                    maintask.M2C_GetTwitterShareGiftFunc(protocolBase);
                break;
            case ProtocolID.M2C_GetLineShareGift:   //得到已發送的Line獎勵
                if (maintask != null)
                    maintask.M2C_GetLineShareGiftFunc(protocolBase);
                break;
            case ProtocolID.M2C_BossCreateBattle:    //大魔王戰建立(進入畫面)
                if (maintask != null)
                    maintask.M2C_BossCreateBattleFunc(protocolBase);
                break;
            case ProtocolID.M2C_BossVerifyBattle:   //大魔王戰結束認證
                if (maintask != null)
                    maintask.M2C_BossVerifyBattleFunc(protocolBase);
                break;
            case ProtocolID.M2C_GetBossFightRankReward:  //大魔王戰排名獎勵
                if (maintask != null)
                    maintask.M2C_GetBossFightRankRewardFunc(protocolBase);
                break;
            case ProtocolID.M2C_GetBossFightGuildRankReward:    //大魔王戰工會排名獎勵
                if (maintask != null)
                    maintask.M2C_GetBossFightGuildRankRewardFunc(protocolBase);
                break;
            case ProtocolID.M2C_CheckBossOpen:  //發送此封包 檢查大魔王戰是否開啟
                if (maintask != null)
                    maintask.M2C_CheckBossOpenFunc(UnpackPacket<M2C_CheckBossOpen>(protocolBase));
                break;

            // Ranking results and the battle-creation packets that follow are passed raw, so their
            // handlers parse them from Data.
            case ProtocolID.M2C_GetRanking:
                if (maintask != null)
                    maintask.M2C_GetRanking(protocolBase);
                break;
            case ProtocolID.M2C_GetBossReport:   //大魔王支援報告
                if (maintask != null)
                    maintask.M2C_GetBossReportFunc(protocolBase);
                break;
            case ProtocolID.M2C_CreateBattle:
                if (maintask != null)
					maintask.M2C_CreateBattle(protocolBase);
                break;
            case ProtocolID.M2C_BattleRebirth:
                if (maintask != null)
					maintask.M2C_BattleRebirth(protocolBase);
                break;
            case ProtocolID.M2C_LoadServerSet:
                if (maintask != null)
					maintask.M2C_LoadServerSet(protocolBase);
                break;
			case ProtocolID.M2C_AddendumBossVerifyBattle:
                if (maintask != null)
					maintask.M2C_AddendumBossVerifyBattleFunc(protocolBase);
				break;
            case ProtocolID.M2C_GuildVerifyBattle:
                if (maintask != null)
					maintask.M2C_GuildVerifyBattle(protocolBase);
                break;
            case ProtocolID.M2C_GetChallengeBossData:     //看板: 取得挑戰頭目資料
                if (maintask != null)
                    maintask.M2C_GetChallengeBossDataFunc(protocolBase);
                break;
            case ProtocolID.M2C_SetRecruitBoard:    //工會: 設定公會招募板
                if (maintask != null)
                    maintask.M2C_SetRecruitBoard(protocolBase);
                break;
            case ProtocolID.M2C_SetBulletinBoard:   //工會: 設定公會公告板
                if (maintask != null)
                    maintask.M2C_SetBulletinBoard(protocolBase);
                break;
            case ProtocolID.M2C_AddGuildBattleCount:    //公會: 購買決鬥次數
                if (maintask != null)
                    maintask.M2C_AddGuildBattleCount(protocolBase);
                break;
            case ProtocolID.M2C_JPBillingCheckConnect:  //日本:檢查是否有未回報之訂單
                if (maintask != null)
                    maintask.M2C_JPBillingCheckConnect(protocolBase);
                break;
            case ProtocolID.M2C_SellItem:   //銷售:商品銷售
                if (maintask != null)
                    maintask.M2C_SellItemFunc(protocolBase);
                break;
            case ProtocolID.M2C_BuyShopItem:    //商店: 購買商品
                if (maintask != null)
                    maintask.M2C_BuyShopItem(protocolBase);
                break;
            case ProtocolID.M2C_SendGuildMsg:   //工會: 發送工會發言
                if (maintask != null)
                    maintask.M2C_SendGuildMsg(protocolBase);
                break;
            case ProtocolID.M2C_GetOldGuildMsg: //工會: 取得舊的工會發言
                if (maintask != null)
                    maintask.M2C_GetOldGuildMsg(protocolBase);
                break;
            // The mail and gift-box cases all need a main task; with none, the reply is discarded
            // after the overlay and flag are cleared.
            case ProtocolID.M2C_LoadGiftBoxList:    //郵箱: 讀取禮物清單
                if (maintask != null)
                    maintask.M2C_LoadGiftBoxList(protocolBase);
                break;
            case ProtocolID.M2C_GetGiftBox: //郵箱: 得到禮物            
                if (maintask != null)
                    maintask.M2C_GetGiftBox(protocolBase);
                break;
            case ProtocolID.M2C_GetMailGift:    //郵箱: 獲得信件禮物
                if (maintask != null)
                    maintask.M2C_GetMailGift(protocolBase);
                break;
            case ProtocolID.M2C_DeleteMail: //刪除信件
                if (maintask != null)
                    maintask.M2C_DeleteMail(protocolBase);
                break;
            case ProtocolID.M2C_PlayMoneyTree:  //搖搖錢樹 
                if (maintask != null)
                    maintask.M2C_PlayMoneyTree(protocolBase);
                break;
            case ProtocolID.M2C_GetGuildTechDBData: //工會: 目前研究科技的資料
                if (maintask != null)
                    maintask.M2C_GetGuildTechDBData(protocolBase);
                break;
            case ProtocolID.M2C_BuyPvPBattleCount: // PvP: 購買PvP戰鬥次數
                if (maintask != null)
                    maintask.M2C_BuyPvPBattleCount(protocolBase);
                break;
            case ProtocolID.M2C_StartPvPBattle:    //PvP: 開始PvP戰鬥
                if (maintask != null)
                    maintask.M2C_StartPvPBattle(protocolBase);
                break;
            case ProtocolID.M2C_GetPvPReview:  //PvP: 取得前日對戰克對
                if (maintask != null)
                    maintask.M2C_GetPvPReview(protocolBase);
                break;
            case ProtocolID.M2C_SelectPvPReview:   //PvP:  取得選擇前日對戰克對結果
                if (maintask != null)
                    maintask.M2C_SelectPvPReview(protocolBase);
                break;
		    case ProtocolID.M2C_PvEData:
				if (maintask != null)
					maintask.M2C_PvEData(protocolBase);
                break;
		    case ProtocolID.M2C_PvEReset:			//推推樂刷新封包
				if (maintask != null)
					maintask.M2C_PvEReset(protocolBase);
				break;
		    case ProtocolID.M2C_PvEEmploymentFriend:
				if (maintask != null)
					maintask.M2C_PvEEmploymentFriend(protocolBase);
				break;
		    case ProtocolID.M2C_PvECreateBattle:
				if (maintask != null)
					maintask.M2C_PvECreateBattle(protocolBase);
				break;
		    case ProtocolID.M2C_PvERebirth:
				if (maintask != null)
					maintask.M2C_PvERebirth(protocolBase);
				break;
		    case ProtocolID.M2C_GetAccChargeGift:
				if (maintask != null)
					maintask.M2C_GetAccChargeGiftFunc(protocolBase);
				break;
		    case ProtocolID.M2C_GetShoppingChargeGift:
				if (maintask != null)
					maintask.M2C_GetShoppingChargeGiftFunc(protocolBase);
				break;
            case ProtocolID.M2C_GetEventVitem:
                if (maintask != null)
                    maintask.M2C_GetEventVitem(protocolBase);
				break;
            case ProtocolID.M2C_EnterInviteRewardCode:
                if (maintask != null)
					maintask.M2C_EnterInviteRewardCode(protocolBase);
				break;
            case ProtocolID.M2C_ProduceContinueCode:
                if (maintask != null)
					maintask.M2C_ProduceContinueCode(protocolBase);
				break;
            case ProtocolID.M2C_AccountLock:
                if (maintask != null)
					maintask.M2C_AccountLock(protocolBase);
				break;
            case ProtocolID.M2C_BattleError:
				if (maintask != null)
					maintask.M2C_BattleErrorFunc(protocolBase);
				break;
            case ProtocolID.M2C_GetLinkBox:
                if (maintask != null)
					maintask.M2C_GetLinkBox(protocolBase);
				break;
			case ProtocolID.M2C_LockHeroResult:
				if (maintask != null)
					maintask.M2C_LockHeroResultFunc(protocolBase);
				break;
			case ProtocolID.M2C_GetFirstChargeBonus:
                if (maintask != null)
					maintask.M2C_GetFirstChargeBonus(protocolBase);
				break;
		    case ProtocolID.M2C_EatHero:
                if (maintask != null)
					maintask.M2C_EatHero(protocolBase);
				break;
            case ProtocolID.M2C_ModifyFlag:
                if (maintask != null)
					maintask.M2C_ModifyFlag(protocolBase);
				break;
		    case ProtocolID.M2C_GetChallengeMissionData:
				if (maintask != null)
					maintask.M2C_GetChallengeMissionDataFunc(protocolBase);
				break;
            case ProtocolID.M2C_TechResearch:
                if (maintask != null)
                    maintask.M2C_TechResearch(protocolBase);
                break;
            case ProtocolID.M2C_MARQUEE_DATA:
                if (maintask != null)
                    maintask.M2C_MARQUEE_DATAFunc(UnpackPacket<M2C_MARQUEE_DATA>(protocolBase));
                break;
            // These share and event-data cases use typed packets, so a parse happens on receipt as
            // long as the main task is present.
            case ProtocolID.M2C_FBShare:
                if (maintask != null)
                    maintask.M2C_FBShareFunc(UnpackPacket<M2C_FBShare>(protocolBase));
                break;
            case ProtocolID.M2C_GetImmediateData:
                if (maintask != null)
                    maintask.M2C_GetImmediateDataFunc(UnpackPacket<M2C_GetImmediateData>(protocolBase));
                break;
            case ProtocolID.M2C_GetImmediateDailyRankData:
                if (maintask != null)
                    maintask.M2C_GetImmediateDailyRankDataFunc(UnpackPacket<M2C_GetImmediateDailyRankData>(protocolBase));
                break;
            case ProtocolID.M2C_GetImmediatePlaceReward:
                if (maintask != null)
                    maintask.M2C_GetImmediatePlaceRewardFunc(UnpackPacket<M2C_GetImmediatePlaceReward>(protocolBase));
                break;
            case ProtocolID.M2C_HitWallUpgradeSkill:
                if (maintask != null)
                    maintask.M2C_HitWallUpgradeSkillFunc(protocolBase);
                break;
            case ProtocolID.M2C_SmithEquip2:
                if (maintask != null)
                    maintask.M2C_SmithEquip2Func(UnpackPacket<M2C_SmithEquip2>(protocolBase));
                break;
            case ProtocolID.M2C_GetHitWallData:
                if (maintask != null)
                    maintask.M2C_GetHitWallDataFunc(UnpackPacket<M2C_GetHitWallData>(protocolBase));
                break;
            case ProtocolID.M2C_GetSkillBall:
                if (maintask != null)
                    maintask.M2C_GetSkillBallFunc(UnpackPacket<M2C_GetSkillBall>(protocolBase));
                break;
            case ProtocolID.M2C_GetHitWallRankReward:
                if (maintask != null)
                    maintask.M2C_GetHitWallRankRewardFunc(protocolBase);
                break;
            case ProtocolID.M2C_GetChallengeAllItem:   //挑戰: 得到挑戰地圖的所有道具資料
                if (maintask != null)
                    maintask.M2C_GetChallengeAllItemFunc(protocolBase);
                break;
            case ProtocolID.M2C_BuyHitWallAP:   //討伐戰: 購買打牆AP
                if (maintask != null)
                    maintask.M2C_BuyHitWallAPFunc(protocolBase);
                break;
            case ProtocolID.M2C_FriendTicket:   //通知取得好友券  
                if (maintask != null)
                    maintask.M2C_FriendTicketFunc(protocolBase);
                break;
            
            case ProtocolID.M2C_LoadChallengeData:  //取得(挑戰)短時間戰鬥活動資料
                if (maintask != null)
                    maintask.M2C_LoadChallengeDataFunc(UnpackPacket<M2C_LoadChallengeData>(protocolBase));
                break;
            case ProtocolID.M2C_HitWallVerifyBattle:    //討伐戰: 擊牆認證
                if (maintask != null)
                    maintask.M2C_HitWallVerifyBattleFunc(protocolBase);
                break;
            case ProtocolID.M2C_HitWallCreateBattle:    //討伐戰: 擊牆戰鬥 建立
                if (maintask != null)
                    maintask.M2C_HitWallCreateBattleFunc(protocolBase);
                break;
            case ProtocolID.M2C_HitWallResetSkill:   //討伐戰: 重置技能
                if (maintask != null)
                    maintask.M2C_HitWallResetSkillFunc(protocolBase);
                break;
            case ProtocolID.M2C_StartAdvanture:     //冒險者: 開始冒險
                if (maintask != null)
                    maintask.M2C_StartAdvantureFunc(protocolBase);
                break;
            case ProtocolID.M2C_FinishAdvanture:    //冒險者: 結束冒險
                if (maintask != null)
                    maintask.M2C_FinishAdvantureFunc(protocolBase);
                break;
            case ProtocolID.M2C_RemoveAdvanture:    //冒險者: 解除冒險
                if (maintask != null)
                    maintask.M2C_RemoveAdvantureFunc(protocolBase);
                break;
            case ProtocolID.M2C_AdvantureAddSpeed:  //冒險者: 冒險增加執行速度
                if (maintask != null)
                    maintask.M2C_AdvantureAddSpeed(protocolBase);
                break;
            case ProtocolID.M2C_FinishEventBook:    //辭典: 取得最後付費的任務
                if (maintask != null)
                    maintask.M2C_FinishEventBookFunc(protocolBase);
                break;
            case ProtocolID.M2C_FinishQuest:    //引導: 完成映射
                if (maintask != null)
                    maintask.M2C_FinishQuestFunc(protocolBase);
                break;
            case ProtocolID.M2C_UpdateQuest:    //引導: 更新(完成任務)紀錄
                if (maintask != null)
                    maintask.M2C_UpdateQuestFunc(protocolBase);
                break;
            case ProtocolID.M2C_LoadQuestData:  //引導: 取得短期任務資料
                if (maintask != null)
                    maintask.M2C_LoadQuestDataFunc(UnpackPacket<M2C_LoadQuestData>(protocolBase));
                break;
            case ProtocolID.M2C_FinishAchievement:  //成就: 領取成就獎勵
                if (maintask != null)
                    maintask.M2C_FinishAchievementFunc(protocolBase);
                break;
            case ProtocolID.M2C_NoAgreeFriend:  //好友: 好友拒絕
                if (maintask != null)
                    maintask.M2C_NoAgreeFriendFunc(protocolBase);
                break;
            case ProtocolID.M2C_AgreeFriend:    //好友: 好友同意
                if (maintask != null)
                    maintask.M2C_AgreeFriendFunc(protocolBase);
                break;
            case ProtocolID.M2C_CancelInviteFriend: //好友: 好友取消邀請
                if (maintask != null)
                    maintask.M2C_CancelInviteFriendFunc(protocolBase);
                break;
            case ProtocolID.M2C_AddNewFriend:   //好友: 加入新好友到好友清單
                if (maintask != null)
                    maintask.M2C_AddNewFriendFunc(protocolBase);
                break;
            case ProtocolID.M2C_DeleteFriend:   //好友: 刪除好友
                if (maintask != null)
                    maintask.M2C_DeleteFriendFunc(protocolBase);
                break;
            case ProtocolID.M2C_GetFriendDatas: //好友: 讀取好友資料 List
                if (maintask != null)
                    maintask.M2C_GetFriendDatasFunc(UnpackPacket<M2C_GetFriendDatas>(protocolBase));
                break;
            case ProtocolID.M2C_GetRandomFriend:    //好友: 得到隨機的好友清單
                if (maintask != null)
                    maintask.M2C_GetRandomFriend(protocolBase);
                break;
            case ProtocolID.M2C_PushFriend: //好友: 推薦密碼
                if (maintask != null)
                    maintask.M2C_PushFriendFunc(protocolBase);
                break;
            case ProtocolID.M2C_ChangeMainHero: //主角: 改變 主角
                if (maintask != null)
                    maintask.M2C_ChangeMainHeroFunc(protocolBase);
                break;
            case ProtocolID.M2C_ChangeSpecialName:  //修改: 交友派對名稱
                if (maintask != null)
                    maintask.M2C_ChangeSpecialName(protocolBase);
                break;
            case ProtocolID.M2C_ClearFavorabilityQuest: //好感度: 主角清除好感度任務
                if (maintask != null)
                    maintask.M2C_ClearFavorabilityQuest(protocolBase);
                break;
            case ProtocolID.M2C_BuyInteractiveTimes:    //好感度: 主角購買交友次數
                if (maintask != null)
                    maintask.M2C_BuyInteractiveTimes(protocolBase);
                break;
            // Role and guild creation replies also go through the main task; a title-only state
            // drops them.
            case ProtocolID.M2C_CreateRole:     //創角色: 初始角色
                if (maintask != null)
                    maintask.M2C_CreateRole(protocolBase);
                break;
            case ProtocolID.M2C_CreateGuild:    //創角色: 初始工會
                if (maintask != null)
                    maintask.M2C_CreateGuild(protocolBase);
                break;
            // This case calls the main task's _M2C_RenameGuild method, the one with the leading
            // underscore.
            case ProtocolID.M2C_RenameGuild:   //Rename公會名稱
                if (maintask != null)
                    maintask._M2C_RenameGuild(protocolBase);
                break;
            case ProtocolID.M2C_GetGuildList:   //工會: 回傳公會清單
                if (maintask != null)
                    maintask.M2C_GetGuildList(protocolBase);
                break;
            case ProtocolID.M2C_GetMemberList:  //工會: 得到工會成員 除了主公會
                if (maintask != null)
                    maintask.M2C_GetMemberList(protocolBase);
                break;
            case ProtocolID.M2C_EnterGuild: //工會: 主角進入工會
                if (maintask != null)
                    maintask.M2C_EnterGuild(protocolBase);
                break;
            case ProtocolID.M2C_GuildAsk:   //工會: 工會申請加入
                if (maintask != null)
                    maintask.M2C_GuildAsk(protocolBase);
                break;
            case ProtocolID.M2C_ReplyGuildRecruit:  //工會: 回應公會招募
                if (maintask != null)
                    maintask.M2C_ReplyGuildRecruit(protocolBase);
                break;
            case ProtocolID.M2C_DropGuild:  //工會: 脫離暨解散
                if (maintask != null)
                    maintask.M2C_DropGuild(protocolBase);
                break;
            case ProtocolID.M2C_DoUsurpTheThrone:   //工會: 會長競選
                if (maintask != null)
                    maintask.M2C_DoUsurpTheThrone(protocolBase);
                break;
            case ProtocolID.M2C_SetReserveLeader:   //工會: 設定預設會長
                if (maintask != null)
                    maintask.M2C_SetReserveLeader(protocolBase);
                break;
            case ProtocolID.M2C_ResetLeader:    //工會: 重設會長
                if (maintask != null)
                    maintask.M2C_ResetLeader(protocolBase);
                break;
            case ProtocolID.M2C_GuildCreateBattle:  //工會: 會戰戰鬥 建立
                if (maintask != null)
                    maintask.M2C_GuildCreateBattle(protocolBase);
                break;
            // This is the only handler here that also requires MainScreen.self to exist. Without
            // it the draw-item list is neither parsed nor handled.
            case ProtocolID.M2C_GetDrawItemList:    //物品庫: 確認資訊傳送五種合一...
                if (maintask != null && MainScreen.self != null)
                    maintask.M2C_GetDrawItemListFunc(UnpackPacket<M2C_GetDrawItemList>(protocolBase));
                break;
            case ProtocolID.M2C_DrawCard:   //抽卡: 抽卡結果，判定動畫用
                if (maintask != null)
                    maintask.M2C_DrawCardFunc(protocolBase);
                break;
            // The draw-card times data is typed, while the M2C_DrawCard result just above it is
            // passed raw.
            case ProtocolID.M2C_DrawCardTimesData:  //抽卡次數資料
                if (maintask != null)
                    maintask.M2C_DrawCardTimesData(UnpackPacket<M2C_DrawCardTimesData>(protocolBase));
                break;
            case ProtocolID.M2C_GetDrawcardSchedule:  //抽卡排程資料
                if (maintask != null)
                    maintask.M2C_GetDrawcardScheduleFunc(UnpackPacket<M2C_GetDrawcardSchedule>(protocolBase));
                break;
            case ProtocolID.M2C_GetDailyGift:  //每日禮物: 滿事件
                if (maintask != null)
                    maintask.M2C_GetDailyGift(protocolBase);
                break;
            case ProtocolID.M2C_GetPreviousDailyGift:   //每日禮物: 補回昨天禮物
                if (maintask != null)
                    maintask.M2C_GetPreviousDailyGiftFunc(UnpackPacket<M2C_GetPreviousDailyGift>(protocolBase));
                break;
            case ProtocolID.M2C_RefreshDailyGift:   //每日禮物: 刷新
                if (maintask != null)
                    maintask.M2C_RefreshDailyGiftFunc(UnpackPacket<M2C_RefreshDailyGift>(protocolBase));
                break;
            case ProtocolID.M2C_Explode:    //貴重品店: 貴重品店結果
                if (maintask != null)
                    maintask.M2C_ExplodeFunc(UnpackPacket<M2C_Explode>(protocolBase));
                break;
            case ProtocolID.M2C_GetExplodeData: //貴重品店: 貴重品店資料
                if (maintask != null)
                    maintask.M2C_GetExplodeDataFunc(UnpackPacket<M2C_GetExplodeData>(protocolBase));
                break;
            case ProtocolID.M2C_GetPayingList: //st_ChargeBonus  timebillingList
                if (maintask != null)
                    maintask.M2C_GetPayingListFunc(UnpackPacket<M2C_GetPayingList>(protocolBase));
                break;
            case ProtocolID.M2C_GetCHVIPBounsData:  //得到5款都在此.
                if (maintask != null)
                    maintask.M2C_GetCHVIPBounsDataFunc(UnpackPacket<M2C_GetCHVIPBounsData>(protocolBase));
                break;
            case ProtocolID.M2C_GetShopFlag:    //抽卡商店資料: 
                if (maintask != null)
                    maintask.M2C_GetShopFlagFunc(UnpackPacket<M2C_GetShopFlag>(protocolBase));
                break;
            case ProtocolID.M2C_SaveBirthDayTicks:  //儲存生日時間
                if (maintask != null)
                    maintask.M2C_SaveBirthDayTicksFunc(UnpackPacket<M2C_SaveBirthDayTicks>(protocolBase));
                break;
            case ProtocolID.M2C_BuyPvEArticle:    //摳摳樂: 購買PvE物品
				if (maintask != null)
                    maintask.M2C_BuyPvEArticleFunc(UnpackPacket<M2C_BuyPvEArticle>(protocolBase));
				break;
			case ProtocolID.M2C_GetVariousInfo:		//得到必要系統之公告及臨時資料
				if (maintask != null)
                    maintask.M2C_GetVariousInfoFunc(UnpackPacket<M2C_GetVariousInfo>(protocolBase));
				break;
			case ProtocolID.M2C_GetShopProduct:		//得到商品資料
				if (maintask != null)
                    maintask.M2C_GetShopProductFunc(UnpackPacket<M2C_GetShopProduct>(protocolBase));
				break;
			case ProtocolID.M2C_FireHero:
				if (maintask != null)
                    maintask.M2C_FireHeroFunc(UnpackPacket<M2C_FireHero>(protocolBase));
				break;
			case ProtocolID.M2C_LoadAnnounces:
				if (maintask != null)
                    maintask.M2C_LoadAnnouncesFunc(UnpackPacket<M2C_LoadAnnounces>(protocolBase));
				break;
			case ProtocolID.M2C_Raids:						//掃蕩
				if (maintask != null)
                    maintask.M2C_RaidsFunc(UnpackPacket<M2C_Raids>(protocolBase));
				break;
			case ProtocolID.M2C_SNSwitch:						//站外開關
				if (maintask != null)
                    maintask.M2C_SNSwitchFunc(UnpackPacket<M2C_SNSwitch>(protocolBase));
				break;
			case ProtocolID.M2C_ItemMeltingPot:						//道具熔化爐
				if (maintask != null)
                    maintask.M2C_ItemMeltingPotFunc(UnpackPacket<M2C_ItemMeltingPot>(protocolBase));
				break;
			case ProtocolID.M2C_GetCasinoGamblerData: 					//賭場: 得到賭場資料
				if (maintask != null)
                    maintask.M2C_GetCasinoGamblerDataFunc(UnpackPacket<M2C_GetCasinoGamblerData>(protocolBase));
				break;
			case ProtocolID.M2C_SignCasinoKnockout:						//賭場: 參加賭場
				if (maintask != null)
                    maintask.M2C_SignCasinoKnockoutFunc(UnpackPacket<M2C_SignCasinoKnockout>(protocolBase));
				break;
			case ProtocolID.M2C_GetBetFighterData:						//賭場: 得到選手資料
				if (maintask != null)
                    maintask.M2C_GetBetFighterDataFunc(UnpackPacket<M2C_GetBetFighterData>(protocolBase));
				break;
			case ProtocolID.M2C_GamblerBetEntrant:						//賭場: 下注結果
				if (maintask != null)
                    maintask.M2C_GamblerBetEntrantFunc(UnpackPacket<M2C_GamblerBetEntrant>(protocolBase));
				break;
			case ProtocolID.M2C_GamblerGetResult:						//賭場: 最終結果
				if (maintask != null)
                    maintask.M2C_GamblerGetResultFunc(UnpackPacket<M2C_GamblerGetResult>(protocolBase));
				break;
			case ProtocolID.M2C_GamblerGetReward:						//賭場: 得到獎勵
				if (maintask != null)
                    maintask.M2C_GamblerGetRewardFunc(UnpackPacket<M2C_GamblerGetReward>(protocolBase));
				break;
			case ProtocolID.M2C_GamblerGetReviewData:						//賭場: 得到前日決賽資料
				if (maintask != null)
                    maintask.M2C_GamblerGetReviewDataFunc(UnpackPacket<M2C_GamblerGetReviewData>(protocolBase));
				break;
			case ProtocolID.M2C_UpdateLogHeros:		//同步英雄片資料
				if (maintask != null)
                    maintask.M2C_UpdateLogHeros(protocolBase);
				break;
			case ProtocolID.M2C_GetGuildData:		//要求工會資料
				if (maintask != null)
                    maintask.M2C_GetGuildDataFunc(UnpackPacket<M2C_GetGuildData>(protocolBase));
				break;
			case ProtocolID.M2C_InjectEquipBuff:	//注入裝備
				if (maintask != null)
                    maintask.M2C_InjectEquipBuffFunc(UnpackPacket<M2C_InjectEquipBuff>(protocolBase));
				break;
			case ProtocolID.M2C_ExtractEquipBuff:	//取出裝備
				if (maintask != null)
                    maintask.M2C_ExtractEquipBuffFunc(UnpackPacket<M2C_ExtractEquipBuff>(protocolBase));
				break;
			case ProtocolID.M2C_LoadEquipBuffData:	//取得裝備資料
				if (maintask != null)
                    maintask.M2C_LoadEquipBuffDataFunc(UnpackPacket<M2C_LoadEquipBuffData>(protocolBase));
				break;
			case ProtocolID.M2C_ChangeEquipBuff:	//轉換裝備
				if (maintask != null)
                    maintask.M2C_ChangeEquipBuffFunc(UnpackPacket<M2C_ChangeEquipBuff>(protocolBase));
				break;
			case ProtocolID.M2C_EquipItem:	        //裝備道具
				if (maintask != null)
                    maintask.M2C_EquipItemFunc(UnpackPacket<M2C_EquipItem>(protocolBase));
				break;
            // Single-line forms like this behave exactly like the two-line null checks around
            // them.
            case ProtocolID.M2C_ReloadItemData: //同步數值
                if (maintask != null) maintask.M2C_ReloadItemData(protocolBase);
                break;
            case ProtocolID.M2C_PointCollectionVerifyBattle: //攻城戰 戰鬥結束認證封包
                if (maintask != null) maintask.M2C_PointCollectionVerifyBattle(protocolBase);
                break;
            case ProtocolID.M2C_BuyBossAP:  //大魔王戰: 購買AP回復
                if (maintask != null)
                    maintask.M2C_BuyBossAPFunc(protocolBase);
                break;
            case ProtocolID.M2C_BuyPointCollectionAP: //攻城戰: 購買AP回復
                if (maintask != null) maintask.M2C_BuyPointCollectionAP(protocolBase);
                break;
            case ProtocolID.M2C_ReloadSpDrawData:   //SpDrawData
                if (maintask != null)
                    maintask.M2C_ReloadSpDrawData(UnpackPacket<M2C_ReloadSpDrawData>(protocolBase));
                break;
            case ProtocolID.M2C_RecallReserveLeader:    //尊師: 召喚
                if (maintask != null)
                    maintask.M2C_RecallReserveLeader(protocolBase);
                break;
            //郵件
            case ProtocolID.M2C_SendMail:
                if (maintask != null)
                    maintask.M2C_SendMail(protocolBase);
                break;

            case ProtocolID.M2C_LoadMailData:
                if (maintask != null)
                    maintask.M2C_LoadMailData(protocolBase);
                break;

            case ProtocolID.M2C_GetVitem:
                if (maintask != null)
                    maintask.M2C_GetVitem(protocolBase);
                break;

            case ProtocolID.M2C_LoadMailList:
                if (maintask != null)
                    maintask.M2C_LoadMailList(protocolBase);
                break;
            //副本 temporary mission
            case ProtocolID.M2C_LoadActivityMap:
                if (maintask != null)
                    maintask.M2C_LoadActivityMap(protocolBase);
                break;
            case ProtocolID.M2C_GetActivityData:
                if (maintask != null)
                    maintask.M2C_GetActivityData(protocolBase);
                break;
            case ProtocolID.M2C_GetActivityAccItem :
                if (maintask != null)
                    maintask.M2C_GetActivityAccItem(protocolBase);
                break;
            case ProtocolID.M2C_GetActivityPointBox:
                if (maintask != null)
                    maintask.M2C_GetActivityPointBox(protocolBase);
                break;
            //工會技能研究
            case ProtocolID.M2C_TechReset:
                if(maintask != null)
                    maintask.M2C_TechReset(protocolBase);
                break;
            //五種合一
            case ProtocolID.M2C_GetHitWallAccItem:
                if(maintask != null)
                    maintask.M2C_GetHitWallAccItemFunc(protocolBase);
                break;
            case ProtocolID.M2C_SetPvPTeam:
                if(maintask != null)
                    maintask.M2C_SetPvPTeam(protocolBase);
                break;
            case ProtocolID.M2C_UpdateMsgDatas:
                if(maintask != null)
                    maintask.M2C_UpdateMsgDatasFunc(UnpackPacket<M2C_UpdateMsgDatas>(protocolBase));
                break;
            case ProtocolID.M2C_ResetDrawPool:
                if(maintask != null)
                    maintask.M2C_ResetDrawPool(UnpackPacket<M2C_ResetDrawPool>(protocolBase));
                break;

            case ProtocolID.M2C_MsgLikeError:
                if (maintask != null)
                    maintask.M2C_MsgLikeErrorFunc(UnpackPacket<M2C_MsgLikeError>(protocolBase));
                break;

            // The B server login reply is passed raw to the main task, unlike M2C_MapLogin, which
            // has its own version and battle checks.
            case ProtocolID.M2C_BServer_Login:                //B server 登入
                if (maintask != null)
                    maintask.M2C_BServer_LoginFunc(protocolBase);
                break;
            
            case ProtocolID.M2C_GetMarqueeData:           //主畫面: 廣告區資料 
                if (maintask != null)
                    maintask.M2C_GetMarqueeData(UnpackPacket<M2C_GetMarqueeData>(protocolBase));
                break;

            case ProtocolID.M2C_LoadPeachClientData:   //桃花林: 初始化桃花樹資料
                if (maintask != null)
                    maintask.M2C_LoadPeachClientData(UnpackPacket<M2C_LoadPeachClientData>(protocolBase));
                break;
            case ProtocolID.M2C_PeachTreeGetWater:    //桃花林: 得到露水
                if (maintask != null)
                    maintask.M2C_PeachTreeGetWater(UnpackPacket<M2C_PeachTreeGetWater>(protocolBase));
                break;
            case ProtocolID.M2C_UpdatePeachClientData: // 同步: 訊息
                if (maintask != null)
                    maintask.M2C_UpdatePeachClientData(UnpackPacket<M2C_UpdatePeachClientData>(protocolBase));
                break;
            case ProtocolID.M2C_PeachTreeGetItem:
                if (maintask != null)
                    maintask.M2C_PeachTreeGetItem(UnpackPacket<M2C_PeachTreeGetItem>(protocolBase));
                break;
            case ProtocolID.M2C_PeachTreeEvent:   // 桃花林: 懸賞之戰
                if (maintask != null)
                    maintask.M2C_PeachTreeEvent(UnpackPacket<M2C_PeachTreeEvent>(protocolBase));
                break;
            case ProtocolID.M2C_Rename:
                if (maintask != null)
                    maintask.M2C_Rename(protocolBase);
                break;
            case ProtocolID.M2C_LoadSPArea:
                if (maintask != null)
                    maintask.M2C_LoadSPArea(protocolBase);
                break;
            case ProtocolID.M2C_GetOneSPArea:
                if (maintask != null)
                    maintask.M2C_GetOneSPAreaFunc(UnpackPacket<M2C_GetOneSPArea>(protocolBase));
                break;
            case ProtocolID.M2C_HitWallBuySkillPoint:
                if (maintask != null)
                    maintask.M2C_HitWallBuySkillPointFunc(protocolBase);
                break;
            case ProtocolID.M2C_GetCountByBtnMenuWnd:
                if (maintask != null)
                    maintask.M2C_GetCountByBtnMenuWnd(protocolBase);
                break;
            case ProtocolID.M2C_InAppBilling:
                if (maintask != null)
                    maintask.M2C_InAppBilling(protocolBase);
                break;
            case ProtocolID.M2C_UpdataLevelUp:
                if (maintask != null)
                    maintask.M2C_UpdataLevelUp(protocolBase);
                break;
            case ProtocolID.M2C_GivePresentToHero:
                if (maintask != null)
                    maintask.M2C_GivePresentToHero(protocolBase);
                break;
            case ProtocolID.M2C_GetPvPAndPvEData:
                if (maintask != null)
                    maintask.M2C_GetPvPAndPvEData(protocolBase);
                break;
            case ProtocolID.M2C_BossFightForHelp:
                if (maintask != null)
                    maintask.M2C_BossFightForHelpFunc(protocolBase);
                break;
            case ProtocolID.M2C_BossFightForFriendHelp:
                if (maintask != null)
                    maintask.M2C_BossFightForFriendHelpFunc(protocolBase);
                break;
            case ProtocolID.M2C_BossFightSendFriendHelp:
                if (maintask != null)
                    maintask.M2C_BossFightSendFriendHelpFunc(protocolBase);
                break;
            case ProtocolID.M2C_ChangeMemberType:
                if (maintask != null)
                    maintask.M2C_ChangeMemberType(protocolBase);
                break;
            case ProtocolID.M2C_DrawEquipBuff:
                if (maintask != null)
                    maintask.M2C_DrawEquipBuffFunc(UnpackPacket<M2C_DrawEquipBuff>(protocolBase));
                break;
            case ProtocolID.M2C_AwakeSDSetHeroResult:
                if (maintask != null)
                    maintask.M2C_AwakeSDSetHeroResultFunc(protocolBase);
                break;
            case ProtocolID.M2C_AwakeSetHeroResult:
                if (maintask != null)
                    maintask.M2C_AwakeSetHeroResultFunc(protocolBase);
                break;
            case ProtocolID.M2C_AwakeningRankUp:
                if (maintask != null)
                    maintask.M2C_AwakeningRankUp(protocolBase);
                break;
            case ProtocolID.M2C_GetImmediateDailyQuestReward:
                if (maintask != null)
                    maintask.M2C_GetImmediateDailyQuestRewardFunc(UnpackPacket<M2C_GetImmediateDailyQuestReward>(protocolBase));
                break;
            case ProtocolID.M2C_SetAutoJoinSwitch:
                if (maintask != null)
                    maintask.M2C_SetAutoJoinSwitch(UnpackPacket<M2C_SetAutoJoinSwitch>(protocolBase));
                break;
            case ProtocolID.M2C_PvEGetChest:
                if (maintask != null)
                    maintask.M2C_PvEGetChest(protocolBase);
                break;
            case ProtocolID.M2C_PvEChangeDef:
                if (maintask != null)
                    maintask.M2C_PvEChangeDef(protocolBase);
                break;
            case ProtocolID.M2C_PvEVerifyBattle:
                if (maintask != null)
                    maintask.M2C_PvEVerifyBattle(protocolBase);
                break;
            case ProtocolID.M2C_PvELoadGuildMember:
                if (maintask != null)
                    maintask.M2C_PvELoadGuildMember(protocolBase);
                break;
            case ProtocolID.M2C_GuildTechResearch:
                if (maintask != null)
                    maintask.M2C_GuildTechResearch(protocolBase);
                break;
            case ProtocolID.M2C_VerifyBattle:
                if (maintask != null)
                    maintask.M2C_VerifyBattle(protocolBase);
                break;
            case ProtocolID.M2C_CheckDropRate:
                if (maintask != null)
                    maintask.M2C_CheckDropRateFunc(UnpackPacket<M2C_CheckDropRate>(protocolBase));
                break;
            case ProtocolID.M2C_GetBasicEventData:
                if (maintask != null)
                    maintask.M2C_GetBasicEventDataFunc(protocolBase);
                break;
            case ProtocolID.M2C_CasinoGetHistory:
                if (maintask != null)
                    maintask.M2C_CasinoGetHistoryFunc(UnpackPacket<M2C_CasinoGetHistory>(protocolBase));
                break;
            case ProtocolID.M2C_BuyPvPArticle:
                if (maintask != null)
                    maintask.M2C_BuyPvPArticleFunc(UnpackPacket<M2C_BuyPvPArticle>(protocolBase));
                break;
            // Sale-point and PvP-article data are parsed before the main task receives them; PvP
            // battle data below is raw.
            case ProtocolID.M2C_GetSalePointData:
                if (maintask != null)
                    maintask.M2C_GetSalePointDataFunc(UnpackPacket<M2C_GetSalePointData>(protocolBase));
                break;
            case ProtocolID.M2C_GetPvPBattleData:
                if (maintask != null)
                    maintask.M2C_GetPvPBattleData(protocolBase);
                break;
            case ProtocolID.M2C_GetPvPReward:
                if (maintask != null)
                    maintask.M2C_GetPvPReward(protocolBase);
                break;
            case ProtocolID.M2C_GetGuildCommission:
                if (maintask != null)
                    maintask.M2C_GetGuildCommission(protocolBase);
                break;
            case ProtocolID.M2C_BlessRankUp:
                if (maintask != null)
                    maintask.M2C_BlessRankUp(UnpackPacket<M2C_BlessRankUp>(protocolBase));
                break;
            case ProtocolID.M2C_PrincessMaker:
                if (maintask != null)
                    maintask.M2C_PrincessMaker(protocolBase);
                break;
            case ProtocolID.M2C_GetChallengeAccItem:
                if (maintask != null)
                    maintask.M2C_GetChallengeAccItemFunc(protocolBase);
                break;
            case ProtocolID.M2C_GetChallengeMapData:
                if (maintask != null)
                    maintask.M2C_GetChallengeMapDataFunc(protocolBase);
                break;
            case ProtocolID.M2C_ChallengeCreateBattle:
                if (maintask != null)
                    maintask.M2C_ChallengeCreateBattleFunc(UnpackPacket<M2C_ChallengeCreateBattle>(protocolBase));
                break;
            case ProtocolID.M2C_ChallengeVerifyBattle:
                if (maintask != null)
                    maintask.M2C_ChallengeVerifyBattleFunc(UnpackPacket<M2C_ChallengeVerifyBattle>(protocolBase));
                break;
            // Parsed even when no task exists, and the result is discarded, so any effect comes
            // from ResponseServerTime's own Unpack.
            case ProtocolID.ResponseServerTime:
                UnpackPacket<ResponseServerTime>(protocolBase);
                break;
            case ProtocolID.M2C_InjectionItem:
                if (maintask != null)
                    maintask.M2C_InjectionItemFunc(protocolBase);
                break;
            case ProtocolID.M2C_CombineItem:
                if (maintask != null)
                    maintask.M2C_CombineItem(protocolBase);
                break;
            case ProtocolID.M2C_UseItem:
                if (maintask != null)
                    maintask.M2C_UseItemFunc(protocolBase);
                break;
            case ProtocolID.M2C_ChangeMessage:
                if (maintask != null)
                    maintask.M2C_ChangeMessage(protocolBase);
                break;
            case ProtocolID.M2C_RankUp:
                if (maintask != null)
                    maintask.M2C_RankUp(protocolBase);
                break;
            case ProtocolID.M2C_GetTechData:
                if (maintask != null)
                    maintask.M2C_GetTechDataFunc(UnpackPacket<M2C_GetTechData>(protocolBase));
                break;
            case ProtocolID.M2C_EnablePlayMoneyTree:
                if (maintask != null)
                    maintask.M2C_EnablePlayMoneyTree(protocolBase);
                break;
            // Point-collection packets are all passed raw to the main task.
            case ProtocolID.M2C_GetPointCollection:    //攻城戰
                if (maintask != null)
                    maintask.M2C_GetPointCollection(protocolBase);
                break;
            case ProtocolID.M2C_GetPointCollectionDef:
                if (maintask != null)
                    maintask.M2C_GetPointCollectionDef(protocolBase);
                break;
            case ProtocolID.M2C_GetPointCollectionAccItem:
                if (maintask != null)
                    maintask.M2C_GetPointCollectionAccItem(protocolBase);
                break;
            case ProtocolID.M2C_GetPointCollectionRankReward:
                if (maintask != null)
                    maintask.M2C_GetPointCollectionRankReward(protocolBase);
                break;
            case ProtocolID.M2C_PointCollectionCreateBattle:
                if (maintask != null)
                    maintask.M2C_PointCollectionCreateBattle(protocolBase);
                break;
            case ProtocolID.M2C_SaveParty:
                if (maintask != null)
                    maintask.M2C_SaveParty(protocolBase);
                break;
            case ProtocolID.M2C_BuyStoryB:
                if (maintask != null)
                    maintask.M2C_BuyStoryBFunc(UnpackPacket<M2C_BuyStoryB>(protocolBase));
                break;
            case ProtocolID.M2C_GetInviteBattleFriend:
                if (maintask != null)
                    maintask.M2C_GetInviteBattleFriend(protocolBase);
                break;
            // Handled without any main-task check. It releases whichever of the title and main
            // tasks exist, then calls TitleTask.DisConnectAct.
            case ProtocolID.PRT_Disconnect:
                Debug.Log("net_prt_disconnect");
                if (titletask != null)
                    GData.ReleaseTask(titletask);
                if (maintask != null)
                    GData.ReleaseTask(maintask);
                TitleTask.DisConnectAct();
                break;
            }
            // Cleared after every packet, including unknown IDs and PRT_Disconnect.
            // PoskPacketWithCallbackCo reads this to decide success.
            m_bConnecting = false;
        }

	
		/// 此函數為解析收到的封包，將其結果 return 供各處解析
		public static T UnpackPacket<T>(ProtocolBase packet) where T : ProtocolBase, new()
		{
			// T needs a parameterless constructor and must derive from ProtocolBase. The whole
			// Data array, the same one the ID was read from, is handed to Unpack, and a new
			// instance is returned on every call.
			T result = new T();
			result.Unpack(packet.Data);
			return result;
		}
        #endregion

		/// <summary>
		/// The signature of OnCycle, which is null until a connect message sets it to NormalUpdate.
		/// </summary>
		private delegate void delegateOnCycle();
		/// <summary>
		/// Replaced by the reconnect and reset messages. Every replacement is subscribed to the
		/// same four handlers.
		/// </summary>
		private TcpEndPoint net;
		/// <summary>
		/// Compared against NormalUpdate in HandleMessage to decide whether a send is allowed.
		/// </summary>
		private delegateOnCycle OnCycle;

	
		/// <summary>
		/// Quits the application when GameMainObject.m_DoQuitGame is set; otherwise it loads scene
		/// index 0.
		/// </summary>
		void Exitgame()
		{
			if(GameMainObject.m_DoQuitGame)
				UnityEngine.Application.Quit();
			else
				UnityEngine.Application.LoadLevel(0);
		}




        /// <summary>
        /// Starts reloading after a version mismatch. It releases every WWW resource and the main
        /// task, disables the main panel, and makes sure a TitleTask exists and shows its
        /// background. Next it clears the XML-load flags and the cached asset-version object.
        /// Finally it starts the XML load, with the M2C_MapLogin packet carried through each
        /// callback as obj until MapLogin receives it.
        /// </summary>
        void ReloadPatch(M2C_MapLogin protocol)
        {
			WWWResLoader.ReleaseAllRes();

			GData.ReleaseTask(TaskType.MainTask);

			GData.m_MainPanel.enabled = false;
			TitleTask titletask = GData.GetTask(TaskType.TitleTask) as TitleTask;
			// A new TitleTask is created with false. An existing one has its is_reconnect set to
			// false instead.
			if(titletask == null)
			{
				GData.AddTask(titletask = new TitleTask(50,false));
			}
			else 
			{
				titletask.is_reconnect = false;
			}
			
			titletask.ShowBG();
			// m_bLoadXmlEnd, cleared here, is the flag Repatched2 waits on, so the wait cannot end
			// before the new load sets it again.
			GameData._GAMEDATA_.m_bLoadPreXmlEnd = false;
			GameData._GAMEDATA_.m_bLoadXmlEnd = false;
			if(GameData._GAMEDATA_.g_AssetVersion != null)
			{
				// Unload(true) is called and the reference is cleared before the reload begins.
				GameData._GAMEDATA_.g_AssetVersion.Unload(true);
				GameData._GAMEDATA_.g_AssetVersion = null;
			}

			// Repatched1 runs when the XML asset load reports back, and receives protocol as its
			// object argument.
			GData.wwwResLoader.LoadXmlAsset(false,this.Repatched1,protocol);
	
		}

		/// <summary>
		/// Marks the atlases as not ready, then collects every _VERSION_ entry whose bPreload is
		/// set, skipping null entries. Each one is added with its name used as both WWWRes
		/// arguments. For example, keys a, b and c with only b preloaded give a list of just [b].
		/// The loaded resources then call AfterGetAtlas with obj.
		/// </summary>
		private void GetAtlas(object obj)
		{
            GData.IsFinishGetAtlas = false;
            var nameList = GameData._GAMEDATA_<string, _VERSION_>.GetKeyArray().ToList();
            List<WWWResLoader.WWWRes> list=new List<WWWResLoader.WWWRes>();
			for (int i = 0; i < nameList.Count; ++i)
			{
				string assetName = nameList[i];
                var version = GameData._GAMEDATA_<string, _VERSION_>.GetData(assetName);
				if (version == null || !version.bPreload)
					continue;
                list.Add(new WWWResLoader.WWWRes(assetName,assetName));
			}
            GData.wwwResLoader.LoadRes(list.ToArray(), false, AfterGetAtlas,obj);
		}

        /// <summary>
        /// Setting IsFinishGetAtlas before calling Repatched2 is what lets Repatched2 finish the
        /// map login.
        /// </summary>
        private void AfterGetAtlas(object obj)
        {
            GData.IsFinishGetAtlas = true;
            Repatched2(obj);
        }

        /// <summary>
        /// Re-enables the main panel that ReloadPatch disabled, then starts the preload step, which
        /// leads to GetAtlas.
        /// </summary>
        private void Repatched1(object obj)
        {
            GData.m_MainPanel.enabled = true;
			GData.wwwResLoader.PreLoad(this.GetAtlas,obj);
	    }

		/// <summary>
		/// Blocks the calling thread, sleeping 1 ms at a time, until m_bLoadXmlEnd is true. It then
		/// continues only if the atlases are done and obj is an M2C_MapLogin; any other obj ends
		/// the chain here.
		/// </summary>
		private void Repatched2(object obj)
		{
			while(!(GameData._GAMEDATA_.m_bLoadXmlEnd == true && GameData._GAMEDATA_.m_bLoadXmlEnd == true))
			{
				System.Threading.Thread.Sleep(1);
			}

            if (GData.IsFinishGetAtlas && obj is M2C_MapLogin)
            {
                // The new MainTask is added before MapLogin runs, so MapLogin finds it and sends
                // the packet there rather than to the TitleTask.
                GData.AddTask(new MainTask(50, false));
                TitleTask titletask = GData.GetTask(TaskType.TitleTask) as TitleTask;
                GData.ReleaseTask(titletask);
                MapLogin(obj);
            }
	    }
        /// <summary>
        /// Sends the login to the main task or, without one, to the TitleTask as message 20000.
        /// Unlike DeliveryPacket, it forwards the typed M2C_MapLogin object rather than the raw
        /// ProtocolBase.
        /// </summary>
        void MapLogin(object obj)
        {
            M2C_MapLogin protocol = obj as M2C_MapLogin;
            MainTask maintask = GData.GetTask(TaskType.MainTask) as MainTask;
            if (maintask != null)
                maintask.M2C_MapLogin(protocol);
            else
				GData.SendMessage(TaskType.TitleTask, NetworkTask.MessageHandle_Connect, protocol);
        }

    }
}
