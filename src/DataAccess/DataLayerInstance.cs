/*
 * Forwards every query, command and transaction call unchanged to the provider given at
 * construction, with the same text or command and options. Besides that provider it holds no
 * state, so two instances over one provider share whatever state the provider keeps. The static
 * event is shared by the whole process: raising it calls every subscriber in subscription order on
 * the caller's thread.
 */
using System;
using System.Collections.Generic;
using SBO.DataAccess.QueryProvider;

namespace SBO.DataAccess
{
    /// <summary>
    /// Runs the data layer's queries on one provider. The static event reports every query about
    /// to run, whichever instance or recordset runs it.
    /// </summary>
    public class DataLayerInstance : IDataLayerInstance
    {
        /// <summary>
        /// The provider is stored as given, without a null check; every member depends on it.
        /// </summary>
        public DataLayerInstance(IDataLayerProvider provider)
        {
            Provider = provider;
        }

        /// <summary>
        /// Being static, a handler stays subscribed, and referenced, until it is removed, across
        /// all instances.
        /// </summary>
        public static event Action<SqlToExecuteEventArgs> SqlToBeExecutedEvent;

        public static void OnSqlToBeExecuted(SqlToExecuteEventArgs args)
        {
            // With no subscribers nothing happens; an exception thrown by a handler reaches
            // whoever called this method.
            SqlToBeExecutedEvent?.Invoke(args);
        }

        public IDataLayerProvider Provider { get; private set; }

        /// <summary>
        /// Read from the provider on every access, not cached.
        /// </summary>
        public IDataLayerUserTable UserTable
        {
            get { return Provider.UserTable; }
        }

        /// <summary>
        /// Here and in every query member below, the string and command overloads differ only in
        /// that a command can carry parameters; the options default to None.
        /// </summary>
        public int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsInteger(commandText, options);
        }

        public int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsInteger(command, options);
        }

        public double GetValueAsDouble(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsDouble(commandText, options);
        }

        public double GetValueAsDouble(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsDouble(command, options);
        }

        public decimal GetValueAsDecimal(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsDecimal(commandText, options);
        }

        public decimal GetValueAsDecimal(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsDecimal(command, options);
        }

        public string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsString(commandText, options);
        }

        public string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsString(command, options);
        }

        public DateTime GetValueAsDateTime(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsDateTime(commandText, options);
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsDateTime(command, options);
        }

        public bool GetValueAsBoolean(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsBoolean(commandText, options);
        }

        public bool GetValueAsBoolean(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetValueAsBoolean(command, options);
        }

        /// <summary>
        /// Returns the provider's list directly; this class makes no copy.
        /// </summary>
        public List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetListOfIntegers(commandText, options);
        }

        public List<int> GetListOfIntegers(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetListOfIntegers(command, options);
        }

        public List<double> GetListOfDoubles(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetListOfDoubles(commandText, options);
        }

        public List<double> GetListOfDoubles(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetListOfDoubles(command, options);
        }

        public List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetListOfDecimals(commandText, options);
        }

        public List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetListOfDecimals(command, options);
        }

        public List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetListOfStrings(commandText, options);
        }

        public List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetListOfStrings(command, options);
        }

        /// <summary>
        /// The reader is disposable; the caller owns it and disposes it, as the query mapper's
        /// using blocks do.
        /// </summary>
        public IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetRecords(commandText, options);
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetRecords(command, options);
        }

        public IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetRecord(commandText, options);
        }

        public IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Provider.GetRecord(command, options);
        }

        public void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            Provider.ExecuteCommand(commandText, options);
        }

        public void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            Provider.ExecuteCommand(command, options);
        }

        /// <summary>
        /// Passes only a table name; whatever check is made belongs to the provider.
        /// </summary>
        public bool HasRows(string table)
        {
            return Provider.HasRows(table);
        }

        /// <summary>
        /// Begin, commit and rollback go straight to the provider; the instance does not track
        /// whether a transaction is open, so pairing the calls is left to the caller and the
        /// provider.
        /// </summary>
        public void BeginTransaction()
        {
            Provider.BeginTransaction();
        }

        public void CommitTransaction()
        {
            Provider.CommitTransaction();
        }

        public void RollbackTransaction()
        {
            Provider.RollbackTransaction();
        }

        /// <summary>
        /// The records of T, read when they are enumerated or asked for with GetRecords.
        /// </summary>
        public SqlRepository<T> ObjectGenerator<T>() where T : IB1Object, new()
        {
            // Every call makes a new repository over this instance's provider, so repositories
            // share nothing but that provider.
            return new SqlRepository<T>(Provider);
        }
    }
}
