namespace ObviRex.Cupcake
{
    partial class Eula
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Eula));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.acceptMenuItem = new System.Windows.Forms.MenuItem();
            this.declineMenuItem = new System.Windows.Forms.MenuItem();
            this.eulaTextBox = new System.Windows.Forms.TextBox();
            this.labelEula = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.acceptMenuItem);
            this.mainMenu1.MenuItems.Add(this.declineMenuItem);
            // 
            // acceptMenuItem
            // 
            this.acceptMenuItem.Text = "&Accept";
            this.acceptMenuItem.Click += new System.EventHandler(this.acceptMenuItem_Click);
            // 
            // declineMenuItem
            // 
            this.declineMenuItem.Text = "&Decline";
            this.declineMenuItem.Click += new System.EventHandler(this.declineMenuItem_Click);
            // 
            // eulaTextBox
            // 
            this.eulaTextBox.BackColor = System.Drawing.Color.FromArgb(101, 94, 70);
            this.eulaTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eulaTextBox.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
            this.eulaTextBox.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.eulaTextBox.Location = new System.Drawing.Point(0, 15);
            this.eulaTextBox.Multiline = true;
            this.eulaTextBox.Name = "eulaTextBox";
            this.eulaTextBox.ReadOnly = true;
            this.eulaTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.eulaTextBox.Size = new System.Drawing.Size(240, 251);
            this.eulaTextBox.TabIndex = 0;
            this.eulaTextBox.Text = resources.GetString("eulaTextBox.Text");
            this.eulaTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.eulaTextBox_KeyDown);
            this.eulaTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.eulaTextBox_KeyPress);
            // 
            // labelEula
            // 
            this.labelEula.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelEula.Font = new System.Drawing.Font("Segoe Condensed", 6F, System.Drawing.FontStyle.Regular);
            this.labelEula.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.labelEula.Location = new System.Drawing.Point(0, 0);
            this.labelEula.Name = "labelEula";
            this.labelEula.Size = new System.Drawing.Size(240, 15);
            this.labelEula.Text = "Use of Card Room Pro is governed by the following license agreement:";
            // 
            // Eula
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(101, 94, 70);
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.eulaTextBox);
            this.Controls.Add(this.labelEula);
            this.Menu = this.mainMenu1;
            this.Name = "Eula";
            this.Text = "Card Room Pro";
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem acceptMenuItem;
        private System.Windows.Forms.MenuItem declineMenuItem;
        private System.Windows.Forms.TextBox eulaTextBox;
        private System.Windows.Forms.Label labelEula;

    }
}
