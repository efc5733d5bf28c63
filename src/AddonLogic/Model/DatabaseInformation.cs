using System;
using System.IO;
using System.Text;
using SAPbobsCOM;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Encapsulates the information about databases
    /// </summary>
    public class DatabaseInformation
    {
        /// <summary>
        ///     Initializes the database information
        /// </summary>
        /// <param name="databaseUsername">Username of the database</param>
        /// <param name="databasePassword">Password of the database</param>
        /// <param name="server">Server to connect to</param>
        /// <param name="database">Database name</param>
        /// <param name="dataServerType">Database type</param>
        [Obsolete("20120723 - Use overload that use integrated security")]
        public DatabaseInformation(string databaseUsername, string databasePassword, string server, string database,
            BoDataServerTypes dataServerType)
        {
            // UseIntegratedSecurity is always false with this overload, so the username and
            // password are always used.
            DatabaseUsername = databaseUsername;
            Database = database;
            Server = server;
            DatabasePassword = databasePassword;
            DataServerType = dataServerType;
            UseIntegratedSecurity = false;
        }

        /// <summary>
        ///     Initializes the database information
        /// </summary>
        /// <param name="databaseUsername">Username of the database</param>
        /// <param name="databasePassword">Password of the database</param>
        /// <param name="useIntegratedSecurity">Should a trusted connection be used</param>
        /// <param name="server">Server to connect to</param>
        /// <param name="database">Database name</param>
        /// <param name="dataServerType">Database type</param>
        public DatabaseInformation(string databaseUsername, string databasePassword, bool useIntegratedSecurity,
            string server, string database, BoDataServerTypes dataServerType)
        {
            // When useIntegratedSecurity is true, the username and password are ignored for SQL
            // Server but still used for HANA.
            UseIntegratedSecurity = useIntegratedSecurity;
            DatabaseUsername = databaseUsername;
            Database = database;
            Server = server;
            DatabasePassword = databasePassword;
            DataServerType = dataServerType;
        }

        /// <summary>
        ///     Use trusted connection flag
        /// </summary>
        public bool UseIntegratedSecurity { get; }

        /// <summary>
        ///     Represents the type of the database
        /// </summary>
        public BoDataServerTypes DataServerType { get; }

        /// <summary>
        ///     Represents the name of the server that holds the database
        /// </summary>
        public string Server { get; }

        /// <summary>
        ///     Represents the name of the database itself
        /// </summary>
        public string Database { get; }

        /// <summary>
        ///     Represents the username of the database account
        /// </summary>
        public string DatabaseUsername { get; }

        /// <summary>
        ///     Represents the password of the database account
        /// </summary>
        public string DatabasePassword { get; }

        /// <summary>
        ///     Get the connection string for the database
        /// </summary>
        /// <returns>Connection string</returns>
        public string GetConnectionString()
        {
            // Returns null for DB2, Sybase and MaxDB; callers should handle null.
            switch (DataServerType)
            {
                case BoDataServerTypes.dst_DB_2:
                case BoDataServerTypes.dst_SYBASE:
                case BoDataServerTypes.dst_MAXDB:
                    return null;

                case BoDataServerTypes.dst_HANADB:

                    #region B1CRHPROXY

                    var _Servertemp = Server;
                    string _Instance = null;
                    // A server given as "instance@host" is split into the host and the instance
                    // database. For example "NDB@srv:30015" gives SERVERNODE srv:30015 and
                    // DATABASENAME NDB.
                    int _ScopePosition = Server.IndexOf("@", StringComparison.InvariantCulture);
                    // Creating the file DISABLE_SERVER_INSTANCE_SPLIT.txt in the working directory
                    // turns the split off and passes the server through whole.
                    if (_ScopePosition != -1 && Server.Length > _ScopePosition && !File.Exists("DISABLE_SERVER_INSTANCE_SPLIT.txt"))
                    {
                        _Servertemp = Server.Substring(_ScopePosition + 1);
                        _Instance = Server.Substring(0, _ScopePosition);
                    }

                    StringBuilder Connection_String = new StringBuilder();
                    // Picks the 32-bit driver name when the process is 32-bit, based on pointer
                    // size.
                    Connection_String.Append((IntPtr.Size == 8) ? "DRIVER={B1CRHPROXY}" : "DRIVER={B1CRHPROXY32}");
                    // CS sets the schema to the company database. HANA always uses the username
                    // and password, even when integrated security is set.
                    Connection_String.AppendFormat(";UID={0};PWD={1};SERVERNODE={2};CS=\"{3}\"", DatabaseUsername, DatabasePassword, _Servertemp, Database);

                    if (!string.IsNullOrEmpty(_Instance))
                    {
                        // The instance is concatenated into the format string, so a brace in the
                        // instance makes AppendFormat throw.
                        Connection_String.AppendFormat(";DATABASENAME=" + _Instance);
                    }

                    return Connection_String.ToString();

                #endregion

                case BoDataServerTypes.dst_MSSQL:
                case BoDataServerTypes.dst_MSSQL2005:
                case BoDataServerTypes.dst_MSSQL2008:
                    // SQL Server types fall through to the builder below. Any enum value not
                    // listed also ends up there.
                    break;
            }
            var connectionString = new StringBuilder();

            //Do not send network protocoll tcp:
            //http://stackoverflow.com/questions/3970735/formathexception-when-using-ado-net-connection-under-net-3-5-clr-2
            if (UseIntegratedSecurity)
            {
                // Server is passed without a protocol prefix.
                connectionString.AppendFormat("Data Source={0};", Server);
                connectionString.AppendFormat("Initial Catalog={0};", Database);
                // Integrated security uses the Windows identity of the process and sends no
                // credentials.
                connectionString.AppendFormat(" Integrated Security = SSPI;");
            }
            else
            {
                connectionString.AppendFormat("Data Source={0};", Server);
                connectionString.AppendFormat("Initial Catalog={0};", Database);
                connectionString.AppendFormat("User Id={0};", DatabaseUsername);
                connectionString.AppendFormat("Password={0};", DatabasePassword);
            }

            return connectionString.ToString();
        }
    }
}
