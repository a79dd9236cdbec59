/*
 * Hosts the top-down table view full screen under a three-item menu whose texts come from Statics.
 * Start Playing asks the server for a table session for the signed-in user's session id. On
 * success it stores the id in Statics.ReJoinTableSessionId before building TableForm, whose
 * constructor copies it from there. Change Options shows the Options dialog. Closing this window
 * disposes the bridge client that other forms reach through Main.MobileBridge.
 */
using System;
using System.Windows.Forms;
using ObviRex.MobileBridge.DotNet20;
using ObviRex.Cupcake.Views.TopDown;

namespace ObviRex.Cupcake {
	/// <summary>
	/// The main window: the table seen from above and the main menu.
	/// </summary>
	public class Main : Form {
		/// <summary>
		/// The client of the Web Events Server, connected at the program's start.
		/// </summary>
		internal static WesClient MobileBridge;

		private MainMenu mainMenu1;
		private MenuItem startPlayingMenuItem;
		private MenuItem changeOptionsMenuItem;
		private MenuItem exitMenuItem;
		private TopDownControl topDownControl;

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
			this.startPlayingMenuItem = new System.Windows.Forms.MenuItem();
			this.changeOptionsMenuItem = new System.Windows.Forms.MenuItem();
			this.exitMenuItem = new System.Windows.Forms.MenuItem();
			this.topDownControl = new ObviRex.Cupcake.Views.TopDown.TopDownControl();
			this.SuspendLayout();

			// mainMenu1
			this.mainMenu1.MenuItems.Add(this.startPlayingMenuItem);
			this.mainMenu1.MenuItems.Add(this.changeOptionsMenuItem);
			this.mainMenu1.MenuItems.Add(this.exitMenuItem);

			// startPlayingMenuItem
			this.startPlayingMenuItem.Text = "Start Playing";
			this.startPlayingMenuItem.Click += new System.EventHandler(this.startPlayingMenuItem_Click);

			// changeOptionsMenuItem
			this.changeOptionsMenuItem.Text = "Change Options";
			this.changeOptionsMenuItem.Click += new System.EventHandler(this.changeOptionsMenuItem_Click);

			// exitMenuItem
			this.exitMenuItem.Text = "Exit";
			this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);

			// topDownControl
			this.topDownControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.topDownControl.Location = new System.Drawing.Point(0, 0);
			this.topDownControl.Name = "topDownControl";
			this.topDownControl.Size = new System.Drawing.Size(240, 266);

			// Main
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(240, 266);
			this.Controls.Add(this.topDownControl);
			this.Menu = this.mainMenu1;
			this.Name = "Main";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		#endregion

		public Main() {
			InitializeComponent();

			this.Text = Statics.ApplicationTitle;
			startPlayingMenuItem.Text = Statics.MenuStartPlaying;
			changeOptionsMenuItem.Text = Statics.MenuChangeOptions;
			exitMenuItem.Text = Statics.MenuExit;
		}

		private void startPlayingMenuItem_Click(object sender, EventArgs e) {
			string tableSessionId = MobileBridge.Invoke(Statics.StartTableSession, Login.userSessionId, Statics.InvocationTimeout, null);
			// An empty id or one starting with "-" means no table session was started.
			if (String.IsNullOrEmpty(tableSessionId) || tableSessionId.StartsWith("-")) {
				Statics.DisplayMessage(Statics.TableError, MessageBoxIcon.Stop);
				return;
			}
			Statics.ReJoinTableSessionId = tableSessionId;
			// ShowDialog blocks until the table form closes, and the using block then disposes it,
			// so each start builds a fresh TableForm.
			using (TableForm table = new TableForm()) {
				table.ShowDialog();
			}
		}

		private void changeOptionsMenuItem_Click(object sender, EventArgs e) {
			using (Options options = new Options()) {
				options.ShowDialog();
			}
		}

		private void exitMenuItem_Click(object sender, EventArgs e) {
			Close();
		}

		protected override void OnClosed(EventArgs e) {
			// Once the main window has closed the bridge is disposed, so no form may use
			// Main.MobileBridge after this point.
			MobileBridge.Dispose();
			base.OnClosed(e);
		}
	}
}
