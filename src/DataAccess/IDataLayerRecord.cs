/*
 * Defines the two result shapes the provider hands back. IDataLayerRecord exposes only the first
 * row, read by column uid or by position. IDataLayerReader enumerates every row as an
 * IDataLayerReaderRow with the same typed getters. Both are IDisposable and also offer Close, so
 * callers release them after reading.
 */
using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    /// <summary>
    /// The first row of a query's result.
    /// </summary>
    public interface IDataLayerRecord : IDisposable
    {
        /// <summary>
        /// Check this before reading values, since the typed getters have nothing to return when
        /// the result is empty.
        /// </summary>
        bool HasRow { get; }

        int ColumnCount { get; }

        object GetValueAsObject(string uid);

        string GetValueAsString(string uid);

        int GetValueAsInteger(string uid);

        double GetValueAsDouble(string uid);

        decimal GetValueAsDecimal(string uid);

        DateTime GetValueAsDateTime(string uid);

        bool GetValueAsBoolean(string uid);

        /// <summary>
        /// The typed getters return value types such as int and DateTime, so a database null can
        /// only be told apart from a real value through this check.
        /// </summary>
        bool IsDbNull(string uid);

        string GetValueAsString(int index);

        int GetValueAsInteger(int index);

        double GetValueAsDouble(int index);

        decimal GetValueAsDecimal(int index);

        DateTime GetValueAsDateTime(int index);

        bool GetValueAsBoolean(int index);

        /// <summary>
        /// The column type is given in the data layer's own DataLayerColumnType terms.
        /// </summary>
        DataLayerColumnType GetColumnType(int index);

        string GetColumnName(int index);

        void Close();
    }

    /// <summary>
    /// All rows of a query's result.
    /// </summary>
    public interface IDataLayerReader : IDisposable
    {
        /// <summary>
        /// Rows is an IEnumerable, so rows are read by enumerating it rather than by index.
        /// </summary>
        IEnumerable<IDataLayerReaderRow> Rows { get; }

        bool HasRows { get; }

        int ColumnCount { get; }

        string GetColumnName(int index);

        void Close();
    }

    public interface IDataLayerReaderRow
    {
        object GetValueAsObject(string uid);

        string GetValueAsString(string uid);

        int GetValueAsInteger(string uid);

        double GetValueAsDouble(string uid);

        decimal GetValueAsDecimal(string uid);

        DateTime GetValueAsDateTime(string uid);

        bool GetValueAsBoolean(string uid);

        DataLayerColumnType GetColumnType(string uid);

        string GetValueAsString(int index);

        int GetValueAsInteger(int index);

        double GetValueAsDouble(int index);

        decimal GetValueAsDecimal(int index);

        DateTime GetValueAsDateTime(int index);

        bool GetValueAsBoolean(int index);

        DataLayerColumnType GetColumnType(int index);

        /// <summary>
        /// Unlike GetColumnType, this gives the column's type as a System.Type.
        /// </summary>
        Type GetColumnTypeAsDotNetType(int index);

        string GetColumnName(int index);

        string GetColumnName(string uid);

        /// <summary>
        /// The row has no IsDbNull by index; null checks go through the column uid.
        /// </summary>
        bool IsDbNull(string uid);
    }
}
