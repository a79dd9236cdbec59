/*
 * Joins the table session whose id Main left in Statics.ReJoinTableSessionId and relays traffic in
 * both directions. Incoming web events for that id arrive on the bridge's listener thread. They
 * are parsed into one MessageBatch and passed with BeginInvoke to the controller singleton.
 * Changes to the controller's TopDownView raise OnViewChanged, which copies the board cards and
 * dealer seat into the two controls and repaints them. Outgoing actions come from the keys or the
 * action menu and leave one per batch through the controller. A 100 ms timer animates both
 * controls until OnClosed stops it and detaches the handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObviRex.MobileBridge.DotNet20;
using TorroLia.CommonUI;
using TorroLia.Controller;
using TorroLia.Messaging;
using TorroLia.Views;
using Message = TorroLia.Messaging.Message;

namespace ObviRex.Cupcake {
	/// <summary>
	/// The table screen: the opponents strip over the table. The server's events for the table
	/// session reach the table through the controller, and the player's actions leave through it.
	/// </summary>
	internal class TableForm : Form {
		private OpponentsControl opponentsControl;
		private TableControl tableControl;
		private Timer animationTimer;
		/// <summary>
		/// Copied once at construction, so LeaveTable removes interest in the same id that was
		/// added, even if Statics.ReJoinTableSessionId changes later.
		/// </summary>
		private string m_TableSessionId;
		private TopDownView m_View;

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.opponentsControl = new ObviRex.Cupcake.OpponentsControl();
			this.tableControl = new ObviRex.Cupcake.TableControl();
			this.animationTimer = new System.Windows.Forms.Timer();
			this.SuspendLayout();

			// opponentsControl
			this.opponentsControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.opponentsControl.Location = new System.Drawing.Point(0, 0);
			this.opponentsControl.Name = "opponentsControl";
			this.opponentsControl.Size = new System.Drawing.Size(240, 80);

			// tableControl
			this.tableControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableControl.Location = new System.Drawing.Point(0, 80);
			this.tableControl.Name = "tableControl";
			this.tableControl.Size = new System.Drawing.Size(240, 240);
			this.tableControl.Resize += new System.EventHandler(this.tableControl_Resize);
			this.tableControl.LeaveRequested += new System.EventHandler(this.tableControl_LeaveRequested);
			this.tableControl.CheckFoldRequested += new System.EventHandler(this.tableControl_CheckFoldRequested);
			this.tableControl.MenuClicked += new System.EventHandler<MenuEventArgs>(this.tableControl_MenuClicked);
			this.tableControl.BetSelected += new System.EventHandler<BetEventArgs>(this.tableControl_BetSelected);

			// animationTimer
			this.animationTimer.Interval = 100;
			this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);

			// TableForm
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.tableControl);
			this.Controls.Add(this.opponentsControl);
			this.KeyPreview = true;
			this.Name = "TableForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		#endregion

		public TableForm() {
			InitializeComponent();

			this.Text = Statics.ApplicationTitle;
			m_TableSessionId = Statics.ReJoinTableSessionId;
			for (int seat = 0; seat < opponentsControl.SeatCount; seat++) {
				opponentsControl.ExpandSeat(seat);
				opponentsControl.SetRandomButUniquePlayerAvatar(seat);
			}

			m_View = (TopDownView)ControllerObject.GetInstance().GetView(0);
			m_View.OnViewChanged += new EventHandler(m_View_OnViewChanged);
			Main.MobileBridge.WebEvent += new WesClient.WebEventHandler(MobileBridge_WebEvent);
			// The WebEvent handler is attached before interest is registered, so it is in place
			// before any event for this session can be delivered.
			Main.MobileBridge.AddEventInterest(m_TableSessionId);
			animationTimer.Enabled = true;
		}

		/// <summary>
		/// Maps space-separated card labels, such as "S_A H_K D_7", to their indexes in
		/// Statics.CardLabels; unknown labels are skipped.
		/// </summary>
		internal static int[] GetCardIndexes(string cards) {
			// Labels keep their order and duplicates are kept; null input gives an empty array.
			List<int> indexes = new List<int>();
			if (cards != null) {
				foreach (string label in cards.Split(' ')) {
					int index = Array.IndexOf(Statics.CardLabels, label);
					if (index != -1) {
						indexes.Add(index);
					}
				}
			}
			return indexes.ToArray();
		}

		/// <summary>
		/// Runs on the listener's thread: each line of the event's data is one message, and the
		/// whole batch is handed to the controller on the form's thread.
		/// </summary>
		private void MobileBridge_WebEvent(object sender, WebEventArgs e) {
			// Lines are split on '\n' and trimmed, so a trailing '\r' is removed and blank lines
			// are dropped. BeginInvoke queues the batch for the form's thread and returns at once,
			// so the listener thread never waits on the controller.
			MessageBatch batch = new MessageBatch();
			foreach (string line in e.EventData.Split('\n')) {
				if (line.Trim().Length > 0) {
					batch.Add(Message.Parse(line.Trim()));
				}
			}
			BeginInvoke(new MethodInvoker(delegate { ControllerObject.GetInstance().ReceiveMessageBatch(batch); }));
		}

		private void m_View_OnViewChanged(object sender, EventArgs e) {
			// A community-cards property that is not a string becomes null through as, and
			// GetCardIndexes then passes an empty array. A null dealer property leaves the dealer
			// button where it was.
			tableControl.SetBoardCards(GetCardIndexes(m_View.GetProperty(TopDownView.PROPERTY_COMMUNITY_CARDS) as string));
			object dealer = m_View.GetProperty(TopDownView.PROPERTY_DEALER_BUTTON);
			if (dealer != null) {
				opponentsControl.SetDealerButton((int)dealer);
			}
			opponentsControl.ForceRepaint();
			tableControl.ForceRepaint();
		}

		/// <summary>
		/// Each action goes out alone in its own batch. Fold, check, call and all-in carry null
		/// content, while a bet carries the amount text from BetEventArgs.
		/// </summary>
		private void SendMessage(PokerMessageType type, string[] content) {
			MessageBatch batch = new MessageBatch();
			batch.Add(new Message(type, content));
			ControllerObject.GetInstance().SendMessage(batch);
		}

		/// <summary>
		/// Acts on an item of the action menu.
		/// </summary>
		private void DoMenuItem(string item) {
			// The menu is hidden for every item, including text that matches no branch below,
			// which then does nothing else. Bet and Raise only open the bet panel; the amount is
			// sent later from tableControl_BetSelected.
			tableControl.HideMenu();
			if (item == Statics.MenuBet || item == Statics.MenuRaise) {
				tableControl.BetterVisible = true;
			}
			else if (item == Statics.MenuAllIn) {
				using (Confirm confirm = new Confirm()) {
					confirm.tableControl = tableControl;
					// The player timer is reset before the confirmation opens, and all-in is sent
					// only when Confirm returns OK.
					tableControl.SetPlayerTimer(Statics.SecondsMobilePlayerTurn);
					if (confirm.ShowDialog() == DialogResult.OK) {
						SendMessage(PokerMessageType.PlayerAllIn, null);
					}
				}
			}
			else if (item == Statics.MenuFold) {
				SendMessage(PokerMessageType.PlayerFold, null);
			}
			else if (item == Statics.MenuCheck) {
				SendMessage(PokerMessageType.PlayerCheck, null);
			}
			else if (item == Statics.MenuCall) {
				SendMessage(PokerMessageType.PlayerCall, null);
			}
		}

		private void LeaveTable() {
			// Stops interest in this table's events and clears the stored session id before
			// closing; OnClosed then stops the timer and detaches the handlers.
			Main.MobileBridge.RemoveEventInterest(m_TableSessionId);
			Statics.ClearTableSessionId();
			Close();
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			// KeyPreview lets the form see these keys before tableControl. F1 leaves at once and
			// F2 opens the full action menu. Enter goes to the bet panel when it is shown, and
			// otherwise to the selected menu item if the menu is visible.
			switch (e.KeyCode) {
				case Keys.F1:
					tableControl.PushLeaveButton();
					LeaveTable();
					break;
				case Keys.F2:
					tableControl.ShowMenu(new string[] { Statics.MenuFold, Statics.MenuCheck, Statics.MenuCall, Statics.MenuBet, Statics.MenuRaise, Statics.MenuAllIn });
					break;
				case Keys.Up:
					tableControl.DoMenuUp();
					break;
				case Keys.Down:
					tableControl.DoMenuDown();
					break;
				case Keys.Left:
					tableControl.DoMenuLeft();
					break;
				case Keys.Right:
					tableControl.DoMenuRight();
					break;
				case Keys.Enter:
					if (tableControl.BetterVisible) {
						tableControl.DoMenuEnter();
					}
					else if (tableControl.IsMenuVisible) {
						DoMenuItem(tableControl.SelectMenuItemText);
					}
					break;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// The arrow keys drive the menu and the bet panel, not the focus.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData) {
			if (keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right) {
				return false;
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnKeyUp(KeyEventArgs e) {
			// Left and right releases are passed on as well, pairing with the DoMenuLeft and
			// DoMenuRight calls made on key down.
			if (e.KeyCode == Keys.Left) {
				tableControl.DoLeftKeyUp();
			}
			else if (e.KeyCode == Keys.Right) {
				tableControl.DoRightKeyUp();
			}
			base.OnKeyUp(e);
		}

		private void tableControl_Resize(object sender, EventArgs e) {
			tableControl.Setup(tableControl.Height);
		}

		private void tableControl_LeaveRequested(object sender, EventArgs e) {
			LeaveTable();
		}

		private void tableControl_CheckFoldRequested(object sender, EventArgs e) {
			tableControl.toggleCheckFold();
		}

		private void tableControl_MenuClicked(object sender, MenuEventArgs e) {
			DoMenuItem(e.Item);
		}

		private void tableControl_BetSelected(object sender, BetEventArgs e) {
			SendMessage(PokerMessageType.PlayerBet, new string[] { e.Bet });
		}

		private void animationTimer_Tick(object sender, EventArgs e) {
			opponentsControl.Animate(null);
			tableControl.Animate(null);
		}

		protected override void OnClosed(EventArgs e) {
			animationTimer.Enabled = false;
			// A new delegate for the same method and target compares equal, so -= removes the
			// handler that the constructor added.
			m_View.OnViewChanged -= new EventHandler(m_View_OnViewChanged);
			Main.MobileBridge.WebEvent -= new WesClient.WebEventHandler(MobileBridge_WebEvent);
			base.OnClosed(e);
		}
	}
}
