// Stand-in for the Unity engine (Unity is the host and cannot run here): UI Slider.
using System;
using System.Globalization;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField]
        private float m_MinValue = 0f;

        [SerializeField]
        private float m_MaxValue = 1f;

        [SerializeField]
        private float m_Value;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, m_MinValue, m_MaxValue); }
        }

        public override string ScreenText()
        {
            string text = "value=" + m_Value.ToString("0.00", CultureInfo.InvariantCulture);
            string baseText = base.ScreenText();
            return baseText == null ? text : text + " " + baseText;
        }
    }
}
