/*
 * Holds one log record with its time, type, message and attribution fields. Records are ordered
 * newest first, so a sorted list of entries reads from the latest back.
 */
using System;

namespace SBO.Logging
{
    public class LogEntry : IComparable<LogEntry>
    {
        internal LogEntry(int id, DateTime dateTime, string source, string message, LogEntryType type, int eventId, int category, string user, string database)
        {
            this.Id = id;
            this.Source = source;
            this.Message = message;
            this.Type = type;
            this.EventId = eventId;
            this.Category = category;
            this.DateTime = dateTime;
            this.Database = database;
            this.User = user;
        }

        public int Id { get; set; }
        public string User { get; set; }
        public string Database { get; set; }
        public string Source { get; set; }
        public string Message { get; private set; }
        public LogEntryType Type { get; private set; }
        public int EventId { get; private set; }
        public int Category { get; private set; }
        public DateTime DateTime { get; private set; }

        public override string ToString()
        {
            // The time is printed to the minute only, so two entries in the same minute show the
            // same time prefix.
            return DateTime.ToString("yyyy-MM-dd | HH:mm") + " | " +
                Type + " | " +
                Message;
        }

        /// <summary>
        /// Both comparisons are negated, so sorting is descending: 10:05 sorts before 09:00, and at
        /// equal times Id 7 sorts before Id 3. A null other throws, because other.DateTime is read
        /// without a check.
        /// </summary>
        public int CompareTo(LogEntry other)
        {
            if (DateTime != other.DateTime)
            {
                return -DateTime.CompareTo(other.DateTime);
            }
            else
            {
                return -Id.CompareTo(other.Id);
            }
        }
    }
}
