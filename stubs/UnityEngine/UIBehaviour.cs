// Stand-in for the Unity engine (Unity is the host and cannot run here): UIBehaviour, base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
