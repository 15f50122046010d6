/*
 * Holds a server address, port and connect timeout, turning the timeout from seconds into whole
 * milliseconds.
 */
using System;

namespace TELRELIN.Network {
    public class ConnectInfo {
        public ConnectInfo(String ip, ushort port, float fTimeout) {
            this.ipaddress = ip;
            this.port = port;
            this.timeout = TELRELIN.Utility.ToInt((fTimeout * 1000f));
        }

        public string ipaddress;
        public ushort port;
        public int timeout;
    }
}
