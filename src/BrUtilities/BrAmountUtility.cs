using System.Globalization;

namespace BrUtilities
{
    public static class BrAmountUtility
    {
        /// <summary>
        /// Whole amounts and counts with thousands separators, e.g. 10000 gives "10,000".
        /// </summary>
        public static string AmountFormatter(double amount)
        {
            return amount.ToString("#,##0", CultureInfo.InvariantCulture);
        }
    }
}
