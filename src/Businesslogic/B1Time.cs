using System;
using System.Globalization;

namespace SBO.Businesslogic
{
    /// <summary>
    /// A time of day in hours and minutes, as the database keeps it (an integer HHmm, e.g. 930 for
    /// 09:30).
    /// </summary>
    public class B1Time
    {
        public B1Time(int hour, int minute)
        {
            Hour = hour;
            Minute = minute;
        }

        /// <summary>
        /// Reads "HHmm" or "HH:mm"; shorter texts are read from the right, so "930" is 09:30. A
        /// blank text is 00:00.
        /// </summary>
        public B1Time(string time)
        {
            var digits = (time ?? string.Empty).Replace(":", string.Empty).Trim().PadLeft(4, '0');
            Hour = int.Parse(digits.Substring(0, digits.Length - 2), CultureInfo.InvariantCulture);
            Minute = int.Parse(digits.Substring(digits.Length - 2), CultureInfo.InvariantCulture);
        }

        public B1Time(DateTime dateTime)
            : this(dateTime.Hour, dateTime.Minute)
        {
        }

        public int Hour { get; private set; }

        public int Minute { get; private set; }

        /// <summary>
        /// The time on the zero date of the data API (30 December 1899).
        /// </summary>
        public DateTime GetAsDateTime()
        {
            return new DateTime(1899, 12, 30, Hour, Minute, 0);
        }

        public override string ToString()
        {
            return Hour.ToString("00", CultureInfo.InvariantCulture) + ":" + Minute.ToString("00", CultureInfo.InvariantCulture);
        }
    }
}
