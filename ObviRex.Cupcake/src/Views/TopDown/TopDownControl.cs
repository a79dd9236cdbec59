using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObviRex.Cupcake.Views.TopDown
{
	public partial class TopDownControl : UserControl
	{
		private Image m_BackBuffer;
		private bool m_Dirty = true;
		private Background m_BackgroundControl = new Background();

		public TopDownControl()
		{
			InitializeComponent();

			Setup();
		}

		private bool IsPortrait
		{
			get
			{
				// A square control counts as landscape.
				return Width < Height;
			}
		}

		private int RenderWidth
		{
			get
			{
				return IsPortrait ? 480 : 640;
			}
		}

		private int RenderHeight
		{
			get
			{
				return IsPortrait ? 640 : 480;
			}
		}

		private void Setup()
		{
			// The background gets a fixed 480x640 or 640x480 area chosen by orientation, whatever
			// the control's actual size.
			m_BackgroundControl.Initialize(new System.Drawing.Rectangle(0, 0, RenderWidth, RenderHeight));

			m_Dirty = true;
			Invalidate();
		}

		/// <summary>
		/// Left empty so the default background erase does not paint over the control before
		/// OnPaint, which would cause flicker.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// Drawing happens while m_Dirty is set. Setup and each animation tick set it, and it
			// is cleared here before drawing.
			if (m_Dirty)
			{
				m_Dirty = false;

				DrawBackground(e.Graphics);
			}
		}

		private void DrawBackground(Graphics graphics)
		{
			if (m_BackBuffer != null)
			{
				if (m_BackBuffer.Width != RenderWidth ||
					m_BackBuffer.Height != RenderHeight)
				{
					m_BackBuffer.Dispose();
					m_BackBuffer = null;
				}
			}

			if (m_BackBuffer == null)
			{
				// The buffer holds the whole RenderWidth/RenderHeight area, and is rebuilt above
				// whenever the orientation changes.
				m_BackBuffer = new Bitmap(RenderWidth, RenderHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			}

			Brush fillColor;
			using (Graphics g = Graphics.FromImage(m_BackBuffer))
			{
				fillColor = new SolidBrush(System.Drawing.Color.FromArgb(114, 106, 69));
				try
				{
					g.FillRectangle(fillColor, 0, 0, m_BackBuffer.Width, m_BackBuffer.Height); // this removes the global background since the image isn't big enough to cover the screen
					m_BackgroundControl.Animate(g);
				}
				finally
				{
					if (fillColor != null)
						fillColor.Dispose();
				}
			}
			// Only a 240-wide portrait or 320-wide landscape control takes the stretch path. Every
			// other size is filled first and then drawn centered.
			if ((IsPortrait && Width == 240) ||
				(!IsPortrait && Width == 320)) // stretch
			{
				graphics.DrawImage(m_BackBuffer,
									new Rectangle(0, 0, Width, Height), // destiny, the whole screen
									new Rectangle(0, 0, m_BackBuffer.Width, m_BackBuffer.Height), // source, the back buffer
									GraphicsUnit.Pixel);
			}
			else // clip
			{
				fillColor = new SolidBrush(System.Drawing.Color.FromArgb(114, 106, 69));
				try
				{
				graphics.FillRectangle(fillColor, 0, 0, Width, Height); // erase the global background to get the correct margins
				}
				finally
				{
					if (fillColor != null)
						fillColor.Dispose();
				}
				graphics.DrawImage(m_BackBuffer,
							new Rectangle((Width - m_BackBuffer.Width) / 2, (Height - m_BackBuffer.Height) / 2, m_BackBuffer.Width, m_BackBuffer.Height), // destiny, the center of the screen
							new Rectangle(0, 0, m_BackBuffer.Width, m_BackBuffer.Height), // source, the back buffer
							GraphicsUnit.Pixel);
			}
		}

		private void animationTimer_Tick(object sender, EventArgs e)
		{
			m_Dirty = true;
			Invalidate();
		}

		private void TopDownControl_Resize(object sender, EventArgs e)
		{
			// Re-running Setup on resize picks up an orientation change and forces a redraw.
			Setup();
		}

	}
}
