// Stand-in for the Unity engine (Unity is the host and cannot run here): the UnityEngine.iOS namespace src names in a using.
namespace UnityEngine.iOS
{
    internal static class Device
    {
    }
}
