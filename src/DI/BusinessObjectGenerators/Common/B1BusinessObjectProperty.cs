/*
 * Attribute holding the settings for one mapped property: its type as an integer value of a
 * property type enum, an optional user-defined field id, a validation flag and an optional
 * property information record.
 */
using System;
using SAPbobsCOM;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    public class B1BusinessObjectProperty : Attribute
    {
        /// <summary>
        /// The enum value is stored as an int so one attribute class can serve every property type
        /// enum.
        /// </summary>
        protected internal int TypeAsInteger { get; protected set; }
        public string UdfUid { get; protected set; }
        public bool Validate { get; set; }
        internal B1BusinessObjectPropertyInformation B1BusinessObjectPropertyInformation { get; set; }

        internal B1BusinessObjectProperty()
        {
        }

        internal B1BusinessObjectProperty(int typeAsInteger, string udfUid, bool validate, B1BusinessObjectPropertyInformation b1BusinessObjectPropertyInformation = null)
        {
            TypeAsInteger = typeAsInteger;
            UdfUid = udfUid;
            Validate = validate;
            B1BusinessObjectPropertyInformation = b1BusinessObjectPropertyInformation;
        }
    }
}
