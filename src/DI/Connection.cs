/*
 * Keeps one process-wide DI API company object and the ways of connecting it, all guarded by a
 * single lock. A UI add-on passes the running application to Connect, which binds the company by
 * cookie context, by handing it the application, or by taking the application's own company.
 * Credential overloads validate input, refuse a different target while connected, and log on
 * through ConnectToDi, which retries known error codes on a fresh object. ConnectLazy stores
 * credentials and sets up a direct database data layer; the DI login waits for the first
 * SboCompany read. Disconnect empties dependent caches before logging off.
 */
using System;
using System.Threading;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.DI.Metadata;
using SBO.DataAccess;
using SBO.DataAccess.AdoNet;
using SBO.DataAccess.DI;
using SBO.DataAccess.Hana;
using SBO.DataAccess.Hana.Control;
using SBO.Enviroment;
using JetBrains.Annotations;


namespace SBO.DI
{
    [PublicAPI]
    [PublicCodeCoverage]
    public abstract class Connection
    {
        /// <summary>
        /// Connect(object) casts the integer from the connect-method option file to this enum, so
        /// 0, 1 and 2 select these members in order; any other number matches no case and takes the
        /// cookie branch.
        /// </summary>
        public enum DiApiConnectionMethod
        {
            Cookie,
            CompanySetApplication,
            ApplicationGetCompany
        }

        #region Error Codes

        /// <summary>
        /// The SLD was offline, or the credentials were incorrect
        /// </summary>
        public const int ErrorCodeFailedToConnectOrLogonToSld = -8037;
        /// <summary>
        /// Together with the SLD code above, this code and the four below form the set ConnectToDi
        /// retries; any other code is reported and thrown at once.
        /// </summary>
        public const int ErrorCodeTheObserverDllIHasFailed = -105;
        public const int ErrorCodeGenericError = -10;
        public const int ErrorCodeConnectionToTheLicenseDatabaseHasFailed = -104;
        public const int ErrorCodeErrorExtractingDllFromCab = -112;
        public const int ErrorCodeDatabaseServerTypeNotSupported = -119;

        #endregion

        #region Private Properties

        /// <summary>
        /// The single company object every method here works on. GetCompanyClass creates it on
        /// first need. It is replaced by the ApplicationGetCompany branch, by ConnectToDi before a
        /// retry, by the SboCompany setter and by ResetCompanyObject. A reference taken before a
        /// connect may therefore no longer be the object in use.
        /// </summary>
        private static SAPbobsCOM.Company _sboCompany;

        /// <summary>
        /// Monitor locks are re-entrant on the same thread, so ConnectToDi can take this lock again
        /// while Connect or SboCompany already holds it, including across its own recursive
        /// retries.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Tries the COM construction up to three times, with a 100 ms pause before the second and
        /// third tries; if the third also throws, that exception reaches the caller.
        /// </summary>
        static SAPbobsCOM.CompanyClass GetCompanyClass()
        {
            try
            {
                return new SAPbobsCOM.CompanyClass();
            }
            catch
            {
                try
                {
                    Thread.Sleep(100);
                    return new SAPbobsCOM.CompanyClass();
                }
                catch
                {
                    Thread.Sleep(100);
                    return new SAPbobsCOM.CompanyClass();
                }
            }
        }

        #endregion

        #region number

        /// <summary>
        /// Used by Connect(object) only when the connect-method option file gives no value.
        /// </summary>
        public static DiApiConnectionMethod DefaultConnectionMethod { get; set; } = DiApiConnectionMethod.Cookie;

        /// <summary>
        /// Binds the shared company to the running UI client. When the company already reports
        /// Connected, the login steps are skipped and only Initialized and the last-known-login
        /// bookkeeping run.
        /// </summary>
        public static void Connect(object sboApplication)
        {
            lock (SyncRoot)
            {
                if (_sboCompany == null)
                {
                    _sboCompany = GetCompanyClass();
                }

                // Runs on every call, including calls that find the company already connected.
                SapLogArchiveController.ArchiveSapDiApiLogs();

                if (!_sboCompany.Connected)
                {
                    // The parameter is typed object; a value that is not a UI Application fails
                    // this cast with InvalidCastException.
                    var sboApplicationSpecific = (SAPbouiCOM.Application)sboApplication;
                    var diApiConnectMethod = DefaultConnectionMethod;
                    var fileOptionController = new FileOptionController(FileType.DiApiConnectMethod);
                    var optionConnectMethod =
                        fileOptionController.GetFileContentAsInteger(FileLocation.UserFolder,
                                                                     FileLocation.ProgramDataFolder,
                                                                     FileLocation.AddOnFolder);

                    // A non-null result from the user, program-data or add-on folder option file
                    // overrides DefaultConnectionMethod.
                    if (optionConnectMethod != null)
                    {
                        diApiConnectMethod = (DiApiConnectionMethod)optionConnectMethod.Value;
                    }

                    // Set on the current object before the method switch; the credential path in
                    // ConnectToDi uses ln_English instead.
                    _sboCompany.language = SAPbobsCOM.BoSuppLangs.ln_English_Gb;

                    switch (diApiConnectMethod)
                    {
                        case DiApiConnectionMethod.CompanySetApplication:
                            _sboCompany.Application = sboApplicationSpecific;
                            break;

                        case DiApiConnectionMethod.ApplicationGetCompany:
                            // Replaces the shared object with the company the UI client hands out,
                            // so the object created above is dropped and Connect below runs on the
                            // client's company.
                            _sboCompany = (SAPbobsCOM.Company)sboApplicationSpecific.Company.GetDICompany();
                            break;

                        default:
                            // Cookie path: the company produces a cookie, the UI client turns it
                            // into a connection context, and that context becomes the company's
                            // login context before Connect.
                            var cookie = _sboCompany.GetContextCookie();
                            var connectionContext = GetConnectionContext(sboApplicationSpecific, cookie);
                            _sboCompany.SetSboLoginContext(connectionContext);
                            break;
                    }

                    // DI API Connect returns 0 on success; any other value raises the error events
                    // and a DiConnectionException whose message reads code, dash, message.
                    if (_sboCompany.Connect() != 0)
                    {
                        _sboCompany.GetLastError(out var errCode, out var errMsg);

                        OnConnectionError(errCode, errMsg, _sboCompany.DbServerType == SAPbobsCOM.BoDataServerTypes.dst_HANADB);

                        throw new DiConnectionException($"{errCode} - {errMsg}");
                    }
                }
                // Set whether this call connected or found the company already connected.
                Initialized = true;

                // With lazy DI connection enabled, the current database information is saved as
                // the last known login.
                if (Addon.LazyDiApiConnection)
                {
                    var di = DatabaseInformationController.GetDatabaseInformation();
                    var lastKnownDatabaseLoginInfoController = new LastKnownDatabaseLoginInfoController();
                    lastKnownDatabaseLoginInfoController.SaveLastKnownDatabaseLoginInfo(di);
                }
            }
        }

        /// <summary>
        /// Same three-try pattern as GetCompanyClass: two 100 ms pauses, and the third failure
        /// propagates.
        /// </summary>
        private static string GetConnectionContext(SAPbouiCOM.Application sboApplicationSpecific, string cookie)
        {
            try
            {
                return sboApplicationSpecific.Company.GetConnectionContext(cookie);
            }
            catch
            {
                try
                {
                    Thread.Sleep(100);
                    return sboApplicationSpecific.Company.GetConnectionContext(cookie);
                }
                catch
                {
                    Thread.Sleep(100);
                    return sboApplicationSpecific.Company.GetConnectionContext(cookie);
                }
            }
        }

        /// <summary>
        /// Connect to a B1 Database using DI
        /// </summary>
        /// <param name="server">The IP Address / DNS name for the server</param>
        /// <param name="username">User Name</param>
        /// <param name="password">Password</param>
        /// <param name="databaseName">Database</param>
        /// <param name="dbUsername">Database Username (from Goto > Administration > Data Import / Export > DI Database Server Connection...)</param>
        /// <param name="dbPassword">Database Password</param>
        /// <param name="licenseServer"></param>
        /// <param name="useTrusted"></param>
        /// <param name="language"></param>
        /// <param name="serverType"></param>
        [Obsolete("JD - 20170616 - LicenseServer and Language are not required. Use version that does not require this.")]
        public static void Connect(string server, string username, string password, string databaseName, string dbUsername, string dbPassword, string licenseServer, bool useTrusted,
                                   SAPbobsCOM.BoSuppLangs language, SAPbobsCOM.BoDataServerTypes serverType)
        {
            // Forwards to the current credential overload; licenseServer and language are ignored.
            Connect(server, username, password, databaseName, dbUsername, dbPassword, useTrusted, serverType);
        }

        /// <summary>
        /// Older credential overload that logs on directly instead of through ConnectToDi, so it
        /// has no retry on known error codes and sets the license server and language itself.
        /// </summary>
        [Obsolete("JD - 20170616 - LicenseServer and Language are not required. Use version that does not require this.")]
        public static void Connect(string server, string username, string password, string databaseName, string licenseServer,
                                   SAPbobsCOM.BoSuppLangs language, SAPbobsCOM.BoDataServerTypes serverType)
        {
            lock (SyncRoot)
            {
                SapLogArchiveController.ArchiveSapDiApiLogs();

                if (_sboCompany == null)
                {
                    _sboCompany = GetCompanyClass();
                }

                // Server, user and database must be non-blank; the password is not checked.
                if (string.IsNullOrWhiteSpace(server)) { throw new DiConnectionException("No server defined"); }
                if (string.IsNullOrWhiteSpace(username)) { throw new DiConnectionException("No username defined"); }
                if (string.IsNullOrWhiteSpace(databaseName)) { throw new DiConnectionException("No Database defined"); }

                // ReSharper disable StringCompareIsCultureSpecific.1
                if (_sboCompany.Connected)
                {
                    // Comparisons ignore case. A company connected to SRV/DB1 accepts a call for
                    // srv/db1 by the same user and leaves the existing login as it is. A different
                    // server, database or user throws instead of reconnecting.
                    if (!string.Equals(_sboCompany.Server, server, StringComparison.InvariantCultureIgnoreCase)
                        || !string.Equals(_sboCompany.CompanyDB, databaseName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // already connected
                        throw new DiConnectionException("Already connected. Disconnect before connecting to another company");
                    }

                    if (!string.Equals(_sboCompany.UserName, username, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // already connected
                        throw new DiConnectionException("Already connected. Disconnect before connection with another user");
                    }
                }
                // ReSharper restore StringCompareIsCultureSpecific.1

                if (!_sboCompany.Connected)
                {
                    _sboCompany.Server = server;
                    _sboCompany.UserName = username;
                    _sboCompany.Password = password;
                    _sboCompany.CompanyDB = databaseName;
                    // A blank licenseServer leaves whatever LicenseServer value the object already
                    // had.
                    if (!string.IsNullOrWhiteSpace(licenseServer))
                    {
                        _sboCompany.LicenseServer = licenseServer;
                    }
                    _sboCompany.language = language;
                    _sboCompany.DbServerType = serverType;

                    if (_sboCompany.Connect() != 0)
                    {
                        _sboCompany.GetLastError(out var errCode, out var errMsg);

                        OnConnectionError(errCode, errMsg, _sboCompany.DbServerType == SAPbobsCOM.BoDataServerTypes.dst_HANADB);

                        throw new DiConnectionException($"{errCode} - {errMsg}");
                    }

                    // The recordset data layer is initialised only when this call made the
                    // connection.
                    DataLayer.Initialize(new B1RecordsetDataLayerProvider());
                }
            }
            // Runs after the lock is released, and also when the company was already connected, so
            // ConnectionSuccess fires for a call that changed nothing.
            Initialized = true;
            OnConnectionSuccess();
        }

        /// <summary>
        /// Holds the credentials ConnectLazy received until the first SboCompany read needs them
        /// for the DI login.
        /// </summary>
        private class LazyExternalDiConnection
        {
            internal string Server { get; }
            internal string Username { get; }
            internal string Password { get; }
            internal string DatabaseName { get; }
            internal string DbUsername { get; }
            internal string DbPassword { get; }
            internal bool UseTrusted { get; }
            internal SAPbobsCOM.BoDataServerTypes ServerType { get; }
            public LazyExternalDiConnection(string server, string username, string password, string databaseName, string dbUsername, string dbPassword, bool useTrusted,
                                            SAPbobsCOM.BoDataServerTypes serverType)
            {
                Server = server;
                Username = username;
                Password = password;
                DatabaseName = databaseName;
                DbUsername = dbUsername;
                DbPassword = dbPassword;
                UseTrusted = useTrusted;
                ServerType = serverType;
            }

        }

        /// <summary>
        /// Non-null once ConnectLazy has run. From then on SboCompany connects on demand, and
        /// GetUserName, GetCompanyDb and GetServer answer from here without touching the company.
        /// </summary>
        private static LazyExternalDiConnection _lazyDiConnection;

        /// <summary>
        /// Will allow the DI api company object to connect lazily.
        /// This is needed if the users database connection can be be initialized when they are
        /// not completely logged in, like for example with SBO Customer Portal.
        /// 
        /// Warning - NOT READY FOR PRODUCTION!! - EXPERIMENTAL
        /// </summary>
        /// <param name="server"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="databaseName"></param>
        /// <param name="dbUsername"></param>
        /// <param name="dbPassword"></param>
        /// <param name="useTrusted"></param>
        /// <param name="serverType"></param>
        public static void ConnectLazy(string server, string username, string password, string databaseName, string dbUsername, string dbPassword, bool useTrusted,
                                       SAPbobsCOM.BoDataServerTypes serverType)
        {
            // Does not log on to DI. It validates the same way as Connect, stores the credentials,
            // points the data layer straight at the database and caches its connection
            // information. The DI login is deferred to InitializeAdHocLazyConnection.
            lock (SyncRoot)
            {
                if (_sboCompany == null)
                {
                    _sboCompany = GetCompanyClass();
                }

                if (string.IsNullOrWhiteSpace(server)) { throw new DiConnectionException("No server defined"); }
                if (string.IsNullOrWhiteSpace(username)) { throw new DiConnectionException("No username defined"); }
                if (string.IsNullOrWhiteSpace(databaseName)) { throw new DiConnectionException("No Database defined"); }

                // ReSharper disable StringCompareIsCultureSpecific.1
                if (_sboCompany.Connected)
                {
                    if (!string.Equals(_sboCompany.Server, server, StringComparison.InvariantCultureIgnoreCase)
                        || !string.Equals(_sboCompany.CompanyDB, databaseName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // already connected
                        throw new DiConnectionException("Already connected. Disconnect before connecting to another company");
                    }

                    if (!string.Equals(_sboCompany.UserName, username, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // already connected
                        throw new DiConnectionException("Already connected. Disconnect before connection with another user");
                    }
                }
                // ReSharper restore StringCompareIsCultureSpecific.1

                _lazyDiConnection = new LazyExternalDiConnection(server, username, password, databaseName, dbUsername, dbPassword, useTrusted,
                                                                 serverType);

                // Recorded first, so other code sees the database type without a DI login.
                Addon.CurrentDatabaseType = _lazyDiConnection.ServerType;

                IDataLayerProvider dataLayerProvider;

                // HANA servers get the HANA provider with parameter and quote style conversion and
                // a query cache. Every other server type goes through ADO.NET, which alone
                // receives UseTrusted.
                if (_lazyDiConnection.ServerType == SAPbobsCOM.BoDataServerTypes.dst_HANADB)
                {
                    dataLayerProvider = new HanaDataLayerProvider(new HanaDataLayerProviderConnectionInformation(_lazyDiConnection.Server, _lazyDiConnection.DatabaseName,
                                                                                                                 _lazyDiConnection.DbUsername, _lazyDiConnection.DbPassword),
                                                                  new QueryOption(QueryConversion.ConvertParameterStyleAndQuoteStyle),
                                                                  new QueryCacheDatabaseController());

                }
                else
                {
                    dataLayerProvider = new AdoNetDataLayerProvider(new AdoNetDataLayerProviderConnectionInformation(_lazyDiConnection.Server, _lazyDiConnection.DatabaseName,
                                                                                                                     _lazyDiConnection.DbUsername, _lazyDiConnection.DbPassword,
                                                                                                                     _lazyDiConnection.UseTrusted)
                    );
                }

                // Replaces the data layer instance other code resolves, so queries run over this
                // direct provider rather than through DI.
                DataLayerHelper.OverrideBestPossibleInstance(new DataLayerInstance(dataLayerProvider));
                // Caches database information built from the lazy credentials, including the
                // server type.
                DatabaseInformationController.SetCachedDbConnection(new DatabaseInformation(_lazyDiConnection.DbUsername, _lazyDiConnection.DbPassword, _lazyDiConnection.UseTrusted,
                                                                            _lazyDiConnection.Server, _lazyDiConnection.DatabaseName, _lazyDiConnection.ServerType));

                DataLayer.Initialize(new B1RecordsetDataLayerProvider());
            }
        }

        /// <summary>
        /// Connect to a B1 Database using DI
        /// </summary>
        /// <param name="server">The IP Address / DNS name for the server</param>
        /// <param name="username">User Name</param>
        /// <param name="password">Password</param>
        /// <param name="databaseName">Database</param>
        /// <param name="dbUsername">Database Username (from Goto > Administration > Data Import / Export > DI Database Server Connection...)</param>
        /// <param name="dbPassword">Database Password</param>
        /// <param name="useTrusted"></param>
        /// <param name="serverType"></param>
        public static void Connect(string server, string username, string password, string databaseName, string dbUsername, string dbPassword, bool useTrusted,
                                   SAPbobsCOM.BoDataServerTypes serverType)
        {
            // Main credential login. If already connected to the same server, database and user
            // (ignoring case), it returns without doing anything. A different target throws.
            // Otherwise it logs on through ConnectToDi and then initialises the recordset data
            // layer.
            lock (SyncRoot)
            {
                if (_sboCompany == null)
                {
                    _sboCompany = GetCompanyClass();
                }

                if (string.IsNullOrWhiteSpace(server)) { throw new DiConnectionException("No server defined"); }
                if (string.IsNullOrWhiteSpace(username)) { throw new DiConnectionException("No username defined"); }
                if (string.IsNullOrWhiteSpace(databaseName)) { throw new DiConnectionException("No Database defined"); }

                // ReSharper disable StringCompareIsCultureSpecific.1
                if (_sboCompany.Connected)
                {
                    if (!string.Equals(_sboCompany.Server, server, StringComparison.InvariantCultureIgnoreCase)
                        || !string.Equals(_sboCompany.CompanyDB, databaseName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // already connected
                        throw new DiConnectionException("Already connected. Disconnect before connecting to another company");
                    }

                    if (!string.Equals(_sboCompany.UserName, username, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // already connected
                        throw new DiConnectionException("Already connected. Disconnect before connection with another user");
                    }
                }
                // ReSharper restore StringCompareIsCultureSpecific.1
                else
                {
                    ConnectToDi(server, username, password, databaseName, dbUsername, dbPassword, useTrusted, serverType);

                    DataLayer.Initialize(new B1RecordsetDataLayerProvider());
                }
            }
        }

        /// <summary>
        /// Fills the company's login properties and calls Connect. For one of the six retry codes
        /// it builds a new company object and calls itself with retryCount one higher. Any other
        /// failure, or a retry code at the limit, raises the error events and throws.
        /// </summary>
        private static void ConnectToDi(string server, string username, string password, string databaseName,
                                        string dbUsername, string dbPassword, bool useTrusted,
                                        SAPbobsCOM.BoDataServerTypes serverType, int retryCount = 0)
        {
            lock (SyncRoot)
            {
                SapLogArchiveController.ArchiveSapDiApiLogs();

                _sboCompany.Server = server;
                _sboCompany.UserName = username;
                _sboCompany.Password = password;
                _sboCompany.CompanyDB = databaseName;
                // Empty database credentials leave the object's existing DbUserName and DbPassword
                // in place instead of clearing them.
                if (!string.IsNullOrEmpty(dbUsername)) { _sboCompany.DbUserName = dbUsername; }
                if (!string.IsNullOrEmpty(dbPassword)) { _sboCompany.DbPassword = dbPassword; }
                _sboCompany.UseTrusted = useTrusted;
                _sboCompany.language = SAPbobsCOM.BoSuppLangs.ln_English;
                _sboCompany.DbServerType = serverType;

                // Taken before Connect so the error events report the server type that was
                // requested.
                var isHana = _sboCompany.DbServerType == SAPbobsCOM.BoDataServerTypes.dst_HANADB;

                if (_sboCompany.Connect() != 0)
                {
                    _sboCompany.GetLastError(out var errCode, out var errMsg);
                    if (
                        errCode == ErrorCodeTheObserverDllIHasFailed
                        || errCode == ErrorCodeGenericError
                        || errCode == ErrorCodeConnectionToTheLicenseDatabaseHasFailed
                        || errCode == ErrorCodeErrorExtractingDllFromCab
                        || errCode == ErrorCodeFailedToConnectOrLogonToSld
                        || errCode == ErrorCodeDatabaseServerTypeNotSupported)
                    {
                        // Trace: the first attempt fails with -10 at retryCount 0, so a second
                        // runs at 1. If that fails too, a third runs at 2. A third failure finds 2
                        // is not below 2 and throws. A retry code therefore allows three attempts
                        // in all, each on a new company object.
                        if (retryCount < 2)
                        {
                            // This is a known issue, If we get this error we should just try again
                            _sboCompany = GetCompanyClass();
                            retryCount++;
                            ConnectToDi(server, username, password, databaseName, dbUsername, dbPassword, useTrusted, serverType, retryCount);
                        }
                        else
                        {
                            OnConnectionError(errCode, errMsg, isHana);
                            throw new DiConnectionException($"{errCode} - {errMsg}");
                        }
                    }
                    else
                    {
                        OnConnectionError(errCode, errMsg, isHana);
                        throw new DiConnectionException($"{errCode} - {errMsg}");
                    }
                }
            }

            // Reached by the successful attempt and again by each outer call its retries unwind
            // through.
            Initialized = true;
            OnConnectionSuccess();
        }

        /// <summary>
        /// Returns a list of company databases on a B1 SQL server
        /// </summary>
        /// <param name="server">The IP Address / DNS name for the server</param>
        /// <returns></returns>
        public static SAPbobsCOM.Recordset GetCompanyList(string server)
        {
            // Uses a separate, never-connected company object with only Server set; the shared
            // object is not touched.
            var sboCompany = new SAPbobsCOM.Company
            {
                Server = server
            };
            return sboCompany.GetCompanyList();
        }

        /// <summary>
        /// Disconnect instance
        /// </summary>
        public static void Disconnect()
        {
            // Returns early when there is no company or it is not connected, and in that case
            // leaves every cache as it is.
            lock (SyncRoot)
            {
                if (_sboCompany == null)
                {
                    return;
                }

                if (!_sboCompany.Connected)
                {
                    return;
                }

                // Cleanup caches
                UserDefinedTables.ClearCache();
                UserDefinedFields.ClearCache();
                UserDefinedKeys.ClearCache();
                UserDefinedObjects.ClearCache();

                DatabaseInformationController.ClearCache();
                PartnerInformationController.ClearCache();

                UserInformation.ClearCache();
                SboVersion.ClearCache();

                Businesslogic.B1CompanyInfo.ClearCache();
                Businesslogic.UdfHelper.FixedValidValuesFromUdfCache.Clear();

                // The data layer choice is refreshed while the company is still connected, before
                // the DI logoff below.
                DataLayerHelper.RefreshBestPossibleDataLayerInstance();

                // Disconnect DI API Company
                _sboCompany.Disconnect();
            }
        }
        /// <summary>
        /// Gets or Sets the DI API Company DI Object
        /// </summary>
        public static SAPbobsCOM.Company SboCompany
        {
            // A read may trigger a login. With lazy DI connection enabled it asks Addon to
            // connect, and after ConnectLazy it logs on with the stored credentials. A failed
            // deferred login from ConnectLazy throws DiConnectionException out of this getter.
            get
            {
                lock (SyncRoot)
                {
                    if (_sboCompany == null)
                    {
                        _sboCompany = GetCompanyClass();
                    }

                    if (Addon.LazyDiApiConnection && !_sboCompany.Connected)
                    {
                        Addon.ConnectToDi(true);

                    }

                    // Checked after the Addon path, so it logs on only if the company is still
                    // disconnected.
                    if (_lazyDiConnection != null && !_sboCompany.Connected)
                    {
                        InitializeAdHocLazyConnection();
                    }
                    return _sboCompany;
                }
            }
            set
            {
                // Replaces the shared object and marks Initialized without connecting or taking
                // the lock.
                _sboCompany = value;
                Initialized = true;
            }
        }

        /// <summary>
        /// This returns the sboCompany without call Connect - which is not ideal but needed in a few instances. 
        /// </summary>
        internal static SAPbobsCOM.Company SboCompanyRaw
        {
            // Never triggers a lazy login; GetLastError reads errors through this property, so
            // asking for the last error does not start a connection attempt.
            get
            {
                lock (SyncRoot)
                {
                    if (_sboCompany == null)
                    {
                        _sboCompany = GetCompanyClass();
                    }
                    return _sboCompany;
                }
            }
        }

        /// <summary>
        /// Logs on with the stored DI credentials. Database user, password and trusted login are
        /// passed as null, null and false, so the object keeps any database credentials it already
        /// had.
        /// </summary>
        private static void InitializeAdHocLazyConnection()
        {
            ConnectToDi(
                _lazyDiConnection.Server,
                _lazyDiConnection.Username,
                _lazyDiConnection.Password,
                _lazyDiConnection.DatabaseName,
                null,
                null,
                false,
                _lazyDiConnection.ServerType);

        }

        /// <summary>
        /// A flag to determine if the SboCompany is initialized
        /// </summary>
        internal static bool Initialized { get; set; }

        /// <summary>
        /// Swaps in a new company object without disconnecting the previous one or changing
        /// Initialized.
        /// </summary>
        internal static void ResetCompanyObject()
        {
            _sboCompany = GetCompanyClass();
        }

        #endregion
        #region attributes

        /// <summary>
        /// ConnectionSuccess is raised by ConnectToDi and by the older credential overload.
        /// ConnectionError and ConnectionErrorEx are raised together for each reported login
        /// failure; the first receives only the code.
        /// </summary>
        public static event Action ConnectionSuccess;
        public static event Action<int> ConnectionError;
        public static event Action<ConnectionErrorDetails> ConnectionErrorEx;

        private static void OnConnectionSuccess() => ConnectionSuccess?.Invoke();
        private static void OnConnectionError(int errorCode, string errorDescription, bool isHana)
        {
            ConnectionError?.Invoke(errorCode);
            ConnectionErrorEx?.Invoke(new ConnectionErrorDetails(errorCode, errorDescription, isHana));
        }
        #endregion

        /// <summary>
        /// Get the current Username from the DI API Company DI object
        /// </summary>
        /// <returns></returns>
        public static string GetUserName()
        {
            // After ConnectLazy these getters answer from stored credentials, so reading them does
            // not start the deferred DI login.
            if (_lazyDiConnection == null)
            {
                return SboCompany.UserName;
            }
            return _lazyDiConnection.Username;
        }

        /// <summary>
        /// Get the current CompanyDB from the DI API Company DI object
        /// </summary>
        /// <returns></returns>
        public static string GetCompanyDb()
        {
            if (_lazyDiConnection == null)
            {
                return SboCompany.CompanyDB;
            }
            return _lazyDiConnection.DatabaseName;
        }

        /// <summary>
        /// Get the current Server from the DI API Company DI object
        /// </summary>
        /// <returns></returns>
        public static string GetServer()
        {
            if (_lazyDiConnection == null)
            {
                return SboCompany.Server;
            }
            return _lazyDiConnection.Server;
        }
    }
}
