/*
 * Tests the text lines of the portable device's command protocol. Command builds read and write
 * lines and recognises replies. FdtCommand handles the KDT date and time replies, and
 * CommandSettings maps names to registered commands.
 */
using Module.Portable.Commands;
using Xunit;

namespace Tests.Portable
{
    public class CommandTests
    {
        [Fact]
        public void CommandBuildsItsLinesAndTakesOnlyItsOwnReplies()
        {
            var command = new Command("01SC");

            // A read line is "read,NAME,end."; a write line puts the value between the name and
            // "end.".
            Assert.Equal("read,01SC,end.", command.BuildRead());
            Assert.Equal("write,01SC,12,end.", command.BuildWrite("12"));
            Assert.Equal("01SC", Command.ExtractCommandName(command.BuildWrite("12")));

            // A reply counts only if it starts with exactly this name followed by a comma and ends
            // in "end.". "01SCX" and a reply without "end." are rejected.
            Assert.True(command.IsReadResponse("01SC,6,end."));
            Assert.Equal("6", command.Extract("01SC,6,end."));
            Assert.False(command.IsReadResponse("02SC,6,end."));
            Assert.False(command.IsReadResponse("01SCX,6,end."));
            Assert.False(command.IsReadResponse("01SC,6"));

            // An OK reply is a write response and not a read response, and it counts only for the
            // command it names.
            Assert.True(command.IsWriteResponse("01SC,OK,end."));
            Assert.False(command.IsReadResponse("01SC,OK,end."));
            Assert.False(new Command("02SC").IsWriteResponse("01SC,OK,end."));
        }

        [Fact]
        public void FdtCommandReadsTheDateWithAFullYearAndTheTime()
        {
            // The six values follow KDT in the order they are given.
            Assert.Equal("write,KDT,24,05,01,12,30,05,end.", new FdtCommand().BuildWrite("24", "05", "01", "12", "30", "05"));

            Assert.True(FdtCommand.IsDateResponse("KDT,24-05-01,end."));
            Assert.False(FdtCommand.IsTimeResponse("KDT,24-05-01,end."));
            // The two-digit year comes back with 20 in front: "24-05-01" gives "2024", "05", "01".
            Assert.Equal(new[] { "2024", "05", "01" }, FdtCommand.GetDateString("KDT,24-05-01,end."));

            Assert.True(FdtCommand.IsTimeResponse("KDT,12:30:05,end."));
            Assert.False(FdtCommand.IsDateResponse("KDT,12:30:05,end."));
            // The time body is split on colons: "12:30:05" gives "12", "30", "05".
            Assert.Equal(new[] { "12", "30", "05" }, FdtCommand.GetTime("KDT,12:30:05,end."));

            // A date body under any name but KDT is not a date response.
            Assert.False(FdtCommand.IsDateResponse("ASN,24-05-01,end."));
        }

        [Fact]
        public void CommandSettingsHandsBackWhatWasRegistered()
        {
            var settings = new CommandSettings();
            var asn = new Command("ASN");
            var kdt = new FdtCommand();

            // Register returns the settings object, so registrations chain.
            settings.Register("ASN", asn).Register("KDT", kdt);

            Assert.Same(asn, settings.Create("ASN"));
            Assert.Same(kdt, settings.Create("KDT"));
            // A name that was never registered gives null rather than an exception.
            Assert.Null(settings.Create("BNA"));
        }
    }
}
