/*
 * Resource-relative folder and file paths for the Br game's images. RootPath holds the same string
 * as ImagePath.RootPath in Constants.
 */
namespace BrConstants
{
    public static class BrImagePath
    {
        public const string RootPath = "NtppAsset/Images";
        public const string RootPath2 = "Utility/Avatar";
        public const string RootPath3 = "Valralix/Images";
        public const string PlayerBoardRootPath2 = "Utility/Avatar/user/";
        /// <summary>
        /// These folder paths end in a slash, so a file name can follow directly with no separator.
        /// </summary>
        public const string IconPath = "NtppAsset/Images/NtppIconLobby/";
        public const string IconDicePath = "BrAsset/Images/BrDice/";
        public const string IconGamePath = "NtppAsset/Images/NtppGameLogo/";
        public const string IconGameCardsPath = "Valralix/Images/GameCards/";
        /// <summary>
        /// A path to a single asset rather than a folder; its last segment repeats the folder name.
        /// </summary>
        public const string BrResulting = "BrAsset/Images/BrResulting/BrResulting";
        public const string BrPlaying = "BrAsset/Images/BrPlayingIcon/BrPlayingIcon";
        /// <summary>
        /// Unlike the folder prefixes above, this path and Info have no trailing slash.
        /// </summary>
        public const string RankPath = "BrAsset/Images/GameSummary";
        public const string Info = "BrAsset/Images/GameInfo";
    }
}
