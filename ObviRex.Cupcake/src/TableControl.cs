/*
 * Draws a poker table as seen by one seated player: the felt background, the board cards, up to
 * three pots, the player's hand and avatar, a turn timer bar, popup menus, a bet panel, and Leave
 * and check/fold soft buttons. Setup must run first so the hand, board and pots have their
 * rectangles. Property and card setters compare against current values and raise a shared _dirty
 * flag only on change. OnPaint draws only while that flag is set, composing a full frame in an
 * off-screen bitmap before copying it to the screen. Taps, and key calls from the host, go to the
 * bet panel or the menu and come back out as LeaveRequested, CheckFoldRequested, MenuClicked,
 * BetSelected and BetCanceled.
 */
using System;

using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ObviRex.Cupcake.Resources;
using TorroLia.CommonUI;
using System.Threading;


using Microsoft.WindowsMobile.Forms;

namespace ObviRex.Cupcake
{
	public class TableControl : UserControl, INotifyAnimate
	{
		/// <summary>
		/// Height in pixels kept clear below the player's hand; the Waiting and Sitting Out
		/// captions are also drawn this far above the avatar.
		/// </summary>
		private const int _PlayerHandsHeight = 20;

		private System.ComponentModel.IContainer components = null;

		private Board _board = new Board();
		private UserHand _userHand = new UserHand();
		private Pot _pot = new Pot();
		/// <summary>
		/// The second and third pots sit 25 pixels left and right of the main pot and 30 pixels
		/// lower (see Setup).
		/// </summary>
		private Pot _pot2 = new Pot();
		private Pot _pot3 = new Pot();
		/// <summary>
		/// Starts true so the first paint draws a frame; OnPaint clears it before drawing and does
		/// nothing while it stays false.
		/// </summary>
		private bool _dirty = true;
		/// <summary>
		/// Menu currently shown, or null for none; while set, the check/fold button is neither
		/// drawn nor hit-tested.
		/// </summary>
		private PopupMenu _menu;
		/// <summary>
		/// Last hole and board arrays accepted, compared by value so that re-sending the same cards
		/// causes no redraw.
		/// </summary>
		private int[] _previousHoleCards;
		private int[] _previousBoardCards;
		private string _currencySymbol = string.Empty;
		private bool _timedOut = false;
		private bool _playerBuyIn = false;
		private bool m_IsWaiting = false;
		private bool m_IsSittingOut = false;
		private bool isGameInProgress = false;
        private bool isTournamentPlay = false;
        private bool isTournamentFirstPlay = true;

		/// <summary>
		/// Stake before the most recent real change, used by PlayerStakeIncrease and
		/// PlayerStakeStaySame.
		/// </summary>
		private decimal _previousStake = 0;
		private int _timerDuration = 0;
		private int _TimerPercentage = 0;
		/// <summary>
		/// Last selection made with the up/down keys, restored each time OnPaint rebuilds the
		/// sit-out menu.
		/// </summary>
		private int sitoutMenuIndex = 0;
		/// <summary>
		/// Static, so these two buttons and their pushed state are shared by every TableControl
		/// instance.
		/// </summary>
		private static CustomButton m_Leave = new CustomButton(Statics.MenuLeave, (int)Lookups.SmallFontSize);
		private static CustomButton m_CheckFold = new CustomButton(Statics.CheckFold, (int)Lookups.SmallFontSize);
		private AlphaBitmap avatar = Bitmaps.GetAlpha("male.png");
		private DateTime now = DateTime.UtcNow;
        /// <summary>
        /// These menus are built once and reused, so their selected Index carries over between
        /// showings.
        /// </summary>
        PopupMenu MenuReBuy = new PopupMenu(new string[] { Statics.MenuReBuy });
        PopupMenu MenuIamBack = new PopupMenu(new string[] { Statics.IAmBack });
        PopupMenu MenuIamBackReBuy = new PopupMenu(new string[] { Statics.IAmBack, Statics.MenuReBuy });
		/// <summary>
		/// Check/fold pre-selection, drawn as a checked or empty radio button next to the button
		/// text.
		/// </summary>
		private bool checkFoldState = false;
		public bool HasOpponents = true;
		public bool IsPlayerRoundInProgress = true;

		public TableControl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.None;
			this.Name = "TableControl";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The table keeps the symbol and also hands it to all three pots and the hand, which
		/// format amounts themselves.
		/// </summary>
		public void SetCurrencySymbol(string currency)
		{
			_currencySymbol = currency;
			_pot.CurrencySymbol = currency;
			_pot2.CurrencySymbol = currency;
			_pot3.CurrencySymbol = currency;
			_userHand.CurrencySymbol = currency;
		}

		/// <summary>
		/// Lays out across the full working-area width of the primary screen.
		/// </summary>
		internal void Setup(int height)
		{
			Setup(height, Screen.PrimaryScreen.WorkingArea.Width);
		}

		/// <summary>
		/// Places the hand along the bottom, then the board, then the pots relative to the board;
		/// height is the area to lay out in. If the card image were 40 pixels high and height 320,
		/// the hand would start at y = 320 - 40 - 20 = 260 and the board at y = (320 - 40) / 3 =
		/// 93.
		/// </summary>
		internal void Setup(int height, int w)
		{
			Image img = Bitmaps.Get(Statics.DefaultCardFileName);
			_userHand.Initialize(new Rectangle(0, height - img.Height - _PlayerHandsHeight, w, img.Height));
			int xoffset = 0;
			int yoffset = (height - img.Height) / 3;

            // Centre the board on tall screens, or when it is narrow enough. A 200-pixel board in
            // a 320-pixel width gives 300 < 320, so xoffset = (320 - 200) / 2 = 60.
            if (Screen.PrimaryScreen.Bounds.Height > 300 || (int)(_board.Width * 1.5) < w)
            {
				xoffset = (w - _board.Width) / 2;
			}

			// Screens 240 pixels wide or less pin the board near the left edge, overriding the
			// centring above.
			if (Screen.PrimaryScreen.Bounds.Width < 241)
			{
				xoffset = 5;
			}
			// Short areas pin the board near the top instead of a third of the way down.
			if (height < 220)
            {
				yoffset = 5;
			}

			_board.Initialize(new Rectangle(xoffset, yoffset, w, 46));//46=30+16
			// By default the pots sit just right of the board, near the top.
			int potXOffset = _board.Width + 5;
			int potYOffset = 8;
			// On tall layouts with a centred board, the pots move below the board and centre on a
			// 160-pixel span.
			if (xoffset != 0 && height >= 400)
			{
				potYOffset = (height - img.Height) / 3 + (int)(img.Height * 1.5);
				potXOffset = (w - 160) / 2;
			}

			// A board pinned to the top lifts the pots by 10 as well; the default of 8 becomes -2.
			if (yoffset < 10)
			{
				potYOffset -= 10;
			}

			_pot.Initialize(new Rectangle(potXOffset, potYOffset, 100, 60));
			_pot2.Initialize(new Rectangle(potXOffset - 25, potYOffset + 30, 100, 60));
			_pot3.Initialize(new Rectangle(potXOffset + 25, potYOffset + 30, 100, 60));
		}

		public bool IsMenuVisible
		{
			get { return(_menu != null); }
		}

        public bool IsTournamentPlay
        {
            get { return isTournamentPlay; }
            set { isTournamentPlay = value; }
        }

        public bool IsTournamentFirstPlay
        {
            get { return isTournamentFirstPlay; }
            set { isTournamentFirstPlay = value; }
        }

		public bool IsTimeOut
		{
			get { return this._timedOut; }
			set { this._timedOut = value; }
		}

		public bool IsPlayerBuyIn
		{
			get { return this._playerBuyIn; }
			set { this._playerBuyIn = value; }
		}

		public bool IsWaiting
		{
			get { return m_IsWaiting; }
			// Only a real change marks the view for redraw.
			set { if (value != m_IsWaiting) { m_IsWaiting = value; _dirty = true; } }
		}

		private bool _iAmBackPending = false;
		public bool IAmBackPending
		{
			get => _iAmBackPending;
			set => _iAmBackPending = value;
		}


		private bool _timerOn = false;
		public bool TimerOn
		{
			get => _timerOn;
			set => _timerOn = value;
		}

		private bool _isLeaving = false;
		public bool IsLeaving
		{
			get => _isLeaving;
			set => _isLeaving = value;
		}

		public bool IsSittingOut
		{
			get { return m_IsSittingOut; }
			set { if (value != m_IsSittingOut) { m_IsSittingOut = value; _dirty = true; } }
		}

		public bool IsGameInProgress
		{
			get { return this.isGameInProgress; }
			set { this.isGameInProgress = value; }
		}
		public bool PlayerStakeIncrease
		{
			get { return _userHand.Stake > _previousStake; }
		}

		public bool PlayerStakeStaySame
		{
			get { return _userHand.Stake == _previousStake;}
		}

		public decimal PlayerStake
		{
			get { return _userHand.Stake; }
			// _previousStake moves only on a real change, so re-sending the same stake keeps the
			// last change visible: 100, then 150, then 150 again leaves _previousStake at 100 and
			// PlayerStakeIncrease true.
			set 
			{
				if (value != _userHand.Stake)
				{
					_dirty = true;
					_previousStake = _userHand.Stake;
				}

				_userHand.Stake = value;
			}
		}

		public decimal PotAmount
		{
			get { return _pot.Amount; }
			set 
			{
				if (value != _pot.Amount) _dirty = true;
				_pot.Amount = value;
			}
		}

		public decimal Pot2Amount
		{
			get { return _pot2.Amount; }
			set
			{
				if (value != _pot2.Amount) _dirty = true;
				_pot2.Amount = value;
			}
		}

		public decimal Pot3Amount
		{
			get { return _pot3.Amount; }
			set
			{
				if (value != _pot3.Amount) _dirty = true;
				_pot3.Amount = value;
			}
		}

		public decimal PlayerBet
		{
			get { return _userHand.PlayerBet; }
			set 
			{
				if (value != _userHand.PlayerBet) _dirty = true;
				_userHand.PlayerBet = value;  
			}
		}

		public bool IsPlayerDealer
		{
			get { return _userHand.IsDealer; }
			set { if (value != _userHand.IsDealer) _dirty = true; _userHand.IsDealer = value;}
		}

		public bool IsPlayerTurn
		{
			get{ return _userHand.IsTurn;}
			set { 
                    if (value != _userHand.IsTurn)
                    {
                        _dirty = true;
                    }
                    _userHand.IsTurn = value; 
                }
		}

		// time passes since player is given a chance to act in percentage
		public int TimerPercentage
		{
            get
            {
                return _TimerPercentage;
            }
            set
            {
                _TimerPercentage = value;
            }
		}

		/// <summary>
		/// Starts a countdown of the given seconds from now; zero seconds expires on the first
		/// update and yields 0 percent.
		/// </summary>
		public void SetPlayerTimer(int seconds)
		{
			_timerDuration = seconds;
			_timerStart = DateTime.UtcNow;
			UpdatePercentage();
		}

		private DateTime _timerStart = DateTime.MinValue;
		private object m_Lock = new object();

		/// <summary>
		/// Returns true only when the whole-number percentage of time remaining has changed, in
		/// which case it also marks the view dirty. With a 20-second timer and 5,000 ms elapsed, 1
		/// - 5000 / 20000 = 0.75 gives 75. Once expired, the start time resets to MinValue, so
		/// later calls return false until SetPlayerTimer runs again.
		/// </summary>
		public bool UpdatePercentage()
		{
			if (_timerStart == DateTime.MinValue)
			{
				// timer not started, do nothing
                return false;
			}
			else
			{
				int tmp = 0;
				int total = (int)(DateTime.UtcNow - _timerStart).TotalMilliseconds;
				if (total >= (_timerDuration * 1000.0))
				{
					// timer expired
					_timerStart = DateTime.MinValue;
					tmp = 0;
				}
				else
				{
					// A zero duration never reaches this line, because it takes the expired branch
					// first.
					double percentage = 1.0 - total / (_timerDuration * 1000.0);
					tmp = (int)(percentage * 100.0);
				}
				if (tmp != _TimerPercentage)
				{
					_TimerPercentage = tmp;
					_dirty = true;
                    return true;
				}
                else
                    return false;
            }
		}

		public void MakeDirty()
		{
			_dirty = true;
		}


		#region Leave
		internal event EventHandler LeaveRequested;

		internal event EventHandler CheckFoldRequested;

		internal event EventHandler<MenuEventArgs> MenuClicked;

		/// <summary>
		/// A hit also sets IsLeaving, which stops OnPaint from drawing any further frames, even if
		/// nothing handles LeaveRequested.
		/// </summary>
		internal bool IsLeaveButtonHit(int x, int y)
		{
			bool isHit = m_Leave.IsHit(new Point(x, y));
			if (isHit)
				IsLeaving = true;
			return isHit;
		}

		/// <summary>
		/// A check/fold tap is ignored while a menu or the bet panel is open, or the player cannot
		/// act, matching when the button is drawn.
		/// </summary>
		internal bool IsCheckFoldButtonHit(int x, int y)
		{
			if (_menu != null)
				return false;

			if (BetterVisible)
				return false;

			if (!IsGameInProgress || IsSittingOut || IsWaiting || !IsPlayerBuyIn || !IsPlayerRoundInProgress || !_userHand.hasHoleCards())
				return false;

			return m_CheckFold.IsHit(new Point(x, y));
		}

		/// <summary>
		/// Checks Leave first, then check/fold, then the bet panel. A handled Leave or check/fold
		/// tap returns early; otherwise the tap is also tested against the open menu.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{

			if (IsLeaveButtonHit(e.X, e.Y))
			{
				if (LeaveRequested != null)
				{
					LeaveRequested(this, EventArgs.Empty);
					return;
				}
			}
			else if (IsCheckFoldButtonHit(e.X, e.Y) && !IsMenuVisible)
			{
				if (CheckFoldRequested != null)
				{
					CheckFoldRequested(this, EventArgs.Empty);
					return;
				}
			}
			else if (Better != null)
			{
				// A bet panel that must be redrawn marks the view dirty; a pending repaint stays.
				_dirty |= Better.MouseDown(e.X, e.Y);
			}

			if(_menu != null)
			{
				// The hit item's text, not its index, is passed to MenuClicked handlers.
				String  item =  _menu.IsMenuItemHit(e.X, e.Y);
				if(item != null )
				{
					if(MenuClicked != null)
					{
						MenuClicked(this, new MenuEventArgs(item));
					}
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (Better != null)
			{
				Better.MouseUp();
			}
		}

		#endregion

		#region Cards

		/// <summary>
		/// Element by element and order-sensitive: {1, 2} and {2, 1} count as different, and arrays
		/// of different length never match.
		/// </summary>
		protected static bool AreCardsSame(int[] first, int[] second)
		{
			// two nulls are considered the same, to turn off a hand
			if (first == null && second == null) return true;

			if (first == null && second != null) return false;
			if (first != null && second == null) return false;

			if (first.Length != second.Length) return false;

			for (int count = 0; count < first.Length; count++)
			{
				if (first[count] != second[count]) return false;
			}

			return true;
		}

		/// <summary>
		/// Passes the cards to the hand only when they differ from the last ones accepted; the
		/// array reference is kept for the next comparison.
		/// </summary>
		public void SetHoleCards(int[] cards)
		{
			if (!AreCardsSame(cards, _previousHoleCards))
			{
				_userHand.SetHoleCards(cards);
				_previousHoleCards = cards;
				_dirty = true;
			}
		}

		public bool isPlayerHaveHoleCard()
		{
			return this._userHand.hasHoleCards();
		}

		public int GetHoleCardCount()
		{
			int[] cards = this._userHand.GetHoleCards();
			if (cards == null)
				return 0;
			else
				return cards.Length;
		}

		public void SetBoardCards(int[] cards)
		{
			if (!AreCardsSame(cards, _previousBoardCards))
			{
				_board.SetBoardCards(cards);
				_previousBoardCards = cards;
				_dirty = true;
			}
		}

		public int[] GetBoardCards()
		{
			return(_board.GetBoardCards());
		}

		#endregion

		#region Better

		/// <summary>
		/// The bet panel while it is open; null means hidden.
		/// </summary>
		private BetControl _better;

		public BetControl Better
		{
			get { return _better; }
		}

		/// <summary>
		/// Setting true when a panel already exists keeps that panel and its choice.
		/// </summary>
		public bool BetterVisible
		{
			get
			{
				return (_better != null);
			}
			set
			{
                // Creates a panel only when none exists, wiring its selection and cancel events
                // back to this control.
                if (value && _better == null)
                {
					_better = new BetControl();
					_better.BetSelected += new EventHandler<BetEventArgs>(better_BetSelected);
					_better.BetCanceled += new EventHandler(better_BetCanceled);
					_dirty = true;
				}
				else if (!value)
				{
					_better = null;
					_dirty = true;
				}
			}
		}

		public event EventHandler<BetEventArgs> BetSelected;
        
		/// <summary>
		/// Hides the panel before raising BetSelected, so handlers already see BetterVisible as
		/// false.
		/// </summary>
		private void better_BetSelected(object sender, BetEventArgs e)
		{
			BetterVisible = false;
			if (BetSelected != null)
				this.BetSelected(this, e);
		}
        public event EventHandler BetCanceled;

		private void better_BetCanceled(object sender, EventArgs e)
		{
			this.betControlCanceled();
		}

		/// <summary>
		/// Also called on every paint of the sitting-out branch in OnPaint, so BetCanceled is
		/// raised on each such frame.
		/// </summary>
		public void betControlCanceled() {
			BetterVisible = false;
			if (this.BetCanceled != null)
				this.BetCanceled(this, EventArgs.Empty);
		}

		#endregion

		#region Menu
		/// <summary>
		/// Clears the menu under the same lock the key handlers and selection getters use, then
		/// asks for a repaint.
		/// </summary>
		public void HideMenu()
		{
			if(_menu != null)
			{
                lock (m_Lock)
                {
                    _menu = null;
                    _dirty = true;
                    this.Invalidate();
                }
			}
		}

        public bool isMenuVisible()
        {
            if (_menu != null)
                return true;
            else
                return false;
        }

        

		/// <summary>
		/// Replaces any open menu. On screens larger than 240 by 240, the line height becomes 10%
		/// of the screen height capped at 36 (a 640-high screen gives 64, so 36), and the width is
		/// capped at 240. The first item that is I Am Back, Take My Seat, Re-Buy or Check becomes
		/// the selection; otherwise PopupMenu's default index stands.
		/// </summary>
		public void ShowMenu(String[] items)
		{
            _menu = new PopupMenu(items);
            if (Screen.PrimaryScreen.Bounds.Width > 240 && Screen.PrimaryScreen.Bounds.Height > 240) //VGA has done by default.
            {
                _menu.MinLineHeight = Math.Min((int)(Screen.PrimaryScreen.Bounds.Height * 0.4/4), 36);
                _menu.MaxWidth = Math.Min(this.Width - _userHand.ChipStackX2 - 5, 240);
            }
			for (int i = 0; i < items.Length; i++)
			{
				//Move the select window to I am Back or Take my seat
				if (items[i] == Statics.IAmBack || items[i] == Statics.TakeMySeat)
				{
					_menu.Index = i;
					break;
				}
				//Move the selected window to Menu Rebuy
				else if (items[i] == Statics.MenuReBuy)
				{
					_menu.Index = i;
					break;
				}
				else if (items[i] == Statics.Check)
				{
					_menu.Index = i;
					break;
				}
			}
			_dirty = true;
		}
		#endregion

        /// <summary>
        /// Felt, rails and logo are rendered once at the control's size and reused until the size
        /// changes.
        /// </summary>
        private Image m_BackgroundImage;
		/// <summary>
		/// The base erase is skipped; the frame composed in OnPaint covers the whole client area,
		/// background included.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			//do nothing
		}

		/// <summary>
		/// On a cache miss the old bitmap is disposed and a new one is drawn. Tiles loop with &lt;=
		/// to cover the partial last row and column: a 240-wide control with 100-wide tiles draws
		/// columns 0, 1 and 2.
		/// </summary>
		private void DrawBackground(Graphics g)
		{
            if (m_BackgroundImage != null && m_BackgroundImage.Width == this.Width && m_BackgroundImage.Height == this.Height)
            {
                g.DrawImage(m_BackgroundImage, 0, 0);
            }
            else
            {
                if (m_BackgroundImage != null)
                {
                    m_BackgroundImage.Dispose();
                }
                m_BackgroundImage = new Bitmap(this.Width, this.Height, PixelFormat.Format24bppRgb);

                using (Graphics g2 = Graphics.FromImage(m_BackgroundImage))
                {
                    Image img = Bitmaps.Get("greenfelt.png");

                    for (int y = 0; y <= this.Height / img.Height; y++)
                    {
                        for (int x = 0; x <= this.Width / img.Width; x++)
                        {
                            g2.DrawImage(img, x * img.Width, y * img.Height);
                        }
                    }

                    AlphaBitmap barTint = new AlphaBitmap("ObviRex.Cupcake.Resources.felttint.png");
                    barTint.StretchDraw(g2, 0, 0, this.Width, this.Height);

                    AlphaBitmap curveLeft = new AlphaBitmap("ObviRex.Cupcake.Resources.leather_curverails_left.png");
                    AlphaBitmap curveRight = new AlphaBitmap("ObviRex.Cupcake.Resources.leather_curverails.png");
                    AlphaBitmap straightLine = new AlphaBitmap("ObviRex.Cupcake.Resources.leather_straightrails.png");

                    int x1, cury;
                    x1 = curveLeft.Width;
                    cury = curveLeft.Height;

                    int horLineHeight = straightLine.Height;

                    // Below 384 pixels of height the rails shrink in proportion: a 320-high
                    // control scales them by 320 / 384, about 0.83.
                    if (this.Height < 384)
                    {
                        // we need to shorten image 1 for tmobile sidekick
                        float scale = ((float)(this.Height))/(384);
                        x1 = (int)(x1 * scale);
                        cury = (int)(cury * scale);
                        horLineHeight = (int)(horLineHeight * scale);
                    }
                    straightLine.StretchDraw(g2, x1, this.Height - horLineHeight, this.Width - x1 - x1, horLineHeight);
                    curveLeft.StretchDraw(g2, 0, this.Height - cury, x1, cury);
                    curveRight.StretchDraw(g2, this.Width-x1, this.Height - cury, x1, cury);
                    AlphaBitmap logo = new AlphaBitmap("ObviRex.Cupcake.Resources.logo_new.png");
                    // The logo keeps its aspect ratio. Its width is half the control, or 80% when
                    // Height + 96 > Width; a 240 by 320 control gives 416 > 240, so the logo is
                    // 192 wide. It is centred in the area above the unscaled straight rail.
                    float scl = ((float)(logo.Width))/ logo.Height;
                    int logoX = this.Width/2;
                    if ((this.Height + 96) > this.Width)
                    {
                        logoX = (int)(this.Width*0.8f);
                    }
                    int logoY = (int)(logoX/scl);
                    logo.StretchDraw(g2, (this.Width - logoX) / 2, (this.Height - straightLine.Height - logoY) / 2, logoX, logoY);
                }
                g.DrawImage(m_BackgroundImage, 0, 0);
            }
		}

		#region Draw Method
		private bool m_initSoftKeyButtons = true;

		/// <summary>
		/// Draws only on the player's turn, as a bar under the avatar whose width is the avatar
		/// width times the percentage left. A 48-pixel avatar at 50% gives a 24-pixel bar; the
		/// colour steps from green through yellow to red as time runs out.
		/// </summary>
		private void DrawTimer(Graphics g)
		{
			if (!IsPlayerTurn) return;

			if (_TimerPercentage > 0)
			{
				int XOffset = avatar.Width;
				int newXOffset = (int)(XOffset * (this._TimerPercentage / 100.0));
				Color progressbar = Color.Green;
				if (_TimerPercentage > 89)
				{
                    // TimerOn is set only while more than 89% remains, so the all-in confirmation
                    // is closed only for a countdown seen from near its start.
                    TimerOn = true;
					progressbar = Color.Green;
				}
				else if (_TimerPercentage > 74)
				{
					progressbar = Color.GreenYellow;
				}
				else if (_TimerPercentage > 29)
				{
					progressbar = Color.Yellow;
				}
				else if (_TimerPercentage > 9)
				{
					progressbar = Color.OrangeRed;
				}
				else if (_TimerPercentage > 1)
				{
					progressbar = Color.Red;
				}

				
				using (Brush Timer = new SolidBrush(progressbar))
				{
					g.FillRectangle(Timer, ((this.Width - avatar.Width)/2), this.Height - 6, newXOffset, 5);
				}
			}

            // When the time reaches zero, the all-in confirmation box is closed once, and TimerOn
            // is cleared so this does not repeat.
            if (TimerOn && _TimerPercentage <= 0)
            {
                // let timer go on zero
                TimerOn = false;
                Statics.CloseMessageBox(Statics.ConfirmAllInTitle);
            }
		}

		#endregion


		/// <summary>
		/// Makes the next paint recompute the soft-button rectangles for the new size; the
		/// background cache checks the size itself.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			m_initSoftKeyButtons = true;
		}

		private int checkFoldButtonWidth;
		private int checkfoldButtonHeight;
		private int checkFoldX;
		private int checkFoldY;
		private int checkFoldXOffset;
		private int checkFoldYOffset;
		private AlphaBitmap m_radioButtonEmpty = new AlphaBitmap(Statics.GreenRadioButtonEmpty);
		private AlphaBitmap m_radioButtonChecked = new AlphaBitmap(Statics.GreenRadioButtonChecked);
		private Rectangle checkFoldRect;

		private int LeaveButtonWidth;
		private int LeaveButtonHeight;
		private Rectangle LeaveRect;
		/// <summary>
		/// Rectangles are computed once per size. Check/fold is 1.5 times its text plus radio width
		/// and overhangs the right edge by 10 pixels: text 60 and radio 16 give 114, so on a
		/// 240-wide control it starts at x = 136. Leave sits at the left and overhangs the bottom
		/// by 8.
		/// </summary>
		private void DrawSoftKeyButtons(Graphics g)
		{
			if (m_initSoftKeyButtons)
			{
				m_initSoftKeyButtons = false;
				checkFoldButtonWidth = (int)((m_CheckFold.TextWidth + m_radioButtonEmpty.Width) * 1.5);
				checkfoldButtonHeight = m_CheckFold.GetLowerLeft().Height;
				checkFoldX = this.Width - (checkFoldButtonWidth - 10);
                checkFoldY = this.Height - (checkfoldButtonHeight - 7);
				checkFoldRect = new Rectangle(checkFoldX, checkFoldY, checkFoldButtonWidth, checkfoldButtonHeight);
				checkFoldXOffset = checkFoldButtonWidth / 2 - m_CheckFold.TextWidth / 2 - m_radioButtonEmpty.Width;
                checkFoldYOffset = (checkfoldButtonHeight - 7) / 2 - m_radioButtonEmpty.Height / 2;
				   
                LeaveButtonWidth = (int)(m_Leave.TextWidth * 1.5);
				LeaveButtonHeight = m_Leave.GetLowerLeft().Height;
                LeaveRect = new Rectangle(0, this.Height - LeaveButtonHeight + 8, LeaveButtonWidth, LeaveButtonHeight);
			}

			// Leave is drawn on every frame; check/fold is drawn only while the player can act.
			m_Leave.Draw(g, LeaveRect);

			if (_menu == null && IsGameInProgress && !IsSittingOut && !IsWaiting && _better == null && IsPlayerBuyIn && IsPlayerRoundInProgress && _userHand.hasHoleCards()) //hack fold button
			{
				m_CheckFold.Draw(g, checkFoldRect);

				if(checkFoldState)
					m_radioButtonChecked.Draw(g, checkFoldX + checkFoldXOffset, checkFoldY + checkFoldYOffset);
				else
					m_radioButtonEmpty.Draw(g, checkFoldX + checkFoldXOffset, checkFoldY + checkFoldYOffset);
			}
		}

		/// <summary>
		/// Clears _dirty before drawing, so a change made while drawing requests another frame. The
		/// seated branch sets _dirty again, so each Invalidate from Animate repaints the whole
		/// frame while the player is seated.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_dirty && !IsLeaving)
			{
				_dirty = false;

                using (Image img = new Bitmap(this.Width, this.Height, PixelFormat.Format24bppRgb))
                {
                    using (Graphics g = Graphics.FromImage(img))
                    {
                        DrawBackground(g);


                        // While waiting, and unless a return is pending, a cash-table player who
                        // has bought in is shown the Re-Buy menu. An open Re-Buy menu is left as
                        // it is, so its selection is kept.
                        if (IsWaiting && !IAmBackPending)
                        {
                            SizeF size = g.MeasureString(Statics.Waiting, Lookups.GetCommonFont(CommonFonts.SmallSansSerif));
                            g.DrawString(Statics.Waiting, Lookups.GetCommonFont(CommonFonts.SmallSansSerif), Statics.ButtonTextShadowBrush, (this.Width - size.Width) / 2 + 1, this.Height -avatar.Height - 19);
                            g.DrawString(Statics.Waiting, Lookups.GetCommonFont(CommonFonts.SmallSansSerif), Statics.ButtonTextBrush, (this.Width - size.Width) / 2, this.Height - avatar.Height - _PlayerHandsHeight);
                            if (IsPlayerBuyIn && !IsTournamentPlay)
                            {
                                // PlayerBuyIn will always be true on player re-joining a table
                                // NOTE: BuyIn is not allowed in Tournament
                                if (_menu != null && _menu.GetItem(0).Equals(Statics.MenuReBuy))
                                { 
                                    // Alreay BuyIn menu, do not reset the sel index
                                }
                                else
                                {
                                    _menu = MenuReBuy; // Show the "ReBuy menu" here
                                }
                            }
                        }
                        // A seated player gets the avatar, the timer and the hand animation;
                        // otherwise any bet panel is closed and the sit-out caption is drawn.
                        if (!IsSittingOut && !IAmBackPending)
                        {
                            _dirty = true;
                            avatar.Draw(g, (this.Width - avatar.Width)/2, this.Height-avatar.Height);
                            DrawTimer(g);
                            _userHand.Animate(g);
                        }
                        else
                        {
                            this.betControlCanceled(); //hack!!  Make sure this._better is gone.  _better gets created and drawed            
                            SizeF size = g.MeasureString(Statics.SittingOut, Lookups.GetCommonFont(CommonFonts.SmallSansSerif));
                            g.DrawString(Statics.SittingOut, Lookups.GetCommonFont(CommonFonts.SmallSansSerif), Statics.ButtonTextShadowBrush, (this.Width - size.Width) / 2 + 1, this.Height -avatar.Height - 19);
                            g.DrawString(Statics.SittingOut, Lookups.GetCommonFont(CommonFonts.SmallSansSerif), Statics.ButtonTextBrush, (this.Width - size.Width) / 2, this.Height - avatar.Height - _PlayerHandsHeight);

                            // if "I am back hasn't been selected"
                            if (!IAmBackPending)
                            {
                                // The sit-out menu has two items, so the remembered index is
                                // clamped back to 0 if it is past 1.
                                _menu = MenuIamBackReBuy; // Show the "ReBuy menu" here
                                _menu.Index = sitoutMenuIndex;
                                if (_menu.Index > 1)
                                {
                                    _menu.Index = 0;
                                }
                            }
                        }
                        // Drawing order sets the layering: pots and board above the hand, then the
                        // menu, the bet panel, and the soft buttons on top.
                        _pot.Animate(g);
                        _pot2.Animate(g);
                        _pot3.Animate(g);
                        _board.Animate(g);

                        if (_menu != null)
                        {
                            _menu.Draw(g, this.ClientRectangle);
                        }
                        if (_better != null)
                        {
                            _better.Draw(g, this.ClientRectangle);
                            // A bet panel that still reports itself dirty keeps the frame marked
                            // for another paint.
                            if (_better.IsDirty)
                            {
                                _dirty = true;
                            }
                        }

                        DrawSoftKeyButtons(g); // always on top
                        
                        e.Graphics.DrawImage(img, 0, 0);
                    }
                }
			}
		}

		public void setBoardMessage(String message)
		{
			_board.MessageInfoBox = message;
		}
		/// <summary>
		/// Invalidate followed by Refresh paints right away rather than waiting for the message
		/// queue.
		/// </summary>
		public void setDisplayBoardMessage(bool turnOn)
		{
			_board.DisplayInfoBox = turnOn;
			this.Invalidate();
			this.Refresh();
		}

		public void setTotalPotAmount(decimal totalPotAmount)
		{
			_userHand.TotalPotAmount = totalPotAmount;
		}

        /**
         * Called when "Leave" button is pressed
         */
		internal void PushLeaveButton()
		{
            // Marks the shared static Leave button as pushed and asks for a repaint.
            m_Leave.IsPushed = true;
			_dirty = true;
			this.Invalidate();
		}

		/// <summary>
		/// Reading the state also forces a redraw.
		/// </summary>
		public bool isCheckFoldEnabled()
		{
			_dirty = true;
			return this.checkFoldState;
		}

		public void toggleCheckFold()
		{
			this.checkFoldState = !this.checkFoldState;
			_dirty = true;
		}

		public void resetCheckFold()
		{
			this.checkFoldState = false;
			_dirty = true;
		}

        /**
         * Called when "Check/Fold" button is pressed
         */
        internal void PushCheckFoldButton()
        {
            m_CheckFold.IsPushed = true;
            _dirty = true;
            this.Invalidate();
        }


		/// <summary>
		/// Hides check/fold and ignores taps on it until IsPlayerRoundInProgress is set true again.
		/// </summary>
		public void disableCheckFold()
		{
			IsPlayerRoundInProgress = false;
			_dirty = true;
		}

		internal void ForceRepaint()
		{
			_dirty = true;
			this.Invalidate();
		}

		public void updatePlayerPosition(int playerPosition, int playerCount) {
			this._userHand.PlayerCount = playerCount;
			this._userHand.PlayerPosition = playerPosition;
		}

        /// <summary>
        /// Key presses go to the bet panel only while it is open; the lock is the same one HideMenu
        /// and the selection getters take.
        /// </summary>
        internal void DoMenuLeft()
        {
            lock (m_Lock)
            {
                if (_better != null)
                {
                    _better.LeftKeyDown();
                    _dirty = true;
                }
            }
        }

        internal void DoMenuRight()
        {
            lock (m_Lock)
            {
                if (_better != null)
                {
                    _better.RightKeyDown();
                    _dirty = true;
                }
            }
        }

        internal void DoMenuEnter()
        {
            lock (m_Lock)
            {
                if (_better != null)
                {
                    _better.EnterKeyDown();
                    _dirty = true;
                }
            }
        }

        /// <summary>
        /// The bet panel takes the key first; otherwise the menu selection moves up, stopping at 0,
        /// and is remembered for the sit-out menu.
        /// </summary>
        internal void DoMenuUp()
        {
            lock (m_Lock)
            {
                if (_better != null)
                {
                    _better.UpKeyDown();
                    _dirty = true;
                }
                else if (_menu != null && _menu.Index > 0)
                {
                    _menu.Index--;
                    sitoutMenuIndex = _menu.Index;
                    _dirty = true;
                }
            }
        }

        /// <summary>
        /// Moves the selection down, stopping at the last item, and records it like DoMenuUp.
        /// </summary>
        internal void DoMenuDown()
        {
            lock (m_Lock)
            {
                if (_better != null)
                {
                    _better.DownKeyDown();
                    _dirty = true;
                }
                else if (_menu != null && _menu.Index < (_menu.ItemCount - 1))
                {
                    _menu.Index++;
                    sitoutMenuIndex = _menu.Index;
                    _dirty = true;
                }
            }
        }

		/// <summary>
		/// -1 when no menu is open.
		/// </summary>
		internal int SelectedMenuItem
		{
			get
			{
				lock (m_Lock)
				{
					if(_menu != null)
					{
						return _menu.Index;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Text of the selected item, or null when no menu is open or nothing is selected.
		/// </summary>
		internal String SelectMenuItemText
		{
			get
			{
				lock (m_Lock)
				{
					if(_menu != null && _menu.Index > -1)
					{
						return _menu.GetItem(_menu.Index);
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Returns an empty string rather than null when no menu is open or the index is out of
		/// range.
		/// </summary>
		internal String GetMenuItemText(int Index)
		{
			if(_menu != null && Index > -1 && Index < _menu.ItemCount)
			{
				return _menu.GetItem(Index);
			}
			return "";
		}

        /// <summary>
        /// Called through INotifyAnimate. The graphics argument is not used; each call refreshes
        /// the timer and requests a paint, which then draws only if the view is dirty.
        /// </summary>
        public void Animate(Graphics graphics)
        {
            // just update the timer to Calculate the new
            // TimerPercentage and redraw
            this.UpdatePercentage();
            this.Invalidate();
        }

        /// <summary>
        /// Key releases are forwarded to the bet panel only while it is open.
        /// </summary>
        internal void DoLeftKeyUp()
        {
            lock (m_Lock)
            {
                if (_better != null)
                {
                    _better.LeftKeyUp();
                    _dirty = true;
                }
            }
        }

        internal void DoRightKeyUp()
        {
            lock (m_Lock)
            {
                if (_better != null)
                {
                    _better.RightKeyUp();
                    _dirty = true;
                }
            }
        }
	}
}
