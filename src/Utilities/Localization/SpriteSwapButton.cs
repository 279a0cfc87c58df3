using System;
using UnityEngine;

namespace Utilities.Localization
{
    /// <summary>
    /// The sprite-swap states of a button, one set per language code ("th-TH" or "en-EN"), set in
    /// the Inspector.
    /// </summary>
    [Serializable]
    public class SpriteSwapButton
    {
        [Serializable]
        public class SwapSprites
        {
            public string language;
            public Sprite NormalSprite;
            public Sprite HighlightedSprite;
            public Sprite PressedSprite;
        }

        [SerializeField]
        private SwapSprites[] sprites;

        /// <summary>
        /// The set for that language, or null when there is none; the caller then leaves the button
        /// as it is.
        /// </summary>
        public SwapSprites Sprites(string language)
        {
            return Array.Find(sprites, item => item.language == language);
        }
    }
}
