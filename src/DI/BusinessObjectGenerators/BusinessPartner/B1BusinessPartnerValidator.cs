/*
 * Collects validation errors for a business partner object by checking its header properties and
 * then each address and contact person row. Validate first builds the header property maps from
 * the object. Every private step then reads those maps and the object through the base class
 * members, not through the parameter, so that call must come first. Each property gets a data
 * length check. A property flagged Validate that also has both a linked table and a linked field
 * is checked against the database as well. Row prefixes such as "Address 2" tell the rows apart in
 * the messages.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner
{
    public class B1BusinessPartnerValidator: B1BusinessObjectValidator
	{
		public override IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject)
		{
		    SetHeaderPropertyMaps(businessObject, typeof(B1BusinessPartnerPropertyType));

			List<BusinessObjectValidationError> result = new List<BusinessObjectValidationError>();

			// All three steps append to the same list, so the errors come out header first, then
			// addresses, then contact persons.
			ValidateHeader(ref result);
			ValidateAddresses(ref result);
			ValidateContactPersons(ref result);

			return result;
		}

		private void ValidateHeader(ref List<BusinessObjectValidationError> result)
		{
			foreach (var propertyMap in HeaderPropertyMaps)
			{
				B1BusinessObjectValidatorHelper.ValidateDataLenghts("Header", BusinessObject, propertyMap, ref result);

				if (propertyMap.Validate && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
				{
					// The map keeps its enum as an integer, so it is cast back here to choose
					// which check to run.
					B1BusinessPartnerPropertyType businessPartnerPropertyType = (B1BusinessPartnerPropertyType)propertyMap.TypeAsInteger;

                    // ChannelBp and FatherCard are checked as existing card codes with no card
                    // type filter. Every other linked header field goes through
                    // ValidateDynamicData.
                    if ((businessPartnerPropertyType == B1BusinessPartnerPropertyType.ChannelBp) || (businessPartnerPropertyType == B1BusinessPartnerPropertyType.FatherCard))
					{
						CommonValidator.ValidateCardCodeExist("Header", propertyMap, BusinessObject, CardCodeFilter.None, ref result);
					}
					else
					{
						CommonValidator.ValidateDynamicData("Header", propertyMap, BusinessObject, ref result);
					}
				}
			}
		}
		
		private void ValidateAddresses(ref List<BusinessObjectValidationError> result)
		{
            B1BusinessObjectPropertyMap addressPropertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1BusinessPartnerPropertyType.Addresses);

			// If no Addresses entry exists among the header maps, no rows are checked and nothing
			// is added. A null list is handled the same way, and an empty list loops zero times.
			if (addressPropertyMap == null)
			{
				return;
			}

            IList addressValue = B1BusinessObjectController.GetValueAsList(addressPropertyMap, BusinessObject);

			if (addressValue == null)
			{
				return;
			}

            // The address property maps are built once and reused for every row.
            List<IB1BusinessObjectPropertyMap> addressPropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(addressPropertyMap, typeof(B1BusinessPartnerPropertyTypeAddress), true).ToList();
			// Row numbers start at 1, so the first row's errors carry the prefix "Address 1".
			int i = 1;

            foreach (IB1BusinessObject addressObject in addressValue)
			{
				string prefix = $"Address {i}";

				foreach (var propertyMap in addressPropertyMaps)
				{
					B1BusinessObjectValidatorHelper.ValidateDataLenghts(prefix, addressObject, propertyMap, ref result);

					// Unlike the header, address fields never use the card code check; every
					// linked field goes through ValidateDynamicData.
					if (propertyMap.Validate && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
					{
						CommonValidator.ValidateDynamicData(prefix, propertyMap, addressObject, ref result);
					}
				}

				i++;
			}
		}

		private void ValidateContactPersons(ref List<BusinessObjectValidationError> result)
		{
            // This follows the same flow as the addresses, keyed on the ContactPersons entry and
            // using the prefix "ContactPerson n".
            B1BusinessObjectPropertyMap contactPersonPropertyMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1BusinessPartnerPropertyType.ContactPersons);

			if (contactPersonPropertyMap == null)
			{
				return;
			}

            IList contactPersonValue = B1BusinessObjectController.GetValueAsList(contactPersonPropertyMap, BusinessObject);

			if (contactPersonValue == null)
			{
				return;
			}

            List<IB1BusinessObjectPropertyMap> contactPersonPropertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(contactPersonPropertyMap, typeof(B1BusinessPartnerPropertyTypeContactPerson), true).ToList();
			int i = 1;

            foreach (IB1BusinessObject contactPerson in contactPersonValue)
			{
				string prefix = $"ContactPerson {i}";

				foreach (var propertyMap in contactPersonPropertyMaps)
				{
					B1BusinessObjectValidatorHelper.ValidateDataLenghts(prefix, contactPerson, propertyMap, ref result);

					if (propertyMap.Validate && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) && !string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
					{
						CommonValidator.ValidateDynamicData(prefix, propertyMap, contactPerson, ref result);
					}
				}

				i++;
			}
		}
	}
}
