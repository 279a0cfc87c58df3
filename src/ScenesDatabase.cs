/*
 * Caches one scene path per asset bundle, keyed by bundle name, by loading each bundle and reading
 * the scene paths it contains.
 */
using AssetBundles;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class ScenesDatabase
{

    static Dictionary<string, string> scenesDict;
    /// <summary>
    /// Runs once per process, since later calls find the dictionary already built. Only the first
    /// scene path of each bundle is kept.
    /// </summary>
    public static IEnumerator LoadDatabase(List<string> packages, AssetBundleManager manager)
    {
        if (scenesDict == null)
        {
            scenesDict = new Dictionary<string, string>();
            foreach (string bundleName in packages)
            {
                var op = AssetBundleManager.LoadSceneFromBundle(bundleName, "null", manager);
                yield return op;
                string error = "";
                // A bundle that did not load is skipped, and no entry is added for it.
                LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(bundleName, out error);
                if (bundle != null)
                {
                    string[] scenePaths = bundle.m_AssetBundle.GetAllScenePaths();
                    string scenePath = scenePaths[0];
                    scenesDict.Add(bundleName, scenePath);
                    Debug.Log(string.Format("{0} added to {1}", scenePath, bundleName));
                }
                // Waits one frame before moving on to the next bundle.
                yield return null;
            }
            loaded = true;
        }
    }

    static bool loaded = false;
}
