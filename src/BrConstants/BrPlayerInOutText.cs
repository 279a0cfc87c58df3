/*
 * Holds the upper-case text pair IN and OUT as constants.
 */
namespace BrConstants
{
    public static class BrPlayerInOutText
    {
        public const string In = "IN";
        public const string Out = "OUT";
    }
}
