/*
 * At Start, initialises every AssetBundleReferences in the inspector array through the base
 * loader, skipping a null array or null entries.
 */
using Valralix.Core;
using UnityEngine;
public class LocalAssetBundleLoader : AssetBundleLoader
{
	public AssetBundleReferences[] references;

	public bool dontGoToNextScene;

	int currentBundleIndex = 0;

	void Start()
	{
		if (references != null)
		{
			foreach (var reference in references)
			{
				SetupAssetReferences(reference);
			}
		}
	}
}
