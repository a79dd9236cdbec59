// Stand-in for the phone's Microsoft.WindowsMobile.Forms.InputModeHelper; a desktop keyboard has
// no input modes, so SetInputMode does nothing.
using System.Windows.Forms;

namespace Microsoft.WindowsMobile.Forms
{
    public static class InputModeHelper
    {
        public enum InputMode
        {
            Text
        }

        public static void SetInputMode(Control control, InputMode mode)
        {
        }
    }
}
