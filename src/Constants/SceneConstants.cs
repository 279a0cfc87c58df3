/*
 * Scene names for the app flow, with horizontal and vertical variants of the login, lobby and load
 * screens. MainLobbyScene equals BrSceneConstants.MainLobbyScene.
 */
namespace Constants
{
    public static class SceneConstants
    {
        public const string SplashScene = "SplashScene";
        /// <summary>
        /// Holds the same string as LoadScreenScene, so both members name one scene.
        /// </summary>
        public const string LoadingScene = "VelvimexLoadScreen";
        public const string LoginScene = "LoginScene";
        public const string LoginVerticalScene = "LoginVerticalScene";
        public const string TrailerScene = "TrailerScene";
        public const string MainLobbyScene = "MainLobbyScene";
        public const string MainLobbyVerticalScene = "MainLobbyVerticalScene";
        public const string GameWebViewScene = "GameWebViewScene";
        public const string LoadScreenScene = "VelvimexLoadScreen";
        public const string LoadScreenVerticalScene = "VelvimexLoadVerticalScreen";
        public const string LoadingGameSceneName = "LoadingGameScene";
        public const string DelegateToLobbySceneName = "BeforeDelegateToLobbyGames";
    }
}
