using System;
using UnityEngine;

namespace Utilities
{
    public static class SpriteUtility
    {
        /// <summary>
        /// Loads every sprite of a sliced sheet under Resources and returns the one with that name,
        /// or null when the sheet has no such sprite.
        /// </summary>
        public static Sprite GetSpriteFromSpriteSheet(string sheetPath, string spriteName)
        {
            return Array.Find(Resources.LoadAll<Sprite>(sheetPath), sprite => sprite.name == spriteName);
        }
    }
}
