/*
 * Loads one named asset of a given type from a bundle. Update polls the manager until the bundle
 * is available, then starts a single async load. GetAsset and IsDone read that request, and a
 * download error ends the wait early.
 */
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
    {
        protected string m_AssetName;
        protected System.Type m_Type;
        protected AssetBundleRequest m_Request;


        public AssetBundleLoadAssetOperationFull( string bundleName, string assetName, System.Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        /// <summary>
        /// Returns null until the request exists and has finished, and also when the loaded asset
        /// is not a T.
        /// </summary>
        public override T GetAsset<T>()
        {
            if (m_Request != null && m_Request.isDone)
                return m_Request.asset as T;
            else
                return null;
        }

        // Returns true if more Update calls are required.
        public override bool Update()
        {
            if (m_Request != null)
                return false;

            // The out argument is rewritten on every poll, so the latest error replaces any
            // earlier one.
            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                // The load starts only once; after that, Update returns false immediately.
                m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
                return false;
            }
            else
            {
                return true;
            }
        }

        public override bool IsDone()
        {
            // Return if meeting downloading error.
            // m_DownloadingError might come from the dependency downloading.
            if (m_Request == null && DownloadError != null)
            {
                return true;
            }

            return m_Request != null && m_Request.isDone;
        }

    }
}
