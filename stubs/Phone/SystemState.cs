// Stand-in for the phone's Microsoft.WindowsMobile.Status.SystemState: it watches the display
// rotation by raising Changed whenever this machine's display settings change.
using System;
using Microsoft.Win32;

namespace Microsoft.WindowsMobile.Status
{
    public enum SystemProperty
    {
        DisplayRotation
    }

    public class ChangeEventArgs : EventArgs
    {
    }

    public delegate void ChangeEventHandler(object sender, ChangeEventArgs args);

    public class SystemState
    {
        public event ChangeEventHandler Changed;

        public SystemState(SystemProperty property)
        {
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            ChangeEventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, new ChangeEventArgs());
            }
        }
    }
}
