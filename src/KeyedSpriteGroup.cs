/*
 * Inspector-set group of sprites under a key, flattened the same way by
 * AssetBundleReferences.Init.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyedSpriteGroup
{
    public string key;
    public Sprite[] sprites;
}
