/*
 * Plays table sessions from start to end. Each test signs in through ToMainWindow, opens the table
 * with StartPlaying, and acts on it by calling the forms' protected key, mouse and paint handlers
 * directly. Messages posted by the server reach the table through the client, while what the table
 * sends is read from Debug output by DebugLog. Static helpers are also checked directly: card
 * label mapping and the Confirm progress bar.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ObviRex.Cupcake;
using TorroLia.Controller;
using TorroLia.Messaging;
using Xunit;
using Message = TorroLia.Messaging.Message;

namespace Cupcake.Tests
{
    public class TableTests
    {
        /// <summary>
        /// Handed to WesServerProcess as address, password and nickname joined by colons;
        /// ToMainWindow types the same address and password.
        /// </summary>
        private const string Account = "ann@example.org:secret:Ann";

        [Fact]
        public void StartPlayingShowsTheTableStateAndLeaveEndsTheSession()
        {
            // Table state lives in the controller singleton, which outlives a single test, so it
            // is reset first to empty cards and dealer -1.
            ResetTableState();
            string id = null;
            using (WesServerProcess server = new WesServerProcess(Account))
            using (UiDriver.UseServer(server.Url))
            {
                ToMainWindow()
                    .When<Main>(StartPlaying)
                    .When<TableForm>(table =>
                    {
                        // The id of the session just opened is taken, and the server's "started"
                        // line is awaited before a state message is posted to that session.
                        id = Statics.ReJoinTableSessionId;
                        Assert.True(server.WaitForOutput("table session " + id + " started", 2000), server.Output);
                        // A type 200 message with three board cards and dealer seat 2.
                        server.Post(id, "200,S_A H_K D_7,2");
                    })
                    .When(f => f is TableForm && Cards(f) != null && Cards(f).Length > 0, table =>
                    {
                        // A card's index is its label's position in Statics.CardLabels.
                        Assert.Equal(new int[] { Card("S_A"), Card("H_K"), Card("D_7") }, Cards(table));
                        Assert.True(Opponents(table).IsDealer(2));
                        // F1 leaves the table. The next step waits for the server's "ended" line
                        // for the same id.
                        Key(table, Keys.F1);
                    })
                    .When<Main>(main =>
                    {
                        Assert.True(server.WaitForOutput("table session " + id + " ended", 2000), server.Output);
                        main.Close();
                    })
                    .RunProgram(30);
            }
        }

        [Fact]
        public void TableActionsAreSentFromTheMenuBetPanelAndConfirm()
        {
            // log gathers Debug output. It is added inside the server scope and removed in
            // finally, so a failing run does not leave it among the global listeners.
            DebugLog log = new DebugLog();
            Confirm timedOut = null;
            DateTime later = DateTime.MaxValue;
            using (WesServerProcess server = new WesServerProcess(Account))
            using (UiDriver.UseServer(server.Url))
            {
                Debug.Listeners.Add(log);
                try
                {
                    ToMainWindow()
                        .When<Main>(StartPlaying)
                        .When<TableForm>(table =>
                        {
                            TableControl control = Table(table);
                            // F2 opens the action menu with Check selected. Fold sits two steps
                            // up; below Check come Call at 1, two entries that open the bet panel
                            // at 2 and 3, and all-in at 4.
                            Key(table, Keys.F2);
                            Assert.True(control.IsMenuVisible);
                            Assert.Equal(Statics.MenuCheck, control.SelectMenuItemText);
                            Key(table, Keys.Up);
                            Key(table, Keys.Up);
                            Assert.Equal(Statics.MenuFold, control.SelectMenuItemText);
                            Key(table, Keys.Enter);
                            Assert.False(control.IsMenuVisible);
                            // Fold, Check and Call are each sent at once, with empty arguments.
                            Choose(table, 0);
                            Choose(table, 1);
                            Assert.Equal(new string[] { "PlayerFold[]", "PlayerCheck[]", "PlayerCall[]" }, log.Sent());

                            Choose(table, 2);
                            Assert.True(control.BetterVisible);
                            // Right, followed by its key-up, moves the bet panel to half the pot,
                            // and Enter sends that amount as the fourth message.
                            Key(table, Keys.Right);
                            UiDriver.Call(table, "OnKeyUp", new KeyEventArgs(Keys.Right));
                            Key(table, Keys.Enter);
                            Assert.False(control.BetterVisible);
                            Assert.Equal("PlayerBet[\"" + Statics.BetHalfPot + "\"]", log.Sent()[3]);
                            Choose(table, 3);
                            Assert.True(control.BetterVisible);
                            // Up closes the bet panel without sending anything, so the count stays
                            // at 4.
                            Key(table, Keys.Up);
                            Assert.False(control.BetterVisible);
                            Assert.Equal(4, log.Sent().Length);

                            // A game in progress, a bought-in player and hole cards together give
                            // the check/fold button its state.
                            control.IsGameInProgress = true;
                            control.IsPlayerBuyIn = true;
                            control.SetHoleCards(new int[] { 0, 1 });
                            // The first tap turns check/fold on. A tap while the menu is open
                            // leaves it unchanged, and after HideMenu a tap turns it off.
                            TapCheckFold(control);
                            Assert.True(control.isCheckFoldEnabled());
                            Key(table, Keys.F2);
                            TapCheckFold(control);
                            Assert.True(control.isCheckFoldEnabled());
                            control.HideMenu();
                            TapCheckFold(control);
                            Assert.False(control.isCheckFoldEnabled());
                            // The all-in choice opens a modal Confirm, so AllIn queues it to run
                            // after this step returns.
                            AllIn(table);
                        })
                        .When<Confirm>(confirm =>
                        {
                            // The Confirm works on the very table control of the form beneath it,
                            // the second newest open form.
                            Assert.Same(UiDriver.Field<TableControl>(Application.OpenForms[Application.OpenForms.Count - 2], "tableControl"), confirm.tableControl);
                            // F1 declines, so no all-in is sent. The next Confirm is accepted with
                            // F2, which makes PlayerAllIn[] the fifth message.
                            Key(confirm, Keys.F1);
                        })
                        .When<TableForm>(table =>
                        {
                            Assert.DoesNotContain("PlayerAllIn[]", log.Sent());
                            AllIn(table);
                        })
                        .When<Confirm>(confirm => Key(confirm, Keys.F2))
                        .When<TableForm>(table =>
                        {
                            Assert.Equal("PlayerAllIn[]", log.Sent()[4]);
                            AllIn(table);
                        })
                        .When<Confirm>(confirm =>
                        {
                            timedOut = confirm;
                            // Setting the player timer to 1 makes the Confirm close by itself with
                            // Abort, and nothing is sent, so the count stays at 5.
                            confirm.tableControl.SetPlayerTimer(1);
                        })
                        .When<TableForm>(table =>
                        {
                            Assert.Equal(DialogResult.Abort, timedOut.DialogResult);
                            Assert.Equal(5, log.Sent().Length);
                            Table(table).IsPlayerRoundInProgress = true;
                            // later keeps the next step from running until 1.5 s have passed; the
                            // round must then still be marked as in progress.
                            later = DateTime.UtcNow.AddSeconds(1.5);
                        })
                        .When(f => f is TableForm && DateTime.UtcNow > later, table =>
                        {
                            Assert.True(Table(table).IsPlayerRoundInProgress);
                            Key(table, Keys.F1);
                        })
                        .When<Main>(main => main.Close())
                        .RunProgram(30);
                }
                finally
                {
                    // Removed in finally, so a failed assertion still detaches the listener.
                    Debug.Listeners.Remove(log);
                }
            }
        }

        [Fact]
        public void StartPlayingRefusedByTheServerShowsTheTableError()
        {
            string text = null;
            using (WesServerProcess server = new WesServerProcess(Account))
            using (UiDriver.UseServer(server.Url))
            {
                ToMainWindow()
                    .When<Main>(main =>
                    {
                        // With an unknown user session id the server refuses the table. An "Error"
                        // box then shows Statics.TableError, and no session starts.
                        Login.userSessionId = "unknown";
                        StartPlaying(main);
                    })
                    .WhenMessage("Error", message => text = message)
                    .When<Main>(main => main.Close())
                    .RunProgram(30);
                Assert.Equal(Statics.TableError, text);
                Assert.DoesNotContain("started", server.Output);
            }
        }

        [Fact]
        public void CardLabelsMapToIndexesSkippingUnknownOnes()
        {
            // "X_9", the lower-case "s_a" and the empty token left by the double space are
            // skipped. The rest keep their order as positions in CardLabels: S_A 51, C_2 0, D_T
            // 21, H_Q 36.
            Assert.Equal(new int[] { 51, 0, 21, 36 }, TableForm.GetCardIndexes("S_A X_9 C_2  D_T s_a H_Q"));
            Assert.Empty(TableForm.GetCardIndexes(""));
            // Both empty and null input give an empty array rather than an exception.
            Assert.Empty(TableForm.GetCardIndexes(null));
        }

        [Fact]
        public void ConfirmBarShrinksAndChangesColourWithTheTimeLeft()
        {
            using (Confirm confirm = new Confirm())
            {
                confirm.tableControl = new TableControl();
                Label bar = UiDriver.Field<Label>(confirm, "labelProgressBar");
                int full = bar.Width;
                // Each row holds a percentage, the expected colour and the expected width, which
                // is full * pct / 100 in integer division. Green covers 90 and up, GreenYellow
                // 75-89, Yellow 30-74, OrangeRed 10-29 and Red 1-9, while 0 returns to Green with
                // width 0.
                object[,] steps =
                {
                    { 100, Color.Green, full }, { 90, Color.Green, full * 90 / 100 }, { 89, Color.GreenYellow, full * 89 / 100 },
                    { 75, Color.GreenYellow, full * 75 / 100 }, { 74, Color.Yellow, full * 74 / 100 }, { 50, Color.Yellow, full / 2 },
                    { 30, Color.Yellow, full * 30 / 100 }, { 29, Color.OrangeRed, full * 29 / 100 }, { 10, Color.OrangeRed, full / 10 },
                    { 9, Color.Red, full * 9 / 100 }, { 2, Color.Red, full * 2 / 100 }, { 1, Color.Red, full / 100 }, { 0, Color.Green, 0 },
                };
                for (int i = 0; i < steps.GetLength(0); i++)
                {
                    confirm.updateProgressBar((int)steps[i, 0]);
                    // Putting the percentage on both sides of the comparison names the failing
                    // step in the assertion message.
                    Assert.Equal(steps[i, 0] + ":" + steps[i, 1] + ":" + steps[i, 2], steps[i, 0] + ":" + bar.BackColor + ":" + bar.Width);
                }
            }
        }

        private static UiDriver ToMainWindow()
        {
            UiDriver.ClearRegistry();
            return new UiDriver()
                .When<Eula>(eula => UiDriver.Field<MenuItem>(eula, "acceptMenuItem").PerformClick())
                .When<Login>(login =>
                {
                    UiDriver.Field<TextBox>(login, "emailAddress").Text = "ann@example.org";
                    UiDriver.Field<TextBox>(login, "password").Text = "secret";
                    UiDriver.Call(login, "OnRightButtonClick");
                });
        }

        /// <summary>
        /// The menu item opens a modal form, so it is clicked after the step returns.
        /// </summary>
        private static void StartPlaying(Main main)
        {
            MenuItem item = UiDriver.Field<MenuItem>(main, "startPlayingMenuItem");
            // BeginInvoke queues the click on the main form's message loop.
            main.BeginInvoke(new MethodInvoker(item.PerformClick));
        }

        private static void AllIn(Form table)
        {
            table.BeginInvoke(new MethodInvoker(delegate { Choose(table, 4); }));
        }

        /// <summary>
        /// Opens the action menu (Check selected), moves down and presses Enter.
        /// </summary>
        private static void Choose(Form table, int down)
        {
            Key(table, Keys.F2);
            for (int i = 0; i < down; i++)
            {
                Key(table, Keys.Down);
            }
            Key(table, Keys.Enter);
        }

        private static void TapCheckFold(TableControl control)
        {
            // MakeDirty followed by a paint into an offscreen bitmap lays out checkFoldRect. The
            // press then lands at that rectangle's centre.
            control.MakeDirty();
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                UiDriver.Call(control, "OnPaint", new PaintEventArgs(g, control.ClientRectangle));
            }
            Rectangle button = UiDriver.Field<Rectangle>(control, "checkFoldRect");
            UiDriver.Call(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, button.X + button.Width / 2, button.Y + button.Height / 2, 0));
        }

        private static void Key(Form form, Keys key)
        {
            // Calling OnKeyDown directly needs neither focus nor real input.
            UiDriver.Call(form, "OnKeyDown", new KeyEventArgs(key));
        }

        private static void ResetTableState()
        {
            MessageBatch batch = new MessageBatch();
            batch.Add(Message.Parse("200,,-1"));
            // The batch goes straight to the controller singleton, without passing through a
            // server.
            ControllerObject.GetInstance().ReceiveMessageBatch(batch);
        }

        private static TableControl Table(Form form)
        {
            return UiDriver.Field<TableControl>(form, "tableControl");
        }

        private static OpponentsControl Opponents(Form form)
        {
            return UiDriver.Field<OpponentsControl>(form, "opponentsControl");
        }

        private static int[] Cards(Form form)
        {
            return Table(form).GetBoardCards();
        }

        private static int Card(string label)
        {
            // Gives -1 for a label that is not in CardLabels.
            return Array.IndexOf(Statics.CardLabels, label);
        }

        private sealed class DebugLog : TraceListener
        {
            /// <summary>
            /// Only lines starting with this prefix count as sent messages. Sent strips the prefix,
            /// leaving for example "PlayerFold[]".
            /// </summary>
            private const string Prefix = "Sending message to server: ";
            private readonly StringBuilder m_Text = new StringBuilder();

            public override void Write(string message)
            {
                // Writes and Sent share one lock, so a read never sees a line that is only half
                // appended.
                lock (m_Text) m_Text.Append(message);
            }

            public override void WriteLine(string message)
            {
                lock (m_Text) m_Text.Append(message).Append('\n');
            }

            public string[] Sent()
            {
                lock (m_Text)
                {
                    // A Write without WriteLine joins the text to the current line, so only whole
                    // lines are split out and filtered.
                    return Array.ConvertAll(Array.FindAll(m_Text.ToString().Split('\n'), l => l.StartsWith(Prefix)), l => l.Substring(Prefix.Length));
                }
            }
        }
    }
}
