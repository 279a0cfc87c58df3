/*
 * Identifiers for the main-lobby category buttons. Values use mixed casing, such as Livecasino and
 * MultiPlayer, and must match exactly.
 */
namespace Constants
{
    public static class ButtonMainLobbyType
    {
        public const string HomeButton = "Home";
        public const string FavoriteButton = "Favorite";
        public const string LiveCasinoButton = "Livecasino";
        public const string MultiplayerButton = "MultiPlayer";
        public const string GameCard = "GameCard";
        public const string SigleButton = "Sigle";
    }
}
