/*
 * Image path pieces. RootPath equals BrImagePath.RootPath, and the other two are subfolders ending
 * in a slash.
 */
namespace Constants
{
    public static class ImagePath
    {
        public const string RootPath = "NtppAsset/Images";
        public const string Language = "Language/";
        public const string Avatar = "Avatar/";
    }
}
