/*
 * A WinForms control that shows opponent seats as a horizontal strip of 80-pixel tiles, each drawn
 * by a Player object into one composed bitmap, and scrolls the strip so that a chosen seat sits
 * near the centre. Each seat's width animates between 0 and full size through _shrinkExpand, and
 * only seats at full width count as visible for scrolling, counting and bet totals. Seat-indexed
 * setters change Player state and then rebuild the composed image or set _animating. Animate must
 * be called repeatedly from outside: each call advances widths and the scroll offset, cuts the
 * visible window into _displayImage, fills gaps with border tiles and invalidates so that OnPaint
 * draws it. DoneAnimating is raised when a scroll settles.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ObviRex.Cupcake
{
	public class OpponentsControl : System.Windows.Forms.UserControl, INotifyAnimate
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Lock taken by Animate while it replaces and redraws _displayImage.
		/// </summary>
		object _syncRoot = new object();

		/// <summary>
		/// Full tile width in pixels, the distance of one scroll step, and the _shrinkExpand value
		/// that marks a seat as fully shown.
		/// </summary>
		private const int TOTAL_MOVE = 80;
		/// <summary>
		/// Pixels per Animate tick that a morphing seat grows or shrinks; it is also the starting
		/// scroll speed.
		/// </summary>
		private const int SHRINK_VELOCITY = 20;
		private int _seatCount;

		private static Random _random = new Random();

		// 80 = full size
		// < 0 = hiding
		private int[] _shrinkExpand;

		private Image _borderTile;
		private Image[] _playerTiles;
		private int[] _playerImageIndex;

		/// <summary>
		/// Every seat side by side at its current width, rebuilt by CreateImage; _displayImage is
		/// the control-sized window cut out of it.
		/// </summary>
		Image _composedImage;
		Image _displayImage;

		Player[] _players;

		private bool _animating;
		/// <summary>
		/// Scroll offset in composed-image pixels; when a scroll ends it is snapped to _index *
		/// _totalMove.
		/// </summary>
		private int _x;
		/// <summary>
		/// Scroll pixels still to travel; when it drops below zero, the current scroll ends.
		/// </summary>
		private int _stepsLeft;

		private int _totalMove; // how much we move every scroll tick

		/// <summary>
		/// Position among visible seats, not a seat number, that the view is centred on.
		/// </summary>
		private int _index;
		private int _currentPlayer = -1;
		private int _dir; // direction of scroll. -1 = left, 1=right

		/// <summary>
		/// Current scroll speed in pixels per tick; each scroll request resets it, and it then
		/// decays as _stepsLeft falls.
		/// </summary>
		int _accel;
		int _initialAccel;

		#region  Initialize
		public OpponentsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_borderTile = Resources.Bitmaps.Get("border.png");
			_playerTiles = new Image[]{
										  Resources.Bitmaps.Get("p0.png"),
										  Resources.Bitmaps.Get("p1.png"),
										  Resources.Bitmaps.Get("p2.png"),
										  Resources.Bitmaps.Get("p3.png"),
										  Resources.Bitmaps.Get("p4.png"),
										  Resources.Bitmaps.Get("p5.png"),
										  Resources.Bitmaps.Get("p6.png"),
										  Resources.Bitmaps.Get("p7.png"),
										  Resources.Bitmaps.Get("p8.png"),
									  };

			_playerImageIndex = new int[]{
											 -1, -1, -1, -1, -1, -1, -1, -1, -1
										 };

			// The scroll distance per step equals the tile width, so at rest _x is an exact
			// multiple of 80.
			_totalMove = TOTAL_MOVE;

			_dir = 1;

			_initialAccel = SHRINK_VELOCITY;
			_index = 0;

			// Changing SeatCount from its default 0 builds the Player and _shrinkExpand arrays,
			// with every seat fully hidden at -80, so nothing is visible until ExpandSeat is
			// called.
			SeatCount = 9;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (_composedImage != null) _composedImage.Dispose();
				if (_displayImage != null) _displayImage.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// OpponentsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "OpponentsControl";
			this.Size = new System.Drawing.Size(150, 80);
			this.ResumeLayout(false);
		}
		#endregion

		public event EventHandler DoneAnimating;
		#endregion


		#region Properties - these are the main public entry points to this control
		/// <summary>
		/// Sets and gets player count
		/// </summary>
		public int SeatCount
		{
			get { return _seatCount; }
			set
			{
				// Assigning the current count returns early, so it does not wipe the existing
				// players.
				if (value == _seatCount) return;

				_seatCount = value;
				// The arrays must be replaced before CreateImage reads them for each seat.
				ResetToNewSeatCount();
				CreateImage();
				_animating = true;
			}
		}

		/// <summary>
		/// Sets and gets current player
		/// </summary>
		public int CurrentPlayer
		{
			get { return _currentPlayer; }
			set
			{
				if (value == _currentPlayer) return;

				_currentPlayer = value;
				CreateImage();
				Invalidate();
			
				AdjustPosition();
			}
		}

		/// <summary>
		/// Unlike the CurrentPlayer setter, this redraws and re-centres even when the seat is
		/// unchanged.
		/// </summary>
		public void ForceCurrentPlayer(int currentPlayer)
		{
			_currentPlayer = currentPlayer;
			CreateImage();
			Invalidate();
			AdjustPosition();
		}

		// try to center the current seat with the user
		private void AdjustPosition()
		{

			// try to keep _currentPlayer in the middle

			int minSeat, maxSeat;
			
			// Each pass of the loops below moves _index by one visible position and queries the
			// window again, up to _seatCount passes; ScrollToLeft and ScrollToRight stop at their
			// bounds.
			GetVisiblePlayers(out minSeat, out maxSeat);

			// A current seat left of the window is scrolled into view from the left first, then a
			// seat right of it from the right.
			if (minSeat != -1 && maxSeat != -1 && _currentPlayer > -1)
			{
				// the currentPlayer might not be at the first slot.
				// if so, scroll back

				for (int i = 0; i < _seatCount; i++)
				{
					if (_currentPlayer < minSeat)
					{
						ScrollToLeft();
						GetVisiblePlayers(out minSeat, out maxSeat);
					}
					else
						break;
				}

				for (int i = 0; i < _seatCount; i++)
				{
					if (_currentPlayer > maxSeat)
					{
						ScrollToRight();
						GetVisiblePlayers(out minSeat, out maxSeat);

					}
					else 
						break;
				}
			}
			else if (minSeat == -1 && maxSeat == -1 && _currentPlayer != -1)
			{
				// no opponents
				// move all the way left

				int last = -1;
				// last ends as the highest visible seat, and scrolling left happens only when at
				// least one seat is visible.
				for(int i = 0; i < _seatCount; i++)
				{
					if (IsSeatVisible(i))
						last = i;
				}

				if (last > -1)
				{
					for(int i = 0; i < _seatCount; i++)
					{
						ScrollToLeft();

						if (minSeat != -1 || maxSeat != -1)
							break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the number of active players playing a hand.
		/// This does not include yourself.
		/// </summary>
		public int ActivePlayerCount
		{
			get
			{
				int count = 0;
				for(int i = 0; i < _seatCount; i++)
				{
					// Seats that are still expanding or shrinking are not counted.
					if (IsSeatVisible(i))
						count++;
				}

				return count;
			}
		}

		public decimal TotalOpponentBet
		{
			get
			{
				decimal total = 0;
				for (int i = 0; i < _seatCount; i++)
				{
					if (IsSeatVisible(i))
					{
						total += _players[i].Bet;
					}

				}

				return total;
			}
		}

		public void SetCurrencySymbol(string symbol)
		{
			if (_players != null)
			{
				foreach (Player player in _players)
				{
					player.SetCurrencySymbol(symbol);
				}

			}
		}

		#endregion


		/// <summary>
		/// Always odd, so the centre position is _index. For a width of 400: (200 - 40) / 80 * 2 +
		/// 1 = 5 seats. At the designer width of 150 it is (75 - 40) / 80 * 2 + 1 = 1.
		/// </summary>
		private int VisibleSeatCount
		{
			get
			{
				// .5 * control width - .5 * gettilesize(0) = width of free space on one side
				int widthSpace = Width / 2 - (TOTAL_MOVE / 2);
				return widthSpace / TOTAL_MOVE * 2 + 1;
			}
		}

		/// <summary>
		/// Numbers the visible seats 0, 1, 2... in seat order and returns the first and last seat
		/// whose number falls inside the window centred on _index, or -1 for both when none does.
		/// With 3 window slots, _index 2 and visible seats 0, 2, 5, 7, the positions run 1..3,
		/// which gives minSeat 2 and maxSeat 7.
		/// </summary>
		private void GetVisiblePlayers(out int minSeat, out int maxSeat)
		{
			minSeat = maxSeat = -1;
			// what is the index of the first dude visible
			int firstIndex = _index - (VisibleSeatCount - 1) / 2;
			int lastIndex = firstIndex + (VisibleSeatCount - 1);

			int currentIndex = 0;
			for (int i = 0; i < _seatCount; i++)
			{
				if (IsSeatVisible(i))
				{
					if (currentIndex >= firstIndex && currentIndex <= lastIndex)
					{
						if (minSeat == -1)
							minSeat = i;

						maxSeat = i;
					}
				}

				if (IsSeatVisible(i))
				{
					currentIndex++;
				}
			}
			
		}

		/// <summary>
		/// Does nothing at position 0; otherwise it moves one position and queues an 80-pixel
		/// animated move.
		/// </summary>
		public void ScrollToLeft()
		{
			if (_index > 0 )
			{
				_index --;
				ScrollLeft();
			}
		}

		public void ScrollToRight()
		{			
			// The last allowed position is one less than the number of full-width seats.
			if (_index < ActivePlayerCount - 1)
			{
				_index ++;
				ScrollRight();
			}
		}

		# region extended height turn stuff (not thread safe)
		public void ShrinkSeat(int seat)
		{
			// Only a seat with positive width is shrunk; -1 starts the shrink because
			// NextShrinkExpand carries negative values toward -80. The seat stops counting as
			// visible at once, so if it lay right of the window, the current player moves to the
			// window's last seat, which is -1 when the window is empty.
			if (_shrinkExpand[seat] > 0)
			{
				_shrinkExpand[seat] = -1;

				int minSeat, maxSeat;

				GetVisiblePlayers(out minSeat, out maxSeat);

				if (maxSeat < seat)
				{
					CurrentPlayer = maxSeat;
				}

			}
		}

		public void ExpandSeat(int seat)
		{
			// 1 starts growth of 20 per tick (1, 21, 41, 61, then 81 clamped to 80). The value is
			// set even on a fully shown seat, which then regrows from nearly zero.
			if (seat < _shrinkExpand.Length)
			{
				_shrinkExpand[seat] = 1;
			}
		}
		#endregion


		public bool IsSeatVisible(int seat)
		{
			// Visible means exactly full width, so a seat in mid-morph is not visible; seats past
			// the array end return false.
			if (seat < _shrinkExpand.Length)
				return _shrinkExpand[seat] == TOTAL_MOVE;

			return false;
		}

		#region setGets
		public void SetPlayerAvatar(int seat, int index)
		{
			// Most setters below ignore a seat whose avatar index is -1, so assigning an avatar is
			// what lets them take effect.
			if (seat < _players.Length)
			{
				_players[seat].AvatarIndex = index;
				CreateImage();
				_animating = true;
				Invalidate();
			}
		}

		public int GetPlayerAvatar(int seat)
		{
			if (seat >= _players.Length)
				return -1;

			return _players[seat].AvatarIndex;
		}

		public string GetLastAction(int seat)
		{
			if (GetPlayerAvatar(seat) == -1)
				return String.Empty;

			return _players[seat].LastAction;
		}

		public void SetLastAction(int seat, string lastAction)
		{
			if (GetPlayerAvatar(seat) == -1)
				return;

			_players[seat].LastAction = lastAction;
		}

		public void SetTickCount(int seat, long tickCount)
		{
			if (GetPlayerAvatar(seat) == -1)
				return;

			_players[seat].TickCount = tickCount;
		}

		public long GetTickCount(int seat)
		{
			if (GetPlayerAvatar(seat) == -1)
				return 0;

			return _players[seat].TickCount;
		}

		public void SetRandomButUniquePlayerAvatar(int seat)
		{
			if (GetPlayerAvatar(seat) != -1)
				return; // already set

			if (_playerTiles == null || _playerTiles.Length == 0)
				return; // cards aren't setup

			bool foundUnique = false;

			// Up to 1000 random draws look for a tile index no player holds; if none is found, for
			// example when every tile is taken, a random index that may be duplicated is used.
			for (int i = 0; i < 1000; i++)
			{
				int id = _random.Next(0, _playerTiles.Length);
				bool isUnique = true;
				for (int j = 0; j < _players.Length; j++)
				{
					if (_players[j].AvatarIndex == id)
					{
						isUnique = false;
						break;
					}
				}

				if (isUnique)
				{
					SetPlayerAvatar(seat, id);
					foundUnique = true;
					break;
				}
			}

			if (!foundUnique)
			{
				SetPlayerAvatar(seat, _random.Next(0, _playerTiles.Length));
			}
		}

		public void SetPlayerName(int seat, string name)
		{
			if (GetPlayerAvatar(seat) == -1)
				return;

			_players[seat].Name = name;
		}

		public void SetPlayerStake(int seat, decimal stake)
		{
			if (GetPlayerAvatar(seat) == -1)
				return;

			_players[seat].Stack = stake;
		}

		public void SetPlayerBet(int seat, decimal bet)
		{
			if (GetPlayerAvatar(seat) == -1)
				return;

			_players[seat].Bet = bet;
			Invalidate();
		}

		public decimal GetPlayerBet(int seat)
		{
			if (GetPlayerAvatar(seat) == -1)
				return 0;

			return _players[seat].Bet;
		}

		public void SetPlayerTimer(int seat, int seconds)
		{
			if (GetPlayerAvatar(seat) == -1)
				return;

			_players[seat].SetTimer(seconds);
		}

		public void SetDealerButton(int seat)
		{
			// The flag is cleared on every other seat first, so a negative seat, or a seat without
			// an avatar, leaves no dealer at all.
			for (int i = 0; i < _players.Length; i++)
			{
				if (i != seat)
				{
					_players[i].IsDealer = false;
				}
			}

			if (seat >= 0)
			{
				if (GetPlayerAvatar(seat) != -1)
					_players[seat].IsDealer = true;
			}

			Invalidate();
		}

		public bool IsDealer(int seat)
		{
			return _players[seat].IsDealer;
		}
		#endregion

		public int GetPlayersInHand()
		{
			int playersInHand = 0;
			// Counts every seat holding cards, whether or not it has an avatar or is visible.
			for (int i = 0; i < _players.Length; i++)
			{
				if (_players[i].HoleCardCount > 0)
				{
					playersInHand++;
				}
			}
			return playersInHand;
		}

		public int getUserPositionToDealer()
		{
			int position = -1;

			//start on left, count number of active players w/ holecards until reach dealer
			//need to start with -1 in order to put user at first position.
			for (int j =0; j < _players.Length; j++)
			{
				// Example: dealer at seat 2 and cards at seats 4 and 6 gives 0, 1, 2, so the
				// result is 3; holders before the dealer are counted and then discarded when
				// position resets.
				if (_players[j].IsDealer)
				{
					position = 0;
				}
				else if (_players[j].HoleCardCount > 0)
				{
					position++;
				}
			}

			return position + 1;
		}

		public void SetPlayerHoleCardCount(int seat, int count)
		{
			if (GetPlayerAvatar(seat) == -1)
				return;

			if (_players[seat].HoleCardCount != count)
			{
				_players[seat].HoleCardCount = count;
				_animating = true;
				Invalidate();
			}
		}

		public void ShowPlayerCards(int seat, int card1, int card2)
		{
			if (GetPlayerAvatar(seat) == -1)
				return;

			_players[seat].ShowCards(card1, card2);
			_animating = true;
			Invalidate();
		}

		public bool AnyOpponentsCardsShown
		{
			get
			{
				for (int i = 0; i < _players.Length; i++)
				{
					if (GetPlayerAvatar(i) == -1) continue;
					// Returns true at the first seat with an avatar whose GetCard1 is not -1.
					if (_players[i].GetCard1() != -1)
					{
						return true;
					}
				}
				return false;
			}
		}

		#region Gui Updates
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// take care of flicker in animation
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Before Animate has produced a frame, the control's width is tiled with the border
			// image.
			if (_displayImage != null)
				e.Graphics.DrawImage(_displayImage, 0, 0);
			else
			{
				for (int i = 0; i < Width; i += _borderTile.Width)
				{
					e.Graphics.DrawImage(_borderTile, i, 0);
				}
			}
		}

		#region Animate -call this 30x a second
		private void CreateImage()
		{
			// The bitmap width is the sum of the current seat widths; all seats hidden gives 0,
			// which is raised to 1 so that a bitmap can still be created.
			int width = 0;
			for (int i = 0; i < SeatCount; i++)
			{
				width += GetTileSize(i);
			}

			if (width == 0) width = 1;
			
			if (_composedImage != null) _composedImage.Dispose();
			_composedImage = new Bitmap(width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			using (Graphics g = Graphics.FromImage(_composedImage))
			{
				int x = 0;
				for (int i = 0; i < SeatCount; i++)
				{
					// Each seat draws into a full 80-wide rectangle at x, so a partly shrunk seat
					// is overdrawn by the seat after it.
					PaintCell(g, i, x);

					x += GetTileSize(i);
				}
			}
		}

		private void PaintCell(Graphics g, int seat, int x)
		{
			// Every seat other than the current one has its timer cleared on each rebuild.
			if (seat != _currentPlayer)
			{
				_players[seat].TimerPercentage = 0;
				_players[seat].Dirty();
			}

			_players[seat].Draw(g,new Rectangle(x, 0, TOTAL_MOVE, Height));

			if (seat == _currentPlayer)
			{
				// A 10x10 marker centred on the tile (x+35 to x+45) at the bottom edge marks the
				// current turn.
				using (SolidBrush turnBrush = new SolidBrush(Statics.CurrentTurnColor))
					g.FillRectangle(turnBrush, new Rectangle(x+35, Height - 10, 10, 10));
			}
		}

		private int GetTileSize(int seat)
		{
			// Negative values count down from full width: -1 gives 79, -61 gives 19, -80 gives 0;
			// a positive value is the width itself.
			if (_shrinkExpand[seat] < 0)
				return TOTAL_MOVE + _shrinkExpand[seat];
			else
				return _shrinkExpand[seat];
		}

		private void ResetToNewSeatCount()
		{
			_shrinkExpand = new int[SeatCount];
			_players = new Player[SeatCount];

			for (int i = 0; i < SeatCount; i++)
			{
				// Every seat starts fully hidden.
				_shrinkExpand[i] = -TOTAL_MOVE;
				_players[i] = new Player();
			}
		}

		private bool IsAnyPanelMorphing()
		{
			for (int i = 0; i < _shrinkExpand.Length; i++)
			{
				if (_shrinkExpand[i] != TOTAL_MOVE && _shrinkExpand[i] != -TOTAL_MOVE)
				{
					return true;
				}
			}

			return false;
		}

		private void NextShrinkExpand()
		{
			for (int i = 0; i < _shrinkExpand.Length; i++)
			{
				// Only values between the two resting states move. A shrink goes -1, -21, -41,
				// -61, -80, giving widths 79, 59, 39, 19, 0.
				if (_shrinkExpand[i] != TOTAL_MOVE && _shrinkExpand[i] != -TOTAL_MOVE)
				{
					//  positive -> expand
					if (_shrinkExpand[i] >= 0)
					{
						_shrinkExpand[i] += SHRINK_VELOCITY;
						if (_shrinkExpand[i] > TOTAL_MOVE)
						{
							_shrinkExpand[i] = TOTAL_MOVE;
						}
					}
					else
					{
						_shrinkExpand[i] -= SHRINK_VELOCITY;
						if (_shrinkExpand[i] < -TOTAL_MOVE)
						{
							_shrinkExpand[i] = -TOTAL_MOVE;
						}
					}
				}
			}

			// The image is rebuilt on every call, even when no seat moved.
			CreateImage();
		}

		private void ScrollLeft()
		{
			// Each request restores full speed.
			_accel = _initialAccel;
			
			if (!_animating)
			{
				_stepsLeft = TOTAL_MOVE;
				_animating = true;
				_dir = -1;
			}
			else
			{
				if (_dir == -1)
				{
					_stepsLeft += TOTAL_MOVE;
				}
				else
				{
					// Reversing mid-move travels back the distance already covered: with 30 of 80
					// left, 50 remain in the new direction.
					_stepsLeft = TOTAL_MOVE - _stepsLeft;
					_dir = -1;
				}
			}
		}

		private void ScrollRight()
		{
			_accel = _initialAccel;
			if (!_animating)
			{
				_stepsLeft = TOTAL_MOVE;
				_animating = true;
				_dir = 1;
			}
			else
			{
				if (_dir == 1)
				{
					_stepsLeft += TOTAL_MOVE;
				}
				else
				{
					_stepsLeft = TOTAL_MOVE - _stepsLeft;
					_dir = 1;
				}
			}
		}

		private void CheckPlayerTimer()
		{
			bool animate = false;
			// Only running timers are advanced; any that reports a change forces a redraw on this
			// tick.
			for (int i = 0; i < _players.Length; i++)
			{
				if (_players[i].TimerPercentage > 0)
				{
					if (_players[i].UpdatePercentage())
					{
						animate = true;
					}
				}
			}

			if (animate)
			{
				_animating = true;
			}
		}

		internal void ForceRepaint()
		{
			_animating = true;
		}

		public void Animate(Graphics graphics)
		{
			CheckPlayerTimer();

			// Nothing is drawn or invalidated while no scroll, flag or morph is pending.
			if (_animating || IsAnyPanelMorphing())
			{
				lock (_syncRoot)
				{
					 if (_displayImage != null) _displayImage.Dispose();
							   
					_displayImage = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					
					using (Graphics g = Graphics.FromImage(_displayImage))
					{

						// ran into expand/contract logic within clean animation logic.
						// i want to animate the expand/contract until done.  then animate the scrolling
						// until done.

						if (_animating || IsAnyPanelMorphing())
						{
							NextShrinkExpand();

							// Ending the scroll snaps _x to the exact step position before raising
							// DoneAnimating.
							if (_stepsLeft < 0)
							{
								_animating = false;
								_x = _index * _totalMove;
								OnDoneAnimating();
							}


							// pos is where the centred tile's left edge sits on screen, and
							// actualPos is the composed-image x shown at the control's left edge.
							// At a width of 400 with _x 0, pos is 160 and actualPos is -160.
							int pos = (Width - _totalMove) / 2;
							int actualPos = _x - pos;

							// x is off the left side! draw the border tile
							// scroll back to the right a bit so we dont have any
							// dead pixels on the far right that you'd otherwise see.
							if (actualPos < 0)
							{
								// For actualPos -160 this gives 3 tiles, drawn at -80, 0 and 80,
								// covering the gap left of the strip.
								int maxExced = System.Math.Abs(actualPos) / _totalMove + 1;
								for (int i = maxExced; i > 0; i--)
								{
									g.DrawImage(_borderTile, (Width - _totalMove) / 2 - i * _totalMove - _x, 0);
								}
							}

							using (System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes())
								g.DrawImage(_composedImage,
											this.ClientRectangle,
											actualPos, 0, Width, Height, GraphicsUnit.Pixel, attributes);

							// the right side is off! draw the border tile
							if (_composedImage.Width - actualPos < Width)
							{
								// The gap is the control width minus what remains of the strip;
								// tiles start one pixel before the strip's right edge.
								int maxExced = (Width - (_composedImage.Width - actualPos)) / _totalMove + 1;

								for (int i = 0; i < maxExced; i++)
								{
									int dst_x = (_composedImage.Width - actualPos) + i * _totalMove - 1;
									g.DrawImage(_borderTile, dst_x, 0);
								}
							}

							if (_stepsLeft >= 0)
							{
								// Speed decays with the distance left: from 80 at 20 it goes to 60
								// left at 37, then 23 at 14, then 9 at 5, and ends at 1 per tick.
								// The floor of 1 keeps the scroll from stalling before _stepsLeft
								// passes zero.
								_x += _dir * _accel;
								_stepsLeft -= Math.Abs(_dir * _accel);
								_accel = (int)(_initialAccel * (_stepsLeft * 2.5 / _totalMove));
								if (_accel == 0) _accel = 1;
							}

					
						}
					} // using

					// Queues OnPaint to show the new _displayImage.
					Invalidate();
				} 
			}
		}

		protected virtual void OnDoneAnimating()
		{
			// The handler is copied to a local before the null check and the call.
			EventHandler handler = DoneAnimating;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion
		#endregion

		private int GetRightmostPlayer()
		{
			// Highest seat at full width, or -1.
			int seat = -1;
			for (int i = 0; i < _shrinkExpand.Length; i++)
			{
				if (IsSeatVisible(i))
				{
					seat = i;
				}
			}

			return seat;
		}

		public void ActivateRightmost()
		{
			// find the rightmost player
			int rightmost = GetRightmostPlayer();

			int left, right;
			GetVisiblePlayers(out left, out right);

			// re-align all the way left
			if (rightmost >= 0 && rightmost < left || left == -1)
			{
				for (int i = 0; i < _seatCount; i++)
				{
					if (rightmost < left || left == -1)
					{
						ScrollToLeft();
						GetVisiblePlayers(out left, out right);
					}
					else
						break;
				}
			}

		}
	}
}
