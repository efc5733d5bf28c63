/*
 * Writes two entries to a Log in a fresh temp folder, one of them spanning two lines, and reads
 * them back both per timestamped entry and per raw line.
 */
using System;
using System.IO;
using SBO.Logging;
using Xunit;

namespace SBO.Tests.Logging
{
    public class LogTests
    {
        [Fact]
        public void EntriesAreWrittenWithLevelAndReadBackByTimestamp()
        {
            var path = Path.Combine(Path.GetTempPath(), "sbo-log-" + Guid.NewGuid().ToString("N"), "EventLog.txt");
            var log = new Log(path);

            // This entry spans two lines, so splitting by timestamp yields 2 entries while
            // GetLogEntries returns 3 lines. Each entry ends with its level, "SBO" and the first
            // line of text.
            log.WriteEntry("first line" + Environment.NewLine + "continued", LogEntryType.Warning);
            log.WriteEntry("second", LogEntryType.Error);

            var entries = log.GetLogEntriesSplitByTimestamp();
            Assert.Equal(2, entries.Count);
            Assert.EndsWith("| Warn SBO - first line", entries[0].TrimEnd());
            Assert.EndsWith("| Error SBO - second", entries[1].TrimEnd());
            Assert.Equal(3, log.GetLogEntries().Count);
            // A level outside the enum throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => log.WriteEntry("bad", (LogEntryType)99));
        }
    }
}
