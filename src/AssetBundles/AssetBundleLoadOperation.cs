using System.Collections;
using UnityEngine.Networking;

namespace AssetBundles
{
	/// <summary>
	/// Being an IEnumerator lets a coroutine yield this object directly. Unity resumes the
	/// coroutine each frame until IsDone becomes true.
	/// </summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
        protected string m_AssetBundleName;
        protected string m_DownloadingError;
        protected float progress;

        public abstract bool Update();
		public abstract bool IsDone();

		/// <summary>
		/// Null means the coroutine waits one frame between checks.
		/// </summary>
		public object Current { get { return null; } }
		/// <summary>
		/// Returning true keeps the coroutine suspended, so it advances only after IsDone.
		/// </summary>
		public bool MoveNext() { return !IsDone(); }
		public void Reset(){}

		/// <summary>
		/// Gets the name of the asset bundle being loaded.
		/// </summary>
		public string AssetBundleName {
			get { return m_AssetBundleName; }
		}

		/// <summary>
		/// Gets the description of the current error. May be null if there was no error.
		/// </summary>
		public string DownloadError {
			get { return m_DownloadingError;}
		}

		/// <summary>
		/// Gets the progress of the load.
		/// </summary>
		public float Progress { get { if (IsDone()) return 1.0f; return progress; }	}
		/// <summary>
		/// Sets the progress of the load.
		/// </summary>
		/// <param name="progress">Progress.</param>
		public void SetProgress(float progress)
		{
			this.progress = progress;
		}
	}
}
