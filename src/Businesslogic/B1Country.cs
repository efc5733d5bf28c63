/*
 * Holds a country's code, name, EU flag, address format number and tax ID digit count, all set
 * only through its constructors.
 */
using System;

namespace SBO.Businesslogic
{
    public class B1Country
    {
        /// <summary>
        /// Marked obsolete, so callers get a compiler warning; this constructor sets
        /// NumberOfDigitsForTaxId to 0.
        /// </summary>
        [Obsolete("Contact PQT if you see this (candidate for deletion)")]
        public B1Country(string code, string name, bool isEu, int addressFormat)
        {
            Code = code;
            Name = name;
            IsEu = isEu;
            AddressFormat = addressFormat;
            NumberOfDigitsForTaxId = 0;
        }

        /// <summary>
        /// Only code in the same assembly can use this constructor and set a digit count.
        /// </summary>
        internal B1Country(string code, string name, bool isEu, int addressFormat, int numberOfDigitsForTaxId)
        {
            Code = code;
            Name = name;
            IsEu = isEu;
            AddressFormat = addressFormat;
            NumberOfDigitsForTaxId = numberOfDigitsForTaxId;
        }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public bool IsEu { get; private set; }

        public int AddressFormat { get; private set; }

        public int NumberOfDigitsForTaxId { get; private set; }
    }
}
