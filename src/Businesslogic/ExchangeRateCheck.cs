using SBO.DataAccess;
using System;

namespace SBO.Businesslogic
{
    /// <summary>Utility for checking the exchange rate of a given day</summary>
    public static class ExchangeRateCheck
    {
        /// <summary>Method to check if the "Systemkursen" for a given day exist. Returns false if missing.</summary>
        /// <param name="date">The date to check the exchange rate for</param>
        /// <returns>True if the rate exists or the system currency is the local currency</returns>
        public static bool SystemCurrencyRateCheck(DateTime date)
        {
            B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();
            string localCurrency = companyInfo.LocalCurrency;
            string systemCurrency = companyInfo.SystemCurrency;
            // When the system and local currency are the same, no rate row is needed, so the check
            // passes.
            if (systemCurrency == localCurrency)
            {
                return true;
            }
            return CurrencyRateCheck(date, systemCurrency);
        }

        /// <summary>Method to check if the exchange rate of the given currency for a given day exist. Returns false if missing.</summary>
        /// <param name="date">The date to check the exchange rate for</param>
        /// <param name="currency">The currency to check</param>
        /// <returns>True if the rate exists</returns>
        public static bool CurrencyRateCheck(DateTime date, string currency)
        {
            DataLayerCommand dataLayerCommand = new DataLayerCommand("SELECT COUNT(*) FROM ORTT T0 WHERE T0.RateDate = @Date AND T0.Currency = @Currency");
            // The date is matched with its time part ignored, so any time on the same day finds
            // the row.
            dataLayerCommand.AddParameter("@Date", date, DateTimeParameterOptions.TimeIsIgnored);
            dataLayerCommand.AddParameter("@Currency", currency);
            IDataLayerInstance dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // Any count other than zero means a rate row exists for that currency and date.
            return dataLayer.GetValueAsInteger(dataLayerCommand) != 0;
        }
    }
}
