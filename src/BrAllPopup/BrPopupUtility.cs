using UnityEngine;

namespace BrAllPopup
{
    /// <summary>
    /// Shows and hides the Br game's popups and overlays.
    /// </summary>
    public static class BrPopupUtility
    {
        public static void SetActive(GameObject go, bool value)
        {
            go.SetActive(value);
        }
    }
}
