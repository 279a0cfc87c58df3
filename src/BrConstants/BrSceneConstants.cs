/*
 * Scene names for the Br game. MainLobbyScene holds the same string as
 * SceneConstants.MainLobbyScene, so both name one scene.
 */
namespace BrConstants
{
    public static class BrSceneConstants
    {
        public const string LobbyScene = "BrLobby";
        public const string GameScene = "BrGameScene";
        public const string LobbySecondScene = "BrLobbySecond";
        public const string MainLobbyScene = "MainLobbyScene";
        public const string LoadScreenScene = "BrLoadScreen";
    }
}
