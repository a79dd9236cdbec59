namespace ObviRex.Cupcake
{
    partial class Options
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
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.turnIndicatorLabel = new System.Windows.Forms.Label();
            this.hidePlayersLabel = new System.Windows.Forms.Label();
            this.autoPost = new System.Windows.Forms.CheckBox();
            this.hiddenLinkLabel = new System.Windows.Forms.LinkLabel();
            this.checkBoxFourColorDeck = new System.Windows.Forms.CheckBox();
            this.turnIndicator = new System.Windows.Forms.ComboBox();
            this.hidePlayers = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // linkLabel2
            // 
            this.linkLabel2.BackColor = System.Drawing.Color.FromArgb(181, 190, 115);
            this.linkLabel2.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Underline);
            this.linkLabel2.ForeColor = System.Drawing.Color.White;
            this.linkLabel2.Location = new System.Drawing.Point(3, 187);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(0, 0);
            this.linkLabel2.TabIndex = 0;
            this.linkLabel2.TabStop = false;
            this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // turnIndicatorLabel
            // 
            this.turnIndicatorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.turnIndicatorLabel.BackColor = System.Drawing.Color.FromArgb(115, 113, 82);
            this.turnIndicatorLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.turnIndicatorLabel.Location = new System.Drawing.Point(2, 4);
            this.turnIndicatorLabel.Name = "turnIndicatorLabel";
            this.turnIndicatorLabel.Size = new System.Drawing.Size(170, 30);
            this.turnIndicatorLabel.Text = "When it\'s your turn:";
            this.turnIndicatorLabel.Visible = false;
            // 
            // hidePlayersLabel
            // 
            this.hidePlayersLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.hidePlayersLabel.BackColor = System.Drawing.Color.FromArgb(115, 113, 82);
            this.hidePlayersLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.hidePlayersLabel.Location = new System.Drawing.Point(2, 56);
            this.hidePlayersLabel.Name = "hidePlayersLabel";
            this.hidePlayersLabel.Size = new System.Drawing.Size(170, 30);
            this.hidePlayersLabel.Text = "Hide players:";
            this.hidePlayersLabel.Visible = false;
            // 
            // autoPost
            // 
            this.autoPost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.autoPost.BackColor = System.Drawing.Color.FromArgb(134, 128, 98);
            this.autoPost.Checked = true;
            this.autoPost.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoPost.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.autoPost.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.autoPost.Location = new System.Drawing.Point(2, 101);
            this.autoPost.Name = "autoPost";
            this.autoPost.Size = new System.Drawing.Size(170, 28);
            this.autoPost.TabIndex = 2;
            this.autoPost.Text = "Auto-post entry blind";
            // 
            // hiddenLinkLabel
            // 
            this.hiddenLinkLabel.BackColor = System.Drawing.Color.FromArgb(134, 128, 98);
            this.hiddenLinkLabel.ForeColor = System.Drawing.Color.FromArgb(134, 128, 98);
            this.hiddenLinkLabel.Location = new System.Drawing.Point(4, 200);
            this.hiddenLinkLabel.Name = "hiddenLinkLabel";
            this.hiddenLinkLabel.Size = new System.Drawing.Size(1, 1);
            this.hiddenLinkLabel.TabIndex = 17;
            this.hiddenLinkLabel.Text = " ";
            // 
            // checkBoxFourColorDeck
            // 
            this.checkBoxFourColorDeck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxFourColorDeck.BackColor = System.Drawing.Color.FromArgb(134, 128, 98);
            this.checkBoxFourColorDeck.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.checkBoxFourColorDeck.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.checkBoxFourColorDeck.Location = new System.Drawing.Point(2, 131);
            this.checkBoxFourColorDeck.Name = "checkBoxFourColorDeck";
            this.checkBoxFourColorDeck.Size = new System.Drawing.Size(170, 28);
            this.checkBoxFourColorDeck.TabIndex = 3;
            this.checkBoxFourColorDeck.Text = "Four Color Deck";
            // 
            // turnIndicator
            // 
            this.turnIndicator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.turnIndicator.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.turnIndicator.Location = new System.Drawing.Point(2, 34);
            this.turnIndicator.Name = "turnIndicator";
            this.turnIndicator.Size = new System.Drawing.Size(170, 21);
            this.turnIndicator.TabIndex = 0;
            // 
            // hidePlayers
            // 
            this.hidePlayers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.hidePlayers.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.hidePlayers.Location = new System.Drawing.Point(3, 73);
            this.hidePlayers.Name = "hidePlayers";
            this.hidePlayers.Size = new System.Drawing.Size(170, 21);
            this.hidePlayers.TabIndex = 1;
            // 
            // Options
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(176, 220);
            this.Controls.Add(this.hidePlayers);
            this.Controls.Add(this.turnIndicator);
            this.Controls.Add(this.checkBoxFourColorDeck);
            this.Controls.Add(this.hiddenLinkLabel);
            this.Controls.Add(this.autoPost);
            this.Controls.Add(this.hidePlayersLabel);
            this.Controls.Add(this.turnIndicatorLabel);
            this.Controls.Add(this.linkLabel2);
            this.KeyPreview = true;
            this.Name = "Options";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Label turnIndicatorLabel;
        private System.Windows.Forms.Label hidePlayersLabel;
        private System.Windows.Forms.CheckBox autoPost;
        private System.Windows.Forms.LinkLabel hiddenLinkLabel;
        private System.Windows.Forms.CheckBox checkBoxFourColorDeck;
        private System.Windows.Forms.ComboBox turnIndicator;
        private System.Windows.Forms.ComboBox hidePlayers;
    }
}
