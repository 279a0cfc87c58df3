// Stand-in for the Unity engine (Unity is the host and cannot run here): AssetBundle, AssetBundleManifest, AssetBundleRequest.
// A bundle file is UTF-8 JSON (see the contract): its name, whether it holds scenes, the scene paths, its assets
// (a GameObject asset is a prefab layout) and, for the manifest bundle, the manifest of all bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private const string ManifestAsset = "assetbundlemanifest";

        private readonly Dictionary<string, JObject> assets = new Dictionary<string, JObject>();
        private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private string[] scenes = new string[0];
        private bool streamedScenes;
        private JObject manifest;

        public bool isStreamedSceneAssetBundle
        {
            get { return streamedScenes; }
        }

        public string[] GetAllScenePaths()
        {
            return scenes.ToArray();
        }

        public string[] GetAllAssetNames()
        {
            return assets.Keys.ToArray();
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            if (name == null)
            {
                throw new NullReferenceException("The input asset name cannot be null.");
            }
            if (name.Length == 0)
            {
                throw new ArgumentException("The input asset name cannot be empty.");
            }
            if (type == null)
            {
                throw new NullReferenceException("The input type cannot be null.");
            }
            AssetBundleRequest request = new AssetBundleRequest(Asset(name, type));
            Host.Post(() =>
            {
                request.progressValue = 1f;
                request.done = true;
            });
            return request;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return LoadAssetAsync(name, typeof(T));
        }

        // Unload(true) also destroys the assets loaded from the bundle.
        public void Unload(bool unloadAllLoadedObjects)
        {
            foreach (string scene in scenes)
            {
                SceneManager.bundleScenes.Remove(scene);
                SceneManager.bundleScenes.Remove(Path.GetFileNameWithoutExtension(scene));
            }
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in loaded.Values)
                {
                    Destroy(asset);
                }
            }
            // The bundle here still answers LoadAssetAsync after Unload and builds its assets
            // anew. In Unity an unloaded bundle can load nothing more.
            loaded.Clear();
        }

        // The bundle in a downloaded file; null when the data is not a bundle.
        internal static AssetBundle Load(byte[] data, string url)
        {
            JObject json;
            try
            {
                json = JObject.Parse(Encoding.UTF8.GetString(data ?? new byte[0]));
            }
            catch (Exception)
            {
                return null;
            }
            AssetBundle bundle = new AssetBundle();
            bundle.name = (string)json["name"] ?? Path.GetFileName(url);
            bundle.streamedScenes = (bool?)json["isStreamedSceneAssetBundle"] ?? false;
            bundle.scenes = (json["scenes"] as JArray)?.Select(s => (string)s).ToArray() ?? new string[0];
            foreach (JProperty asset in (json["assets"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
            {
                bundle.assets[asset.Name.ToLowerInvariant()] = asset.Value as JObject ?? new JObject();
            }
            bundle.manifest = json["manifest"] as JObject;
            if (bundle.manifest != null && !bundle.assets.ContainsKey(ManifestAsset))
            {
                bundle.assets[ManifestAsset] = new JObject { ["type"] = "AssetBundleManifest" };
            }
            // SceneManager can load a scene of a loaded bundle by its name or its path.
            foreach (string scene in bundle.scenes)
            {
                SceneManager.bundleScenes.Add(scene);
                SceneManager.bundleScenes.Add(Path.GetFileNameWithoutExtension(scene));
            }
            return bundle;
        }

        // By full path or by file name without extension, ignoring case (as Unity finds bundle assets).
        private Object Asset(string name, Type type)
        {
            string key = name.ToLowerInvariant();
            if (!assets.ContainsKey(key))
            {
                key = assets.Keys.FirstOrDefault(k => Path.GetFileNameWithoutExtension(k) == key);
            }
            if (key == null)
            {
                return null;
            }
            if (!loaded.TryGetValue(key, out Object asset))
            {
                asset = Create(key, assets[key]);
                loaded[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        private Object Create(string key, JObject entry)
        {
            string type = (string)entry["type"] ?? "";
            string assetName = Path.GetFileNameWithoutExtension(key);
            Object asset;
            switch (type)
            {
                case "GameObject":
                    asset = Layouts.Build((JObject)entry["layout"] ?? new JObject { ["name"] = assetName });
                    return asset;
                case "TextAsset":
                    asset = new TextAsset((string)entry["text"] ?? "");
                    break;
                // A texture here is always 1×1 with no pixels from the bundle, and an audio or
                // video clip holds no media. Unity loads the stored image and clip data.
                case "Texture2D":
                    asset = new Texture2D(1, 1);
                    break;
                case "AudioClip":
                    asset = new AudioClip();
                    break;
                case "VideoClip":
                    asset = new VideoClip();
                    break;
                case "AssetBundleManifest":
                    asset = new AssetBundleManifest(manifest ?? new JObject());
                    break;
                default:
                    asset = new Sprite();
                    break;
            }
            asset.name = assetName;
            return asset;
        }
    }

    public class AssetBundleManifest : Object
    {
        private readonly JObject bundles;

        internal AssetBundleManifest(JObject bundles)
        {
            this.bundles = bundles;
        }

        public string[] GetAllAssetBundles()
        {
            return bundles.Properties().Select(p => p.Name).ToArray();
        }

        // An unknown bundle has the all-zero hash, as in Unity.
        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return Hash128.Parse((string)bundles[assetBundleName]?["hash"]);
        }

        // Direct and indirect dependencies.
        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> all = new List<string>();
            Queue<string> next = new Queue<string>(Direct(assetBundleName));
            while (next.Count > 0)
            {
                string name = next.Dequeue();
                if (name != assetBundleName && !all.Contains(name))
                {
                    all.Add(name);
                    foreach (string dependency in Direct(name))
                    {
                        next.Enqueue(dependency);
                    }
                }
            }
            return all.ToArray();
        }

        private IEnumerable<string> Direct(string assetBundleName)
        {
            return (bundles[assetBundleName]?["dependencies"] as JArray)?.Select(d => (string)d) ?? Enumerable.Empty<string>();
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        private readonly Object loadedAsset;

        internal AssetBundleRequest(Object asset)
        {
            loadedAsset = asset;
        }

        // Available at once: in Unity, reading asset before isDone finishes the load on the spot.
        public Object asset
        {
            get { return loadedAsset; }
        }
    }
}
