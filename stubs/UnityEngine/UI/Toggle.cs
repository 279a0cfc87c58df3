// Stand-in for the Unity engine (Unity is the host and cannot run here): UI Toggle.
using System;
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

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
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
