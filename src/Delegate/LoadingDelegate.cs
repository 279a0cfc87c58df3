/*
 * Stores a destination scene name statically; it is null until callers assign it.
 */
namespace Delegate
{
    public static class LoadingDelegate
    {
        public static string DestinationScene { get; set; }
    }
}
