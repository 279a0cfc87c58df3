// Stand-in for the Unity UI Extensions plug-in: HorizontalScrollSnap (pages side by side; the layout is not drawn).
namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : ScrollSnapBase
    {
    }
}
