/*
 * Main-lobby socket event names, equal in value to the same-named members of SocketEvent.
 */
namespace BrConstants
{
    public static class BrSocketMainLobbyEvent
    {
        public const string EnterMainLobby = "enterMainLobby";
        public const string MainLobby = "mainLobby";
    }
}
