// Stand-in for the Unity UI Extensions plug-in: ReadOnlyAttribute, which only greys a field out in the Inspector.
namespace UnityEngine.UI.Extensions
{
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
