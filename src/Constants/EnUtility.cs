/*
 * English interface text for login, lobby tabs, settings, nickname editing, favorites and history.
 * ThUtility declares the same 42 member names in a different order, so a member used here must
 * also exist there. Some names carry odd spellings, such as Discription and Tansaction, and
 * references have to use them as written.
 */
namespace Constants
{
    public static class EnUtility
    {
        /// <summary>
        /// Starts with a lower-case letter, unlike the other members; member names are
        /// case-sensitive.
        /// </summary>
        public const string selectLanguage = "Select a language";
        public const string UserName = "USERNAME";
        public const string Password = "PASSWORD";
        public const string RememberUserName = "REMEMBER USERNAME";
        public const string RememberPassword = "REMEMBER PASSWORD";
        /// <summary>
        /// The language's own name, paired with ThUtility.Lang in Thai.
        /// </summary>
        public const string Lang = "English";
        public const string Home = "Home";
        public const string LiveCasino = "Live Casino";
        public const string GameCard = "Game Card";
        public const string Favorite = "Favorite";
        public const string SinglePlayer = "SinglePlayer";
        public const string Multiplayer = "Multiplayer";
        public const string Promotion = "Promotion";
        public const string Information = "Information";
        public const string ChangeName = "Change";
        public const string Setting = "Setting";
        public const string Sound = "Sound";
        public const string Music = "Music";
        public const string Song = "Song";
        public const string Language = "Language";
        public const string ChangeNickName = "Change a nickname";
        public const string HintNickName = "Fill your new nickname...";
        /// <summary>
        /// States a limit of 1 to 16 alphanumeric characters in text only. The Thai version repeats
        /// the same figures, so both must change together.
        /// </summary>
        public const string Discription = "You are able to fill 1 - 16 Characters \nIt can be only Alphanumeric.";
        public const string Warning = "* Not allowed to use speacial characters *";
        public const string NoFavorite = "There is no a favorite";
        /// <summary>
        /// Press and AddFavorite are partial phrases, not complete sentences.
        /// </summary>
        public const string Press = "Press";
        public const string AddFavorite = "to add a favorite";
        public const string GameHit = "Game Hit";
        public const string History = "History";
        public const string GameName = "Title";
        public const string Date = "Date";
        /// <summary>
        /// The member name says BetAmount, but the displayed word is Turnover.
        /// </summary>
        public const string BetAmount = "Turnover";
        public const string WinLose = "Win/Lose";
        public const string Balance = "Balance";
        public const string Tansaction = "Transaction";
        public const string Time = "Time";
        public const string Nothing = "There is no a record";
        public const string Copy = "Copy";
        public const string Cancel = "Cancel";
        public const string Confirm = "Confirm";
        public const string Close = "Close";
        public const string Completed = "Completed";
    }
}
