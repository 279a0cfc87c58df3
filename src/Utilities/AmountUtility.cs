using System.Globalization;

namespace Utilities
{
    public static class AmountUtility
    {
        /// <summary>
        /// Thousands separators and two decimals whatever the device culture, e.g. 1000 gives
        /// "1,000.00" and -12.5 gives "-12.50".
        /// </summary>
        public static string MoneyFormatter(double amount)
        {
            return amount.ToString("#,##0.00", CultureInfo.InvariantCulture);
        }
    }
}
