/*
 * Draws a soft-key button and remembers where it was drawn: Draw records the destination as the
 * hit area. IsHit is therefore false for every point until the first Draw, and after that it
 * follows the last Draw. IsPushed picks which of the two background images, shared by all buttons,
 * is stretched over the area. The text is centred, with a one-pixel shadow drawn first so it sits
 * under the text.
 */
using System.Drawing;
using System.Windows.Forms;
using ObviRex.Cupcake;
using ObviRex.Cupcake.Resources;

namespace TorroLia.CommonUI
{
	/// <summary>
	/// A soft-key button that draws itself and is hit inside the bounds it was last drawn in.
	/// </summary>
	public class CustomButton : IDrawable
	{
		private const int _Padding = 4;

		private static AlphaBitmap _background = new AlphaBitmap(Statics.ButtonBackground);
		private static AlphaBitmap _backgroundDown = new AlphaBitmap(Statics.ButtonBackgroundDown);

		private string _text;
		private Font _font;
		private bool _isPushed = false;
		private Rectangle _bounds = Rectangle.Empty;

		public CustomButton(string text, int fontSize)
		{
			_text = text;
			_font = new Font(Statics.DefaultFont, fontSize, FontStyle.Regular);
		}

		public bool IsPushed
		{
			get { return _isPushed; }
			set { _isPushed = value; }
		}

		public bool IsHit(Point point)
		{
			return _bounds.Contains(point);
		}

		public int TextWidth
		{
			get { return MeasureText().Width; }
		}

		/// <summary>
		/// The button's bounds as a soft key at the lower left of the screen.
		/// </summary>
		public Rectangle GetLowerLeft()
		{
			// Example: text measuring 40x14 gives a 56x22 key, whose top is 22 pixels above the
			// bottom of the working area.
			Size size = MeasureText();
			int height = size.Height + _Padding * 2;
			return new Rectangle(0, Screen.PrimaryScreen.WorkingArea.Height - height, size.Width + _Padding * 4, height);
		}

		private Size MeasureText()
		{
			// A throwaway 1x1 bitmap supplies a Graphics for measuring, so sizes are known before
			// any paint.
			using (Bitmap bitmap = new Bitmap(1, 1))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					return Size.Ceiling(g.MeasureString(_text, _font));
				}
			}
		}

		public void Draw(Graphics graphics, Rectangle destination)
		{
			_bounds = destination;
			(_isPushed ? _backgroundDown : _background).StretchDraw(graphics, destination.X, destination.Y, destination.Width, destination.Height);

			SizeF size = graphics.MeasureString(_text, _font);
			float x = destination.X + (destination.Width - size.Width) / 2;
			float y = destination.Y + (destination.Height - size.Height) / 2;
			graphics.DrawString(_text, _font, Statics.ButtonTextShadowBrush, x + 1, y + 1);
			graphics.DrawString(_text, _font, Statics.ButtonTextBrush, x, y);
		}
	}
}
