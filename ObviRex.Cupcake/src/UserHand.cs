/*
 * Draws one player's seat on a card table: two hole cards, a chip stack for the current bet, a
 * dealer button, a turn marker and three labelled boxes for stake, position and total pot.
 * Initialize must run before Animate, because every draw step places itself from the stored target
 * rectangle. Animate centres the cards, draws the boxes ending at the cards' left offset, then the
 * cards, chip stack, dealer button and turn marker, in that order. Hole cards are an int array in
 * which -1 marks an empty slot.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ObviRex.Cupcake.Resources;
using Resources = ObviRex.Cupcake.Resources;

namespace ObviRex.Cupcake
{
    class UserHand
        : INotifyAnimate
    {
        /// <summary>
        /// Number of card slots used for layout width; the constructor sizes the card array from
        /// it, so setting Count later changes spacing but not the array's length.
        /// </summary>
        private int _count = 2;
        private Rectangle _target;
        private AlphaBitmap box = Bitmaps.GetAlpha("box.png");
        private Font font = new Font(FontFamily.GenericSansSerif, Lookups.SmallFontSize, FontStyle.Regular);
        private bool m_initTotalPot = true;
        private Brush textFGColor = new SolidBrush(Color.White);
        private bool _isTurn;
        private bool _hasHoleCard;
        private int _playerPosition = -1;
        private int _playerCount = -1;
        private bool _showPosition = true;
        private decimal _totalPotAmount;
        private decimal _stake;
        private ChipStack _chipStack = new ChipStack();
        /// <summary>
        /// Card indices into Statics.CardLabels, with -1 for no card; may be replaced, or set to
        /// null, by SetHoleCards.
        /// </summary>
        private int[] _cards;
        private string _currencySymbol;
        private System.Drawing.Bitmap bitmap = Bitmaps.Get(Statics.DefaultCardFileName);
        private AlphaBitmap dealer = Bitmaps.GetAlpha("DealerButton.png");

        private bool _isDealer = false;

        public decimal TotalPotAmount
        {
            get
            {
                return _totalPotAmount;
            }
            set
            {
                _totalPotAmount = value;
            }
        }

        public bool IsTurn
        {
            get
            {
                return _isTurn;
            }
            set
            {
                _isTurn = value;
            }
        }

        /// <summary>
        /// Starts with both slots empty (-1), so hasHoleCards stays false until SetHoleCards is
        /// called.
        /// </summary>
        public UserHand()
        {
            _cards = new int[_count];

            for (int i = 0; i < _count; i++)
            {
                _cards[i] = -1;
            }
        }

        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count=value;
            }
        }

        public int PlayerPosition
        {
            get
            {
                return _playerPosition;
            }
            set
            {
                _playerPosition = value;
            }
        }

        public int PlayerCount
        {
            get
            {
                return _playerCount;
            }
            set
            {
                _playerCount = value;
            }
        }

        public bool ShowPosition
        {
            get
            {
                return _showPosition;
            }
            set
            {
                _showPosition = value;                 
            }
        }

        public void Initialize(Rectangle target)
        {
            _target = target;
        }

        /// <summary>
        /// Draws the total pot box above the position and stake boxes, as wide as both together, so
        /// its left edge lines up with the position box and its right edge with x. The y argument
        /// is replaced by a value taken from the target's bottom edge.
        /// </summary>
        private void DrawTotalPot(Graphics graphics, int x, int y)
        {
            const int padV = 2;
            const int padH = 4;
            const char currSym = '\0';
            string label = Statics.TextTotalPot;
            string sAmount = string.Empty;

            if ((TotalPotAmount - (int)TotalPotAmount) > 0)
            {
                sAmount = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3:D2}",
                    (currSym != '\0') ? currSym.ToString(CultureInfo.InvariantCulture) : string.Empty,
                    (int)TotalPotAmount, '.', (int)((TotalPotAmount - (int)TotalPotAmount) * 100));
            }
            else
            {
                sAmount = string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                    (currSym != '\0') ? currSym.ToString(CultureInfo.InvariantCulture) : string.Empty,
                    (int)TotalPotAmount);
            }
            SizeF size = graphics.MeasureString(" Pos. ", font);
            SizeF sizeStake = graphics.MeasureString(Statics.Stake, font);
            SizeF sizeLabel = graphics.MeasureString(label, font);
            // Equals the position box width (text + 4) plus the stake box width (text + 4) plus
            // the 2-pixel gap between them, written here as padV * 5.
            int fullWidth = (int)size.Width + (int)sizeStake.Width + padV * 4 + padV;
            int fullX = x - fullWidth;
            y = _target.Bottom - (int)sizeLabel.Height * 4 - padH * 4 - 1;
            // On screens taller than 480 pixels the box is lifted by about two more text lines.
            if (Screen.PrimaryScreen.Bounds.Height > 480)
            {
                y = y - ((int)sizeLabel.Height * 2 + padH * 3 - 1);
            }
            int wAmount = (int)sizeLabel.Width + padV * 2;
            box.StretchDraw(graphics,
                fullX,
                y,
                fullWidth,
                (int)sizeLabel.Height * 2 + padH
                );
            sizeLabel = graphics.MeasureString(label, font);
            graphics.DrawString(label, font, textFGColor, fullX + (fullWidth - (int)sizeLabel.Width) / 2, y + padV);
            string amountLabel = string.IsNullOrEmpty(CurrencySymbol) ? string.Empty : Statics.SymbolDollar;
            // Whole amounts print with no decimals and others with two: 12 gives "12", 12.5 gives
            // "12.50". Statics.SymbolDollar is put in front whenever CurrencySymbol is non-empty,
            // whatever that symbol is.
            sAmount = amountLabel + TotalPotAmount.ToString((Math.Floor((double)TotalPotAmount) == (double)TotalPotAmount) ? "0" : "0.00", CultureInfo.InvariantCulture);
            sizeLabel = graphics.MeasureString(sAmount, font);
            graphics.DrawString(sAmount, font, textFGColor, fullX + (fullWidth - (int)sizeLabel.Width) / 2, y + padV + 1 + sizeLabel.Height);
        }

        /// <summary>
        /// Draws the position box just left of the stake box, one pixel apart. The heading is
        /// always drawn; the "position/count" line appears only when ShowPosition is set and the
        /// player holds a card.
        /// </summary>
        private void DrawPosition(Graphics graphics, int x, int y)
        {
            const int padV = 2;
            const int padH = 4;
            using (Font font = new Font(FontFamily.GenericSansSerif, Lookups.SmallFontSize, FontStyle.Regular))
            {
                string label;

                // With fewer than two players, including the default -1, the label is fixed at
                // "1/1" instead of using PlayerPosition.
                if (PlayerCount < 2)
                {
                    label = "1/1";
                }
                else
                {
                    label = PlayerPosition + "/" + PlayerCount;
                }

                SizeF size = graphics.MeasureString(" Pos. ", font);
                SizeF sizeStake = graphics.MeasureString(Statics.Stake, font);
                int fullWidth = (int)size.Width + padV * 2;
                int wAmount = (int)sizeStake.Width + padV * 2;
                // Moves left past this box, the stake box (text + 4) and a 2-pixel gap, so this
                // box ends one pixel before the stake box starts.
                int fullX = x - fullWidth - wAmount - padV;
                // Uses the same bottom-anchored y as DrawStake, so the two boxes sit side by side
                // on one row.
                y = _target.Bottom - (int)size.Height * 2 - padH * 3;
                if (Screen.PrimaryScreen.Bounds.Height > 480)
                {
                    y = y - ((int)size.Height * 2 + padH * 2);
                }

                int wLabel = (int)size.Width + padV * 2;
                box.StretchDraw(graphics,
                    fullX,
                    y,
                    fullWidth + 1,
                    (int)size.Height * 2 + padH * 2
                    );

                size = graphics.MeasureString(Statics.TextPositionToAct, font);
                graphics.DrawString(Statics.TextPositionToAct, font, textFGColor, fullX + (wLabel - (int)size.Width) / 2, y + padV);
                if (ShowPosition && hasHoleCards())
                {
                    size = graphics.MeasureString(label, font);
                    graphics.DrawString(label, font, textFGColor, fullX + (wLabel - (int)size.Width) / 2, y + padV + 1 + size.Height);
                }
            }
        }

        /// <summary>
        /// Draws the stake box with its right edge at x: the Stake heading, then the _stake amount,
        /// formatted as in DrawTotalPot.
        /// </summary>
        private void DrawStake(Graphics graphics, int x, int y)
        {
            const int padV = 2;
            const int padH = 4;
            using (Font font = new Font(FontFamily.GenericSansSerif, Lookups.SmallFontSize, FontStyle.Regular))
            {
                string label = Statics.Stake;
                SizeF size = graphics.MeasureString(label, font);
                int fullX = x - (int)size.Width - padV * 2;
                y = _target.Bottom - (int)size.Height * 2 - padH * 3;
                if (Screen.PrimaryScreen.Bounds.Height > 480)
                {
                    y = y - ((int)size.Height * 2 + padH * 2);
                }
                int wLabel = (int)size.Width + padV * 2;
                box.StretchDraw(graphics,
                    fullX,
                    y,
                    (int)size.Width + padV * 2,
                    (int)size.Height * 2 + padH * 2
                    );
                graphics.DrawString(label, font, textFGColor, fullX + (wLabel - (int)size.Width) / 2, y + padV);

                string amountLabel = string.IsNullOrEmpty(CurrencySymbol) ? string.Empty : Statics.SymbolDollar;
                label = amountLabel + _stake.ToString((Math.Floor((double)_stake) == (double)_stake) ? "0" : "0.00", CultureInfo.InvariantCulture);
                size = graphics.MeasureString(label, font);
                graphics.DrawString(label, font, textFGColor, fullX + (wLabel - (int)size.Width) / 2, y + padV + 1 + size.Height);
            }
        }

        public decimal Stake
        {
            get
            {
                return _stake;
            }
            set
            {
                _stake = value;
            }
        }

        /// <summary>
        /// Keeps the caller's array itself, not a copy, and recomputes the hole-card flag. Later
        /// edits to that array update neither the flag nor the drawn cards until this is called
        /// again.
        /// </summary>
        public void SetHoleCards(int[] cards)
        {
            _cards = cards;

            doesHaveHoleCards();
        }

        /// <summary>
        /// Sets the flag if any slot differs from -1; a null array or all -1 leaves it false.
        /// </summary>
        private void doesHaveHoleCards()
        {
            _hasHoleCard = false;
            if (_cards != null)
            {
                for (int ix = 0; ix < _cards.Length; ix++)
                {
                    if (_cards[ix] != -1)
                    {
                        _hasHoleCard = true;
                    }
                }
            }
        }

        public int[] GetHoleCards()
        {
            return _cards;
        }

        public bool hasHoleCards()
        {
            return _hasHoleCard;
        }

        /// <summary>
        /// Reads and writes the chip stack's amount directly; nothing is stored in this class.
        /// </summary>
        public decimal PlayerBet
        {
            get
            {
                return _chipStack.Amount;
            }
            set
            {
                _chipStack.Amount = value;
            }
        }

        public string CurrencySymbol
        {
            get
            {
                return _currencySymbol;
            }
            set
            {
                _currencySymbol = value;
            }
        }

        /// <summary>
        /// Needs Initialize first. Box positions use x as given, while cards add _target.Left, so
        /// the two coincide only when the target starts at the left edge.
        /// </summary>
        public void Animate(Graphics graphics)
        {
            // Spans _count cards with 2-pixel gaps: a 40-pixel card and two slots give (40 + 2) *
            // 2 - 2 = 82, centred by x = (Width - 82) / 2.
            int totalWidth = (bitmap.Width + 2) * _count - 2;
            int x = (_target.Width - totalWidth) / 2;

            // The boxes all end at x, the left edge of the cards, and stack upward from the
            // target's bottom.
            DrawStake(graphics, x, _target.Top + 3);
            DrawPosition(graphics, x, _target.Top + 3);
            DrawTotalPot(graphics, x, _target.Top + 3);

            if (_cards != null)
            {
                // Empty slots are skipped without moving x, so a single card in slot 1 is drawn
                // where slot 0 would be.
                for (int ix = 0; ix < _cards.Length; ix++)
                {
                    if (_cards[ix] != -1)
                    {
                        // Some devices don't need the bitmaps to have transparency. 
                        // To support these, we need to paint the Card BGColor on the Graphics before drawing the card. 
                        AlphaBitmap a_bitmap = Bitmaps.GetAlpha(Statics.CardLabels[_cards[ix]] + Statics.CardFileExtension);
                        // Cards are raised 5 pixels above the target's top.
                        Statics.DrawCardBGColor(graphics, Statics.CardLabels[_cards[ix]], a_bitmap.Width, a_bitmap.Height, _target.Left + x, _target.Top - 5);
                        a_bitmap.Draw(graphics, _target.Left + x, _target.Top - 5);
                        x += bitmap.Width + 2;
                    }
                }
            }
            // Only the first character of CurrencySymbol is passed to the chip stack; null or
            // empty passes '\0'.
            _chipStack.CurrencySymbol = string.IsNullOrEmpty(CurrencySymbol) ? '\0' : CurrencySymbol[0];
            // Screens narrower than 320 pixels get a 30-pixel-wide stack raised 16 pixels; others
            // get 43 pixels raised 34. The stack always starts at the cards' right edge.
            if (Screen.PrimaryScreen.Bounds.Width < 320)
            {
                _chipStack.Draw(graphics, new Rectangle((_target.Width - totalWidth) / 2 + totalWidth, _target.Y - 16, 30, _target.Height + 5));
            }
            else
            {
                _chipStack.Draw(graphics, new Rectangle((_target.Width - totalWidth) / 2 + totalWidth, _target.Y - 34, 43, _target.Height + 5));
            }
            if (IsDealer)
            {
                // The dealer button sits flush to the left of the cards' layout width, 3 pixels
                // above the target's bottom.
                dealer.Draw(graphics, (_target.Width - totalWidth) / 2 - dealer.Width, _target.Bottom - 3);
            }

            // Marks the turn with a 10 by 10 square centred along the target's bottom edge.
            if (IsTurn)
            {
                using (SolidBrush turnBrush = new SolidBrush(Statics.CurrentTurnColor))
                    graphics.FillRectangle(turnBrush, new Rectangle((_target.Width - 10) / 2 + _target.X, _target.Y + _target.Height - 10, 10, 10));
            }
        }

        /// <summary>
        /// Right edge of the chip stack rectangle drawn in Animate; its width choice (30 or 43) and
        /// totalWidth formula must match Animate's or callers will get a point off the stack.
        /// </summary>
        internal int ChipStackX2
        {
            get
            {
                int totalWidth = (bitmap.Width + 2) * _count - 2;
                return (_target.Width - totalWidth) / 2 + totalWidth + (Screen.PrimaryScreen.Bounds.Width < 320 ? 30 : 43);
            }
        }

        public bool IsDealer
        {
            get
            {
                return _isDealer;
            }
            set
            {
                _isDealer = value;
            }
        }
    }
}
