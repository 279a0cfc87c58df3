// The start's scene registration for start-up: splash, trailer, web view, loading scenes, login, WebGL entry.
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterBoot()
    {
        Host.RegisterScene("SplashScene", () =>
        {
            Root<SplashScreenScript>("Splash");
            Root<AppUpdater>("AppUpdater");
        });
        Host.RegisterScene("GameWebViewScene", () => Root<GameWebViewScript>("GameWebView"));
    }
}
