/*
 * A data contract wrapper that serializes a list of country DTOs as its single Countries member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SBO.AddonLogic.Model
{
    [DataContract]
    internal class PortalCountriesCollection
    {
        // Generated from:
        //	/Vendors/[VendorId]/Countries (GET Request) on 2015-09-08

        public PortalCountriesCollection()
        {
            
        }

        /// <summary>
        /// Keeps a reference to the given list rather than a copy; the parameterless constructor
        /// leaves Countries null.
        /// </summary>
        public PortalCountriesCollection(List<PortalCountryResponseDto> countryResponseDtos)
        {
            this.Countries = countryResponseDtos;
        }

        [DataMember]
        public List<PortalCountryResponseDto> Countries { get; set; }
    }
}
