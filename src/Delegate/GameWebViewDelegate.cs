/*
 * Stores one URL in a static property; it is null until assigned.
 */
namespace Delegate
{
    public static class GameWebViewDelegate
    {
        public static string Url { get; set; }
    }
}
