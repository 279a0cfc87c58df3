// Stand-in for the Unity engine (Unity is the host and cannot run here): UI Toggle.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        // Not serialized, as Selectable's image: a scene build sets it.
        private ToggleGroup m_Group;

        public ToggleGroup group
        {
            set
            {
                m_Group = value;
                value.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            // The on toggle of a group that does not allow switch-off stays on; one turned on turns the others off.
            if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.toggles.Any(t => t != this && t.m_IsOn))
            {
                return;
            }
            m_IsOn = value;
            if (value && m_Group != null)
            {
                foreach (Toggle other in m_Group.toggles.Where(t => t != this))
                {
                    other.Set(false, sendCallback);
                }
            }
            if (sendCallback)
            {
                onValueChanged.Invoke(value);
            }
        }

        public override string ScreenText()
        {
            string text = "isOn=" + m_IsOn;
            string baseText = base.ScreenText();
            return baseText == null ? text : text + " " + baseText;
        }
    }
}
