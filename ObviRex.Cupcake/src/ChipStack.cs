using System;
using System.Drawing;
using System.Globalization;
using ObviRex.Cupcake.Resources;

namespace ObviRex.Cupcake
{
	/// <summary>
	/// A stack of chips standing on the bottom left of its area, with the amount beside the
	/// lowest chip. The stack grows by one chip for every half decade of the amount (1, 5, 10,
	/// 50, ...), as far as the area's height allows.
	/// </summary>
	internal class ChipStack : IDrawable
	{
		private const int _TextGap = 2;

		private decimal _amount;
		private char _currencySymbol = '\0';

		public decimal Amount
		{
			get { return _amount; }
			set { _amount = value; }
		}

		/// <summary>
		/// Written before the amount; '\0' for none.
		/// </summary>
		public char CurrencySymbol
		{
			get { return _currencySymbol; }
			set { _currencySymbol = value; }
		}

		private int ChipCount
		{
			get
			{
				if (_amount < 1)
				{
					return 1;
				}
				string whole = decimal.Truncate(_amount).ToString(CultureInfo.InvariantCulture);
				return whole.Length * 2 - 1 + (whole[0] >= '5' ? 1 : 0);
			}
		}

		private string AmountText
		{
			get
			{
				string symbol = _currencySymbol != '\0' ? _currencySymbol.ToString(CultureInfo.InvariantCulture) : string.Empty;
				return symbol + _amount.ToString((Math.Floor((double)_amount) == (double)_amount) ? "0" : "0.00", CultureInfo.InvariantCulture);
			}
		}

		public void Draw(Graphics graphics, Rectangle destination)
		{
			if (_amount <= 0)
			{
				return;
			}

			AlphaBitmap chip = Bitmaps.GetAlpha("chip.png");
			int fits = Math.Max(1, (destination.Height - chip.Height) / Bitmaps.StackedChipHeight + 1);
			int count = Math.Min(ChipCount, fits);
			int y = destination.Bottom - chip.Height;
			for (int i = 0; i < count; i++)
			{
				chip.Draw(graphics, destination.X, y);
				y -= Bitmaps.StackedChipHeight;
			}

			Font font = Lookups.GetCommonFont(CommonFonts.SmallSansSerif);
			string text = AmountText;
			SizeF size = graphics.MeasureString(text, font);
			float textX = destination.X + chip.Width + _TextGap;
			float textY = destination.Bottom - size.Height;
			graphics.DrawString(text, font, Statics.ButtonTextShadowBrush, textX + 1, textY + 1);
			graphics.DrawString(text, font, Statics.ButtonTextBrush, textX, textY);
		}
	}
}
