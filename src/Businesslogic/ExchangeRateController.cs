/*
 * Finds which currency/day pairs have no exchange rate row in ORTT. GetMissingRates sorts the
 * requested entries into currencies unknown to OCRN, dates before the SQL Server minimum, and
 * entries that can be checked. It then asks GetFromDatabase which checkable pairs already exist
 * and subtracts those. Entries for the local currency, with a blank currency, or dated
 * DateTime.MinValue are never checked. Both queries use the data layer of the IConnectionContext
 * passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public class ExchangeRateController
    {
        private readonly IConnectionContext _connectionContext;
        /// <summary>
        /// Entries whose currency equals this code exactly are skipped, since no rate is looked up
        /// for it.
        /// </summary>
        private readonly string _localCurrency;

        public ExchangeRateController(IConnectionContext connectionContext, string localCurrency)
        {
            _connectionContext = connectionContext;
            _localCurrency = localCurrency;
        }

        public MissingRatesResult GetMissingRates(IEnumerable<CurrencyRateCheckEntry> currencyEntries)
        {
            // Reuses the input when it is already an array, so the sequence is enumerated only
            // once.
            var currencyEntriesArray = currencyEntries as CurrencyRateCheckEntry[] ?? currencyEntries.ToArray();

            var currenciesInSystem = GetAllCurrencies();
            // Each currency missing from OCRN is listed once; List.Contains compares the codes
            // case-sensitively.
            var invalidCurrencies = currencyEntriesArray
                .Where(x => !currenciesInSystem.Contains(x.Currency))
                .Select(x => x.Currency)
                .Distinct()
                .ToList();

            // SqlDateTime.MinValue is 1 January 1753; each earlier date is reported once.
            var invalidDates = currencyEntriesArray.Where(x => x.Date < System.Data.SqlTypes.SqlDateTime.MinValue.Value).Select(x => x.Date).Distinct().ToList();

            // Distinct uses entry equality, so a repeated currency/day pair is checked only once.
            var validEntries = currencyEntriesArray
                .Where(x => (!string.IsNullOrWhiteSpace(x.Currency) && x.Currency != _localCurrency && currenciesInSystem.Contains(x.Currency)) && (x.Date != DateTime.MinValue)).Distinct()
                .ToList();

            // With nothing left to check, no query is run, and only the invalid currencies and
            // dates found above are returned.
            if (validEntries.Count == 0)
            {
                return new MissingRatesResult(new List<CurrencyRateCheckEntry>(), invalidCurrencies, invalidDates);
            }

            var allDatesToCheck = validEntries.Select(x => x.Date.Date).Distinct().ToList();
            var allCurrenciesToCheck = validEntries.Select(x => x.Currency).Distinct().ToList();

            var alreadyFoundEntries = GetFromDatabase(allDatesToCheck, allCurrenciesToCheck);

            // Except uses entry equality, so an entry counts as found only when both its code and
            // its day match a returned row. For example, EUR requested for two days with one
            // stored row leaves one missing entry.
            var result = validEntries.Except(alreadyFoundEntries).ToList();

            return new MissingRatesResult(result, invalidCurrencies, invalidDates);
        }

        private List<string> GetAllCurrencies()
        {
            return _connectionContext.GetDataLayerInstance().GetListOfStrings("SELECT CurrCode FROM OCRN");
        }
        
        /// <summary>
        /// Builds one query restricted to all the given days and all the given currencies. The rows
        /// can include pairs nobody asked for, such as a requested currency on another requested
        /// day; the caller's Except ignores them.
        /// </summary>
        private List<CurrencyRateCheckEntry> GetFromDatabase(List<DateTime> allDatesToCheck, List<string> allCurrenciesToCheck)
        {
            var command = new DataLayerCommand(string.Empty);

            var queryBuilder = new StringBuilder();
            queryBuilder.AppendFormat(" SELECT ");
            queryBuilder.AppendFormat(" DISTINCT ");
            queryBuilder.AppendFormat(" T0.Currency, ");
            queryBuilder.AppendFormat(" T0.RateDate ");
            queryBuilder.AppendFormat(" FROM ORTT T0");
            // "1=1" lets every later condition start with AND.
            queryBuilder.AppendFormat(" WHERE 1=1");

            // A single date is passed as a parameter without its time part; several dates are
            // written into an IN list as yyyyMMdd literals.
            if (allDatesToCheck.Count == 1)
            {
                queryBuilder.AppendFormat(" AND T0.RateDate = @Date");
                command.AddParameter("@Date", allDatesToCheck[0], DateTimeParameterOptions.IgnoreTimePartWhenBuildingQuery);
            }
            else
            {
                var splittedList = string.Join(",", allDatesToCheck.Select(x => $"N'{x.Date:yyyyMMdd}'"));
                queryBuilder.AppendFormat(" AND T0.RateDate IN (" + splittedList + ")");
            }

            if (allCurrenciesToCheck.Count == 1)
            {
                queryBuilder.AppendFormat(" AND UPPER(T0.Currency) = UPPER(@Currency)");
                command.AddParameter("@Currency", allCurrenciesToCheck[0]);
            }
            else
            {
                // Each currency gets its own numbered parameter, for example @Currency0 and
                // @Currency1 for two codes; both sides are upper-cased when compared.
                var parameterNames = new List<string>();
                for (var index = 0; index < allCurrenciesToCheck.Count; index++)
                {
                    var parameterName = "@Currency" + index;
                    parameterNames.Add("UPPER(" + parameterName + ")");
                    command.AddParameter(parameterName, allCurrenciesToCheck[index]);
                }

                var splittedList = string.Join(",", parameterNames);
                queryBuilder.AppendFormat(" AND UPPER(T0.Currency) IN (" + splittedList + ")");
            }

            // The text is assigned only now because the conditions above were still being
            // appended.
            command.CommandText = queryBuilder.ToString();

            var result = new List<CurrencyRateCheckEntry>();
            using (var reader = _connectionContext.GetDataLayerInstance().GetRecords(command))
            {
                foreach (var row in reader.Rows)
                {
                    // The constructor drops any time part of RateDate, so rows compare by day
                    // only.
                    result.Add(new CurrencyRateCheckEntry(row.GetValueAsString("Currency"), row.GetValueAsDateTime("RateDate")));
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Only GetMissingRates in this assembly creates it, and it keeps the lists it receives;
    /// HasIssues is true when any of them is non-empty.
    /// </summary>
    public class MissingRatesResult
    {
        public List<CurrencyRateCheckEntry> MissingRates { get; }
        public List<string> InvalidCurrencies { get; }
        public List<DateTime> InvalidDates { get; }

        public bool HasIssues => MissingRates.Count != 0 || InvalidCurrencies.Count != 0 || InvalidDates.Count != 0;

        internal MissingRatesResult(List<CurrencyRateCheckEntry> missingRates, List<string> invalidCurrencies, List<DateTime> invalidDates)
        {
            MissingRates = missingRates;
            InvalidCurrencies = invalidCurrencies;
            InvalidDates = invalidDates;
        }
    }
}
