// Stand-in for the Unity engine (Unity is the host and cannot run here): UI ToggleGroup.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField]
        private bool m_AllowSwitchOff = false;

        // The toggles whose group this is, added by Toggle.group.
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
        }
    }
}
