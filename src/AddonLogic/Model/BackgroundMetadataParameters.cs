using SAPbobsCOM;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    /// Encapsulates the parameters for logging in to DI Api in the background
    /// </summary>
    internal class BackgroundMetadataParameters
    {
        /// <summary>
        /// Initializes the parameters
        /// </summary>
        /// <param name="server">The server to connect to</param>
        /// <param name="username">The username of the B1 system</param>
        /// <param name="password">The password of the B1 system</param>
        /// <param name="databaseName">The name of the database</param>
        /// <param name="databaseUsername">The username used to connect to the database</param>
        /// <param name="databasePassword">The password of the database user</param>
        /// <param name="language">The language to use</param>
        /// <param name="serverTypes">The database type</param>
        public BackgroundMetadataParameters(string server, string username, string password, string databaseName, string databaseUsername, string databasePassword, BoSuppLangs language, BoDataServerTypes serverTypes, bool useTrusted)
        {
            // All values are copied as given; none are checked for null or empty.
            Server = server;
            Username = username;
            Password = password;
            DatabaseName = databaseName;
            DatabaseUsername = databaseUsername;
            DatabasePassword = databasePassword;
            Language = language;
            ServerTypes = serverTypes;
            // When true the database username and password are expected not to be needed for the
            // connection.
            UseTrusted = useTrusted;
        }

        /// <summary>
        /// The server to connect to
        /// </summary>
        public string Server { get; set; }

        /// <summary>
        /// The username of the B1 system
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// The password of the B1 system
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The name of the database
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// The database username
        /// </summary>
        public string DatabaseUsername { get; set; }

        /// <summary>
        /// The database password
        /// </summary>
        public string DatabasePassword { get; set; }

        /// <summary>
        /// The language to use
        /// </summary>
        public BoSuppLangs Language { get; set; }

        /// <summary>
        /// The database type
        /// </summary>
        public BoDataServerTypes ServerTypes { get; set; }

        /// <summary>
        /// Whether the background login uses a trusted Windows connection instead of the database
        /// username and password.
        /// </summary>
        public bool UseTrusted { get; set; }
    }
}
