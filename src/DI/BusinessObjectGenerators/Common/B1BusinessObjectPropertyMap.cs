/*
 * Pairs a reflected PropertyInfo with what is needed to read it and decide where it goes: the
 * property type enum value as an integer, its B1BusinessObjectPropertyInformation, a user-defined
 * field id, the value type and the validation flag.
 */
using System.Reflection;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal class B1BusinessObjectPropertyMap : IB1BusinessObjectPropertyMap
    {
        public B1BusinessObjectPropertyMap(PropertyInfo propertyInfo, int propertyType, B1BusinessObjectPropertyInformation b1BusinessObjectPropertyInformation, string udfUid, B1ValueType valueType, bool validate)
        {
            PropertyInfo = propertyInfo;
            B1BusinessObjectPropertyInformation = b1BusinessObjectPropertyInformation;
            TypeAsInteger = propertyType;
            UdfUid = udfUid;
            ValueType = valueType;
            Validate = validate;
        }
        public PropertyInfo PropertyInfo { get; set; }
        public B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; set; }
        public string UdfUid { get; private set; }
        public B1ValueType ValueType { get; private set; }
        public int TypeAsInteger { get; private set; }
        public bool Validate { get; private set; }

        /// <summary>
        /// Combines the type number, the value type and the property information's own ToString
        /// text.
        /// </summary>
        public override string ToString()
        {
            return TypeAsInteger + " - " + ValueType + " - " + B1BusinessObjectPropertyInformation;
        }
    }
}
