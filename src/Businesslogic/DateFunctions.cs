using System;
using System.Globalization;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Methods for ISO 8601 weeks and more
    /// Each week is always 7 days long, and some years have 53 weeks. Weeks start with Monday. The first week of a year is the week that contains the first Thursday of the year (and, hence, always contains 4 January). ISO 8601 week-numbering year (also called ISO year informally) has the same number as the corresponding Gregorian calendar year, except for a few days close to 1 January.
    /// </summary>
    public static class DateFunctions
    {
        #region members
        /// <summary> A simple way to get access to the invariant culture calendar </summary>
        private static readonly Calendar Cal = CultureInfo.InvariantCulture.Calendar;
        #endregion

        #region methods
        /// <summary>
        /// Return the first day of the given week in the current year
        /// </summary>
        /// <param name="week">The week we want to get the first day of</param>
        /// <returns>The date</returns>
        public static DateTime GetFirstDayOfWeek(int week)
        {
            // If the current ISO week is already past the requested week, the search starts on 1
            // January of next year, so a past week number resolves to that week in the coming
            // year.
            DateTime result = GetIso8601WeekFromDateTime(DateTime.Now) > week ? new DateTime(DateTime.Now.Year + 1, 1, 1) : new DateTime(DateTime.Now.Year, 1, 1);
            // Step to the Monday of week 1, the week that holds 4 January.
            result = result.AddDays(3);
            while (result.DayOfWeek != DayOfWeek.Monday)
            {
                result = result.AddDays(-1);
            }
            bool weekFound = false;
            // The loop returns the first Monday whose ISO week matches, and it never ends for a week
            // number that no date in the search range reaches, such as 0 or above 53.
            while (!weekFound)
            {
                // Only Mondays are accepted, so the result is always the first day of the ISO
                // week.
                if (GetIso8601WeekFromDateTime(result) == week && result.DayOfWeek == DayOfWeek.Monday)
                {
                    weekFound = true;
                }
                else
                {
                    result = result.AddDays(1);
                }
            }
            return result;
        }

        /// <summary>
        /// Return the first day of the given week in the given year
        /// </summary>
        /// <param name="week">The week we want to get the first day of</param>
        /// <param name="year">The year we want to look for</param>
        /// <returns>The date</returns>
        public static DateTime GetFirstDayOfWeek(int week, int year)
        {
            DateTime result = new DateTime(year, 1, 1);
            // A year starting Friday to Sunday has those days in the previous year's last ISO
            // week, so the start moves forward to the next Monday, which begins week 1.
            while ((result.DayOfWeek == DayOfWeek.Friday ||
                    result.DayOfWeek == DayOfWeek.Saturday ||
                    result.DayOfWeek == DayOfWeek.Sunday)
                    && result.DayOfWeek != DayOfWeek.Monday)
            {
                result = result.AddDays(1);
            }
            // For a year starting Monday to Thursday, this steps back to the Monday of the week
            // that holds 1 January, which may be in December of the prior year.
            while (result.DayOfWeek != DayOfWeek.Monday)
            {
                result = result.AddDays(-1);
            }
            bool weekFound = false;
            while (!weekFound)
            {
                // Only Mondays are accepted, so the result is always the first day of the ISO
                // week, and an out-of-range week keeps this loop running.
                if (GetIso8601WeekFromDateTime(result) == week && result.DayOfWeek == DayOfWeek.Monday)
                {
                    weekFound = true;
                }
                else
                {
                    result = result.AddDays(1);
                }
            }
            return result;
        }

        /// <summary>
        /// Get the ISO 8601 Week number for the given date
        /// </summary>
        /// <param name="date">The date we want to get the week number for</param>
        /// <returns>The week number</returns>
        public static int GetIso8601WeekFromDateTime(DateTime date)
        {
            DayOfWeek day = Cal.GetDayOfWeek(date);
            // Moving Monday to Wednesday forward three days lands on the Thursday of the same
            // week, and the ISO week is the one that holds its Thursday; Thursday to Sunday
            // already share the week of their Thursday.
            if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
            {
                date = date.AddDays(3);
            }
            // With this shift, 31 December 2024 (a Tuesday) maps to 3 January 2025 and returns
            // week 1, as ISO does, where GetWeekOfYear alone would give 53.
            return Cal.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        /// <summary>
        /// Get the last day of the given week for the current year
        /// </summary>
        /// <param name="week">The week we want to get the last day of</param>
        /// <returns>A DateTime representing the last day of the week</returns>
        public static DateTime GetLastDayOfWeek(int week)
        {
            return GetFirstDayOfWeek(week).AddDays(6);
        }

        /// <summary>
        /// Get the last day of the given week for the given year
        /// </summary>
        /// <param name="week">The week we want to get the last day of</param>
        /// <param name="year">The year we want to look for</param>
        /// <returns>A DateTime representing the last day of the week</returns>
        public static DateTime GetLastDayOfWeek(int week, int year)
        {
            return GetFirstDayOfWeek(week, year).AddDays(6);
        }

        /// <summary>
        /// Get the first full week of the month for the current year. 
        /// NOTE: It's a bit approximate and not 100%, but it does the job.
        /// </summary>
        /// <param name="month">The month to look in</param>
        /// <returns>The week number</returns>
        public static int GetFirstFullWeekOfMonth(int month)
        {
            // This returns the week holding the first of the month, which may be a partial week or
            // week 52 or 53 of the prior year for January.
            return GetIso8601WeekFromDateTime(new DateTime(DateTime.Now.Year, month, 1));
        }

        /// <summary>
        /// Get the first full week of the month for the given year. 
        /// NOTE: It's a bit approximate and not 100%, but it does the job.
        /// </summary>
        /// <param name="month">The month to look in</param>
        /// <param name="year">The year to look in</param>
        /// <returns>The week number</returns>
        public static int GetFirstFullWeekOfMonth(int month, int year)
        {
            return GetIso8601WeekFromDateTime(new DateTime(year, month, 1));
        }
        
        /// <summary>
        /// This method will get the day-number of the week for the given date, 
        /// with Monday as 1 instead of Sunday as 0.
        /// </summary>
        /// <param name="date">The date to get the day-number for</param>
        /// <returns>The day-number of the week for the given date</returns>
        public static int GetDayNumberDK(DateTime date)
        {
            // -1 is returned only if DayOfWeek holds a value outside the seven named days.
            int result = -1;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    result = 1;
                    break;
                case DayOfWeek.Tuesday:
                    result = 2;
                    break;
                case DayOfWeek.Wednesday:
                    result = 3;
                    break;
                case DayOfWeek.Thursday:
                    result = 4;
                    break;
                case DayOfWeek.Friday:
                    result = 5;
                    break;
                case DayOfWeek.Saturday:
                    result = 6;
                    break;
                case DayOfWeek.Sunday:
                    result = 7;
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Write the name of the day in the given date in danish.
        /// </summary>
        /// <param name="date">The date to name the day of</param>
        /// <returns>Name of the week-day in a string</returns>
        public static string GetDayNameDK(DateTime date)
        {
            var ci = new CultureInfo("da-DK");
            // The day name is lowercase in this culture, so the first letter is raised, e.g.
            // "mandag" becomes "Mandag".
            string day = ci.DateTimeFormat.GetDayName(date.DayOfWeek);
            // The length check keeps Substring from failing on an empty name.
            if (day.Length > 0)
                day = day.Substring(0, 1).ToUpperInvariant() + day.Substring(1);
            return day;
        }
        #endregion
    }
}
