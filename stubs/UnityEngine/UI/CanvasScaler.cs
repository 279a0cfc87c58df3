// Stand-in for the Unity engine (Unity is the host and cannot run here): CanvasScaler.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only the settings are stored here and no canvas is ever scaled, whereas Unity's component
    /// computes its canvas's scale factor from them and the screen size.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800, 600);

        [SerializeField]
        private ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }

        public ScreenMatchMode screenMatchMode
        {
            get { return m_ScreenMatchMode; }
            set { m_ScreenMatchMode = value; }
        }

        public override string ScreenText()
        {
            return "reference=" + m_ReferenceResolution.x + "x" + m_ReferenceResolution.y;
        }
    }
}
