/*
 * Drives the Options dialog, both through a full program run and as a bare form. Its private
 * controls are read by field name through UiDriver, and the saved values are checked in the
 * registry. One test captures native output while the turn alert is changed, and another paints
 * card backgrounds to check the four-colour deck. Start, SignIn and Stored come from ProgramTests
 * through the static using.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ObviRex.Cupcake;
using Xunit;
using static Cupcake.Tests.ProgramTests;

namespace Cupcake.Tests
{
    public class OptionsTests
    {
        /// <summary>
        /// Box looks up a private control of the form by its field name, so renaming a field in
        /// Options breaks these tests only at run time.
        /// </summary>
        private static T Box<T>(Options options, string name)
        {
            return UiDriver.Field<T>(options, name);
        }

        private static string Shown(Options options)
        {
            // Joins both combo indexes and both check states into one string, for example "3 2
            // False True", so a whole dialog state is compared in one assertion.
            return Box<ComboBox>(options, "turnIndicator").SelectedIndex + " " + Box<ComboBox>(options, "hidePlayers").SelectedIndex + " " +
                Box<CheckBox>(options, "autoPost").Checked + " " + Box<CheckBox>(options, "checkBoxFourColorDeck").Checked;
        }

        /// <summary>
        /// A tap on a check box (under Mono, setting Checked raises no CheckStateChanged).
        /// </summary>
        private static void Tap(Options options, string checkBox)
        {
            UiDriver.Call(Box<CheckBox>(options, checkBox), "OnClick", EventArgs.Empty);
        }

        [Fact]
        public void OptionsAreSavedAndShownAgainAndAboutOpensFromTheLeftSoftKey()
        {
            Start(SignIn()
                .When<Main>(main => UiDriver.Click(main, "changeOptionsMenuItem"))
                .When<Options>(options =>
                {
                    // The dialog opens showing "0 0 True False". One tap each therefore turns
                    // autoPost off and the four-colour deck on, and F1 then opens About.
                    Box<ComboBox>(options, "turnIndicator").SelectedIndex = 3;
                    Box<ComboBox>(options, "hidePlayers").SelectedIndex = 2;
                    Tap(options, "autoPost");
                    Tap(options, "checkBoxFourColorDeck");
                    UiDriver.Press(options, Keys.F1);
                })
                .When<About>(about =>
                {
                    Assert.Equal(Statics.AboutTitle, about.Text);
                    UiDriver.Click(about, "okMenuItem");
                })
                .When<Options>(options => UiDriver.Press(options, Keys.F2))
                .When<Main>(main => UiDriver.Click(main, "changeOptionsMenuItem"))
                .When<Options>(options =>
                {
                    Assert.Equal("3 2 False True", Shown(options));
                    options.Refresh();
                    // y lies half the height of the left soft key's image above the bottom edge,
                    // and x 4 is near the left edge, so the press lands inside that key. Refresh
                    // paints the form before the press is computed.
                    int y = options.ClientSize.Height - options.LeftButton.GetLowerLeft().Height / 2;
                    // The press is posted rather than called, because the About form it opens is
                    // handled by the next When step.
                    UiDriver.Post(options, delegate { UiDriver.Call(options, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 4, y, 0)); });
                })
                .When<About>(about => UiDriver.Click(about, "okMenuItem"))
                .When<Options>(options => UiDriver.Press(options, Keys.F2))
                .When<Main>(main => UiDriver.Click(main, "exitMenuItem")));
            // The registry holds the check boxes as numbers: autoPost off is stored as 0 and the
            // four-colour deck on as 1.
            Assert.Equal("3 2 0 1", Stored(Statics.TurnIndicator) + " " + Stored(Statics.HidePlayers) + " " + Stored(Statics.AutoPostValueName) + " " + Stored(Statics.FourColorDeckValueName));
        }

        [Fact]
        public void OptionsOpenWithDefaultsWithoutSavingAndVibrateAlertsSwitchThePhoneLeds()
        {
            // With the registry cleared, a new dialog shows the defaults and writes nothing until
            // a value changes.
            UiDriver.ClearRegistry();
            using (Options options = new Options())
            {
                Assert.Equal("0 0 True False", Shown(options));
                // The ?? chain is null only when all four values are absent.
                Assert.Null(Stored(Statics.TurnIndicator) ?? Stored(Statics.HidePlayers) ?? Stored(Statics.AutoPostValueName) ?? Stored(Statics.FourColorDeckValueName));

                ComboBox alert = Box<ComboBox>(options, "turnIndicator");
                // Index 2 is chosen twice, each time followed by a return to 0. The second choice
                // is held for 1.5 s before switching back.
                string phone = CaptureStandardError(delegate
                {
                    alert.SelectedIndex = 2;
                    alert.SelectedIndex = 0;
                    alert.SelectedIndex = 2;
                    Thread.Sleep(1500);
                    alert.SelectedIndex = 0;
                });
                // The change is stored without the dialog being closed, so the last choice, 0, is
                // already in the registry.
                Assert.Equal(0, Stored(Statics.TurnIndicator));
                // The captured text must hold exactly 12 LED "on" calls and 12 "off" calls, and
                // one of them must switch LED 11 on.
                Assert.Equal(12, Regex.Matches(phone, @"NLedSetDevice\(\d+, led \d+, on\)").Count);
                Assert.Equal(12, Regex.Matches(phone, @"NLedSetDevice\(\d+, led \d+, off\)").Count);
                Assert.Contains("NLedSetDevice(11, led 11, on)", phone);
            }
        }

        [Fact]
        public void FourColourDeckPaintsClubsGreenAndDiamondsBlue()
        {
            UiDriver.ClearRegistry();
            using (Bitmap card = new Bitmap(20, 20))
            using (Graphics g = Graphics.FromImage(card))
            using (Options options = new Options())
            {
                // paint clears the bitmap to white, draws a card background for the label and
                // returns the pixel at (7, 8). The three neighbouring pixels must stay white
                // (ToArgb -1), which bounds the coloured area.
                Func<string, Color> paint = label =>
                {
                    g.Clear(Color.White);
                    Statics.DrawCardBGColor(g, label, 10, 12, 5, 5);
                    Assert.Equal(new[] { -1, -1, -1 }, new[] { card.GetPixel(6, 8).ToArgb(), card.GetPixel(7, 7).ToArgb(), card.GetPixel(13, 8).ToArgb() });
                    return card.GetPixel(7, 8);
                };
                Color black = Color.FromArgb(0, 0, 0), red = Color.FromArgb(189, 0, 0);
                // Without the option, clubs are drawn black and diamonds red, as in a two-colour
                // deck.
                Assert.Equal(new[] { black, red }, new[] { paint("C_7"), paint("D_7") });
                // A tap switches the scheme at once: clubs turn green and diamonds blue, while
                // spades stay black and hearts red. A second tap brings black clubs back.
                Tap(options, "checkBoxFourColorDeck");
                Assert.Equal(new[] { Color.FromArgb(58, 145, 11), Color.FromArgb(30, 80, 178), black, red }, new[] { paint("C_7"), paint("D_7"), paint("S_7"), paint("H_7") });
                Tap(options, "checkBoxFourColorDeck");
                Assert.Equal(black, paint("C_7"));
            }
        }

        [DllImport("libc")] private static extern int dup(int fd);
        [DllImport("libc")] private static extern int dup2(int fd, int target);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern int open(string path, int flags);

        /// <summary>
        /// What the phone stand-in's native library reports on standard error while the action runs,
        /// after an alert chosen before has stopped vibrating (750 ms).
        /// </summary>
        private static string CaptureStandardError(Action action)
        {
            // Waiting 1000 ms first lets an earlier alert's 750 ms vibration finish, so its output
            // stays out of the capture.
            Thread.Sleep(1000);
            string path = Path.GetTempFileName();
            // Descriptor 2 is copied into saved and then pointed at the temp file, so native
            // writes to standard error land in the file rather than passing through Console.Error.
            int saved = dup(2);
            int file = open(path, 1 | 0x400);
            dup2(file, 2);
            // The extra descriptor can be closed, because descriptor 2 now keeps the file open.
            close(file);
            try
            {
                action();
            }
            finally
            {
                // Runs even when the action throws, giving standard error back its original target
                // and closing the copy.
                dup2(saved, 2);
                close(saved);
            }
            // The file is read only after descriptor 2 has been restored.
            string text = File.ReadAllText(path);
            File.Delete(path);
            return text;
        }
    }
}
