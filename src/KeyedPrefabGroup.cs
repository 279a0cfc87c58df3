/*
 * Inspector-set group of prefabs under a key; AssetBundleReferences.Init flattens them and ignores
 * the key.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyedPrefabGroup
{
	public string key;
	public GameObject[] prefabs;
}
