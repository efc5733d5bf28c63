/*
 * Marks a business partner header property by storing its B1BusinessPartnerPropertyType as an
 * integer, along with a validate flag and an optional UdfUid.
 */
using System;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes
{
    public class B1BusinessPartnerProperty: B1BusinessObjectProperty
	{
		public B1BusinessPartnerProperty(B1BusinessPartnerPropertyType propertyType, bool validate = true, string udfUid = "")
		{
			Validate = validate;
			TypeAsInteger = Convert.ToInt32(propertyType);
			UdfUid = udfUid;
		}
	}
}
