/*
 * Descriptors that tag a business-object member with an item property type (header, price list row
 * or warehouse row), a validate flag and a UDF uid, storing each on the shared base.
 */
using System;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Item.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Item.Attributes
{
    public class B1ItemProperty : B1BusinessObjectProperty
    {
        public B1ItemProperty(B1ItemPropertyType propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // Convert.ToInt32 gives the enum's underlying number, which validators compare with
            // casts such as (int)B1ItemPropertyType.Supplier.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }

    public class B1ItemPropertyPricelist : B1BusinessObjectProperty
    {
        public B1ItemPropertyPricelist(B1ItemPropertyTypePricelist propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // Holds a price list enum value, so it is matched only against price row maps, not
            // header ones.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }

    public class B1ItemPropertyWarehouse : B1BusinessObjectProperty
    {
        public B1ItemPropertyWarehouse(B1ItemPropertyTypeWarehouse propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // Holds a warehouse enum value, matched only within warehouse row maps.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }
}
