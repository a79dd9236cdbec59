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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.autoPost = new System.Windows.Forms.CheckBox();
            this.hiddenLinkLabel = new System.Windows.Forms.LinkLabel();
            this.checkBoxFourColorDeck = new System.Windows.Forms.CheckBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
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
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.FromArgb(115, 113, 82);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.label1.Location = new System.Drawing.Point(2, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 30);
            this.label1.Text = "When it\'s your turn:";
            this.label1.Visible = false;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.FromArgb(115, 113, 82);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
            this.label2.Location = new System.Drawing.Point(2, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(170, 30);
            this.label2.Text = "Hide players:";
            this.label2.Visible = false;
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
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox1.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Regular);
            this.comboBox1.Location = new System.Drawing.Point(2, 34);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(170, 21);
            this.comboBox1.TabIndex = 0;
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
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.checkBoxFourColorDeck);
            this.Controls.Add(this.hiddenLinkLabel);
            this.Controls.Add(this.autoPost);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabel2);
            this.KeyPreview = true;
            this.Name = "Options";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox autoPost;
        private System.Windows.Forms.LinkLabel hiddenLinkLabel;
        private System.Windows.Forms.CheckBox checkBoxFourColorDeck;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox hidePlayers;
    }
}
