/*
 * Shows the title, a version line and the about text in a maximized form, with the title docked
 * above the version line and the body filling the rest. The constructor replaces the designer's
 * placeholder texts with Statics strings.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ObviRex.Cupcake {
	/// <summary>
	/// About: the title, the version and the about text; its one soft key closes it.
	/// </summary>
	internal class About : Form {
		private MainMenu mainMenu1;
		private MenuItem okMenuItem;
		private Label titleLabel;
		private Label versionLabel;
		private Label bodyLabel;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.okMenuItem = new System.Windows.Forms.MenuItem();
			this.titleLabel = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.bodyLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();

			// mainMenu1
			this.mainMenu1.MenuItems.Add(this.okMenuItem);

			// okMenuItem
			this.okMenuItem.Text = "OK";
			this.okMenuItem.Click += new System.EventHandler(this.okMenuItem_Click);

			// titleLabel
			this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.titleLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.titleLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(240, 30);

			// versionLabel
			this.versionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.versionLabel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new System.Drawing.Size(240, 20);

			// bodyLabel
			this.bodyLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bodyLabel.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.bodyLabel.Name = "bodyLabel";

			// About
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(101, 94, 70);
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.bodyLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.titleLabel);
			this.Menu = this.mainMenu1;
			this.Name = "About";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		#endregion

		public About() {
			InitializeComponent();

			this.Text = Statics.AboutTitle;
			titleLabel.Text = Statics.AboutTitle;
			versionLabel.Text = Statics.VersionLabel + " " + Assembly.GetExecutingAssembly().GetName().Version;
			bodyLabel.Text = Statics.TextAboutBody;
			okMenuItem.Text = Statics.OKButtonText;
		}

		private void okMenuItem_Click(object sender, EventArgs e) {
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
