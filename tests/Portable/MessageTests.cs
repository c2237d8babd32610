/*
 * Tests Message parsing. A header line gives the channel, gas and unit, a record line gives the
 * concentration, time and state, and Merge joins one of each into a single message.
 */
using System;
using Module.Portable;
using Xunit;

namespace Tests.Portable
{
    public class MessageTests
    {
        [Fact]
        public void HeaderAndRecordAreParsedAndMerged()
        {
            const string headerLine = "head,2,CH4,%LEL,end.";
            const string recordLine = "record,2,12.5,2024-05-01 08:30:00,3,end.";

            Assert.True(Message.IsHeader(headerLine));
            // The two recognisers tell the line kinds apart by their leading word, and a command
            // reply matches neither.
            Assert.False(Message.IsRecored(headerLine));
            Assert.True(Message.IsRecored(recordLine));
            Assert.False(Message.IsHeader(recordLine));
            Assert.False(Message.IsRecored("01SC,6,end."));

            // Both lines name channel 2. The merged message takes gas and unit from the header and
            // concentration, time and state from the record.
            var message = Message.Merge(Message.ParseHeader(headerLine), Message.ParseRecord(recordLine));

            Assert.Equal(2, message.Channel);
            Assert.Equal("CH4", message.Gas);
            Assert.Equal("%LEL", message.Unit);
            Assert.Equal(12.5, message.Concentration);
            Assert.Equal(new DateTime(2024, 5, 1, 8, 30, 0), message.Time);
            Assert.Equal(3, message.StateId);
        }
    }
}
