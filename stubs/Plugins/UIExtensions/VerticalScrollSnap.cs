// Stand-in for the Unity UI Extensions plug-in: VerticalScrollSnap (pages one above the other; the layout is not drawn).
namespace UnityEngine.UI.Extensions
{
    public class VerticalScrollSnap : ScrollSnapBase
    {
    }
}
