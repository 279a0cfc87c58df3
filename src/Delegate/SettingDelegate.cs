/*
 * Holds a music setting as a static string; it is null until set.
 */
namespace Delegate
{
    public static class SettingDelegate
    {
        public static string Music { get; set; }
    }
}
