using SAPbobsCOM;
using SAPbouiCOM;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Status of A/P, A/R ond G/L
    /// </summary>
    /// <remarks>
    /// There must be an equal enum in other project !
    /// </remarks>
    public enum PostingPeriodStatus
    {
        /// <summary>Unlocked</summary>
        Unlocked,
        /// <summary>Unlocked (except sales)</summary>
        UnlockedExceptSales,
        /// <summary>Closing period</summary>
        ClosingPeriod,
        /// <summary>Locked</summary>
        Locked,
        /// <summary>*Invalid* Periodstatus</summary>
        Unknown
    }
}
