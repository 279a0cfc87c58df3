// Stand-in for the Unity engine (Unity is the host and cannot run here): UI InputField.
namespace UnityEngine.UI
{
    public class InputField : Selectable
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
            string text = "input \"" + m_Text + "\"";
            string baseText = base.ScreenText();
            return baseText == null ? text : text + " " + baseText;
        }
    }
}
