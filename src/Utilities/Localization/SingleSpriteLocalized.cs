using System;
using UnityEngine;

namespace Utilities.Localization
{
    /// <summary>
    /// One sprite for one language code ("th-TH" or "en-EN"), set in the Inspector.
    /// </summary>
    [Serializable]
    public class SingleSpriteLocalized
    {
        public string language;
        public Sprite sprite;

        /// <summary>
        /// The sprite for the app language (AllSetting.SettingVelvimex.Language); without an entry
        /// for it, the first entry; with no entries, null.
        /// </summary>
        public static Sprite Localize(SingleSpriteLocalized[] sprites)
        {
            if (sprites.Length == 0)
            {
                return null;
            }

            SingleSpriteLocalized localized = Array.Find(sprites, item => item.language == AllSetting.SettingVelvimex.Language);
            return (localized ?? sprites[0]).sprite;
        }
    }
}
