/*
 * Static cache of sprites loaded from a single asset bundle and looked up by the sprite's name;
 * lookups return null until loading adds an entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpriteDatabase
{
    private static Dictionary<string, Sprite> spritesDict;

    private static bool loaded = false;

    internal static Sprite GetAsset(string spriteName)
    {
        if (spritesDict != null)
        {
            Sprite _value;
            if (spritesDict.TryGetValue(spriteName, out _value))
                return _value;
            else
                return null;
        }
        return null;
    }

    /// <summary>
    /// Each requested name is loaded asynchronously and stored under the sprite's own name, which
    /// may differ from the name requested. A duplicate sprite name makes Add throw.
    /// </summary>
    public static IEnumerator LoadDatabase(string[] packages, AssetBundle assetBundle)
    {
        if (spritesDict == null)
        {
            spritesDict = new Dictionary<string, Sprite>();

            foreach (string sprite in packages)
            {
                AssetBundleRequest loadedSprites = assetBundle.LoadAssetAsync<Sprite>(sprite);
                yield return loadedSprites;
                // After the yield, the request has finished; a missing or non-sprite asset gives
                // null and is skipped.
                if (loadedSprites.isDone)
                {
                    Sprite _sprite = loadedSprites.asset as Sprite;
                    if (_sprite != null)
                    {
                        spritesDict.Add(_sprite.name, _sprite);
                    }
                }
            }
            loaded = true;
        }

        // This runs even when the cache was already built. Unload(false) frees the bundle's data
        // while keeping the sprites already loaded alive.
        assetBundle.Unload(false);
    }

}
