/*
 * Completes at once with an object given up front: IsDone is always true and Update never asks for
 * more calls.
 */
namespace AssetBundles
{
	public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
	{
		private readonly object m_SimulatedObject;
		
		public AssetBundleLoadAssetOperationSimulation(object simulatedObject)
		{
			this.m_SimulatedObject = simulatedObject;
		}

		/// <summary>
		/// Returns null when the object is not a T.
		/// </summary>
		public override T GetAsset<T>() { return this.m_SimulatedObject as T; }

		public override bool Update() { return false; }
		public override bool IsDone() { return true; }
	}
}
