/*
 * Every setter goes through SetValue, which marks the tile dirty only when a value really changes.
 * Draw keeps one 24-bit bitmap the size of the destination and renders into it only when dirty or
 * resized, then copies it out. Render lays out the avatar, hole cards to its right with the bet
 * below them, the dealer button on the avatar's corner, the timer bar, and three text lines for
 * name, stack and last action. The timer advances only while the caller keeps calling
 * UpdatePercentage after SetTimer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using ObviRex.Cupcake.Resources;

namespace ObviRex.Cupcake
{
	/// <summary>
	/// One opponent's seat tile: avatar, hole cards, dealer button, bet, turn timer, name, stack
	/// and last action. The tile is rendered into a cached bitmap, rebuilt only after a change.
	/// </summary>
	internal class Player : IDrawable
	{
		private const int _Margin = 2;
		private const int _TimerHeight = 3;
		private const int _ShownCardWidth = 18;
		private const int _ShownCardHeight = 24;

		private string _currencySymbol = string.Empty;
		private string _name = string.Empty;
		private decimal _stack;
		private decimal _bet;
		private int _avatarIndex = -1;
		private string _lastAction = string.Empty;
		private long _tickCount;
		private bool _isDealer;
		private int _holeCardCount;
		/// <summary>
		/// A value of -1 hides the cards; only _card1 decides between face-up cards and backs.
		/// </summary>
		private int _card1 = -1;
		private int _card2 = -1;
		private int _timerPercentage = 0;
		private int _timerDuration = 0;
		/// <summary>
		/// DateTime.MinValue marks that no timer is running.
		/// </summary>
		private DateTime _timerStart = DateTime.MinValue;
		/// <summary>
		/// Starts true so the first Draw renders the tile.
		/// </summary>
		private bool _dirty = true;
		private Bitmap _tile;

		public void SetCurrencySymbol(string symbol)
		{
			SetValue(ref _currencySymbol, symbol ?? string.Empty);
		}

		public string Name
		{
			get { return _name; }
			set { SetValue(ref _name, value ?? string.Empty); }
		}

		public decimal Stack
		{
			get { return _stack; }
			set { SetValue(ref _stack, value); }
		}

		public decimal Bet
		{
			get { return _bet; }
			set { SetValue(ref _bet, value); }
		}

		/// <summary>
		/// The picture pN.png of the seat; -1 when the seat is empty.
		/// </summary>
		public int AvatarIndex
		{
			get { return _avatarIndex; }
			set { SetValue(ref _avatarIndex, value); }
		}

		public string LastAction
		{
			get { return _lastAction; }
			set { SetValue(ref _lastAction, value ?? string.Empty); }
		}

		public long TickCount
		{
			get { return _tickCount; }
			// A plain assignment, so a new tick count never forces the tile to be rendered again.
			set { _tickCount = value; }
		}

		public bool IsDealer
		{
			get { return _isDealer; }
			set { SetValue(ref _isDealer, value); }
		}

		public int HoleCardCount
		{
			get { return _holeCardCount; }
			set { SetValue(ref _holeCardCount, value); }
		}

		/// <summary>
		/// Shows the two cards face up (indexes into Statics.CardLabels; -1 hides them again).
		/// </summary>
		public void ShowCards(int card1, int card2)
		{
			SetValue(ref _card1, card1);
			SetValue(ref _card2, card2);
		}

		public int GetCard1()
		{
			return _card1;
		}

		/// <summary>
		/// The time left of the player's turn, from 100 down to 0.
		/// </summary>
		public int TimerPercentage
		{
			get { return _timerPercentage; }
			set { SetValue(ref _timerPercentage, value); }
		}

		public void SetTimer(int seconds)
		{
			// A duration of 0 expires at once: the elapsed time is already at least 0 ms, so the
			// percentage becomes 0.
			_timerDuration = seconds;
			_timerStart = DateTime.UtcNow;
			UpdatePercentage();
		}

		/// <summary>
		/// Recomputes the percentage left, as TableControl.UpdatePercentage does, and returns true
		/// only when it changed. An expired timer goes back to the not-started state.
		/// </summary>
		public bool UpdatePercentage()
		{
			if (_timerStart == DateTime.MinValue)
			{
				return false;
			}

			int percentage = 0;
			// Example: a 20-second timer 5000 ms after start gives (1 - 5000 / 20000) * 100 = 75.
			int total = (int)(DateTime.UtcNow - _timerStart).TotalMilliseconds;
			if (total >= _timerDuration * 1000.0)
			{
				_timerStart = DateTime.MinValue;
			}
			else
			{
				percentage = (int)((1.0 - total / (_timerDuration * 1000.0)) * 100.0);
			}

			// Returning false here leaves the tile clean, so an unchanged percentage causes no
			// render.
			if (percentage == _timerPercentage)
			{
				return false;
			}

			TimerPercentage = percentage;
			return true;
		}

		/// <summary>
		/// Forces the tile to be rendered again on the next Draw.
		/// </summary>
		public void Dirty()
		{
			_dirty = true;
		}

		private void SetValue<T>(ref T field, T value)
		{
			// Equals compares boxed values, so strings are compared by content and decimals by
			// value.
			if (!Equals(field, value))
			{
				field = value;
				_dirty = true;
			}
		}

		public void Draw(Graphics graphics, Rectangle destination)
		{
			// A size change disposes the old bitmap and sets dirty, so the new one is always
			// rendered before use.
			if (_tile == null || _tile.Width != destination.Width || _tile.Height != destination.Height)
			{
				if (_tile != null)
				{
					_tile.Dispose();
				}
				_tile = new Bitmap(destination.Width, destination.Height, PixelFormat.Format24bppRgb);
				_dirty = true;
			}

			if (_dirty)
			{
				_dirty = false;
				using (Graphics g = Graphics.FromImage(_tile))
				{
					Render(g, _tile.Width, _tile.Height);
				}
			}

			graphics.DrawImage(_tile, destination.X, destination.Y);
		}

		private void Render(Graphics g, int width, int height)
		{
			// The border is stretched over the whole tile, covering everything drawn on the reused
			// bitmap before.
			g.DrawImage(Bitmaps.Get("border.png"), new Rectangle(0, 0, width, height));

			// The width of p0.png is used even for an empty seat, so the layout never shifts.
			int avatarSize = Bitmaps.Get("p0.png").Width;
			if (_avatarIndex >= 0)
			{
				g.DrawImage(Bitmaps.Get("p" + _avatarIndex.ToString(CultureInfo.InvariantCulture) + ".png"), _Margin, _Margin);
			}

			// The x at which the column right of the avatar starts.
			int right = _Margin * 2 + avatarSize;
			int cardsBottom = DrawHoleCards(g, right, _Margin);

			Font font = Lookups.GetCommonFont(CommonFonts.SmallSansSerif);
			if (_bet > 0)
			{
				DrawText(g, FormatAmount(_bet), font, Statics.BetTextBrush, right, cardsBottom, width - right);
			}

			if (_isDealer)
			{
				AlphaBitmap dealer = Bitmaps.GetAlpha("DealerButton.png");
				// Placed so its bottom-right corner meets the avatar's bottom-right corner.
				dealer.Draw(g, _Margin + avatarSize - dealer.Width, _Margin + avatarSize - dealer.Height);
			}

			int y = _Margin + avatarSize + 1;
			if (_timerPercentage > 0)
			{
				using (Brush timer = new SolidBrush(TimerColor(_timerPercentage)))
				{
					// Example: a tile 80 wide at 50 percent fills (80 - 4) * 50 / 100 = 38 pixels.
					g.FillRectangle(timer, _Margin, y, (width - _Margin * 2) * _timerPercentage / 100, _TimerHeight);
				}
			}
			y += _TimerHeight;

			int lineHeight = (int)Math.Ceiling(font.GetHeight(g));
			DrawText(g, _name, font, Statics.ButtonTextBrush, _Margin, y, width - _Margin * 2);
			if (_avatarIndex >= 0)
			{
				DrawText(g, FormatAmount(_stack), font, Statics.ButtonTextBrush, _Margin, y + lineHeight, width - _Margin * 2);
			}
			DrawText(g, _lastAction, font, Statics.ButtonTextBrush, _Margin, y + lineHeight * 2, width - _Margin * 2);
		}

		/// <summary>
		/// Draws the shown cards face up, or a back for each hole card, and returns their bottom.
		/// </summary>
		private int DrawHoleCards(Graphics g, int x, int y)
		{
			// When _card1 is valid, the cards are drawn face up; an out-of-range _card2 is skipped
			// and no back is drawn in its place.
			if (_card1 >= 0 && _card1 < Statics.CardLabels.Length)
			{
				foreach (int card in new int[] { _card1, _card2 })
				{
					if (card < 0 || card >= Statics.CardLabels.Length)
					{
						continue;
					}
					string label = Statics.CardLabels[card];
					Statics.DrawCardBGColor(g, label, _ShownCardWidth, _ShownCardHeight, x, y);
					Bitmaps.GetAlpha(label + Statics.CardFileExtension).StretchDraw(g, x, y, _ShownCardWidth, _ShownCardHeight);
					x += _ShownCardWidth + 1;
				}
				return y + _ShownCardHeight;
			}

			AlphaBitmap back = Bitmaps.GetAlpha("minicards_red.png");
			// At most two backs are drawn; with a count of 0 none are, yet the bottom still
			// includes one back's height.
			for (int i = 0; i < Math.Min(_holeCardCount, 2); i++)
			{
				back.Draw(g, x + i * (back.Width + 1), y);
			}
			return y + back.Height;
		}

		private static void DrawText(Graphics g, string text, Font font, Brush brush, int x, int y, int width)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Trimming = StringTrimming.EllipsisCharacter;
				SizeF size = g.MeasureString(text, font);
				// The shadow is drawn one pixel down and right, clipped to the same width and
				// trimmed with an ellipsis.
				g.DrawString(text, font, Statics.ButtonTextShadowBrush, new RectangleF(x + 1, y + 1, width, size.Height), format);
				g.DrawString(text, font, brush, new RectangleF(x, y, width, size.Height), format);
			}
		}

		private string FormatAmount(decimal amount)
		{
			// Whole amounts show no decimals and others show two: 12 gives "12", 12.5 gives
			// "12.50".
			return _currencySymbol + amount.ToString((Math.Floor((double)amount) == (double)amount) ? "0" : "0.00", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The same colour steps as the player's own timer bar in TableControl.
		/// </summary>
		private static Color TimerColor(int percentage)
		{
			// Percentages 0 and 1 fall through every step and come back Green.
			if (percentage > 89) return Color.Green;
			if (percentage > 74) return Color.GreenYellow;
			if (percentage > 29) return Color.Yellow;
			if (percentage > 9) return Color.OrangeRed;
			if (percentage > 1) return Color.Red;
			return Color.Green;
		}
	}
}
