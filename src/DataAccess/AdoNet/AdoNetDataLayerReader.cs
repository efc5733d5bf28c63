using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    /// All rows of a query, read into memory when the query runs, so the connection is already
    /// closed and the rows can be walked any number of times.
    /// </summary>
    internal class AdoNetDataLayerReader : IDataLayerReader
    {
        private readonly string[] _columnNames;
        private readonly Type[] _columnTypes;
        private readonly List<object[]> _rows = new List<object[]>();

        public AdoNetDataLayerReader(DbDataReader reader)
        {
            _columnNames = new string[reader.FieldCount];
            _columnTypes = new Type[reader.FieldCount];
            for (var i = 0; i < reader.FieldCount; i++)
            {
                _columnNames[i] = reader.GetName(i);
                _columnTypes[i] = reader.GetFieldType(i);
            }

            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                _rows.Add(values);
            }
        }

        public IEnumerable<IDataLayerReaderRow> Rows => _rows.Select(values => new AdoNetDataLayerReaderRow(this, values));
        public bool HasRows => _rows.Count != 0;
        public int ColumnCount => _columnNames.Length;

        /// <summary>
        /// The values of the first row, or null when the query returned no row.
        /// </summary>
        internal object[] FirstRow => HasRows ? _rows[0] : null;

        public string GetColumnName(int index)
        {
            return _columnNames[index];
        }

        internal Type GetColumnDotNetType(int index)
        {
            return _columnTypes[index];
        }

        /// <summary>
        /// Names are matched ignoring case; with two columns of one name, the first one is read.
        /// </summary>
        internal int GetColumnIndex(string uid)
        {
            var index = Array.FindIndex(_columnNames, name => string.Equals(name, uid, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                throw new Exception("Error getting fieldname " + uid + " (the query has no such column)");
            }

            return index;
        }

        /// <summary>
        /// Holds no connection, so there is nothing to release.
        /// </summary>
        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }
}
