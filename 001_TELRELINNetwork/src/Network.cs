/*
 * Accepts TCP clients and gives each one an ID that packs the client's IPv4 address into the upper
 * 32 bits and a per-address serial into the lower 32. Live endpoints are kept in EndPointList,
 * sorted by that ID. StartListen starts the accept loop, and each accepted socket must pass the
 * per-address limit, get an ID and pass the total limit before it is added and announced through
 * Accepted. Think must be called regularly: it runs each endpoint's Think and drops those that
 * return false, while a Disconnected handler removes endpoints as they close. All these changes to
 * EndPointList happen under one lock shared by every Listener instance.
 */
using TELRELIN.Debug.Loggers;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;

namespace TELRELIN.Network
{
    /// <summary>
    /// Carries the newly registered endpoint to Accepted subscribers.
    /// </summary>
    public class AcceptedEventArgs : EventArgs
    {
        public TcpEndPoint Endpoint;
        public AcceptedEventArgs(TcpEndPoint endpoint)
        {
            Endpoint = endpoint;
        }
    }

    public class Listener
    {
        TcpListener tcpListener;        

        /// <summary>
        /// Static, so every Listener instance serializes accepting, disconnect removal and Think
        /// through the same lock.
        /// </summary>
        static readonly object syncClients = new object();

        public int LocalIndex { get; set; }
        public EndPointType LocalType { get; set; }

        /// <summary>
        /// Keys are the packed IDs from GetIPEndPointID, so all endpoints of one address sit in one
        /// contiguous key range.
        /// </summary>
        public SortedList<ulong, TcpEndPoint> EndPointList = new SortedList<ulong, TcpEndPoint>();
        public int MaxClientCountPerIP = 65535;
        public const ulong MaxIPSerial = 4294967295;
        /// <summary>
        /// Last serial issued per address value; each new ID for that address starts from the next
        /// serial.
        /// </summary>
        public SortedList<ulong, ulong> IPSerial = new SortedList<ulong, ulong>();
        public int MaxClientCount { get; set; }

        public string m_DBHost = string.Empty;

        public Listener()
        {                      
            MaxClientCount = 65535;
        }

        public event EventHandler<AcceptedEventArgs> Accepted;

        void OnAccepted(AcceptedEventArgs e)
        {
            if (Accepted != null)
            {
                Accepted(this, e);
            }
        }

        public TcpEndPoint[] GetEndPointList()
        {
            lock (syncClients)
            {
                return EndPointList.Values.ToArray();
            }
        }

        /// <summary>
        /// Subclasses must override this; the base version throws, and the accept callback's catch
        /// then logs the exception and drops the client.
        /// </summary>
        protected virtual TcpEndPoint CreateTcpEndPoint(TcpClient tcpClient, ulong id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The lock is held for the whole accept, so choosing an ID and the Add below cannot
        /// interleave with another accept or a removal.
        /// </summary>
        void DoAcceptTcpClientCallback(IAsyncResult result)
        {               
            lock (syncClients)
            {
                TcpClient tcpClient = null;
                Listener listener = result.AsyncState as Listener;
                try
                {
                    tcpClient = listener.tcpListener.EndAcceptTcpClient(result);
                }
                catch (Exception e)
                {
                    // A closed listener ends its accept loop here.
                    if (closed)
                        return;
                    Logger.Instance.Error(e.ToString());
                    try
                    {
                        tcpListener.BeginAcceptTcpClient(new AsyncCallback(DoAcceptTcpClientCallback), this);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error(ex.ToString());
                    }
                    return;
                }
                // The next accept is started before this client is checked, so the rejects and
                // exceptions below do not stop the accept loop.
                tcpListener.BeginAcceptTcpClient(new AsyncCallback(DoAcceptTcpClientCallback), this);
                if (tcpClient == null)
                    return;
                if (tcpClient.Connected == false)
                    return;

                try
                {
                    //IP 체크
                    byte[] bytearray = ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address.GetAddressBytes();
                    var lIP = (ulong)(bytearray[3] * 256 * 256 * 256 + bytearray[2] * 256*256 + bytearray[1] * 256 + bytearray[0]);
                    var nIPCNT = GetIPCNT(lIP);
                    Console.WriteLine("IP : " + ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address.ToString() + ", CNT : " + nIPCNT.ToString());
                   
                    // The count does not yet include this client, so with the default 65535 the
                    // 65536th connection from one address is rejected.
                    if (nIPCNT >= MaxClientCountPerIP)
                    {
                        Logger.Instance.Notice("Auth EndPoint Reject IPCNT, " + ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address.ToString() + ", " + EndPointList.Count);
                        tcpClient.Close();
                        return;
                    }

                    var ID = GetIPEndPointID(lIP, 0);

                    // Zero means no free serial was found for this address.
                    if (ID == 0)
                    {
                        Logger.Instance.Notice("Auth EndPoint Reject NonID, " + ((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address.ToString() + ", " + EndPointList.Count);
                        tcpClient.Close();
                        return;
                    }

                    var endpoint = CreateTcpEndPoint(tcpClient, ID);
                    // The ContainsKey guard also covers an endpoint that was never added, such as
                    // one rejected by the total limit below.
                    endpoint.Disconnected += (sender, e) =>
                    {
                        lock (syncClients)
                        {
                            if(EndPointList.ContainsKey(e.remoteEndPoint.ID))
                                EndPointList.Remove(e.remoteEndPoint.ID);
                        }
                    };                    

                    // This check runs after the endpoint is built, so a rejected client is closed
                    // through its Disconnect rather than tcpClient.Close.
                    if (EndPointList.Count >= MaxClientCount)
                    {
                        endpoint.Disconnect();
                        Logger.Instance.Notice("Auth EndPoint Reject Max, " + endpoint.GetRemoteIPAddress() + ", " + EndPointList.Count);
                        return;
                    }
                    EndPointList.Add(ID, endpoint);   
                    
                    if (endpoint.GetRemoteIPAddress() == "127.0.0.1" || endpoint.GetRemoteIPAddress() == m_DBHost)
                    {
                        Logger.Instance.Notice("Connect To Myself, " + EndPointList.Count);
                    }
                    else
                    {
                        Logger.Instance.Notice("Auth EndPoint Start " + endpoint.GetRemoteIPAddress() + ", " + EndPointList.Count);
                    }                    

                    OnAccepted(new AcceptedEventArgs(endpoint));
                }
                catch (Exception e)
                {
                    Logger.Instance.Error(e.ToString());
                    return;
                }                   

            }            
        }

        /// <summary>
        /// Counts endpoints whose ID lies in [lIP*2^32, lIP*2^32+MaxIPSerial], using the
        /// binary-search Range on the sorted keys; for example, lIP 5 covers 21474836480 to
        /// 25769803775.
        /// </summary>
        public int GetIPCNT(ulong lIP)
        {
            var StartID = lIP * 4294967296;
            var EndID = StartID + MaxIPSerial;
            var useendpoint = EndPointList.Range(StartID, EndID);

            return useendpoint.Count;
        }


        /// <summary>
        /// Advances the address's serial and wraps from MaxIPSerial back to 1, so 0 is never a
        /// serial. While the resulting ID is taken it retries with lTimes+1, and after MaxIPSerial
        /// attempts it returns 0. For example, serial 7 for lIP 2 gives 2*4294967296+7 =
        /// 8589934599.
        /// </summary>
        public ulong GetIPEndPointID(ulong lIP, ulong lTimes)
        {
            if (lTimes >= MaxIPSerial)
                return 0;
            if (IPSerial.ContainsKey(lIP))
            {
                if (IPSerial[lIP] >= MaxIPSerial)
                    IPSerial[lIP] = 1;
                else
                    IPSerial[lIP]++;
            }
            else
            {
                IPSerial.Add(lIP, 1);
            }
            var EndPointID = lIP * 4294967296 + IPSerial[lIP];
            if (EndPointList.ContainsKey(EndPointID))
                return GetIPEndPointID(lIP, lTimes+1);
            else
                return EndPointID;
        }
        /// <summary>
        /// Integer division drops the serial: 8589934599 / 4294967296 = 2.
        /// </summary>
        public static ulong GetEndPointIDIP(ulong EndPointID)
        {
            return EndPointID/4294967296;
        }

        /// <summary>
        /// dbHost is used only to log connections from that address as connections to itself.
        /// </summary>
        public NetworkError StartListen(string ipaddr, ushort port, string dbHost)
        {
            Logger.Instance.Notice("StartListen({0},{1})", ipaddr, port);
            m_DBHost = dbHost;

            tcpListener = new TcpListener(IPAddress.Parse(ipaddr), (int)port);

            // ReuseAddress lets the port be bound again while older sockets on it are still
            // closing.
            tcpListener.ExclusiveAddressUse = false;
            tcpListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            
            try
            {
                tcpListener.Start();
                tcpListener.BeginAcceptTcpClient(new AsyncCallback(DoAcceptTcpClientCallback), this);
            }
            catch (SocketException e)
            {
                Logger.Instance.Error(e.ToString());
                return NetworkError.SocketError;
            }

            return NetworkError.Success;
        }


        /// <summary>
        /// Same as the other overload, but records the local type and index instead of the DB host.
        /// </summary>
        public NetworkError StartListen(EndPointType localtype, int localindex, string ipaddr, ushort port)
        {
            LocalType = localtype;
            LocalIndex = localindex;

            Logger.Instance.Notice("StartListen({0},{1})", ipaddr, port);
            

            tcpListener = new TcpListener(IPAddress.Parse(ipaddr), (int)port);

            tcpListener.ExclusiveAddressUse = false;
            tcpListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            
            try
            {
                tcpListener.Start();
                tcpListener.BeginAcceptTcpClient(new AsyncCallback(DoAcceptTcpClientCallback), this);
            }
            catch (SocketException e)
            {
                Logger.Instance.Error(e.ToString());
                return NetworkError.SocketError;
            }

            return NetworkError.Success;
        }

        /// <summary>
        /// The count check before the lock is only a quick skip. Keys are copied to an array first
        /// so that no removals happen while the list is being enumerated. Endpoints that are null
        /// or whose Think returns false are removed afterwards.
        /// </summary>
        public void Think()
        {           
            if (EndPointList.Count <= 0)
                return;
            lock (syncClients)
            {                
                List<ulong> removeendpointlist = new List<ulong>();
                var endpointidlist = EndPointList.Keys.ToArray();                
                foreach (ulong endpointid in endpointidlist)
                {
                    var endpoint = EndPointList[endpointid];
                    if (endpoint == null)
                    {
                        removeendpointlist.Add(endpointid);
                        continue;
                    }
                    if (!endpoint.Think())
                    {
                        removeendpointlist.Add(endpointid);
                    }
                }

                foreach (var endpointid in removeendpointlist)
                {
                    if (EndPointList.ContainsKey(endpointid))
                        EndPointList.Remove(endpointid);
                }
            }
        }

        bool closed;

        public void Close()
        {
            // Set before Stop, so the accept callback that fails on the stopped listener returns
            // instead of logging and restarting.
            closed = true;
            tcpListener.Stop();
        }

        /// <summary>
        /// Returns null when no endpoint has this ID.
        /// </summary>
        public TcpEndPoint FindEndPoint(ulong id)
        {
            TcpEndPoint endpoint;
            if (EndPointList.TryGetValue(id, out endpoint))
                return endpoint;
            return null;
        }
    }
}
