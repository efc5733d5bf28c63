using SAPbobsCOM;
using System;
using System.Globalization;

namespace SBO.DI
{
    /// <summary>
    /// Conversions between .NET values and the text or DateTime form that IField.Value holds;
    /// invariant culture keeps the decimal separator a dot whatever the thread culture is.
    /// </summary>
    public static class IFieldExtensions
    {
        // Setters

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="field">The field</param>
        /// <param name="value">The value</param>
        public static void SetValue(this SAPbobsCOM.IField field, string value)
        {
            field.Value = value;
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="field">The field</param>
        /// <param name="value">The value</param>
        public static void SetValue(this SAPbobsCOM.IField field, int value)
        {
            // Invariant formatting keeps, for example, 1234 free of group separators.
            field.Value = value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="field">The field</param>
        /// <param name="value">The value</param>
        public static void SetValue(this SAPbobsCOM.IField field, double value)
        {
            // Invariant culture writes 1.5 as "1.5" rather than "1,5" under a comma-decimal
            // culture.
            field.Value = value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="field">The field</param>
        /// <param name="value">The value</param>
        public static void SetValue(this SAPbobsCOM.IField field, decimal value)
        {
            field.SetValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="field">The field</param>
        /// <param name="value">The value</param>
        public static void SetValue(this SAPbobsCOM.IField field, DateTime value)
        {
            field.Value = value;
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="field">The field</param>
        /// <param name="value">The value</param>
        public static void SetValue(this SAPbobsCOM.IField field, Businesslogic.B1Time value)
        {
            // Time fields take a DateTime value; the date part comes from whatever GetAsDateTime
            // produces.
            field.Value = value.GetAsDateTime();
        }

        /// <summary>
        /// Set the value of a UDF
        /// </summary>
        /// <param name="field">The field</param>
        /// <param name="value">The value</param>
        public static void SetValue(this SAPbobsCOM.IField field, bool value)
        {
            // Flags are stored as "Y"/"N"; any other stored text reads back as false.
            field.Value = value ? "Y" : "N";
        }

        // Getters

        /// <summary>
        /// Get the value of a UDF, as a string
        /// </summary>
        /// <param name="field">The field</param>
        public static string GetValueAsString(this SAPbobsCOM.IField field)
        {
            return field.Value.ToString();
        }

        /// <summary>
        /// Get the value of a UDF, as a integer
        /// </summary>
        /// <param name="field">The field</param>
        public static int GetValueAsInteger(this SAPbobsCOM.IField field)
        {
            // Throws if the value isn't numeric, or is outside the Int32 range; a fractional value
            // is rounded.
            return Convert.ToInt32(field.Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get the value of a UDF, as a double
        /// </summary>
        /// <param name="field">The field</param>
        public static double GetValueAsDouble(this SAPbobsCOM.IField field)
        {
            return Convert.ToDouble(field.Value, CultureInfo.InvariantCulture);
        }

		/// <summary>
		/// Get the value of a UDF, as a decimal
		/// </summary>
		/// <param name="field">The field</param>
		public static decimal GetValueAsDecimal(this SAPbobsCOM.IField field)
        {
            return Convert.ToDecimal(field.GetValueAsDouble(), CultureInfo.InvariantCulture);
        }

		/// <summary>
		/// Get the value of a UDF, as a DateTime
		/// </summary>
		/// <param name="field">The field</param>
		public static DateTime GetValueAsDateTime(this SAPbobsCOM.IField field)
        {
            DateTime result = Convert.ToDateTime(field.Value, CultureInfo.InvariantCulture);
            // 1899-12-30 stands for an empty date in this field; it is mapped to DateTime.MinValue
            // so callers can test for "no date".
            if (result == new DateTime(1899, 12, 30))
            {
                result = DateTime.MinValue;
            }
            return result;
        }

        /// <summary>
        /// Get the value of a UDF, as a B1Time
        /// </summary>
        /// <param name="field">The field</param>
        public static Businesslogic.B1Time GetValueAsB1Time(this SAPbobsCOM.IField field)
        {
            // An empty time goes through the same 1899-12-30 to MinValue mapping before the B1Time
            // is built.
            return new Businesslogic.B1Time(field.GetValueAsDateTime());
        }

        /// <summary>
        /// Get the value of a UDF, as a boolean
        /// </summary>
        /// <param name="field">The field</param>
        public static bool GetValueAsBoolean(this SAPbobsCOM.IField field)
        {
            // The comparison ignores case, so "y" is true; empty, "N" and any other text are
            // false.
            return field.Value.ToString().ToUpperInvariant() == "Y";
        }
    }
}
