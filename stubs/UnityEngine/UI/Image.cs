// Stand-in for the Unity engine (Unity is the host and cannot run here): UI Image.
using System;
using System.Globalization;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        // Not serialized: a scene's Image may have no sprite, so the scene-data fill rule leaves it empty.
        private Sprite m_Sprite;

        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Math.Clamp(value, 0f, 1f); }
        }

        public override string ScreenText()
        {
            string text = m_Sprite != null ? "sprite=" + m_Sprite.name : null;
            if (m_FillAmount < 1f)
            {
                text = (text == null ? "" : text + " ") + "fill=" + m_FillAmount.ToString("0.00", CultureInfo.InvariantCulture);
            }
            return text;
        }
    }
}
