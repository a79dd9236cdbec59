/*
 * Checks how the model reacts to input: a DynamicPropertyObject subclass records each change
 * notification as text, and a PokerTable is fed parsed messages to see which ones change its
 * community cards and dealer button.
 */
using System;
using System.Collections.Generic;
using TorroLia.Messaging;
using TorroLia.Model;
using Xunit;

namespace Cupcake.Tests
{
    public class DynamicPropertyObjectTests
    {
        [Fact]
        public void ChangeFiresOnAddAndOnDifferentValueOnly()
        {
            // Recorder overrides OnPropertyChanged, so every notification the base class raises
            // ends up in Changes in call order.
            Recorder recorder = new Recorder();

            recorder.SetProperty("a", 1);
            recorder.SetProperty("a", 1);
            recorder.SetProperty("a", 2);
            recorder.SetProperty("b", null);
            recorder.SetProperty("b", null);

            // The expected list shows that adding a key notifies even when its value is null (b:
            // null -> null). Setting a key again to an equal value (a = 1, b = null) raises
            // nothing.
            Assert.Equal(new string[] { "a: null -> 1", "a: 1 -> 2", "b: null -> null" }, recorder.Changes.ToArray());
            Assert.Equal(2, recorder.GetProperty("a"));
        }

        private class Recorder : DynamicPropertyObject
        {
            public readonly List<string> Changes = new List<string>();

            public override void OnPropertyChanged(string name, object originalValue, object newValue)
            {
                Changes.Add(name + ": " + (originalValue ?? "null") + " -> " + (newValue ?? "null"));
            }
        }
    }

    public class PokerTableTests
    {
        [Fact]
        public void OtherTypesAndBareTableStateChangeNothing()
        {
            PokerTable table = new PokerTable();

            // A message of type 202 and a bare "200" with no fields both leave the table as it
            // was: the cards stay empty and the dealer stays -1.
            table.Process(Message.Parse("202,S_A,4"));
            table.Process(Message.Parse("200"));

            Assert.Equal(string.Empty, table.GetCommunityCards());
            Assert.Equal(-1, table.GetDealerButton());
        }

        [Fact]
        public void EmptyDealerKeepsTheDealer()
        {
            PokerTable table = new PokerTable();

            table.Process(Message.Parse("200,S_A H_K,4"));
            // "200,," empties the cards, but an empty dealer field keeps the earlier dealer 4.
            table.Process(Message.Parse("200,,"));

            Assert.Equal(string.Empty, table.GetCommunityCards());
            Assert.Equal(4, table.GetDealerButton());
        }

        [Fact]
        public void NonNumericDealerIsFormatExceptionAfterTheCardsAreSet()
        {
            PokerTable table = new PokerTable();

            // The cards field is applied before the dealer is parsed, so "x" throws
            // FormatException while "S_A" is already stored.
            Assert.Throws<FormatException>(() => table.Process(Message.Parse("200,S_A,x")));
            Assert.Equal("S_A", table.GetCommunityCards());
        }
    }
}
