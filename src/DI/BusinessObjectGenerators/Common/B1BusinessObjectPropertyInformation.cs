/*
 * Attribute describing how a property corresponds to a DI property and database field: its value
 * type, maximum length, read-only and empty-value flags, and the table and field its value must
 * exist in.
 */
using System;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal class B1BusinessObjectPropertyInformation : Attribute
    {
        public string PropertyName { get; }
        public string FieldName { get; }
        public B1BusinessObjectPropertyValueType ValueType { get; }
        /// <summary>
        /// Defaults to -1 through the constructor; the length check in
        /// B1BusinessObjectValidatorHelper compares string lengths against this value.
        /// </summary>
        public int MaxLenght { get; }
        public bool ReadOnly { get; set; }
        public bool IgnoreEmptyValues { get; set; }
        /// <summary>
        /// CommonValidator.ValidateDynamicData joins LinkedTable and LinkedField into its SELECT
        /// and into its cache key.
        /// </summary>
        public string LinkedTable { get; set; }
        public string LinkedField { get; set; }

        public B1BusinessObjectPropertyInformation(string propertyName, string fieldName, B1BusinessObjectPropertyValueType valueType, int maxLenght = -1, bool readOnly = false, bool ignoreEmptyValues = false, string linkedTable = "", string linkedField = "")
        {
            PropertyName = propertyName;
            FieldName = fieldName;
            ValueType = valueType;
            MaxLenght = maxLenght;
            ReadOnly = readOnly;
            IgnoreEmptyValues = ignoreEmptyValues;
            LinkedTable = linkedTable;
            LinkedField = linkedField;
        }

        /// <summary>
        /// IgnoreEmptyValues is left out of this text.
        /// </summary>
        public override string ToString()
        {
            return "Property: " + PropertyName + " - Field: " + FieldName + " - ValueType: " + ValueType + " - MaxLenght: " +
                   MaxLenght + " - ReadOnly: " + ReadOnly + " - LinkedTable: " + LinkedTable + " - LinkedField: " +
                   LinkedField;
        }
    }
}
