/*
 * Collects a SQL text and named, typed parameters and turns them into one statement for the
 * recordset layer to run. Values go in through the AddParameter overloads. Execute and every
 * ExecuteAndGet method then call GetSqlToExecute, which branches on the add-on's connection type.
 * For SQL Server the text is wrapped in an sp_executesql call with declarations and assignments.
 * For HANA it is passed through a query cache controller's GetHanaFromTsql conversion, and the
 * values are then written into it as literals. The HANA branch leaves _options set to NoParsing,
 * and the executing methods read _options after building the SQL.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DataAccess.DI;
using SBO.DataAccess.Hana.Control;

namespace SBO.DI
{

    public class B1RecordsetCommand
    {
        /// <summary>
        /// Options handed to B1Recordset; after a HANA build with parameters they hold NoParsing,
        /// so their value depends on whether GetSqlToExecute has already run.
        /// </summary>
        private QueryParsingOptions _options;
        private IHanaQueryCacheController _hanaQueryCacheController;
        /// <summary>
        /// Null until the first HANA build with parameters, then holds the options given at
        /// construction so each later build can start from them again.
        /// </summary>
        private QueryParsingOptions? _sourceOptions;

        public StringBuilder Sql
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Parameters in the order they were added; duplicates stay in the list. The setter is
        /// internal, so code in the same assembly can replace the list or set it to null, and
        /// GetSqlToExecute checks for null.
        /// </summary>
        public List<B1RecordsetCommandParameter> Parameters
        {
            get; internal set;
        }

        /// <summary>
        /// Chains to the string constructor with None and then stores the given options, so the
        /// result equals passing the text and options directly; the text is copied, and later edits
        /// to the caller's builder do not reach this command.
        /// </summary>
        public B1RecordsetCommand(StringBuilder sql, QueryParsingOptions options = QueryParsingOptions.None)
            : this(sql.ToString(), QueryParsingOptions.None)
        {
            _options = options;
        }

        public B1RecordsetCommand(string sql, QueryParsingOptions options = QueryParsingOptions.None)
        {
            _options = options;
            Sql = new StringBuilder(sql);
            Parameters = new List<B1RecordsetCommandParameter>();
        }

        public void AddParameter(string parameterName, string parameterValue)
        {
            Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.String));
        }

        public void AddParameter(string parameterName, DateTime parameterValue)
        {
            Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.DateTime));
        }

        public void AddParameter(string parameterName, int parameterValue)
        {
            Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.Integer));
        }

        public void AddParameter(string parameterName, double parameterValue)
        {
            Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.Double));
        }

        public void AddParameter(string parameterName, decimal parameterValue)
        {
            Parameters.Add(new B1RecordsetCommandParameter(parameterName, parameterValue, B1RecordsetCommandParameterType.Decimal));
        }

        /// <summary>
        /// GetSqlToExecute is evaluated before _options is read for the second argument, so on HANA
        /// the recordset receives NoParsing and does not convert the already rewritten text again.
        /// </summary>
        public B1Recordset Execute()
        {
            return new B1Recordset(GetSqlToExecute(), _options);
        }

        public StringBuilder GetSqlToExecute()
        {
            // Without parameters the stored builder itself is returned, not a copy, and _options
            // is left unchanged, so the recordset gets the construction options.
            if (Parameters == null || Parameters.Count == 0) return Sql;

            if (AddonLogic.Addon.IsHanaConnection)
            {
                // The null check makes the capture happen only once; without it, the second call
                // would store NoParsing here and skip the conversion from then on.
                if (_sourceOptions == null) _sourceOptions = _options;
                _options = _sourceOptions.Value;
                var sql = GetSqlToExecuteAsHana();
                // The text is already HANA SQL with the values put in, so parsing is turned off to
                // keep the recordset from converting it a second time. The options given at
                // construction are still used for the translation on later calls.
                _options = QueryParsingOptions.NoParsing;
                return sql;
            }

            // Example: text "SELECT * FROM T WHERE C = @c" with string parameter c = "A'1" gives
            // EXEC sp_executesql N'SELECT * FROM T WHERE C = @c',N'@c nvarchar(4)',@c=N'A''1'.
            // Quotes in the text are doubled because it sits inside an N'...' literal.
            var result = new StringBuilder();
            result.Append("EXEC sp_executesql N'" );
            result.Append(Sql.ToString().Replace("'", "''"));
            result.Append("'");
            var parameterDefs = new List<string>();
            var parameterValues = new List<string>();
            foreach (B1RecordsetCommandParameter parameter in Parameters)
            {
                string parameterDef;
                string parameterValue;
                switch (parameter.ParameterType)
                {
                    case B1RecordsetCommandParameterType.String:
                        string stringParameterValue = ((string) parameter.ParameterValue).Replace("'", "''");
                        // The length is taken after quotes are doubled, so "A'1" declares
                        // nvarchar(4). An empty string declares nvarchar(1) because zero is not a
                        // valid length. Above 4000 characters, the nvarchar limit without MAX,
                        // NTEXT is used.
                        parameterDef = stringParameterValue.Length > 4000 ? parameter.ParameterName + " NTEXT" : String.Format("{0} nvarchar({1})", parameter.ParameterName,  stringParameterValue.Length == 0 ? 1 : stringParameterValue.Length);
                        parameterValue = parameter.ParameterName + "=N'" + stringParameterValue + "'";
                        break;

                    case B1RecordsetCommandParameterType.Integer:
                        var intParametervalue = (int)parameter.ParameterValue;
                        parameterDef = parameter.ParameterName + " int";
                        parameterValue = parameter.ParameterName + "=" + intParametervalue.ToString(CultureInfo.InvariantCulture);
                        break;
                    
                    case B1RecordsetCommandParameterType.Double:
                        var doubleValue = (double)parameter.ParameterValue;
                        parameterDef = parameter.ParameterName + " numeric(19,6)";
                        parameterValue = parameter.ParameterName + "=" + doubleValue.ToString(CultureInfo.InvariantCulture);
                        break;

                    case B1RecordsetCommandParameterType.Decimal:
                        var decimalValue = (decimal) parameter.ParameterValue;
                        parameterDef = parameter.ParameterName + " numeric(19,6)";
                        parameterValue = parameter.ParameterName + "=" + decimalValue.ToString(CultureInfo.InvariantCulture);
                        break;

                    case B1RecordsetCommandParameterType.DateTime:
                        DateTime dateTimeValue = (DateTime)parameter.ParameterValue;
                        parameterDef = parameter.ParameterName + " datetime";
                        // Only the date is written, as yyyyMMdd, so the time of day is dropped and
                        // SQL Server reads the value as midnight.
                        parameterValue = parameter.ParameterName + "='" + dateTimeValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'";
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("parameterType");
                }
                parameterDefs.Add(parameterDef);
                parameterValues.Add(parameterValue);
            }
            result.AppendFormat(",N'{0}'", string.Join(",", parameterDefs.ToArray()));
            result.AppendFormat(",{0}", string.Join(",", parameterValues.ToArray()));
            return result;
        }

        private StringBuilder GetSqlToExecuteAsHana()
        {
            string result;
            if (_options == QueryParsingOptions.NoParsing)
            {
                // If no query processing is desired return the query as the sql
                result = Sql.ToString();
            }
            else 
            {
                // Picks the converter from the static B1Recordset.QueryCacheOptionsHana setting.
                // File and None use shared controllers; any other value uses this command's own
                // database controller, created on first need and kept in the field.
                switch (B1Recordset.QueryCacheOptionsHana)
                {
                    case DataAccess.DI.B1RecordsetHanaQueryCacheOptions.File:
                        result = AddonLogic.Control.QueryCacheFileController.GetHanaFromTsql(Sql.ToString());
                        break;
                    case DataAccess.DI.B1RecordsetHanaQueryCacheOptions.None:
                        result = AddonLogic.Control.QueryCacheNoneController.GetHanaFromTsql(Sql.ToString());
                        break;
                    default:
                        if (_hanaQueryCacheController == null) _hanaQueryCacheController = new AddonLogic.Control.QueryCacheDatabaseController();

                        result = _hanaQueryCacheController.GetHanaFromTsql(Sql.ToString());
                        break;
                }
            }

            // All params are replaced with the actual values within the query.

            // Replace whole strings at first to avoid errors when one params is contained as part of another param
            // I.e. #1 could be replaced and then would appear in "#103" for example
            var replacements = new Dictionary<string, string>();
            // Longer names are visited first, and a name already in the dictionary is skipped.
            // Because the sort is stable, when two parameters share a name, the one added first
            // supplies the value.
            foreach (var parameter in Parameters.OrderByDescending(x => x.ParameterName.Length))
            {
                var paramName = parameter.ParameterName;

                if(!paramName.StartsWith("@")) paramName = "@" + paramName;
                if (replacements.ContainsKey(paramName)) continue;

                switch (parameter.ParameterType)
                {
                    case B1RecordsetCommandParameterType.String:
                        // String values become N'...' literals with quotes doubled; no length or
                        // type is declared, because the value is placed straight into the text.
                        replacements[paramName] = "N'" + parameter.ParameterValue.ToString().Replace("'", "''") + "'";

                        break;
                    case B1RecordsetCommandParameterType.Integer:
                        var intParametervalue = (int)parameter.ParameterValue;
                        replacements[paramName] = intParametervalue.ToString(CultureInfo.InvariantCulture);

                        break;
                    case B1RecordsetCommandParameterType.Double:
                        var doubleValue = (double)parameter.ParameterValue;
                        replacements[paramName] = doubleValue.ToString(CultureInfo.InvariantCulture);

                        break;
                    case B1RecordsetCommandParameterType.Decimal:
                        var decimalValue = (decimal)parameter.ParameterValue;
                        replacements[paramName] = decimalValue.ToString(CultureInfo.InvariantCulture);
                        break;
                    case B1RecordsetCommandParameterType.DateTime:
                        DateTime dateTimeValue = (DateTime)parameter.ParameterValue;
                        replacements[paramName] = "'" + dateTimeValue.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'";

                        break;
                    default:
                        throw new ArgumentOutOfRangeException("parameterType");
                }
            }

            // Keys are joined longest first into one regex alternation, so where both @c and @c1
            // match at a position, @c1 wins, and each match is looked up for its literal.
            // Replacement is a single pass, so an inserted value containing "@c" is not replaced
            // again. The count check keeps an empty pattern, which would match everywhere, out of
            // Regex.Replace.
            if (replacements.Count > 0)
                result = Regex.Replace(result, string.Join("|", replacements.Keys.OrderByDescending(k => k.Length).Select(Regex.Escape).ToArray()), m => replacements[m.Value]);

            return new StringBuilder(result);
        }

        

        /// <summary>
        /// Each ExecuteAndGet method builds the SQL before passing _options, in the same order as
        /// Execute, so the HANA switch to NoParsing applies here too; the static B1Recordset
        /// helpers run the query and extract the value.
        /// </summary>
        public Businesslogic.B1Time ExecuteAndGetB1TimeValue()
        {
            return B1Recordset.GetB1TimeValueFromSql(GetSqlToExecute().ToString(), _options);
        }

        public DateTime ExecuteAndGetDateTimeValue()
        {
            return B1Recordset.GetDateTimeValueFromSQLEx(GetSqlToExecute().ToString(), _options);
        }

        public double ExecuteAndGetDoubleValue()
        {
            return B1Recordset.GetDoubleValueFromSQL(GetSqlToExecute().ToString(), _options);
        }

        public int ExecuteAndGetIntegerValue()
        {
            return B1Recordset.GetIntegerValueFromSQL(GetSqlToExecute().ToString(), _options);
        }

        public string ExecuteAndGetStringValue()
        {
            return B1Recordset.GetStringValueFromSQL(GetSqlToExecute().ToString(), _options);
        }

        public double[] ExecuteAndGetArrayAsDoubles()
        {
            return B1Recordset.GetArrayAsDoubles(GetSqlToExecute().ToString(), _options);
        }

        public int[] ExecuteAndGetArrayAsIntegers()
        {
            return B1Recordset.GetArrayAsIntegers(GetSqlToExecute().ToString(), _options);
        }

        public string[] ExecuteAndGetArrayAsStrings()
        {
            return B1Recordset.GetArrayAsStrings(GetSqlToExecute().ToString(), _options);
        }
    }
}
