/*
 * Shows the license agreement full screen and records the player's answer in the registry. Accept
 * stores the current time as an invariant-culture string and closes with OK; Decline stores an
 * empty string and closes with Cancel. IsEulaAccepted reads that same value, so it is true only
 * after an accept, because a decline or a missing value gives an empty or null string.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObviRex.Cupcake
{
    internal partial class Eula : Form
    {
        public Eula()
        {
            InitializeComponent();

            // Layout is suspended while fonts, heights and texts change, so the form lays out once
            // at ResumeLayout.
            this.SuspendLayout();

            Statics.EnsureFullScreen(this);

            labelEula.Font = Metrics.LabelFont;
            // The header label's height is measured from the header text it ends up showing.
            labelEula.Height = Metrics.GetLabelHeight(Statics.TextEulaHeader);
            acceptMenuItem.Text = Statics.MenuItemAccept;
            declineMenuItem.Text = Statics.MenuItemDecline;
            labelEula.Text = Statics.TextEula;
            this.Text = Statics.ApplicationTitle;
            labelEula.Text = Statics.TextEulaHeader;

            this.ResumeLayout(false);
        }

        public static bool IsEulaAccepted
        {
            get
            {
                return !string.IsNullOrEmpty(Registry.GetValue(Statics.RegistryKey, Statics.EulaValueName, null) as string);
            }
        }

        private void declineMenuItem_Click(object sender, EventArgs e)
        {
            Registry.SetValue(Statics.RegistryKey, Statics.EulaValueName, string.Empty);
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void acceptMenuItem_Click(object sender, EventArgs e)
        {
            Registry.SetValue(Statics.RegistryKey, Statics.EulaValueName, DateTime.Now.ToString(CultureInfo.InvariantCulture));
            DialogResult = DialogResult.OK;
            Close();
        }

        private void eulaTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every key press is marked handled, so no characters reach the text box.
            e.Handled = true;
        }

        private void eulaTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the four arrow keys pass through, so the player can still scroll the text;
            // every other key is swallowed.
            if ((e.KeyCode != Keys.Up) &&
                (e.KeyCode != Keys.Down) &&
                (e.KeyCode != Keys.Left) &&
                (e.KeyCode != Keys.Right))
            {
                e.Handled = true;
            }
        }
    }
}
