/*
 * Weekday helpers: StartOfWeek truncates to midnight of the week's first day, while NextDay and
 * LastDay step one day at a time and always skip dt itself.
 */
using System;

namespace SBO.Businesslogic
{
    static class DateTimeExtensions
    {
        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                // Sunday with a Monday start gives 0-1=-1, which wraps to 6 days back.
                diff += 7;
            }

            return dt.AddDays(-1 * diff).Date;
        }

        public static DateTime NextDay(this DateTime dt, DayOfWeek dayOfWeek)
        {
            do
            {
                dt = dt.AddDays(1);
            } while (dayOfWeek != dt.DayOfWeek);
            return dt;
        }

        public static DateTime LastDay(this DateTime dt, DayOfWeek dayOfWeek)
        {
            do
            {
                dt = dt.AddDays(-1);
            } while (dayOfWeek != dt.DayOfWeek);
            return dt;
        }
    }
}
