/*
 * Checks a federal tax ID by matching its prefix against the country table from CountryHelper and
 * comparing the length of what follows with that country's expected digit count.
 */
using System;
using System.Linq;

namespace SBO.Businesslogic.Control
{
    public static class FederalTaxIdController
    {
        #region CheckFederalTaxId

        public static bool CheckIfFederalTaxIdIsValid(string federalTaxId)
        {

            bool returnValue = false;

         

            var countries = CountryHelper.GetCountries();
            
            // Keys are upper-cased before matching, so the ID's prefix must itself be upper case;
            // the first matching key wins.
            var countryKey = countries.Keys.FirstOrDefault(x => federalTaxId.StartsWith(x.ToUpperInvariant()));
            
            // Only the length after the prefix is compared: with key "AB" expecting 9,
            // "AB123456789" passes.
            if ((!String.IsNullOrEmpty(countryKey)) && (federalTaxId.Substring(countryKey.Length).Length == countries[countryKey].NumberOfDigitsForTaxId))
            {
                returnValue = true;
            }

            return returnValue;
        }

        #endregion
    }
}
