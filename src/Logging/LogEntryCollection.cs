/*
 * Wraps a list of log entries that only this assembly can create or fill through InnerList.
 * Outside callers get only Count and the indexer.
 */
using System.Collections.Generic;

namespace SBO.Logging
{
    public class LogEntryCollection
    {
        private readonly List<LogEntry> _innerList;

        internal LogEntryCollection()
        {
            _innerList = new List<LogEntry>();
        }

        public LogEntry this[int index] => _innerList[index];

        public int Count => _innerList.Count;

        internal List<LogEntry> InnerList => _innerList;
    }
}
