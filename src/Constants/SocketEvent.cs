/*
 * Socket event names for the general lobby connection. Casing varies between members: connect,
 * error and disconnect are lower-case, while Authenticated and Unauthorized are capitalized.
 * Several values also appear in BrSocketEvent and BrSocketMainLobbyEvent.
 */
namespace Constants
{
    public static class SocketEvent
    {
        public const string Connect = "connect";
        public const string Announcement = "announcementReceiver";
        /// <summary>
        /// Same value as Authenticated, so the two members are interchangeable.
        /// </summary>
        public const string MobileAuthenticated = "Authenticated";
        public const string AlreadyPlaying = "AlreadyPlaying";
        public const string ReconnectRequire = "ReconnectRequire";
        public const string EnterMainLobby = "enterMainLobby";
        public const string GetUpdateUserOnline = "getUpdateUserOnline";
        public const string UpdateUserOnline = "updateUserOnline";
        public const string MainLobby = "mainLobby";
        public const string Authenticate = "authenticate";
        public const string UpdatePlayersNumber = "updatePlayersNumber";
        public const string Unauthorized = "Unauthorized";
        /// <summary>
        /// A separate event name from Disconnect, which holds disconnect.
        /// </summary>
        public const string DisconnectTrigger = "disconnectTrigger";
        public const string Error = "error";
        public const string Disconnect = "disconnect";
        public const string UpdatePlayerBalance = "updatePlayerBalance";
        public const string Authenticated = "Authenticated";
    }
}
