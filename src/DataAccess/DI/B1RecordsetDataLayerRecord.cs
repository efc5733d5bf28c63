/*
 * Exposes a B1Recordset as an IDataLayerRecord that reads fields of the recordset's current row by
 * name or by index, with the same type mapping as B1RecordsetDataLayerReaderRow. HasRow reports
 * whether the query returned any record. Disposing, as a using block does, calls Close, which only
 * forces a garbage collection.
 */
using System;
using System.Globalization;
using SAPbobsCOM;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    public class B1RecordsetDataLayerRecord : IDataLayerRecord, IDisposable
    {
        /// <summary>
        /// Read by every member; nothing in this class moves the recordset to another row.
        /// </summary>
        readonly B1Recordset _rs;

        public B1RecordsetDataLayerRecord(B1Recordset rs)
        {
            _rs = rs;
        }

        #region IDataLayerReaderRow Members

        public object GetValueAsObject(string uid)
        {
            return _rs.GetValueAsObject(uid);
        }

        public string GetValueAsString(string uid)
        {
            return _rs.GetValueAsString(uid);
        }
        public int GetValueAsInteger(string uid)
        {
            return _rs.GetValueAsInteger(uid);
        }

        public double GetValueAsDouble(string uid)
        {
            return _rs.GetValueAsDouble(uid);
        }

        public decimal GetValueAsDecimal(string uid)
        {
            // Read as a double and then converted, so the decimal can carry no more precision than
            // a double holds.
            return Convert.ToDecimal(GetValueAsDouble(uid), CultureInfo.InvariantCulture);
        }

        public DateTime GetValueAsDateTime(string uid)
        {
            // Name-based dates use GetValueAsDateTimeEx, while the index-based read below uses
            // GetValueAsDateTime.
            return _rs.GetValueAsDateTimeEx(uid);
        }

        public bool GetValueAsBoolean(string uid)
        {
            return _rs.GetValueAsBoolean(uid);
        }

        /// <summary>
        /// Close does not touch the recordset itself; it only runs GC.Collect, so each Dispose
        /// costs a full collection.
        /// </summary>
        public void Close()
        {
            // Notify the garbage collector.
            GC.Collect();
        }

        /// <summary>
        /// True when RecordCount is not zero; a lookup whose WHERE clause matches nothing gives
        /// RecordCount 0, so HasRow is false.
        /// </summary>
        public bool HasRow => _rs.RecordCount != 0;

        public bool IsDbNull(string uid)
        {
            return _rs[uid].IsNull() == BoYesNoEnum.tYES;
        }

        public string GetValueAsString(int index)
        {
            return _rs[index].GetValueAsString();
        }

        public int GetValueAsInteger(int index)
        {
            return _rs[index].GetValueAsInteger();
        }

        public double GetValueAsDouble(int index)
        {
            return _rs[index].GetValueAsDouble();
        }

        public decimal GetValueAsDecimal(int index)
        {
            return Convert.ToDecimal(GetValueAsDouble(index), CultureInfo.InvariantCulture);
        }

        public DateTime GetValueAsDateTime(int index)
        {
            return _rs[index].GetValueAsDateTime();
        }

        public bool GetValueAsBoolean(int index)
        {
            return _rs[index].GetValueAsBoolean();
        }

        public DataLayerColumnType GetColumnType(int index)
        {
            // Alpha and Memo map to strings, Date to DateTime, Float to double and Numeric to
            // integer; any other field type is reported as a string.
            switch (_rs[index].Type)
            {
                case BoFieldTypes.db_Alpha:
                    return DataLayerColumnType.DataLayerString;
                case BoFieldTypes.db_Date:
                    return DataLayerColumnType.DataLayerDateTime;
                case BoFieldTypes.db_Float:
                    return DataLayerColumnType.DataLayerDouble;
                case BoFieldTypes.db_Memo:
                    return DataLayerColumnType.DataLayerString;
                case BoFieldTypes.db_Numeric:
                    return DataLayerColumnType.DataLayerInteger;
                default:
                    return DataLayerColumnType.DataLayerString;
            }
        }

        public string GetColumnName(int index)
        {
            return _rs[index].Name;
        }
        /// <summary>
        /// The number of fields the recordset returned, taken from its FieldsCount.
        /// </summary>
        public int ColumnCount => _rs.FieldsCount;

        public void Dispose()
        {
            Close();
        }

        #endregion
    }
}
