/*
 * Paints the table on the Graphics given to Animate, inside the rectangle from the last Initialize
 * call, and builds new brushes on every call. It fills a rail-coloured ellipse, then a smaller
 * felt ellipse over it so a ring of rail stays visible. It then centres the logo on the felt, at
 * no more than half the felt's width and keeping its aspect ratio.
 */
using System;
using System.Drawing;
using ObviRex.Cupcake.Resources;

namespace ObviRex.Cupcake
{
	/// <summary>
	/// The table top seen from above: an oval of felt inside a rail, with the logo in its middle.
	/// </summary>
	internal class Background : INotifyAnimate
	{
		private static readonly Color _RailColor = Color.FromArgb(72, 40, 16);

		private Rectangle _target;

		public void Initialize(Rectangle target)
		{
			_target = target;
		}

		public void Animate(Graphics graphics)
		{
			// For a 240x266 target, margin is 20 and rail is 10, so the rail ellipse is 200x226
			// and the felt ellipse is 180x206.
			int margin = Math.Min(_target.Width, _target.Height) / 12;
			int rail = Math.Max(2, margin / 2);
			Rectangle outer = Rectangle.Inflate(_target, -margin, -margin);
			Rectangle felt = Rectangle.Inflate(outer, -rail, -rail);

			using (Brush railBrush = new SolidBrush(_RailColor))
			{
				graphics.FillEllipse(railBrush, outer);
			}
			using (TextureBrush feltBrush = new TextureBrush(Bitmaps.Get("greenfelt.png")))
			{
				graphics.FillEllipse(feltBrush, felt);
			}

			AlphaBitmap logo = Bitmaps.GetAlpha("logo_new.png");
			int logoWidth = Math.Min(logo.Width, felt.Width / 2);
			int logoHeight = logo.Height * logoWidth / logo.Width;
			logo.StretchDraw(graphics, felt.X + (felt.Width - logoWidth) / 2, felt.Y + (felt.Height - logoHeight) / 2, logoWidth, logoHeight);
		}
	}
}
