// Stand-in for the phone's Microsoft.WindowsCE.Forms.InputPanel (the soft input panel); it only
// keeps its Enabled flag, as there is no input panel on this machine.
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        private bool m_Enabled;

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }
}
