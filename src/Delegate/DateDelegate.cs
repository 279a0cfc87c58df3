/*
 * Holds one date string in a static property shared app-wide.
 */
namespace Delegate
{
    public static class DateDelegate
    {
        public static string Date { get; set; }
    }
}
