/*
 * Gathers network and client constants: one host name per game service, shared connection tuning
 * values, and a getter per service that builds its SocketIOSettings. Every getter creates a new
 * settings object with SSL on and port 443 and differs only in the url, so a caller can change its
 * copy without touching others. Also holds UI text colours and a one-time read of stored user
 * credentials.
 */
using UnityEngine;
using UnitySocketIO.SocketIO;

namespace Constants
{
    public static class SocketConstants
    {

        /// <summary>
        /// These are bare host names with no scheme or port; the port and SSL flag are added by the
        /// getters below.
        /// </summary>
        public const string NativeSocket = "203.0.113.10";
        public const string LobbySocket = "sk.lobby-host.example";
        public const string NtppSocket = "sk-ntpp.game-host.example";
        public const string HiloSocket = "sk-hilo.game-host.example";
        public const string TkSocket = "sk-tk.game-host.example";
        public const string Tk3Socket = "sk-tk3.game-host.example";
        public const string PdSocket = "sk-pd.game-host.example";
        public const string CpSocket = "sk-cp.game-host.example";
        public const string PpSocket = "sk-pp.game-host.example";
        public const string BrSocket = "sk-brp.game-host.example";
        public const string BkSocket = "sk-brb.game-host.example";

        private const bool isSITorProd = true;

        
        /// <summary>
        /// Every getter shares these values, so changing one retunes all services at once. Port 443
        /// is the standard HTTPS port, which matches sslEnabled being true.
        /// </summary>
        private const int reconnectTime = 500;
        private const int timeToDropAck = 250;
        private const int pingInterval = 30;
        private const int pingTimeout = 60;
        private const int webPort = 443;

        /// <summary>
        /// Each getter below has this same shape. To add a service, add a host constant and copy a
        /// getter, changing only url.
        /// </summary>
        public static SocketIOSettings GetLobbySocketSetting()
        {
            return new SocketIOSettings
            {
                url = LobbySocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetNtppSocketSetting()
        {
            return new SocketIOSettings
            {
                url = NtppSocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetHiloSocketSetting()
        {
            return new SocketIOSettings
            {
                url = HiloSocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetTkSocketSetting()
        {
            return new SocketIOSettings
            {
                url = TkSocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetTk3SocketSetting()
        {
            return new SocketIOSettings
            {
                url = Tk3Socket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetPdSocketSetting()
        {
            return new SocketIOSettings
            {
                url = PdSocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetCpSocketSetting()
        {
            return new SocketIOSettings
            {
                url = CpSocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetPpSocketSetting()
        {
            return new SocketIOSettings
            {
                url = PpSocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetBrSocketSetting()
        {
            return new SocketIOSettings
            {
                url = BrSocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
        public static SocketIOSettings GetBkSocketSetting()
        {
            return new SocketIOSettings
            {
                url = BkSocket,
                port = webPort,
                sslEnabled = true,
                reconnectTime = reconnectTime,
                timeToDropAck = timeToDropAck,
                pingInterval = pingInterval, pingTimeout = pingTimeout
            };
        }
    }

    /// <summary>
    /// Colours are built from 0–255 RGBA bytes. Color32 converts implicitly to Color by dividing
    /// each channel by 255, so Sky (60, 155, 250) becomes about (0.24, 0.61, 0.98, 1).
    /// </summary>
    public static class ColorText
    {
        public static Color Sky = new Color32(60, 155, 250, 255);
        public static Color Flame = new Color32(243, 97, 97, 255);
        public static Color Purple = new Color32(197, 143, 255, 255);
        public static Color Cream = new Color32(255, 215, 102, 255);
    }

    /// <summary>
    /// The static initializers read PlayerPrefs once, no later than the first access to any field,
    /// so these values are a snapshot. Later saves are not reflected, and a missing key yields an
    /// empty string.
    /// </summary>
    public static class PlayerPrefsUserId
    {
        public static string userid = PlayerPrefs.GetString("UserId");
        public static string token = PlayerPrefs.GetString("Token");
        public static string username = PlayerPrefs.GetString("Username");
        public static string usertype = PlayerPrefs.GetString("UserType");
    }
}
