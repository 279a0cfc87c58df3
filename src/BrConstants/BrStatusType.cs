/*
 * Maps the Banker and Player members to the short codes b2p and p2p.
 */
namespace BrConstants
{
    public static class BrStatusType
    {
        public const string Banker = "b2p";
        public const string Player = "p2p";
    }
}
