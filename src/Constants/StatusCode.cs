/*
 * Numeric result codes. Success and DefaultError match BrApiConstants.BrStatusCode, and two
 * further codes sit in the 800 range.
 */
namespace Constants
{
    public static class StatusCode
    {
        public const int Success = 0;
        public const int DefaultError = 1999;
        public const int NotEnoughtBankerBalance = 801;
        public const int TimeUpBanker = 802;
    }
}
