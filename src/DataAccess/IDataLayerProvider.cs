/*
 * Declares the contract through which the data layer runs SQL on one kind of connection. Nearly
 * every read comes as a pair: one overload takes raw command text, the other an IDataLayerCommand,
 * and both take QueryParsingOptions that default to None. Results come back in four shapes: a
 * single typed value, a list of typed values, a first-row IDataLayerRecord or an IDataLayerReader
 * over all rows. The ObjectGeneratorGetRecords methods fill attribute-mapped IB1Object classes
 * instead. Transactions are begun, committed and rolled back on the provider itself, and
 * InTransaction reports whether one is open.
 */
using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    /// <summary>
    /// Runs the data layer's queries on one kind of connection (data API recordsets, ADO.NET, HANA).
    /// </summary>
    public interface IDataLayerProvider
    {
        int CommandTimeout { get; set; }

        /// <summary>
        /// Tells which of the provider kinds (data API recordsets, ADO.NET, HANA) this instance is.
        /// </summary>
        DataLayerProviderType Type { get; }

        bool InTransaction { get; }

        /// <summary>
        /// This matters for generated SQL: ObjectGeneratorHelper quotes identifiers with double
        /// quotes when its isHana flag is set and with square brackets otherwise.
        /// </summary>
        bool IsHanaConnection { get; }

        /// <summary>
        /// The IQueryMapper below and this user-table accessor are exposed so callers can reach
        /// them through the same provider.
        /// </summary>
        IDataLayerUserTable UserTable { get; }

        IQueryMapper QueryMapper { get; }

        /// <summary>
        /// The list readers return List&lt;T&gt; of one CLR type (int, double, decimal, string).
        /// Callers therefore pick the overload that matches the column they select.
        /// </summary>
        List<int> GetListOfIntegers(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        List<double> GetListOfDoubles(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        List<double> GetListOfDoubles(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        /// <summary>
        /// BeginTransaction, CommitTransaction and RollbackTransaction act on the provider's
        /// connection, so InTransaction is the way to check the current state before starting
        /// another.
        /// </summary>
        void BeginTransaction();

        void CommitTransaction();

        void RollbackTransaction();

        /// <summary>
        /// Takes a table name rather than a query text, unlike the other reads here.
        /// </summary>
        bool HasRows(string table);

        /// <summary>
        /// The scalar readers return value types for int, double, decimal, DateTime and bool. The
        /// signature has no way to report a database null, so IDataLayerRecord.IsDbNull is the
        /// route when nulls matter.
        /// </summary>
        int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        double GetValueAsDouble(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        double GetValueAsDouble(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        decimal GetValueAsDecimal(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        decimal GetValueAsDecimal(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        DateTime GetValueAsDateTime(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        DateTime GetValueAsDateTime(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        bool GetValueAsBoolean(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        bool GetValueAsBoolean(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        /// <summary>
        /// Runs a statement that yields no result to the caller.
        /// </summary>
        void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        /// <summary>
        /// The returned reader is IDisposable, so callers wrap it in using or call Close once the
        /// rows are read.
        /// </summary>
        IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        /// <summary>
        /// Also IDisposable; the record holds only the first row of the result.
        /// </summary>
        IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        /// <summary>
        /// T needs a parameterless constructor so the generator can create one instance per row.
        /// ObjectGeneratorHelper reads the mapping attributes of T.
        /// </summary>
        List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new();

        List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new();

        /// <summary>
        /// Values for placeholders in whereCondition are passed as command parameters rather than
        /// written into the text.
        /// </summary>
        List<T> ObjectGeneratorGetRecords<T>(string whereCondition, List<IDataLayerCommandParameter> parameters) where T : IB1Object, new();

        /// <summary>
        /// Takes a complete query text instead of a where condition appended to the generated
        /// SELECT.
        /// </summary>
        List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new();

        DatabaseVersionInformation GetDatabaseVersionInformation();
    }
}
