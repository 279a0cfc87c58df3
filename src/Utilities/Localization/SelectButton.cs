using System;
using UnityEngine;

namespace Utilities.Localization
{
    /// <summary>
    /// The normal and selected sprites of a select button, one set per language code ("th-TH" or
    /// "en-EN"), set in the Inspector.
    /// </summary>
    [Serializable]
    public class SelectButton
    {
        [Serializable]
        public class ButtonSprites
        {
            public string language;
            public Sprite NormalSprite;
            public Sprite SelectedSprite;
        }

        [SerializeField]
        private ButtonSprites[] sprites;

        /// <summary>
        /// The set for that language; without one, the first set (callers use the result
        /// directly, so sprites needs at least one entry).
        /// </summary>
        public ButtonSprites GetSprite(string language)
        {
            return Array.Find(sprites, item => item.language == language) ?? sprites[0];
        }
    }
}
