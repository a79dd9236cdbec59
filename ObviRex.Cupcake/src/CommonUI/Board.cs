using System;
using System.Drawing;
using ObviRex.Cupcake;
using ObviRex.Cupcake.Resources;

namespace TorroLia.CommonUI
{
	/// <summary>
	/// The community cards in a row, and a message box over them while it is switched on.
	/// </summary>
	public class Board : INotifyAnimate
	{
		private const int _CardCount = 5;
		private const int _Padding = 4;

		private Rectangle _target;
		private int[] _cards;
		private string _messageInfoBox = string.Empty;
		private bool _displayInfoBox = false;

		public void Initialize(Rectangle target)
		{
			_target = target;
		}

		/// <summary>
		/// The width of five cards with Lookups.HoleCardSpacing between them; known before
		/// Initialize.
		/// </summary>
		public int Width
		{
			get { return _CardCount * CardSize.Width + (_CardCount - 1) * Lookups.HoleCardSpacing; }
		}

		private static Size CardSize
		{
			get { return Bitmaps.Get(Statics.DefaultCardFileName).Size; }
		}

		/// <summary>
		/// Indexes into Statics.CardLabels; null shows no cards.
		/// </summary>
		public void SetBoardCards(int[] cards)
		{
			_cards = cards;
		}

		public int[] GetBoardCards()
		{
			return _cards;
		}

		public string MessageInfoBox
		{
			get { return _messageInfoBox; }
			set { _messageInfoBox = value; }
		}

		public bool DisplayInfoBox
		{
			get { return _displayInfoBox; }
			set { _displayInfoBox = value; }
		}

		public void Animate(Graphics graphics)
		{
			Size card = CardSize;
			int x = _target.Left;
			if (_cards != null)
			{
				for (int i = 0; i < _cards.Length; i++)
				{
					if (_cards[i] < 0 || _cards[i] >= Statics.CardLabels.Length)
					{
						continue;
					}

					string label = Statics.CardLabels[_cards[i]];
					AlphaBitmap bitmap = Bitmaps.GetAlpha(label + Statics.CardFileExtension);
					Statics.DrawCardBGColor(graphics, label, bitmap.Width, bitmap.Height, x, _target.Top);
					bitmap.Draw(graphics, x, _target.Top);
					x += card.Width + Lookups.HoleCardSpacing;
				}
			}

			if (_displayInfoBox && !string.IsNullOrEmpty(_messageInfoBox))
			{
				DrawInfoBox(graphics, card.Height);
			}
		}

		/// <summary>
		/// The box is centred over the row of cards and at least as wide as the row.
		/// </summary>
		private void DrawInfoBox(Graphics graphics, int cardHeight)
		{
			Font font = Lookups.GetCommonFont(CommonFonts.SmallSansSerif);
			SizeF size = graphics.MeasureString(_messageInfoBox, font);
			int width = Math.Max(Width, (int)Math.Ceiling(size.Width) + _Padding * 2);
			int height = (int)Math.Ceiling(size.Height) + _Padding * 2;
			int x = Math.Max(0, _target.Left + (Width - width) / 2);
			int y = _target.Top + (cardHeight - height) / 2;

			Bitmaps.GetAlpha("box.png").StretchDraw(graphics, x, y, width, height);
			float textX = x + (width - size.Width) / 2;
			float textY = y + _Padding;
			graphics.DrawString(_messageInfoBox, font, Statics.ButtonTextShadowBrush, textX + 1, textY + 1);
			graphics.DrawString(_messageInfoBox, font, Statics.ButtonTextBrush, textX, textY);
		}
	}
}
