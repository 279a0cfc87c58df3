/*
 * Three-letter currency texts for baht, dollar and yuan.
 */
namespace Constants
{
    public static class CurrencyText
    {
        public const string Baht = "THB";
        public const string Dollar = "USD";
        public const string Yuan = "CHN";
    }
}
