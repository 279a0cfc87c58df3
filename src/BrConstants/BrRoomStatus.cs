/*
 * Room status values as upper-case strings; string comparison is case-sensitive, so WAITING and
 * Waiting never match.
 */
namespace BrConstants
{
    public static class BrRoomStatus
    {
        public const string Waiting = "WAITING";
        public const string Starting = "STARTING";
        public const string Playing = "PLAYING";
        public const string Opening = "OPENING";
        public const string Resulting = "RESULTING";
    }
}
