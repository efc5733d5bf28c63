/*
 * Caches all countries from OCRY in a dictionary keyed by upper-cased country code, and loads it
 * on first use. Lookups by code upper-case the argument, so they ignore case. GetCodeFromName does
 * a linear search that also ignores case. Refresh replaces the cache with a fresh load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;

namespace SBO.Businesslogic
{
    public static class CountryHelper
    {
        private static Dictionary<string, B1Country> _cachedCountries;

        public static  Dictionary<string, B1Country> GetCountries()
        {
            return _cachedCountries ?? (_cachedCountries = GetFromDatabase());
        }

        /// <summary>
        /// Reloads at once and replaces the whole dictionary, rather than clearing it and loading
        /// again on the next access.
        /// </summary>
        public static void Refresh()
        {
            _cachedCountries = GetFromDatabase();
        }

        public static string GetNameFromCode(string code)
        {
	        var country = GetB1CountryFromCode(code);
			return country == null ? null : country.Name;
        }
		
        /// <summary>
        /// Returns the code of the first country whose name matches regardless of case, or null.
        /// </summary>
        public static string GetCodeFromName(string name)
        {
            var country = GetCountries().Values.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            return country == null ? null : country.Code;
        }

	    public static B1Country GetB1CountryFromCode(string code)
	    {
			Dictionary<string, B1Country> countries = GetCountries();  
			// code must not be null, because calling ToUpperInvariant on null throws a
			// NullReferenceException. An unknown code returns null.
			return countries.ContainsKey(code.ToUpperInvariant()) == false ? null : countries[code.ToUpperInvariant()];
	    }

	    private static Dictionary<string, B1Country> GetFromDatabase()
        {
            string query = string.Format(@"SELECT Code, Name, IsEC, AddrFormat, TaxIdDigts FROM {0}", "OCRY");
            Dictionary<string, B1Country> countryObjects = new Dictionary<string, B1Country>();
            using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query))
            {
                foreach (var row in reader.Rows)
                {
                    // Dictionary.Add throws if two rows share a code after upper-casing. The
                    // B1Country keeps the code in its original case, and IsEC is true only for
                    // "Y".
                    countryObjects.Add(row.GetValueAsString("Code").ToUpperInvariant(), new B1Country(row.GetValueAsString("Code"), row.GetValueAsString("Name"), row.GetValueAsString("IsEC") == "Y", row.GetValueAsInteger("AddrFormat"), row.GetValueAsInteger("TaxIdDigts")));
                }
            }
            GC.Collect();
            return countryObjects;
        }
    }
}
