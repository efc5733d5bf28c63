/*
 * Loads currency codes from OCRN into a static cache on first use and resolves currencies against
 * that list. Refresh reloads the list. The local and system currencies come from company info
 * instead of the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
// ReSharper disable ParameterTypeCanBeEnumerable.Global
// ReSharper disable EntityNameCapturedOnly.Global
// ReSharper disable MemberCanBeInternal

namespace SBO.Businesslogic
{
    public static class Currencies
    {
        /// <summary>
        /// Null until the first GetCurrencies or Refresh call, then kept until Refresh replaces it.
        /// </summary>
        private static List<B1Currency> _cachedCurrencies; 
        public static List<B1Currency> GetCurrencies()
        {
            return _cachedCurrencies ?? (_cachedCurrencies = GetFromDatabase());
        }

        private static List<B1Currency> GetFromDatabase()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfStrings("SELECT CurrCode FROM OCRN").Select(x => new B1Currency(x)).ToList();
        }

        public static B1Currency GetCurrencyFromString(string inputString)
        {
            // Picks the first cached currency whose code appears anywhere in the input, ignoring
            // case, so "100 EUR" matches EUR. Throws ArgumentException if no code matches.
            var sapCurrency = GetCurrencies().FirstOrDefault(currency => inputString.ToUpperInvariant().Contains(currency.CurrencyCode.ToUpperInvariant()));
            if (sapCurrency == null)
            {
                throw new ArgumentException("Unknown currency." , nameof(inputString));
            }

            return sapCurrency;
        }

        public static void Refresh()
        {
            _cachedCurrencies = GetFromDatabase();
        }

        public static B1Currency GetLocalCurrency()
        {
            return new B1Currency(B1CompanyInfo.GetCompanyInfo().LocalCurrency);
        }

        public static B1Currency GetSystemCurrency()
        {
            return new B1Currency(B1CompanyInfo.GetCompanyInfo().SystemCurrency);
        }
    }
}
