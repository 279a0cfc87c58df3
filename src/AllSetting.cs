using UnityEngine;

/// <summary>
/// The player's settings, shared by every scene.
/// </summary>
public static class AllSetting
{
    /// <summary>
    /// Language is "th-TH" or "en-EN"; Sound and Music are "On" or "Off". The Set methods store the
    /// player's choice in PlayerPrefs, so it outlasts a restart; assigning a property directly
    /// changes only the running app (the focus handlers mute this way while the app is in the
    /// background and restore afterwards).
    /// </summary>
    public static class SettingVelvimex
    {
        private const string LanguageKey = "Language";
        private const string SoundKey = "Sound";
        private const string MusicKey = "Music";

        public static string Language { get; set; } = PlayerPrefs.GetString(LanguageKey, "th-TH");
        public static string Sound { get; set; } = PlayerPrefs.GetString(SoundKey, "On");
        public static string Music { get; set; } = PlayerPrefs.GetString(MusicKey, "On");

        public static void SetLanguage(string language)
        {
            Language = language;
            Store(LanguageKey, language);
        }

        public static void SetSound(string value)
        {
            Sound = value;
            Store(SoundKey, value);
        }

        public static void SetMusic(string value)
        {
            Music = value;
            Store(MusicKey, value);
        }

        private static void Store(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The Br game's sound switch follows the player's sound setting.
    /// </summary>
    public static class SettingAmb
    {
        public static string Sound => SettingVelvimex.Sound;
    }
}
