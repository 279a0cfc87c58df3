/*
 * Shared base for scene loaders; the helper forwards to AssetBundleReferences.Init and ignores a
 * null reference.
 */
using Valralix.Core;
using UnityEngine;

/// <summary>
/// AssetBundleLoader
/// This class is used when we want to access some asset bundle in the created scene.
/// It initialises the asset references of the Scene.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    protected void SetupAssetReferences(AssetBundleReferences reference)
    {
        if (reference == null) { return; }
        reference.Init();
    }
}
