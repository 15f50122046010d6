/*
 * Drives the game client's login from the title background through the account-server login to the
 * map-server login, then hands control to a MainTask and releases itself. Each step stores a
 * polling method in m_lateUpdateHandler, and LateUpdate calls it every frame. The pollers read
 * NetworkTask.ConnectStatus and either send the next request or fall back to the title window.
 * Server replies arrive through HandleMessage as Message_Protocol messages and are routed to the
 * A2C_/M2C_ handlers, which open the next connection or show alerts. Account, ticket, server id,
 * login id and verify values live in static fields, so the static disconnect and resend helpers
 * can replay a login even when a fresh TitleTask has to be created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;
using TELRELIN.NetworkTasks;



namespace Oblefen.Tasks
{
	////////////////////////////////////////////////////////////
	public class TitleTask : TELRELIN.Tasks.Base.Task
	{
		////////////////////////////////////////////////////////////
		// Consts ...

		public const int Message_Protocol		= 20000;

		public const byte MAX_RECONNECT_CNT		= 1;


		////////////////////////////////////////////////////////////
		// Statics ...

		public static string	m_pAccount			= string.Empty;
		/// <summary>
		/// Session values shared by every TitleTask instance. C2A_RequestConnect and
		/// C2M_RequestConnect write them, and C2A_Login, C2M_RequestMapLogin and ResendProtocol
		/// read them back, so they survive a task being released and re-added.
		/// </summary>
		public static uint		m_uSid				= 0;
		public static string	m_pTime				= string.Empty;
		public static string	m_pTicket			= string.Empty;
		public static byte		m_cSubSet			= 0;
		public static ushort	m_wPort				= 0;
		public static string	m_pMobileAccount	= string.Empty;
		public static string	m_pIP				= string.Empty;
		public static long		m_lLoginID			= 0;
		public static string 	m_pVerify			= string.Empty;


		/// <summary>
		/// Cached title window, created once by ShowTitleWnd and cleared only by DestroyTitleWnd.
		/// It is static, so a reconnect instance reuses a window opened by an earlier instance.
		/// </summary>
		public static TitleWnd		m_TitleWnd			= null;		// The TitleWnd ...
		/// <summary>
		/// Holds the yes/no disconnect alert, so a new disconnect destroys the previous alert
		/// before creating another.
		/// </summary>
		public static AlertYesNo	m_DisConnect		= null;


		////////////////////////////////////////////////////////////
		// Privates ...

		private BG							m_BG				= null;
		/// <summary>
		/// Current step of the login state machine, called once per LateUpdate. Null means no step
		/// is waiting, and every poller either replaces it with the next step or clears it.
		/// </summary>
		private delegateMethod				m_lateUpdateHandler	= null;


		////////////////////////////////////////////////////////////
		// Public Fields

		public  bool						is_reconnect		= false;
		/// <summary>
		/// Reset to 0 by both constructors and by ResendProtocol; in this class it is otherwise
		/// only printed in the D_ConnectingIDLE log line.
		/// </summary>
		public	byte						reconnectcnt		= 0;


		////////////////////////////////////////////////////////////
		// Statics
		public static TitleTask			m_TitleTask			= null;


		////////////////////////////////////////////////////////////
		// Protected

		protected AgreementWnd				m_AgreementWnd		= null;


		////////////////////////////////////////////////////////////
		public TitleTask(int priority) : base(TaskType.TitleTask, priority)
		{
			// A normal start, so OnAddTask will load the background and then show the title
			// window.
			is_reconnect = false;
			reconnectcnt = 0;
		}

		////////////////////////////////////////////////////////////
		public TitleTask(int priority, bool be_reconnect) : base(TaskType.TitleTask, priority)
		{
			// A reconnect instance skips the background and the ShowTitleWnd(0) calls. On a failed
			// connection it only logs and stops polling instead of returning to the title page.
			this.is_reconnect = be_reconnect;
			reconnectcnt = 0;
		}

		////////////////////////////////////////////////////////////
		// 任务初始化 ...

		////////////////////////////////////////////////////////////
		public override void OnAddTask()
		{
			// Start with no poller; a reconnect instance stays idle until C2A_RequestConnect
			// installs D_ConnectingIDLE.
			m_lateUpdateHandler = null;



			// Published statically so DisConnectAct and the map-login failure path can reach the
			// live instance.
			m_TitleTask = this;

			if (this.is_reconnect == false)
			{
				// Show the BG ...
				ShowBG();

				// The title page cannot be shown until BG reports m_bInit, so WaitForBGInit polls
				// for it and then clears itself.
				m_lateUpdateHandler = WaitForBGInit;
			}


		}


		////////////////////////////////////////////////////////////
		// 释放任务 ...

		////////////////////////////////////////////////////////////
		public override void OnRelease()
		{
			// Destroy the TitleWnd ...
			DestroyTitleWnd();


			// Clear the connecting flags ...
			NetworkTask.DestroyConnectingObject();


			// Destroy the BG ...
			DestroyBG();


			// Cleared after the windows are destroyed, so a later LateUpdate call cannot run a
			// poller that expects them.
			m_lateUpdateHandler = null;
		}

		////////////////////////////////////////////////////////////
		public override void LateUpdate()
		{
			// Single dispatch point for the per-frame state machine. Exactly one step runs per
			// frame, and that step decides the next one.
			if (m_lateUpdateHandler != null)
				m_lateUpdateHandler();
		}



		////////////////////////////////////////////////////////////
		// 消息处理 ...

		////////////////////////////////////////////////////////////
		public override object HandleMessage(Message msg)
		{
			// Only Message_Protocol messages are handled; any other id falls through, and every
			// path returns null.
			switch (msg.ID)
			{
			case Message_Protocol:
				{
					// msg.Param carries the raw protocol. Each case unpacks protocol.Data into its
					// typed class before calling the handler of the same name, and unknown
					// protocol ids are ignored.
					ProtocolBase protocol = (ProtocolBase) msg.Param;
					switch (protocol.ID)
					{
					case ProtocolID.M2C_MapLogin:
						{
							M2C_MapLogin ptcMapLogin = new M2C_MapLogin();
							ptcMapLogin.Unpack(protocol.Data);
							M2C_ResponseMapLogin(ptcMapLogin);
						}
						break;

					case ProtocolID.A2C_MergePlayerSelect:
						{
							A2C_MergePlayerSelect ptcSelect = new A2C_MergePlayerSelect();
							ptcSelect.Unpack(protocol.Data);
							A2C_MergePlayerSelect(ptcSelect);
						}
						break;
					case ProtocolID.A2C_EntryWorld:
						{
							A2C_EntryWorld ptcEntryWorld = new A2C_EntryWorld();
							ptcEntryWorld.Unpack(protocol.Data);
							A2C_EntryWorld(ptcEntryWorld);
						}
						break;
					case ProtocolID.A2C_Login:
						{
							A2C_Login ptcLogin = new A2C_Login();
							ptcLogin.Unpack(protocol.Data);
							A2C_Login(ptcLogin);
						}
						break;

					case ProtocolID.A2C_BSGameLogin:
						{
							TELRELIN.Network.Protocols.GameClient.GameServer.A2C_BSGameLogin ptcLogin = new A2C_BSGameLogin();
							ptcLogin.Unpack(protocol.Data);
							A2C_BSGameLogin(ptcLogin);
						}
						break;

					case ProtocolID.A2C_EnterSecretAccount:
						{
							A2C_EnterSecretAccount ptcSA = new A2C_EnterSecretAccount();
							ptcSA.Unpack(protocol.Data);
							A2C_EnterSecretAccount(ptcSA);
						}
						break;
						
					case ProtocolID.A2C_RegisterAccount:
						{
							A2C_RegisterAccount ptc = new A2C_RegisterAccount();
							ptc.Unpack(protocol.Data);
							A2C_RegisterAccount(ptc);
						}
						break;
						
					case ProtocolID.A2C_InputContinueCode:
						{
							A2C_InputContinueCode ptc = new A2C_InputContinueCode();
							ptc.Unpack(protocol.Data);
							// This handler is an iterator whose success path waits for a new
							// connection, so it is run as a coroutine on the game's main object
							// rather than called directly.
							GData.gameMainObject.StartCoroutine(A2C_InputContinueCode(ptc));
						}
						break;
						
					case ProtocolID.A2C_CheckContinueCode:
						{
							// A passed continue-code check restarts the account login: the alert
							// is given C2A_Login as its callback.
							AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(7416), C2A_Login, false); 
						}
						break;
					}
				}
				break;


			default:
				break;
			}


			return null;
		}


		////////////////////////////////////////////////////////////
		public void ReleaseTask()
		{
			// Removes this task from the task list and stops its poller, so no further connection
			// step runs for it.
			GData.ReleaseTask(this);

			m_lateUpdateHandler = null;
		}

		/////////////////////////////////////////////////////////////
		public static void DisConnectAct()
		{
			// The current title task is released only while MainScreen.self exists.
			if(MainScreen.self != null && m_TitleTask != null)
			{
				m_TitleTask.ReleaseTask();	
			}
			// The DisConnect notest ...
			GData.PostMessage(TaskType.NetworkTask, 20002, null);	
			
			// On Channels.LJ a single-button alert offers only the resend path. Every other
			// channel gets the title window back on page 3 and a yes/no alert wired to GotoWebSite
			// and ResendProtocol.
			if(GData.GetChannels() == GameMainObject.Channels.LJ)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(25), new AlertWnd.OnCallBack(ResendProtocol), false); 
			}else 
			{
				if (m_TitleWnd != null)
				{                   
					m_TitleTask.ShowTitleWnd(1);
				}
				
				
				if (m_DisConnect != null)
				{
					// Any earlier disconnect alert is destroyed first, so m_DisConnect always
					// refers to the only one shown.
					UnityEngine.Object.DestroyObject(m_DisConnect.gameObject);
				}
				
				
				m_DisConnect = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(25), new AlertYesNo.OnCallBack(GotoWebSite), new AlertYesNo.OnCallBack(ResendProtocol), _STRINGDATA_.GetString(5538), _STRINGDATA_.GetString(12), false, false, false, false);
			}
		}
		
		/// <summary>
		/// Picks a string-table entry for the address by channel when CheckCountry_CH is true.
		/// Unlisted channels, and every non-CH build, fall back to entry 32.
		/// </summary>
		public static void GotoWebSite()
		{
			string url = string.Empty;

			if (GData.CheckCountry_CH())
			{
                
				if (GData.GetChannels() == GameMainObject.Channels.UC)
				{
					url = _STRINGDATA_.GetString(321);
				}
				else if (GData.GetChannels() == GameMainObject.Channels.BAIDU)
				{
					url = _STRINGDATA_.GetString(322); 
				}
				else if (GData.GetChannels () == GameMainObject.Channels.CH178)
				{
					url = _STRINGDATA_.GetString(325); 
				}
				else if (GData.GetChannels () == GameMainObject.Channels.CH766)
				{
					url = _STRINGDATA_.GetString(330); 
				}                
                else if (GData.GetChannels() == GameMainObject.Channels.PTBUS)
                {
                    url = _STRINGDATA_.GetString(332);
                }
				else if (GData.GetChannels() == GameMainObject.Channels.CH360)
				{
					url = _STRINGDATA_.GetString(323);
				}
				else if (GData.GetChannels() == GameMainObject.Channels.MI)
				{
					url = _STRINGDATA_.GetString(324); 
				}
				else if (GData.GetChannels() == GameMainObject.Channels.SINA)
				{
					url = _STRINGDATA_.GetString(326); 
				}

				else if (GData.GetChannels() == GameMainObject.Channels.SHAREJOY)
				{
					url = _STRINGDATA_.GetString (320); // 社区游戏新地址
				}
				else if (GData.GetChannels() == GameMainObject.Channels.LJ)
				{
					url = _STRINGDATA_.GetString (328); 
				}  
				else if (GData.GetChannels() == GameMainObject.Channels.WDJ)
				{
					url = _STRINGDATA_.GetString (334);
				} 
				else if (GData.GetChannels() == GameMainObject.Channels.UO)
				{
					url = _STRINGDATA_.GetString (338);
				} 
				else
				{
					url = _STRINGDATA_.GetString(32);
				}
				
			}
			else
			{
				url = _STRINGDATA_.GetString(32);
			}
			
			// Opens whichever entry was chosen with the platform's URL handler.
			Application.OpenURL(url);
		}
		
		public static void ResendProtocol()
		{
			// Moves every backed-up map-server protocol back into the send queue, then empties the
			// backup so a second resend cannot enqueue them twice.
			foreach (ProtocolBase protocol in NetworkTask.m_C2M_BackupList)
			{
				NetworkTask.m_C2M_Queue.Enqueue(protocol);
			}
			
			NetworkTask.m_C2M_BackupList.Clear();
			
			// The main task is released so the login sequence can run again from the title task.
			if (MainTask.m_MainTask != null)
			{
				MainTask.m_MainTask.ReleaseTask();
			}
			
			// Reuses a running TitleTask if there is one. Otherwise it posts 20002 and adds a
			// reconnect instance at priority 50, which shows no title UI while it connects.
			TitleTask _TitleTask = (TitleTask)GData.GetTask(TaskType.TitleTask);
			
			if (_TitleTask == null)
			{
				GData.PostMessage(TaskType.NetworkTask, 20002, null);
				_TitleTask = new TitleTask(50, true);
				GData.AddTask(_TitleTask);
			}

			// The stored session values are replayed into C2A_RequestConnect, which looks the
			// server up again by m_uSid. C2A_Login later adds m_lLoginID and m_pVerify from the
			// statics.
			_TitleTask.reconnectcnt = 0;
			_TitleTask.C2A_RequestConnect(m_uSid, m_pAccount, m_pTime, m_pTicket, m_cSubSet, m_pMobileAccount);
		}
		
		/// <summary>
		/// Drops both the backup list and the pending queue, so nothing from the lost session is
		/// sent later.
		/// </summary>
		public static void CancelResendProtocol()
		{
			NetworkTask.m_C2M_BackupList.Clear();
			NetworkTask.m_C2M_Queue.Clear();
		}

		////////////////////////////////////////////////////////////
		// LateUpdate Delegates

		////////////////////////////////////////////////////////////
		private void D_ConnectingIDLE()
		{
			// Polls the account-server connection started by C2A_RequestConnect. IDLE and
			// Connecting simply wait for the next frame.
			NetworkTask network_task = (NetworkTask) GData.GetTask(TaskType.NetworkTask);

			switch (network_task.ConnectStatus)
			{
			case ConnectStatus.IDLE:
			case ConnectStatus.Connecting:
				break;
			case ConnectStatus.Connected:
				// CH builds first send C2A_BSGameLogin; when its reply A2C_BSGameLogin carries msg
				// "0", the handler goes on to C2A_Login.
				if (GData.CheckCountry_CH())
				{
					C2A_BSGameLogin req = new C2A_BSGameLogin();
				
					switch (GData.GetChannels())
					{
					case GameMainObject.Channels.BILIBILI:
						// This case and the next fill the same fields: ids parsed from
						// PlayerParams text with version "1" and the stored app key.
						// Convert.ToInt32 throws a FormatException if the stored text is not a
						// number.
						req.game_id		= Convert.ToInt32(GData.PlayerParams.m_AppId);
						req.merchant_id	= Convert.ToInt32(GData.PlayerParams.m_MerchantId);
						req.version		= "1";
						req.server_id	= Convert.ToInt32(GData.PlayerParams.m_ServerId);
						req.app_key	    = GData.PlayerParams.m_AppKey;
						req.access_token= GData.PlayerParams.m_AccessToken;
						GData.PostMessage(TaskType.NetworkTask, 1, req);
						m_lateUpdateHandler = D_C2A_ConnectedIDLE;
						break;
					case GameMainObject.Channels.SHAREJOY:
						req.game_id		= Convert.ToInt32(GData.PlayerParams.m_AppId);
						req.merchant_id	= Convert.ToInt32(GData.PlayerParams.m_MerchantId);
						req.version		= "1";
						req.server_id	= Convert.ToInt32(GData.PlayerParams.m_ServerId);
						req.app_key	    = GData.PlayerParams.m_AppKey;
						req.access_token= GData.PlayerParams.m_AccessToken;
						GData.PostMessage(TaskType.NetworkTask, 1, req);
						m_lateUpdateHandler = D_C2A_ConnectedIDLE;
						break;
					case GameMainObject.Channels.UC:
					case GameMainObject.Channels.BAIDU:
					case GameMainObject.Channels.CH360:
					case GameMainObject.Channels.MI:
					case GameMainObject.Channels.SINA:
					case GameMainObject.Channels.CH178:
					case GameMainObject.Channels.CH766:
                    case GameMainObject.Channels.PTBUS:
					case GameMainObject.Channels.LJ:
					case GameMainObject.Channels.WDJ:
					case GameMainObject.Channels.UO:
						// The remaining listed channels send version "channels", leave server_id
						// unset, and put the stored session account into app_key in place of an
						// app key.
						req.game_id		= Convert.ToInt32(GData.PlayerParams.m_AppId);
						req.merchant_id	= Convert.ToInt32(GData.PlayerParams.m_MerchantId);
						req.version		= "channels";
						req.app_key	    = m_pAccount;
						req.access_token= GData.PlayerParams.m_AccessToken;
						GData.PostMessage(TaskType.NetworkTask, 1, req); 
				        m_lateUpdateHandler = D_C2A_ConnectedIDLE;
						break;
					default:
						break;
					}
					// Returns in every CH case. For a channel with no matching case nothing is
					// sent, and the handler stays on this poller.
					return;
				}


				// Non-CH builds skip the extra verification and send the account login directly.
				C2A_Login();
				break;
			case ConnectStatus.FailedConnect:
			case ConnectStatus.DisConnected:
				// A reconnect instance only stops polling here. A normal one hides the connecting
				// indicator and returns to page 3 of the title window.
				if (this.is_reconnect == true)
				{
					Debug.Log("RetryConnectAcc, reconnectcnt = " + reconnectcnt.ToString());
					m_lateUpdateHandler = null;
				}
				else
				{
					Debug.Log("DisconnectAcc");
					// 销毁进度条
					NetworkTask.DestroyConnectingObject();
					
					m_lateUpdateHandler = null;
					// 转到 Title 界面
					ShowTitleWnd(1);
				}
				
				break;
			}
		}

		////////////////////////////////////////////////////////////
		private void D_C2A_ConnectedIDLE()
		{
			// Waits for the account server's reply while watching for a dropped link. Connected
			// does nothing, because progress comes through HandleMessage rather than this poller.
			NetworkTask network_task = (NetworkTask) GData.GetTask(TaskType.NetworkTask);
			
			switch (network_task.ConnectStatus)
			{
			case ConnectStatus.IDLE:
			case ConnectStatus.Connecting:
			case ConnectStatus.Connected:
				break;
			case ConnectStatus.FailedConnect:
			case ConnectStatus.DisConnected:
				if (this.is_reconnect == true)
				{
					Debug.Log("RertyConnectAcc");
					m_lateUpdateHandler = null;
				}
				else
				{
					Debug.Log("DisconnectAcc");
					// 销毁进度条
					NetworkTask.DestroyConnectingObject();
					
					m_lateUpdateHandler = null;
					// 转到 Title 界面
					ShowTitleWnd(1);		
				}
				
				break;
			}
		}

		////////////////////////////////////////////////////////////
		private void D_ConnectingMapIDLE()
		{
			// Polls the map-server connection opened by C2M_RequestConnect and sends the map login
			// as soon as it is Connected.
			NetworkTask network_task = (NetworkTask) GData.GetTask(TaskType.NetworkTask);

			switch (network_task.ConnectStatus)
			{
			case ConnectStatus.IDLE:
			case ConnectStatus.Connecting:
				break;
			case ConnectStatus.Connected:
				// C2M_RequestMapLogin swaps the handler, so the map login is sent only once.
				C2M_RequestMapLogin();
				break;
			case ConnectStatus.FailedConnect:
			case ConnectStatus.DisConnected:
				if (this.is_reconnect == true)
				{
					Debug.Log("RertyConnectAcc");
					m_lateUpdateHandler = null;
				}
				else
				{
					// 转到 Title 界面
					m_lateUpdateHandler = null;
					ShowTitleWnd(1);
				}
				
				break;
			}
		}

		////////////////////////////////////////////////////////////
		private void D_C2M_ConnectedIDLE()
		{			
			// Watches the map-server link until M2C_MapLogin arrives. On a drop, a normal instance
			// goes back to the title page; this branch does not call DestroyConnectingObject.
			NetworkTask network_task = (NetworkTask) GData.GetTask(TaskType.NetworkTask);
			
			switch (network_task.ConnectStatus)
			{
			case ConnectStatus.IDLE:
			case ConnectStatus.Connecting:
			case ConnectStatus.Connected:
				break;
			case ConnectStatus.FailedConnect:
			case ConnectStatus.DisConnected:
				if (this.is_reconnect == true)
				{
					m_lateUpdateHandler = null;
					Debug.Log("RertyConnectAcc");
				}
				else
				{
					m_lateUpdateHandler = null;
					// 转到 Title 界面
					ShowTitleWnd(1);
				}
				
				break;
			}
		}

		////////////////////////////////////////////////////////////
		private void C2A_Login()
		{
			C2A_Login req = new C2A_Login();

			// The version sent is 54 plus a per-channel offset in CH builds. For example, a
			// channel with offset 3000 sends 3054, while non-CH builds and unlisted channels send
			// 54.
			req.uVersion	= 54;
			
			if (GData.CheckCountry_CH())
			{
				switch (GData.GetChannels())
				{
				case GameMainObject.Channels.BILIBILI:
					req.uVersion += 1002;
					break;
				case GameMainObject.Channels.SHAREJOY:
					req.uVersion += 2001;
					break;
				case GameMainObject.Channels.UC:
					req.uVersion += 3000;
					break;
				case GameMainObject.Channels.BAIDU:
					req.uVersion += 4000;
					break;
				case GameMainObject.Channels.MI:
					req.uVersion += 5000;
					break;
				case GameMainObject.Channels.CH360:
					req.uVersion += 6001;
					break;
				case GameMainObject.Channels.CH766:
					req.uVersion += 10000; 
                    break;
                case GameMainObject.Channels.PTBUS:
                    req.uVersion += 11000;
                    break;
				case GameMainObject.Channels.CH178:
					req.uVersion += 7001;
                    break;
				case GameMainObject.Channels.SINA:
					req.uVersion += 8000;
					break;
				case GameMainObject.Channels.LJ:
					req.uVersion += 9001;
					break;
				case GameMainObject.Channels.WDJ:
					req.uVersion += 12000;
				break;
				
			case GameMainObject.Channels.UO:
					req.uVersion += 13000;
					break;
				default:
					break;
				}
			}
			
			// Every credential comes from the static session fields, so C2A_RequestConnect must
			// have stored them first. login_id and pVerify stay 0 and empty until
			// C2M_RequestConnect stores values.
			req.pAccount			= m_pAccount;
			req.pTime				= m_pTime;
			req.pTicket				= m_pTicket;
			req.cSubSet				= m_cSubSet;
			req.login_id			= m_lLoginID;
			req.pVerify				= m_pVerify;
			req.bReconnect          = this.is_reconnect;
			req.pMobileAccount		= m_pMobileAccount;
			
			// Message id 1 hands an outgoing protocol to NetworkTask; the reply is then awaited
			// through D_C2A_ConnectedIDLE.
			GData.PostMessage(TaskType.NetworkTask, 1, req);
			m_lateUpdateHandler = D_C2A_ConnectedIDLE;
		}

	 	////////////////////////////////////////////////////////////
		public void SelectMergePlayer(long login_id)
		{
			// Sends the chosen character's login id with the stored account and verify values.
			// A2C_MergePlayerSelect calls this without asking when a login id is already stored.
			C2A_ChooseMergePlayer protocol = new C2A_ChooseMergePlayer();
			protocol.login_id	= login_id;
			protocol.pAccount	= m_pAccount;
			protocol.pVerify	= m_pVerify;
			
			GData.PostMessage(TaskType.NetworkTask, 1, protocol);
			m_lateUpdateHandler = D_C2A_ConnectedIDLE;
		}

	 	////////////////////////////////////////////////////////////
		public void C2A_RequestConnect(uint cServerID, string pAccount, string pTime, string pTicket, byte cSubSet = 0, string pMobileAccount = "")
		{
			// Posts 20002 to the network task before anything else, as DisConnectAct and
			// ResendProtocol also do before a new connection.
			GData.PostMessage(TaskType.NetworkTask, 20002, null);
			
			
			// Looks up the address and port for the server id in the connection table.
			_CONNECTION_ connection = _GAMEDATA_<uint, _CONNECTION_>.GetData(cServerID);
			
			
			NetworkTask.DestroyConnectingObject();
			// An unknown server id tears the session down: pending sends are dropped, this task
			// and any MainTask are released, the main screen is destroyed and an alert is shown.
			if (connection == null)
			{
				NetworkTask.m_C2M_Queue.Clear();
				
				
				this.m_lateUpdateHandler = null;
				
				GData.ReleaseTask(this);
				
				
				MainTask _Task = (MainTask)GData.GetTask(TaskType.MainTask);
				if (_Task != null)
				{
					GData.ReleaseTask(_Task); 
				}
				
				if (MainScreen.self != null)
				{
					UnityEngine.Object.Destroy(MainScreen.self.gameObject);
				}
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), _STRINGDATA_.GetString(6), null, false); 
				
				return; 
			}
			
			
			// The connecting indicator gets 5f, while the connect request below passes 10.0f as
			// its third argument.
			NetworkTask.ShowConnectingObject(5f);
			
			
			// Remembers the chosen server index in PlayerPrefs; the continue-code and entry-world
			// paths use this key to build account keys.
			PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX, (int)cServerID);
			
			// The session values are stored before connecting, so C2A_Login and any later
			// ResendProtocol send the same ones.
			m_pAccount			= pAccount;
			m_uSid				= cServerID;
			m_pTime				= pTime;
			m_pTicket			= pTicket;
			m_cSubSet			= cSubSet;
			m_pMobileAccount	= pMobileAccount;

			
			
			string address		= connection.pIP;
			ushort port			= connection.wPort;


			// debug
			Debug.Log("Connecting to " + address + " : " + port);

			
			// This connect request is posted under Message_Protocol (20000), while the other
			// connect paths in this class post 20001.
			GData.PostMessage(TaskType.NetworkTask, Message_Protocol, new MessageObject_ConnectServer(address, port, 10.0f));
			
			if (this.is_reconnect == false)
			{
				ShowTitleWnd(0);
			}
			
			
			// D_ConnectingIDLE takes over from the next LateUpdate and waits for the result.
			this.m_lateUpdateHandler = D_ConnectingIDLE;
		}

	 	////////////////////////////////////////////////////////////
		public void C2A_EnterSecretAccount(uint cServerID, string sAcc, string sPW)
		{
			// Stores the secret account name in PlayerParams. The connection looked up below is
			// used without a null check, so the server id must exist in the table.
			GData.PlayerParams.m_SecretAccount	= sAcc;
			
			
			
			_CONNECTION_ connection = _GAMEDATA_<uint, _CONNECTION_>.GetData(cServerID);
			
			
			m_uSid 		= cServerID;
			m_pIP		= connection.pIP;
			m_wPort		= connection.wPort;

			
			// Runs as a coroutine on the game's main object, so the connect can be awaited across
			// frames without a LateUpdate poller.
			GData.gameMainObject.StartCoroutine((C2A_EnterSecretAccountCo(sAcc, sPW)));
		}

	 	////////////////////////////////////////////////////////////
		private System.Collections.IEnumerator C2A_EnterSecretAccountCo(string sAcc, string sPW)
		{
			NetworkTask.ShowConnectingObject(5f);
			
			
			GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(m_pIP, m_wPort, 3.0f));
			
			
			NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
			// Yields one frame at a time until the status is Connected, FailedConnect or
			// DisConnected. The request below is posted after any of the three.
			while (nettask.ConnectStatus != ConnectStatus.Connected && (nettask.ConnectStatus != ConnectStatus.FailedConnect && nettask.ConnectStatus != ConnectStatus.DisConnected))
			{
				yield return null;
			}
			NetworkTask.DestroyConnectingObject();
			
			
			var send				= new TELRELIN.Network.Protocols.GameClient.GameServer.C2A_EnterSecretAccount();
			send.pAccount			= sAcc;
			send.pPassword			= sPW;
			// The reply comes back through HandleMessage as A2C_EnterSecretAccount, which passes
			// the real account to the title window.
			GData.PostMessage(TaskType.NetworkTask, 1, send);
			

			// Page 0 of the title window is shown only for normal, non-reconnect instances.
			if (this.is_reconnect == false)
			{
				ShowTitleWnd(0);
			}
		}

	 	////////////////////////////////////////////////////////////
		public void C2A_RegisterAccount(uint cServerID, string sAcc, string sPW)
		{
			
			// Same pattern as C2A_EnterSecretAccount: the looked-up connection must exist, because
			// its address is read without a check.
			_CONNECTION_ connection = _GAMEDATA_<uint, _CONNECTION_>.GetData(cServerID);
			
			
			m_uSid		= cServerID;
			m_pIP		= connection.pIP;
			m_wPort		= connection.wPort;
			
			
			GData.gameMainObject.StartCoroutine((C2A_RegisterAccountCo(sAcc, sPW)));
		}
	 	////////////////////////////////////////////////////////////
		private System.Collections.IEnumerator C2A_RegisterAccountCo(string sAcc, string sPW)
		{
			NetworkTask.ShowConnectingObject(5f);
			
			GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(m_pIP, m_wPort, 3.0f));
			
			
			NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
			while (nettask.ConnectStatus != ConnectStatus.Connected && (nettask.ConnectStatus != ConnectStatus.FailedConnect && nettask.ConnectStatus != ConnectStatus.DisConnected))
			{
				yield return null;
			}
			NetworkTask.DestroyConnectingObject();
			
			
			// The reply arrives as A2C_RegisterAccount, and its result is passed to
			// TitleWnd.AnsSADRegister.
			var send				= new TELRELIN.Network.Protocols.GameClient.GameServer.C2A_RegisterAccount();
			send.pAccount			= sAcc;
			send.pPassword			= sPW;
			GData.PostMessage(TaskType.NetworkTask, 1, send);
			
			if (this.is_reconnect == false)
			{
				ShowTitleWnd(0);
			}
		}
		
		////////////////////////////////////////////////////////////
		public void C2A_InputContinueCode(string pPWD, string pIP, ushort wPort)
		{
			// Unlike the two paths above, the address comes from the caller rather than from the
			// connection table.
			m_pIP = pIP;
			m_wPort = wPort;

			
			GData.gameMainObject.StartCoroutine((C2A_InputContinueCodeCo(pPWD)));
		}
	 	////////////////////////////////////////////////////////////
		private System.Collections.IEnumerator C2A_InputContinueCodeCo(string ContinueCodePassword)
		{
			NetworkTask.ShowConnectingObject(5f);
			
			GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(m_pIP, m_wPort, 3.0f));
			
			
			NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
			while (nettask.ConnectStatus != ConnectStatus.Connected && (nettask.ConnectStatus != ConnectStatus.FailedConnect && nettask.ConnectStatus != ConnectStatus.DisConnected))
			{
				yield return null;
			}
			NetworkTask.DestroyConnectingObject();
			
			
			// The reply is A2C_InputContinueCode, handled by the coroutine of the same name.
			var send				= new TELRELIN.Network.Protocols.GameClient.GameServer.C2A_InputContinueCode();
			send.pPassword			= ContinueCodePassword;
			GData.PostMessage(TaskType.NetworkTask, 1, send);
			
			if (this.is_reconnect == false)
			{
				ShowTitleWnd(0);
			}
		}
		
		////////////////////////////////////////////////////////////
		private System.Collections.IEnumerator A2C_InputContinueCode(A2C_InputContinueCode protocol)
		{
			// cResult 0 with a non-empty account is success. Results 1 and 2 show different alerts
			// that return to the title page, and any other value does nothing.
			if (protocol.cResult == 0 && !string.IsNullOrEmpty(protocol.Account))
			{
				// Save the account ...
				m_pAccount = protocol.Account;
				// 服ID 起动
				PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX, 0);
				// The server index is parsed from the first four characters of the returned
				// password; for example, "0012…" gives 12. A shorter password throws
				// ArgumentOutOfRangeException and non-digits throw FormatException, which ends the
				// coroutine.
				PlayerPrefs.SetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX, Convert.ToInt32(protocol.pPassword.Substring(0, 4)));
				
				// The account is saved under a key built from that index, for example
				// ESTSAccountToken12, which A2C_EntryWorld reads back.
				PlayerPrefs.SetString("ESTSAccountToken" + PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX).ToString(), string.Empty);
				PlayerPrefs.SetString("ESTSAccountToken" + PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX).ToString(), protocol.Account);
				
				
				// Reconnects to m_pIP and m_wPort and waits as the other coroutines do. It then
				// sends C2A_CheckContinueCode, whose reply raises the alert that calls C2A_Login.
				GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(m_pIP, m_wPort, 3.0f));
				
				NetworkTask nettask = (NetworkTask)GData.GetTask(TaskType.NetworkTask);
				while (nettask.ConnectStatus != ConnectStatus.Connected && (nettask.ConnectStatus != ConnectStatus.FailedConnect && nettask.ConnectStatus != ConnectStatus.DisConnected))
				{
					yield return null;
				}
				
				
				var send = new TELRELIN.Network.Protocols.GameClient.GameServer.C2A_CheckContinueCode();
				send.Account = protocol.Account;
				send.lContinueID = protocol.lContinueID;
				GData.PostMessage(TaskType.NetworkTask, 1, send);
			}
			else if (protocol.cResult == 1)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), 
					_STRINGDATA_.GetString(7404), ReturnTitle, false);
			}
			else if (protocol.cResult == 2)
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), 
					_STRINGDATA_.GetString(7405), ReturnTitle, false);
			}
		}
		
		////////////////////////////////////////////////////////////
		private void ReturnTitle()
		{
			// Callback for the continue-code result alerts; it shows title page 3 through
			// ShowTitleWnd(1).
			ShowTitleWnd(1);	
		}		

		////////////////////////////////////////////////////////////
		private void A2C_MergePlayerSelect(A2C_MergePlayerSelect protocol)
		{
			
			// Auto login now ...
			if (m_lLoginID != 0)
			{
				// A login id stored from an earlier map connection selects that character without
				// asking. When it is 0, the choice list is handed to the title window, if one
				// exists.
				SelectMergePlayer(m_lLoginID);
			}
			else
			{
			// Send the list to TitleWnd ...
			
				if (m_TitleWnd != null)
				{
					m_TitleWnd.ShowSelectMergePlayer(protocol.cMergePlayers);
				}
				
			}
		}
		
		////////////////////////////////////////////////////////////
		private void A2C_EntryWorld(A2C_EntryWorld protocol)
		{
			// A non-zero port means the account server assigned a map server; port 0 is handled as
			// a refusal.
			if (protocol.wPort != 0)
			{
				// If nothing is saved for the current server index and the reply's id is positive,
				// the reply's account becomes the session account and is saved with
				// PlayerPrefs.Save.
				string Acc = PlayerPrefs.GetString("ESTSAccountToken" + PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX).ToString());
				if (Acc == string.Empty && protocol.id > 0)
				{
					Acc = protocol.pAccount;
					m_pAccount = protocol.pAccount;
					PlayerPrefs.SetString("ESTSAccountToken" + PlayerPrefs.GetInt(SVR_DEFINE.PPKEYS_SERVER_INDEX).ToString(), Acc);
					PlayerPrefs.Save();
				}
            	
				// The account-server link is closed with CMD_Disconnect before C2M_RequestConnect
				// opens the map-server connection.
				GData.PostMessage(TaskType.NetworkTask, 1, new CMD_Disconnect());
				C2M_RequestConnect(protocol.login_id, protocol.pIP, protocol.wPort, protocol.pVerify);
			}
			else
			{
				// A reconnect instance goes through DisConnectAct's alerts, while a normal one
				// posts 20002 and returns to the title page.
				if (this.is_reconnect == true)
				{
					Debug.Log("RertyConnectAcc");
					DisConnectAct();
				}
				else
				{
					GData.PostMessage(TaskType.NetworkTask, 20002, null);
					this.m_lateUpdateHandler = null;
			
					ShowTitleWnd(1);
				}
			}
		}

		////////////////////////////////////////////////////////////
		// 二重登入 .

		////////////////////////////////////////////////////////////
		private void A2C_Login(A2C_Login protocol)
		{
			// Every uAct value ends this login attempt. It shows an alert chosen by the reply
			// type, removes the indicator, posts 20002, stops polling and returns to title page 3.
			switch ((TELRELIN.Network.Protocols.GameClient.GameServer.C2A_Login.TYPE)protocol.uAct)
			{
			case TELRELIN.Network.Protocols.GameClient.GameServer.C2A_Login.TYPE.FAIL_VERSION_CODE:
				// A version mismatch offers UpdateApp and maintenance offers OpenMaintanURL; the
				// last two alerts have no callback.
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(28), UpdateApp, false);
				break;
			case TELRELIN.Network.Protocols.GameClient.GameServer.C2A_Login.TYPE.MAINTENANCE:
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(31), OpenMaintanURL, false);
				break;
			case TELRELIN.Network.Protocols.GameClient.GameServer.C2A_Login.TYPE.CANT_CREATE_ACCOUNT:
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(58), null, false);
				break;
			default:
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(30), null, false);
				break;
			}
			
			
			NetworkTask.DestroyConnectingObject();
			
			GData.PostMessage(TaskType.NetworkTask, 20002, null);

			this.m_lateUpdateHandler = null;
			
			ShowTitleWnd(1);
		}
			
		////////////////////////////////////////////////////////////
		private void UpdateApp()
		{
			if (GData.CheckCountry_CH())
			{
				// CH builds open a patch page with the channel's enum name appended as the channel
				// query value; other builds open string entry 170.
				Application.OpenURL("https://203.0.113.10/getpatchurl.php?channel=" + GData.GetChannels());
			}
			else
			{
				Application.OpenURL(_STRINGDATA_.GetString(170));
			}
		} 

		////////////////////////////////////////////////////////////
		// 账号验证 .
		private void A2C_BSGameLogin(TELRELIN.Network.Protocols.GameClient.GameServer.A2C_BSGameLogin protocol)
		{
			// msg "0" continues with C2A_Login; any other code is shown in an alert and the title
			// page returns.
			if (protocol.msg == "0")
			{
				C2A_Login();
			}
			else
			{
				AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1500f), "Login account failed code: " + protocol.msg, null, false); 
				ShowTitleWnd(1);	
			}
		}

		////////////////////////////////////////////////////////////
		private void A2C_EnterSecretAccount(A2C_EnterSecretAccount protocol)
		{
			// If the title window is gone, the reply is dropped.
			if (m_TitleWnd != null)
			{
				m_TitleWnd.AnsSALogin(protocol.pRealAccount);
			}
		}
		
		private void A2C_RegisterAccount(A2C_RegisterAccount protocol)
		{
			if (m_TitleWnd != null)
			{
				m_TitleWnd.AnsSADRegister(protocol.result);
			}
		}

		////////////////////////////////////////////////////////////
		private void OpenMaintanURL()
		{
			// Uses the same channel-to-entry choice as GotoWebSite for the channels listed here;
			// every channel not listed falls back to entry 32.
			string url = string.Empty;

			if (GData.CheckCountry_CH())
			{

				if (GData.GetChannels() == GameMainObject.Channels.UC)
				{
					url = _STRINGDATA_.GetString(321);
				}
				else if (GData.GetChannels() == GameMainObject.Channels.BAIDU)
				{
					url = _STRINGDATA_.GetString(322); 
				}
				else if (GData.GetChannels () == GameMainObject.Channels.CH178)
				{
					url = _STRINGDATA_.GetString(325); 
				}
				else if (GData.GetChannels () == GameMainObject.Channels.CH360)
				{
					url = _STRINGDATA_.GetString(323);
				}
				else if (GData.GetChannels () == GameMainObject.Channels.MI)
				{
					url = _STRINGDATA_.GetString(324); 
				}
				else if (GData.GetChannels () == GameMainObject.Channels.SINA)
				{
					url = _STRINGDATA_.GetString(326); 
				}
				else if (GData.GetChannels() == GameMainObject.Channels.SHAREJOY)
				{
					url = _STRINGDATA_.GetString (320); // 社区游戏新地址
				}
				else if (GData.GetChannels() == GameMainObject.Channels.LJ)
				{
					url = _STRINGDATA_.GetString (328); 
				}  
				else if (GData.GetChannels() == GameMainObject.Channels.UO)
				{
					url = _STRINGDATA_.GetString (338);
				} 
                else
				{
					url = _STRINGDATA_.GetString(32);
				}
				
			}
			else
			{
				url = _STRINGDATA_.GetString(32);
			}
			
			Application.OpenURL(url);
		}

		////////////////////////////////////////////////////////////
		public void C2M_RequestConnect(long login_id, string pIP, ushort wPort, string pVerify)
		{
			// Stores the login id, address, port and verify in the statics used by
			// C2M_RequestMapLogin and C2A_Login, then posts a connect with 10.0f.
			NetworkTask.ShowConnectingObject(5f);

			m_lLoginID	= login_id;
			m_pIP		= pIP;
			m_wPort		= wPort;
			m_pVerify	= pVerify;


			GData.PostMessage(TaskType.NetworkTask, 20001, new MessageObject_ConnectServer(pIP, wPort, 10.0f));

			if (this.is_reconnect == false)
			{
				ShowTitleWnd(0);
			}
			
			
			// D_ConnectingMapIDLE sends the map login once the link is up.
			this.m_lateUpdateHandler = D_ConnectingMapIDLE;
		}
	 	////////////////////////////////////////////////////////////
		private void C2M_RequestMapLogin()
		{
			// The map login reuses the login id and verify from A2C_EntryWorld and adds
			// GData.g_NotifyToken.
			C2M_MapLogin req = new C2M_MapLogin();

			req.login_id		= m_lLoginID;
			req.pVerify			= m_pVerify;
			req.notify_token	= GData.g_NotifyToken;
			
			GData.PostMessage(TaskType.NetworkTask, 1, req);
			this.m_lateUpdateHandler = D_C2M_ConnectedIDLE;
		}

	 	////////////////////////////////////////////////////////////
		private void M2C_ResponseMapLogin(M2C_MapLogin protocol)
		{
			// The connecting indicator is removed on both success and failure.
			NetworkTask.DestroyConnectingObject();
			// On success, announcements, self data, daily and weekly flags and the charge gifts
			// are loaded. A MainTask with this task's is_reconnect flag is then added at priority
			// 50, and this task releases itself.
			if (protocol.is_succeeded == true)
			{
				// 保存内容 ...
				GData.PlayerParams.LoadAnnounce(protocol.pAnnounce);
				GData.PlayerParams.LoadSelfData(protocol.SelfData);


				// 推送消息每日显示 ...
				MainWnd.m_bShowDailyGiftWnd = protocol.is_daily_first;
				MainWnd.m_bShowWeeklyGiftWnd = protocol.is_weekly_first;

				// The sub-set from the server replaces the stored one, so a later C2A_Login or
				// resend sends the new value.
				m_cSubSet = protocol.cSubSet;

				// 保存累计充值信息
				AccChargeWnd.LoadAccChargeGift(protocol.accChargeGifts);

				ShoppingChargeWnd.LoadAccShoppingCharge(protocol.accShoppingChargeGifts);

				// 系统开关
				GData.PlayerParams.m_lSystemSwitch = protocol.lSystemSwitch;
				// 创建第二任务
				GData.AddTask(new MainTask(50, this.is_reconnect));


				// 销毁登录任务				
				GData.ReleaseTask(this);
				this.m_lateUpdateHandler = null;
			}
			else
			{
				// A reconnect instance hands off to DisConnectAct. A normal one posts 20002, stops
				// polling and shows the same alerts DisConnectAct would, without releasing any
				// task.
				if (this.is_reconnect == true)
				{
					Debug.Log("RertyConnectAcc");
					DisConnectAct();
				}
				else
				{
					Debug.Log("Map login failed");
					GData.PostMessage(TaskType.NetworkTask, 20002, null);
					this.m_lateUpdateHandler = null;

                    if (GData.GetChannels() == GameMainObject.Channels.LJ)
                    {
                        AlertWnd.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(25), new AlertWnd.OnCallBack(ResendProtocol), false);
                    }
                    else
                    {
                        if (m_TitleWnd != null)
                        {
                            m_TitleTask.ShowTitleWnd(1);
                        }
                        if (m_DisConnect != null)
                        {
                            UnityEngine.Object.DestroyObject(m_DisConnect.gameObject);
                        }
                        m_DisConnect = AlertYesNo.Create(GData.m_MainPanel.transform, new Vector3(0f, 0f, -1550f), _STRINGDATA_.GetString(25), new AlertYesNo.OnCallBack(GotoWebSite), new AlertYesNo.OnCallBack(ResendProtocol), _STRINGDATA_.GetString(5538), _STRINGDATA_.GetString(12), false, false, false, false);
                    }
				}
			}
		}

	 	////////////////////////////////////////////////////////////
		// 显示初始化界面 ...
		public void ShowTitleWnd(byte cPage)
		{
			// The window is loaded once and cached in the static m_TitleWnd; later calls only
			// switch pages.
			if (m_TitleWnd == null)
			{
				// 载入 TitleWnd ...
				GameObject obj = GData.dataLoadManager.LoadObject("TitleWnd" , "ResGUI/TitleWnd/");


				// If the panel or the loaded object is missing, m_TitleWnd stays null and the page
				// switch below is skipped.
				if (GData.m_MainPanel != null && obj != null)
				{
					obj.transform.parent = GData.m_MainPanel.transform;
					
					NGUITools.SetActive(obj, true);
					m_TitleWnd = obj.GetComponent<TitleWnd>();
					m_TitleWnd.m_TitleTask = this;

					// 服务器少于两个，隐藏选择服务器
					if (_GAMEDATA_<uint, _CONNECTION_>.GetDataList().Count < 2)
					{
						// With fewer than two servers, for example one entry, the server selector
						// is hidden and the current connection is set to the entry
						// GetNewsetConnection returns.
						m_TitleWnd.m_SerSelect_IDPW.gameObject.SetActive(false);
						TitleWnd.m_CurrentConnection = _GAMEDATA_<uint, _CONNECTION_>.GetData(((_CONNECTION_)_CONNECTION_.GetNewsetConnection()).id);						
					}

					// CH builds hide the FB account buttons and switch the one-touch label to its
					// CN variant.
					if (GData.CheckCountry_CH())
					{
						m_TitleWnd.m_BtnFBAcc.SetActive(false);
						m_TitleWnd.m_BtnFBLogout.SetActive(false);
						m_TitleWnd.m_OneTouchLabel.SetActive(false);
						m_TitleWnd.m_OneTouchLabelCN.SetActive(true);
					}

                    // The CN login layout is used only when m_OpenCNChannel is set in a non-CH
                    // build; every other case, CH builds included, uses the JP layout.
                    if (GData.m_GlobalSetting.m_OpenCNChannel == true && GData.CheckCountry_CH() == false)
                    {
                        m_TitleWnd.SetChannelCNLogin();
                    }
                    else
                    {
                        m_TitleWnd.SetChannelJPLogin();
                    }
				}
			}
            
            


            if (m_TitleWnd != null)
            {
           		// cPage 1 maps to window page 3; any other value, including 0, maps to page 0.
           		switch (cPage)
           		{
				case 1:
					m_TitleWnd.ShowPage(3);
					break;
				default:
					m_TitleWnd.ShowPage(0);
					break;
				}
            }
			
		}

	 	////////////////////////////////////////////////////////////
		// 销毁 TitleWnd ...
		public void DestroyTitleWnd()
		{
			if (m_TitleWnd != null)
			{
				GameObject.Destroy(m_TitleWnd.gameObject);
				m_TitleWnd = null;
			}
		}

		////////////////////////////////////////////////////////////
		public bool HaveBG()
		{
			return m_BG == null ? false : true;
		}

		////////////////////////////////////////////////////////////
		// 显示背景 ...
		public void ShowBG()
		{
			// Loaded at most once while m_BG is set; DestroyBG clears the field so a later call
			// loads it again.
			if (m_BG == null)
			{
				// 载入 BG ...
				m_BG = GData.dataLoadManager.LoadObject("BG" , "ResGUI/TitleWnd/").GetComponent<BG>();

				
				
				if (GData.m_MainPanel != null && m_BG != null)
				{
					m_BG.transform.parent = GData.m_MainPanel.transform;
					
					NGUITools.SetActive(m_BG.gameObject, true);
				}
			}
		}

		////////////////////////////////////////////////////////////
		// 销毁背景 ...
		public void DestroyBG()
		{
			if (m_BG != null)
			{
				GameObject.Destroy(m_BG.gameObject);
				m_BG = null;
			}
		}



		// 显示用户协议 ///////////////////////////////////////////
		////////////////////////////////////////////////////////////
		protected void ShowAgreement(string agreement_text, uint cServerID, string pAccount)
		{
			
			// The agreement window keeps a reference to this task together with the server id and
			// account passed here.
			m_AgreementWnd = GData.dataLoadManager.LoadObject("AgreementWnd" , "ResGUI/TitleWnd/").GetComponent<AgreementWnd>();
			m_AgreementWnd.m_TitleTask = this;

			m_AgreementWnd.transform.parent = GData.m_MainPanel.transform;
			m_AgreementWnd.SetData(agreement_text);
			m_AgreementWnd.cServerID = cServerID;
			m_AgreementWnd.pAccount = pAccount;

			m_AgreementWnd.gameObject.SetActive(true);
		}

		////////////////////////////////////////////////////////////
		private void WaitForBGInit()
		{
			// Polled from OnAddTask until BG sets m_bInit, then it clears itself and shows title
			// page 3 exactly once.
			if (m_BG.m_bInit == true)
			{
				this.m_lateUpdateHandler = null;
				ShowTitleWnd(1);
			}
		}

		////////////////////////////////////////////////////////////
		// 检查用户协议变化 ...
		public void CheckArgeement(uint cServerID, string pAccount, string pTime, string pTicket, byte cSubSet = 0, string pMobileAccount = "")
		{
			// The title page is shown first. The method then returns without connecting while the
			// agreement download is unfinished or the background is not initialised, and nothing
			// here retries.
			ShowTitleWnd(0);

			if (WWWResLoader.m_Agreement != null && ! WWWResLoader.m_Agreement.isDone)
			{
				return;
			}

			if (m_BG.m_bInit == false)
			{
				return;
			}

			m_lateUpdateHandler = null;

			// The agreement's version is the MD5 hash of its text, or an empty string when no
			// agreement was loaded.
			string agreement_version = WWWResLoader.m_Agreement != null ? TELRELIN.Utility.GetMD5Hash(WWWResLoader.m_Agreement.text) : string.Empty;

			if (GData.CheckCountry_JP() )
			{
                // In JP builds the connect goes ahead when no agreement exists or its hash matches
                // the one stored under ESTSAgreement; otherwise the agreement window is shown
                // instead.
                if (WWWResLoader.m_Agreement == null || agreement_version == PlayerPrefs.GetString("ESTSAgreement"))
                {
                    
                    C2A_RequestConnect(cServerID, pAccount, string.Empty, string.Empty, 0, string.Empty);
                }
                else
                {
                    // 用户协议浏览 ...
                    ShowAgreement(WWWResLoader.m_Agreement.text, cServerID, pAccount );
                }
			}
			else
			{
				// Other builds connect without an agreement check. As in the JP path, time,
				// ticket, sub-set and mobile account are passed as empty or 0 rather than the
				// matching parameters.
				C2A_RequestConnect(cServerID, pAccount, string.Empty, string.Empty, 0, string.Empty);
			}
		}
	}
}
