using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;

namespace ObviRex.Cupcake
{
    public partial class Options : CommonForm
    {
        public Options() 
            : base(Statics.AboutButtonText, Statics.DoneButtonText)
        {
            InitializeComponent();
            // This must run before the stored indexes are applied, because it fills both combo
            // boxes; an index outside the item range would throw.
            AdjustControls();
            //
            // Turn indicator.
            //
            turnIndicator.SelectedIndex = (int)GetPlayerTurnIndicator();
            // Handlers are attached only after the stored values are loaded, so opening the screen
            // neither writes the registry back nor plays a sound or vibrates. The same order holds
            // for the three settings below.
            turnIndicator.SelectedIndexChanged += new EventHandler(turnIndicator_SelectedIndexChanged);

            //
            // Hide Players 
            //
            hidePlayers.SelectedIndex = (int)GetHidePlayers();
            hidePlayers.SelectedIndexChanged += new EventHandler(hidePlayers_SelectedIndexChanged);
            //
            // Auto post.
            //
            autoPost.Checked = GetAutoPost() != 0;
            autoPost.CheckStateChanged += new EventHandler(autoPost_CheckStateChanged);

            //
            // Four Color Deck on or off
            //
            checkBoxFourColorDeck.Checked = GetFourColorDeck() != 0;
            checkBoxFourColorDeck.CheckStateChanged += new EventHandler(fourColorDeck_CheckStateChanged);
        }

        void autoPost_CheckStateChanged(object sender, EventArgs e)
        {
            SetAutoPost(autoPost.Checked);
        }

        void fourColorDeck_CheckStateChanged(object sender, EventArgs e)
        {
            SetFourColorDeck(checkBoxFourColorDeck.Checked);
        }

        /// <summary>
        /// Choose controls to display.
        /// </summary>
        void AdjustControls()
        {
            // 
            // Labels and controls.
            // 
            turnIndicatorLabel.Location = new System.Drawing.Point(3, Metrics.LabelHeight * 3);
            // Each control is stacked below the one before it, with a 3-pixel gap after each combo
            // box.
            turnIndicator.Top = turnIndicatorLabel.Top + Metrics.LabelHeight;
            hidePlayersLabel.Top = turnIndicator.Top + turnIndicator.Height + 3;
            hidePlayers.Top = hidePlayersLabel.Top + Metrics.LabelHeight;
            autoPost.Top = hidePlayers.Top + hidePlayers.Height + 3;
            checkBoxFourColorDeck.Top = autoPost.Top + autoPost.Height;

            // 
            // Text to display.
            // 
            turnIndicatorLabel.Text = Statics.TextWhenItsYourTurnLabel;
            hidePlayersLabel.Text = Statics.TextHidePlayers;
            autoPost.Text = Statics.TextAutoPost;

            // 
            // "Turn Indicator" combo box items.
            // 
            turnIndicator.Items.Clear();
            // The item order is the stored value: 0 silent, 1 sound, 2 vibrate, 3 sound and
            // vibrate. The change handler branches on these same indexes, so reordering changes
            // what saved settings mean.
            turnIndicator.Items.Add(Statics.TextBeSlient);
            turnIndicator.Items.Add(Statics.TextPlaysound);
            turnIndicator.Items.Add(Statics.TextVibrate);
            turnIndicator.Items.Add(Statics.TextSoundVibrate);

            //
            // "Hide Players" combo box items.
            //
            hidePlayers.Items.Clear();
            // Stored as 0 to hide all folding players, 1 for all but the dealer, 2 to hide none.
            hidePlayers.Items.Add(Statics.TextAllFoldingPlayers);
            hidePlayers.Items.Add(Statics.TextAllFoldingPlayersExceptDealer);
            hidePlayers.Items.Add(Statics.TextDoNotHidePlayer);
        }

        /// <summary>
        /// Get player turn indicator from the registry.
        /// </summary>
        internal static int GetPlayerTurnIndicator()
        {
            // A missing value reads as 0, the silent option.
            return Convert.ToInt32(Registry.GetValue(Statics.RegistryKey, Statics.TurnIndicator, 0), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get hide player option value from the registry.
        /// </summary>
        internal static int GetHidePlayers()
        {
            return Convert.ToInt32(Registry.GetValue(Statics.RegistryKey, Statics.HidePlayers, 0), CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Get auto post from the registry.
        /// </summary>
        internal static int GetAutoPost()
        {
            // This returns 1 when the value is absent, so auto-posting starts on, matching the
            // checked default set in the designer.
            return Convert.ToInt32(Registry.GetValue(Statics.RegistryKey, Statics.AutoPostValueName, 1), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get FourColorDeck in preference
        /// </summary>
        /// <returns>Returns Four Color Deck value in preference.</returns>
        internal static int GetFourColorDeck()
        {
            return Convert.ToInt32(Registry.GetValue(Statics.RegistryKey, Statics.FourColorDeckValueName, 0), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Save hide players option in the registry.
        /// </summary>
        /// <param name="option">Hide Player option to save.</param>
        void SetHidePlayers(int option)
        {
            Registry.SetValue(Statics.RegistryKey, Statics.HidePlayers, option);
        }

        /// <summary>
        /// Save player turn indicator in the registry.
        /// </summary>
        /// <param name="indicator">Turn indicator to save.</param>
        void SetPlayerTurnIndicator(int indicator)
        {
            Registry.SetValue(Statics.RegistryKey, Statics.TurnIndicator, indicator);
        }

        /// <summary>
        /// Save auto post value in the registry
        /// </summary>
        /// <param name="autoPost">The value to save</param>
        private void SetAutoPost(bool autoPost)
        {
            // Stored as 1 or 0; the constructor treats any non-zero value as on.
            Registry.SetValue(Statics.RegistryKey, Statics.AutoPostValueName, autoPost ? 1 : 0);
        }

        /// <summary>
        /// Save FourColorDeck value in the registry
        /// </summary>
        /// <param name="fourColorDeck">The value to save</param>
        private void SetFourColorDeck(bool fourColorDeck)
        {
            Registry.SetValue(Statics.RegistryKey, Statics.FourColorDeckValueName, fourColorDeck ? 1 : 0);
        }

        /// <summary>
        /// When left button (About) is clicked, show about dialog box.
        /// </summary>
        protected override void OnLeftButtonClick()
        {
            About dlg = new About();
            dlg.ShowDialog();
            dlg.Dispose();
            LeftButton.IsPushed = false;
        }

        /// <summary>
        /// When right button (Done) is clicked, simply close this form.
        /// </summary>
        protected override void OnRightButtonClick()
        {
            this.Close();
        }

        /// <summary>
        /// Turn indicator has been changed.
        /// </summary>
        void turnIndicator_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetPlayerTurnIndicator(turnIndicator.SelectedIndex);
            // Plays a sample of the chosen alert at once; index 0 stays silent.
            if (turnIndicator.SelectedIndex == 1)
            {
                Statics.PlaySound("Player_Turn");
            }
            else if (turnIndicator.SelectedIndex == 2)
            {
                Statics.VibratePhone();
            }
            else if (turnIndicator.SelectedIndex == 3)
            {
                Statics.PlaySound("Player_Turn");
                Statics.VibratePhone();
            }
        }

        /// <summary>
        /// Hide Players option has been changed.
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// </summary>
        void hidePlayers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is saved as is, so its meaning depends on the item order set in
            // AdjustControls.
            SetHidePlayers(hidePlayers.SelectedIndex);
        }
    }
}
