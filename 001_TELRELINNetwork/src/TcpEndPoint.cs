/*
 * Wraps one TCP connection on top of TcpEndPointBase, turning incoming packets into events and
 * keeping the link alive. VC_RecvBinary picks a handler from the low four bits of a header byte:
 * compressed data is inflated and raised through BinaryReceived, pings are answered with a Pong,
 * and pongs clear the wait state. Think must be called repeatedly, because only there does
 * ProcKeepAlive send a Ping after the idle interval and close the link once the timeout passes.
 * Connect, disconnect and error hooks from the base are forwarded to the matching events.
 */
using System;
using System.Net.Sockets;
using Ionic.Zlib;
using TELRELIN.Debug.Loggers;


namespace TELRELIN.Network
{
	/// <summary>
	/// 接続先クラス
	/// </summary>
	public class TcpEndPoint : TcpEndPointBase
	{
		/// <summary>
		/// Opaque slot for the owner's data; this class only stores and returns it.
		/// </summary>
		private object m_PrivateObject;
		/// <summary>
		/// When false, incoming pings go unanswered and pongs no longer clear the keepalive wait,
		/// though binary traffic still does.
		/// </summary>
		public bool m_bPingPong = true;

		public TcpEndPoint()
		{
			this.Initialize();
		}

		/// <summary>
		/// Wraps an existing TcpClient and assigns its ID; in both constructors, Initialize runs
		/// after the base constructor.
		/// </summary>
		public TcpEndPoint(TcpClient dstclient, ulong id)
			: base(dstclient)
		{
			this.ID = id;
			this.Initialize();
		}
		#region 必要な情報抜けだし

		#region イベント
		public event EventHandler<ConnectedEventArgs> Connected;
		public event EventHandler<DisconnectedEventArgs> Disconnected;
		public event EventHandler<BinaryReceivedEventArgs> BinaryReceived;
		public event EventHandler<ExceptionEventArgs> Excepted;
		#endregion

		#region イベント呼び出し
		/// <summary>
		/// Each On* method raises its event only when a handler is attached, with this endpoint as
		/// sender.
		/// </summary>
		protected virtual void OnConnected(ConnectedEventArgs e)
		{
			if (Connected != null)
			{
				Connected(this, e);
			}
		}
		protected virtual void OnDisConnect(DisconnectedEventArgs e)
		{
			if (Disconnected != null)
			{
				Disconnected(this, e);
			}
		}
		protected virtual void OnBinaryReceived(BinaryReceivedEventArgs e)
		{
			if (BinaryReceived != null)
			{
				BinaryReceived(this, e);
			}
		}
		protected virtual void OnException(ExceptionEventArgs e)
		{
			if (Excepted != null)
			{
				Excepted(this, e);
			}
		}
		#endregion
		public object PrivateObject
		{
			set { m_PrivateObject = value; }
			get { return m_PrivateObject; }
		}
		#endregion

		#region KeepALive
		private enum PINGMODE
		{
			IDLE,
			WAIT
		}
		/// <summary>
		/// Together these form the keepalive state: in IDLE the time marks the last traffic, and in
		/// WAIT it marks when the Ping was sent.
		/// </summary>
		private PINGMODE m_pingmode;
		private DateTime m_keepAliveLastPingTime;

		/// <summary>
		/// Both values are in milliseconds and are compared against TimeSpan.TotalMilliseconds.
		/// </summary>
		private int m_keepAlivePingIntervalTime;
		private int m_keepAlivePingTimeOutTime;

		public int keepAlivePingIntervalTime { set { m_keepAlivePingIntervalTime = value; } get { return m_keepAlivePingIntervalTime; } }
		public int keepAlivePingTimeOutTime { set { m_keepAlivePingTimeOutTime = value; } get { return m_keepAlivePingTimeOutTime; } }
		#endregion

		private void Initialize()
		{
			m_keepAliveLastPingTime = DateTime.Now;
			m_pingmode = PINGMODE.IDLE;
			// Defaults: ping after 5000 ms without traffic, and close 15000 ms after an unanswered
			// ping.
			this.keepAlivePingIntervalTime = 5 * 1000;
			this.keepAlivePingTimeOutTime = 15 * 1000;

		}

		/// <summary>
		/// 接続先ID
		/// </summary>
		public ulong ID { get; set; }
		

		/// <summary>
		/// 切断処理
		/// </summary>
		public void Disconnect()
		{
			// Only calls Close; Disconnected is raised from VC_DisConnect, not from here.
			Close();
		}

		/// <summary>
		/// 接続時結果
		/// </summary>
		/// <param name="result"></param>
		public override void VC_ConnectResult(ConnectedResult result)
		{
			// 通知
			OnConnected(new ConnectedEventArgs(result, this));
		}

		/// <summary>
		/// 切断通知処理
		/// </summary>
		public override void VC_DisConnect(int errorcode)
		{
			// errorcode is not passed on, so handlers learn only which endpoint dropped.
			OnDisConnect(new DisconnectedEventArgs(this));
		}

		public override void VC_Exception(Exception e)
		{
			OnException(new ExceptionEventArgs(e));
		}

		/// <summary>
		/// 受信処理
		/// </summary>
		/// <param name="binary"></param>
		/// <param name="size"></param>
		public override bool VC_RecvBinary(byte[] binary, int size)
		{
			// Byte 2 of readpacketsizebuffer gives the packet kind, and only its low four bits
			// count, so 0x12 and 0x02 select the same case.
			UInt32 kind = readpacketsizebuffer[2];
			switch (kind % 16)
			{
				case (UInt32)TcpEndPointBase.PROTOCOL_TYPE.BINARY:
					this.ReceiveProtocolBinary(binary, size);
					break;
				case (UInt32)TcpEndPointBase.PROTOCOL_TYPE.KEEPALIVE_PING:
					this.ReceiveProtocolKeepAlivePing(binary);
					break;
				case (UInt32)TcpEndPointBase.PROTOCOL_TYPE.KEEPALIVE_PONG:
					this.ReceiveProtocolKeepAlivePong(binary);
					break;
				// Unknown kinds get a fixed 22-byte reply written directly to the socket stream,
				// with write errors ignored; the socket is then marked closing, the first payload
				// byte is logged, and false is returned.
				default:
					try
					{
						NetworkStream stream = this.m_socket.GetStream();
						if (stream.CanWrite)
						{
							Byte[] sendBytes = { 0x14, 0x00, 0x00, 0x01, 0x78, 0xDA, 0xDB, 0x15, 0x3E, 0x77, 0x02, 0x03, 0x10, 0x30, 0x82, 0x08, 0x06, 0x00, 0x1C, 0x37, 0x02, 0x40, };
							stream.Write(sendBytes, 0, 22);
						}
					}
					catch { }
					this.SetSocketStatus(TcpEndPointBase.SOCKSETSTATE.SOCKET_CLOSING);

					Logger.Instance.Notice("Not Impliment Protocol:{0}",binary[0]);
					return false;
			}
			return true;
		}

		void ReceiveProtocolKeepAlivePong(byte[] binary) 
		{
			// A pong counts as traffic only while m_bPingPong is set; otherwise a WAIT started by
			// ProcKeepAlive keeps running.
			if( m_bPingPong )
			{
				m_keepAliveLastPingTime = DateTime.Now;
				m_pingmode = PINGMODE.IDLE;
			}
			// Receipt taking over 300 ms by m_RecvWatch is logged with the peer address.
			long time = m_RecvWatch.ElapsedMilliseconds;
			if (time > 300) Logger.Instance.Notice("ReceiveProtocolKeepAlivePong " + time + " MS " + this.GetRemoteIPAddress());
		}

		void ReceiveProtocolKeepAlivePing(byte[] binary) 
		{
			if (m_bPingPong)
			{
				// Pings are answered asynchronously with a Pong sent as KEEPALIVE_PONG.
				ProtocolBase protocol = new TELRELIN.Network.Protocols.GameClient.GameServer.Pong();
				this.SendBinaryAsync(protocol, PROTOCOL_TYPE.KEEPALIVE_PONG);
			}
		}

		void ReceiveProtocolBinary(byte[] binary, int size) 
		{
			byte[] decompdata;
			try
			{
				// The whole buffer is inflated as zlib data. On failure the packet is dropped with
				// a log entry, no event is raised, and the keepalive state is not refreshed.
				decompdata = ZlibStream.UncompressBuffer(binary);
			}
			catch (Exception e)
			{
				Logger.Instance.Notice("ReceiveProtocolBinary " + e.ToString());
				return;
			}

			this.OnBinaryReceived(new BinaryReceivedEventArgs(this,  decompdata, decompdata.Length));

			// Any successfully inflated packet counts as traffic regardless of m_bPingPong and
			// cancels a pending WAIT; this runs only after the handlers return.
			m_keepAliveLastPingTime = DateTime.Now;
			m_pingmode = PINGMODE.IDLE;

			long time = m_RecvWatch.ElapsedMilliseconds;
			if (time > 300) 
			{
				string ipaddress = string.Empty;

				try
				{
					ipaddress = this.GetRemoteIPAddress();
				}
				catch
				{
					ipaddress = "Cant Get IP";
				}

				// The protocol ID is read from the inflated data, and the IP lookup above is
				// wrapped because it can throw.
				Logger.Instance.Notice("ReceiveProtocolBinary " + ProtocolBase.UnpackProtocolID(decompdata)+" "+ time + " MS "
					 + ipaddress);
			}
		}

		/// <summary>
		/// SendPong and SendProtocol send synchronously and return the base's NetworkError, while
		/// SendProtocolAsync returns nothing.
		/// </summary>
		public NetworkError SendPong()
		{
			ProtocolBase protocol = new TELRELIN.Network.Protocols.GameClient.GameServer.Pong();
			return this.SendBinary(protocol, PROTOCOL_TYPE.KEEPALIVE_PONG);
		}

		public NetworkError SendProtocol(ProtocolBase protcol)
		{
			return this.SendBinary(protcol, PROTOCOL_TYPE.BINARY);
		}

		public void SendProtocolAsync(ProtocolBase protcol)
		{
			this.SendBinaryAsync(protcol, PROTOCOL_TYPE.BINARY);
		}

		#region keepalive処理
		/// <summary>
		/// Runs only while connected. With the defaults, a Ping is sent after 5000 ms without
		/// traffic and WAIT begins; if no pong or data arrives within a further 15000 ms, the
		/// socket is closed, about 20 s of silence in all.
		/// </summary>
		private void ProcKeepAlive()
		{
			if (this.SocketStatus != SOCKSETSTATE.SOCKET_CONNECT)
			{
				return;
			}

			// キープアライブ処理
			switch (m_pingmode)
			{
				case PINGMODE.IDLE:
					{
						// IDLE時間の計測
						TimeSpan idlespan = DateTime.Now - m_keepAliveLastPingTime;
						if (idlespan.TotalMilliseconds > m_keepAlivePingIntervalTime)
						{
							// WAIT時間の計測
							m_pingmode = PINGMODE.WAIT;

							// サーバーへのping
							ProtocolBase protocol = new TELRELIN.Network.Protocols.GameClient.GameServer.Ping();
							this.SendBinaryAsync(protocol, PROTOCOL_TYPE.KEEPALIVE_PING);

							// The timestamp is reset at send time so that the WAIT timeout counts
							// from the ping.
							m_keepAliveLastPingTime = DateTime.Now;
						}
					}
					break;
				case PINGMODE.WAIT:
					{
						TimeSpan idlespan =  DateTime.Now - m_keepAliveLastPingTime;
						if(idlespan.TotalMilliseconds > m_keepAlivePingTimeOutTime)
						{
							this.Close();
						}
					}
					break;
			}
		}
		#endregion

		/// <summary>
		///プロトコル処理を追加しているので includeしなければいけない処理
		/// </summary>
		public override bool Think()
		{
			// Keepalive runs before the base's own processing on every call, so without regular
			// Think calls no pings go out and no timeout fires.
			this.ProcKeepAlive();
			return base.Think();
		}

		private void myWriteCallBack(IAsyncResult ar)
		{
		}
	}
}
