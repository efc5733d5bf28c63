using System.Data.Common;
using System.Text.RegularExpressions;
using SBO.AddonLogic.Control;
using SBO.DataAccess.AdoNet;
using SBO.DataAccess.Hana.Control;

namespace SBO.DataAccess.Hana
{
    /// <summary>
    ///     Runs queries directly on the HANA database through the HANA ADO.NET client, converting
    ///     the add-on's T-SQL as its query option says
    /// </summary>
    public class HanaDataLayerProvider : AdoNetDataLayerProvider
    {
        /// <summary>
        /// The invariant name the HANA ADO.NET client registers with the framework.
        /// </summary>
        private const string HanaProviderInvariantName = "Sap.Data.Hana";

        /// <summary>
        /// String literals and quoted names are matched so they are kept as they are; [name] and
        /// @name (not @@name) outside them are converted.
        /// </summary>
        private static readonly Regex ParameterAndQuoteStyle = new Regex(@"'(?:[^']|'')*'|""(?:[^""]|"""")*""|\[(?<name>(?:[^\]]|\]\])*)\]|@@\w+|@(?<parameter>\w+)");

        private readonly DbProviderFactory _factory;
        private readonly string _database;
        private readonly QueryOption _queryOption;
        private readonly IHanaQueryCacheController _queryCacheController;

        public HanaDataLayerProvider(HanaDataLayerProviderConnectionInformation connectionInformation, QueryOption queryOption, IHanaQueryCacheController queryCacheController)
            : this(connectionInformation.ConnectionString, connectionInformation.Database, queryOption, queryCacheController)
        {
        }

        /// <summary>
        /// Fails here, with the framework's exception, when the HANA client is not installed.
        /// </summary>
        public HanaDataLayerProvider(string connectionString, string database, QueryOption queryOption, IHanaQueryCacheController queryCacheController)
            : base(connectionString)
        {
            _factory = DbProviderFactories.GetFactory(HanaProviderInvariantName);
            _database = database;
            _queryOption = queryOption;
            _queryCacheController = queryCacheController;
        }

        public override DataLayerProviderType Type => DataLayerProviderType.Hana;

        public override bool IsHanaConnection => true;

        protected override SqlToExecuteEventProvider EventProvider => SqlToExecuteEventProvider.Hana;

        /// <summary>
        /// Every connection works in the company database's schema.
        /// </summary>
        protected override DbConnection OpenConnection()
        {
            var connection = _factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SET SCHEMA \"" + _database.Replace("\"", "\"\"") + "\"";
                command.ExecuteNonQuery();
            }

            return connection;
        }

        /// <summary>
        /// NoParsing runs the text as written. Otherwise the text is converted as the query option
        /// says, and its parameters and bracketed names always take the HANA style.
        /// </summary>
        protected override string PrepareCommandText(string commandText, QueryParsingOptions options)
        {
            if (options == QueryParsingOptions.NoParsing)
            {
                return commandText;
            }

            switch (_queryOption.QueryConversion)
            {
                case QueryConversion.AutomaticConversion:
                    // Like the data API recordset, only plain queries go through the query cache;
                    // the cache's own queries (DoNotUseHanaQueryCache) are already HANA SQL.
                    if (options == QueryParsingOptions.None)
                    {
                        commandText = _queryCacheController.GetHanaFromTsql(commandText);
                    }
                    break;
                case QueryConversion.ParameterSqlQueryConversion:
                    commandText = TsqlToHanaConverter.ConvertTsqlToHana(commandText, false, true);
                    break;
            }

            return ParameterAndQuoteStyle.Replace(commandText, match =>
                match.Groups["name"].Success ? "\"" + match.Groups["name"].Value.Replace("]]", "]").Replace("\"", "\"\"") + "\""
                : match.Groups["parameter"].Success ? ":" + match.Groups["parameter"].Value
                : match.Value);
        }

        /// <summary>
        /// Parameters are named without the @, as they stand (:name) in the converted text.
        /// </summary>
        protected override string GetParameterName(string name)
        {
            return name.TrimStart('@');
        }

        /// <summary>
        /// The versions the data layer tells apart are SQL Server's.
        /// </summary>
        public override DatabaseVersionInformation GetDatabaseVersionInformation()
        {
            return new DatabaseVersionInformation(DatabaseVersion.NotApplicable);
        }
    }
}
