using SAPbobsCOM;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    /// A model that holds information about last known successful login information of the database
    /// </summary>
    internal class LastKnowDatabaseLoginInfo
    {

        /// <summary>
        /// The username
        /// </summary>
        public string Username { get;  }

        /// <summary>
        /// The password in clear-text
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// The password in encrypted text
        /// </summary>
        public string PasswordEncrypted { get; }

        /// <summary>
        /// Should it login through a trusted connection
        /// </summary>
        public bool UseIntegratedSecurity { get; }

        /// <summary>
        /// The database type
        /// </summary>
        public BoDataServerTypes DataServerType { get; }

        /// <summary>
        /// The server name
        /// </summary>
        public string Server { get; }

        /// <summary>
        /// The database name
        /// </summary>
        public string Database { get; }

        /// <summary>
        /// A flag that indicates if the system is hana or no
        /// </summary>
        public bool IsHana => DataServerType == BoDataServerTypes.dst_HANADB;

        /// <summary>
        /// Initializes the model
        /// </summary>
        /// <param name="server">Server</param>
        /// <param name="database">The database name</param>
        /// <param name="username">The username</param>
        /// <param name="password">The password in clear-text</param>
        /// <param name="passwordEncrypted">The password encrypted</param>
        /// <param name="useIntegratedSecurity">Should login through a trusted connection</param>
        /// <param name="dataServerType">The type of database</param>
        public LastKnowDatabaseLoginInfo(string server, string database, string username, string password, string passwordEncrypted, bool useIntegratedSecurity, BoDataServerTypes dataServerType)
        {
            // All values are kept read-only after construction, so the last successful login
            // cannot be changed afterwards.
            Server = server;
            Database = database;
            Username = username;
            // Both the clear-text and the encrypted password are kept, so either form can be used
            // without converting.
            Password = password;
            PasswordEncrypted = passwordEncrypted;
            UseIntegratedSecurity = useIntegratedSecurity;
            // IsHana is derived from this value and only matches dst_HANADB.
            DataServerType = dataServerType;
        }
    }
}
