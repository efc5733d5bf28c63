/*
 * Describes which log entries to include. A new filter includes every entry type and also entries
 * whose user, database or source has no value. Its value criteria start at sentinel defaults.
 */
using System;

namespace SBO.Logging
{
    public class LogFilter
    {
        public LogFilter()
        {
            this.IncludeEventTypeError = true;
            this.IncludeEventTypeInformation = true;
            this.IncludeEventTypeUnknown = true;
            this.IncludeEventTypeWarning = true;

            this.IncludeNoValueDatabaseEntries = true;
            this.IncludeNoValueSourceEntries = true;
            this.IncludeNoValueUserEntries = true;

            this.Source = string.Empty;
            this.User = string.Empty;
            // The sentinels are -1 for EventId and Category, DateTime.MinValue for Date, and empty
            // strings for Source, User and Database; these are the values any consumer sees until
            // a caller sets them.
            this.EventId = -1;
            this.Date = DateTime.MinValue;
            this.Database = string.Empty;
            this.Category = -1;
        }

        public bool IncludeEventTypeError { get; set; }
        public bool IncludeEventTypeWarning { get; set; }
        public bool IncludeEventTypeInformation { get; set; }
        public bool IncludeEventTypeUnknown { get; set; }
        public DateTime Date { get; set; }
        public string User { get; set; }
        public string Database { get; set; }
        public string Source { get; set; }
        public int EventId { get; set; }
        public int Category { get; set; }

        public bool IncludeNoValueUserEntries { get; set; }

        public bool IncludeNoValueDatabaseEntries { get; set; }

        public bool IncludeNoValueSourceEntries { get; set; }
    }
}
