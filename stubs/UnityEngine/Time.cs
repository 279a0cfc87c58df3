// Stand-in for the Unity engine (Unity is the host and cannot run here): Time, set by the player loop.
namespace UnityEngine
{
    public class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static int frameCount { get; set; }
    }
}
