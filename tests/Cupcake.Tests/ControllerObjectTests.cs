/*
 * Drives the shared controller and binding singletons and checks that table state reaches the
 * first view. The first test parses a table-state message, hands it to the controller and counts
 * view-change events. The binding test finds the binding for the view's dealer button, changes its
 * source and refreshes it. The debug test captures Debug output with a listener that joins partial
 * writes into lines. The controller, its view and the bindings live on across tests, so each test
 * derives its new values from the view's current state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TorroLia.Controller;
using TorroLia.DataBinding;
using TorroLia.Messaging;
using TorroLia.Model;
using TorroLia.Views;
using Xunit;

namespace Cupcake.Tests
{
    public class ControllerObjectTests
    {
        [Fact]
        public void TableStateReachesTheView()
        {
            ControllerObject controller = ControllerObject.GetInstance();
            TopDownView view = (TopDownView)controller.GetView(0);
            // Picks whichever card string differs from the view's current value, so the message
            // always changes the property, even after an earlier test has set it.
            string cards = "S_A H_K D_7".Equals(view.GetProperty(TopDownView.PROPERTY_COMMUNITY_CARDS)) ? "C_2 D_3 H_4" : "S_A H_K D_7";
            // Dealer gives -1 when unset, so the first run sends 0 and later runs step the button
            // up by one. Either way the value changes.
            int dealer = Dealer(view) + 1;
            MessageBatch batch = new MessageBatch();
            // Type 200 parses as TableState (see MessageTests), followed by the cards and the
            // dealer as comma-separated parameters.
            batch.Add(Message.Parse("200," + cards + "," + dealer));
            int changes = 0;
            // Counts only events raised during ReceiveMessageBatch. The finally block unsubscribes
            // it so the shared view does not keep the handler.
            EventHandler counter = delegate { changes++; };

            view.OnViewChanged += counter;
            try
            {
                controller.ReceiveMessageBatch(batch);
            }
            finally
            {
                view.OnViewChanged -= counter;
            }

            Assert.Equal(cards, view.GetProperty(TopDownView.PROPERTY_COMMUNITY_CARDS));
            Assert.Equal(dealer, view.GetProperty(TopDownView.PROPERTY_DEALER_BUTTON));
            // Exactly two events are expected, because the cards and the dealer button both
            // received new values.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void SendMessageWritesEachMessageToDebugOutput()
        {
            MessageBatch batch = new MessageBatch();
            batch.Add(new Message(PokerMessageType.PlayerFold, new string[] { "1", "0", "10" }));
            batch.Add(new Message(PokerMessageType.PlayerCheck));
            LineListener listener = new LineListener();

            // Debug.Listeners is process-wide, so the listener is removed in finally even if
            // SendMessage throws.
            Debug.Listeners.Add(listener);
            try
            {
                ControllerObject.GetInstance().SendMessage(batch);
            }
            finally
            {
                Debug.Listeners.Remove(listener);
            }

            // Other Debug output may reach the listener, so only lines with the send prefix are
            // kept. Their order must match the order of the batch.
            Assert.Equal(new string[] { "Sending message to server: PlayerFold[\"1\",\"0\",\"10\"]", "Sending message to server: PlayerCheck[]" },
                listener.Lines.FindAll(line => line.StartsWith("Sending message to server: ", StringComparison.Ordinal)).ToArray());
        }

        /// <summary>
        /// Returns -1 when the property has never been set, so callers that add one start from 0.
        /// </summary>
        internal static int Dealer(TopDownView view)
        {
            object dealer = view.GetProperty(TopDownView.PROPERTY_DEALER_BUTTON);
            return dealer == null ? -1 : (int)dealer;
        }

        /// <summary>
        /// Collects Debug output as whole lines. Text passed to Write is buffered until the next
        /// WriteLine completes the line.
        /// </summary>
        private class LineListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            /// <summary>
            /// Holds text written since the last WriteLine. It is empty between lines.
            /// </summary>
            private string m_Partial = string.Empty;

            public override void Write(string message)
            {
                // Locks on Lines, which guards both Lines and m_Partial.
                lock (Lines)
                {
                    m_Partial += message;
                }
            }

            public override void WriteLine(string message)
            {
                lock (Lines)
                {
                    // Prepends the buffered fragments so a line written in several pieces is
                    // stored as one entry.
                    Lines.Add(m_Partial + message);
                    m_Partial = string.Empty;
                }
            }
        }
    }

    public class BindingsTests
    {
        [Fact]
        public void RefreshCopiesSourceToTargetAndFiresOnlyOnChange()
        {
            TopDownView view = (TopDownView)ControllerObject.GetInstance().GetView(0);
            Bindings bindings = Bindings.GetInstance();
            Binding dealerBinding = null;
            // Scans every binding for the one whose target is this view's dealer-button property.
            // If none matches, the test fails at GetSource with a NullReferenceException.
            for (int i = 0; i < bindings.GetCount(); i++)
            {
                if (bindings.GetAt(i).GetTarget() == view && bindings.GetAt(i).GetTargetPropertyName() == TopDownView.PROPERTY_DEALER_BUTTON)
                {
                    dealerBinding = bindings.GetAt(i);
                }
            }
            // This first Refresh brings the view in line with its source, so the counter later
            // sees only the change made below.
            bindings.Refresh();
            // Adds one to the current dealer (or to -1 when unset), so the source value really
            // changes.
            int dealer = ControllerObjectTests.Dealer(view) + 1;
            int changes = 0;
            EventHandler counter = delegate { changes++; };

            view.OnViewChanged += counter;
            try
            {
                dealerBinding.GetSource().SetProperty(PokerTable.PROPERTY_DEALER_BUTTON, dealer);
                // The second Refresh runs with the source unchanged and must raise no event. That
                // is why exactly one change is expected.
                bindings.Refresh();
                bindings.Refresh();
            }
            finally
            {
                view.OnViewChanged -= counter;
            }

            Assert.Equal(dealer, view.GetProperty(TopDownView.PROPERTY_DEALER_BUTTON));
            Assert.Equal(1, changes);
        }
    }
}
