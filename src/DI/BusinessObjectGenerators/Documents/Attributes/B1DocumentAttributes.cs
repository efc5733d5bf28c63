/*
 * Four property classes each tie a value to one document property-type enum: header, additional
 * expenses, lines or special lines. Each stores that enum as an integer, together with a validate
 * flag. All but the special-lines class also store a user-field id, which defaults to an empty
 * string.
 */
using System;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Documents.Attributes
{

    public class B1DocumentProperty : B1BusinessObjectProperty
    {
        public B1DocumentProperty(B1DocumentPropertyType propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            // Convert.ToInt32 yields the enum's underlying number. The validator compares
            // TypeAsInteger against (int) casts of the same enum members, such as CardCode or
            // ItemCode.
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }

    public class B1DocumentPropertyAdditionalExpenses : B1BusinessObjectProperty
    {
        public B1DocumentPropertyAdditionalExpenses(B1DocumentPropertyTypeAdditionalExpenses propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }

    public class B1DocumentPropertyLines : B1BusinessObjectProperty
    {
        public B1DocumentPropertyLines(B1DocumentPropertyTypeLines propertyType, bool validate = true, string udfUid = "")
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
            UdfUid = udfUid;
        }
    }

    public class B1DocumentPropertySpecialLines : B1BusinessObjectProperty
    {
        /// <summary>
        /// Unlike the other three constructors, this one takes no udfUid, so UdfUid is never
        /// assigned here.
        /// </summary>
        public B1DocumentPropertySpecialLines(B1DocumentPropertyTypeSpecialLines propertyType, bool validate = true)
        {
            Validate = validate;
            TypeAsInteger = Convert.ToInt32(propertyType);
        }
    }
}
