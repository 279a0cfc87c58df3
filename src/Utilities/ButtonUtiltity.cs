using Constants;
using Delegate;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Utilities
{
    /// <summary>
    /// Navigation shared by lobby buttons. The class name keeps its original spelling, since
    /// callers use it.
    /// </summary>
    public static class ButtonUtiltity
    {
        public static void GobackMainLobby()
        {
            LoadingSceneScript.StartLoadingScene(SceneConstants.LoadingScene, SceneConstants.MainLobbyScene);
        }

        /// <summary>
        /// Forgets the stored token and shows the web login page in the web view scene. The web
        /// view URL must not be Url.Logout: GameWebViewScript reloads its scene whenever a page
        /// with "logout=true" starts, and the reloaded scene opens GameWebViewDelegate.Url again,
        /// so that URL would reload the scene forever.
        /// </summary>
        public static void LogoutButtonClicked()
        {
            PlayerPrefs.DeleteKey(PersistentKey.Token);
            PlayerPrefs.Save();
            GameWebViewSelected(Url.WebLoginUrl);
        }

        public static void OpenWebPage(string url)
        {
            Application.OpenURL(url);
        }

        public static void GameWebViewSelected(string url)
        {
            GameWebViewDelegate.Url = url;
            SceneManager.LoadScene(SceneConstants.GameWebViewScene);
        }
    }
}
