/*
 * Loads a scene once its bundle is ready. Update waits on the manager, then starts one scene load,
 * either additive or replacing the open scenes. IsDone finishes on that load or on a download
 * error.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    public class AssetBundleLoadLevelOperation : AssetBundleLoadOperation
    {
        protected string m_LevelName;
        protected bool m_IsAdditive;
        protected AsyncOperation m_Request;

        public AssetBundleLoadLevelOperation(string assetbundleName, string levelName, bool isAdditive)
        {
            m_AssetBundleName = assetbundleName;
            m_LevelName = levelName;
            m_IsAdditive = isAdditive;
        }

        public override bool Update()
        {
            // Once the scene load has started, no further polling is needed.
            if (m_Request != null)
            {
                return false;
            }

            LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle != null)
            {
                // Loads by scene name through SceneManager; the bundle is only checked for
                // presence here and is not passed in.
                m_Request = SceneManager.LoadSceneAsync(m_LevelName, m_IsAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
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
            if (m_Request == null && m_DownloadingError != null)
            {
                return true;
            }

            // With no load started and no error, the operation keeps waiting.
            return m_Request != null && m_Request.isDone;
        }
	}
}
