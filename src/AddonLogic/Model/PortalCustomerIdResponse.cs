using System.Runtime.Serialization;

namespace SBO.AddonLogic.Model
{

    /// <summary>
    /// Represent the portal's customer ID 
    /// </summary>
    [DataContract]
    internal class PortalCustomerIdResponse
    {
        // Generated from:	/Customers/[CustomerId] (GET Request) on 2016-04-17

        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Id is a string here, while PortalCustomerResponseDto uses an int id.
        /// </summary>
        public PortalCustomerIdResponse(string id)
        {
            Id = id;
        }

        public PortalCustomerIdResponse()
        {
            
        }
    }
}
