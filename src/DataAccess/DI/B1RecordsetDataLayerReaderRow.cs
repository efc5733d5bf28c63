/*
 * Adapts one B1RecordsetRow to IDataLayerReaderRow: each read is handed to the row, either by
 * column name or by index, and the row's SAP field types are translated to DataLayerColumnType or
 * to a .NET type. Decimals are derived from the double value rather than read directly.
 */
using System;
using System.Globalization;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    internal class B1RecordsetDataLayerReaderRow : IDataLayerReaderRow
    {
        /// <summary>
        /// Fixed at construction; every member reads from this row.
        /// </summary>
        readonly B1RecordsetRow _row;

        public B1RecordsetDataLayerReaderRow(B1RecordsetRow row)
        {
            _row = row;
        }

        #region IDataLayerReaderRow Members

        public object GetValueAsObject(string uid)
        {
            return _row.GetValueAsObject(uid);
        }

        public string GetValueAsString(string uid)
        {
            return _row.GetValueAsString(uid);
        }

        public int GetValueAsInteger(string uid)
        {
            return _row.GetValueAsInteger(uid);
        }

        public double GetValueAsDouble(string uid)
        {
            return _row.GetValueAsDouble(uid);
        }

        public decimal GetValueAsDecimal(string uid)
        {
            // Read as a double and then converted, so the decimal can carry no more precision than
            // a double holds.
            return Convert.ToDecimal(GetValueAsDouble(uid), CultureInfo.InvariantCulture);
        }

        public DateTime GetValueAsDateTime(string uid)
        {
            // The name-based read uses GetValueAsDateTimeEx, while the index-based read below uses
            // GetValueAsDateTime.
            return _row.GetValueAsDateTimeEx(uid);
        }

        public bool GetValueAsBoolean(string uid)
        {
            return _row.GetValueAsBoolean(uid);
        }

        public DataLayerColumnType GetColumnType(string uid)
        {
            // Alpha and Memo map to strings, Date to DateTime, Float to double and Numeric to
            // integer; any other field type is reported as a string.
            switch (_row[uid].Type)
            {
                case SAPbobsCOM.BoFieldTypes.db_Alpha:
                    return DataLayerColumnType.DataLayerString;
                case SAPbobsCOM.BoFieldTypes.db_Date:
                    return DataLayerColumnType.DataLayerDateTime;
                case SAPbobsCOM.BoFieldTypes.db_Float:
                    return DataLayerColumnType.DataLayerDouble;
                case SAPbobsCOM.BoFieldTypes.db_Memo:
                    return DataLayerColumnType.DataLayerString;
                case SAPbobsCOM.BoFieldTypes.db_Numeric:
                    return DataLayerColumnType.DataLayerInteger;
                default:
                    return DataLayerColumnType.DataLayerString;
            }
        }

        public string GetValueAsString(int index)
        {
            return _row[index].GetValueAsString();
        }

        public int GetValueAsInteger(int index)
        {
            return _row[index].GetValueAsInteger();
        }

        public double GetValueAsDouble(int index)
        {
            return _row[index].GetValueAsDouble();
        }

        public decimal GetValueAsDecimal(int index)
        {
            return Convert.ToDecimal(GetValueAsDouble(index), CultureInfo.InvariantCulture);
        }

        public DateTime GetValueAsDateTime(int index)
        {
            return _row[index].GetValueAsDateTime();
        }

        public bool GetValueAsBoolean(int index)
        {
            return _row[index].GetValueAsBoolean();
        }

        public DataLayerColumnType GetColumnType(int index)
        {
            // Same mapping as the name-based overload, looked up by position instead.
            switch (_row[index].Type)
            {
                case SAPbobsCOM.BoFieldTypes.db_Alpha:
                    return DataLayerColumnType.DataLayerString;
                case SAPbobsCOM.BoFieldTypes.db_Date:
                    return DataLayerColumnType.DataLayerDateTime;
                case SAPbobsCOM.BoFieldTypes.db_Float:
                    return DataLayerColumnType.DataLayerDouble;
                case SAPbobsCOM.BoFieldTypes.db_Memo:
                    return DataLayerColumnType.DataLayerString;
                case SAPbobsCOM.BoFieldTypes.db_Numeric:
                    return DataLayerColumnType.DataLayerInteger;
                default:
                    return DataLayerColumnType.DataLayerString;
            }
        }

        public Type GetColumnTypeAsDotNetType(int index)
        {
            // Mirrors the GetColumnType mapping with .NET types, so both views of a column agree:
            // a Numeric field is int here and DataLayerInteger there.
            switch (_row[index].Type)
            {
                case SAPbobsCOM.BoFieldTypes.db_Alpha:
                    return typeof (string);
                case SAPbobsCOM.BoFieldTypes.db_Date:
                    return typeof (DateTime);
                case SAPbobsCOM.BoFieldTypes.db_Float:
                    return typeof (double);
                case SAPbobsCOM.BoFieldTypes.db_Memo:
                    return typeof (string);
                case SAPbobsCOM.BoFieldTypes.db_Numeric:
                    return typeof (int);
                default:
                    return typeof (string);
            }
        }

        public string GetColumnName(int index)
        {
            return _row[index].Name;
        }

        public string GetColumnName(string uid)
        {
            return _row[uid].Name;
        }

        public bool IsDbNull(string uid)
        {
            // Only an explicit tYES from the field counts as null.
            return _row[uid].IsNull() == SAPbobsCOM.BoYesNoEnum.tYES;
        }

        #endregion
    }
}
