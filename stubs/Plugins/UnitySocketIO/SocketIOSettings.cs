// Stand-in for the UnitySocketIO plug-in: the connection settings that SocketConstants fills.
using System;

namespace UnitySocketIO.SocketIO
{
    [Serializable]
    public class SocketIOSettings
    {
        public string url;
        public int port;
        public bool sslEnabled;
        public int reconnectTime;
        public int timeToDropAck;
        public int pingTimeout;
        public int pingInterval;
    }
}
