/*
 * Implements IDataLayerProvider over an ADO.NET SqlConnection. Every public query, whether scalar,
 * list, record, reader or non-query, is reduced to a DataLayerCommand and goes through Execute.
 * Execute prepares the text, raises the SQL-to-be-executed event, binds the typed parameters and
 * runs the command. Outside a transaction each call opens and disposes its own connection;
 * BeginTransaction stores one connection and transaction that Execute reuses until
 * CommitTransaction or RollbackTransaction clears them. Object-generator methods build header SQL
 * from T's attribute maps and fill instances through AdoNetDataLayerQueryMapper. Subclasses can
 * swap the connection, command text, parameter names and event source through the virtual members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using SBO.DataAccess.DI;
using DataLayerCommandParameterType = SBO.DI.B1RecordsetCommandParameterType;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>
    ///     Runs queries directly on the SQL Server database through ADO.NET, with the command's
    ///     parameters sent as real parameters
    /// </summary>
    public class AdoNetDataLayerProvider : IDataLayerProvider
    {
        /// <summary>
        /// Both are set together by BeginTransaction and cleared together by EndTransaction; they
        /// are non-null only while a transaction is open.
        /// </summary>
        private DbConnection _transactionConnection;
        private DbTransaction _transaction;

        /// <summary>
        /// Uses only the connection string from the information object.
        /// </summary>
        public AdoNetDataLayerProvider(AdoNetDataLayerProviderConnectionInformation connectionInformation)
            : this(connectionInformation.ConnectionString)
        {
        }

        /// <summary>
        /// Each query opens its own connection, except inside a transaction, which keeps one
        /// connection until it ends. User-table records are written through the data API.
        /// </summary>
        public AdoNetDataLayerProvider(string connectionString)
        {
            // Kept only as text; no connection opens until a query runs or BeginTransaction is
            // called.
            ConnectionString = connectionString;
            this.UserTable = new B1RecordsetDataLayerUserTable();
        }

        protected string ConnectionString { get; private set; }

        /// <summary>
        /// Seconds a query may run; 0 keeps the ADO.NET default.
        /// </summary>
        public int CommandTimeout { get; set; }

        public virtual DataLayerProviderType Type => DataLayerProviderType.AdoNet;

        /// <summary>
        /// False again after commit or rollback even when they throw, because EndTransaction clears
        /// the fields in its finally.
        /// </summary>
        public bool InTransaction => _transaction != null;

        /// <summary>
        /// GetRecordsWhere passes this to BuildHeaderSql, so header SQL is requested with false
        /// unless a subclass overrides it.
        /// </summary>
        public virtual bool IsHanaConnection => false;

        public IDataLayerUserTable UserTable { get; }

        /// <summary>
        /// Returns a new mapper on every access.
        /// </summary>
        public IQueryMapper QueryMapper => new AdoNetDataLayerQueryMapper(this);

        /// <summary>
        /// Identifies this provider as the source in every SqlToExecuteEventArgs raised by Execute.
        /// </summary>
        protected virtual SqlToExecuteEventProvider EventProvider => SqlToExecuteEventProvider.Ado;

        /// <summary>
        /// Returns an opened connection owned by the caller; Execute disposes it unless it is the
        /// transaction connection.
        /// </summary>
        protected virtual DbConnection OpenConnection()
        {
            var connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The text that runs for the given query text; it runs as written here.
        /// </summary>
        protected virtual string PrepareCommandText(string commandText, QueryParsingOptions options)
        {
            return commandText;
        }

        /// <summary>
        /// Applied to every parameter name in CreateParameter; names pass through unchanged here,
        /// so they must already be in the form the command text uses.
        /// </summary>
        protected virtual string GetParameterName(string name)
        {
            return name;
        }

        /// <summary>
        /// Every list reader goes through GetList with a row selector that reads column 0 with the
        /// matching conversion.
        /// </summary>
        public List<int> GetListOfIntegers(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetList(command, options, row => row.GetValueAsInteger(0));
        }

        /// <summary>
        /// The text-only overloads wrap the text in a DataLayerCommand with no parameters and defer
        /// to the command overload.
        /// </summary>
        public List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetListOfIntegers(new DataLayerCommand(commandText), options);
        }

        public List<double> GetListOfDoubles(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetList(command, options, row => row.GetValueAsDouble(0));
        }

        public List<double> GetListOfDoubles(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetListOfDoubles(new DataLayerCommand(commandText), options);
        }

        public List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetList(command, options, row => row.GetValueAsDecimal(0));
        }

        public List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetListOfDecimals(new DataLayerCommand(commandText), options);
        }

        public List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetList(command, options, row => row.GetValueAsString(0));
        }

        public List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetListOfStrings(new DataLayerCommand(commandText), options);
        }

        public void BeginTransaction()
        {
            // The connection is opened first so the transaction can be started on it; every later
            // Execute reuses this pair.
            _transactionConnection = OpenConnection();
            _transaction = _transactionConnection.BeginTransaction();
        }

        public void CommitTransaction()
        {
            EndTransaction(true);
        }

        public void RollbackTransaction()
        {
            EndTransaction(false);
        }

        public bool HasRows(string table)
        {
            // Closing brackets are doubled so the table name cannot end the bracketed identifier.
            var sql = "SELECT TOP 1 1 FROM [" + table?.Replace("]", "]]") + "]";

            // True only when the query returns 1, meaning the table holds at least one row; for a
            // table named A]B the text is SELECT TOP 1 1 FROM [A]]B].
            return this.GetValueAsInteger(sql) == 1;
        }

        public int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetValueAsInteger(new DataLayerCommand(commandText), options);
        }

        /// <summary>
        /// The scalar readers build a one-record view through GetRecord, take column 0 with the
        /// requested conversion and dispose the record afterwards.
        /// </summary>
        public int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            using (var record = GetRecord(command, options))
            {
                return record.GetValueAsInteger(0);
            }
        }

        public double GetValueAsDouble(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetValueAsDouble(new DataLayerCommand(commandText), options);
        }

        public double GetValueAsDouble(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            using (var record = GetRecord(command, options))
            {
                return record.GetValueAsDouble(0);
            }
        }

        public decimal GetValueAsDecimal(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetValueAsDecimal(new DataLayerCommand(commandText), options);
        }

        public decimal GetValueAsDecimal(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            using (var record = GetRecord(command, options))
            {
                return record.GetValueAsDecimal(0);
            }
        }

        public string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetValueAsString(new DataLayerCommand(commandText), options);
        }

        public string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            using (var record = GetRecord(command, options))
            {
                return record.GetValueAsString(0);
            }
        }

        public DateTime GetValueAsDateTime(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetValueAsDateTime(new DataLayerCommand(commandText), options);
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            using (var record = GetRecord(command, options))
            {
                return record.GetValueAsDateTime(0);
            }
        }

        public bool GetValueAsBoolean(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetValueAsBoolean(new DataLayerCommand(commandText), options);
        }

        public bool GetValueAsBoolean(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            using (var record = GetRecord(command, options))
            {
                return record.GetValueAsBoolean(0);
            }
        }

        public void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            ExecuteCommand(new DataLayerCommand(commandText), options);
        }

        public void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // The affected-row count from ExecuteNonQuery is returned by Execute but dropped here.
            Execute(command, options, dbCommand => dbCommand.ExecuteNonQuery());
        }

        public IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetRecords(new DataLayerCommand(commandText), options);
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return Read(command, options);
        }

        public IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return GetRecord(new DataLayerCommand(commandText), options);
        }

        /// <summary>
        /// Wraps the full reader result of Read in a record view.
        /// </summary>
        public IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return new AdoNetDataLayerRecord(Read(command, options));
        }

        public List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new()
        {
            // No where condition and no parameters, so every record of T's table is read.
            return GetRecordsWhere<T>(null, null);
        }

        /// <summary>
        /// The WHERE Condition is specific to either HANA or MS-SQL might not work as intended
        /// </summary>
        [Obsolete("20191012: Warning - This method might not work on HANA. Ask TMK for more info")]
        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new()
        {
            // The condition text reaches BuildHeaderSql unchanged; values belong in the parameter
            // list, which is bound by Execute.
            return GetRecordsWhere<T>(whereCondition, null);
        }

        /// <summary>
        /// The WHERE Condition is specific to either HANA or MS-SQL might not work as intended
        /// </summary>
        [Obsolete("20191012: Warning - This method might not work on HANA. Ask TMK for more info")]
        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition, List<IDataLayerCommandParameter> parameters) where T : IB1Object, new()
        {
            return GetRecordsWhere<T>(whereCondition, parameters);
        }

        public List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new()
        {
            // The header SQL is the given text as is; the maps built from T are ignored for the
            // header query but still drive the mapping and the line loading.
            return MapRecords<T>((propertyMap, subObjectMaps) => commandText, null);
        }

        public virtual DatabaseVersionInformation GetDatabaseVersionInformation()
        {
            // Matches only the start of the version text, e.g. "Microsoft SQL Server 2019" for
            // MSSQL2019; unrecognised servers map to NotApplicable.
            string result = GetValueAsString("SELECT @@version");

            // The first enum member whose suffix after the MSSQL prefix follows the fixed prefix
            // at the start of the version text wins; for MSSQL2017 that suffix is 2017.
            foreach (DatabaseVersion version in Enum.GetValues(typeof(DatabaseVersion)))
            {
                if (version != DatabaseVersion.NotApplicable && result.StartsWith("Microsoft SQL Server " + version.ToString().Substring("MSSQL".Length)))
                {
                    return new DatabaseVersionInformation(version);
                }
            }

            return new DatabaseVersionInformation(DatabaseVersion.NotApplicable);
        }

        /// <summary>
        /// The records of the class's table, filtered by the where condition as given.
        /// </summary>
        private List<T> GetRecordsWhere<T>(string whereCondition, List<IDataLayerCommandParameter> parameters) where T : IB1Object, new()
        {
            // The table and other class-level data come from T's class attribute and feed the
            // header SQL.
            var classMap = ObjectGeneratorHelper.GetInformationFromClassAttribute(typeof(T));

            // IsHanaConnection is read on each call, so a subclass override changes the generated
            // header SQL.
            return MapRecords<T>((propertyMap, subObjectMaps) => ObjectGeneratorHelper.BuildHeaderSql(IsHanaConnection, whereCondition, propertyMap, classMap, subObjectMaps).ToString(), parameters);
        }

        /// <summary>
        /// Headers are read only when T has mapped fields or sub-objects, and lines only when
        /// headers were found, as the data API's object generator does.
        /// </summary>
        private List<T> MapRecords<T>(Func<List<ObjectGeneratorHelper.PropertyMap>, List<ObjectGeneratorHelper.SubObjectMap>, string> getHeaderSql, List<IDataLayerCommandParameter> parameters) where T : IB1Object, new()
        {
            // Filled by the mapper with one object per header; CollectSubTableData works on the
            // same dictionary, so the line step sees exactly the headers read.
            var results = new Dictionary<string, object>();
            var mapper = new AdoNetDataLayerQueryMapper(this);

            var propertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T));
            var propertySubTableMaps = ObjectGeneratorHelper.GetB1PropertySubTableMap(typeof(T));
            var propertySubObjectMaps = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

            // With no mapped fields and no sub-objects no header query runs, results stays empty
            // and an empty list is returned.
            if ((propertyMap.Count > 0) || (propertySubObjectMaps.Count > 0))
            {
                var command = new DataLayerCommand(getHeaderSql(propertyMap, propertySubObjectMaps));
                // A null parameter list is allowed and adds nothing.
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters);
                }

                mapper.MapHeaderIntoRecords(typeof(T), command, propertyMap, propertySubTableMaps, results, propertySubObjectMaps);
            }

            // Line data is collected only after the header step, because it works on the objects
            // already in results.
            if (propertySubTableMaps.Count > 0 && results.Count > 0)
            {
                mapper.CollectSubTableData(propertySubTableMaps, results);
            }

            // Values are cast back to T; the mapper stored them as object.
            return results.Values.Select(x => (T)x).ToList();
        }

        private List<T> GetList<T>(IDataLayerCommand command, QueryParsingOptions options, Func<IDataLayerReaderRow, T> read)
        {
            // ToList runs inside the using block, so all rows are read before the reader is
            // disposed.
            using (var dataReader = GetRecords(command, options))
            {
                // Only the first column of each row is read.
                return dataReader.Rows.Select(read).ToList();
            }
        }

        private AdoNetDataLayerReader Read(IDataLayerCommand command, QueryParsingOptions options)
        {
            // The DbDataReader is disposed, and outside a transaction its connection closed,
            // before the result leaves Execute, so the AdoNetDataLayerReader is built while the
            // data can still be read.
            return Execute(command, options, dbCommand =>
            {
                using (var reader = dbCommand.ExecuteReader())
                {
                    return new AdoNetDataLayerReader(reader);
                }
            });
        }

        /// <summary>
        /// Runs the command on the transaction's connection, or on a connection of its own that is
        /// closed again afterwards. Database errors are reported with the text that ran.
        /// </summary>
        private TResult Execute<TResult>(IDataLayerCommand command, QueryParsingOptions options, Func<DbCommand, TResult> run)
        {
            // The event receives both the original and the prepared text, and is raised before any
            // connection is opened, so listeners see the SQL even when connecting fails.
            var commandText = PrepareCommandText(command.CommandText, options);
            DataLayerInstance.OnSqlToBeExecuted(new SqlToExecuteEventArgs(EventProvider, command.CommandText, commandText));

            // Inside a transaction its connection is reused; otherwise a fresh one is opened for
            // this command alone.
            var connection = _transactionConnection ?? OpenConnection();
            try
            {
                using (var dbCommand = connection.CreateCommand())
                {
                    dbCommand.CommandText = commandText;
                    // Null outside a transaction, which leaves the command without one.
                    dbCommand.Transaction = _transaction;
                    // 0 or a negative value leaves the provider's default timeout in place.
                    if (CommandTimeout > 0)
                    {
                        dbCommand.CommandTimeout = CommandTimeout;
                    }

                    foreach (IDataLayerCommandParameter parameter in command.Parameters)
                    {
                        dbCommand.Parameters.Add(CreateParameter(dbCommand, parameter));
                    }

                    // run executes inside the using, so the command is disposed only after the
                    // delegate has finished with it.
                    return run(dbCommand);
                }
            }
            catch (DbException e)
            {
                // Only DbException is wrapped, with the prepared text in the message and the
                // original as inner exception; other exceptions, such as invalid parameter casts,
                // pass through unchanged.
                throw new Exception("Could not execute SQL: " + commandText + " (" + e.Message + ")", e);
            }
            finally
            {
                // The transaction connection stays open for the next command; any other connection
                // is disposed here even on failure.
                if (connection != _transactionConnection)
                {
                    connection.Dispose();
                }
            }
        }

        private DbParameter CreateParameter(DbCommand dbCommand, IDataLayerCommandParameter parameter)
        {
            var result = dbCommand.CreateParameter();
            result.ParameterName = GetParameterName(parameter.Name);

            switch (parameter.ParameterType)
            {
                case DataLayerCommandParameterType.String:
                    result.DbType = DbType.String;
                    // A null string value becomes DBNull.
                    result.Value = parameter.Value ?? DBNull.Value;
                    break;
                case DataLayerCommandParameterType.Integer:
                    result.DbType = DbType.Int32;
                    // The unboxing casts need the value boxed as exactly that type; an int stored
                    // as long throws InvalidCastException, and null throws NullReferenceException.
                    result.Value = (int)parameter.Value;
                    break;
                case DataLayerCommandParameterType.Double:
                    result.DbType = DbType.Double;
                    result.Value = (double)parameter.Value;
                    break;
                case DataLayerCommandParameterType.Decimal:
                    result.DbType = DbType.Decimal;
                    result.Value = (decimal)parameter.Value;
                    break;
                case DataLayerCommandParameterType.DateTime:
                    result.DbType = DbType.DateTime;
                    switch (parameter.DateTimeOptions)
                    {
                        case DateTimeParameterOptions.GeneralConverter:
                            // Only the date is passed; any time of day is dropped.
                            result.Value = ((DateTime)parameter.Value).Date;
                            break;
                        // MsSqlDriverConverter keeps the full date and time.
                        case DateTimeParameterOptions.MsSqlDriverConverter:
                            result.Value = (DateTime)parameter.Value;
                            break;
                        // Any other option or parameter type is rejected with
                        // ArgumentOutOfRangeException.
                        default:
                            throw new ArgumentOutOfRangeException("dateTimeOptions");
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("parameterType");
            }

            return result;
        }

        /// <summary>
        /// Requires an open transaction from BeginTransaction; without one _transaction is null and
        /// the call throws NullReferenceException.
        /// </summary>
        private void EndTransaction(bool commit)
        {
            try
            {
                if (commit)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Rollback();
                }
            }
            finally
            {
                // The finally disposes and clears both fields even when Commit or Rollback throws,
                // so later commands open their own connections.
                _transaction.Dispose();
                _transactionConnection.Dispose();
                _transaction = null;
                _transactionConnection = null;
            }
        }
    }
}
