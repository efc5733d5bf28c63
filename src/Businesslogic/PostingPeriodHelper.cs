using System;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Reads posting-period status and code from OFPR for a document date.
    /// </summary>
    public static class PostingPeriodHelper
    {
        /// <summary>
        /// Checks if the posting period of the passed date is Locked.
        /// </summary>
        /// <param name="docDate">The date to check</param>
        /// <returns>True if locked</returns>
        public static bool IsPostingPeriodLocked(DateTime docDate)
        {
            // Only the Y status counts as locked. ClosingPeriod and UnlockedExceptSales both
            // return false here.
            return GetPostingPeriodStatus(docDate) == PostingPeriodStatus.Locked;
        }

        /// <summary>
        /// Gets the status of the corresponding posting period of the docDate
        /// </summary>
        /// <param name="docDate">The date to get the posting period status from.</param>
        /// <returns>Status of the corresponding posting period of the docDate</returns>
        public static PostingPeriodStatus GetPostingPeriodStatus(DateTime docDate)
        {
            var query = new DataLayerCommand("SELECT PeriodStat FROM OFPR WHERE @DocDate BETWEEN F_RefDate AND T_RefDate");
            // DateOnly drops the time part, so a date late in the day still matches a period
            // ending on that day in BETWEEN.
            query.AddParameter("@DocDate", docDate, DateTimeParameterOptions.DateOnly);

            // The status is upper-cased, so a lowercase code maps the same as an uppercase one.
            string periodStatus = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(query).ToUpperInvariant();
            switch (periodStatus)
            {
                case "N": return PostingPeriodStatus.Unlocked;
                case "S": return PostingPeriodStatus.UnlockedExceptSales;
                case "C": return PostingPeriodStatus.ClosingPeriod;
                case "Y": return PostingPeriodStatus.Locked;
                // Any status other than N, S, C or Y is reported as Unknown instead of throwing.
                default:
                    return PostingPeriodStatus.Unknown;
            }
        }

        /// <summary>
        /// Gets the posting period code of the docDate. If not found, returns -1.
        /// </summary>
        /// <param name="docDate">docDate The date to get the posting period code from.</param>
        /// <returns>The posting period code of the docDate.</returns>
        public static int GetPostingPeriodFromDate(DateTime docDate)
        {
            var query = new DataLayerCommand("SELECT AbsEntry FROM OFPR WHERE @DocDate BETWEEN F_RefDate AND T_RefDate");
            query.AddParameter("@DocDate", docDate, DateTimeParameterOptions.DateOnly);

            return SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(query);
        }

    }
}
