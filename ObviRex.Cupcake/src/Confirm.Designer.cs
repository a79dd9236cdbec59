namespace ObviRex.Cupcake
{
    partial class Confirm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.Label();
            this.timer = new System.Windows.Forms.Timer();
            this.labelProgressBar = new System.Windows.Forms.Label();
            this.timeLeftLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.messageLabel.BackColor = System.Drawing.Color.FromArgb(132, 121, 90);
            this.messageLabel.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
            this.messageLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.messageLabel.Location = new System.Drawing.Point(3, 40);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(170, 30);
            this.messageLabel.Text = "Confirm Question Goes Here";
            this.messageLabel.Visible = false;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // labelProgressBar
            // 
            this.labelProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelProgressBar.BackColor = System.Drawing.Color.FromArgb(132, 121, 90);
            this.labelProgressBar.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
            this.labelProgressBar.ForeColor = System.Drawing.Color.FromArgb(132, 121, 90);
            this.labelProgressBar.Location = new System.Drawing.Point(3, 88);
            this.labelProgressBar.Name = "labelProgressBar";
            this.labelProgressBar.Size = new System.Drawing.Size(170, 10);
            // 
            // timeLeftLabel
            // 
            this.timeLeftLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.timeLeftLabel.BackColor = System.Drawing.Color.FromArgb(132, 121, 90);
            this.timeLeftLabel.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
            this.timeLeftLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.timeLeftLabel.Location = new System.Drawing.Point(3, 70);
            this.timeLeftLabel.Name = "timeLeftLabel";
            this.timeLeftLabel.Size = new System.Drawing.Size(170, 18);
            this.timeLeftLabel.Text = "Time Left to Act";
            this.timeLeftLabel.Visible = false;
            // 
            // Confirm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(176, 220);
            this.Controls.Add(this.timeLeftLabel);
            this.Controls.Add(this.labelProgressBar);
            this.Controls.Add(this.messageLabel);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "Confirm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Label labelProgressBar;
        private System.Windows.Forms.Label timeLeftLabel;

        public TableControl tableControl { get { return table; } set { table = value; } }
    }
}
