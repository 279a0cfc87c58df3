/*
 * Rotates a UI RectTransform and switches the canvas reference resolution for each rotation string
 * from OnOrientationChangeHelper, starting from WebGLJs.DEFAULT_ROTATION.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OrientationChangeListener : MonoBehaviour
{
    [SerializeField]
    CanvasScaler canvasScaler;
    [SerializeField]
    RectTransform rotatebleRectTransform;

    void Start()
    {
        ApplyOrientationChanges(WebGLJs.DEFAULT_ROTATION);
        OnOrientationChangeHelper.OnOrientationHasChanged += OnOrientationChanged;
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event keeps no listener from a destroyed object.
        OnOrientationChangeHelper.OnOrientationHasChanged -= OnOrientationChanged;
    }

    void OnOrientationChanged(string rotString)
    {
        ApplyOrientationChanges(rotString);
    }

    void ApplyOrientationChanges(string rotString)
    {
        if (string.IsNullOrEmpty(rotString))
        {
            return;
        }
        if (!float.TryParse(rotString, out var orientationRotation))
        {
            return;
        }
        // Only ±90 degrees counts as landscape: "90" gives 1366x768, while "0" or "180" give
        // 768x1366 portrait. Empty or unparsable strings change nothing.
        bool isPortrait = Math.Abs(Mathf.Abs(orientationRotation) - 90f) > Mathf.Epsilon;
        canvasScaler.referenceResolution = isPortrait ? new Vector2(768, 1366) : new Vector2(1366, 768);
        canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        rotatebleRectTransform.rotation = Quaternion.Euler(x: 0f, y: 0f, z: orientationRotation);
    }
}
