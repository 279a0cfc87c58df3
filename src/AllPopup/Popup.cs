using UnityEngine;

namespace AllPopup
{
    /// <summary>
    /// Shows and hides popups.
    /// </summary>
    public static class Popup
    {
        public static void SetActive(GameObject go, bool value)
        {
            go.SetActive(value);
        }
    }
}
