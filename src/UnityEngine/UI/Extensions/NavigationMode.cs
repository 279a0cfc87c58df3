/*
 * Two navigation modes as a plain enum: Auto and Manual.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public enum NavigationMode
    {
        Auto,
        Manual
    }
}
