/*
 * Reads the values of one result row by column uid or index and converts them to the data layer's
 * types. Every uid method resolves the index through the reader and calls the index overload. All
 * typed reads go through GetValue, which turns a missing row or a database null into an empty
 * string, and each converter maps an empty string to its default. Column types are derived from
 * the reader's CLR column types.
 */
using System;
using System.Globalization;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// One row of an ADO.NET result. Values are read as the data API recordset reads them: a null
    /// or missing value reads as empty text, 0, DateTime.MinValue or false, and only "Y" is true.
    /// </summary>
    internal class AdoNetDataLayerReaderRow : IDataLayerReaderRow
    {
        /// <summary>
        /// Supplies column indexes, names and CLR types; the row keeps no column metadata of its
        /// own.
        /// </summary>
        protected readonly AdoNetDataLayerReader Reader;
        /// <summary>
        /// Indexed by the reader's column index; a null array stands for no row.
        /// </summary>
        protected readonly object[] Values;

        public AdoNetDataLayerReaderRow(AdoNetDataLayerReader reader, object[] values)
        {
            Reader = reader;
            Values = values;
        }

        #region IDataLayerReaderRow Members

        public object GetValueAsObject(string uid)
        {
            return GetValue(Reader.GetColumnIndex(uid));
        }

        public string GetValueAsString(string uid)
        {
            return GetValueAsString(Reader.GetColumnIndex(uid));
        }

        public int GetValueAsInteger(string uid)
        {
            return GetValueAsInteger(Reader.GetColumnIndex(uid));
        }

        public double GetValueAsDouble(string uid)
        {
            return GetValueAsDouble(Reader.GetColumnIndex(uid));
        }

        public decimal GetValueAsDecimal(string uid)
        {
            return GetValueAsDecimal(Reader.GetColumnIndex(uid));
        }

        public DateTime GetValueAsDateTime(string uid)
        {
            return GetValueAsDateTime(Reader.GetColumnIndex(uid));
        }

        public bool GetValueAsBoolean(string uid)
        {
            return GetValueAsBoolean(Reader.GetColumnIndex(uid));
        }

        public DataLayerColumnType GetColumnType(string uid)
        {
            return GetColumnType(Reader.GetColumnIndex(uid));
        }

        public string GetValueAsString(int index)
        {
            // Uses the value's own ToString, so numbers and dates are rendered in the current
            // culture.
            return GetValue(index).ToString();
        }

        public int GetValueAsInteger(int index)
        {
            var value = GetValue(index);
            // Empty text, a real empty string included, reads as 0; other values go through
            // Convert, so text "12" gives 12, a double 2.5 gives 2 by rounding to even, and text
            // that is not a number throws.
            return string.IsNullOrEmpty(value.ToString()) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public double GetValueAsDouble(int index)
        {
            var value = GetValue(index);
            // Text is parsed with the invariant culture, so "1.5" gives 1.5 whatever the current
            // culture.
            return string.IsNullOrEmpty(value.ToString()) ? 0d : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public decimal GetValueAsDecimal(int index)
        {
            var value = GetValue(index);
            // Same empty rule as the integer reader; a double column value is converted to
            // decimal.
            return string.IsNullOrEmpty(value.ToString()) ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 30 Dec 1899, the data API's empty date, reads as DateTime.MinValue too.
        /// </summary>
        public DateTime GetValueAsDateTime(int index)
        {
            var value = GetValue(index);
            if (string.IsNullOrEmpty(value.ToString()))
            {
                return DateTime.MinValue;
            }

            // Text is parsed with the invariant culture. Only the exact midnight of that date is
            // cleared, so 30 Dec 1899 10:00 is kept.
            var date = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            return date == new DateTime(1899, 12, 30) ? DateTime.MinValue : date;
        }

        public bool GetValueAsBoolean(int index)
        {
            // Upper-cased first, so "y" is true too, while "N", "1" and empty text are false.
            return GetValue(index).ToString().ToUpperInvariant() == "Y";
        }

        /// <summary>
        /// Whole numbers give integer, other numbers double, dates date-time, anything else string.
        /// </summary>
        public DataLayerColumnType GetColumnType(int index)
        {
            // Unsigned types, Boolean and every other type code fall through to string.
            switch (Type.GetTypeCode(Reader.GetColumnDotNetType(index)))
            {
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    return DataLayerColumnType.DataLayerInteger;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return DataLayerColumnType.DataLayerDouble;
                case TypeCode.DateTime:
                    return DataLayerColumnType.DataLayerDateTime;
                default:
                    return DataLayerColumnType.DataLayerString;
            }
        }

        /// <summary>
        /// Same mapping as GetColumnType, as CLR types.
        /// </summary>
        public Type GetColumnTypeAsDotNetType(int index)
        {
            // Derived from GetColumnType, so the two never disagree.
            switch (GetColumnType(index))
            {
                case DataLayerColumnType.DataLayerInteger:
                    return typeof(int);
                case DataLayerColumnType.DataLayerDouble:
                    return typeof(double);
                case DataLayerColumnType.DataLayerDateTime:
                    return typeof(DateTime);
                default:
                    return typeof(string);
            }
        }

        public string GetColumnName(int index)
        {
            return Reader.GetColumnName(index);
        }

        public string GetColumnName(string uid)
        {
            return Reader.GetColumnName(Reader.GetColumnIndex(uid));
        }

        public bool IsDbNull(string uid)
        {
            // Unlike the value readers, a missing row gives false here rather than an empty value.
            return Values != null && Values[Reader.GetColumnIndex(uid)] is DBNull;
        }

        #endregion

        /// <summary>
        /// Without a row, or for a database null, the value is an empty string, so the typed
        /// readers above give their defaults.
        /// </summary>
        private object GetValue(int index)
        {
            var value = Values?[index];
            return value == null || value is DBNull ? string.Empty : value;
        }
    }
}
