using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObviRex.Cupcake
{
    /// <summary>
    /// Used to create a Confirm dialog that shows a message to a player. It has two buttons, OK and Cancel.
    /// </summary>
    public partial class Confirm : CommonForm
    {
        private int totalWidth;
        private TableControl table;

        /// <summary>
        /// Instantiates a Confirm class that asks whether to go all in. The OK and Cancel buttons are displayed.
        /// </summary>
        public Confirm()
            : base(Statics.CancelButtonText, Statics.OKButtonText)
        {
            InitializeComponent();
            messageLabel.Text = Statics.ConfirmAllInMsg;
            // The full width is captured before any resize, and every later width is a fraction of
            // it.
            totalWidth = labelProgressBar.Width;
            labelProgressBar.BackColor = Color.Green;
        }

        private void timer_Tick(object sender, EventArgs e)
        {

            // The timer is enabled from construction and ticks each second, so tableControl must
            // be assigned before the form is shown.
            table.UpdatePercentage();
            // At zero the countdown stops, the table's timer and round flags are cleared and the
            // dialog closes with Abort, which callers can tell apart from OK and Cancel.
            if (table.TimerPercentage <= 0)
            {
                timer.Enabled = false;
                table.TimerOn = false;
                table.IsPlayerRoundInProgress = false;
                this.DialogResult = DialogResult.Abort;
                this.Close();
            }
            else
                updateProgressBar(table.TimerPercentage);
        }

        public void updateProgressBar(int TimerPercentage)
        {
            // Dividing as double keeps the fraction; with a full width of 170, 50 percent gives 85
            // pixels.
            int progressWidth = (int)(totalWidth * ((double)TimerPercentage / 100));
            Color barColor = Color.Green;
            if (TimerPercentage > 89)
                barColor = Color.Green;
            else if (TimerPercentage > 74)
                barColor = Color.GreenYellow;
            else if (TimerPercentage > 29)
                barColor = Color.Yellow;
            else if (TimerPercentage > 9)
                barColor = Color.OrangeRed;
            else if (TimerPercentage > 0)
                barColor = Color.Red;

            try
            {
                labelProgressBar.Width = progressWidth;
                labelProgressBar.BackColor = barColor;
            }
            catch { }
            Invalidate();
        }


        /// <summary>
        /// Stops the timer and closes the dialog with a Cancel result.
        /// </summary>
        protected override void OnLeftButtonClick()
        {
            base.OnLeftButtonClick();
            // The timer is stopped first so no later tick can close the dialog again with Abort.
            timer.Enabled = false;
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void OnRightButtonClick()
        {
            base.OnRightButtonClick();
            timer.Enabled = false;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
