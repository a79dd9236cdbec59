/*
 * Collects an e-mail, a nickname and a password, and checks them locally with CheckFields. It then
 * makes two calls through Main.MobileBridge: one returns a server session id, and the other
 * creates the account under that id. A successful reply sets Login's static user session id,
 * nickname and isLoginOK, and stores the nickname and e-mail in the registry. The left soft key
 * cancels and the right one submits.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObviRex.Cupcake {
	/// <summary>
	/// CreateAccount: creates a free account on the server and signs the player in with it.
	/// </summary>
	public class CreateAccount : CommonForm {
		private Label headerLabel;
		private Label emailLabel;
		private TextBox emailAddress;
		private Label nicknameLabel;
		private TextBox nickname;
		private Label passwordLabel;
		private TextBox password;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.headerLabel = new System.Windows.Forms.Label();
			this.emailLabel = new System.Windows.Forms.Label();
			this.emailAddress = new System.Windows.Forms.TextBox();
			this.nicknameLabel = new System.Windows.Forms.Label();
			this.nickname = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.password = new System.Windows.Forms.TextBox();
			this.SuspendLayout();

			// headerLabel
			this.headerLabel.BackColor = System.Drawing.Color.Black;
			this.headerLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.headerLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
			this.headerLabel.Location = new System.Drawing.Point(3, 3);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(234, 34);
			this.headerLabel.Visible = false;

			// emailLabel
			this.emailLabel.BackColor = System.Drawing.Color.FromArgb(132, 121, 90);
			this.emailLabel.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.emailLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
			this.emailLabel.Location = new System.Drawing.Point(3, 40);
			this.emailLabel.Name = "emailLabel";
			this.emailLabel.Size = new System.Drawing.Size(100, 30);
			this.emailLabel.Visible = false;

			// emailAddress
			this.emailAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.emailAddress.Location = new System.Drawing.Point(3, 65);
			this.emailAddress.Name = "emailAddress";
			this.emailAddress.Size = new System.Drawing.Size(170, 22);
			this.emailAddress.TabIndex = 0;

			// nicknameLabel
			this.nicknameLabel.BackColor = System.Drawing.Color.FromArgb(132, 121, 90);
			this.nicknameLabel.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.nicknameLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
			this.nicknameLabel.Location = new System.Drawing.Point(3, 90);
			this.nicknameLabel.Name = "nicknameLabel";
			this.nicknameLabel.Size = new System.Drawing.Size(100, 30);
			this.nicknameLabel.Visible = false;

			// nickname
			this.nickname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.nickname.Location = new System.Drawing.Point(3, 115);
			this.nickname.Name = "nickname";
			this.nickname.Size = new System.Drawing.Size(170, 22);
			this.nickname.TabIndex = 1;

			// passwordLabel
			this.passwordLabel.BackColor = System.Drawing.Color.FromArgb(132, 121, 90);
			this.passwordLabel.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.passwordLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
			this.passwordLabel.Location = new System.Drawing.Point(3, 140);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(100, 30);
			this.passwordLabel.Visible = false;

			// password
			this.password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.password.Location = new System.Drawing.Point(3, 165);
			this.password.Name = "password";
			this.password.PasswordChar = '*';
			this.password.Size = new System.Drawing.Size(170, 22);
			this.password.TabIndex = 2;

			// CreateAccount
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(176, 220);
			this.Controls.Add(this.password);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.nickname);
			this.Controls.Add(this.nicknameLabel);
			this.Controls.Add(this.emailAddress);
			this.Controls.Add(this.emailLabel);
			this.Controls.Add(this.headerLabel);
			this.KeyPreview = true;
			this.Name = "CreateAccount";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		#endregion

		public CreateAccount()
			: base(Statics.CancelButtonText, Statics.SubmitButtonText) {
			InitializeComponent();

			this.Text = Statics.CreateAccountTitle;
			headerLabel.Text = Statics.TextCreateAccountHeader;
			emailLabel.Text = Statics.TextEmailLabel;
			nicknameLabel.Text = Statics.TextNicknameLabel;
			passwordLabel.Text = Statics.TextPasswordLabel;

			// Fields are stacked as on the login form.
			emailAddress.Top = emailLabel.Top + Metrics.LabelHeight;
			// Each box sits LabelHeight below its label, and each next label sits 3 pixels below
			// the box above it. With the designer's emailLabel top of 40 and box height of 22, the
			// nickname label lands at 65 plus LabelHeight.
			nicknameLabel.Top = emailAddress.Top + emailAddress.Height + 3;
			nickname.Top = nicknameLabel.Top + Metrics.LabelHeight;
			passwordLabel.Top = nickname.Top + nickname.Height + 3;
			password.Top = passwordLabel.Top + Metrics.LabelHeight;
		}

		public string Email {
			get { return emailAddress.Text; }
			set { emailAddress.Text = value; }
		}

		public string Password {
			get { return password.Text; }
			set { password.Text = value; }
		}

		/// <summary>
		/// Returns the message of the first rule the fields break, or null when they keep them all.
		/// </summary>
		internal static string CheckFields(string email, string nickname, string password) {
			int at = email.IndexOf('@');
			if (at < 1 || email.IndexOf('.', at) < at + 2 || email.EndsWith(".")) {
				return Statics.InvalidEmailMsg;
			}
			if (nickname.Length < 5) {
				return Statics.NicknameTooShortMsg;
			}
			if (nickname.Length > 12) {
				return Statics.NicknameTooLongMsg;
			}
			if (password.Length < 6) {
				return Statics.PasswordTooShortMsg;
			}
			return null;
		}

		protected override void OnLeftButtonClick() {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void OnRightButtonClick() {
			// Both soft keys are set back to not pushed before any check, so the Invalidate on
			// either failure path repaints the form with them released.
			LeftButton.IsPushed = false;
			RightButton.IsPushed = false;

			string message = CheckFields(emailAddress.Text.Trim(), nickname.Text.Trim(), password.Text.Trim());
			if (message != null) {
				Statics.DisplayMessage(message, MessageBoxIcon.Exclamation);
				Invalidate();
				return;
			}

			// The create call's data is tab-separated in this order: server session id, e-mail,
			// nickname, password, then "MB" followed by the machine code. A reply that is empty or
			// starts with "Err" or "-" counts as failure and is shown after AccountCreationFailed.
			string serverSessionId = Main.MobileBridge.Invoke(Statics.StartLightWeightSession, null, Statics.InvocationTimeout, null);
			string ret = Main.MobileBridge.Invoke(Statics.CreateAccount, serverSessionId + "\t" + emailAddress.Text.Trim() + "\t" + nickname.Text.Trim() + "\t" + password.Text.Trim() + "\tMB" + Statics.MachineCode, Statics.InvocationTimeout, null);
			if (String.IsNullOrEmpty(ret) || ret.StartsWith("Err") || ret.StartsWith("-")) {
				Statics.DisplayMessage(Statics.AccountCreationFailed + ret, MessageBoxIcon.Exclamation);
				Invalidate();
				return;
			}

			// The reply is read as Login reads its own: user session id, then nickname.
			string[] sessionInfo = ret.Split('\t');
			Login.userSessionId = sessionInfo[0];
			if (sessionInfo.Length > 1) {
				Login.userNickName = sessionInfo[1];
				Registry.SetValue(Statics.RegistryKey, Statics.UserNickeName, Login.userNickName);
			}
			Registry.SetValue(Statics.RegistryKey, Statics.UserNameValueName, emailAddress.Text);
			Login.isLoginOK = true;
			Statics.DisplayMessage(Statics.AccountCreationSuccessful, MessageBoxIcon.None);
			DialogResult = DialogResult.OK;
		}
	}
}
