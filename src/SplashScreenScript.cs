/*
 * Plays the splash video, then checks with the backend whether the app must update before moving
 * on. Start hides the updater and starts RouteToLoading. That route waits for the clip length plus
 * delayAfterEnd, runs CheckUpdatesMobile, then waits until needUpdate is false. The check posts
 * the build version and platform, hands any game list to GameDataManager and, when the server's
 * major version is higher, stops the route and opens the app updater. Otherwise the route loads
 * the trailer scene through the loading screen if that scene is loaded, or fetches a web view URL
 * and loads the web view scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Valralix.Models;
using Valralix.Build;
using Valralix.Core;
using Proyecto26;
using Helpers;
using Utilities;
using AssetBundles;
using Constants;

public class SplashScreenScript : MonoBehaviour
{

    [SerializeField]
    private VideoPlayer videoPlayer = null;
    [SerializeField]
    private float delayAfterEnd = 2f;

    [Header("Update Content")]
    [SerializeField]
    private AppUpdater appUpdater;

    [Header("TESTS")]
    [SerializeField]
    private TextAsset jsonTest = null;
    [SerializeField]
    private TextAsset jsonForceUpdateText = null;

    private double secToWait;

    /// <summary>
    /// RestClient answers through promise callbacks, so this flag tells the waiting coroutine that
    /// a reply or an error has arrived.
    /// </summary>
    private bool isCheckUpdatesDone = false;
    private bool needUpdate = false;
    private Coroutine routeToLoading;

    // Use this for initialization
    void Start()
    {
        appUpdater.gameObject.SetActive(false);
        secToWait = videoPlayer.clip.length;

        routeToLoading = StartCoroutine(RouteToLoading());
    }

    private IEnumerator RouteToLoading()
    {
        // This local shadows the field and turns the double clip length into a float before adding
        // the delay.
        float secToWait = (float)this.secToWait + delayAfterEnd;
        yield return new WaitForSeconds(secToWait);
        yield return this.CheckUpdatesMobile();
        // needUpdate is true only on a forced update, when the updater takes over; otherwise this
        // wait passes at once.
        yield return new WaitUntil(() => { return !needUpdate; });

        // GetSceneByName searches only the loaded scenes, so this branch runs only when a
        // TrailerScene is already loaded.
        if (SceneManager.GetSceneByName("TrailerScene").IsValid())
        {
            LoadingSceneScript.StartLoadingScene("VelvimexLoadVerticalScreen", "TrailerScene");
        }
        else
        {
            GetWebviewUrl();
        }
    }

    private IEnumerator CheckUpdatesWebGL()
    {
        isCheckUpdatesDone = true;
        needUpdate = false;
        yield break;
    }

    private IEnumerator CheckUpdatesMobile()
    {
        BuildVersion buildVersion = BuildVersion.GetBuildVersion();

        GameConfigRequest gameRequest = new GameConfigRequest()
        {
            majorVersion = buildVersion.MajorVersion,
            minorVersion = buildVersion.MinorVersion,
            patchVersion = buildVersion.PatchVersion,
            platform = AssetBundles.Utility.GetPlatformName().ToUpper()
        };

        // This stays null when the request fails, and the null check after the wait then ends the
        // check with no update.
        GameConfigResponse updateGameModel = null;

        ConsoleLog.Log(JsonUtility.ToJson(gameRequest, true) + "\n to : https://backend.lobby.example/preload/fetch");
        RestClient.Post<GameConfigResponse>("https://backend.lobby.example/preload/fetch", gameRequest)
            .Then(obj =>
            {
                isCheckUpdatesDone = true;
                updateGameModel = obj;
            }).Catch(ex =>
            {
                isCheckUpdatesDone = true;
                needUpdate = false;
            });

        // Either callback sets the flag; the error callback also clears needUpdate so the route
        // can continue.
        yield return new WaitUntil(() => { return isCheckUpdatesDone; });

        if (updateGameModel == null || updateGameModel.data == null)
            yield break;

        // A missing or empty game list leaves GameDataManager as it was.
        if (updateGameModel.data.games != null && updateGameModel.data.games.Length > 0)
        {
            Singleton<GameDataManager>.Instance.SetData(updateGameModel.data.games);
            isCheckUpdatesDone = true;
            needUpdate = false;
        }

        // Only the major version forces an update; a server major of 3 against a build major of 2
        // triggers it, while minor and patch differences are ignored.
        if (updateGameModel.data.majorVersion > buildVersion.MajorVersion)
        {
            StopCoroutine(routeToLoading);
            needUpdate = true;
            ProcessUpdate(updateGameModel);
        }
    }

    void ProcessUpdate(GameConfigResponse updateGameResponse)
    {
        GameConfigModel updateGameModel = updateGameResponse.data;
        BuildVersion buildVersion = BuildVersion.GetBuildVersion();
        string url = "";
        if (!string.IsNullOrEmpty(updateGameModel.url))
            url = updateGameModel.url;

        if (Debug.isDebugBuild)
            Debug.Log("Update processing.. " + (updateGameModel.majorVersion > buildVersion.MajorVersion));

        // Major Version Chanfed (Force Update)
        if (updateGameModel.majorVersion > buildVersion.MajorVersion)
        {
            // A forced update with no URL throws ArgumentNullException here instead of opening the
            // updater.
            if (string.IsNullOrEmpty(updateGameModel.url))
                throw new ArgumentNullException("url");
            // The major version is appended as a query, giving the URL followed by "?3" for major
            // 3.
            url += "?" + updateGameModel.majorVersion;
            appUpdater.gameObject.SetActive(true);
            appUpdater.InitDownloader(url);
            return;
        }
    }

    private void GetWebviewUrl()
    {
        RestClient.Get<FetchUrlModel>("https://backend.lobby.example/auth/fetchUrlVersion?device=loginmobile")
            .Then(response =>
            {
                // A non-success status only logs, and no scene is loaded from this call.
                if (response.status.code.Equals(StatusCode.Success))
                {
                    Delegate.GameWebViewDelegate.Url = response.data.url;
                    SceneManager.LoadScene("GameWebViewScene");
                }
                else
                {
                    Debug.Log("RESPONSE ERROR");
                }
            });
    }

}
