// Stand-in for the Unity engine (Unity is the host and cannot run here): GUIUtility (the system clipboard).
namespace UnityEngine
{
    public class GUIUtility
    {
        // The clipboard of this process.
        public static string systemCopyBuffer { get; set; } = "";
    }
}
