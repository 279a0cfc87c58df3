using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// For streamed-scene bundles. It finishes when the bundle's first scene path is found, not
    /// when an asset loads.
    /// </summary>
    public class AssetBundleLoadStreamedSceneOperation : AssetBundleLoadAssetOperationFull
    {
        protected string sceneName;
        public AssetBundleLoadStreamedSceneOperation(string bundleName, string assetName, System.Type type)
            : base(bundleName, assetName, type)
        {

        }
        /// <summary>
        /// A non-empty sceneName or a download error marks completion. Otherwise the operation is
        /// still waiting.
        /// </summary>
        public override bool IsDone()
        {
            if (!string.IsNullOrEmpty(sceneName) || DownloadError != null)
                return true;
           else
            return false;
        }
        // Returns true if more Update calls are required.
        public override bool Update()
        {
            if (m_Request != null)
                return false;

            // Cleared on each poll, so IsDone stays false until a scene path is found or a download
            // error arrives.
            sceneName = "";

            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null && bundle.m_AssetBundle.isStreamedSceneAssetBundle)
            {
                string[] scenePath = bundle.m_AssetBundle.GetAllScenePaths();
                // Only the first path is used, and it is the full scene path. A bundle that lists
                // no scenes throws here.
                sceneName = scenePath[0];
                m_Request = null;
                return false;
            }
            else
            {
                return true;
            }
        }

    }
}
