/*
 * String keys naming three info categories: Rule, Player and Score.
 */
namespace BrConstants
{
    public static class BrInfoType
    {
        public const string Rule = "Rule";
        public const string Player = "Player";
        public const string Score = "Score";
    }
}
