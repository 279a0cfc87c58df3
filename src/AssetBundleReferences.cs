/*
 * Flattens the keyed prefab and sprite groups set in the inspector into the flat prefabs and
 * sprites lists when Init is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleReferences : MonoBehaviour
{
    [HideInInspector]public List<GameObject> prefabs = new List<GameObject>();

    [HideInInspector]public List<Sprite> sprites   = new List<Sprite>();

    public KeyedPrefabGroup[] prefabGroups;

    public KeyedSpriteGroup[] spriteGroups;

    public void Init()
    {
        // A null prefabGroups array returns before the sprite pass as well, so both lists are left
        // untouched.
        if (prefabGroups == null) { return; }
        // Clearing first lets Init run again without duplicating entries.
        prefabs.Clear();

        foreach (var group in prefabGroups)
        {
            foreach (var prefab in group.prefabs)
            {
                prefabs.Add(prefab);
            }
        }

        if (spriteGroups == null) { return; }
        sprites.Clear();

        foreach (var group in spriteGroups)
        {
            foreach (var sprite in group.sprites)
            {
                sprites.Add(sprite);
            }
        }
    }
}
