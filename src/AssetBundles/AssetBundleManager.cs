using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Valralix.Models;

namespace AssetBundles
{
    /// <summary>
    /// Downloads asset bundles from BaseDownloadingURL through Unity's cache and keeps them loaded
    /// by name. Initialize gives one manager per manifest: it holds that manifest and the version
    /// folder its bundles sit in. The loaded bundles, the downloads and the operations are shared,
    /// and a hidden object moves every download and operation on once per frame.
    /// </summary>
    public class AssetBundleManager
    {
        static Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        static Dictionary<string, (UnityWebRequest request, string url)> m_DownloadingRequests = new Dictionary<string, (UnityWebRequest request, string url)>();
        static Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
        static Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
        // The hash each bundle was last asked for with (all zero for a manifest bundle).
        static Dictionary<string, Hash128> m_BundleHashes = new Dictionary<string, Hash128>();
        static List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation>();
        // Keyed by manifest bundle name, e.g. "Android" or "3/ntpp" (a game's "<assetVersion>/<assetUrl>").
        static Dictionary<string, AssetBundleManager> m_Managers = new Dictionary<string, AssetBundleManager>();
        static Updater m_Updater;

        AssetBundleLoadManifestOperation m_ManifestOperation;

        AssetBundleManager()
        {
        }

        public AssetBundleManifest AssetBundleManifestObject { get; set; }

        /// <summary>
        /// The folder under BaseDownloadingURL that holds this manifest's bundles; none when empty.
        /// </summary>
        public string VersionFolderName { get; set; }

        public static string BaseDownloadingURL { get; set; }

        /// <summary>
        /// Raised every frame for each bundle being downloaded (the last time on the frame it
        /// finishes), with its request.
        /// </summary>
        public static event System.Action<string, UnityWebRequest> ProgressUpdated;

        /// <summary>
        /// The bundles are looked for under absolutePath/&lt;platform&gt;/.
        /// </summary>
        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            if (!absolutePath.EndsWith("/"))
            {
                absolutePath += "/";
            }

            BaseDownloadingURL = absolutePath + Utility.GetPlatformName() + "/";
        }

        /// <summary>
        /// Loads the platform's manifest bundle.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize()
        {
            return Initialize(Utility.GetPlatformName());
        }

        /// <summary>
        /// Loads the manifest bundle at BaseDownloadingURL + manifestAssetBundleName. The manifest
        /// bundle is not kept in the cache, so a newer manifest is seen on the next run.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
        {
            StartUpdater();

            AssetBundleManager manager;
            if (!m_Managers.TryGetValue(manifestAssetBundleName, out manager))
            {
                manager = new AssetBundleManager();
                m_Managers.Add(manifestAssetBundleName, manager);
            }

            LoadAssetBundleInternal(manifestAssetBundleName, BaseDownloadingURL + manifestAssetBundleName, null);

            var operation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, "AssetBundleManifest", typeof(AssetBundleManifest));
            operation.InitManifestObject(manager);
            manager.m_ManifestOperation = operation;
            m_InProgressOperations.Add(operation);
            return operation;
        }

        /// <summary>
        /// Returns the bundle once it and its dependencies are loaded. Otherwise returns null, with
        /// error set when the bundle or one of its dependencies failed to download.
        /// </summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
            {
                return null;
            }

            LoadedAssetBundle bundle;
            if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                return null;
            }

            string[] dependencies;
            if (!m_Dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                return bundle;
            }

            foreach (var dependency in dependencies)
            {
                if (m_DownloadingErrors.TryGetValue(dependency, out error))
                {
                    return null;
                }

                if (!m_LoadedAssetBundles.ContainsKey(dependency))
                {
                    return null;
                }
            }

            return bundle;
        }

        /// <summary>
        /// Downloads the bundle of the manager's manifest with its dependencies, then loads the
        /// named asset. A null assetName only downloads the bundle.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, AssetBundleManager manager, System.Type type)
        {
            StartUpdater();
            LoadAssetBundle(assetBundleName, manager);

            AssetBundleLoadAssetOperation operation;
            if (assetName == null)
            {
                operation = new AssetBundleDownloadOperation(assetBundleName);
            }
            else
            {
                operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type);
            }

            m_InProgressOperations.Add(operation);
            return operation;
        }

        /// <summary>
        /// Downloads a scene bundle of the manager's manifest; the operation is done once the
        /// bundle is loaded and its scene can be loaded by name.
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadSceneFromBundle(string assetBundleName, string suffix, AssetBundleManager manager)
        {
            StartUpdater();
            LoadAssetBundle(assetBundleName, manager);

            var operation = new AssetBundleLoadStreamedSceneOperation(assetBundleName, suffix, null);
            m_InProgressOperations.Add(operation);
            return operation;
        }

        /// <summary>
        /// Drops one reference; the bundle and its dependencies are unloaded with the last one.
        /// </summary>
        public static void UnloadAssetBundle(string assetBundleName)
        {
            if (!UnloadAssetBundleInternal(assetBundleName))
            {
                return;
            }

            string[] dependencies;
            if (m_Dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                m_Dependencies.Remove(assetBundleName);
                foreach (var dependency in dependencies)
                {
                    UnloadAssetBundleInternal(dependency);
                }
            }
        }

        /// <summary>
        /// Stops every download and the operations waiting for them, and forgets the download
        /// errors, so that the failed bundles are downloaded again when next asked for. Loaded
        /// bundles stay loaded.
        /// </summary>
        public static void Reset()
        {
            CancelDownload();
            m_DownloadingErrors.Clear();
        }

        /// <summary>
        /// Aborts every download in flight and drops the operations waiting for them.
        /// </summary>
        public static void CancelDownload()
        {
            foreach (var download in m_DownloadingRequests.Values)
            {
                download.request.Dispose();
            }

            m_DownloadingRequests.Clear();
            m_InProgressOperations.Clear();
        }

        /// <summary>
        /// True when the manifest of the game's current version ("&lt;assetVersion&gt;/&lt;assetUrl&gt;")
        /// was loaded in this run and every bundle it lists is in the cache with its hash. The flag
        /// is not used (both callers pass false).
        /// </summary>
        public static bool IsPlayable(GameData gameData, bool flag)
        {
            AssetBundleManager manager;
            if (!m_Managers.TryGetValue(gameData.assetVersion + "/" + gameData.assetUrl, out manager))
            {
                return false;
            }

            AssetBundleManifest manifest = manager.GetManifest();
            if (manifest == null)
            {
                return false;
            }

            foreach (var bundleName in manifest.GetAllAssetBundles())
            {
                if (!Caching.IsVersionCached(manager.GetBundleUrl(bundleName), manifest.GetAssetBundleHash(bundleName)))
                {
                    return false;
                }
            }

            return true;
        }

        AssetBundleManifest GetManifest()
        {
            // The manifest operation can report done before its Update has stored the manifest here.
            if (AssetBundleManifestObject != null)
            {
                return AssetBundleManifestObject;
            }

            return m_ManifestOperation.GetAsset<AssetBundleManifest>();
        }

        string GetBundleUrl(string assetBundleName)
        {
            if (string.IsNullOrEmpty(VersionFolderName))
            {
                return BaseDownloadingURL + assetBundleName;
            }

            return BaseDownloadingURL + VersionFolderName + "/" + assetBundleName;
        }

        static void LoadAssetBundle(string assetBundleName, AssetBundleManager manager)
        {
            AssetBundleManifest manifest = manager.GetManifest();

            bool isAlreadyProcessed = LoadAssetBundleInternal(assetBundleName, manager.GetBundleUrl(assetBundleName), manifest);
            if (isAlreadyProcessed)
            {
                // A dependency that failed to download (its error forgotten by Reset) is asked for
                // again with the bundle.
                string[] loadedDependencies;
                if (m_Dependencies.TryGetValue(assetBundleName, out loadedDependencies))
                {
                    foreach (var dependency in loadedDependencies)
                    {
                        if (!m_LoadedAssetBundles.ContainsKey(dependency))
                        {
                            LoadAssetBundleInternal(dependency, manager.GetBundleUrl(dependency), manifest);
                        }
                    }
                }
                return;
            }

            string[] dependencies = manifest.GetAllDependencies(assetBundleName);
            if (dependencies.Length == 0)
            {
                return;
            }

            m_Dependencies[assetBundleName] = dependencies;
            foreach (var dependency in dependencies)
            {
                LoadAssetBundleInternal(dependency, manager.GetBundleUrl(dependency), manifest);
            }
        }

        /// <summary>
        /// Returns true when the bundle is already loaded (one more reference) or downloading;
        /// otherwise starts its download and returns false. A bundle of a manifest is cached with
        /// the manifest's hash for it; a manifest bundle (null manifest) is not cached.
        /// </summary>
        static bool LoadAssetBundleInternal(string assetBundleName, string url, AssetBundleManifest manifest)
        {
            Hash128 hash = manifest != null ? manifest.GetAssetBundleHash(assetBundleName) : new Hash128();

            LoadedAssetBundle bundle;
            if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                if (m_BundleHashes[assetBundleName] == hash)
                {
                    bundle.m_ReferencedCount++;
                    return true;
                }

                // Another version of a bundle of this name (a game's older version) gives way to
                // the one asked for.
                bundle.m_AssetBundle.Unload(false);
                m_LoadedAssetBundles.Remove(assetBundleName);
            }

            if (m_DownloadingRequests.ContainsKey(assetBundleName))
            {
                return true;
            }

            // A new attempt replaces the error of an earlier one.
            m_DownloadingErrors.Remove(assetBundleName);

            UnityWebRequest request;
            if (manifest == null)
            {
                request = UnityWebRequestAssetBundle.GetAssetBundle(url);
            }
            else
            {
                request = UnityWebRequestAssetBundle.GetAssetBundle(url, hash, 0);
            }
            request.SendWebRequest();
            m_DownloadingRequests.Add(assetBundleName, (request, url));
            m_BundleHashes[assetBundleName] = hash;
            return false;
        }

        /// <summary>
        /// Returns true when the last reference went and the bundle was unloaded.
        /// </summary>
        static bool UnloadAssetBundleInternal(string assetBundleName)
        {
            LoadedAssetBundle bundle;
            if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
            {
                return false;
            }

            if (--bundle.m_ReferencedCount > 0)
            {
                return false;
            }

            bundle.m_AssetBundle.Unload(false);
            m_LoadedAssetBundles.Remove(assetBundleName);
            return true;
        }

        static void StartUpdater()
        {
            if (m_Updater == null)
            {
                var go = new GameObject("AssetBundleManager", typeof(Updater));
                m_Updater = go.GetComponent<Updater>();
                Object.DontDestroyOnLoad(go);
            }
        }

        static void UpdateAll()
        {
            foreach (var pair in new List<KeyValuePair<string, (UnityWebRequest request, string url)>>(m_DownloadingRequests))
            {
                string assetBundleName = pair.Key;
                UnityWebRequest request = pair.Value.request;

                ProgressUpdated?.Invoke(assetBundleName, request);

                if (!request.isDone)
                {
                    continue;
                }

                if (request.isNetworkError || request.isHttpError)
                {
                    m_DownloadingErrors[assetBundleName] = string.Format("Failed downloading bundle {0} from {1}: {2}", assetBundleName, pair.Value.url, request.error);
                }
                else
                {
                    AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(request);
                    if (bundle == null)
                    {
                        m_DownloadingErrors[assetBundleName] = string.Format("{0} is not a valid asset bundle.", assetBundleName);
                    }
                    else
                    {
                        m_LoadedAssetBundles[assetBundleName] = new LoadedAssetBundle(bundle) { isManifest = m_Managers.ContainsKey(assetBundleName) };
                    }
                }

                request.Dispose();
                m_DownloadingRequests.Remove(assetBundleName);
            }

            // An operation is dropped when it needs no more Update calls or has finished (a
            // download error finishes it).
            for (int i = 0; i < m_InProgressOperations.Count;)
            {
                var operation = m_InProgressOperations[i];
                if (operation.Update() && !operation.IsDone())
                {
                    i++;
                }
                else
                {
                    m_InProgressOperations.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs UpdateAll every frame, as long as the application runs.
        /// </summary>
        class Updater : MonoBehaviour
        {
            void Update()
            {
                UpdateAll();
            }
        }

        /// <summary>
        /// For LoadAssetAsync with no asset name: done once the bundle and its dependencies are
        /// loaded, or on their download error. It loads no asset.
        /// </summary>
        class AssetBundleDownloadOperation : AssetBundleLoadAssetOperation
        {
            bool m_Loaded;

            public AssetBundleDownloadOperation(string bundleName)
            {
                m_AssetBundleName = bundleName;
            }

            public override T GetAsset<T>()
            {
                return null;
            }

            public override bool Update()
            {
                m_Loaded = GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError) != null;
                return !m_Loaded;
            }

            public override bool IsDone()
            {
                return m_Loaded || m_DownloadingError != null;
            }
        }
    }
}
