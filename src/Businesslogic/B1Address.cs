/*
 * Holds one address as plain strings, which AddressFunctions.GetAddressAsString writes into an
 * address format.
 */
using System;

namespace SBO.Businesslogic
{
    public class B1Address
    {
        /// <summary>
        /// Kept for callers without a street number; StreetNo is left null by this constructor.
        /// </summary>
        [Obsolete("Use other constructor")]
        public B1Address(string street, string city, string zipCode, string county, string stateCode, string countryCode, string block)
        {
            Street = street;
            City = city;
            ZipCode = zipCode;
            County = county;
            StateCode = stateCode;
            CountryCode = countryCode;
            Block = block;
        }

        public B1Address(string street, string streetNo, string city, string zipCode, string county, string stateCode, string countryCode, string block)
        {
            Street = street;
            StreetNo = streetNo;
            City = city;
            ZipCode = zipCode;
            County = county;
            StateCode = stateCode;
            CountryCode = countryCode;
            Block = block;
        }

        /// <summary>
        /// Street and StreetNo are get-only and the other parts have private setters, so an
        /// instance is fixed once constructed.
        /// </summary>
        public string Street { get; }

        public string StreetNo { get; }

        public string City
        {
            get; 
            private set;
        }

        public string ZipCode
        {
            get; 
            private set;
        }

        public string County
        {
            get; 
            private set;
        }

        public string StateCode
        {
            get; 
            private set;
        }

        public string CountryCode
        {
            get; 
            private set;
        }

        public string Block
        {
            get; 
            private set;
        }
    }
}
