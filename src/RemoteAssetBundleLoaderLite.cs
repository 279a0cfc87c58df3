/*
 * Singleton that downloads one scene bundle of a configured game through a RemoteGameLoader and
 * opens a named scene when it finishes. Callers supply the game data with Init(gameData) and pick
 * the lobby or gameplay bundle with Init(loadingScene, index). They then set the target scene with
 * InitSceneToLoad and call StartLoading. LateUpdate ticks the loader each frame while the download
 * runs.
 */
using System;
using AssetBundles;
using Valralix.Core;
using Valralix.Models;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.SceneManagement;
using Application = UnityEngine.Application;
public class RemoteAssetBundleLoaderLite :Singleton<RemoteAssetBundleLoaderLite> ,ILoadingOperation
{
    [SerializeField]
    private FastProgressBar fastProgressBar;

    private RemoteGameLoader gameDownloader;

    private bool isDownloading;

    private WebGlGameData GameData;

    public void Init(WebGlGameData gameData)
    {
        GameData = gameData;
    }

    private string bundleNameToUnload;

    private string sceneToLoad;

    public void Init(LoadingSceneScript loadingSceneScript, int bundleToLoad)
    {
        fastProgressBar = loadingSceneScript.FastBar;
        fastProgressBar.enabled = true;
        isDownloading = true;

        // Without game data the bundle choice is skipped, but isDownloading stays true, so
        // IsLoadingDone reports false.
        if (GameData == null)
        {
            return;
        }

       // Remembers the previously chosen bundle before it is replaced, so UnloadPrevBundles can
       // release it; an index other than 0 or 1 keeps the old name.
       bundleNameToUnload = bundleLoadName;
        if(bundleToLoad == 0){
            bundleLoadName = GameData.LobbySceneBundle;
        }
        if (bundleToLoad == 1)
        {
            bundleLoadName = GameData.GameplaySceneBundle;
        }
    }

    string bundleLoadName;

    public void UnloadPrevBundles()
    {
        if (!string.IsNullOrEmpty(bundleNameToUnload))
        {
            AssetBundleManager.UnloadAssetBundle(bundleNameToUnload);
        }
    }

    void LateUpdate()
    {
        if (gameDownloader != null && isDownloading)

        {
            gameDownloader.Update();
        }
    }

    public void StartLoading()
    {
        gameDownloader = new RemoteGameLoader(GameData);

        gameDownloader.SetGameUrl(GameData.assetVersion.ToString() + "/" + GameData.assetUrl);
        gameDownloader.SetBundleToLoad(bundleLoadName);
        gameDownloader.SetProgressBar(fastProgressBar);
        // When the loader reports completion, the flag that IsLoadingDone reads is cleared and the
        // scene set by InitSceneToLoad is loaded.
        gameDownloader.DownloadFinished.AddListener(() =>
        {
            isDownloading = false;
            SceneManager.LoadScene(sceneToLoad);
        });
        isDownloading = true;

        gameDownloader.StartLoading();
    }

    public bool IsLoadingDone()
    {
        return !isDownloading;
    }

    public Exception GetLoadingError()
    {
        return gameDownloader != null ? gameDownloader.GetLoadingError() : null;
    }

    public void Init()
    {
        
    }

    internal void InitSceneToLoad(string scene)
    {
        sceneToLoad = scene;
    }
}
