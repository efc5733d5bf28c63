/*
 * Marks a business partner address property by storing its B1BusinessPartnerPropertyTypeAddress as
 * an integer, along with a validate flag (default true) and an optional UdfUid.
 */
using System;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes
{
    public class B1BusinessPartnerPropertyAddress: B1BusinessObjectProperty
	{
		public B1BusinessPartnerPropertyAddress(B1BusinessPartnerPropertyTypeAddress propertyType, bool validate = true, string udfUid = "")
		{
			Validate = validate;
			TypeAsInteger = Convert.ToInt32(propertyType);
			UdfUid = udfUid;
		}
	}
}
