using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Thin wrapper over the Unity console.
    /// </summary>
    public static class ConsoleLog
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }

        public static void Error(string message)
        {
            Debug.LogError(message);
        }

        /// <summary>
        /// Writes "title" + separator + " " + message, e.g. "Exception: timeout".
        /// </summary>
        public static void ErrorWithTitle(string title, string message, string separator)
        {
            Debug.LogError(title + separator + " " + message);
        }
    }
}
