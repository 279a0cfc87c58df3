// Stand-in for the gree/unity-webview plug-in: WebViewObject, which fetches its page over HTTP instead of showing it.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The device's web view is not rebuilt: loading a URL fires started, fetches the page through
/// UnityWebRequest (a 4xx/5xx fires httpErr with the status code, a network failure err with the
/// error), then fires ld. The text screen shows the URL and whether the view is visible.
/// </summary>
public class WebViewObject : MonoBehaviour
{
    private Action<string> onStarted;
    private Action<string> onError;
    private Action<string> onHttpError;
    private Action<string> onLoaded;
    private string url;
    private bool visible;

    /// <summary>
    /// cb (messages from the page's script) never fires, as no script runs; ua and enableWKWebView
    /// change nothing here.
    /// </summary>
    public void Init(Action<string> cb = null, string ua = "", Action<string> err = null, Action<string> httpErr = null,
        Action<string> ld = null, bool enableWKWebView = false, Action<string> started = null)
    {
        onError = err;
        onHttpError = httpErr;
        onLoaded = ld;
        onStarted = started;
    }

    public void LoadURL(string url)
    {
        this.url = url;
        StopAllCoroutines();
        StartCoroutine(Load(url));
    }

    /// <summary>
    /// For the host: the user taps a link to url.
    /// </summary>
    public void Navigate(string url)
    {
        LoadURL(url);
    }

    /// <summary>
    /// Nothing to lay out: the page is not drawn.
    /// </summary>
    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool v)
    {
        visible = v;
    }

    public override string ScreenText()
    {
        return "webview url=" + url + " visible=" + visible;
    }

    private IEnumerator Load(string url)
    {
        onStarted?.Invoke(url);
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError)
            {
                onError?.Invoke(request.error);
            }
            else if (request.isHttpError)
            {
                onHttpError?.Invoke(request.responseCode.ToString());
            }
        }
        onLoaded?.Invoke(url);
    }
}
