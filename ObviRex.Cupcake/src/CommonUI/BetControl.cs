using System;
using System.Drawing;
using ObviRex.Cupcake;

namespace TorroLia.CommonUI
{
	/// <summary>
	/// A panel above the soft keys for choosing a bet: left and right arrows step through the bet
	/// choices, a meter shows how far along the choice is, and the choice itself is tapped or
	/// entered to select it.
	/// </summary>
	public class BetControl : IDrawable
	{
		private const int _Margin = 2;
		private const int _Padding = 3;
		private const int _MeterHeight = 6;

		private static readonly string[] _choices =
		{
			Statics.BetMin,
			Statics.BetHalfPot,
			Statics.BetPot,
			Statics.Bet2TimesPot,
			Statics.BetMax,
			Statics.BetAllIn
		};

		private int _index = 0;
		private bool _leftPushed = false;
		private bool _rightPushed = false;
		private Rectangle _bounds = Rectangle.Empty;
		private Rectangle _leftArrow = Rectangle.Empty;
		private Rectangle _rightArrow = Rectangle.Empty;

		public event EventHandler<BetEventArgs> BetSelected;
		public event EventHandler BetCanceled;

		/// <summary>
		/// True while an arrow is held, so that it keeps being drawn pushed.
		/// </summary>
		public bool IsDirty
		{
			get { return _leftPushed || _rightPushed; }
		}

		private void Move(int step)
		{
			_index = Math.Max(0, Math.Min(_choices.Length - 1, _index + step));
		}

		public void LeftKeyDown()
		{
			_leftPushed = true;
			Move(-1);
		}

		public void RightKeyDown()
		{
			_rightPushed = true;
			Move(1);
		}

		public void LeftKeyUp()
		{
			_leftPushed = false;
		}

		public void RightKeyUp()
		{
			_rightPushed = false;
		}

		public void UpKeyDown()
		{
			OnBetCanceled();
		}

		public void DownKeyDown()
		{
			OnBetCanceled();
		}

		public void EnterKeyDown()
		{
			OnBetSelected();
		}

		/// <summary>
		/// Handles a tap against where the panel was last drawn: an arrow steps, the choice between
		/// the arrows is selected, and a tap outside the panel cancels. Returns whether the panel
		/// must be redrawn.
		/// </summary>
		public bool MouseDown(int x, int y)
		{
			if (_bounds.IsEmpty)
			{
				return false;
			}

			if (!_bounds.Contains(x, y))
			{
				OnBetCanceled();
				return true;
			}

			if (_leftArrow.Contains(x, y))
			{
				LeftKeyDown();
				return true;
			}

			if (_rightArrow.Contains(x, y))
			{
				RightKeyDown();
				return true;
			}

			OnBetSelected();
			return true;
		}

		public void MouseUp()
		{
			_leftPushed = false;
			_rightPushed = false;
		}

		private void OnBetSelected()
		{
			EventHandler<BetEventArgs> handler = BetSelected;
			if (handler != null)
			{
				handler(this, new BetEventArgs(_choices[_index]));
			}
		}

		private void OnBetCanceled()
		{
			EventHandler handler = BetCanceled;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public void Draw(Graphics graphics, Rectangle destination)
		{
			int labelHeight = (int)Math.Ceiling(graphics.MeasureString(_choices[0], Statics.BetFont).Height);
			int height = labelHeight + _MeterHeight + _Padding * 3;
			_bounds = new Rectangle(destination.X + _Margin, destination.Bottom - PopupMenu.SoftKeyHeight - height, destination.Width - _Margin * 2, height);
			_leftArrow = new Rectangle(_bounds.X, _bounds.Y, height, height);
			_rightArrow = new Rectangle(_bounds.Right - height, _bounds.Y, height, height);
			Rectangle choice = new Rectangle(_leftArrow.Right, _bounds.Y, _rightArrow.Left - _leftArrow.Right, height);

			graphics.FillRectangle(Statics.DefaultBackgroundBrush, _bounds);

			DrawArrow(graphics, _leftArrow, -1, _leftPushed);
			DrawArrow(graphics, _rightArrow, 1, _rightPushed);

			Rectangle meter = new Rectangle(choice.X + _Padding, choice.Bottom - _Padding - _MeterHeight, choice.Width - _Padding * 2, _MeterHeight);
			graphics.FillRectangle(Statics.BetControlMeterBrush, meter.X, meter.Y, meter.Width * (_index + 1) / _choices.Length, meter.Height);
			graphics.DrawRectangle(Statics.ContextMenuHighlight, meter);

			string label = _choices[_index];
			SizeF size = graphics.MeasureString(label, Statics.BetFont);
			float x = choice.X + (choice.Width - size.Width) / 2;
			float y = choice.Y + _Padding;
			graphics.DrawString(label, Statics.BetFont, Statics.ButtonTextShadowBrush, x + 1, y + 1);
			graphics.DrawString(label, Statics.BetFont, Statics.BetTextBrush, x, y);

			graphics.DrawRectangle(Statics.ContextMenuHighlight, _bounds.X, _bounds.Y, _bounds.Width - 1, _bounds.Height - 1);
		}

		/// <summary>
		/// Draws a triangle pointing left (direction -1) or right (1); a pushed arrow sits on the
		/// meter colour, one pixel lower and to the right.
		/// </summary>
		private static void DrawArrow(Graphics graphics, Rectangle area, int direction, bool pushed)
		{
			int inset = area.Width / 4;
			int offset = pushed ? 1 : 0;
			int tip = direction < 0 ? area.Left + inset : area.Right - inset;
			int back = direction < 0 ? area.Right - inset : area.Left + inset;
			Point[] points =
			{
				new Point(tip + offset, area.Top + area.Height / 2 + offset),
				new Point(back + offset, area.Top + inset + offset),
				new Point(back + offset, area.Bottom - inset + offset)
			};

			if (pushed)
			{
				graphics.FillRectangle(Statics.BetControlMeterBrush, area);
				graphics.FillPolygon(Statics.BetTextBrush, points);
			}
			else
			{
				Point[] shadow = Array.ConvertAll(points, p => new Point(p.X + 1, p.Y + 1));
				graphics.FillPolygon(Statics.ButtonTextShadowBrush, shadow);
				graphics.FillPolygon(Statics.ButtonTextBrush, points);
			}
		}
	}
}
