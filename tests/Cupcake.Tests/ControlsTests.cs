/*
 * Checks the table and opponents controls, and the screen metrics. Table rendering is tested by
 * painting a 240x240 TableControl into a bitmap and comparing pixels against an untouched control.
 * Because OnPaint is protected, it is called through UiDriver after MakeDirty. The other tests
 * cover the menu built during painting, the countdown timer, value comparison of card arrays, and
 * seat animation driven by explicit Animate ticks. They also check how Metrics maps screen sizes
 * to device classes. Private fields and methods are read by reflection where no accessor exists.
 * Metrics is static, so any test that changes the screen size restores 240x320 in finally.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ObviRex.Cupcake;
using ObviRex.Cupcake.Resources;
using Xunit;

namespace Cupcake.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void TableControlDrawsEachPartOfTheTable()
        {
            // Two renders of an untouched control must match pixel for pixel. That proves painting
            // is deterministic before any part is compared against the empty render.
            using (Bitmap empty = Render(control => { }))
            using (Bitmap again = Render(control => { }))
            {
                Assert.False(Differs(empty, again));
                // Each action sets a single visible element on a fresh control. The render must
                // then differ from the empty one in at least one pixel.
                Action<TableControl>[] parts =
                {
                    c => c.SetHoleCards(new int[] { 12, 25 }),
                    c => c.SetBoardCards(new int[] { 51, 37, 18 }),
                    c => c.PlayerStake = 120,
                    c => c.PotAmount = 50,
                    c => c.Pot2Amount = 20,
                    c => c.Pot3Amount = 10,
                    c => c.IsPlayerDealer = true,
                };
                for (int i = 0; i < parts.Length; i++)
                {
                    using (Bitmap drawn = Render(parts[i]))
                    {
                        Assert.True(Differs(empty, drawn), "part " + i + " drew nothing");
                    }
                }
                // With a running 20 timer on the player's turn, the pixel centred 4 rows above the
                // bottom must be green. The same pixel is not green in the empty render, so the
                // timer bar is what paints it.
                using (Bitmap timer = Render(c => { c.IsPlayerTurn = true; c.SetPlayerTimer(20); }))
                {
                    Assert.Equal(Color.Green.ToArgb(), timer.GetPixel(timer.Width / 2, timer.Height - 4).ToArgb());
                    Assert.NotEqual(Color.Green.ToArgb(), empty.GetPixel(empty.Width / 2, empty.Height - 4).ToArgb());
                }
            }
        }

        [Fact]
        public void WaitingShowsReBuyAndSittingOutShowsIAmBackAndReBuy()
        {
            // Flags are set before rendering and the menu is checked afterwards, because the menu
            // contents are expected to be settled by the paint.
            TableControl control = NewTable();
            control.IsWaiting = true;
            control.IsPlayerBuyIn = true;
            control.IsTournamentPlay = true;
            // In tournament play, a waiting buy-in shows no menu. Outside a tournament, the same
            // state offers ReBuy followed by an empty item.
            Render(control).Dispose();
            Assert.False(control.IsMenuVisible);
            control.IsTournamentPlay = false;
            Render(control).Dispose();
            Assert.Equal(Statics.MenuReBuy, control.GetMenuItemText(0));
            Assert.Equal("", control.GetMenuItemText(1));

            control.IsWaiting = false;
            control.IsSittingOut = true;
            // Sitting out is expected to clear BetterVisible during the paint. It also offers
            // IAmBack first and ReBuy second.
            control.BetterVisible = true;
            Render(control).Dispose();
            Assert.False(control.BetterVisible);
            Assert.Equal(new string[] { Statics.IAmBack, Statics.MenuReBuy, "" }, new string[] { control.GetMenuItemText(0), control.GetMenuItemText(1), control.GetMenuItemText(2) });
            // DoMenuDown moves the selection one item down, so after the next render the selected
            // item is ReBuy, the second entry.
            control.DoMenuDown();
            Render(control).Dispose();
            Assert.Equal(Statics.MenuReBuy, control.SelectMenuItemText);
        }

        [Fact]
        public void TimerPercentageCountsDownAndResetsAfterExpiry()
        {
            TableControl control = new TableControl();
            // A control with no timer set has nothing to update, so the call returns false.
            Assert.False(control.UpdatePercentage());
            // The later checks treat the timer argument as seconds. After 5 ms of a 20 timer the
            // percentage must fall between 95 and 99.
            control.SetPlayerTimer(20);
            Thread.Sleep(5);
            control.UpdatePercentage();
            Assert.InRange(control.TimerPercentage, 95, 99);
            // An immediate second call is expected to return false, since the percentage has not
            // moved.
            Assert.False(control.UpdatePercentage());
            control.SetPlayerTimer(1);
            // 500 ms into a one-second timer the value must be 1 to 50. After a further 600 ms the
            // timer has run out, so the value drops to 0 and the call reports true.
            Thread.Sleep(500);
            Assert.True(control.UpdatePercentage());
            Assert.InRange(control.TimerPercentage, 1, 50);
            Thread.Sleep(600);
            Assert.True(control.UpdatePercentage());
            Assert.Equal(0, control.TimerPercentage);
            // Once the timer has expired, a value set directly is left alone and the call returns
            // false.
            control.TimerPercentage = 40;
            Assert.False(control.UpdatePercentage());
            Assert.Equal(40, control.TimerPercentage);
        }

        [Fact]
        public void CardsAreComparedByValue()
        {
            // Both null counts as the same, but null and an empty array do not. Order matters, so
            // {3,9} and {9,3} differ, as do arrays of different length.
            Assert.True(Cards.Same(null, null));
            Assert.False(Cards.Same(null, new int[0]));
            Assert.False(Cards.Same(new int[0], null));
            Assert.True(Cards.Same(new int[] { 3, 9 }, new int[] { 3, 9 }));
            Assert.False(Cards.Same(new int[] { 3, 9 }, new int[] { 9, 3 }));
            Assert.False(Cards.Same(new int[] { 3 }, new int[] { 3, 9 }));
            TableControl control = new TableControl();
            int[] first = { 1, 2, 3 };
            // Setting a value-equal array keeps the first reference. Assert.Same shows the second
            // array was not stored.
            control.SetBoardCards(first);
            control.SetBoardCards(new int[] { 1, 2, 3 });
            Assert.Same(first, control.GetBoardCards());
        }

        [Fact]
        public void SeatsExpandAndShrinkOverAnimationTicks()
        {
            // A fresh opponents control starts with no active players.
            OpponentsControl seats = NewOpponents();
            Assert.Equal(0, seats.ActivePlayerCount);
            for (int seat = 0; seat < 4; seat++)
            {
                seats.ExpandSeat(seat);
            }
            // Seat 9 lies outside the nine seats 0 to 8, so expanding it never makes anything
            // visible.
            seats.ExpandSeat(9);
            // Expansion takes four ticks. After three ticks seat 0 is still hidden, and after the
            // fourth tick seats 0 to 3 show while seat 4 stays hidden.
            Tick(seats, 3);
            Assert.False(seats.IsSeatVisible(0));
            Tick(seats, 1);
            Assert.Equal(new bool[] { true, true, true, true, false }, Enumerable.Range(0, 5).Select(seats.IsSeatVisible).ToArray());
            Assert.False(seats.IsSeatVisible(9));
            // Shrinking seat 3 lowers the active count to 3 at once. Shrinking seat 5, which was
            // never expanded, leaves the count unchanged.
            seats.ShrinkSeat(3);
            seats.ShrinkSeat(5);
            Assert.Equal(3, seats.ActivePlayerCount);
            Tick(seats, 4);
            Assert.Equal(3, seats.ActivePlayerCount);
            // After four more ticks every _shrinkExpand entry must rest at +80 or -80, meaning no
            // seat is left mid-animation.
            Assert.Equal(0, UiDriver.Field<int[]>(seats, "_shrinkExpand").Count(v => v != 80 && v != -80));
        }

        [Fact]
        public void OpponentsKeepUniqueAvatarsNamesBetsOneDealerAndShownCards()
        {
            OpponentsControl seats = NewOpponents();
            // These setters are called before any seat is expanded or given an avatar. Afterwards
            // the bet reads 0, no cards count as shown and seat 0 is not the dealer.
            seats.SetPlayerBet(0, 5);
            seats.SetPlayerName(0, "Bob");
            seats.ShowPlayerCards(0, 3, 4);
            seats.SetDealerButton(0);
            Assert.Equal(0m, seats.GetPlayerBet(0));
            Assert.False(seats.AnyOpponentsCardsShown);
            Assert.False(seats.IsDealer(0));

            // Giving every seat an avatar must use each of 0 to 8 exactly once. A repeated call
            // for a seat that already has one keeps its avatar.
            for (int seat = 0; seat < seats.SeatCount; seat++)
            {
                seats.SetRandomButUniquePlayerAvatar(seat);
            }
            int[] avatars = Enumerable.Range(0, 9).Select(seats.GetPlayerAvatar).ToArray();
            Assert.Equal(Enumerable.Range(0, 9), avatars.OrderBy(a => a));
            seats.SetRandomButUniquePlayerAvatar(4);
            Assert.Equal(avatars[4], seats.GetPlayerAvatar(4));

            seats.SetPlayerName(1, "Bob");
            seats.SetPlayerStake(1, 300);
            seats.SetPlayerBet(1, 5);
            seats.SetPlayerBet(2, 7);
            seats.SetPlayerBet(6, 100);
            seats.ExpandSeat(1);
            seats.ExpandSeat(2);
            Tick(seats, 4);
            // The player list is private, so the seat's name and stack are read from _players by
            // reflection.
            Player bob = UiDriver.Field<Player[]>(seats, "_players")[1];
            Assert.Equal("Bob 300", bob.Name + " " + bob.Stack);
            // Seat 6 still reports its bet of 100. TotalOpponentBet is 12, the 5 plus 7 on the
            // expanded seats 1 and 2, so seat 6's bet is not included.
            Assert.Equal(100m, seats.GetPlayerBet(6));
            Assert.Equal(12m, seats.TotalOpponentBet);

            // Setting the button again moves it, leaving only seat 5 as dealer. Setting -1 leaves
            // no dealer at all.
            seats.SetDealerButton(2);
            seats.SetDealerButton(5);
            Assert.Equal(new int[] { 5 }, Enumerable.Range(0, 9).Where(seats.IsDealer).ToArray());
            seats.SetDealerButton(-1);
            Assert.DoesNotContain(true, Enumerable.Range(0, 9).Select(seats.IsDealer));

            seats.ShowPlayerCards(7, 3, 4);
            Assert.True(seats.AnyOpponentsCardsShown);
        }

        [Fact]
        public void CurrentPlayerOutOfViewIsScrolledIntoView()
        {
            OpponentsControl seats = NewOpponents();
            // All nine seats are expanded and given avatars. Ten ticks finish the expansion, after
            // which seats 0 and 1 are the visible window.
            for (int seat = 0; seat < 9; seat++)
            {
                seats.ExpandSeat(seat);
                seats.SetRandomButUniquePlayerAvatar(seat);
            }
            int done = 0;
            seats.DoneAnimating += delegate { done++; };
            Tick(seats, 10);
            Assert.Equal(new int[] { 0, 1 }, VisibleSeats(seats));
            done = 0;

            // Setting CurrentPlayer to 6 must put seat 6 inside the visible window at once, before
            // the scroll animation has finished.
            seats.CurrentPlayer = 6;
            int[] visible = VisibleSeats(seats);
            Assert.InRange(6, visible[0], visible[1]);
            // Ticks until DoneAnimating fires, with a cap of 100 so a scroll that never ends fails
            // instead of hanging. The event must fire exactly once.
            for (int i = 0; i < 100 && done == 0; i++)
            {
                seats.Animate(null);
            }
            Assert.Equal(1, done);
            // The finished scroll position _x must equal the seat index times 80.
            Assert.Equal(UiDriver.Field<int>(seats, "_index") * 80, UiDriver.Field<int>(seats, "_x"));
        }

        [Fact]
        public void DeviceClassFollowsTheScreenSize()
        {
            int changes = 0;
            EventHandler counter = delegate { changes++; };
            Metrics.DeviceClassChanged += counter;
            try
            {
                // 240x320 is the size every test restores, so recomputing it raises no
                // DeviceClassChanged event and card bitmaps stay 30 wide.
                Metrics.Recompute(240, 320);
                Assert.Equal("D240x320", Device());
                Assert.Equal(0, changes);
                Assert.False(Metrics.IsLarge);
                Assert.Equal(30, Bitmaps.Get("C_5.png").Width);

                // 480x640 makes a large class with 45-wide card bitmaps. 490x650 maps to the same
                // D480x640 class, so the count stays at 1.
                Metrics.Recompute(480, 640);
                Assert.Equal("D480x640", Device());
                Assert.True(Metrics.IsLarge);
                Assert.Equal(45, Bitmaps.Get("C_5.png").Width);
                Assert.Equal(45, Bitmaps.GetAlpha("C_5.png").Width);
                Assert.Equal(36, Bitmaps.Get("p0.png").Width);
                Metrics.Recompute(490, 650);
                Assert.Equal("D480x640", Device());
                Assert.Equal(1, changes);

                // 320x480, 240x280 and 800x480 each change the class. That brings the total to 4
                // changes, counting the earlier move to D480x640.
                Metrics.Recompute(320, 480);
                Assert.Equal("D240x440", Device());
                Assert.False(Metrics.IsLarge);
                Metrics.Recompute(240, 280);
                Assert.Equal("D240x240", Device());
                Metrics.Recompute(800, 480);
                Assert.True(Metrics.IsLarge);
                Assert.Equal(4, changes);
            }
            finally
            {
                Metrics.Recompute(240, 320);
                Metrics.DeviceClassChanged -= counter;
            }
        }

        [Fact]
        public void LabelHeightGrowsByWholeLinesWithTheTextAndScreenWidth()
        {
            // Forty repeated words are long enough to wrap over several lines at both screen
            // widths.
            string text = string.Join(" ", Enumerable.Repeat("licence", 40).ToArray());
            int line = Metrics.LabelHeight;
            // Empty text has height 1, and one character has LabelHeight plus 1. Each check below
            // therefore expects the height minus 1 to be a whole number of lines.
            Assert.Equal(1, Metrics.GetLabelHeight(""));
            Assert.Equal(line + 1, Metrics.GetLabelHeight("M"));
            try
            {
                int narrow = Metrics.GetLabelHeight(text);
                // The wider screen fits more words per line, so the wrapped text must take fewer
                // lines, yet still more than one.
                Metrics.Recompute(480, 640);
                int wide = Metrics.GetLabelHeight(text);
                Assert.Equal(0, (narrow - 1) % line);
                Assert.Equal(0, (wide - 1) % line);
                Assert.True(narrow > wide && wide > line + 1, narrow + " " + wide);
            }
            finally
            {
                Metrics.Recompute(240, 320);
            }
        }

        /// <summary>
        /// A subclass can reach AreCardsSame, so this one exposes it as a public static for the
        /// comparison test.
        /// </summary>
        private sealed class Cards : TableControl
        {
            public static bool Same(int[] first, int[] second)
            {
                return AreCardsSame(first, second);
            }
        }

        /// <summary>
        /// Passes the same 240x240 to both Size and Setup, so every render has the same dimensions.
        /// </summary>
        private static TableControl NewTable()
        {
            TableControl control = new TableControl();
            control.Size = new Size(240, 240);
            control.Setup(240, 240);
            return control;
        }

        private static Bitmap Render(Action<TableControl> setup)
        {
            TableControl control = NewTable();
            setup(control);
            return Render(control);
        }

        private static Bitmap Render(TableControl control)
        {
            // MakeDirty forces a full repaint. The caller owns the returned bitmap and must
            // dispose it.
            control.MakeDirty();
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                UiDriver.Call(control, "OnPaint", new PaintEventArgs(g, control.ClientRectangle));
            }
            return bitmap;
        }

        /// <summary>
        /// Expects bitmaps of equal size. It stops at the first differing pixel.
        /// </summary>
        private static bool Differs(Bitmap first, Bitmap second)
        {
            for (int y = 0; y < first.Height; y++)
            {
                for (int x = 0; x < first.Width; x++)
                {
                    if (first.GetPixel(x, y) != second.GetPixel(x, y))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static OpponentsControl NewOpponents()
        {
            OpponentsControl seats = new OpponentsControl();
            seats.Size = new Size(240, 80);
            return seats;
        }

        private static void Tick(OpponentsControl seats, int count)
        {
            for (int i = 0; i < count; i++)
            {
                seats.Animate(null);
            }
        }

        /// <summary>
        /// GetVisiblePlayers is private and writes its results into two by-reference ints. Invoke
        /// copies them back into the argument array, giving the first and last visible seat.
        /// </summary>
        private static int[] VisibleSeats(OpponentsControl seats)
        {
            object[] bounds = { 0, 0 };
            seats.GetType().GetMethod("GetVisiblePlayers", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(seats, bounds);
            return new int[] { (int)bounds[0], (int)bounds[1] };
        }

        private static string Device()
        {
            // The current device class is a private static field, read by reflection and compared
            // by its ToString form.
            return typeof(Metrics).GetField("m_CurrentDevice", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null).ToString();
        }
    }
}
