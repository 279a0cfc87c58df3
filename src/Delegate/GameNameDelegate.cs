/*
 * Keeps one game name in static state; it is null until set.
 */
namespace Delegate
{
    public static class GameNameDelegate
    {
        public static string Name { get; set; }
    }
}
