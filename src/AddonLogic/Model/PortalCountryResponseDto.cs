/*
 * A data contract for one country, with a numeric Id, an Iso2 code and a Name, each marked as a
 * DataMember.
 */
using System.Runtime.Serialization;

namespace SBO.AddonLogic.Model
{
    [DataContract]
    internal class PortalCountryResponseDto
    {
        /// <summary>
        /// Leaves Id at 0 and both strings null until they are set.
        /// </summary>
        public PortalCountryResponseDto()
        {
        }

        public PortalCountryResponseDto(int id, string iso2, string name)
        {
            this.Id = id;
            this.Iso2 = iso2;
            this.Name = name;
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Iso2 { get; set; }

        [DataMember]
        public string Name { get; set; }

        // Generated from:	/Vendors/[VendorId]/Countries (GET Request) on 2015-09-08
    }
}
