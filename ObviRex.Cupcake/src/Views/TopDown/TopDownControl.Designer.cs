using System.ComponentModel;

namespace ObviRex.Cupcake.Views.TopDown
{
	partial class TopDownControl
	{
		private IContainer components = null;

		private System.Windows.Forms.Timer animationTimer;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing && (m_BackBuffer != null))
			{
				m_BackBuffer.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.animationTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();

			// animationTimer
			this.animationTimer.Enabled = true;
			this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);

			// TopDownControl
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Name = "TopDownControl";
			this.Resize += new System.EventHandler(this.TopDownControl_Resize);
			this.ResumeLayout(false);
		}
	}
}
