/*
 * Hosts a single web view whose URL comes from Delegate.GameWebViewDelegate.Url and keeps the
 * screen orientation in step with it. Start waits one frame, creates the shared static
 * WebViewObject and loads the URL. Each page-start callback sets the orientation: a logout URL
 * forces portrait and reloads the scene, and a URL naming one of three game IDs as a path segment
 * turns to landscape. Update also switches orientation whenever the physical device moves between
 * portrait and any other orientation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameWebViewScript : MonoBehaviour
{
    /// <summary>
    /// Static, so OpenWebPageInWebView can be called without an instance. It must have been created
    /// by InitWebViewObject first.
    /// </summary>
    private static WebViewObject webViewObject;
    public const string paramName = "&orientation=";  
    private const string mainLobbyParam = "mainlobby";
    private const string LANDSCAPE = "LANDSCAPE";
    private const string PORTRAIT = "PORTRAIT";
    private const string landscapeGameID1 = "1001";
    private const string landscapeGameID2 = "1002";
    private const string landscapeGameID3 = "1003";
    /// <summary>
    /// Splitting on "&amp;orientation=" puts the value that follows the first occurrence into
    /// element 1.
    /// </summary>
    private string[] actionSeparators = new[] { "?a=" };
    private string[] orientationSeparator = new[] { "&orientation=" };
    /// <summary>
    /// Starts true, so a device already held in portrait causes no orientation change on the first
    /// Update.
    /// </summary>
    private bool isPortrait = true;

    private IEnumerator Start()
    {
        // Keeps the screen awake while this script is running.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        yield return null;

        InitWebViewObject();

        OpenWebPageInWebView(Delegate.GameWebViewDelegate.Url);
    }

    /// <summary>
    /// Loads the URL, removes all margins so the view fills the screen, and makes it visible.
    /// </summary>
    public static void OpenWebPageInWebView(string url)
    {
        webViewObject.LoadURL(url);
        webViewObject.SetMargins(0, 0, 0, 0);
        webViewObject.SetVisibility(true);
    }

    private void SetOrientationOfScreen()
    {
        // For example, "...&orientation=LANDSCAPE" gives values[1] == "LANDSCAPE" and sets
        // landscape. Text after the value, such as "LANDSCAPE&x=1", matches neither case and
        // leaves the orientation unchanged.
        var values = Delegate.GameWebViewDelegate.Url.Split(orientationSeparator, StringSplitOptions.None);
        if (values != null && values.Length > 1 && values[1] == LANDSCAPE)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else if (values != null && values.Length > 1 && values[1] == PORTRAIT)
        {
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }

    private void InitWebViewObject()
    {
        webViewObject = new GameObject("WebView").AddComponent<WebViewObject>();

        // The user agent string is "Android" or "IOS" on those mobile platforms and empty
        // everywhere else.
        webViewObject.Init(
            cb: (cb) => { },
            enableWKWebView: false,
            ua: Application.isMobilePlatform && Application.platform == RuntimePlatform.Android
                ? "Android"
                : Application.isMobilePlatform && Application.platform == RuntimePlatform.IPhonePlayer
                    ? "IOS"
                    : "",
            err: (err) => { Debug.LogError("err: " + err); },
            httpErr: (htppErr) => { Debug.LogError("htppErr: " + htppErr); },
            ld: (loaded) => { },
            started: (startedUrl) =>
            {
                // Any started URL containing "logout=true" returns to portrait and reloads the web
                // view scene. Loading the scene destroys this object and runs Start again.
                if (startedUrl.Contains("logout=true"))
                {
                    Screen.orientation = ScreenOrientation.Portrait;
                    SceneManager.LoadScene("GameWebViewScene");
                }
                else
                {
                    // For example, a URL containing "/1002/" goes landscape, while "/10021/"
                    // matches none of the three IDs and goes portrait.
                    if (IsLandscapeGame(startedUrl, landscapeGameID1)
                        || IsLandscapeGame(startedUrl, landscapeGameID2)
                        || IsLandscapeGame(startedUrl, landscapeGameID3)
                    )
                    {
                        Screen.orientation = ScreenOrientation.LandscapeLeft;
                    }
                    else
                    {
                        Screen.orientation = ScreenOrientation.Portrait;
                    }
                }
            });
    }

    private bool IsLandscapeGame(string url, string gameId)
    {
        var isLandscp = false;
        if (url.Contains($"/{gameId}/"))
        {
            isLandscp = true;
        }

        return isLandscp;
    }

    private static bool closeingWV;

    /// <summary>
    /// Changes orientation only when the portrait state flips, so it does not set it again every
    /// frame. This can override what the page-start callback chose.
    /// </summary>
    void Update()
    {
        // Both portrait and upside-down count as portrait. Any other reading, including FaceUp,
        // FaceDown or Unknown, leads to LandscapeLeft.
        if (Input.deviceOrientation == DeviceOrientation.Portrait ||
            Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
        {
            if (!isPortrait)
            {
                isPortrait = true;
                Screen.orientation = ScreenOrientation.Portrait;
            }
        }
        else if (isPortrait)
        {
            isPortrait = false;
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        Input.GetKey(KeyCode.Escape);
    }
    /// <summary>
    /// Destroy here removes the WebViewObject component, not its "WebView" GameObject. Clearing the
    /// static field means InitWebViewObject must run again before OpenWebPageInWebView is used.
    /// </summary>
    private static void OnGoBack()
    {
        webViewObject.SetVisibility(false);
        Destroy(webViewObject);
        webViewObject = null;
    }
}
