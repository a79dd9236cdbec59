/*
 * Login form that either opens an account-creation dialog or performs a two-step remote login: it
 * starts a lightweight server session, then sends the credentials in a single tab-separated
 * request. On success it keeps the session id, nickname and user name in static fields and the
 * registry, so the static credential helpers can return them after the form is gone. The user name
 * is read from the registry, with the in-memory value as a fallback, while the password is read
 * only from memory. On devices that are not smartphones, focus on either text box shows the
 * on-screen input panel and losing focus hides it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.WindowsMobile.Forms;
using Microsoft.WindowsCE.Forms;


namespace ObviRex.Cupcake {
	/// <summary>
	/// Login
	/// </summary>
	public class Login : CommonForm {
		private Label emailLabel;
		private TextBox emailAddress;
		private TextBox password;
		private Label passwordLabel;
		private CheckBox newAccount;
		private InputPanel inputPanel1;
		/// <summary>
		/// Set to false at the start of every right-button press and to true only after an accepted
		/// login response.
		/// </summary>
		public static bool isLoginOK = false;
		internal static string m_UserName;
		internal static string m_Password;
		/// <summary>
		/// Holds the StartLightWeightSession result; an empty value or one starting with "-" is
		/// treated as failure.
		/// </summary>
		internal static string serverSessionId = string.Empty;
		internal static string userSessionId = string.Empty;
		internal static string userNickName = string.Empty;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			// Removes the handler added at the end of the constructor, so the event no longer
			// calls into this form.
			Metrics.DeviceClassChanged -= new EventHandler(Metrics_DeviceClassChanged);
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// This method is required for Windows Forms designer support. Do not change the method contents inside the 
		/// source code editor. The Forms designer might not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.emailLabel = new System.Windows.Forms.Label();
			this.emailAddress = new System.Windows.Forms.TextBox();
			this.password = new System.Windows.Forms.TextBox();
			this.passwordLabel = new System.Windows.Forms.Label();
			this.newAccount = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();

			// emailLabel
			this.emailLabel.BackColor = System.Drawing.Color.FromArgb(132, 121, 90);
			this.emailLabel.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.emailLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
			this.emailLabel.Location = new System.Drawing.Point(3, 40);
			this.emailLabel.Name = "emailLabel";
			this.emailLabel.Size = new System.Drawing.Size(81, 30);
			this.emailLabel.Text = "E-mail:";
			this.emailLabel.Visible = false;

			// emailAddress
			this.emailAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.emailAddress.Location = new System.Drawing.Point(3, 65);
			this.emailAddress.Name = "emailAddress";
			this.emailAddress.Size = new System.Drawing.Size(170, 22);
			this.emailAddress.TabIndex = 0;
			this.emailAddress.GotFocus += new System.EventHandler(this.emailAddress_GotFocus);
			this.emailAddress.LostFocus += new System.EventHandler(this.emailAddress_LostFocus);

			// password
			this.password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.password.Location = new System.Drawing.Point(3, 117);
			this.password.Name = "password";
			this.password.PasswordChar = '*';
			this.password.Size = new System.Drawing.Size(170, 22);
			this.password.TabIndex = 1;
			this.password.GotFocus += new System.EventHandler(this.password_GotFocus);
			this.password.LostFocus += new System.EventHandler(this.password_LostFocus);

			// passwordLabel
			this.passwordLabel.BackColor = System.Drawing.Color.FromArgb(132, 121, 90);
			this.passwordLabel.Font = new System.Drawing.Font("Segoe Condensed", 9F, System.Drawing.FontStyle.Bold);
			this.passwordLabel.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
			this.passwordLabel.Location = new System.Drawing.Point(3, 98);
			this.passwordLabel.Name = "passwordLabel";
			this.passwordLabel.Size = new System.Drawing.Size(100, 30);
			this.passwordLabel.Text = "Password:";
			this.passwordLabel.Visible = false;

			// newAccount
			this.newAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.newAccount.BackColor = System.Drawing.Color.FromArgb(134, 128, 98);
			this.newAccount.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.newAccount.ForeColor = System.Drawing.Color.FromArgb(214, 174, 57);
			this.newAccount.Location = new System.Drawing.Point(3, 144);
			this.newAccount.Name = "newAccount";
			this.newAccount.Size = new System.Drawing.Size(170, 28);
			this.newAccount.TabIndex = 2;
			this.newAccount.Text = "I need to create a free account";

			// Login
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(176, 220);
			this.Controls.Add(this.newAccount);
			this.Controls.Add(this.password);
			this.Controls.Add(this.passwordLabel);
			this.Controls.Add(this.emailAddress);
			this.Controls.Add(this.emailLabel);
			this.KeyPreview = true;
			this.Name = "Login";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;

			this.ResumeLayout(false);
		}

		#endregion

		#region Private Members - from VisualDesignerPlus

		private System.ComponentModel.IContainer components = null;

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public Login()
			: base(Statics.CancelButtonText, Statics.LoginButtonText) {
			InitializeComponent();
			AdjustComponent();

			if (!Statics.IsSmartphone()) {
				// Created only on non-smartphones; every focus and mouse handler checks it for
				// null, so smartphones never toggle an input panel.
				inputPanel1 = new InputPanel();
			}

			InputModeHelper.SetInputMode(emailAddress, InputModeHelper.InputMode.Text);
			InputModeHelper.SetInputMode(password, InputModeHelper.InputMode.Text);

			// Stacks the controls below emailLabel, replacing the designer Top values; with
			// emailLabel.Top 40 and a LabelHeight of 20, emailAddress goes to 60, passwordLabel to
			// 85, password to 105 and newAccount to 135.
			emailAddress.Top = emailLabel.Top + Metrics.LabelHeight;
			passwordLabel.Top = emailAddress.Top + emailAddress.Height + 3;
			password.Top = passwordLabel.Top + Metrics.LabelHeight;
			newAccount.Top = password.Top + password.Height + 8;

			// If a user name was saved earlier, it is filled in and focus goes straight to the
			// password.
			string lastUserName = Registry.GetValue(Statics.RegistryKey, Statics.UserNameValueName, null) as string;
			if (!string.IsNullOrEmpty(lastUserName)) {
				emailAddress.Text = lastUserName;
				password.Focus();
			}
			else {
				emailAddress.Focus();
			}

			Metrics.DeviceClassChanged += new EventHandler(Metrics_DeviceClassChanged);
		}

		private void AdjustComponent() {
			emailLabel.Text = Statics.TextEmailLabel;
			passwordLabel.Text = Statics.TextPasswordLabel;
			newAccount.Text = Statics.TextCreateFreeAccount;
		}

		private void Metrics_DeviceClassChanged(object sender, EventArgs e) {
			// Runs only while the form has focus; gives each text box equal side margins, so Width
			// 240 with Left 3 gives 234.
			if (Focused) {
				emailAddress.Width = Width - emailAddress.Left * 2;
				password.Width = Width - password.Left * 2;
				Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
			}
		}

		#region Credentials

		/// <summary>
		/// True only after a successful login or account creation has set m_UserName;
		/// ClearCredentials makes it false again.
		/// </summary>
		internal static bool AreCredentialsStored {
			get { return (String.IsNullOrEmpty(m_UserName) == false); }
		}

		internal static void GetCredentials(out string userName, out string password) {
			// A stored registry value wins; m_UserName is returned only when that value does not
			// exist.
			userName = Registry.GetValue(Statics.RegistryKey, Statics.UserNameValueName, m_UserName) as string;
			password = m_Password;
		}

		internal static string GetUsername() {
			return Registry.GetValue(Statics.RegistryKey, Statics.UserNameValueName, m_UserName) as string;
		}

		internal static string GetPassword() {
			// Trimmed to match the text sent in the login request, while m_Password itself keeps
			// the untrimmed text.
			return m_Password.Trim();
		}

		internal static void ClearCredentials() {
			// Writes empty strings instead of deleting the values, so GetUsername later returns an
			// empty string rather than falling back to m_UserName.
			Registry.SetValue(Statics.RegistryKey, Statics.UserNameValueName, String.Empty);
			Registry.SetValue(Statics.RegistryKey, Statics.PasswordValueName, String.Empty);
			m_Password = String.Empty;
			m_UserName = String.Empty;
		}

		#endregion

		#region Overrides

		protected override void OnLeftButtonClick() {
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void OnRightButtonClick() {
			LeftButton.IsPushed = false;
			RightButton.IsPushed = false;

            isLoginOK = false;

            if ( newAccount.Checked ) {
                CreateAccount();

			}
            else {
				// Each field must contain at least one non-whitespace character.
				if (String.IsNullOrEmpty(emailAddress.Text) || String.IsNullOrEmpty(password.Text) ||
					(emailAddress.Text.Trim().Length < 1) ||
					(password.Text.Trim().Length < 1)) {
					Statics.DisplayMessage(Statics.LoginError, MessageBoxIcon.Stop);
					Invalidate();
				}
				else {
					serverSessionId = Main.MobileBridge.Invoke(Statics.StartLightWeightSession, null, Statics.InvocationTimeout, null);
					if (String.IsNullOrEmpty(serverSessionId) || serverSessionId.StartsWith("-")) {
						Statics.DisplayMessage(Statics.LoginError, MessageBoxIcon.Stop);
					}
					else {
						// Tab-separated request: server session id, trimmed e-mail, trimmed
						// password, "MB" plus the machine code, and a loopback address.
						string ret = Main.MobileBridge.Invoke(Statics.Login, serverSessionId + "\t" + emailAddress.Text.Trim() + "\t" + password.Text.Trim() + "\tMB" + Statics.MachineCode + "\t127.0.0.1", Statics.InvocationTimeout, null);
						// A reply is rejected if it is empty or starts with "Err" or "-";
						// otherwise "abc\tRex" yields userSessionId "abc" and userNickName "Rex".
						if (!String.IsNullOrEmpty(ret) && (ret.StartsWith("Err").Equals(false)) && (ret.StartsWith("-").Equals(false))) {
							// parse userSessionID:
							string[] sessionInfo = ret.Split('\t');
							userSessionId = sessionInfo[0];
							if (sessionInfo.Length > 1) {
								userNickName = sessionInfo[1];
								Registry.SetValue(Statics.RegistryKey, Statics.UserNickeName, userNickName);
							}
							Registry.SetValue(Statics.RegistryKey, Statics.UserNameValueName, emailAddress.Text);
							m_UserName = emailAddress.Text;
							m_Password = password.Text;
							isLoginOK = true;
							DialogResult = DialogResult.OK;
							System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
						}
						else {
							Statics.DisplayMessage(Statics.LoginError, MessageBoxIcon.Stop);
						}
					}
				}
			}
		}

		private void CreateAccount() {
			CreateAccount accountCreation = new CreateAccount();
			accountCreation.Email = emailAddress.Text;
			accountCreation.Password = password.Text;
			// On OK, the values returned by the dialog replace the fields and statics, and the
			// form closes without running the server login, so isLoginOK stays false.
			DialogResult ret = accountCreation.ShowDialog();
			if (ret == DialogResult.OK) {
				emailAddress.Text = accountCreation.Email;
				password.Text = accountCreation.Password;
				m_UserName = emailAddress.Text;
				m_Password = password.Text;
				DialogResult = DialogResult.OK;
				Close();
			}
			accountCreation.Dispose();
		}

		/// <summary>
		/// Tapping the form outside the text boxes hides the input panel.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {
			if (inputPanel1 != null) {
				inputPanel1.Enabled = false;
			}
			base.OnMouseDown(e);
		}

		private void emailAddress_GotFocus(object sender, EventArgs e) {
			if (inputPanel1 != null) {
				inputPanel1.Enabled = true;
			}
		}

		private void emailAddress_LostFocus(object sender, EventArgs e) {
			if (inputPanel1 != null) {
				inputPanel1.Enabled = false;
			}
		}

		private void password_GotFocus(object sender, EventArgs e) {
			if (inputPanel1 != null) {
				inputPanel1.Enabled = true;
			}
		}

		private void password_LostFocus(object sender, EventArgs e) {
			if (inputPanel1 != null) {
				inputPanel1.Enabled = false;
			}
		}

		#endregion

	}
}
