/*
 * Looks up the date ranges of the current and previous fiscal years from OACP and the OFPR periods
 * joined to it. The current year is the greatest OACP.FinancYear not after today, and the previous
 * year is the greatest one before that. A range runs from the smallest F_RefDate to the largest
 * T_RefDate among the OFPR rows whose Category equals that year's PeriodCat. Nothing is cached:
 * each current-year getter runs two queries and each previous-year getter runs three.
 */
using System;
using SBO.DataAccess;

// ReSharper disable SpecifyStringComparison

namespace SBO.Businesslogic
{
    public class FiscalYearHelper
    {
        private readonly IConnectionContext _context;

        public FiscalYearHelper(IConnectionContext context)
        {
            _context = context;
        }

        /// <summary>
        /// First resolves the current year with its own query, then takes the minimum period start
        /// for that year.
        /// </summary>
        public DateTime GetStartOfFiscalYear()
        {
            var command = new DataLayerCommand(
                "SELECT MIN(T1.F_RefDate) " +
                "FROM OACP T0 " +
                "JOIN OFPR T1 " +
                "ON T0.PeriodCat = T1.Category " +
                "WHERE T0.FinancYear = @CurrentFinanceYear");

            // The year value is bound as a date with its time part left out of the query.
            command.AddParameter("@CurrentFinanceYear", GetCurrentFiscalYear(), DateTimeParameterOptions.IgnoreTimePartWhenBuildingQuery);

            var startOfCurrentFiscalYear = _context.GetDataLayerInstance().GetValueAsDateTime(command);
            return startOfCurrentFiscalYear;
        }

        public DateTime GetEndOfFiscalYear()
        {
            var command = new DataLayerCommand(
                "SELECT MAX(T1.T_RefDate) " +
                "FROM OACP T0 " +
                "JOIN OFPR T1 " +
                "ON T0.PeriodCat = T1.Category " +
                "WHERE T0.FinancYear = @CurrentFinanceYear");

            command.AddParameter("@CurrentFinanceYear", GetCurrentFiscalYear(), DateTimeParameterOptions.IgnoreTimePartWhenBuildingQuery);

            var endOfCurrentFiscalYear = _context.GetDataLayerInstance().GetValueAsDateTime(command);
            return endOfCurrentFiscalYear;
        }

        public DateTime GetStartOfLastFiscalYear()
        {
            var command = new DataLayerCommand(
                "SELECT MIN(T1.F_RefDate) " +
                "FROM OACP T0 " +
                "JOIN OFPR T1 " +
                "ON T0.PeriodCat = T1.Category " +
                "WHERE T0.FinancYear = @PreviousFinanceYear");

            command.AddParameter("@PreviousFinanceYear", GetPreviousFicalYear(), DateTimeParameterOptions.IgnoreTimePartWhenBuildingQuery);

            var startOfPreviousFiscalYear = _context.GetDataLayerInstance().GetValueAsDateTime(command);
            return startOfPreviousFiscalYear;
        }

        public DateTime GetEndOfLastFiscalYear()
        {
            var command = new DataLayerCommand(
                "SELECT MAX(T1.T_RefDate) " +
                "FROM OACP T0 " +
                "JOIN OFPR T1 " +
                "ON T0.PeriodCat = T1.Category " +
                "WHERE T0.FinancYear = @PreviousFinanceYear");

            command.AddParameter("@PreviousFinanceYear", GetPreviousFicalYear(), DateTimeParameterOptions.IgnoreTimePartWhenBuildingQuery);

            var endOfPreviousFiscalYear = _context.GetDataLayerInstance().GetValueAsDateTime(command);
            return endOfPreviousFiscalYear;
        }

        /// <summary>
        /// Uses today's date, so a year whose FinancYear lies in the future does not count as
        /// current yet.
        /// </summary>
        private DateTime GetCurrentFiscalYear()
        {
            var command = new DataLayerCommand(
                "SELECT MAX(FinancYear) " +
                "FROM OACP " +
                "WHERE FinancYear <= @Today");
            command.AddParameter("@Today", DateTime.Today, DateTimeParameterOptions.IgnoreTimePartWhenBuildingQuery);

            var currentFiscalYear = _context.GetDataLayerInstance().GetValueAsDateTime(command);
            return currentFiscalYear;
        }

        /// <summary>
        /// Looks up the current year again, then takes the greatest FinancYear strictly below it.
        /// </summary>
        private DateTime GetPreviousFicalYear()
        {
            var currentFiscalYear = GetCurrentFiscalYear();

            var command = new DataLayerCommand(
                "SELECT MAX(FinancYear) " +
                "FROM OACP " +
                "WHERE FinancYear < @CurrentFinanceYear");
            command.AddParameter("@CurrentFinanceYear", currentFiscalYear, DateTimeParameterOptions.IgnoreTimePartWhenBuildingQuery);

            var previousFiscalYear = _context.GetDataLayerInstance().GetValueAsDateTime(command);
            return previousFiscalYear;
        }
    }
}
