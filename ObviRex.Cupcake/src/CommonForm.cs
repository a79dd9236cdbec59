using System;
using System.Drawing;
using System.Windows.Forms;
using TorroLia.CommonUI;

namespace ObviRex.Cupcake {
	/// <summary>
	/// A form with two soft-key buttons along its bottom. A tap on a button, or its key (F1 left,
	/// F2 right, the phone's soft keys), pushes it and calls OnLeftButtonClick or
	/// OnRightButtonClick. Labels left hidden by a form are drawn by it over its background.
	/// </summary>
	public class CommonForm : Form {
		private CustomButton m_LeftButton;
		private CustomButton m_RightButton;

		public CommonForm(string leftText, string rightText) {
			m_LeftButton = new CustomButton(leftText, (int)Statics.ButtonFont.Size);
			m_RightButton = new CustomButton(rightText, (int)Statics.ButtonFont.Size);
		}

		public CustomButton LeftButton {
			get { return m_LeftButton; }
		}

		public CustomButton RightButton {
			get { return m_RightButton; }
		}

		protected virtual void OnLeftButtonClick() {
		}

		protected virtual void OnRightButtonClick() {
		}

		private void PushLeftButton() {
			m_LeftButton.IsPushed = true;
			Invalidate();
			OnLeftButtonClick();
		}

		private void PushRightButton() {
			m_RightButton.IsPushed = true;
			Invalidate();
			OnRightButtonClick();
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.F1) {
				PushLeftButton();
			}
			else if (e.KeyCode == Keys.F2) {
				PushRightButton();
			}
			base.OnKeyDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			if (m_LeftButton.IsHit(e.Location)) {
				PushLeftButton();
			}
			else if (m_RightButton.IsHit(e.Location)) {
				PushRightButton();
			}
			base.OnMouseDown(e);
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			foreach (Control control in Controls) {
				Label label = control as Label;
				if (label != null && !label.Visible) {
					using (Brush back = new SolidBrush(label.BackColor), fore = new SolidBrush(label.ForeColor)) {
						e.Graphics.FillRectangle(back, label.Bounds);
						e.Graphics.DrawString(label.Text, label.Font, fore, label.Bounds);
					}
				}
			}
			int height = m_LeftButton.GetLowerLeft().Height;
			int half = ClientSize.Width / 2;
			m_LeftButton.Draw(e.Graphics, new Rectangle(0, ClientSize.Height - height, half, height));
			m_RightButton.Draw(e.Graphics, new Rectangle(half, ClientSize.Height - height, ClientSize.Width - half, height));
		}
	}
}
