/*
 * Implements the data layer provider contract by running every query through DI API recordsets.
 * String queries go straight to the static B1Recordset helpers. IDataLayerCommand queries are
 * first turned into a B1RecordsetCommand with typed parameters by one private converter. List
 * readers open a recordset reader, take column 0 of each row and close the reader in a finally
 * block. Decimal results are derived from the double variants. Transaction calls and InTransaction
 * forward to the static Transactions class, so the state is not held per provider instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using SBO.DI;
using DataLayerCommandParameterType = SBO.DI.B1RecordsetCommandParameterType;

namespace SBO.DataAccess.DI
{
    /// <summary>
    ///     Runs queries on the SAP B1 instance by using DI API recordsets
    /// </summary>
    public class B1RecordsetDataLayerProvider : IDataLayerProvider
    {
        /// <summary>
        /// The user table helper is created once per provider and exposed through the get-only
        /// UserTable.
        /// </summary>
        public B1RecordsetDataLayerProvider()
        {
            this.UserTable = new B1RecordsetDataLayerUserTable();
        }

        public int CommandTimeout { get; set; }

        public DataLayerProviderType Type => DataLayerProviderType.DiApi;

        /// <summary>
        /// Because this reads the static Transactions state, every instance of this provider
        /// reports the same value.
        /// </summary>
        public bool InTransaction => Transactions.InTransAction;

        public List<int> GetListOfIntegers(IDataLayerCommand command,
            QueryParsingOptions options = QueryParsingOptions.None)
        {
            List<int> listTemp = new List<int>();

            // Column 0 of every row becomes one entry, so an empty result gives an empty list. The
            // reader is closed in the finally block even when a value fails to convert.
            IDataLayerReader dataReader = this.GetRecords(command, options);
            try
            {
                listTemp.AddRange(dataReader.Rows.Select(row => row.GetValueAsInteger(0)));
            }
            finally
            {
                dataReader.Close();
            }

            return listTemp;
        }

        public List<int> GetListOfIntegers(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            List<int> listTemp = new List<int>();

            IDataLayerReader dataReader = this.GetRecords(commandText, options);
            try
            {
                // This works like the command overload, except the text is run as given.
                listTemp.AddRange(dataReader.Rows.Select(row => row.GetValueAsInteger(0)));
            }
            finally
            {
                dataReader.Close();
            }

            return listTemp;
        }

        public List<double> GetListOfDoubles(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            List<double> listTemp = new List<double>();

            // This follows the same pattern as the integer lists but reads column 0 as a double.
            IDataLayerReader dataReader = this.GetRecords(command, options);
            try
            {
                listTemp.AddRange(dataReader.Rows.Select(row => row.GetValueAsDouble(0)));
            }
            finally
            {
                dataReader.Close();
            }

            return listTemp;
        }

        public List<double> GetListOfDoubles(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            List<double> listTemp = new List<double>();

            IDataLayerReader dataReader = this.GetRecords(commandText, options);
            try
            {
                listTemp.AddRange(dataReader.Rows.Select(row => row.GetValueAsDouble(0)));
            }
            finally
            {
                dataReader.Close();
            }

            return listTemp;
        }

        public List<decimal> GetListOfDecimals(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // Decimals pass through double first, so each value is limited to double precision.
            // The explicit cast keeps at most 15 significant digits, and NaN or infinity throws
            // OverflowException.
            return this.GetListOfDoubles(command, options).Select(value => (decimal)value).ToList();
        }

        public List<decimal> GetListOfDecimals(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // This uses the same double-to-decimal path as the command overload, with the same
            // precision limit.
            return this.GetListOfDoubles(commandText, options).Select(value => (decimal)value).ToList();
        }

        public void BeginTransaction()
        {
            // The transaction is opened on the static Transactions class, so InTransaction on any
            // instance of this provider reports it.
            Transactions.Start();
        }

        public void CommitTransaction()
        {
            // Commit and rollback both end the shared transaction that BeginTransaction started.
            Transactions.EndAndCommit();
        }

        public void RollbackTransaction()
        {
            Transactions.EndAndRollback();
        }

        public bool HasRows(string table)
        {
            // Closing brackets in the name are doubled so the whole name stays inside one
            // bracketed identifier; for a]b the text ends with FROM [a]]b]. A null table leaves
            // the brackets empty.
            var sql = "SELECT TOP 1 1 FROM [" + table?.Replace("]", "]]") + "]";

            // The result is true only when the query's single value equals 1.
            return this.GetValueAsInteger(sql) == 1;
        }

        public IDataLayerUserTable UserTable { get; }

        public List<string> GetListOfStrings(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            List<string> listTemp = new List<string>();

            IDataLayerReader dataReader = this.GetRecords(commandText, options);
            try
            {
                listTemp.AddRange(dataReader.Rows.Select(row => row.GetValueAsString(0)));
            }
            finally
            {
                dataReader.Close();
            }

            return listTemp;
        }

        /// <summary>
        /// This works like the text overload, but the command and its parameters are converted
        /// first.
        /// </summary>
        public List<string> GetListOfStrings(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            List<string> listTemp = new List<string>();

            IDataLayerReader dataReader = this.GetRecords(command, options);
            try
            {
                listTemp.AddRange(dataReader.Rows.Select(row => row.GetValueAsString(0)));
            }
            finally
            {
                dataReader.Close();
            }

            return listTemp;
        }

        public int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // Text overloads call the static B1Recordset helpers directly. Command overloads build
            // a B1RecordsetCommand with typed parameters first.
            return B1Recordset.GetIntegerValueFromSQL(commandText, options);
        }

        public int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // The conversion runs before the query, so an unknown parameter type or a Value of the
            // wrong type throws before anything is executed.
            return ConvertDataLayerCommandToB1RecordsetCommand(command, options).ExecuteAndGetIntegerValue();
        }

        public double GetValueAsDouble(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return B1Recordset.GetDoubleValueFromSQL(commandText, options);
        }

        public decimal GetValueAsDecimal(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // Convert.ToDecimal of the double throws OverflowException for NaN, infinity or values
            // outside the decimal range.
            return Convert.ToDecimal(this.GetValueAsDouble(commandText, options));
        }

        public double GetValueAsDouble(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return ConvertDataLayerCommandToB1RecordsetCommand(command, options).ExecuteAndGetDoubleValue();
        }

        public decimal GetValueAsDecimal(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // This has the same double-to-decimal conversion and overflow behaviour as the text
            // overload.
            return Convert.ToDecimal(this.GetValueAsDouble(command, options));
        }

        public string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return B1Recordset.GetStringValueFromSQL(commandText, options);
        }

        public string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return ConvertDataLayerCommandToB1RecordsetCommand(command, options).ExecuteAndGetStringValue();
        }

        public DateTime GetValueAsDateTime(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return B1Recordset.GetDateTimeValueFromSQLEx(commandText, options);
        }

        public DateTime GetValueAsDateTime(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // The command carries the parsing options, and the DateTime is read from the executed
            // command's result.
            return ConvertDataLayerCommandToB1RecordsetCommand(command, options).ExecuteAndGetDateTimeValue();
        }

        public bool GetValueAsBoolean(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // Only Y or y counts as true after upper-casing; any other text, including an empty
            // string, gives false.
            return B1Recordset.GetStringValueFromSQL(commandText, options).ToUpperInvariant() == "Y";
        }

        public bool GetValueAsBoolean(IDataLayerCommand command,
            QueryParsingOptions options = QueryParsingOptions.None)
        {
            // This applies the same Y rule as the text overload, after converting the command.
            return ConvertDataLayerCommandToB1RecordsetCommand(command, options).ExecuteAndGetStringValue().ToUpperInvariant()
                   == "Y";
        }

        public void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            B1Recordset.DoQuery(commandText, options);
        }

        public void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // The command is executed only for its effect; its recordset is not returned.
            ConvertDataLayerCommandToB1RecordsetCommand(command, options).Execute();
        }

        public IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // The caller owns the returned reader and should Close or Dispose it, as the list
            // helpers do in their finally blocks.
            return new B1RecordsetDataLayerReader(new B1Recordset(commandText, options));
        }

        public IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // Execute returns the recordset that the new reader wraps.
            return new B1RecordsetDataLayerReader(
                ConvertDataLayerCommandToB1RecordsetCommand(command, options).Execute());
        }

        public List<T> ObjectGeneratorGetRecords<T>() where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecords();
        }

        /// <summary>
        /// The WHERE Condition is specific to either HANA or MS-SQL might not work as intended
        /// </summary>
        [Obsolete("20191012: Warning - This method might not work on HANA. Ask TMK for more info")]
        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition) where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecords(whereCondition);
        }

        /// <summary>
        /// The WHERE Condition is specific to either HANA or MS-SQL might not work as intended
        /// </summary>
        [Obsolete("20191012: Warning - This method might not work on HANA. Ask TMK for more info")]
        public List<T> ObjectGeneratorGetRecords<T>(string whereCondition, List<IDataLayerCommandParameter> parameters) where T : IB1Object, new()
        {
            List<B1RecordsetCommandParameter> recordsetParameters = new List<B1RecordsetCommandParameter>();
            // A null parameter list throws here before any query runs. An empty list passes no
            // parameters.
            foreach (var parameter in parameters)
            {
                B1RecordsetCommandParameterType parameterType;

                // DataLayerCommandParameterType is an alias of B1RecordsetCommandParameterType, so
                // each case maps a value to itself.
                switch (parameter.ParameterType)
                {
                    case DataLayerCommandParameterType.String:
                        parameterType = B1RecordsetCommandParameterType.String;
                        break;
                    case DataLayerCommandParameterType.Integer:
                        parameterType = B1RecordsetCommandParameterType.Integer;
                        break;
                    case DataLayerCommandParameterType.Double:
                        parameterType = B1RecordsetCommandParameterType.Double;
                        break;
                    case DataLayerCommandParameterType.Decimal:
                        parameterType = B1RecordsetCommandParameterType.Decimal;
                        break;
                    case DataLayerCommandParameterType.DateTime:
                        parameterType = B1RecordsetCommandParameterType.DateTime;
                        break;
                    default:
                        // Any value outside the five listed types throws before the query is
                        // built.
                        throw new ArgumentOutOfRangeException(nameof(parameterType));
                }

                recordsetParameters.Add(new B1RecordsetCommandParameter(parameter.Name, parameter.Value, parameterType));
            }

            // The where condition is passed on as written, together with the typed recordset
            // parameters.
            return B1Recordset.ObjectGenerator<T>.GetRecords(whereCondition, recordsetParameters);
        }

        public List<T> ObjectGeneratorGetRecordsFromQuery<T>(string commandText) where T : IB1Object, new()
        {
            return B1Recordset.ObjectGenerator<T>.GetRecordsFromQuery(commandText);
        }

        public IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.None)
        {
            return new B1RecordsetDataLayerRecord(new B1Recordset(commandText, options));
        }

        public IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.None)
        {
            // This uses the same conversion as GetRecords, but the recordset is wrapped as a
            // single record instead of a reader.
            return new B1RecordsetDataLayerRecord(ConvertDataLayerCommandToB1RecordsetCommand(command, options).Execute());
        }

        private static B1RecordsetCommand ConvertDataLayerCommandToB1RecordsetCommand(IDataLayerCommand command,
            QueryParsingOptions options)
        {
            // The parsing options travel with the new command, and each parameter is added with
            // the CLR type that matches its declared type.
            B1RecordsetCommand result = new B1RecordsetCommand(command.CommandText, options);

            foreach (IDataLayerCommandParameter parameter in command.Parameters)
            {
                // Value is unboxed by a direct cast, so it must hold exactly the declared type. An
                // int 5 declared as Double throws InvalidCastException, and a null Value declared
                // as Integer throws NullReferenceException.
                switch (parameter.ParameterType)
                {
                    case DataLayerCommandParameterType.String:
                        result.AddParameter(parameter.Name, (string)parameter.Value);
                        break;
                    case DataLayerCommandParameterType.Integer:
                        result.AddParameter(parameter.Name, (int)parameter.Value);
                        break;
                    case DataLayerCommandParameterType.Double:
                        result.AddParameter(parameter.Name, (double)parameter.Value);
                        break;
                    case DataLayerCommandParameterType.Decimal:
                        result.AddParameter(parameter.Name, (decimal)parameter.Value);
                        break;
                    case DataLayerCommandParameterType.DateTime:
                        switch (parameter.DateTimeOptions)
                        {
                            // GeneralConverter passes the DateTime itself and leaves formatting to
                            // the recordset command.
                            case DateTimeParameterOptions.GeneralConverter:
                                result.AddParameter(parameter.Name, (DateTime)parameter.Value);
                                break;
                            case DateTimeParameterOptions.MsSqlDriverConverter:
                                // MsSqlDriverConverter sends a string: an eight-digit date, a
                                // space, then hours, minutes, seconds and milliseconds separated
                                // by colons. The invariant culture keeps local settings from
                                // changing the digits or separators.
                                result.AddParameter(parameter.Name, ((DateTime)parameter.Value).ToString("yyyyMMdd HH:mm:ss:fff", CultureInfo.InvariantCulture));
                                break;
                            default:
                                // Unknown date options and unknown parameter types both throw, and
                                // no command is returned.
                                throw new ArgumentOutOfRangeException("dateTimeOptions");
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("parameterType");
                }
            }

            return result;
        }

        public DatabaseVersionInformation GetDatabaseVersionInformation()
        {
            // The server's version banner is matched by prefix, from 2005 through 2022, and the
            // first match wins.
            string result = GetValueAsString("SELECT @@version");

            if (result.StartsWith("Microsoft SQL Server 2005"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2005);
            }

            if (result.StartsWith("Microsoft SQL Server 2008"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2008);
            }

            if (result.StartsWith("Microsoft SQL Server 2012"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2012);
            }

            if (result.StartsWith("Microsoft SQL Server 2014"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2014);
            }

            if (result.StartsWith("Microsoft SQL Server 2016"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2016);
            }

            if (result.StartsWith("Microsoft SQL Server 2017"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2017);
            }

            if (result.StartsWith("Microsoft SQL Server 2019"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2019);
            }

            if (result.StartsWith("Microsoft SQL Server 2022"))
            {
                return new DatabaseVersionInformation(DatabaseVersion.MSSQL2022);
            }

            // Any banner that matches none of the prefixes maps to NotApplicable.
            return new DatabaseVersionInformation(DatabaseVersion.NotApplicable);
        }

        /// <summary>
        /// This value comes from the add-on's global connection state, not from this provider.
        /// </summary>
        public bool IsHanaConnection => SBO.AddonLogic.Addon.IsHanaConnection;

        /// <summary>
        /// A new mapper is created on each access.
        /// </summary>
        public IQueryMapper QueryMapper => new DiDataLayerQueryMapper();
    }
}
