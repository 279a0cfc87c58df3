/*
 * Downloads asset bundles and keeps the loaded AssetBundle objects in a dictionary keyed by URL
 * concatenated with version. UseCacheOrDownload is a coroutine that skips the request when a live
 * bundle is already stored. Otherwise it requests the bundle through Unity's cache, using a
 * Hash128 computed from that same key, and stores the result under the key. GetAssetBundle and
 * Unload look entries up by the key, and GameConfig builds the same key, hash and query-string URL
 * from its own fields.
 */
using AssetBundles;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Valralix.Core
{
    public class AssetBundlesManager
    {
        /// <summary>
        /// One stored download: source URL, version and the loaded bundle, which Unload sets to
        /// null before removing the entry.
        /// </summary>
        public class AssetBundleData
        {
            public string url; 
            public AssetBundle assetBundle; 
            public uint version;
            public AssetBundleData(string urlToDown, uint versionToDown)
            {
                url = urlToDown;
                version = versionToDown; 
            }
        }

        /// <summary>
        /// Holds the request of the download in progress; Cancel disposes it and sets it to null,
        /// so it expects a download to be running.
        /// </summary>
        public UnityWebRequest DownloadRequest { get; private set; }
        public UnityWebRequest LoadFromCacheRequest { get; private set; }

        readonly Dictionary<string, AssetBundleData> cachedDownloadedAssetBundlesInfo = new Dictionary<string, AssetBundleData>();
        [Serializable]
        public class GameConfig
        { 
            public readonly string GameID = "Ntpp";
            public string GameBundleUrl;
            public uint Version;

            /// <summary>
            /// Same hash UseCacheOrDownload computes for this URL and version, because both hash
            /// the url + version string.
            /// </summary>
            public Hash128 GetHash() 
            {
                return Hash128.Compute(BundleName());
            }
            public string BundleName()
            {
               return GameBundleUrl + Version; 
            }
            /// <summary>
            /// Version is sent as a query string, the same form UseCacheOrDownload requests.
            /// </summary>
            public string GetUrl()
            {
                return $"{GameBundleUrl}?{Version}";
            }
        }

        public AssetBundlesManager()
        {
           
            cachedDownloadedAssetBundlesInfo = new Dictionary<string, AssetBundleData>();
        }

        public AssetBundle GetAssetBundle(string key) 
        {
            if (cachedDownloadedAssetBundlesInfo.TryGetValue(key, out var value))
            {
                return value.assetBundle;
            }
            return null;
        }

        internal void Cancel()
        {
            DownloadRequest.Dispose();
            DownloadRequest = null;
        }

        /// <summary>
        /// If the key is stored with a live bundle, the coroutine ends with no request; if stored
        /// with a null bundle, the entry is dropped and the bundle is downloaded again.
        /// </summary>
        public IEnumerator UseCacheOrDownload(string url, uint version)
        {
            string bundleKey = url + version;
            bool isDownload = true;
            if (cachedDownloadedAssetBundlesInfo.ContainsKey(bundleKey))
            {
                var assetBundle = GetAssetBundle(bundleKey);
                Debug.Log($"Error: there is already in Cache: {bundleKey}");
                if (null == assetBundle)
                {
                    cachedDownloadedAssetBundlesInfo.Remove(bundleKey);
                }
                else
                {
                    isDownload = false;
                }
            }

            if (!isDownload) yield break;

            string fullUrl = string.Format("{0}?{1}", url, version);
            // The cache hash comes from url + version, so a new version number makes Unity treat
            // it as a different cached bundle; CRC 0 skips the CRC check.
            Hash128 hash = Hash128.Compute(bundleKey);
            Debug.Log($"Start to download: {fullUrl}");
            // The using block disposes the request when the block ends, while the DownloadRequest
            // property still points to it.
            using (DownloadRequest = UnityWebRequestAssetBundle.GetAssetBundle(fullUrl, hash, 0))
            {
                yield return DownloadRequest.SendWebRequest();
                // Null here means Cancel cleared the property during the yield; the coroutine then
                // only logs whether the cache holds the bundle and stops.
                if (null==DownloadRequest)
                {
                    Debug.Log($"Cache?");
                    if (Caching.ready && Caching.IsVersionCached(url, hash))
                    {
                        Debug.Log($"Cache use.. ");
                    }
                    yield break;
                } 
                // On failure nothing is stored, so a later call for the same key tries the
                // download again.
                if (DownloadRequest.isNetworkError || DownloadRequest.isHttpError)
                {
                    Debug.Log($"Download ab error: \n{DownloadRequest.error}");
                }
                else
                {
                    AssetBundleData abcache = new AssetBundleData(url, version) 
                    { 
                        assetBundle = DownloadHandlerAssetBundle.GetContent(DownloadRequest) 
                    };
                    cachedDownloadedAssetBundlesInfo.Add(bundleKey, abcache);
                }
            }



        }

        /// <summary>
        /// Unloads the bundle, passing unloadAll on to AssetBundle.Unload to decide whether its
        /// loaded objects go too, then removes the entry so the next UseCacheOrDownload requests it
        /// again.
        /// </summary>
        public void Unload(string url, long version, bool unloadAll)
        {
            string key = url + version;
            if (cachedDownloadedAssetBundlesInfo.TryGetValue(key, out var value))
            {
                value.assetBundle.Unload(unloadAll); 
                value.assetBundle = null;
                cachedDownloadedAssetBundlesInfo.Remove(key);
            }

        }
        public void Unload(GameConfig config, bool unloadAll) 
        {
            // The uint version widens to long and prints the same digits, so the key matches the
            // one UseCacheOrDownload stored.
            Unload(config.GameBundleUrl, config.Version, unloadAll);
        }

        public void Unload()
        {

        }

        /// <summary>
        /// Points at a localhost folder named after the platform from AssetBundles.Utility, with
        /// version 1.
        /// </summary>
        public GameConfig CreateNtppLobbySceneConfig()
        {
            string url = $"http://localhost/{AssetBundles.Utility.GetPlatformName()}/ntpp";
            uint version = 1;
            return CreateConfig(url, version);
        }

        public GameConfig CreateConfig(string customUrl, uint version = 1)
        {
            return new GameConfig()
            {
                GameBundleUrl = customUrl,
                Version = version
            };
        }

    }
}
