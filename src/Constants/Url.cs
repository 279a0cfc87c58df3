/*
 * Absolute web addresses for the game selector, logout, web login and two top-up pages. Logout
 * carries its own query string, and both top-up entries share one value.
 */
namespace Constants
{
    public static class Url
    {
        public const string WebGameSelector = "https://poker.lobby.example/";
        public const string Logout = "https://web.lobby.example/?logout=true";
        public const string WebLoginUrl = "https://web.lobby.example/games/index.html";
        public const string TopupBalance = "https://www.google.co.th/";
        public const string TopupTime = "https://www.google.co.th/";
    }
}
