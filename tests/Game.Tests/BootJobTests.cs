// Jobs of start-up: splash, forced update, web view, loading scenes, bundles, build version, localization, orientation.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootJobTests : JobTest
{
    [Fact]
    public void SplashOpensTheLoginPageInTheWebView()
    {
        SceneManager.LoadScene("SplashScene");
        Until(() => SceneManager.GetActiveScene().name == "GameWebViewScene", "the web-view scene");
        Until(() => Host.Screen().Contains("webview url=https://web.lobby.example/login/index.html"), "the login page");
        Assert.NotNull(GameDataManager.Instance.GetData("g6"));
    }
}
