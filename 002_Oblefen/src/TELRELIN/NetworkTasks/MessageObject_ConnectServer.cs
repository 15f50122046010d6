/*
 * Carries the server IP, port and timeout that Reconnect posts to the network task as its connect
 * request.
 */
namespace TELRELIN.NetworkTasks
{
    public class MessageObject_ConnectServer
    {
        public string ipaddress;
        public ushort port;
        public float timeout;

        public MessageObject_ConnectServer(string ip, ushort port, float timeout)
        {
            this.ipaddress = ip;
            this.port = port;
            this.timeout = timeout;
        }
    }
}
