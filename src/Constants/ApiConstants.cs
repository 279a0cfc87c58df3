/*
 * Absolute endpoint addresses for the lobby's HTTP API, for the asset-bundle host and for one
 * external video page. Each endpoint is a complete literal rather than BaseUrl joined with a path.
 * Moving the API to another host therefore means editing every entry, not just BaseUrl. Two
 * favorites entries share one value.
 */
namespace Constants
{
    public static class ApiConstants
    {
        /// <summary>
        /// Includes a trailing slash, so a relative path joined to it must not start with a slash
        /// or the separator is doubled.
        /// </summary>
        public const string BaseUrl = "https://api.lobby.example/";
        public const string ConfigUrl = "https://api.lobby.example/preload/fetch";
        /// <summary>
        /// Served from a separate web host rather than the API host; the trailing slash makes it a
        /// folder prefix for bundle files.
        /// </summary>
        public const string AssetsUrl = "https://web.lobby.example/assetBundle/";
        public const string LoginUrl = "https://api.lobby.example/auth/login";
        /// <summary>
        /// The query string is part of the constant, so any further parameter must be added with an
        /// ampersand, not a question mark.
        /// </summary>
        public const string FetchUrl = "https://api.lobby.example/auth/fetchUrlVersion?device=loginmobile";
        public const string TransactionUrl = "https://api.lobby.example/game/transaction/logs";
        public const string TypeTransactionUrl = "https://api.lobby.example/game/transaction/logs/types";
        public const string PreLoadUrl = "https://api.lobby.example/game/list";
        public const string UserBalance = "https://api.lobby.example/user/profile";
        public const string DepositInfo = "https://api.lobby.example/auto/deposit/info";
        public const string DepositProfile = "https://api.lobby.example/auto/profile";
        public const string CheckWithdraw = "https://api.lobby.example/auto/withdraw/check";
        public const string CheckAutoPreload = "https://api.lobby.example/auto/preload";
        public const string ChangeSettingBonus = "https://api.lobby.example/auto/setting/bonus";
        public const string Withdraw = "https://api.lobby.example/auto/withdraw";
        public const string RedeemUrl = "https://api.lobby.example/game/redeem/user";
        public const string PutRedeemUrl = "https://api.lobby.example/game/redeem";
        public const string PromotionUrl = "https://api.lobby.example/auto/promotion";
        public const string GetGameDetail = "https://api.lobby.example/game/get/dragon";
        public const string TransferIn = "https://api.lobby.example/transfer/in";
        public const string TransferOut = "https://api.lobby.example/transfer/out";
        public const string RefillUrl = "https://api.lobby.example/game/airtime/refill";
        public const string RedeeomAirTimeUrl = "https://api.lobby.example/game/airtime/redeem";
        /// <summary>
        /// This value and the one on the next line are identical; only the member names differ.
        /// </summary>
        public const string GetGamefavoriteUrl = "https://api.lobby.example/game/favorites";
        public const string PutGameFavoreteUrl = "https://api.lobby.example/game/favorites";
        public const string UpdateNicknameUrl = "https://api.lobby.example/user/change/nickname";
        public const string GetAvatarListUrl = "https://api.lobby.example/game/avatar";
        public const string UpdateAvatarUrl = "https://api.lobby.example/game/avatar/select";
        /// <summary>
        /// A second favorites pair under a different path from the game favorites entries above.
        /// </summary>
        public const string AddFavorite = "https://api.lobby.example/favorite/add";
        public const string GetFavorite = "https://api.lobby.example/favorite/list";
        public const string History = "https://api.lobby.example/history/get";
        public const string HistoryDetail = "https://api.lobby.example/history/date";
        public const string GetStatusAngpow = "https://api.lobby.example/angpow/status";
        /// <summary>
        /// Points to an external YouTube video page rather than the lobby API.
        /// </summary>
        public const string LiveUrl = "https://www.youtube.com/watch?v=NU29QKag8a0";
    }
}
