/*
 * A data contract for a customer record with address, country, parent customer and SAP-related
 * fields. CountryId, ParentCustomerId and SapDatabase are nullable ints, so a missing value stays
 * distinct from zero. Id is a plain int and defaults to 0.
 */
using System;
using System.Runtime.Serialization;

namespace SBO.AddonLogic.Model
{
    [DataContract]
    internal class PortalCustomerResponseDto{
         // Generated from:	/Customers/[CustomerId] (GET Request) on 2015-09-08
        [DataMember]
        public string Address {get;set;}
    
        [DataMember]
        public string City {get;set;}
    
        [DataMember]
        public Nullable<int> CountryId {get;set;}
    
        [DataMember]
        public string Details {get;set;}
    
        [DataMember]
        public int Id {get;set;}
    
        [DataMember]
        public string Name {get;set;}
    
        [DataMember]
        public Nullable<int> ParentCustomerId {get;set;}
    
        [DataMember]
        public Nullable<int> SapDatabase {get;set;}
    
        [DataMember]
        public string SapId {get;set;}
    
        [DataMember]
        public string ZipCode {get;set;}

        /// <summary>
        /// Copies each argument into its property unchanged, including nulls in the nullable ids.
        /// </summary>
        public PortalCustomerResponseDto(string address, string city, Nullable<int> countryId, string details, int id,
            string name, Nullable<int> parentCustomerId, Nullable<int> sapDatabase, string sapId, string zipCode)
        {
            Address = address;
            City = city;
            CountryId = countryId;
            Details = details;
            Id = id;
            Name = name;
            ParentCustomerId = parentCustomerId;
            SapDatabase = sapDatabase;
            SapId = sapId;
            ZipCode = zipCode;
        }

        /// <summary>
        /// Leaves Id at 0 and every other member null.
        /// </summary>
        public PortalCustomerResponseDto()
        {
        }
    
	}
}
