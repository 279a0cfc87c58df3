/*
 * Passes each rotation string given to OnOrientationChanged on to the static
 * OnOrientationHasChanged event, logging it in debug builds.
 */
using UnityEngine;

public class OnOrientationChangeHelper : MonoBehaviour
{
    public static System.Action<string> OnOrientationHasChanged;

    void Start() { }

    void OnOrientationChanged(string rot)
    {
        if (Debug.isDebugBuild) {
            Debug.Log("Orientation changed: " + rot);
        }
        OnOrientationHasChanged?.Invoke(rot);
    }
}
