/*
 * Gives typed access to one row of a B1DataTable, fixed by the offset given at construction. Every
 * getter and setter passes that offset to the table together with a column uid or column index, so
 * each conversion exists in both addressing forms. The numeric and date getters turn a null or
 * empty value into 0 or DateTime.MinValue. The boolean getter reads "Y" as true.
 */
using System;
using System.Globalization;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1DataRow
    {
        /// <summary>
        /// The row's position in the table. It is set once in the constructor and never changed, so
        /// every call from this object targets the same offset.
        /// </summary>
        private readonly int _offset;
        private readonly B1DataTable _innerDataTable;


        public int RowIndex => _offset;

        #region Constructors

        /// <summary>
        /// The offset is not checked here. A bad value only surfaces when a getter or setter calls
        /// the table.
        /// </summary>
        public B1DataRow(B1DataTable innerDataTable, int offset)
        {
            _innerDataTable = innerDataTable;
            _offset = offset;
        }

        #endregion

        #region Methods

        //Get by column uid
        public string GetValueAsString(string columnUid) => _innerDataTable.GetValue(columnUid, _offset).ToString();

        /// <summary>
        /// The comparison ignores case: "y" and "Y" give true, while "N", "" or any other text give
        /// false.
        /// </summary>
        public bool GetValueAsBoolean(string columnUid) => _innerDataTable.GetValue(columnUid, _offset).ToString().ToUpperInvariant() == "Y";

        public DateTime GetValueAsDateTime(string columnUid)
        {
            //Get rid of possible time so comparison "today" will work, etc.
            var rawValue = _innerDataTable.GetValue(columnUid, _offset);

            // A null value and a value whose text is empty both count as missing and give
            // DateTime.MinValue. Anything else goes through Convert.ToDateTime, which parses
            // strings with the current culture.
            if (rawValue != null && !string.IsNullOrEmpty(rawValue.ToString()))
            {
                return Convert.ToDateTime(rawValue);
            }

            return DateTime.MinValue;
        }

        public int GetValueAsInteger(string columnUid)
        {
            var rawValue = _innerDataTable.GetValue(columnUid, _offset);

            if (rawValue != null && !string.IsNullOrEmpty(rawValue.ToString()))
            {
                // Parses with invariant culture, so "42" gives 42. A text with a fraction such as
                // "12.5" throws FormatException, while a double 3.6 is rounded to 4.
                return Convert.ToInt32(rawValue, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        public double GetValueAsDouble(string columnUid)
        {
            var rawValue = _innerDataTable.GetValue(columnUid, _offset);

            if (rawValue != null && !string.IsNullOrEmpty(rawValue.ToString()))
            {
                // Under invariant culture, "12.5" parses as 12.5 whatever the user's decimal
                // separator. A null or empty value yields 0.
                return Convert.ToDouble(rawValue, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        public decimal GetValueAsDecimal(string columnUid) => Convert.ToDecimal(GetValueAsDouble(columnUid), CultureInfo.InvariantCulture); //Value is as double anyway, so return the decimal value of the value

        //Get by column index
        public string GetValueAsString(int columnIndex) => _innerDataTable.GetValue(columnIndex, _offset).ToString();

        /// <summary>
        /// Applies the same "Y" rule as the column uid overload.
        /// </summary>
        public bool GetValueAsBoolean(int columnIndex) => _innerDataTable.GetValue(columnIndex, _offset).ToString().ToUpperInvariant() == "Y";

        public DateTime GetValueAsDateTime(int columnIndex)
        {
            //Get rid of possible time so comparison "today" will work, etc.
            var rawValue = _innerDataTable.GetValue(columnIndex, _offset);

            // Uses the same missing-value rule as the column uid overload: null or empty text
            // gives DateTime.MinValue.
            if (rawValue != null && !string.IsNullOrEmpty(rawValue.ToString()))
            {
                return Convert.ToDateTime(rawValue);
            }

            return DateTime.MinValue;
        }

        public int GetValueAsInteger(int columnIndex)
        {
            var rawValue = _innerDataTable.GetValue(columnIndex, _offset);

            if (rawValue != null && !string.IsNullOrEmpty(rawValue.ToString()))
            {
                // Uses the same invariant-culture conversion and zero-for-missing rule as the
                // column uid overload.
                return Convert.ToInt32(rawValue, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        public double GetValueAsDouble(int columnIndex)
        {
            var rawValue = _innerDataTable.GetValue(columnIndex, _offset);

            if (rawValue != null && !string.IsNullOrEmpty(rawValue.ToString()))
            {
                return Convert.ToDouble(rawValue, CultureInfo.InvariantCulture);
            }

            return 0;
        }

        public decimal GetValueAsDecimal(int columnIndex) => Convert.ToDecimal(GetValueAsDouble(columnIndex), CultureInfo.InvariantCulture); //Value is as double anyway, so return the decimal value of the value

        /// <summary>
        /// Writes go straight to the table at this row's offset. The bool overloads call the
        /// table's bool SetValue instead of the object one.
        /// </summary>
        public void SetValue(string columnUid, object value) => _innerDataTable.SetValue(columnUid, _offset, value);

        public void SetValue(string columnUid, bool value) => _innerDataTable.SetValue(columnUid, _offset, value);

        public void SetValue(int columIndex, object value) => _innerDataTable.SetValue(columIndex, _offset, value);

        public void SetValue(int columIndex, bool value) => _innerDataTable.SetValue(columIndex, _offset, value);

        /// <summary>
        /// Column metadata comes from the table's Columns collection, not from this row, so it is
        /// the same for every row.
        /// </summary>
        public BoFieldsType GetColumnType(string uid) => _innerDataTable.Columns.Item(uid).Type;

        public BoFieldsType GetColumnType(int index) => _innerDataTable.Columns.Item(index).Type;

        public string GetColumnName(string uid) => _innerDataTable.Columns.Item(uid).Name;

        public string GetColumnName(int index) => _innerDataTable.Columns.Item(index).Name;

        #endregion
    }
}
