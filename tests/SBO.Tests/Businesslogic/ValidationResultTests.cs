/*
 * Checks that ValidationResult keeps its entries in the order added. AddRange appends another
 * result's entries after its own, and an entry made without a type reports Unknown.
 */
using SBO.Businesslogic;
using Xunit;

namespace SBO.Tests.Businesslogic
{
    public class ValidationResultTests
    {
        [Fact]
        public void ResultsCollectEntriesInOrder()
        {
            var header = new ValidationResult();
            Assert.False(header.HasEntries);
            header.Add(new ValidationResultEntry("CardCode missing", ValidationResultEntryType.Error));

            var lines = new ValidationResult();
            lines.Add(new ValidationResultEntry("Line 1 checked", ValidationResultEntryType.Success));
            lines.Add(new ValidationResultEntry("no type"));
            header.AddRange(lines);

            Assert.True(header.HasEntries);
            var entries = header.GetResultEntries();
            Assert.Equal(new[] { "CardCode missing", "Line 1 checked", "no type" }, entries.ConvertAll(e => e.Message));
            Assert.Equal(ValidationResultEntryType.Unknown, entries[2].ValidationResultEntryType);
            // DebuggerDisplay puts each message in square brackets, separated by commas, after
            // "ValidationResult: ".
            Assert.Equal("ValidationResult: [CardCode missing], [Line 1 checked], [no type]", header.DebuggerDisplay);
        }
    }
}
