/*
 * Queues asset bundle downloads and starts the lobby scene from a cached bundle. AddToQueue
 * appends a DownloadData and starts the Download coroutine if none is running. Download takes the
 * first queued entry, waits for Unity's cache, then hands that entry's url and version to
 * AssetBundlesManager, raising the start and finish events around the work. FixedUpdate logs
 * progress while isDownloading is set and cancels the manager's request once the flag is cleared,
 * which is how CancelDownload takes effect. IsPlayable and RunLobbyScene both work from the config
 * returned by CreateNtppLobbySceneConfig.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Valralix.Models;
using Valralix.Core;
using Utilities;
using UnityEngine.Events;

/// <summary>
/// Responsible for caching, extracting, and keeping up to date
/// all the game assets
/// </summary>
public class GameAssetsManager : Singleton<GameAssetsManager>
{

    public enum GameAssetState
    {
        Downloading,
        Downloaded
    }
    /// <summary>
    /// Entries are appended by AddToQueue; Download reads only the first one.
    /// </summary>
    List<DownloadData> fetchList = new List<DownloadData>();

    /// <summary>
    /// Set by AddToQueue when it starts Download, and cleared when Download ends or by
    /// CancelDownload; FixedUpdate reads it on every step.
    /// </summary>
    bool isDownloading = false;
    /// <summary>
    /// Percent done for the current request, from 0 to 100, or -1 after a cancel.
    /// </summary>
    int currentDownloadProgress;
    Coroutine downloadCoroutine;
    AssetBundlesManager assetBundlesManager;
    public DownloadData CurrentDownloadingData;
    public UnityEvent DownloadStartEvent = new UnityEvent();
    public UnityEvent DownloadFinishEvent = new UnityEvent();

    [System.Serializable]
    public class DownloadData
    {
        public readonly string id;
        public readonly string url;
        public readonly string desc;
        public readonly uint version;
        /// <summary>
        /// Kept out of serialized data, so it exists only in memory.
        /// </summary>
        [System.NonSerialized]
        public GameAssetState CurrentDownloadState;

        public DownloadData(string id, string url, string desc, uint version)
        {
            this.id = id;
            this.url = url;
            this.desc = desc;
            this.version = version;
        }
    }

    /// <summary>
    /// Is all cached stuff gathered
    /// </summary>
    /// <returns></returns>
    public bool IsCacheReady()
    {
        return Caching.ready;
    }

    /// <summary>
    /// Clears the whole cached files those placed in cache storage
    /// </summary>
    public void ClearCached()
    {
        Caching.ClearCache();
    }


    void RemoveFromCache(string url, uint version)
    {
        if (IsCacheReady())
        {
            // The key is the url with the version appended, e.g. url ".../a" and version 3 give
            // ".../a3". That string is hashed; the url names the cached bundle.
            var key = url + version;
            var hash = Hash128.Compute(key);
            if (Caching.IsVersionCached(url, hash))
            {
                var isRemovedFromCache = Caching.ClearCachedVersion(url, hash);
                if (!isRemovedFromCache)
                {
                    ConsoleLog.Error("Cache non cleared: " + key);
                }
            }
        }
    }


    protected override void Awake()
    {
        base.Awake();
        assetBundlesManager = new AssetBundlesManager();
    }

    public void AddToQueue(GameData gameData)
    {
        // The queued entry is built from the lobby scene config, not from gameData.
        var c = assetBundlesManager.CreateNtppLobbySceneConfig();
        var downloadData = new DownloadData(c.GameID,
        c.GameBundleUrl,
        "",
        c.Version);
        fetchList.Add(downloadData);

        // Only one Download coroutine runs at a time; later calls only append to the list.
        if (!isDownloading)
        {
            isDownloading = true;
            StartCoroutine(Download());
        }
    }

    IEnumerator Download()
    {
        Debug.Log("Start to download..");
        CurrentDownloadingData = fetchList[0];
        // Waits fixed steps until the cache is ready.
        while (!IsCacheReady())
        {
            yield return new WaitForFixedUpdate();
        }
        DownloadStartEvent?.Invoke();
        // The inner coroutine is started and awaited, so the finish event fires only after
        // UseCacheOrDownload completes.
        downloadCoroutine = StartCoroutine(assetBundlesManager.UseCacheOrDownload(CurrentDownloadingData.url, CurrentDownloadingData.version));
        yield return downloadCoroutine;
        isDownloading = false;
        DownloadFinishEvent?.Invoke();
    }

    public void CancelDownload()
    {
        // Clearing the flag makes the next FixedUpdate cancel the active request.
        isDownloading = false;
    }


    public bool IsPlayable()
    {
        var c = assetBundlesManager.CreateNtppLobbySceneConfig();
        // Playable when the config's url and hash are already in Unity's cache.
        return UnityEngine.Caching.IsVersionCached(c.GetUrl(), c.GetHash());

    }

    public void RunLobbyScene()
    {

        var c = assetBundlesManager.CreateNtppLobbySceneConfig();

        var bundle = assetBundlesManager.GetAssetBundle(c.BundleName());
        if (bundle == null)
        {
            Debug.Log($"Cant get bundle for: {c.BundleName()}");
            return;
        }

        string[] scenes = bundle.GetAllScenePaths();
        // More than one scene is logged as an error, but every scene is still loaded.
        if (scenes.Length > 1)
        {
            Debug.LogError("There should be only 1 scene per bundle");
        }
        foreach (string scenePath in scenes)
        {
            Debug.Log($"scene: {scenePath}");
            StartCoroutine(LoadScene(name: scenePath, isAllowActivationScene: true));
        }
    }

    IEnumerator LoadScene(string name, bool isAllowActivationScene = false)
    {
        var loadingLobbySceneOp = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
		// With activation allowed, the scene switches as soon as it finishes loading; the logged
		// progress is read right after the call starts.
		loadingLobbySceneOp.allowSceneActivation =isAllowActivationScene;
		Debug.Log($"Scene loading..{loadingLobbySceneOp.progress * 100}");
        yield return loadingLobbySceneOp;
    }

    private void FixedUpdate()
    {
        if (isDownloading)
        {
            if (assetBundlesManager.DownloadRequest != null)
            {
                // downloadProgress runs from 0 to 1 and becomes a whole percent, so 0.437 gives
                // 43.
                currentDownloadProgress = (int)(assetBundlesManager.DownloadRequest.downloadProgress * 100f);
                Debug.Log($"Progress..{currentDownloadProgress}");
            }
        }
        else
        {
            if (assetBundlesManager.DownloadRequest != null)
            {
                assetBundlesManager.Cancel();
                currentDownloadProgress = -1;

            }
        }
    }
}
