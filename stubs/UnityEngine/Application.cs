// Stand-in for the Unity engine (Unity is the host and cannot run here): Application, Screen and Input, from the host's settings.
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        public static RuntimePlatform platform
        {
            get { return Host.Platform; }
        }

        public static bool isMobilePlatform
        {
            get { return Host.Platform == RuntimePlatform.Android || Host.Platform == RuntimePlatform.IPhonePlayer; }
        }

        public static string absoluteURL
        {
            get { return Host.AbsoluteURL; }
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Host.PersistentDataPath);
                return Host.PersistentDataPath;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get { return Host.SystemLanguage; }
        }

        /// <summary>
        /// This only logs the URL. Unity opens it in the platform's browser or the app registered
        /// for it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Setting this only stores the value here. In Unity it also rotates the screen.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Input
    {
        public static DeviceOrientation deviceOrientation
        {
            get { return Host.DeviceOrientation; }
        }

        public static Vector3 mousePosition
        {
            get { return Host.MousePosition; }
        }

        public static bool GetKey(KeyCode key)
        {
            return Host.KeyHeld(key);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30,
        Thai = 36
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }
}
