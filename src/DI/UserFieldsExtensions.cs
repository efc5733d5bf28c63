using SAPbobsCOM;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SBO.DI
{
    /// <summary>
    /// Same operations as FieldsExtensions, working on the UserFields wrapper through its Fields
    /// collection; keep both classes in step when changing conversions.
    /// </summary>
    public static class UserFieldsExtensions
	{
        // Only-Set
        public static void SetUdfValues(this UserFields userFields, Dictionary<string, FieldValue> udfValues)
        {
            // Each entry is applied in dictionary order with no rollback, so a failure leaves
            // earlier fields set.
            foreach (var udfValue in udfValues)
            {
                // The FieldValue type picks the conversion; the target field's database type is
                // not checked here.
                switch (udfValue.Value.Type)
                {
                    case FieldValueType.Integer:
                        // The prefix is added on each branch; keys differing only by "U_" address
                        // the same field and the later one wins.
                        userFields.Fields.Item(AddPrefixIfMissing(udfValue.Key)).SetValue(udfValue.Value.GetValueAsInteger());
						break;
                    case FieldValueType.Double:
                        userFields.Fields.Item(AddPrefixIfMissing(udfValue.Key)).SetValue(udfValue.Value.GetValueAsDouble());
						break;
                    case FieldValueType.Decimal:
                        // Decimal values are narrowed to double before being written.
                        userFields.Fields.Item(AddPrefixIfMissing(udfValue.Key)).SetValue(udfValue.Value.GetValueAsDecimal());
						break;
                    case FieldValueType.DateTime:
                        userFields.Fields.Item(AddPrefixIfMissing(udfValue.Key)).SetValue(udfValue.Value.GetValueAsDateTime());
						break;
                    case FieldValueType.B1Time:
                        // B1Time is written as the DateTime it converts to, which is also how time
                        // subtypes are read back.
                        userFields.Fields.Item(AddPrefixIfMissing(udfValue.Key)).SetValue(udfValue.Value.GetValueAsB1Time());
						break;
                    case FieldValueType.Boolean:
                        // Written as "Y" or "N" to match GetValueAsBoolean.
                        userFields.Fields.Item(AddPrefixIfMissing(udfValue.Key)).SetValue(udfValue.Value.GetValueAsBoolean());
						break;
					// Unlisted FieldValue types are written in their string form.
					default:
						userFields.Fields.Item(AddPrefixIfMissing(udfValue.Key)).SetValue(udfValue.Value.GetValueAsString());
						break;
                }
            }
        }

        /// <summary>
        /// A case-insensitive prefix check; "u_abc" stays unchanged and "abc" becomes "U_abc". A
        /// null name throws.
        /// </summary>
        private static string AddPrefixIfMissing(string field)
        {
            if (!field.ToUpperInvariant().StartsWith("U_")) field = "U_" + field;
            return field;
        }

        // Get-All
        public static Dictionary<string, FieldValue> GetUdfValues(this UserFields userFields)
        {
            // Keys keep the "U_" prefix as reported, so the dictionary can be fed back to
            // SetUdfValues unchanged.
            var result = new Dictionary<string, FieldValue>();
            for (int i = 0; i < userFields.Fields.Count; i++)
            {
                var userField = userFields.Fields.Item(i);
                var name = userField.Name;
                var tType = userField.Type;
                switch (tType)
                {
                    case BoFieldTypes.db_Numeric:
                        // Numeric subtypes other than none or time are left out of the result.
                        switch(userField.SubType)
	                    {
                            case BoFldSubTypes.st_None:
                            // Read as Int32; values outside that range throw.
                            result.Add(name, new FieldValue(userField.GetValueAsInteger()));
		                    break;
	                        case BoFldSubTypes.st_Time:
                            result.Add(name, new FieldValue(userField.GetValueAsB1Time()));
		                    break;
                        }
                    break;
                    // Date subtypes other than none or time are left out as well.
                    case BoFieldTypes.db_Date:
                        switch (userField.SubType)
	                    {
                            case BoFldSubTypes.st_None:
                            // The 1899-12-30 placeholder becomes DateTime.MinValue.
                            result.Add(name, new FieldValue(userField.GetValueAsDateTime()));
		                    break;
	                        case BoFldSubTypes.st_Time:
                            result.Add(name, new FieldValue(userField.GetValueAsB1Time()));
		                    break;
                        }
                    break;
                    // Float fields of every subtype are returned as double.
                    case BoFieldTypes.db_Float:
                    result.Add(name, new FieldValue(userField.GetValueAsDouble()));
                    break;
                    // All remaining types are read through ToString, which throws if Value is
                    // null.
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
		public static void SetValue(this UserFields userFields, string field, string value)
        {
            userFields.Fields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

		/// <summary>
		/// Set the value of a UDF
		/// </summary>
		/// <param name="userFields">The user fields collection</param>
		/// <param name="field">The field name</param>
		/// <param name="value">The value</param>
        public static void SetValue(this UserFields userFields, string field, int value)
        {
            userFields.Fields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

		/// <summary>
		/// Set the value of a UDF
		/// </summary>
		/// <param name="userFields">The user fields collection</param>
		/// <param name="field">The field name</param>
		/// <param name="value">The value</param>
		public static void SetValue(this UserFields userFields, string field, double value)
        {
            userFields.Fields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

		/// <summary>
		/// Set the value of a UDF
		/// </summary>
		/// <param name="userFields">The user fields collection</param>
		/// <param name="field">The field name</param>
		/// <param name="value">The value</param>
		public static void SetValue(this UserFields userFields, string field, decimal value)
        {
            // Delegates to the double overload, which applies the prefix.
            userFields.SetValue(field, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

		/// <summary>
		/// Set the value of a UDF
		/// </summary>
		/// <param name="userFields">The user fields collection</param>
		/// <param name="field">The field name</param>
		/// <param name="value">The value</param>
		public static void SetValue(this UserFields userFields, string field, DateTime value)
        {
            userFields.Fields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

		/// <summary>
		/// Set the value of a UDF
		/// </summary>
		/// <param name="userFields">The user fields collection</param>
		/// <param name="field">The field name</param>
		/// <param name="value">The value</param>
		public static void SetValue(this UserFields userFields, string field, Businesslogic.B1Time value)
        {
            userFields.Fields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

		/// <summary>
		/// Set the value of a UDF
		/// </summary>
		/// <param name="userFields">The user fields collection</param>
		/// <param name="field">The field name</param>
		/// <param name="value">The value</param>
		public static void SetValue(this UserFields userFields, string field, bool value)
        {
            userFields.Fields.Item(AddPrefixIfMissing(field)).SetValue(value);
        }

        // Getters

        /// <summary>
        /// Get the value of a UDF, as a string
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static string GetValueAsString(this UserFields userFields, string field)
        {
            return userFields.Fields.Item(AddPrefixIfMissing(field)).GetValueAsString();
        }

        /// <summary>
        /// Get the value of a UDF, as a integer
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static int GetValueAsInteger(this UserFields userFields, string field)
        {
            return userFields.Fields.Item(AddPrefixIfMissing(field)).GetValueAsInteger();
        }

        /// <summary>
        /// Get the value of a UDF, as a double
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static double GetValueAsDouble(this UserFields userFields, string field)
        {
            return userFields.Fields.Item(AddPrefixIfMissing(field)).GetValueAsDouble();
        }

		/// <summary>
		/// Get the value of a UDF, as a decimal
		/// </summary>
		/// <param name="userFields">The user fields collection</param>
		/// <param name="field">The field name</param>
		public static decimal GetValueAsDecimal(this UserFields userFields, string field)
        {
            // Precision is limited to what double carries, because the value passes through
            // GetValueAsDouble.
            return Convert.ToDecimal(userFields.GetValueAsDouble(field), CultureInfo.InvariantCulture);
        }

		/// <summary>
		/// Get the value of a UDF, as a DateTime
		/// </summary>
		/// <param name="userFields">The user fields collection</param>
		/// <param name="field">The field name</param>
		public static DateTime GetValueAsDateTime(this UserFields userFields, string field)
        {
            return userFields.Fields.Item(AddPrefixIfMissing(field)).GetValueAsDateTime();
        }

        /// <summary>
        /// Get the value of a UDF, as a B1Time
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static Businesslogic.B1Time GetValueAsB1Time(this UserFields userFields, string field)
        {
            return userFields.Fields.Item(AddPrefixIfMissing(field)).GetValueAsB1Time();
        }

        /// <summary>
        /// Get the value of a UDF, as a boolean
        /// </summary>
        /// <param name="userFields">The user fields collection</param>
        /// <param name="field">The field name</param>
        public static bool GetValueAsBoolean(this UserFields userFields, string field)
        {
            return userFields.Fields.Item(AddPrefixIfMissing(field)).GetValueAsBoolean();
        }
    }
}
