/*
 * Animation names as strings. Most values equal their member names, but ReduceCardsOnTable holds a
 * value ending in Br, so only the constant gives the real string.
 */
namespace BrConstants
{
    public static class BrSetAnimation
    {
        public const string CardsOnHands = "CardsOnHands";
        public const string CardOnPlayers = "CardOnPlayers";
        public const string OpenCards = "OpenCards";
        public const string ShuffleCards = "ShuffleCards";
        public const string ReduceCardsOnTable = "ReduceCardsOnTableBr";
        public const string FadeInPlayingObject = "FadeInPlayingObject";
        public const string InactiveCardsOnHands = "InactiveCardsOnHands";
    }
}
