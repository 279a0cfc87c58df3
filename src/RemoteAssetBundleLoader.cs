/*
 * Downloads every bundle in the main manifest one after another, then each default and saved
 * game's bundles in parallel coroutines. Combined progress goes to a FastProgressBar and a text
 * label. Each load operation sits in pendingBundles for progress and, once finished, in
 * doneBundles for counting and unpacking. The done flag and gameAssetBundleCount together signal
 * completion. Any download error is stored, resets the bundle manager and marks loading done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using AssetBundles;
using Valralix.Core;
using Valralix.Models;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class RemoteAssetBundleLoader : AssetBundleLoader, ILoadingOperation
{
	#region Controller

	/// <summary>
	/// Keyed by bundle name, so a name that appears in more than one manifest replaces the earlier
	/// entry.
	/// </summary>
	Dictionary<string, AssetBundleLoadAssetOperation> pendingBundles = new Dictionary<string, AssetBundleLoadAssetOperation>();

	List<string> doneBundles = new List<string>();

	int prevLoadedCount = -1;

	float bundleIncreaseDuration = 0.2f;

    public static string[] defaultBundles = new string[] { };

    #endregion


    #region UI

    [Header("UI")]
	public Text progressText;

	public FastProgressBar fastProgress;

    #endregion


    #region Privates

    string[] allBundles;

	float currentProgress;

	int currentBundle;

	bool done;

	public float TotalBundle { get; private set; }

	public bool DownloadStarted { get; private set; }

    /// <summary>
    /// Set to -1 in Awake so IsLoadingDone stays false after the main bundles finish, until
    /// DownloadGames sets the real game count and every game coroutine has counted down to zero.
    /// </summary>
    int gameAssetBundleCount = 0;

	Exception error;

    GameData[] defaultGames;

    GameDataManager.DownloadedGameModel[] saved;

    #endregion


    public bool IsLoadingDone()
    {
        // A stored error ends loading regardless of the counters; a failing game coroutine exits
        // without decrementing the count, so this is the only way it reports done.
        return (done && gameAssetBundleCount==0) || GetLoadingError() != null;
    }
    public Exception GetLoadingError()
	{
        return error;
    }

    public float TotalProgress
    {
        get
        {
            if (TotalBundle == 0) { return 0f; }
            // Counts finished bundles plus the fraction of the current one: 3 done of 10, with the
            // current one at 0.5, gives 0.35.
            return Mathf.Clamp01((doneBundles.Count + Mathf.Clamp01(currentProgress)) / TotalBundle);
        }
    }

    void Awake()
    {
        fastProgress.SetLabelLocked(true);
        fastProgress.enabled = false;

        defaultGames = GameDataManager.Instance.GetDefaultGames();

        saved = GameDataManager.Instance.GetLoaded();

        gameAssetBundleCount = -1;

        // The event is static, hence the unsubscribe in OnDestroy, so the manager does not call a
        // destroyed loader.
        AssetBundleManager.ProgressUpdated += AssetBundleManager_ProgressUpdated;
    }

    void Update()
    {
        var progress = GetProgress();

        // GetProgress returns -1 until any operation has progress, so nothing is pushed before the
        // first byte. The first real change also marks the download as started and unlocks the
        // percent label.
        if (progress > -1f && Math.Abs(progress - currentProgress) > Mathf.Epsilon)
        {
            DownloadStarted = true;

            fastProgress.SetLabelLocked(false);
            fastProgress.SetProgress(progress);
        }

        currentProgress = progress;

        if (DownloadStarted)
        {
            UpdateProgressText();
        }
    }

    void OnDestroy()
    {
        AssetBundleManager.ProgressUpdated -= AssetBundleManager_ProgressUpdated;
    }

    void AssetBundleManager_ProgressUpdated(string bundleName, UnityWebRequest request)
    {
        if (pendingBundles!=null && request!=null && pendingBundles.TryGetValue(bundleName, out var loadOp))
        {
            // This tiny default keeps the size test below false when no Content-Length header is
            // present.
            var totalSize = 0.00001f;
            if (request.GetResponseHeaders()!=null && request.GetResponseHeaders().Count > 0 && request.GetResponseHeader("Content-Length")!=null)
            {
                // Converts bytes to megabytes: a Content-Length of 5242880 gives 5.0, and at
                // download progress 0.4 the label reads "2.00/05.00 Mb".
                totalSize = float.Parse(request.GetResponseHeader("Content-Length")) / 1048576f;
            }
            float dwSize = (totalSize * request.downloadProgress);
            // Over one megabyte, the size text replaces the percent label by locking it; smaller
            // downloads keep showing the percent.
            if (totalSize > 1)
            {
                fastProgress.SetLabelLocked(true);
                progressText.text = $"{dwSize.ToString("0.00", CultureInfo.InvariantCulture)}/{totalSize.ToString("00.00", CultureInfo.InvariantCulture)} Mb";
            }
            else
            {
                fastProgress.SetLabelLocked(false);
            }
            loadOp.SetProgress(request.downloadProgress);
        }
    }
    void Init()
    {
        // Game coroutines call this too, so starting a game download clears done until the last
        // game finishes.
        done                = false;
        currentProgress     = 0f;
        fastProgress.enabled = true;
    }

    public void StartLoading()
    {
        SetupAssetBundleServer();

        StartCoroutine(LoadProcess());
    }

    void SetupAssetBundleServer()
    {
        AssetBundleManager.SetSourceAssetBundleURL("https://assets.example/assetBundle/");
    }

    IEnumerator LoadProcess()
    {
        yield return DownloadMainAssets();

        // Main downloads end by setting done, either normally or through an error; the game phase
        // starts only after that.
        yield return new WaitUntil(()=> done);

        DownloadGames();

        // Waits for every game coroutine to count down; with no default or saved games the count
        // is set to zero and this passes at once.
        yield return new WaitUntil(() => gameAssetBundleCount == 0);
    }


    internal void Unload()
    {
        AssetBundleManager.UnloadAssetBundle("tk_scene");
    }


    IEnumerator DownloadMainAssets()
	{
		Init();

        yield return new WaitUntil(() => Caching.ready);

		var initOp = AssetBundleManager.Initialize();

		yield return initOp;

		while (initOp != null && !initOp.IsDone())
		{
			yield return null;
		}

        if (initOp!=null && !string.IsNullOrEmpty(initOp.DownloadError))
        {
            ReportError(ErrorFormating(initOp.DownloadError));
            yield break;
        }

		allBundles					= defaultBundles;

		AssetBundleManager manager = null;

		if (initOp != null)
		{
			var manifest = initOp.GetAsset<AssetBundleManifest>();

			allBundles = manifest.GetAllAssetBundles();

            manager = initOp.manager;
        }

		TotalBundle = allBundles.Length;

		foreach (var bundleName in allBundles)
		{
			AssetBundleLoadAssetOperation loadOp;

			// Bundles whose names end in "_scene" are loaded as scenes; every other bundle is
			// loaded as GameObject assets.
			if (bundleName.EndsWith("_scene", StringComparison.Ordinal))
			{
				loadOp = AssetBundleManager.LoadSceneFromBundle(bundleName, "null", manager);
			}
			else
			{
				loadOp = AssetBundleManager.LoadAssetAsync(bundleName, null, manager, typeof(GameObject));
			}

			pendingBundles[bundleName] = loadOp;

			// Loads one bundle at a time: the next download starts only after this one completes.
			yield return loadOp;

            if (!string.IsNullOrEmpty(loadOp.DownloadError))
            {
               ReportError(ErrorFormating(loadOp.DownloadError));
               yield break;
            }
			doneBundles.Add(bundleName);
		}

        yield return new WaitForSeconds(0.2f);

		done = true;
	}

    void DownloadGames()
    {
        // One count per game; each DownloadGameAssets decrements it when all of that game's
        // bundles are loaded.
        gameAssetBundleCount = defaultGames.Length + saved.Length;

        // All game coroutines run together and share allBundles, TotalBundle and both bundle
        // collections.
        foreach (var g in defaultGames)
        {
            StartCoroutine(DownloadGameAssets(g._id,g.assetUrl,g.assetVersion));
        }

        foreach (var s in saved)
        {
            StartCoroutine(DownloadGameAssets(s.id, s.assetUrl, s.assetVersion));
        }

    }

    IEnumerator DownloadGameAssets(string id,string url,int version)
    {
        Init();

        // Prefixes the version as a folder: version 3 with url "games/a" becomes "3/games/a".
        string newUrl = version + "/" + url;

        var initOp = AssetBundleManager.Initialize(newUrl);

        yield return initOp;

        while (initOp != null && !initOp.IsDone())
        {
            yield return null;
        }

        if (initOp != null && !string.IsNullOrEmpty(initOp.DownloadError))
        {
            ReportError(ErrorFormating(initOp.DownloadError));
            yield break;
        }

        allBundles = defaultBundles;

        AssetBundleManager manager = null;

        AssetBundleManifest manifest = null;

        if (initOp != null)
        {
            manifest = initOp.GetAsset<AssetBundleManifest>();

            allBundles = manifest.GetAllAssetBundles();

            manager = initOp.manager;
        }

        // Adds this game's bundles to the total, so the progress denominator grows as each game
        // manifest arrives.
        TotalBundle += allBundles.Length;

        if (manager != null)
        {
            manager.VersionFolderName = version.ToString();
        }

        foreach (var bundleName in allBundles)
        {
            var savedVersion = GameDataManager.Instance.SavedVersion(id);

            // Only when a lower version was saved before (a saved version above zero) does it
            // clear any cached copy matching this manifest's hash for the bundle before loading
            // it.
            if (version > savedVersion && savedVersion>0)
            {
                var bundleUrl = AssetBundleManager.BaseDownloadingURL + bundleName;
                
                if (Caching.IsVersionCached(bundleUrl, manifest.GetAssetBundleHash(bundleName)))
                {
                    var cleared = Caching.ClearCachedVersion(bundleUrl, manifest.GetAssetBundleHash(bundleName));
                    if (cleared)
                    {
                        Debug.Log("<color=blue>Cache cleaned : " + bundleUrl+"</color>");
                    }
                }
                else
                {
                    Debug.Log("<color=red>No cache for "+bundleUrl+"</color>");
                }
            }

            AssetBundleLoadAssetOperation loadOp;

            if (bundleName.EndsWith("_scene", StringComparison.Ordinal))
            {
                loadOp = AssetBundleManager.LoadSceneFromBundle(bundleName, "_scene", manager);
            }
            else
            {
                loadOp = AssetBundleManager.LoadAssetAsync(bundleName, null, manager, typeof(GameObject));
            }

            pendingBundles[bundleName] = loadOp;

            yield return loadOp;

            if (!string.IsNullOrEmpty(loadOp.DownloadError))
            {
                ReportError(ErrorFormating(loadOp.DownloadError));
                yield break;
            }
            doneBundles.Add(bundleName);
        }

        // The game's version is saved only after all its bundles have loaded; an error exits
        // earlier without saving.
        GameDataManager.Instance.SaveGameVersion(id);

        yield return new WaitForSeconds(0.2f);

        gameAssetBundleCount--;

        // The last game to finish sets done again, after Init cleared it when the game downloads
        // started.
        if (gameAssetBundleCount == 0)
        {
            done = true;
        }
    }

    public float GetProgress()
    {
        if (TotalBundle == 0) { return 0f; }
        var p = 0f;
        var n = 0;
        foreach (var pair in pendingBundles)
        {
            var loadOp = pair.Value;
            // Only operations with progress above zero count; with none, -1 tells Update there is
            // nothing to show yet.
            if (loadOp.Progress > 0f)
            {
                n++;
                p+= loadOp.Progress;
            }
        }

        if (n == 0) { return -1f; }

        // Divides by all bundles, not just the started ones: two operations at 1.0 and 0.5 out of
        // 4 bundles give 0.375.
        return p/TotalBundle;
    }

    public IEnumerator UnpackBundles()
    {
        yield return null;

        foreach (var bundleName in doneBundles)
        {
            yield return StartCoroutine(UnpackBundle(bundleName));
            if (error != null)
                break;
        }
    }

    IEnumerator UnpackBundle(string bundleName)
    {
        string error = "";
        
        var bundle = AssetBundleManager.GetLoadedAssetBundle(bundleName, out error);

        if (!string.IsNullOrEmpty(error))
        {
            this.error = new Exception(error);
            yield break;
        }

        if (bundle == null)
        {
            this.error = new Exception("MissingBundle:" + bundleName);
            yield break;
        }

        foreach (var item in bundle.m_AssetBundle.GetAllAssetNames())
        {
        }

        yield return null;
    }

    void UpdateProgressText()
    {
        if (TotalBundle == 0)
        {
            progressText.text = "";
            return;
        }

        var n = doneBundles.Count;
        if (n == prevLoadedCount) { return; }
        prevLoadedCount = n;

        // Tweens the shown count up to n over bundleIncreaseDuration, printing text in the "3/10"
        // style at each step.
        DOTween.To(() => currentBundle, value =>
                                        {
                                            currentBundle = value;
                                            progressText.text = $"{currentBundle}/{TotalBundle}";

                                        }, n, bundleIncreaseDuration);
    }

    string ErrorFormating(string message)
    {
        var eMessage = message;
        eMessage = eMessage.Replace(AssetBundleManager.BaseDownloadingURL, "server/");

        var strArr = eMessage.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

        if (strArr.Length > 1)
        {
            // Keeps only the text after the first colon: "Error: timeout" becomes " timeout"; with
            // no colon the message is returned whole.
            eMessage = strArr[1];
        }

        return eMessage;
    }

    void ReportError(string error)
	{
        // Resets the manager, stores the error and sets done, which releases the waits in
        // LoadProcess and makes IsLoadingDone true.
        AssetBundleManager.Reset();
		this.error = new Exception(error);
		done       = true;
	}

    void ILoadingOperation.Init()
    {
        fastProgress.SetLabelLocked(false);

        fastProgress.InitProgress(0f);
    }
}
