/*
 * Message.Parse splits comma-separated text, with a numeric type first and parameters after it.
 * ToString prints the type name followed by the parameters, quoted and bracketed.
 */
using System;
using TorroLia.Messaging;
using Xunit;

namespace Cupcake.Tests
{
    public class MessageTests
    {
        [Fact]
        public void ParseReadsTypeAndParameters()
        {
            Message message = Message.Parse("108,1,0,10");

            Assert.Equal(PokerMessageType.PlayerFold, message.GetMessageType());
            Assert.Equal(new string[] { "1", "0", "10" }, message.GetContent());
            Assert.Equal("PlayerFold[\"1\",\"0\",\"10\"]", message.ToString());
        }

        [Fact]
        public void EscapedCommaIsRestored()
        {
            // The escaped comma is split past and only then restored, so "a%2Cb" stays one
            // parameter.
            Assert.Equal(new string[] { "a,b", "3" }, Message.Parse("202,a%2Cb,3").GetContent());
        }

        [Fact]
        public void BareTypeHasNoContentButTrailingCommaHasOneEmptyParameter()
        {
            Message bare = Message.Parse("200");
            Message trailing = Message.Parse("200,");

            // Text without a comma yields null content. A trailing comma yields one empty
            // parameter.
            Assert.Null(bare.GetContent());
            Assert.Equal("TableState[]", bare.ToString());
            Assert.Equal(new string[] { string.Empty }, trailing.GetContent());
            Assert.Equal("TableState[\"\"]", trailing.ToString());
        }

        [Fact]
        public void NonNumericTypeIsFormatException()
        {
            // A type that is not a number throws FormatException instead of producing a message.
            Assert.Throws<FormatException>(() => Message.Parse("fold,1"));
        }
    }
}
