/*
 * Downloads all asset bundles of one game through AssetBundleManager and reports progress.
 * StartLoading subscribes to ProgressUpdated and starts DownloadRoutineBody on CoroutineHandler.
 * The routine loads the manifest, then loads each listed bundle in turn, keeping its operation in
 * pendingBundles and its name in doneBundles once finished. The owner must call Update each frame
 * to push progress to the FastProgressBar, and poll IsLoadingDone and GetLoadingError to learn the
 * outcome. On success or error, Destroy unsubscribes the handler and clears the routine handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using Valralix.Models;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using Utilities;

namespace Valralix.Core
{
    public class RemoteGameLoader : ILoadingOperation
    {
        public string GameId { get { return gameId; } }
        private string assetUrl;
        private readonly string gameId;
        private readonly GameData gameData;
        
        /// <summary>
        /// Used only when there is no manifest operation; it is empty, so TotalBundle becomes 0 and
        /// the progress values read 0.
        /// </summary>
        public static string[] defaultBundles = new string[] { };

        /// <summary>
        /// Invoked once after every bundle has loaded, before the game version is saved.
        /// </summary>
        [NonSerialized] 
        public readonly UnityEvent DownloadFinished = new UnityEvent();

        private string bundleToLoad;

        [HeaderAttribute("UI")]
        [NonSerialized] 
        private FastProgressBar fastProgress;

        /// <summary>
        /// Last value from GetProgress, which can be -1 when no bundle has reported progress.
        /// </summary>
        private float currentProgress = 0f;
        /// <summary>
        /// Tweened by DOTween toward doneBundles.Count in UpdateProgressText.
        /// </summary>
        private int currentBundle = 0;
        private bool done;

        private Coroutine downloadingRoutine;
        internal void SetBundleToLoad(string bundleName)
        {
            this.bundleToLoad = bundleName;
        }

        public float TotalBundle { get; private set; }
        public bool DownloadStarted { get; private set; }

        /// <summary>
        /// True after success or failure; callers tell the two apart with GetLoadingError.
        /// </summary>
        public bool IsLoadingDone()
        {
            return done || GetLoadingError() != null;
        }

        private string[] allBundles;

        /// <summary>
        /// Entries are never removed, so finished bundles keep counting in GetProgress.
        /// </summary>
        private Dictionary<string, AssetBundleLoadAssetOperation> pendingBundles = new Dictionary<string, AssetBundleLoadAssetOperation>();
        private List<string> doneBundles = new List<string>();
        private Exception error;
        /// <summary>
        /// Starts at -1 so the first UpdateProgressText call also runs when zero bundles are done.
        /// </summary>
        private int prevLoadedCount = -1;
        private float bundleIncreaseDuration = 0.2f;

        public RemoteGameLoader() { }
        public RemoteGameLoader(GameData gameData)
        {
            gameId = gameData._id;
            this.gameData = gameData;
        }

        public void SetGameUrl(string assetUrl)
        {
            this.assetUrl = assetUrl;
        }

        internal void SetProgressBar(FastProgressBar progressBar)
        {
            fastProgress = progressBar;
        }

        /// <summary>
        /// Progress is reset only while no download has reported yet; done is cleared so a
        /// restarted load is not seen as finished.
        /// </summary>
        void Start()
        {
            if (!DownloadStarted)
                currentProgress = 0;

            done = false;
        }
        
        /// <summary>
        /// A -1 result never reaches the bar. Example: progress moving from 0 to 0.25 sets
        /// DownloadStarted and shows 0.25 on the bar.
        /// </summary>
        public void Update()
        {
            float newProgress = GetProgress();
            if (newProgress > -1 && Math.Abs(newProgress - currentProgress) > Mathf.Epsilon)
            {
                DownloadStarted = true;
                if (fastProgress != null)
                {
                    fastProgress.SetLabelLocked(true);
                    fastProgress.SetProgress(newProgress);
                }
            }
            currentProgress = newProgress;
            if (DownloadStarted)
                UpdateProgressText();
        }

        public void UnSubscribeProgressUpdate()
        {
            AssetBundleManager.ProgressUpdated -= AssetBundleManager_ProgressUpdated;
        }
        
        /// <summary>
        /// Clearing downloadingRoutine lets StartLoading start a new routine later.
        /// </summary>
        void Destroy()
        {
            AssetBundleManager.ProgressUpdated -= AssetBundleManager_ProgressUpdated;
            downloadingRoutine = null;
        }
        
        /// <summary>
        /// Forwards download progress only for bundles registered in pendingBundles; events for any
        /// other name, such as the manifest, are ignored.
        /// </summary>
        void AssetBundleManager_ProgressUpdated(string bundleName, UnityWebRequest request)
        {
            if (pendingBundles != null && pendingBundles.TryGetValue(bundleName, out var loadOp))
                loadOp.SetProgress(request.downloadProgress);
        }

        /// <summary>
        /// Acts only while a routine is running with at least one bundle registered. done and error
        /// are left unchanged, so IsLoadingDone stays false after a cancel.
        /// </summary>
        internal void CancelDownload()
        {
            if (!done && pendingBundles != null && pendingBundles.Count > 0 && downloadingRoutine != null)
            {
                CoroutineHandler.instance.StopCoroutine(downloadingRoutine);
                TotalBundle = 0;
                AssetBundleManager.CancelDownload();
                Destroy();
            }
        }

        /// <summary>
        /// Reads gameData, so it needs the GameData constructor; assetUrl is rebuilt from the
        /// game's asset version and URL, replacing any value from SetGameUrl.
        /// </summary>
        IEnumerator DownloadRoutineBody()
        {
            AssetBundleManager.SetSourceAssetBundleURL("https://assets.example/assetBundle/");
            assetUrl = gameData.assetVersion + "/" + gameData.assetUrl;
            AssetBundleLoadManifestOperation initOp = AssetBundleManager.Initialize(assetUrl);
            yield return initOp;
            // Waits until the manifest operation reports done, in case yielding it returned
            // earlier.
            while (initOp != null && !initOp.IsDone())
                yield return null;

            if (initOp != null && !string.IsNullOrEmpty(initOp.DownloadError))
            {
                ReportError(ErrorFormating(initOp.DownloadError));
                yield break;
            }

            allBundles = defaultBundles;
            AssetBundleManager manager = null;
            if (initOp != null)
            {
                AssetBundleManifest manifest = initOp.GetAsset<AssetBundleManifest>();
                allBundles = manifest.GetAllAssetBundles();
                manager = initOp.manager;
            }
            
            // Sets the divisor used by GetProgress, TotalProgress and UpdateProgressText.
            TotalBundle = allBundles.Length;
            if (manager != null)
            {
                manager.VersionFolderName = gameData.assetVersion.ToString();
            }
            for (int i = 0; i < allBundles.Length; i++)
            {
                string bundleName = allBundles[i];
                AssetBundleLoadAssetOperation loadOp = null;
                // Names ending in "_scene" are loaded as scenes; all others are loaded as
                // GameObject assets.
                if (bundleName.EndsWith("_scene", StringComparison.Ordinal))
                {
                    loadOp = AssetBundleManager.LoadSceneFromBundle(bundleName, "_scene", manager);
                }
                else
                {
                    loadOp = AssetBundleManager.LoadAssetAsync(bundleName, null, manager, typeof(GameObject));
                }

                // Registered before yielding so progress events for this bundle find its
                // operation.
                pendingBundles[bundleName] = loadOp;
                yield return loadOp;
                // The first failing bundle ends the routine; later bundles are never tried, and
                // names already in doneBundles stay there.
                if (!string.IsNullOrEmpty(loadOp.DownloadError))
                {
                    ReportError(ErrorFormating(loadOp.DownloadError));
                    yield break;
                }
                doneBundles.Add(bundleName);
            }


            yield return new WaitForSeconds(0.2f); // wait a bit to make progress bar looks complete
            
            DownloadFinished?.Invoke();
            // The game version is saved only after the full download has finished.
            GameDataManager.Instance.SaveGameVersion(gameId); // version added after finish downloaded.
            done = true;
            Destroy();
        }

        /// <summary>
        /// Sums Progress over operations that have started and divides by the total bundle count.
        /// Example: 4 bundles, ops at 1.0 and 0.5 give 1.5 / 4 = 0.375. Returns -1 when no
        /// operation has started, and Update skips that value.
        /// </summary>
        public float GetProgress()
        {
            if (TotalBundle == 0)
                return 0f;

            var bundleProgresses = 0f;
            var pendingCount = 0;
            foreach (var entity in pendingBundles)
            {
                var op = entity.Value;
                if (op.Progress > 0)
                {
                    pendingCount++;
                    bundleProgresses += op.Progress;
                }
            }

            if (pendingCount == 0)
                return -1;

            return bundleProgresses / TotalBundle;
        }

        
        /// <summary>
        /// Starts a tween of currentBundle toward the done count over bundleIncreaseDuration, only
        /// when that count has changed.
        /// </summary>
        void UpdateProgressText()
        {
            if (TotalBundle == 0)
                return;
            
            int loadedCount = doneBundles.Count;
            if (loadedCount == prevLoadedCount)
                return;

            prevLoadedCount = loadedCount;
            DOTween.To(() => currentBundle, value => currentBundle = value, loadedCount, bundleIncreaseDuration);
            
        }

        public void StartLoading()
        {
            // An empty assetUrl is only logged; loading still goes ahead.
            if (string.IsNullOrEmpty(assetUrl))
            {
                ConsoleLog.Error("game ID empty or gamecardView not set");
            }

            Start();
            AssetBundleManager.ProgressUpdated += AssetBundleManager_ProgressUpdated;
            // A routine already running is not started twice.
            if (downloadingRoutine == null)
                downloadingRoutine = CoroutineHandler.instance.StartCoroutine(DownloadRoutineBody());
        }

        public Exception GetLoadingError()
        {
            return error;
        }

        /// <summary>
        /// Done bundles plus the clamped current progress, over the total. Example: 2 of 4 done and
        /// currentProgress 0.375 give 2.375 / 4 ≈ 0.59; a currentProgress of -1 counts as 0.
        /// </summary>
        public float TotalProgress
        {
            get
            {
                if (TotalBundle == 0)
                    return 0f;
                float total = doneBundles.Count + Mathf.Clamp01(currentProgress);
                return Mathf.Clamp01(total / TotalBundle);
            }
        }

        /// <summary>
        /// Replaces the base download URL with "server/", then keeps only the second
        /// colon-separated piece. Example: "Error: x: y" becomes " x"; text without a colon is
        /// returned whole.
        /// </summary>
        string ErrorFormating(string message)
        {
            string error = message;
            error = error.Replace(AssetBundleManager.BaseDownloadingURL, "server/");
            string[] parts = error.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length > 1)
            {
                error = parts[1];
            }

            return error;
        }

        private void ReportError(string error)
        {
            // Resets AssetBundleManager before the error is recorded. Setting done lets
            // IsLoadingDone end the wait, and Destroy lets StartLoading run the routine again.
            AssetBundleManager.Reset();
            this.error = new Exception(error);
            done = true;
            Destroy();
        }

        public void Init()
        {
            
        }
    }
}
