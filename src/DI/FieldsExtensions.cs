using SAPbobsCOM;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SBO.DI
{
    /// <summary>
    /// Extension methods on the DI API Fields collection; every name-based member adds the "U_"
    /// prefix before looking up the field, and values go through the IField conversions.
    /// </summary>
    public static class FieldsExtensions
    {
        // Only-Set
        public static void SetUdfValues(this Fields userFields, Dictionary<string, FieldValue> udfValues)
        {
            // Entries are written one at a time in dictionary order, so an exception on one field
            // leaves the earlier fields already set on the collection.
            foreach (var udfValue in udfValues)
            {
                // A key of "Status" and a key of "U_Status" both resolve to the same field, so
                // whichever comes later in the dictionary wins.
                string fieldName = AddPrefixIfMissing(udfValue.Key);
                // The FieldValue type decides which conversion is used, not the field's declared
                // database type, so a mismatch surfaces only when the DI API rejects the value.
                switch (udfValue.Value.Type)
                {
                    case FieldValueType.Integer:
                        userFields.Item(fieldName).SetValue(udfValue.Value.GetValueAsInteger());
                        break;
                    case FieldValueType.Double:
                        userFields.Item(fieldName).SetValue(udfValue.Value.GetValueAsDouble());
                        break;
                    // Decimal passes through double before being written, so digits beyond double
                    // precision are lost.
                    case FieldValueType.Decimal:
                        userFields.Item(fieldName).SetValue(udfValue.Value.GetValueAsDecimal());
                        break;
                    case FieldValueType.DateTime:
                        userFields.Item(fieldName).SetValue(udfValue.Value.GetValueAsDateTime());
                        break;
                    // Times are written as a DateTime built from the B1Time, matching how
                    // GetUdfValues reads time subtypes back.
                    case FieldValueType.B1Time:
                        userFields.Item(fieldName).SetValue(udfValue.Value.GetValueAsB1Time());
                        break;
                    // Booleans are stored as "Y" or "N", the only values GetValueAsBoolean
                    // recognises as a flag.
                    case FieldValueType.Boolean:
                        userFields.Item(fieldName).SetValue(udfValue.Value.GetValueAsBoolean());
                        break;
                    // Any type not listed here, including types added to FieldValueType later,
                    // falls back to the string form.
                    default:
                        userFields.Item(fieldName).SetValue(udfValue.Value.GetValueAsString());
                        break;
                }
            }
        }

        /// <summary>
        /// The prefix check ignores case, so "u_x" is kept as is while "x" becomes "U_x"; a null
        /// name throws a NullReferenceException here.
        /// </summary>
        private static string AddPrefixIfMissing(string field)
        {
            // "User" also starts with "U" but not "U_", so it becomes "U_User", while "U_User" is
            // left unchanged.
            if (!field.ToUpperInvariant().StartsWith("U_")) field = "U_" + field;
            return field;
        }

        // Get-All
        public static Dictionary<string, FieldValue> GetUdfValues(this Fields userFields)
        {
            // Keys are the names as the collection reports them, with the prefix, so the result
            // can be passed straight back to SetUdfValues.
            var result = new Dictionary<string, FieldValue>();
            // The loop reads by index, so field order in the result follows the collection; a
            // duplicate name would make Add throw.
            for (int i = 0; i < userFields.Count; i++)
            {
                var userField = userFields.Item(i);
                var name = userField.Name;
                var tType = userField.Type;
                switch (tType)
                {
                    case BoFieldTypes.db_Numeric:
                        // Numeric fields whose subtype is neither none nor time are skipped
                        // entirely and never appear in the result.
                        switch (userField.SubType)
                        {
                            case BoFldSubTypes.st_None:
                                // A plain numeric field is read as Int32, so a stored value
                                // outside the Int32 range throws an OverflowException.
                                result.Add(name, new FieldValue(userField.GetValueAsInteger()));
                                break;
                            case BoFldSubTypes.st_Time:
                                result.Add(name, new FieldValue(userField.GetValueAsB1Time()));
                                break;
                        }
                        break;
                    // Date fields with other subtypes are skipped, the same way as numeric ones.
                    case BoFieldTypes.db_Date:
                        switch (userField.SubType)
                        {
                            case BoFldSubTypes.st_None:
                                // The 1899-12-30 placeholder date comes back as DateTime.MinValue,
                                // as set in IFieldExtensions.GetValueAsDateTime.
                                result.Add(name, new FieldValue(userField.GetValueAsDateTime()));
                                break;
                            case BoFldSubTypes.st_Time:
                                result.Add(name, new FieldValue(userField.GetValueAsB1Time()));
                                break;
                        }
                        break;
                    // Float fields come back as double whatever their subtype, so amounts and
                    // prices lose the FieldValue decimal type on a round trip.
                    case BoFieldTypes.db_Float:
                        result.Add(name, new FieldValue(userField.GetValueAsDouble()));
                        break;
                    // Alphanumeric, memo and any other type is read through ToString, so a null
                    // Value would throw here.
                    default:
                        result.Add(name, new FieldValue(userField.GetValueAsString()));
                        break;
                }
            }
            return result;
        }

        // Setters

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        /// <param name="value">The value</param>
        public static void SetValue(this Fields userFields, string field, string value)
        {
            userFields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        /// <param name="value">The value</param>
        public static void SetValue(this Fields userFields, string field, int value)
        {
            userFields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        /// <param name="value">The value</param>
        public static void SetValue(this Fields userFields, string field, double value)
        {
            userFields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        /// <param name="value">The value</param>
        public static void SetValue(this Fields userFields, string field, decimal value)
        {
            // Goes through the double overload, which adds the prefix, so no prefix is added here.
            userFields.SetValue(field, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        /// <param name="value">The value</param>
        public static void SetValue(this Fields userFields, string field, DateTime value)
        {
            userFields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        /// <param name="value">The value</param>
        public static void SetValue(this Fields userFields, string field, Businesslogic.B1Time value)
        {
            userFields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        /// <param name="value">The value</param>
        public static void SetValue(this Fields userFields, string field, bool value)
        {
            userFields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

        // Getters

        /// <summary>
        /// Get the value of a UDF, as a string
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static string GetValueAsString(this Fields userFields, string field)
        {
            return userFields.Item(AddPrefixIfMissing(field)).GetValueAsString();
        }

        /// <summary>
        /// Get the value of a UDF, as a integer
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static int GetValueAsInteger(this Fields userFields, string field)
        {
            return userFields.Item(AddPrefixIfMissing(field)).GetValueAsInteger();
        }

        /// <summary>
        /// Get the value of a UDF, as a double
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static double GetValueAsDouble(this Fields userFields, string field)
        {
            return userFields.Item(AddPrefixIfMissing(field)).GetValueAsDouble();
        }

        /// <summary>
        /// Get the value of a UDF, as a decimal
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static decimal GetValueAsDecimal(this Fields userFields, string field)
        {
            // Reads as double first, so the decimal carries double precision only, not the stored
            // database precision.
            return Convert.ToDecimal(userFields.GetValueAsDouble(field), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get the value of a UDF, as a DateTime
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static DateTime GetValueAsDateTime(this Fields userFields, string field)
        {
            return userFields.Item(AddPrefixIfMissing(field)).GetValueAsDateTime();
        }

        /// <summary>
        /// Get the value of a UDF, as a B1Time
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static Businesslogic.B1Time GetValueAsB1Time(this Fields userFields, string field)
        {
            return userFields.Item(AddPrefixIfMissing(field)).GetValueAsB1Time();
        }

        /// <summary>
        /// Get the value of a UDF, as a boolean
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static bool GetValueAsBoolean(this Fields userFields, string field)
        {
            return userFields.Item(AddPrefixIfMissing(field)).GetValueAsBoolean();
        }
    }
}
