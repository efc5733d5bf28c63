/*
 * Tells whether a date falls inside any holiday range stored in HLD1. All ranges are loaded into a
 * static cache on the first call, and nothing in this class reloads that cache afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public static class Holidays
    {
        private static List<Holiday> _cachedHolidays; 
        public static bool IsHoliday(DateTime date)
        {
            if (_cachedHolidays == null)
            {
                _cachedHolidays = GetFromDatabase();
            }

            // Both bounds are inclusive, and the full DateTime is compared, including any time
            // part.
            return _cachedHolidays.Any(x => (x.BeginDate <= date && x.EndDate >= date));
        }

        private static List<Holiday> GetFromDatabase()
        {
            var result = new List<Holiday>();

            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords("SELECT StrDate, EndDate FROM HLD1"))
            {
                foreach (var row in reader.Rows)
                {
                    var beginDate = row.GetValueAsDateTime("StrDate");
                    var endDate = row.GetValueAsDateTime("EndDate");

                    result.Add(new Holiday(beginDate, endDate));
                }
            }

            GC.Collect();

            return result;
        }
        /// <summary>
        /// One instance per HLD1 row; its dates are set only by the constructor.
        /// </summary>
        private class Holiday
        {
            public DateTime BeginDate { get; private set; }
            public DateTime EndDate { get; private set; }

            public Holiday(DateTime beginDate, DateTime endDate)
            {
                BeginDate = beginDate;
                EndDate = endDate;
            }
        }
    }
}
