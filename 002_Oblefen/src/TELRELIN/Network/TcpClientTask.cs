using System;

namespace TELRELIN.Network {
    public class TcpClientTask {
        public TcpClientTask(string IP, ushort port) {
            m_ConnectInfo = new ConnectInfo(IP, port, 10f);
        }

        public void Update() {
            if (m_net != null) {
                m_net.Think();
            }
        }

        /// <summary>
        /// 开始 或者 进行连接
        /// </summary>
        public void StartConnect() {

            // A fresh endpoint and fresh handler subscriptions are made on every call, and m_net
            // is replaced without closing or unsubscribing the previous one.
            m_net = new TcpEndPoint();
            m_net.Connected += OnConnect;
            m_net.BinaryReceived += OnRecvProtocol;
            m_net.Excepted += OnException;
            m_net.Disconnected += OnDisconnect;

            m_net.StartConnect(m_ConnectInfo.ipaddress, m_ConnectInfo.port, m_ConnectInfo.timeout);
            // One Think runs straight away so the connect attempt starts without waiting for the
            // next Update.
            m_net.Think();
        }

        /// <summary>
        /// 主动关闭
        /// </summary>
        public void CloseConnect() {
            if (m_net != null) {
                TcpEndPoint net = m_net;
                // Clearing m_net stops Update from pumping the closed endpoint and makes
                // CheckConnecting and PostPacket report false until StartConnect runs again.
                m_net = null;   // 可主动进行连接重连流程
                net.CloseConnect();
                net.Think();
            }
        }

        /// <summary>
        /// 是否连接中
        /// </summary>
        public bool CheckConnecting() {
            return m_net != null && m_net.IsConnect();
        }

        /// <summary>
        /// 发送协议
        /// </summary>
        /// <param name="protocolBase"></param>
        public bool PostPacket(ProtocolBase protocolBase) {
            if (m_net != null) {
                if (m_net.IsConnect()) {
                    // The send result is cast to NetworkError, and anything other than Success counts
                    // as failure.
                    NetworkError result = (NetworkError)m_net.SendProtocol(protocolBase);
                    if (result == NetworkError.Success) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 连接结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnConnect(System.Object sender, ConnectedEventArgs e) {
            ConnectedResult result = e.result;
            switch (result) {
                case ConnectedResult.Success:
                    break;
                // A timeout starts a new attempt with the same address and timeout, so an
                // unreachable server is retried with no limit.
                case ConnectedResult.TimeOut:    //连接超时,重连
                    StartConnect();
                    break;
                case ConnectedResult.Failure:
                    break;
            }
        }

        /// <summary>
        /// 主动关闭连接/reset 的回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnDisconnect(System.Object sender, DisconnectedEventArgs e) {
            // Every disconnect starts a new connection, except one raised by CloseConnect,
            // which clears m_net before the closing endpoint is pumped.
            if (m_net != null) {
                StartConnect();
            }
        }

        /// <summary>
        /// 连接出现异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnException(System.Object sender, ExceptionEventArgs e) {
        }

        /// <summary>
        /// 接收接收到的包数据，进行协议处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnRecvProtocol(System.Object sender, BinaryReceivedEventArgs e) {
            ProtocolBase protocol = new ProtocolBase();
            // The whole received buffer stays in Data, header included; only the ID is unpacked
            // from it.
            protocol.ID = ProtocolBase.UnpackProtocolID(e.binary); // 协议ID
            protocol.Data = e.binary; 

            DeliveryPacket(protocol);
        }

        /// <summary>
        /// 派发协议
        /// </summary>
        /// <param name="protocolBase"></param>
        public virtual void DeliveryPacket(ProtocolBase protocolBase) {
        }

        protected TcpEndPoint m_net;
        private ConnectInfo m_ConnectInfo;
    }
}
