using System;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Loads the AssetBundleManifest and stores it on the manager once it has arrived.
    /// </summary>
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull
    {
        public AssetBundleManager manager { get; private set; }

        public AssetBundleLoadManifestOperation(string bundleName, string assetName, Type type)
            : base(bundleName, assetName, type)
        {
        }

        /// <summary>
        /// This must be called before the request completes, because Update writes the manifest
        /// through the manager.
        /// </summary>
        public void InitManifestObject(AssetBundleManager manager)
        {
            this.manager = manager;
        }

        // Returns true if more Update calls are required.
        public override bool Update()
        {
            // The base call only starts the request. Its result is ignored because this method
            // decides when to stop.
            base.Update();
            if (m_Request != null && m_Request.isDone)
            {
                var manifest = GetAsset<AssetBundleManifest>();
                if (manifest == null)
                {
                    // If the loaded asset is not a manifest, there is none to store and the
                    // finished request will not change: no more Update calls.
                    return false;
                }

                manager.AssetBundleManifestObject = manifest;
                return false;
            }
            else
                return true;
        }
    }
}
