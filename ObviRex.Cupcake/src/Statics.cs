/*
 * Holds the mobile client's shared constants and small helpers. It declares native calls into
 * coredll and aygshell, along with UI text, registry value names, remote operation names, embedded
 * resource names, drawing objects and mutable rejoin state. The methods wrap those native calls
 * (closing windows, full screen, platform query, device id) and show message boxes built from the
 * string fields. They also derive identifiers such as MachineCode from the registry, the OS
 * version and the screen size. Every member is static, so the ReJoin fields and the non-readonly
 * menu strings are shared by all code that reads them. Static fields are initialized in textual
 * order, which matters where one field is built from an earlier one.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;

namespace ObviRex.Cupcake
{
    /// <summary>
    /// Never instantiated for its members: everything inside is static and sits in the single
    /// Statics region, so callers reach it as Statics.Member.
    /// </summary>
    internal class Statics // This class contains static fields and methods for the mobile client. 
    {
        #region Statics


        /// <summary>
        /// SetLastError = true lets Marshal.GetLastWin32Error report a failure after the call. A
        /// full key press is sent as two calls: one with KEYEVENTF_KEYDOWN in dwFlags and one with
        /// KEYEVENTF_KEYUP.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll", SetLastError = true)]
        internal static extern void keybd_event(
                byte bVk,
                byte bScan,
                int dwFlags,
                int dwExtraInfo);

        /// <summary>
        /// Values for keybd_event's dwFlags: 0 presses the key and 2 releases it.
        /// </summary>
        internal const int KEYEVENTF_KEYDOWN = 0x0;
        internal const int KEYEVENTF_KEYUP = 0x2;

        //Message for destroying a window
        internal const uint WM_DESTROY = 0x0002;
        //Message for closing a window
        internal const uint WM_CLOSE = 0x0010;
        //Message while destroying a window
        internal const uint WM_NCDESTROY = 0x0082;
        //Message to cancel a modal window
        internal const uint WM_CANCELMODE = 0x001F;

        /// <summary>
        /// Returns false when the window could not be brought to the front; nothing in this class
        /// calls it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "SetForegroundWindow")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        //Import for hiding the taskbar
        [System.Runtime.InteropServices.DllImport("aygshell", EntryPoint = "SHFullScreen")]
        private static extern bool SHFullScreen(IntPtr hwnd, int dwState);

        //Import for destroying a window
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "DestroyWindow", SetLastError = true)]
        private static extern IntPtr DestroyWindow(IntPtr hWnd);

        //Import for finding a window
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "FindWindow")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        //Import for sending a message to a window
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "SendMessage")]
        private static extern uint SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

        //Import for getting the unique device id
        [System.Runtime.InteropServices.DllImport("coredll.dll", EntryPoint = "GetDeviceUniqueID")]
        private static extern int GetDeviceUniqueID(
                [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] byte[] appdata,
                int cbApplictionData,
                int dwDeviceIDVersion,
                [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] byte[] deviceIDOuput,
                out uint pcbDeviceIDOutput);

        //Method for closing a window by finding it and sending WM_DESTROY to it.
        public static void KillWindow(string className, string title)
        {
            //Grab the handle to the window
            IntPtr windowsHandler = FindWindow(className, title);
            //send the message WM_DESTROY
            SendMessage(windowsHandler, WM_DESTROY, 0, 0);
        }

        /// <summary>
        /// Appends one timestamped line per call to LogFile in the device's My Documents folder,
        /// opening and closing the file each time. LogFile is a static readonly field declared
        /// further down; it is already initialized by the time any method runs.
        /// </summary>
        internal static void logger(string msg)
        {
            // Gives abbreviated month, abbreviated day name, day of month, 24-hour hour, minutes
            // and four-digit year, separated by dots. No seconds are included, so entries within
            // the same minute share a timestamp.
            string txttime = DateTime.Now.ToString("MMM.ddd.d.HH.mm.yyyy");
            // The second argument true opens the file in append mode, creating it when absent. The
            // using block disposes the writer, which flushes and closes it before the method
            // returns.
            using (System.IO.StreamWriter w = new System.IO.StreamWriter("\\My Documents\\" + LogFile, true))
            {
                // WriteLine adds its own line terminator after the extra "\n", so each entry is
                // followed by an empty line.
                w.WriteLine(txttime + ": " + msg + "\n");
            }
        }

        /// <summary>              
        /// Closes the uppermost modal message box with the specified title.              
        /// </summary>              
        /// <param name="title">              
        /// The title of the message box.              
        /// </param>              
        public static void CloseMessageBox(string title)
        {
            // Passing null as the class name makes FindWindow match on the title alone. A zero
            // handle means no window with that title was found, and then no message is sent.
            IntPtr windowHandler = FindWindow(null, title);
            if (windowHandler != IntPtr.Zero)
            {
                // Both messages go synchronously through SendMessage to the same handle:
                // WM_DESTROY first, then WM_CANCELMODE.
                SendMessage(windowHandler, WM_DESTROY, 0, 0);
                SendMessage(windowHandler, WM_CANCELMODE, 0, 0);
            }
        }
        //Used to determine if device is a smartphone              
        public enum SystemParametersInfoActions : uint
        {
            /// <summary>
            /// Action codes passed as uiAction to SystemParametersInfoW. GetPlatformType uses
            /// SPI_GETPLATFORMTYPE; SPI_GETOEMINFO is not referenced inside this class.
            /// </summary>
            SPI_GETPLATFORMTYPE = 0x0101,
            SPI_GETOEMINFO = 0x0102,
        }

        //Import to get the current platform
        [System.Runtime.InteropServices.DllImport("Coredll.dll", EntryPoint = "SystemParametersInfoW", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern int SystemParametersInfo4Strings(uint uiAction, uint uiParam, StringBuilder pvParam, uint fWinIni);

        //Method for getting the current platform (for smartphone = Smartphone)              
        public static string GetPlatformType()
        {
            //Create buffer to hold string
            StringBuilder sb = new StringBuilder(50);
            //Query the platform
            if (SystemParametersInfo4Strings((uint)SystemParametersInfoActions.SPI_GETPLATFORMTYPE, (uint)sb.Capacity, sb, 0) == 0)
                throw new Exception("Error getting platform type.");
            //return the result
            return sb.ToString();
        }
        //Verifies if the device is a smartphone
        public static bool IsSmartphone()
        {
            // ToLower makes the test case-insensitive, so "SmartPhone" also matches. An exception
            // thrown by GetPlatformType when the native query returns 0 is not caught here and
            // reaches the caller; MachineCode catches it.
            return GetPlatformType().ToLower().Equals("smartphone");
        }

        /// <summary>
        /// Reading form.Handle creates the form's native window if it does not exist yet.
        /// SHFullScreen's bool result is discarded, so a failed call raises nothing.
        /// </summary>
        internal static void EnsureFullScreen(Form form)
        {
            SHFullScreen(form.Handle, 42);
        }

        /// <summary>
        /// Plain UI strings; ApplicationTitle is also the default message-box title used by
        /// DisplayMessage.
        /// </summary>
        internal static readonly string VersionLabel = "Version";
        internal static readonly string ApplicationTitle = "Brightdeck Mobile";
        internal static readonly string AboutTitle = "About Brightdeck Mobile";
        internal static readonly string CreateAccountTitle = "Create Account";

        /// <summary>
        /// Substituted for the {0} placeholder of ConnectionError by DisplayNoConnection.
        /// </summary>
        internal static readonly string GameLabel = "Brightdeck";

        /// <summary>
        /// Eleven phrases ordered from strongest to weakest hand, indices 0 through 10. The last
        /// entry is a catch-all for an unrecognized hand, so an index of 10 always yields a usable
        /// phrase.
        /// </summary>
        internal static readonly string[] HandStrengths =
		{
			"a royal flush",
			"a straight flush",
			"four of a kind",
			"a full house",
			"a flush",
			"a straight",
			"three of a kind",
			"two pair",
			"a pair",
			"a high card",
			"an unknown hand"
		};

        internal static readonly string PostBlind = "Post Blind";
        internal static readonly string WaitBlind = "Wait BB";
        internal static readonly string CheckFold = "Check/Fold";
        internal static readonly string SitOut = "Sit Out";
        internal static readonly string Unavailable = "Unavailable";

        /// <summary>
        /// These menu captions are static but not readonly, unlike the surrounding strings. Any
        /// code can reassign them at run time, and every later reader sees the new text.
        /// </summary>
        internal static string MenuFold = "Fold";
        internal static string MenuFoldSitOut = "Fold/Sit Out";
        internal static string MenuCheck = "Check";
        internal static string MenuCall = "Call";
        internal static string MenuBet = "Bet";
        internal static string MenuRaise = "Raise";
        internal static string MenuLeave = "Leave";
        internal static string MenuAllIn = "All In";
        internal static string MenuCheckFold = "Check/Fold";
        internal static string MenuReBuy = "Re-buy";
        /// <summary>
        /// The ampersand in these captions marks the following letter as the item's access key.
        /// </summary>
        internal static readonly string MenuItemAccept = "&Accept";
        internal static readonly string MenuItemDecline = "&Decline";
        internal static readonly string DealingFlop = "Dealing flop.";
        internal static readonly string DealingTurn = "Dealing turn.";
        internal static readonly string DealingRiver = "Dealing river.";

        internal static readonly string BackButtonText = "Back";
        internal static readonly string CancelButtonText = "Cancel";
        internal static readonly string LoginButtonText = "Login";
        internal static readonly string OKButtonText = "OK";
        internal static readonly string EmailButtonText = "View E-Mail";
        internal static readonly string DoneButtonText = "Done";
        internal static readonly string RegisterButtonText = "Register";
        internal static readonly string UnregisterButtonText = "Unregister";
        internal static readonly string LookupButtonText = "Lookup";
        internal static readonly string AboutButtonText = "About";
        internal static readonly string ResumeButtonText = "Resume";
        internal static readonly string JoinANewGameButtonText = "Find New Game";

        internal static readonly string Waiting = "Waiting";
        internal static readonly string SittingOut = "Sit Out";
        internal static readonly string SittingOutText = "Sitting Out";
        internal static readonly string IAmBack = "I Am Back";
        /// <summary>
        /// Padded with three spaces on each side; the padding is part of the value.
        /// </summary>
        internal static readonly string Stake = "   Stake   ";
        internal static readonly string TakeMySeat = "Take My Seat";
        internal static readonly string WaitingToBuyIn = "Waiting to buy in.";
        internal static readonly string SignUpNow = "Create Account";
        internal static readonly string SubmitButtonText = "Submit";
        internal static readonly string ResetCredentials = "Reset Stored Credentials";

        internal static readonly string WaitingForOpponents = "Waiting for opponents.";
        internal static readonly string WaitingForTournament = "Tournament will start shortly";
        internal static readonly string LostConnection = "Lost connection. Attempting reconnect.";

        internal static readonly string SymbolDollar = "$";

        /// <summary>
        /// Labels for bet-sizing choices: absolute amounts (Min, Max, All In), fractions of the
        /// pot, and the multipliers 2x through 9x.
        /// </summary>
        internal static readonly string BetAllIn = "All In";
        internal static readonly string BetMax = "Max";
        internal static readonly string BetMin = "Min";
        internal static readonly string BetRaise = "Raise";
        internal static readonly string BetBet = "Bet";
        internal static readonly string BetPot = "Pot";
        internal static readonly string BetHalfPot = "1/2 Pot";
        internal static readonly string Bet2TimesPot = "2x Pot";
        internal static readonly string Bet2Times = "2x";
        internal static readonly string Bet3Times = "3x";
        internal static readonly string Bet4Times = "4x";
        internal static readonly string Bet5Times = "5x";
        internal static readonly string Bet6Times = "6x";
        internal static readonly string Bet7Times = "7x";
        internal static readonly string Bet8Times = "8x";
        internal static readonly string Bet9Times = "9x";

        /// <summary>
        /// Each currency has a display word and a three-letter code. The real-money code is the ISO
        /// code USD; the play-money code XXX is the ISO placeholder for "no currency".
        /// </summary>
        internal static readonly string CurrenyReal = "Real";
        internal static readonly string CurrenyRealUSD = "USD";
        internal static readonly string CurrenyPlay = "Play";
        internal static readonly string CurrenyPlayXXX = "XXX";

        /// <summary>
        /// Display names and value codes pair up by name, not by order: No Limit maps to "0", Pot
        /// Limit to "1" and Fixed Limit to "2".
        /// </summary>
        internal static readonly string GameTypeNoLimit = "No Limit";
        internal static readonly string GameTypeFixedLimit = "Fixed Limit";
        internal static readonly string GameTypePotLimit = "Pot Limit";
        internal static readonly string GameTypeNoLimitValue = "0";
        internal static readonly string GameTypeFixedLimitValue = "2";
        internal static readonly string GameTypePotLimitValue = "1";

        /// <summary>
        /// These defaults copy fields declared above them; a static field initialized from a field
        /// declared later would read null at this point.
        /// </summary>
        internal static readonly string DefaultGameType = GameTypeNoLimit;
        internal static readonly string DefaultCurrencyPlay = CurrenyPlay;
        internal static readonly string DefaultStakes = "1.00/2.00";
        internal static readonly string DefaultTableSize = "10";
        internal static readonly string DefaultFlopPercentage = "Any %";
        /// <summary>
        /// The only default here held as an int rather than a string.
        /// </summary>
        internal static readonly int DefaultMinOpponents = 0;

        internal static readonly string TextRealMoney = "Real Money";
        internal static readonly string TextPlayMoney = "Play Money";
        internal static readonly string TextStakes = "Stakes";
        internal static readonly string TextSeats = "Seats";
        internal static readonly string TextBeta = "BETA";

        /// <summary>
        /// These fragments begin with a space so they can be appended directly after a player's
        /// name. The bet, call and raise forms also end with a space so an amount can follow.
        /// </summary>
        internal static readonly string TextPostSB = " posts small blind.";
        internal static readonly string TextPostBB = " posts big blind.";
        internal static readonly string TextFolds = " folds.";
        internal static readonly string TextChecks = " checks.";
        internal static readonly string TextBet = " bets ";
        internal static readonly string TextCall = " calls ";
        internal static readonly string TextRaise = " raises to ";
        internal static readonly string TextAllIn = " goes all in";

        internal static readonly string TextYouFold = "You Fold";
        internal static readonly string TextYouFoldAndSitOut = "You Fold and Sit Out.";
        internal static readonly string TextYouCheck = "You check";
        internal static readonly string TextYouCall = "You Call";
        internal static readonly string TextYouBet = "You Bet";
        internal static readonly string TextYouRaise = "You raise.";
        internal static readonly string TextYouAllIn = "You go all in.";
        internal static readonly string TextYouSitOut = "You Sit Out.";
        internal static readonly string TextYouWin = "You win";
        internal static readonly string TextWins = " wins";
        internal static readonly string TextMinRaise = "Min Raise";
        internal static readonly string TextMinBet = "Min Bet";
        internal static readonly string TextGoldChip = " Gold Chip";

        /// <summary>
        /// Whole-sentence results, as opposed to the space-led fragments that are built into longer
        /// text.
        /// </summary>
        internal static readonly string TextYouWonLastHand = "You won the last hand.";
        internal static readonly string TextYouLostLastHand = "You lost the last hand.";

        // Message fragments, used to fill-in animation indicator.
        internal static readonly string TextYouCallFragment = "You call ";
        /// <summary>
        /// Each ends with a trailing space so an amount can be appended directly.
        /// </summary>
        internal static readonly string TextYouRaiseFragment = "You raise ";
        internal static readonly string TextYouBetFragment = "You bet ";
        internal static readonly string TextYouPostSB = "You post small blind of ";
        internal static readonly string TextYouPostBB = "You post big blind of ";

        /// <summary>
        /// Generic label/value headings; those below them are captions for the game-selection and
        /// account-creation screens.
        /// </summary>
        internal static readonly string TextLabel = "Label";
        internal static readonly string TextValue = "Value";
        internal static readonly string TextYourPlayMoneyBalance = "Your play money balance:";
        internal static readonly string TextBuyIn = "Buy-In";
        internal static readonly string TextMaximumStructure = "Maximum Structure:";
        internal static readonly string TextTexasHoldem = "Texas Hold'em:";
        internal static readonly string TextTableSize = "Table Size:";
        internal static readonly string TextMinOpponents = "Min. Opponents:";
        internal static readonly string TextOnlyPerfectMatches = "Only perfect matches";
        internal static readonly string TextCreateAccountHeader = "Please supply the following information to create a new account:";
        internal static readonly string TextSubscribe = "E-mail me important news and events";
        internal static readonly string TextEmailLabel = "E-Mail:";
        internal static readonly string TextBirthDateLabel = "Birthdate (must be 18+):";
        internal static readonly string TextNicknameLabel = "Nickname:";
        internal static readonly string TextPasswordLabel = "Password:";
        internal static readonly string TextSignUpCodeLabel = "Sign Up Code or";
        internal static readonly string TextFriendEmailLabel = "Friend's E-mail (optional):";
        internal static readonly string TextCreateFreeAccount = "I need to create a free account";
        internal static readonly string TextEula = "Use of Brightdeck Mobile is governed by the following license agreement:";
        /// <summary>
        /// Ends with ": " so the exception text can be concatenated straight after it.
        /// </summary>
        internal static readonly string TextErrorDoAsync = "Warning. DoAsync failed with exception: ";
        internal static readonly string TextPleaseSelectFriend = "Please select a friend";
        internal static readonly string TextWhenItsYourTurnLabel = "When it's your turn:";
        internal static readonly string TextHidePlayers = "Hide players:";
        internal static readonly string TextAutoPost = "Auto-post entry blind";
        internal static readonly string TextInviteFriendLabel = "Invite your friends over to Brightdeck so you can both earn great rewards!";
        internal static readonly string TextFriendsEmail = "Friend's E-Mail Address:";

        internal static readonly string MenuStartPlaying = "Start Playing";
        internal static readonly string MenuChooseGame = "Choose Game";
        internal static readonly string MenuChangeOptions = "Change Options";
        internal static readonly string MenuReferAFriend = "Refer a Friend";
        internal static readonly string MenuExit = "Exit";
        internal static readonly string MenuTournaments = "Tournaments";
        internal static readonly string MenuSitNGo = "Sit & Go";

        /// <summary>
        /// Captions for the turn-indicator choices (sound, silence, vibration) and the
        /// player-hiding choices.
        /// </summary>
        internal static readonly string TextPlaysound = "Play sound";
        internal static readonly string TextBeSlient = "Be silent";
        internal static readonly string TextVibrate = "Vibrate";
        internal static readonly string TextSoundVibrate = "Sound and Vibrate";
        internal static readonly string TextAllFoldingPlayers = "All folding players";
        internal static readonly string TextAllFoldingPlayersExceptDealer = "All folding players except dealer";
        internal static readonly string TextDoNotHidePlayer = "Do not hide players";

        /// <summary>
        /// Table caption strings; TextPositionToAct is an abbreviated form.
        /// </summary>
        internal static readonly string TextTotalPot = "Total Pot";
        internal static readonly string TextPositionToAct = "Pos.";

        internal static readonly string TextEulaHeader = "Use of Brightdeck Mobile is governed by the following license agreement:";
        internal static readonly string TextEulaBody = "";
        internal static readonly string TextAboutBody = "";

        /// <summary>
        /// Subject and body of the referral e-mail sent to a friend.
        /// </summary>
        internal static readonly string EmailSubject = "I'm playing Brightdeck Mobile!";
        internal static readonly string EmailBody = "With Brightdeck Mobile, I'm playing both real and play money poker with real opponents on my mobile phone. You should join me so we can both enjoy exciting Brightdeck rewards and bonuses! Go to mobile.brightdeck.example for more details.";

        /// <summary>
        /// Question texts for the Yes/No dialogs shown by the DisplayQuestion methods below, each
        /// paired with its title.
        /// </summary>
        internal static readonly string PerfectMatchNotFound = "A perfectly matching table could not be found. Would you like to play at a closely matching table?";
        internal static readonly string PerfectMatchNotFoundTitle = "No Perfect Match";
        internal static readonly string ConfirmAllInMsg = "Are you sure you want to go all in?";
        internal static readonly string ConfirmAllInTitle = "Please confirm";
        internal static readonly string NoMoneyReBuy = "Your stake is zero. Would you like to Re-buy?";
        internal static readonly string NoMoneyReBuyTitle = "Keep Playing?";

        internal static readonly string NewVersion = "A new client version has been released. Select OK to download or Cancel to quit.";
        internal static readonly string NewVersionTitle = "New Version";
        internal static readonly string ConnectionErrorTitle = "Connection Error";
        /// <summary>
        /// Holds one placeholder, {0}; DisplayNoConnection fills it with GameLabel before showing
        /// it.
        /// </summary>
        internal static readonly string ConnectionError = "{0}" + " requires a web connection and one could not be established. Please try again once your device is connected to the web.";
        internal static readonly string TableErrorNoMatch = "Could not find a game matching all or some of your requirements. Please modify your game selection in the 'Choose Game' screen.";
        internal static readonly string TableErrorNoPerfectMatch = "Could not find a game matching your requirements. Please modify your game selection in the 'Choose Game' screen.";
        internal static readonly string TableError = "Could not sit you at this table. Please try again or select different game stakes.";
        internal static readonly string LoginError = "Your login attempt was not successful. Please check your credentials and try again.";
        internal static readonly string AccountGeneralCreationFailed = "Your account could not be created at this time. Please try again later.";
        internal static readonly string AccountCreationFailed = "Failed to create account. ";
        internal static readonly string AccountCreationSuccessful = "Your account was succesfully created and loaded with 1000.0 in play money chips. Select OK to begin playing.";
        internal static readonly string NoEmailConfigured = "No e-mail account is configured on your phone. Please e-mail your friend directly.";
        /// <summary>
        /// Ends with "not " so the rejected nickname can be appended to finish the sentence.
        /// </summary>
        internal static readonly string NicknameInUse = "The nickname you have chosen is already in use by another player. Please try another nickname that is not ";
        internal static readonly string SatOutNoMoneyLeft = "You have run out of money at this table and will be returned to the main menu where you can buy in again if you would like to keep playing.";
        /// <summary>
        /// The three literals are joined at compile time into one format string with two
        /// placeholders: {0} is the balance and {1} the table minimum, filled by
        /// DisplayNotEnoughMoney.
        /// </summary>
        internal static readonly string NotEnoughMoney = "Your balance of {0} does not meet the table's minimum of {1}. You may have a stake in play on a different " +
            "table, please wait a few minutes to be Check/Folded, then try again. Otherwise, please choose another game with a lower table minimum or visit the cashier in " +
            "the PC client to increase your balance.";
        internal static readonly string NotEnoughMoneyTitle = "Game Minimum Not Met";
        internal static readonly string ShowLostSeatMsg = "We're sorry but another player took the available seat at this table. Please return to the main menu and try again.";
        internal static readonly string ShowMeTheMoneyMsg = "You do not have enough real money to play at current table; if just left a table in-hand your stakes towards that table will be free after the hand is over. Otherwise if this is not the case please visit brightdeck.example for details on depositing money into your account.";
        internal static readonly string TooManyAccountsMsg = "You have created too many accounts from this mobile device. Please play with an existing account.";
        internal static readonly string InvalidSignupCodeMsg = "You have entered an invalid sign up code. Please try again or leave the Sign Up Code field blank.";
        internal static readonly string InvalidEmailMsg = "Invalid email address. Please try again.";
        internal static readonly string NicknameTooShortMsg = "Your nickname must be at least five characters in length. Please try again.";
        internal static readonly string NicknameTooLongMsg = "Your nickname must not exceed twelve characters in length. Please try again.";
        /// <summary>
        /// Begins with a space so the rejected character can be placed directly in front. The
        /// password variant below has no leading space, so a caller joining it to a character must
        /// add the separator.
        /// </summary>
        internal static readonly string InvalidNicknameCharacterMsg = " is not a valid character for nicknames. Please try again.";
        internal static readonly string InvalidPasswordCharacterMsg = "is not a valid character for passwords. Please try again.";
        internal static readonly string PasswordTooShortMsg = "Your password must be at least six characters in length. Please try again.";
        internal static readonly string TablesNotInServiceMsg = "The game table server software is currently being upgraded. Please wait a few minutes and then try again. Thank you.";
        internal static readonly string LostNetworkMsg = "We're sorry, but your device has lost web connectivity and attempts to reconnect have failed. Please try again when your device has regained connectivity to the Internet.";
        internal static readonly string DuplicateLoginMsg = "You have logged in on a different device. This session will end.";
        internal static readonly string BuyInTimeOutMsg = "You did not act in time, this seat is no longer reserved for you";
        internal static readonly string ReBuyInTimeOutMsg = "You have been timed out from Re-Buying in";
        internal static readonly string BuyInMaxAlreadyReachedMsg = "Maximum allowable Buy-In already reached for this table.";
        internal static readonly string ChooseGameWarnMsg = "Please be aware if no game matches your criteria within a reasonable amount of time the search parameters will be widened until an appropriate table is found. You may avoid this by ensuring 'Only Perfect Matches' is selected.";

        /// <summary>
        /// Created unsignaled. Once Set, it stays signaled and releases every waiter until Reset is
        /// called.
        /// </summary>
        internal static ManualResetEvent EulaEvent = new ManualResetEvent(false);
        /// <summary>
        /// Mutable rejoin state shared through this class. Empty strings and -1 mean "no session"
        /// or "no seat/table". ClearTableSessionId reads ReJoinTableSessionId and acts only when it
        /// is non-empty.
        /// </summary>
        internal static bool ReJoinGameAlreadySeated = false;
        internal static string ReJoinUserSessionId = string.Empty;
        internal static bool ReJoinGame = false;
        internal static bool ReTryGame = false;
        internal static int ReTryCount = 0;
        internal static int ReJoinSeatNum = -1;
        internal static string ReJoinTableSessionId = string.Empty;
        internal static int ReJoinTableId = -1;
        /// <summary>
        /// Its characters are turned into bytes in GetDeviceID and passed as application data to
        /// GetDeviceUniqueID.
        /// </summary>
        internal static readonly string DeviceAppString = "Cupcake";

        /// <summary>
        /// 53 entries. The first 52 run through the suits in the order clubs, diamonds, hearts,
        /// spades, with ranks 2 to A inside each suit, so index = suit * 13 + rank. For example,
        /// H_Q sits at 2 * 13 + 10 = 36. Index 52 is a separate image name that does not follow the
        /// suit pattern.
        /// </summary>
        internal static readonly string[] CardLabels =
        {
            "C_2",
            "C_3",
            "C_4",
            "C_5",
            "C_6",
            "C_7",
            "C_8",
            "C_9",
            "C_T",
            "C_J",
            "C_Q",
            "C_K",
            "C_A",
            "D_2",
            "D_3",
            "D_4",
            "D_5",
            "D_6",
            "D_7",
            "D_8",
            "D_9",
            "D_T",
            "D_J",
            "D_Q",
            "D_K",
            "D_A",
            "H_2",
            "H_3",
            "H_4",
            "H_5",
            "H_6",
            "H_7",
            "H_8",
            "H_9",
            "H_T",
            "H_J",
            "H_Q",
            "H_K",
            "H_A",
            "S_2",
            "S_3",
            "S_4",
            "S_5",
            "S_6",
            "S_7",
            "S_8",
            "S_9",
            "S_T",
            "S_J",
            "S_Q",
            "S_K",
            "S_A",
            "minicards_red"
		};
        /// <summary>
        /// Appended to a card label to form a file name.
        /// </summary>
        internal static readonly string CardFileExtension = ".png";
        /// <summary>
        /// Depends on CardLabels being initialized first, which textual order guarantees; evaluates
        /// to "C_2.png".
        /// </summary>
        internal static readonly string DefaultCardFileName = CardLabels[0] + CardFileExtension;

        /// <summary>
        /// Not readonly, so the service address can be replaced at run time.
        /// </summary>
        internal static string url = "https://mobile.brightdeck.example/mb/cs.asmx";

        /// <summary>
        /// Full key path in the form Registry.GetValue and SetValue accept. The names below are
        /// value names stored under it, as MachineCode does with UniqueValueName.
        /// </summary>
        internal static readonly string RegistryKey = @"HKEY_CURRENT_USER\cc";
        internal static readonly string EulaValueName = "EulaAcceptedDate";
        internal static readonly string LastBuyin = "LastBuyin";
        internal static readonly string UserNameValueName = "UN";
        internal static readonly string MultiplierValueName = "M";
        internal static readonly string PasswordValueName = "Z";
        internal static readonly string GameTypeValueName = "GT";
        internal static readonly string VersionValueName = "V";
        internal static readonly string StructureValueName = "S";
        internal static readonly string TableSizeValueName = "TS";
        internal static readonly string AutoPostValueName = "AP";
        internal static readonly string FourColorDeckValueName = "FX";
        internal static readonly string TurnIndicator = "TI";
        internal static readonly string HidePlayers = "HP";
        internal static readonly string FlopPercentage = "FP";
        internal static readonly string MinimumOpponents = "MO";
        internal static readonly string PerfectMatch = "PM";
        /// <summary>
        /// Holds the generated identifier that MachineCode reuses on every later call.
        /// </summary>
        internal static readonly string UniqueValueName = "U";
        internal static readonly string FourColorDeckEnableValueName = "FF";
        internal static readonly string FourColorDeckClubValueName = "FC";
        internal static readonly string FourColorDeckSpadeValueName = "FS";
        internal static readonly string FourColorDeckHeartValueName = "FH";
        internal static readonly string FourColorDeckDiamondValueName = "FD";
        internal static readonly string TournamentSessionId = "TT";
        internal static readonly string UserNickeName = "NN";

        /// <summary>
        /// Turn lengths in seconds, with a shorter one for mobile players.
        /// </summary>
        internal static readonly int SecondsPlayerTurn = 25;
        internal static readonly int SecondsMobilePlayerTurn = 20;

        internal static readonly string DownloadUrl = "http://mobile.brightdeck.example/m";

        /// <summary>
        /// Bare file names. The entries prefixed with ObviRex.Cupcake.Resources. are fully
        /// qualified manifest resource names of the kind GetManifestResourceStream expects.
        /// </summary>
        internal static readonly string MenuBackground = "menubackground.png";
        internal static readonly string TopHeader = "ObviRex.Cupcake.Resources.top_header.png";
        internal static readonly string Logo = "logo_text.png";
        internal static readonly string LogoIcon = "ObviRex.Cupcake.Resources.logo.png";
        internal static readonly string LoginBackground = "LoginBG_temp.png";
        /// <summary>
        /// An opaque RGB color with no alpha argument.
        /// </summary>
        internal static readonly Color LabelBackground = Color.FromArgb(132, 121, 90);
        internal static readonly string ButtonBackground = "ObviRex.Cupcake.Resources.tourn_green_idle.png";
        internal static readonly string ButtonBackgroundFocused = "ObviRex.Cupcake.Resources.tourn_green_over.png";
        internal static readonly string ButtonBackgroundDown = "ObviRex.Cupcake.Resources.tourn_green_down.png";

        /// <summary>
        /// Passed as the timeout argument to Main.MobileBridge.Invoke in ClearTableSessionId.
        /// </summary>
        internal static readonly int InvocationTimeout = 60000;

        /// <summary>
        /// File names for the bridge address and locale settings. LocaleDefault is the fallback
        /// culture name, and lines starting with ConfigFileCommentMarker are comment lines.
        /// </summary>
        internal static readonly string MobileBridgeConfigFile = "wsurl.txt";
        internal static readonly string LocaleConfigFile = "locale.txt";
        internal static readonly string LogFile = "brightdeckmobile.log";

        internal static readonly string LocaleDefault = "en-US";
        internal static readonly string ConfigFileCommentMarker = "//";

        /// <summary>
        /// AnonymousPassword is initialized from AnonymousUserName, so both hold the same value.
        /// </summary>
        internal static readonly string AnonymousUserName = "foo";
        internal static readonly string AnonymousPassword = AnonymousUserName;
        /// <summary>
        /// Remote operation names. EndTableSession is passed as the operation argument to
        /// Main.MobileBridge.Invoke in ClearTableSessionId.
        /// </summary>
        internal static readonly string GetVersion = "GetVersion";
        internal static readonly string GetAvailableGames = "GetAvailableGames";
        internal static readonly string StartTableSession = "StartTableSession";
        internal static readonly string Login = "Login";
        internal static readonly string ReqSeat = "ReqSeat";
        internal static readonly string BuyIn = "BuyIn";
        internal static readonly string TopUp = "TopUp";
        internal static readonly string PostBB = "PostBB";
        internal static readonly string PostSB = "PostSB";
        internal static readonly string WaitBB = "WaitBB";
        internal static readonly string Fold = "Fold";
        internal static readonly string Check = "Check";
        internal static readonly string Call = "Call";
        internal static readonly string Bet = "Bet";
        internal static readonly string Raise = "Raise";
        internal static readonly string AllIn = "AllIn";
        internal static readonly string SitOutGame = "SitOut";
        internal static readonly string FoldAndSitOut = "FoldAndSitOut";
        internal static readonly string EndTableSession = "EndTableSession";
        internal static readonly string CreateAccount = "CreateAccount";
        /// <summary>
        /// These later operation names are all lowercase, unlike the mixed-case ones above.
        /// </summary>
        internal static readonly string GetTournaments = "gettournaments";
        internal static readonly string GetSessionBalance = "getsessionbalance";
        internal static readonly string GetGoldChipBalance = "getgoldchipbalance";
        internal static readonly string StartLightWeightSession = "startlightweightsession";
        internal static readonly string RegisterTournamentUser = "registertournamentuser";

        internal static readonly string GreenRadioButtonEmpty = "ObviRex.Cupcake.Resources.radio_button_grn.png";
        internal static readonly string GreenRadioButtonChecked = "ObviRex.Cupcake.Resources.radio_button_grn_check.png";

        internal static readonly string SplashBitmap = "ObviRex.Cupcake.Resources.logoHL.png";
        internal static readonly string MenuTitle = "ObviRex.Cupcake.Resources.logo_text.png";

        internal static readonly int DefaultColorBlackIndex = 1;
        internal static readonly int DefaultColorRedIndex = 8;

        /// <summary>
        /// Single-letter suit markers that DrawCardBGColor searches for in a card label; they match
        /// the first character of the CardLabels entries.
        /// </summary>
        internal static readonly string SymbolClubCard = "C";
        internal static readonly string SymbolSpadeCard = "S";
        internal static readonly string SymbolDiamondCard = "D";
        internal static readonly string SymbolHeartCard = "H";

        /// <summary>
        /// Two-color deck: clubs and spades black, hearts and diamonds the same dark red.
        /// </summary>
        internal static readonly SolidBrush DefaultColorClub = new SolidBrush(Color.Black);
        internal static readonly SolidBrush DefaultColorSpade = new SolidBrush(Color.Black);
        internal static readonly SolidBrush DefaultColorHeart = new SolidBrush(Color.FromArgb(189, 0, 0));
        internal static readonly SolidBrush DefaultColorDiamond = new SolidBrush(Color.FromArgb(189, 0, 0));

        /// <summary>
        /// Four-color deck: clubs green, spades black, hearts the same red as the default, diamonds
        /// blue.
        /// </summary>
        internal static readonly SolidBrush FourColorClub = new SolidBrush(Color.FromArgb(58, 145, 11));
        internal static readonly SolidBrush FourColorSpade = new SolidBrush(Color.FromArgb(0, 0, 0));
        internal static readonly SolidBrush FourColorHeart = new SolidBrush(Color.FromArgb(189, 0, 0));
        internal static readonly SolidBrush FourColorDiamond = new SolidBrush(Color.FromArgb(30, 80, 178));

        /// <summary>
        /// A pen 0.1 units wide; the drawing surface decides how it renders.
        /// </summary>
        internal static readonly Pen ContextMenuHighlight = new Pen(Color.YellowGreen, .1F);

        /// <summary>
        /// Shared Font and Brush objects created once at type initialization and reused by every
        /// drawing call that reads them.
        /// </summary>
        internal static readonly string DefaultFont = "Tahoma";
        internal static readonly Font ButtonFont = new Font(DefaultFont, 9, FontStyle.Regular);
        internal static readonly Brush ButtonTextBrush = new SolidBrush(Color.White);
        internal static readonly Brush ButtonTextShadowBrush = new SolidBrush(Color.Black);
        internal static readonly Font BetFont = new Font(DefaultFont, 13, FontStyle.Bold);
        internal static readonly Brush BetTextBrush = new SolidBrush(Color.Yellow);
        /// <summary>
        /// Color and brushes used for turn highlighting, the default background and the bet meter.
        /// </summary>
        internal static readonly Color CurrentTurnColor = Color.Purple;
        internal static readonly Color DefaultBackgroundColor = Color.FromArgb(134, 128, 98);
        internal static readonly Brush DefaultBackgroundBrush = new SolidBrush(DefaultBackgroundColor);
        internal static readonly Brush BetControlMeterBrush = new SolidBrush(Color.FromArgb(128, 128, 0));

        /// <summary>
        /// Shows a single OK message box with the given icon, choosing the title from the icon.
        /// </summary>
        internal static void DisplayMessage(string message, MessageBoxIcon icon)
        {
            string title = ApplicationTitle;

            // MessageBoxIcon.Hand has the same value as Error and Stop, so those messages get the
            // "Error" title; every other icon keeps ApplicationTitle.
            if (icon.Equals(MessageBoxIcon.Hand))
                title = "Error";
            // Button1 is the only button here, so it is also the default.
            MessageBox.Show(message, title, 
                  MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Builds its text from ConnectionError and GameLabel. It bypasses DisplayMessage, so the
        /// title is ConnectionErrorTitle rather than "Error" even though the icon is Hand.
        /// </summary>
        internal static void DisplayNoConnection()
        {
            // The invariant culture fixes the formatting of the inserted value.
            MessageBox.Show(
                string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    ConnectionError, GameLabel),
                ConnectionErrorTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Returns true only when the user picks Yes; closing the box any other way counts as No.
        /// </summary>
        internal static bool DisplayQuestionLookForClosestMatch()
        {
            // Button1, the Yes button, is the default choice.
            return MessageBox.Show(
                PerfectMatchNotFound,
                PerfectMatchNotFoundTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.Yes;
        }
        // display a yes/no box to user asking if they would like to re-buy
        internal static bool DisplayQuestionRebuy()
        {
            // Button2 is the default, so accepting the default answer declines the re-buy and
            // returns false.
            return MessageBox.Show(
                NoMoneyReBuy,
                NoMoneyReBuyTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }
        // display a yes/no box to user asking to confirm going all in
        internal static DialogResult DisplayQuestionConfirmAllIn()
        {
            // Returns the raw DialogResult rather than a bool, so callers compare against
            // DialogResult.Yes themselves. Yes is the default button.
            return MessageBox.Show(
                ConfirmAllInMsg,
                ConfirmAllInTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1);
        }
        // display message
        internal static void DisplayNotEnoughMoney(string balance, string minimum)
        {
            // Uses the current culture; balance and minimum are inserted into {0} and {1} exactly
            // as given.
            MessageBox.Show(
                string.Format(NotEnoughMoney, balance, minimum),
                NotEnoughMoneyTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button1);            
        }

        /// <summary>
        /// Starts ue.exe from the same directory as the running assembly, passing null for the
        /// arguments, and returns without waiting for it.
        /// </summary>
        internal static void GameOver()
        {
            // CodeBase gives the assembly's location; GetDirectoryName strips the file name before
            // Path.Combine appends ue.exe.
            Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase), "ue.exe"), null);
        }

        internal static void PlaySound(string soundName)
        {
            // The resource name is built as "ObviRex.Cupcake.Resources." + soundName + ".wav", so
            // soundName must match the embedded file name exactly, without its extension.
            Sound sound = new Sound(Assembly.GetExecutingAssembly().GetManifestResourceStream("ObviRex.Cupcake.Resources." + soundName + ".wav"));
            // The Sound object is created fresh for each call.
            sound.Play();
        }
        internal static void VibratePhone()
        {
            // Passes the fixed value 750 to Vibrate.VibrateDevice.
            Vibrate.VibrateDevice(750);
        }
        ///<summary>
        ///This method draws the background color for the suit of a card.
        ///</summary>
        ///<parameter name="g">Graphic object for the field being drawn.</parameter>
        ///<parameter name="cardLabel">Card label that is being check for the suit to draw.</parameter>
        ///<parameter name="xPos">lef hand aligned reference for the background card position.</parameter>
        ///<parameter name="yPos">top aligned reference for the background card position.</parameter>
        internal static void DrawCardBGColor(System.Drawing.Graphics g, string cardLabel, int cardWidth, int cardHeight, int xPos, int yPos)
        {
            // Stays black when the label contains none of the four suit letters. For example,
            // "minicards_red" is all lowercase and matches no uppercase symbol.
            Brush tmpColor = Brushes.Black;

            // A return value of exactly 1 selects the four-color brushes; any other value uses the
            // default two-color ones.
            if (Options.GetFourColorDeck() == 1)
            {
                // Suits are tested in the order club, spade, heart, diamond, and the first letter
                // found anywhere in the label wins.
                if (cardLabel.IndexOf(SymbolClubCard) != -1)
                    tmpColor = FourColorClub;
                else if (cardLabel.IndexOf(SymbolSpadeCard) != -1)
                    tmpColor = FourColorSpade;
                else if (cardLabel.IndexOf(SymbolHeartCard) != -1)
                    tmpColor = FourColorHeart;
                else if (cardLabel.IndexOf(SymbolDiamondCard) != -1)
                    tmpColor = FourColorDiamond;
            }
            else
            {
                // Same test order as the four-color branch, with the default brushes.
                if (cardLabel.IndexOf(SymbolClubCard) != -1)
                    tmpColor = DefaultColorClub;
                else if (cardLabel.IndexOf(SymbolSpadeCard) != -1)
                    tmpColor = DefaultColorSpade;
                else if (cardLabel.IndexOf(SymbolHeartCard) != -1)
                    tmpColor = DefaultColorHeart;
                else if (cardLabel.IndexOf(SymbolDiamondCard) != -1)
                    tmpColor = DefaultColorDiamond;
            }

            // The fill is inset 2 pixels from the left and right edges and 3 from the top and
            // bottom. For a 40 by 56 card at (10, 20), it covers (12, 23) with size 36 by 50.
            g.FillRectangle(tmpColor, new System.Drawing.Rectangle((xPos + 2), (yPos + 3), (cardWidth - 4), (cardHeight - 6)));
        }


        ///<summary>
        ///This method returns the machine code for the device.
        ///</summary>
        internal static string MachineCode
        {
            // Builds "MB" + persisted id + an OS suffix. For example, a Pocket PC running OS 5.2
            // with a 240 by 320 screen yields "MB" + 32 hex digits + ":WP52240".
            get
            {
                // Any failure reading or writing the registry falls to the outer catch, which
                // returns the fixed fallback string instead of throwing.
                try
                {
                    string machinecode =
                        Microsoft.Win32.Registry.GetValue(RegistryKey, UniqueValueName, null) as string;
                    // The first call creates and stores the id, and later calls read the same
                    // value back. If SetValue throws, the outer catch returns the fallback.
                    if (machinecode == null)
                    {
                        // Format "n" gives 32 hex digits without hyphens.
                        machinecode = System.Guid.NewGuid().ToString("n");
                        Microsoft.Win32.Registry.SetValue(RegistryKey,
                            UniqueValueName, machinecode);
                    }
                    // The suffix is built up step by step. If anything in the inner try throws,
                    // the parts appended so far are kept and the rest are skipped, so the suffix
                    // may be just ":W".
                    string operatingsystem = ":W";
                    try
                    {
                        // S marks a smartphone and P any other platform. IsSmartphone can throw,
                        // which cuts the suffix short here.
                        if (IsSmartphone()) { operatingsystem += "S"; }
                        else { operatingsystem += "P"; }
                        operatingsystem +=
                            System.Environment.OSVersion.Version.Major.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        operatingsystem +=
                            System.Environment.OSVersion.Version.Minor.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        try
                        {
                            // Failures reading this value are swallowed so that only this piece is
                            // omitted.
                            string appversion = Microsoft.Win32.Registry.
                                GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\Versions", "Aku", null) as string;
                            if (appversion != null)
                            {
                                // Dots are removed and a hyphen is added, so a value such as "1.2"
                                // contributes "12-".
                                operatingsystem += (appversion.Replace(".", string.Empty) + "-");
                            }
                        }
                        catch { }
                        // Appends the shorter screen side, so the result is the same in portrait
                        // and landscape.
                        operatingsystem += Math.Min(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width,
                             System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height);
                    }
                    catch { }
                    // A null or empty machinecode cannot reach here: GetValue's null triggers
                    // generation of a new id.
                    return ("MB" + machinecode + operatingsystem);
                }
                catch { return ("MBSDG-E"); }
            }
        }
        
        ///<summary>
        ///This method returns the Unique Device ID for the device.
        ///</summary>
        internal static byte[] GetDeviceID() 
        { 
            //carve up appstring
            string appString = DeviceAppString; 
            // Each char is cast to a byte, keeping only its low 8 bits; DeviceAppString's 7
            // characters become 7 bytes.
            byte[] appByteArray = new byte[appString.Length]; 
            for (int i = 0; i < appString.Length; i++)
            { 
                appByteArray[i] = (byte)appString[i];
            } 
            int appByteLength = appByteArray.Length;
            //size 20 needed for the device id
            byte[] deviceID = new byte[20];
            // Output buffer and length are both 20 bytes.
            uint deviceLength = 20; 
            // Passes 1 as the device-id version. The int return value and the updated deviceLength
            // are not used afterwards.
            GetDeviceUniqueID(appByteArray, appByteLength, 1, deviceID, out deviceLength); 
            // Always a 20-byte array, returned as the native call left it; bytes it did not write
            // stay zero.
            return deviceID; 
        }
        internal static string LocalIP
        {
            get
            {
                try
                {
                    // Resolves the device's own host name to its address list.
                    System.Net.IPHostEntry localMachineInfo = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

                    // Returns the first address in list order whose text differs from the IPv4
                    // loopback address.
                    foreach (System.Net.IPAddress ipaddress in localMachineInfo.AddressList)
                    {
                        if (ipaddress.ToString() != System.Net.IPAddress.Loopback.ToString())
                        {
                            return ipaddress.ToString();
                        }
                    }

                    // Empty when every address is loopback or the list is empty.
                    return string.Empty;
                }
                catch
                {
                    // Any DNS failure also yields an empty string rather than an exception.
                    return string.Empty;
                }
            }
        }
        internal static void ClearTableSessionId()
        {
            // An empty id means there is no session to end, and then no remote call is made.
            if (!Statics.ReJoinTableSessionId.Equals(string.Empty))
            {
                // Calls EndTableSession with the stored id, InvocationTimeout and null as the last
                // argument. ReJoinTableSessionId itself is left unchanged.
                Main.MobileBridge.Invoke(Statics.EndTableSession,
                    Statics.ReJoinTableSessionId, Statics.InvocationTimeout, null);
            }
        }
        #endregion
    }
}
