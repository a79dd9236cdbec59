/*
 * Runs the whole program under UiDriver against a WesServerProcess and checks the way from first
 * start to the main window: EULA, login, the connection error, the main menu and exit. Start,
 * SignIn, Type and Stored are shared helpers, and other test classes chain their own steps onto
 * them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ObviRex.Cupcake;
using ObviRex.Cupcake.Resources;
using ObviRex.Cupcake.Views.TopDown;
using Xunit;

namespace Cupcake.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Runs the program against a server that knows ann@example.org (password secret, nickname
        /// Annie1), from a first start unless told; answers what the server printed.
        /// </summary>
        internal static string Start(UiDriver driver, bool firstStart = true)
        {
            // Clearing the registry makes the program treat the run as a first start, so the EULA
            // is shown. Passing false keeps earlier answers, such as an accepted EULA.
            if (firstStart)
            {
                UiDriver.ClearRegistry();
            }
            using (WesServerProcess server = new WesServerProcess("ann@example.org:secret:Annie1"))
            using (UiDriver.UseServer(server.Url))
            {
                driver.RunProgram();
                return server.Output;
            }
        }

        /// <summary>
        /// Accepts the EULA and signs in as ann@example.org: the way to the main window.
        /// </summary>
        internal static UiDriver SignIn()
        {
            // F2 on the login form submits the address and password that Type fills in.
            return new UiDriver().AcceptEula().When<Login>(login => Type(login, "ann@example.org", "secret", Keys.F2));
        }

        internal static void Type(Form form, string email, string password, Keys key)
        {
            UiDriver.Field<TextBox>(form, "emailAddress").Text = email;
            UiDriver.Field<TextBox>(form, "password").Text = password;
            UiDriver.Press(form, key);
        }

        internal static object Stored(string name)
        {
            // Registry.GetValue returns the default null when the value is missing, which the null
            // checks in OptionsTests rely on.
            return Registry.GetValue(Statics.RegistryKey, name, null);
        }

        [Fact]
        public void EulaIsAskedUntilAccepted()
        {
            UiDriver declined = new UiDriver().When<Eula>(eula => UiDriver.Click(eula, "declineMenuItem"));
            Start(declined);
            // Declining ends the program before Login, and the EULA value is stored empty.
            Assert.DoesNotContain("Login", declined.Seen);
            Assert.Equal(string.Empty, Stored(Statics.EulaValueName));

            // The second run keeps the registry and accepts the EULA. The acceptance persists, so
            // the third run goes straight to Login.
            Start(new UiDriver().AcceptEula().When<Login>(login => login.Close()), false);
            Assert.True(Eula.IsEulaAccepted);

            UiDriver again = new UiDriver().When<Login>(login => login.Close());
            Start(again, false);
            Assert.DoesNotContain("Eula", again.Seen);
        }

        [Fact]
        public void WithoutAServerTheProgramShowsTheConnectionErrorAndEnds()
        {
            UiDriver.ClearRegistry();
            string text = null;
            UiDriver driver = new UiDriver().AcceptEula().WhenMessage(Statics.ConnectionErrorTitle, message => text = message);
            // FreePort gives a port that nothing listens on, so the program's first connection
            // fails.
            using (UiDriver.UseServer("http://localhost:" + WesServerProcess.FreePort() + "/"))
            {
                driver.RunProgram();
            }
            Assert.Equal("Brightdeck requires a web connection and one could not be established. Please try again once your device is connected to the web.", text);
            // The connection error ends the program before Login is ever shown.
            Assert.DoesNotContain("Login", driver.Seen);
        }

        [Fact]
        public void MainWindowShowsTheTableAndItsMenuAndExitEndsTheProgram()
        {
            Start(SignIn().When<Main>(main =>
            {
                Assert.Equal(new[] { "Start Playing", "Change Options", "Exit" }, main.Menu.MenuItems.Cast<MenuItem>().Select(item => item.Text));
                // The table top control is the only one of its type and fills the main window's
                // client area.
                Assert.Equal(main.ClientRectangle, Assert.Single(main.Controls.OfType<TopDownControl>()).Bounds);
                // The bridge client's private flag is true while the program runs, and it must be
                // false after Exit, as the last assertion checks.
                Assert.True(UiDriver.Field<bool>(Main.MobileBridge, "m_keepRunning"));
                UiDriver.Click(main, "changeOptionsMenuItem");
            }).When<Options>(options => UiDriver.Press(options, Keys.F2)).When<Main>(main =>
            {
                // After the dialog closes over it, the table top's own timer draws it again.
                DateTime end = DateTime.UtcNow.AddSeconds(1);
                // Pumping messages for one second lets the table top's timer run and repaint.
                while (DateTime.UtcNow < end)
                {
                    Application.DoEvents();
                }
                using (Bitmap seen = new Bitmap(1, 1))
                {
                    using (Graphics graphics = Graphics.FromImage(seen))
                    {
                        // Copies the single screen pixel at the centre of the window's client
                        // area.
                        graphics.CopyFromScreen(main.PointToScreen(new Point(main.ClientSize.Width / 2, main.ClientSize.Height / 2)), Point.Empty, seen.Size);
                    }
                    // That pixel must equal the felt image's first pixel, which shows the table
                    // was drawn again after the dialog closed.
                    Assert.Equal(Bitmaps.Get("greenfelt.png").GetPixel(0, 0).ToArgb(), seen.GetPixel(0, 0).ToArgb());
                }
                UiDriver.Click(main, "exitMenuItem");
            }));
            Assert.False(UiDriver.Field<bool>(Main.MobileBridge, "m_keepRunning"), "the client is not disposed");
        }
    }
}
