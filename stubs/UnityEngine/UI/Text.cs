// Stand-in for the Unity engine (Unity is the host and cannot run here): UI Text.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public override string ScreenText()
        {
            return "\"" + m_Text + "\"";
        }
    }
}
