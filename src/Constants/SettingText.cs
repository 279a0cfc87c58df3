/*
 * Setting values: two culture codes, On and Off, and lower-case next and back words.
 */
namespace Constants
{
    public static class SettingText
    {
        public const string Th = "th-TH";
        public const string En = "en-EN";
        public const string On = "On";
        public const string Off = "Off";
        public const string Next = "next";
        public const string Back = "back";
    }
}
