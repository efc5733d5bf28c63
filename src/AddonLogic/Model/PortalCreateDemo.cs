/*
 * A data contract carrying installation number, product identifier, contact and address details,
 * and the selected partner and country ids. Every property is a public DataMember with a public
 * setter, so all ten take part in serialization. The full constructor fills all ten, and the
 * parameterless constructor leaves them at their defaults.
 */
using System.Runtime.Serialization;

namespace SBO.AddonLogic.Model
{
    [DataContract]
    internal class PortalCreateDemo
    {

        [DataMember]
        public string InstallationNumber { get; set; }

        [DataMember]
        public string ProductIdentifier { get; set; }
                
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string City { get; set; }
                
        [DataMember]
        public string ContactName { get; set; }
                
        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public string ContactEmail { get; set; }
                
        /// <summary>
        /// The partner and country selections are plain ints, so an unset selection is sent as 0
        /// rather than left out.
        /// </summary>
        [DataMember]
        public int SelectedPartnerId { get; set; }

        [DataMember]
        public int SelectedCountryId { get; set; }
                
        [DataMember]
        public string ZipCode { get; set; }

        /// <summary>
        /// Each parameter is copied unchanged into the property of the same name.
        /// </summary>
        public PortalCreateDemo(string installationNumber,
            string productIdentifier,
            string address,
            string city,
            string contactName,
            string companyName,
            string contactEmail,
            int selectedPartnerId,
            int selectedCountryId,
            string zipCode)
        {
            InstallationNumber = installationNumber;
            ProductIdentifier = productIdentifier;
            Address = address;
            City = city;
            ContactName = contactName;
            CompanyName = companyName;
            ContactEmail = contactEmail;
            SelectedPartnerId = selectedPartnerId;
            SelectedCountryId = selectedCountryId;
            ZipCode = zipCode;
        }

        /// <summary>
        /// Leaves every string null and both ids at 0.
        /// </summary>
        public PortalCreateDemo()
        {
        }
        
    }
}
