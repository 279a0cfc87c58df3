/*
 * Static cache of prefabs loaded from asset bundles and looked up by prefab name; lookups return
 * null until loading has added an entry.
 */
using AssetBundles;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class PrefabsDatabase
{

    /// <summary>
    /// Stays null until LoadDatabase starts, and is filled while that coroutine runs.
    /// </summary>
    private static Dictionary<string, GameObject> prefabsDict;

    private static bool m_Loaded = false;


    internal static GameObject GetPrefab(string prefabName)
    {
        if (prefabsDict != null)
        {
            GameObject _value;
            if (prefabsDict.TryGetValue(prefabName, out _value))
                return _value;
            else
                return null;
        }
        return null;
    }

    /// <summary>
    /// Runs once, because the dictionary is created on the first call and later calls skip the
    /// body. From each bundle it loads the asset named PrefabeImage and keys it by the prefab's own
    /// name, so two bundles whose prefabs share a name make Dictionary.Add throw.
    /// </summary>
    public static IEnumerator LoadDatabase(List<string> packages, AssetBundleManager manager)
    {
        if (prefabsDict == null)
        {
            prefabsDict = new Dictionary<string, GameObject>();
            foreach (string bundleName in packages)
            {
                var op = AssetBundleManager.LoadAssetAsync(bundleName, "PrefabeImage", manager, typeof(GameObject));
                yield return CoroutineHandler.StartStaticCoroutine(op);
                var _prefab = op.GetAsset<GameObject>();
                if (_prefab != null)
                {
                    Debug.Log("added prefab: " + _prefab.name);
                    prefabsDict.Add(_prefab.name, _prefab);
                }
            }
            m_Loaded = true;
        }
    }
}
