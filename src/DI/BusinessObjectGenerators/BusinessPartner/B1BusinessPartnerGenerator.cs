/*
 * Fills an SAP Business One DI business partner from an IB1BusinessObject and adds it to the
 * company database. GetBusinessObject takes the template object and drops sub-objects cached for
 * the previous partner. It builds the header property maps once if none are cached, then copies
 * header values, the address list and the contact person list through reflection-driven map
 * entries. Add calls GetBusinessObject, turns a nonzero DI return code into an exception, and in
 * every case clears SapObject and the cached sub-objects. The address, contact and user-field
 * collections are fetched lazily and cached, so each is read from SapObject once per partner.
 */
using System;
using System.Linq;
using SAPbobsCOM;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;
using BPAddresses = SAPbobsCOM.BPAddresses;
using ContactEmployees = SAPbobsCOM.ContactEmployees;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner
{
    /// <summary>
    /// Doing simple initialization on objects via SAP UI is allot slower than doing it via code (DI)
    /// This is an implementation for initializing Business Partner on creating of an object using DI
    /// </summary>
    public class B1BusinessPartnerGenerator : B1BusinessObjectGenerator<IBusinessPartners>
    {

        /// <summary>
        /// Passes the header enum type to the base class, which uses it to build the property maps
        /// before a batch add.
        /// </summary>
        public B1BusinessPartnerGenerator() : base (typeof(B1BusinessPartnerPropertyType))
        {}

        /// <summary>
        /// Any failure, including a nonzero DI return code, is rethrown wrapped in an exception
        /// whose message contains the inner message, so the base batch Add records it as a failure
        /// for this object.
        /// </summary>
        public override void Add(IB1BusinessObject businessObject)
        {
            try
            {
                SapObject = GetBusinessObject(businessObject);

                // The DI Add returns 0 on success; any other value becomes an exception carrying
                // GetLastError's ErrorNumberAndDescription.
                if (SapObject.Add() != 0)
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error generating document with BusinessObjectGenerator ({0})", ex.Message), ex);    
            }
            finally
            {
                // Runs on success and failure alike, so no reference to this partner's DI object
                // or its sub-objects survives into the next Add; GC.Collect then forces a
                // collection right away.
                SapObject = null;
                ClearCachedSubObjects();
                GC.Collect();
            }
        }

        /// <summary>
        /// Must run whenever SapObject changes, because the cached collections belong to the object
        /// they were read from. Without clearing them, the next partner's addresses, contacts and
        /// user fields would be written to the old object.
        /// </summary>
        private void ClearCachedSubObjects()
        {
            _addressObject = null;
            _addressUdfFieldsObject = null;
            _contactPersonObject = null;
            _contactPersonUdfFieldsObject = null;
            _headerUdfFieldsObject = null;
        }

        public override IBusinessPartners GetBusinessObject(IB1BusinessObject businessObject)
        {
            BusinessObject = businessObject;
            SapObject = B1BusinessObjects.BusinessPartners.TemplateObject;
            ClearCachedSubObjects();

            // Maps are built from this object's type only when none are cached. The base batch Add
            // sets them beforehand and clears them afterwards, while single calls keep them until
            // RefreshCache.
            if (HeaderPropertyMaps == null)
            {
                var type = businessObject.GetType();
                var properties = B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(typeof(B1BusinessPartnerPropertyType));
                var maps = B1BusinessObjectController.GetPropertyMaps(type, properties, typeof(B1BusinessPartnerPropertyType), true);
                HeaderPropertyMaps = maps;
            }

            // The header goes first, then the two line collections; SetHeaderData skips the
            // Address and Person maps, so those lists are written only by their own methods.
            SetHeaderData();
            SetAddressData();
            SetContactPersonData();

            return SapObject;
        }

        /// <summary>
        /// Reads the list behind the Person map entry and writes each element to its own contact
        /// line. It returns without change when there is no Person map or the property gives no
        /// list.
        /// </summary>
        private void SetContactPersonData()
        {
            var orderLinesMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1BusinessPartnerPropertyType.Person);
            if (orderLinesMap == null) { return; }
            var list = B1BusinessObjectController.GetValueAsList(orderLinesMap, BusinessObject);
            if (list == null) { return; }

            var contactPersonMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(orderLinesMap, typeof(B1BusinessPartnerPropertyTypeContactPerson), true).ToList();

            var firstContactPerson = true;
            foreach (IB1BusinessObject orderLine in list)
            {
                // The first element is written to the line the collection starts with; each later
                // element first calls Add so its values land on a new line instead of overwriting
                // the previous contact. With three contacts, Add is called twice.
                if (firstContactPerson) { firstContactPerson = false; } else { ((IContactEmployees)GetContactPersonObject()).Add(); }
                foreach (var orderLineMap in contactPersonMaps)
                {
                    // User-defined field maps go to the contact's user fields, and all other maps
                    // go to the contact line itself.
                    if (orderLineMap.TypeAsInteger == (int)B1BusinessPartnerPropertyTypeContactPerson.UserDefinedField)
                    {
                        B1BusinessObjectController.SetUdfViaReflection(orderLine, orderLineMap, GetContactPersonUdfFieldsObject());
                    }
                    else
                    {
                        B1BusinessObjectController.SetPropertyViaReflection(orderLine, orderLineMap, GetContactPersonObject());
                    }
                }
            }
        }

        private Fields _contactPersonUdfFieldsObject;
        private Fields GetContactPersonUdfFieldsObject()
        {
            return _contactPersonUdfFieldsObject ?? (_contactPersonUdfFieldsObject = ((IUserFields)((IContactEmployees)GetContactPersonObject()).UserFields).Fields);
        }

        private ContactEmployees _contactPersonObject;
        private ContactEmployees GetContactPersonObject()
        {
            return _contactPersonObject ?? (_contactPersonObject = SapObject.ContactEmployees);
        }

        /// <summary>
        /// Same pattern as SetContactPersonData, applied to the Address map entry and the partner's
        /// address collection.
        /// </summary>
        private void SetAddressData()
        {
            var orderLinesMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1BusinessPartnerPropertyType.Address);
            if (orderLinesMap == null) { return; }
            var list = B1BusinessObjectController.GetValueAsList(orderLinesMap, BusinessObject);
            if (list == null) { return; }

            var addressMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(orderLinesMap, typeof(B1BusinessPartnerPropertyTypeAddress), true).ToList();

            var firstAddress = true;
            foreach (IB1BusinessObject orderLine in list)
            {
                if (firstAddress) { firstAddress = false; } else { ((IBPAddresses) GetAddressObject()).Add(); }
                foreach (var orderLineMap in addressMaps)
                {
                    if (orderLineMap.TypeAsInteger == (int)B1BusinessPartnerPropertyTypeAddress.UserDefinedField)
                    {
                        B1BusinessObjectController.SetUdfViaReflection(orderLine, orderLineMap, GetAddressUdfFieldsObject());
                    }
                    else
                    {
                        B1BusinessObjectController.SetPropertyViaReflection(orderLine, orderLineMap, GetAddressObject());
                    }
                }
            }
        }

        private Fields _addressUdfFieldsObject;
        private Fields GetAddressUdfFieldsObject()
        {
            return _addressUdfFieldsObject ?? (_addressUdfFieldsObject = ((IUserFields) ((IBPAddresses)GetAddressObject()).UserFields).Fields);
        }

        private BPAddresses _addressObject;
        private BPAddresses GetAddressObject()
        {
            return _addressObject ?? (_addressObject = SapObject.Addresses);
        }

        /// <summary>
        /// Walks every header map: Address and Person are left to their own methods, user-defined
        /// fields go to the header's user fields, and any other type is set directly on SapObject
        /// by reflection.
        /// </summary>
        private void SetHeaderData()
        {
            foreach (var map in HeaderPropertyMaps)
            {
                var type = (B1BusinessPartnerPropertyType)map.TypeAsInteger;
                switch (type)
                {
                    case B1BusinessPartnerPropertyType.Address:
                    case B1BusinessPartnerPropertyType.Person:
                    {
                        break; // -- Handled by here own functions
                    }
                    case B1BusinessPartnerPropertyType.UserDefinedField:
                    {
                        B1BusinessObjectController.SetUdfViaReflection(BusinessObject, map, GetHeaderUdfFieldsObject());
                        break;
                    }
                    default:
                    {
                        B1BusinessObjectController.SetPropertyViaReflection(BusinessObject, map, SapObject);
                        break;
                    }
                }
            }
        }


        private Fields _headerUdfFieldsObject;
        private Fields GetHeaderUdfFieldsObject()
        {
            // Cached until ClearCachedSubObjects, so only the first user-defined field of a
            // partner reads UserFields from SapObject.
            return _headerUdfFieldsObject ?? (_headerUdfFieldsObject = ((IUserFields) SapObject.UserFields).Fields);
        }
    }
}
