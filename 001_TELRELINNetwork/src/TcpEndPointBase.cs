/*
 * Runs one TCP connection as a state machine that the owner drives by calling Think over and over.
 * Think resolves the host and connects asynchronously, reads framed packets while connected, and
 * shuts the socket on close. Every state change goes through SetSocketStatus, and payloads,
 * connect results, disconnects and exceptions reach subclasses through the VC_ virtual methods.
 * SendBinary writes a 3-byte header that ApplyPacketSize decodes on the receiving side. READSTATE
 * and the buffer position fields let a partly read packet resume on a later Think call.
 */
using UnityEngine;
using System;
using System.Diagnostics;

using System.Net;
using System.Net.Sockets;
using Ionic.Zlib;

namespace TELRELIN.Network
{
	public class TcpEndPointBase
	{
		//internal使用
		protected enum PROTOCOL_TYPE : byte{
			/// <summary>
			/// The type value travels in the low four bits of the third header byte.
			/// ApplyPacketSize drops those bits when it works out the size.
			/// </summary>
			BINARY 			= 0,
			KEEPALIVE_PING 	= 1,
			KEEPALIVE_PONG 	= 2,
		}

		//TCPSocket.
		protected TcpClient	m_socket;			//自己.
		public string		m_RemoteConnectingIP;	//接続用のIPアドレス.
		public ushort		m_RemoteConnectingPort;	//接続用のポート番号.

		//接続開始時刻.
		public DateTime m_ConnectStartTime;			//実際の接続開始シーケンス実行時間.
		/// <summary>
		/// Measured from m_ConnectStartTime, which is set once per StartConnect or RestartConnect,
		/// so connect retries share one deadline.
		/// </summary>
		private int		m_ConnectTimeOutTime;		//接続タイムアウトMilliseconds.

		//SocketStatus.
		public enum SOCKSETSTATE {
			SOCKET_NULL      			= 0   ,
			SOCKET_CREATE    			= 1   ,
			SOCKET_PRECONNECTING		= 2   ,
			SOCKET_CONNECTING			= 3   ,
			SOCKET_CONNECT   			= 4   ,
			SOCKET_CLOSING				= 5	  ,
			SOCKET_ERRORCLOSING		= 6	  ,
		};
		private SOCKSETSTATE m_socketstate;

		//接続状態の取得.
		public SOCKSETSTATE SocketStatus{
			get{
				return m_socketstate;
			}
		}

		//TCPの送受信.
		public TcpEndPointBase():this(new TcpClient()){
			// The chained constructor has already set SOCKET_CONNECT. This overrides it, so a new
			// outgoing endpoint starts idle and waits for StartConnect.
			m_socketstate	= SOCKSETSTATE.SOCKET_NULL;
		}

		/// <summary>
		/// Held by SendBinary around its three writes, so that sends queued by SendBinaryAsync on
		/// thread-pool threads cannot interleave one frame's header and body with another's.
		/// </summary>
		private readonly object SyncObj = new object(); // do lock for sending index.

		/// <summary>
		/// An accepted client is kept as the socket; a connecting endpoint makes its own in Think.
		/// </summary>
		public TcpEndPointBase(TcpClient dstclient){
			m_socket		= dstclient;
			m_readstate		= READSTATE.IDLE;
			m_socketstate	= SOCKSETSTATE.SOCKET_CONNECT;
			
			readpacketsizebuffer	= new byte[3];
			readpacketbuffer		= new byte[65535];
			readpacketbufferpos		= 0;
			readpacketsize 			= 0;
		}
		// TCP受信処理--------------------------------------------------------------
		enum READSTATE{
			IDLE,
			SIZE,
			DATA,
			READING,
		};
		protected byte[] readpacketsizebuffer;
		int		readpacketsize;			//リードするサイズ.
		byte[] readpacketbuffer;
		/// <summary>
		/// Serves two phases. In SIZE it counts the header bytes already in readpacketsizebuffer;
		/// in READING it counts the payload bytes already in readpacketbuffer.
		/// </summary>
		int		readpacketbufferpos;	//読む位置.
		READSTATE m_readstate;

		//キャッシュしているパケットを取得.
		public void RecvStream(){
			// Each ReadPacketSize step returns true only after a full header or a full packet, so
			// the loop stops at the first partial read and resumes from the saved state on the
			// next Think. Checking DataAvailable first keeps Read from blocking when nothing has
			// arrived.
			NetworkStream refstream;
			try{
				refstream = this.m_socket.GetStream();
			}
			catch(Exception e){
				SocketExceptionError(e);
				return;
			}
			while(true){
				if(!refstream.CanRead) break;
				if(!refstream.DataAvailable) break;
				if(!ReadPacketSize(ref refstream)) break;
			}
		}

		//ストリームの読み込み処理..
		protected Stopwatch m_RecvWatch = new Stopwatch();
		public bool ReadPacketSize(ref NetworkStream refstream){
			// Reset only when a new packet begins, so the stopwatch adds up one packet's read time
			// across several Think calls.
			if(m_readstate == READSTATE.IDLE) m_RecvWatch.Reset();

			m_RecvWatch.Start();
			bool ret = false;
			switch(m_readstate){
			case READSTATE.IDLE: 	ret = ReadPacketIdle	(refstream); break;
			case READSTATE.SIZE: 	ret = ReadPacketSize	(refstream); break;
			case READSTATE.DATA: 	ret = ReadPacketData	(refstream); break;
			case READSTATE.READING: ret = ReadPacketReading	(refstream); break;
			default: 				ret = false; break;
			}
			m_RecvWatch.Stop();
			return ret;
		}

		//受信待ち(idling)状態のパケット処理.
		private bool ReadPacketIdle(NetworkStream refstream){
			int retpos = 0;
			try{
				retpos = refstream.Read(readpacketsizebuffer, 0, 3);
			}
			catch(Exception e){
				SocketExceptionError(e);
				return false;
			}
			if(retpos == 0){
				//エラーの場合は切断.
				SetSocketStatus(SOCKSETSTATE.SOCKET_CLOSING);
				return false;
			}
			else if(retpos < 3){
				//必要なデータ量に足りない時はsizeを減らしておわる.
				m_readstate			= READSTATE.SIZE;
				readpacketbufferpos	= retpos;
				return false;
			}
			else{
				if(!ApplyPacketSize()) return false;
				m_readstate = READSTATE.DATA;
				return true;
			}
		}

		//サイズヘッダの反映と受信バッファの確保.
		private bool ApplyPacketSize(){
			// This is the inverse of SendBinary. Two BitConverter bytes hold (length+1) mod 65536,
			// and the high nibble of the third byte holds (length+1)/65536. For a 70000-byte
			// payload the sender writes 4465 and a third byte of 16, giving 4465 + 1*65536 - 1 =
			// 70000. An all-zero header gives -1 and closes with an error.
			readpacketsize = (int)(BitConverter.ToUInt16(readpacketsizebuffer, 0) + (readpacketsizebuffer[2]/16)*65536) - 1;
			if(readpacketsize < 0){
				SetSocketStatus(SOCKSETSTATE.SOCKET_ERRORCLOSING);
				return false;
			}
			if(readpacketsize > readpacketbuffer.Length){
				readpacketbuffer = new byte[readpacketsize];
			}
			return true;
		}

		//不足パケットの読み込み処理.
		private bool ReadPacketSize(NetworkStream refstream){
			// Continues a partial 3-byte header from readpacketbufferpos.
			var retpos = 0;
			try{
				retpos = refstream.Read(readpacketsizebuffer, readpacketbufferpos, 3-readpacketbufferpos);
			}
			catch(Exception e){
				SocketExceptionError(e);
				return false;
			}
			if(retpos == 0){
				//エラーの場合は切断.
				SetSocketStatus(SOCKSETSTATE.SOCKET_CLOSING);
				return false;
			}
			else if(retpos + readpacketbufferpos == 3){
				//ワーク反映.
				if(!ApplyPacketSize()) return false;
				m_readstate = READSTATE.DATA;
				return true;
			}
			else{
				//読み込み位置修正.
				readpacketbufferpos += retpos;
				m_readstate = READSTATE.SIZE;
				return false;
			}
		}

		//読み込み処理.
		private bool ReadPacketReading(NetworkStream refstream){
			var retpos = 0;
			try{
				retpos = refstream.Read(readpacketbuffer, readpacketbufferpos, readpacketsize-readpacketbufferpos);
			}
			catch(Exception e){
				SocketExceptionError(e);
				return false;
			}
			if(retpos == 0){
				//エラーの場合は切断.
				SetSocketStatus(SOCKSETSTATE.SOCKET_CLOSING);
				return false;
			}
			else if(retpos + readpacketbufferpos == readpacketsize){
				//読み込み位置初期化.
				m_readstate			= READSTATE.IDLE;
				readpacketbufferpos	= 0;

				//生成したBinary受信イベント発行.
				return VC_RecvBinary(readpacketbuffer, readpacketsize);
			}
			else{
				//読み込み位置修正.
				readpacketbufferpos += retpos;
				m_readstate = READSTATE.READING;
				return false;
			}
		}

		//載くサイズの読み込み処理.
		private bool ReadPacketData(NetworkStream refstream){
			var retpos = 0;
			try {
				retpos = refstream.Read(readpacketbuffer, 0, readpacketsize);
			}
			catch(Exception e){
				SocketExceptionError(e);
				// Unlike the other readers, this one does not return after an exception. retpos 0
				// takes the branch below, which replaces the ERRORCLOSING set by
				// SocketExceptionError with SOCKET_CLOSING, so VC_DisConnect later gets 0.
				retpos = 0;
			}
			if(retpos == 0){
				//エラーの場合は切断.
				SetSocketStatus(SOCKSETSTATE.SOCKET_CLOSING);
				return false;
			}
			else if(retpos == readpacketsize){
				//読み込み位置初期化.
				m_readstate = READSTATE.IDLE;

				//生成したBinary受信イベント発行.
				return VC_RecvBinary(readpacketbuffer, retpos);
			}
			else{
				//読み込み位置修正.
				readpacketbufferpos = retpos;
				m_readstate = READSTATE.READING;
				return false;
			}
		}

		//------------------------------------------------------------------------
		//接続状態
		public bool IsConnect(){ return IsConnected; }
		private bool IsConnected{
			get { return (SocketStatus == SOCKSETSTATE.SOCKET_CONNECT); }
		}

		protected void SetSocketStatus(SOCKSETSTATE next){
			var old = m_socketstate;
			m_socketstate = next;
			// Called on every call, even one that sets the same state again. When reached from
			// SendBinaryAsync it runs on a thread-pool thread.
			VC_SocketStatusChenge(old, next);
		}

		public virtual void VC_SocketStatusChenge(SOCKSETSTATE old, SOCKSETSTATE next){

		}

		//バイナリを受信. false return is stop loop.
		public virtual bool VC_RecvBinary(byte[] binary, int size){
			// The default accepts the packet and lets RecvStream keep reading. binary is the
			// shared receive buffer: the next packet refills it, and it may be longer than size,
			// so an override that keeps the data must copy the first size bytes.
			return true;
		}

		//接続結果.
		public virtual void VC_ConnectResult(ConnectedResult result){
			
		}

		//接続が切れた.
		public virtual void VC_DisConnect(int errorcode){
			
		}

		//例外が飛んだ.
		public virtual void VC_Exception(Exception e){

		}

		/// <summary>
		/// Moves the connection one step per call. Returns false when a connect attempt fails or
		/// times out, or when the connection has just been closed; otherwise it returns true,
		/// including while idle.
		/// </summary>
		public virtual bool Think()
		{
			switch(SocketStatus){
			case SOCKSETSTATE.SOCKET_NULL:					
				break;
			case SOCKSETSTATE.SOCKET_CREATE:
				break;
			case SOCKSETSTATE.SOCKET_PRECONNECTING:{
					IPAddress adder;
					try{
						// Only the first resolved address is tried. Any lookup failure, including
						// an empty result that makes the index throw, is reported as Failure.
						adder = Dns.GetHostAddresses(m_RemoteConnectingIP)[0];
					}
					catch(Exception){
						//名前解決できない場合 ConnectionResultにFailureを飛ばして終了.
						SetSocketStatus(SOCKSETSTATE.SOCKET_NULL);
						VC_ConnectResult(ConnectedResult.Failure);
						return false;
					}
					
					m_socket			= new TcpClient(adder.AddressFamily);
					SetSocketStatus(SOCKSETSTATE.SOCKET_CONNECTING);
					m_Aysncs			= m_socket.BeginConnect(adder, (int)m_RemoteConnectingPort, null, this);
				}
				break;
			case SOCKSETSTATE.SOCKET_CONNECTING:
				//非同期接続中.
				if(m_Aysncs.IsCompleted){
					if(m_socket.Connected){
						SetSocketStatus(SOCKSETSTATE.SOCKET_CONNECT);
						VC_ConnectResult(ConnectedResult.Success);
					}
					else{
						//接続にタイムアウトが発生した場合 ConnectionResultにTimeOutを飛ばして終了.
						var timespan = DateTime.Now - m_ConnectStartTime;
						// An attempt that finished without connecting goes back to PRECONNECTING
						// and resolves again on the next Think, until the shared deadline passes.
						if(timespan.TotalMilliseconds > m_ConnectTimeOutTime){
							SetSocketStatus(SOCKSETSTATE.SOCKET_NULL);
							VC_ConnectResult(ConnectedResult.TimeOut);
							return false;
						}

						//もう一度接続.
						SetSocketStatus(SOCKSETSTATE.SOCKET_PRECONNECTING);
					}
				}
				else if((DateTime.Now - m_ConnectStartTime).TotalMilliseconds > m_ConnectTimeOutTime){
					// A connect still unanswered at the timeout is dropped and reported as TimeOut too.
					m_socket.Close();
					SetSocketStatus(SOCKSETSTATE.SOCKET_NULL);
					VC_ConnectResult(ConnectedResult.TimeOut);
					return false;
				}
				break;
			case SOCKSETSTATE.SOCKET_CONNECT:
				if(!m_socket.Connected){
					//クライアントが切断されたケース.
					SetSocketStatus(SOCKSETSTATE.SOCKET_CLOSING);
					break;
				}
				else{
					//受信操作.
					RecvStream();
				}
				break;
			case SOCKSETSTATE.SOCKET_CLOSING :		//正常切断
				//強制切断処理.
				if(m_socket != null){
					// The stream and socket are closed only while still connected. Either way the
					// state drops to SOCKET_NULL and VC_DisConnect gets 0 here, or 1 in the error
					// case below.
					if(m_socket.Connected){
						m_socket.GetStream().Close();
						m_socket.Close();
						m_socket = null;
					}
				}
				SetSocketStatus(SOCKSETSTATE.SOCKET_NULL);
				VC_DisConnect(0);
				return false;
			case SOCKSETSTATE.SOCKET_ERRORCLOSING :	//エラー切断.
				//強制切断処理.
				if(m_socket != null){
					if(m_socket.Connected){
						m_socket.GetStream().Close();
						m_socket.Close();
						m_socket = null;
					}
				}
				SetSocketStatus(SOCKSETSTATE.SOCKET_NULL);
				VC_DisConnect(1);
				return false;
			}
			return true;
		}

		//接続命令.
		public virtual NetworkError StartConnect(string ipaddr, ushort port, int connecttimeout){
			// Only an idle endpoint can start connecting; RestartConnect skips this check and
			// accepts any state.
			if(this.SocketStatus != SOCKSETSTATE.SOCKET_NULL) { return NetworkError.InvalidStatus; }
			m_RemoteConnectingIP	= ipaddr;
			m_RemoteConnectingPort	= port;
			m_ConnectStartTime		= DateTime.Now;
			m_ConnectTimeOutTime	= connecttimeout;
			SetSocketStatus(SOCKSETSTATE.SOCKET_PRECONNECTING);

			return NetworkError.Success;
		}

		//再接続命令.
		public virtual NetworkError RestartConnect(string ipaddr, ushort port, int connecttimeout){	
			m_RemoteConnectingIP	= ipaddr;
			m_RemoteConnectingPort	= port;
			m_ConnectStartTime		= DateTime.Now;
			m_ConnectTimeOutTime	= connecttimeout;
			SetSocketStatus(SOCKSETSTATE.SOCKET_PRECONNECTING);
			return NetworkError.Success;
		}

		//Close接続命令.
		public NetworkError CloseConnect(){
			// This only sets SOCKET_CLOSING; the socket is shut, and VC_DisConnect fires, on the
			// next Think.
			if(this.SocketStatus == SOCKSETSTATE.SOCKET_NULL) { return NetworkError.InvalidStatus; }
			Close();
			return NetworkError.Success;
		}

		IAsyncResult m_Aysncs = null;

		//close.
		protected void Close(){
			SetSocketStatus(SOCKSETSTATE.SOCKET_CLOSING);
		}

		struct SendBinaryObj
		{
			public ProtocolBase protocol;
			public PROTOCOL_TYPE ptype;
		};

		protected NetworkError SendBinary(ProtocolBase protocol, PROTOCOL_TYPE ptype)
		{
			try
			{
				protocol.Pack();
				byte[] data = protocol.Data;
				// need compress ?
				if(ptype == PROTOCOL_TYPE.BINARY)
				{
					// Only BINARY payloads are zlib-compressed; keepalive frames go out as packed.
					data = ZlibStream.CompressBuffer(data);
				}
				
				// overflow send data.
				if(data.Length > 1048572){
					// The limit keeps (length+1)/65536 at 15 or less, so it fits in the high
					// nibble of the third header byte beside the protocol type.
					return NetworkError.Overflow;
				}
				
				lock(SyncObj)
				{
					var refstream = this.m_socket.GetStream();
					if(refstream.CanWrite == false) {
						SetSocketStatus(SOCKSETSTATE.SOCKET_ERRORCLOSING);
						return NetworkError.InvalidStatus;
					}
					refstream.Write(BitConverter.GetBytes((ushort)((data.Length + 1) % 65536)), 0, 2);
					refstream.Write(new byte[]{ (byte)(((data.Length+1)/65536)*16 + ((byte)(ptype))) }, 0, 1);
					refstream.Write(data, 0, data.Length);
				}
			}
			catch
			{
				// Any failure, including in Pack or compression, marks the socket for error
				// closing.
				SetSocketStatus(SOCKSETSTATE.SOCKET_ERRORCLOSING);
				return NetworkError.APIExcepted;
			}
			return NetworkError.Success;
		}

		/// <summary>
		/// The NetworkError result is discarded, so a failed send shows only as the change to
		/// SOCKET_ERRORCLOSING.
		/// </summary>
		protected void SendBinaryAsync(ProtocolBase protocol, PROTOCOL_TYPE ptype)
		{	
			var obj = new SendBinaryObj();
			obj.protocol	= protocol;
			obj.ptype		= ptype;
			System.Threading.ThreadPool.QueueUserWorkItem(SendBinaryDoWorker, obj); 
		}

		private void SendBinaryDoWorker(object obj){
			var data = (SendBinaryObj)obj;
			SendBinary(data.protocol, data.ptype);
		}

		private void SocketExceptionError(Exception e)
		{
			TELRELIN.Debug.Loggers.Logger.Instance.Error("SocketExceptionError | " + e.ToString());
			SetSocketStatus(SOCKSETSTATE.SOCKET_ERRORCLOSING);
			VC_Exception(e);
		}

		public string GetRemoteIPAddress()
		{
			return ((IPEndPoint)this.m_socket.Client.RemoteEndPoint).Address.ToString();
		}
	}
}
