/*
 * Declares the data layer's surface for running SQL: scalar reads, list reads, readers, single
 * records, commands, a table check, transactions and a typed repository. Every query member comes
 * as a pair, one taking plain text and one taking a command that carries parameters, both with
 * parsing options that default to None. The implementation shown forwards each member unchanged to
 * Provider.
 */
using System;
using System.Collections.Generic;
using SBO.DataAccess.QueryProvider;

namespace SBO.DataAccess
{
    /// <summary>
    /// The data layer's queries, whichever provider runs them.
    /// </summary>
    public interface IDataLayerInstance
    {
        IDataLayerProvider Provider { get; }

        /// <summary>
        /// The provider's user table, exposed beside the queries.
        /// </summary>
        IDataLayerUserTable UserTable { get; }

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

        List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        List<int> GetListOfIntegers(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        List<double> GetListOfDoubles(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        List<double> GetListOfDoubles(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        /// <summary>
        /// Returns a disposable reader that the caller owns; the query mapper disposes each one it
        /// opens with using.
        /// </summary>
        IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        /// <summary>
        /// Runs text whose result is not returned to the caller.
        /// </summary>
        void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.None);

        void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None);

        bool HasRows(string table);

        /// <summary>
        /// The three transaction calls take no argument and return nothing, so the open transaction
        /// lives in the provider.
        /// </summary>
        void BeginTransaction();

        void CommitTransaction();

        void RollbackTransaction();

        /// <summary>
        /// T must be a mapped object with a parameterless constructor; each call returns a new
        /// repository.
        /// </summary>
        SqlRepository<T> ObjectGenerator<T>() where T : IB1Object, new();
    }
}
