/*
 * Base for operations that load one asset, adding a typed GetAsset.
 */
using UnityEngine;

namespace AssetBundles
{
	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }
}
