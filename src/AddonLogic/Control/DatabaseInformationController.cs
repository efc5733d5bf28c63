/*
 * Works out the login details (user, password, integrated-security flag, server, database, server
 * type) that the add-on uses for its own direct database connections, and tests whether those
 * details work. GetDatabaseInformation builds the details in one of two ways: from a stored
 * last-known login while the DI API is not yet connected, or else from the "Setup" row of the
 * BOY_SBO_DBINFO user table. It keeps the table-based result in a static cache until Refresh,
 * ClearCache or SetCachedDbConnection replaces it. CanConnect opens a plain connection (SqlClient
 * for SQL Server, ODBC for HANA), checks SELECT/INSERT/UPDATE/DELETE rights and remembers
 * successful results per connection string. Stored passwords are Rijndael-encrypted with a key
 * derived from a fixed seed and salt, then Base64-encoded.
 */
using SAPbobsCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.DataAccess.AdoNet;
using SBO.DataAccess.Hana;
using SBO.DataAccess.Hana.Control;
using SBO.DI;
using SBO.Logging;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace SBO.AddonLogic.Control
{
    public static class DatabaseInformationController
    {
        /// <summary>
        /// Code of the single configuration row; GetFromDatabase creates it when missing, while
        /// SetDatabaseInformation requires it to exist already.
        /// </summary>
        private const string DefaultCode = "Setup";
        private const string DefaultName = "Setup";
        /// <summary>
        /// Table-based details shared by every caller; null means the next non-lazy
        /// GetDatabaseInformation call reads the table again.
        /// </summary>
        private static DatabaseInformation _cacheddatabaseInformation;
        /// <summary>
        /// Details built from the last-known login record in lazy mode; once assigned, later
        /// lazy-mode calls return it directly, and ClearCache and Refresh do not reset it.
        /// </summary>
        private static DatabaseInformation _databaseInformationFromFile;
        /// <summary>
        /// Remembered CanConnect results keyed by connection string plus an option suffix; only
        /// successes are stored, so a failing configuration is tested live on every call until it
        /// passes.
        /// </summary>
        private static readonly Dictionary<string, DatabaseInformationConnectionResult> CacheDatabaseInformationConnectionResults = new Dictionary<string, DatabaseInformationConnectionResult>();

        /// <summary>
        /// Outside lazy mode this only returns the cached table read, loading it on first use. In
        /// lazy mode the stored last-known login for the UI company's server and database is used
        /// only if it connects with full SELECT/INSERT/UPDATE/DELETE rights and matches the
        /// credentials held in that database's own configuration table. Any other outcome deletes
        /// the stored record and falls back to the table-based details.
        /// </summary>
        public static DatabaseInformation GetDatabaseInformation()
        {
            // We are in lazy connection mode, indicating that we got a SBO UI object, but no DI object yet, hence the lazy loading. The reason for doing 
            // stuff lazy is due to the addon resume/cancel options we have in start up we do not want to first crate a DI connection, then ask the user 
            // to cancel and then next time the user starts SBO we create DI connection again, this have spurred a weird EDT bug in SAP client
            if (Addon.LazyDiApiConnection && !SBO.DI.Connection.Initialized && SBO.UI.Connection.SboApplication != null)
            {
                if (_databaseInformationFromFile != null)
                {
                    return _databaseInformationFromFile;
                }

                // Server and database names come from the UI API company, because in this branch
                // the DI connection is not initialized.
                SAPbouiCOM.Company sboCompany = SBO.UI.Connection.SboApplication.Company;
                string serverName = sboCompany.ServerName;
                string databaseName = sboCompany.DatabaseName;

                var lastKnownDatabaseLoginInfoController = new LastKnownDatabaseLoginInfoController();
                LastKnowDatabaseLoginInfo lastKnowDatabaseLoginInfo =
                    lastKnownDatabaseLoginInfoController.GetLastKnownDatabaseLoginInfo(serverName, databaseName);

                if (lastKnowDatabaseLoginInfo != null)
                {
                    string username = lastKnowDatabaseLoginInfo.Username;
                    string password = lastKnowDatabaseLoginInfo.Password;
                    bool uis = lastKnowDatabaseLoginInfo.UseIntegratedSecurity;
                    BoDataServerTypes databaseType = lastKnowDatabaseLoginInfo.DataServerType;

                    _databaseInformationFromFile = new DatabaseInformation(username, password, uis, serverName, databaseName, databaseType);

                    // The strict option makes a login without write rights count as unusable here;
                    // a pass is remembered by CanConnect, so later checks of the same details skip
                    // the live test.
                    if (CanConnect(_databaseInformationFromFile, DatabaseInformationCanConnectOptions.CanDoSelectSelectInsertUpdateDelete).CanConnect)
                    {
                        // At this point we know that we can connect to the database with info provided on our own, but the database may have been cloned, restored, anonymized, whatever, hence the investigation of in any authentication has changed within the DB as compared to info we have
                        if (VerifyThatLastKnownLoginAndLoginInDatabaseAreTheSame(lastKnowDatabaseLoginInfo))
                        {
                            return _databaseInformationFromFile;
                        }
                    }
                    else
                    {
                        //UI is not initialized but we  got errors - we just set the bool so it is not re-run during SBO init process
                        Addon.CurrentDatabaseTypeSet = false;
                    }
                }

                // Problem with getting stored values
                lastKnownDatabaseLoginInfoController.DeleteLastKnowDatabaseInformation(serverName, databaseName);
                // Reached when there is no stored record, the connection test fails or the
                // credentials differ; the record has just been deleted, so the next lazy call
                // cannot pick it up again.
                return _cacheddatabaseInformation ?? (_cacheddatabaseInformation = GetFromDatabase());
            }

            return _cacheddatabaseInformation ?? (_cacheddatabaseInformation = GetFromDatabase());
        }

        /// <summary>
        /// Opens a data layer with the stored login and reads the configuration row directly from
        /// the target database. It then compares the integrated-security flag, the user name and
        /// the stored encrypted password text against the record. The comparison is on ciphertext,
        /// which works as an equality test because Encryption always produces the same output for
        /// the same input. Any exception, such as a missing table or a refused login, yields false,
        /// so the caller discards the record.
        /// </summary>
        private static bool VerifyThatLastKnownLoginAndLoginInDatabaseAreTheSame(LastKnowDatabaseLoginInfo lastKnowDatabaseLoginInfo)
        {
            try
            {
                DataLayerInstance dataLayerInstance;
                // The HANA branch gets a query conversion option and a query cache controller;
                // only the ADO.NET branch receives the integrated-security flag.
                if (lastKnowDatabaseLoginInfo.IsHana)
                {
                    dataLayerInstance = new DataLayerInstance(new HanaDataLayerProvider(new HanaDataLayerProviderConnectionInformation(lastKnowDatabaseLoginInfo.Server, lastKnowDatabaseLoginInfo.Database, lastKnowDatabaseLoginInfo.Username, lastKnowDatabaseLoginInfo.Password), new QueryOption(QueryConversion.ParameterSqlQueryConversion), new QueryCacheDatabaseController()));
                }
                else
                {
                    dataLayerInstance = new DataLayerInstance(new AdoNetDataLayerProvider(new AdoNetDataLayerProviderConnectionInformation(lastKnowDatabaseLoginInfo.Server, lastKnowDatabaseLoginInfo.Database, lastKnowDatabaseLoginInfo.Username, lastKnowDatabaseLoginInfo.Password, lastKnowDatabaseLoginInfo.UseIntegratedSecurity)));
                }

                string query = "SELECT * FROM [@BOY_SBO_DBINFO]";
                using (var dataRecord = dataLayerInstance.GetRecord(query, QueryParsingOptions.None))
                {
                    // An empty table leaves nothing to compare against, so the stored record is
                    // treated as out of date.
                    if (!dataRecord.HasRow)
                    {
                        return false;
                    }

                    bool uis = dataRecord.GetValueAsBoolean("U_BOY_UIS");
                    string username = dataRecord.GetValueAsString("U_BOY_DB_USER");
                    string password = dataRecord.GetValueAsString("U_BOY_DB_PASS");

                    return lastKnowDatabaseLoginInfo.UseIntegratedSecurity == uis && lastKnowDatabaseLoginInfo.Username == username && lastKnowDatabaseLoginInfo.PasswordEncrypted == password;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Passphrase from which Encryption derives key and IV; changing it makes every value
        /// already stored in U_BOY_DB_PASS impossible to decrypt with this class.
        /// </summary>
        private static string GetSeed()
        {
            var password = "<ENCRYPTION_SEED_PLACEHOLDER>";
            return password;
        }

        /// <summary>
        /// Server, database and server type always come from the connected DI company; only the
        /// user, password and integrated-security flag come from the table. If opening the user
        /// table throws, it returns empty credentials with integrated security off instead of
        /// failing. A missing "Setup" row is created once and read again, and the method throws if
        /// the row is still absent.
        /// </summary>
        private static DatabaseInformation GetFromDatabase()
        {
            B1UserTable ut;
            try
            { 
                ut = new B1UserTable("BOY_SBO_DBINFO");
            }
            catch (Exception)
            {
                // Being indicates the CAS tables are not there, we still need to return something
                string serverName = SBO.DI.Connection.SboCompany.Server;
                string databaseName = SBO.DI.Connection.SboCompany.CompanyDB;
                BoDataServerTypes sqlServerVersion = SBO.DI.Connection.SboCompany.DbServerType;

                return new DatabaseInformation(string.Empty, string.Empty, false, serverName, databaseName, sqlServerVersion);
            }

            if (!ut.GetByKey(DefaultCode))
            {
                CreateDefaultConfig(ut);

                if (!ut.GetByKey(DefaultCode))
                {
                    throw new Exception("Unable to find configuration. Please restart add-on");
                }
            }

            string passwordEncrypted = ut["U_BOY_DB_PASS"].ValueAsString;

            string decryptedPassword = string.Empty;
            // A freshly created row has no password, so an empty value stays empty instead of
            // being passed to decryption.
            if (passwordEncrypted != string.Empty)
            {
                decryptedPassword = DatabasePasswordDecrypt(passwordEncrypted);
            }

            string server = SBO.DI.Connection.SboCompany.Server;
            string database = SBO.DI.Connection.SboCompany.CompanyDB;
            var dataServerType = SBO.DI.Connection.SboCompany.DbServerType;
            string username = ut["U_BOY_DB_USER"].ValueAsString;
            bool uis = ut["U_BOY_UIS"].ValueAsBool;

            return new DatabaseInformation(username, decryptedPassword, uis, server, database, dataServerType);
        }

        /// <summary>
        /// Reads the table again, ignoring the cache, then drops all remembered connection results,
        /// since they may have been based on the old credentials. If GetFromDatabase throws, the
        /// remembered results are not cleared.
        /// </summary>
        public static void Refresh()
        {
            _cacheddatabaseInformation = GetFromDatabase();
            RefreshCachedConnectionResults();
        }

        /// <summary>
        /// After this, every CanConnect call runs its live checks again until a success is
        /// remembered.
        /// </summary>
        public static void RefreshCachedConnectionResults()
        {
            CacheDatabaseInformationConnectionResults.Clear();
        }

        /// <summary>
        /// Uses the lenient option, under which only the SELECT capability decides the result.
        /// </summary>
        public static DatabaseInformationConnectionResult CanConnect(DatabaseInformation databaseInformation)
        {
            return CanConnect(databaseInformation, DatabaseInformationCanConnectOptions.None);
        }

        /// <summary>
        /// The cache key is the connection string, with a suffix for the strict option, so a
        /// lenient pass never answers a strict query. For example, checking the same details first
        /// with None and then strictly creates two separate entries.
        /// </summary>
        public static DatabaseInformationConnectionResult CanConnect(DatabaseInformation databaseInformation, DatabaseInformationCanConnectOptions canConnectOptions)
        {
            var key = databaseInformation.GetConnectionString();
            if (canConnectOptions == DatabaseInformationCanConnectOptions.CanDoSelectSelectInsertUpdateDelete)
            {
                key += "_WithSelectInsertUpdateAndDeletePermissions";
            }

            if (CacheDatabaseInformationConnectionResults.ContainsKey(key))
            {
                return CacheDatabaseInformationConnectionResults[key];
            }
            // Only dst_HANADB goes to the ODBC check; every other server type value is handled by
            // the SqlClient check.
            DatabaseInformationConnectionResult result = databaseInformation.DataServerType.Equals(BoDataServerTypes.dst_HANADB) ? CanConnectHana(databaseInformation, canConnectOptions) : CanConnectMsSql(databaseInformation, canConnectOptions);
            if (result.CanConnect)
            {
                CacheDatabaseInformationConnectionResults.Add(key, result);
            }
            return result;
        }

        private static DatabaseInformationConnectionResult CanConnectHana(DatabaseInformation databaseInformation, DatabaseInformationCanConnectOptions canConnectOptions)
        {
            DatabaseInformationConnectionResult result;
            using (OdbcConnection connection = new OdbcConnection(databaseInformation.GetConnectionString()))
            {
                OdbcCommand command = new OdbcCommand("SELECT 'TEST' FROM DUMMY", connection);

                try
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();

                    ConnectionCapabilities connectionCapabilities = GetHanaConnectionCapabilities(connection);
                    if (canConnectOptions == DatabaseInformationCanConnectOptions.CanDoSelectSelectInsertUpdateDelete)
                    {
                        try
                        {
                            bool normalCheck = connectionCapabilities.CanSelect && connectionCapabilities.CanInsert && connectionCapabilities.CanUpdate && connectionCapabilities.CanDelete;
                            // Example: if only the UPDATE statement fails, CanConnect is false and
                            // the message reads '... following permissions: 'UPDATE'...'.
                            result = new DatabaseInformationConnectionResult(normalCheck, normalCheck ? string.Empty : "Could make connection to database with specified info but HANA indicated that you do not have following permissions: '" + string.Join(" / ", connectionCapabilities.MissingPermissionsSummary) + "'. This is as such not an error and you can ignore this, but performance will be lower as we need to use the SAP SDK for own table manipulation. Please log into HANA and grant the needed permissions if you wish better performance");
                        }
                        catch (Exception ex)
                        {
                            Log.WriteDefaultLogEntry("Error during CanConnectHana - Permission check: " + ex);
                            result = new DatabaseInformationConnectionResult(false, "Could not read permissions: " + ex.Message);
                        }
                    }
                    else
                    {
                        result = new DatabaseInformationConnectionResult(connectionCapabilities.CanSelect, "Could make connection to database with specified info but HANA indicated that you do not have following permissions: 'SELECT'. Please log into HANA and grant the needed permissions");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Error during CanConnectHana: " + ex);
                    result = new DatabaseInformationConnectionResult(false, ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Asks SQL Server through HAS_PERMS_BY_NAME for database-level rights on the current
        /// database, whose name is wrapped in brackets for the call. Any non-zero column counts as
        /// granted. The connection must already be open; only the first row is read. Missing rights
        /// are listed in the order SELECT, INSERT, UPDATE, DELETE.
        /// </summary>
        private static ConnectionCapabilities GetMsSqlConnectionCapabilities(SqlConnection connection)
        {
            var command = new SqlCommand(" DECLARE @DBName NVARCHAR(4000) =  '['+db_name()+']' SELECT HAS_PERMS_BY_NAME(@DBName, 'DATABASE', 'SELECT') AS 'CanSelect', HAS_PERMS_BY_NAME(@DBName, 'DATABASE', 'INSERT') AS 'CanInsert', HAS_PERMS_BY_NAME(@DBName, 'DATABASE', 'UPDATE') AS 'CanUpdate', HAS_PERMS_BY_NAME(@DBName, 'DATABASE', 'DELETE') AS 'CanDelete'", connection);

            using (SqlDataReader reader = command.ExecuteReader())
            {
                reader.Read();
                bool canSelect = reader.GetInt32(0) != 0;
                bool canInsert = reader.GetInt32(1) != 0;
                bool canUpdate = reader.GetInt32(2) != 0;
                bool canDelete = reader.GetInt32(3) != 0;

                var missingPermissions = new List<string>();

                if (!canSelect)
                {
                    missingPermissions.Add("SELECT");
                }

                if (!canInsert)
                {
                    missingPermissions.Add("INSERT");
                }

                if (!canUpdate)
                {
                    missingPermissions.Add("UPDATE");
                }

                if (!canDelete)
                {
                    missingPermissions.Add("DELETE");
                }

                return new ConnectionCapabilities(canSelect, canInsert, canUpdate, canDelete, missingPermissions);
            }
        }

        /// <summary>
        /// Infers HANA rights by trying statements on the fixed row 'HANA_CAP_CHECK' instead of
        /// querying permissions. The order is: delete any leftover row, insert, update, then delete
        /// again to clean up. A failed first delete marks both INSERT and DELETE missing and skips
        /// the insert. The update is always attempted and succeeds even when it matches no row.
        /// Example: a user lacking only INSERT passes the first delete, fails the insert and passes
        /// the update; cleanup is skipped and the summary is ["INSERT"]. SELECT is always reported
        /// as granted.
        /// </summary>
        private static ConnectionCapabilities GetHanaConnectionCapabilities(OdbcConnection connection)
        {
            var deleteCommand = new OdbcCommand("DELETE FROM \"@BOY_SBO_AVERSIONS\" WHERE \"Code\" = 'HANA_CAP_CHECK'", connection);
            var insertCommand = new OdbcCommand("INSERT INTO \"@BOY_SBO_AVERSIONS\"(\"Code\", \"Name\") VALUES('HANA_CAP_CHECK', 'NEW')", connection);
            var updateCommand = new OdbcCommand("UPDATE \"@BOY_SBO_AVERSIONS\" SET \"Name\" = 'UPDATED' WHERE \"Code\" = 'HANA_CAP_CHECK'", connection);

            bool canInsert = true;
            bool canUpdate = true;
            bool canDelete = true;

            try
            {
                deleteCommand.ExecuteNonQuery();
            }
            catch
            {
                canInsert = false;
                canDelete = false;
            }

            if (canDelete)
            {
                try
                {
                    insertCommand.ExecuteNonQuery();
                }
                catch
                {
                    canInsert = false;
                }
            }

            try
            {
                updateCommand.ExecuteNonQuery();
            }
            catch
            {
                canUpdate = false;
            }

            // Cleanup runs only when the test row was actually inserted; a failure here does not
            // change the result.
            if (canDelete && canInsert)
            {
                try
                {
                    deleteCommand.ExecuteNonQuery();
                }
                catch
                {
                    // ignored
                }
            }

            var missingPermissions = new List<string>();

            if (!canInsert)
            {
                missingPermissions.Add("INSERT");
            }

            if (!canUpdate)
            {
                missingPermissions.Add("UPDATE");
            }

            if (!canDelete)
            {
                missingPermissions.Add("DELETE");
            }

            return new ConnectionCapabilities(true, canInsert, canUpdate, canDelete, missingPermissions);
        }

        /// <summary>
        /// Result of one rights probe; the summary holds the names of the rights found missing, in
        /// fixed order, and is joined with " / " into the user message.
        /// </summary>
        private class ConnectionCapabilities
        {
            public bool CanSelect { get; }
            public bool CanInsert { get; }
            public bool CanUpdate { get; }
            public bool CanDelete { get; }
            public List<string> MissingPermissionsSummary { get; }

            public ConnectionCapabilities(bool canSelect, bool canInsert, bool canUpdate, bool canDelete, List<string> missingPermissionsSummary)
            {
                CanSelect = canSelect;
                CanInsert = canInsert;
                CanUpdate = canUpdate;
                CanDelete = canDelete;
                MissingPermissionsSummary = missingPermissionsSummary;
            }
        }

        /// <summary>
        /// Same shape as the HANA check, except that it first asks SQL Server for permissions. On a
        /// strict check where any right is reported missing, it runs the statement probe and lets
        /// that result decide instead. A lenient check uses only CanSelect from the permission
        /// query. Errors are logged and returned as a failure.
        /// </summary>
        private static DatabaseInformationConnectionResult CanConnectMsSql(DatabaseInformation databaseInformation, DatabaseInformationCanConnectOptions canConnectOptions)
        {
            DatabaseInformationConnectionResult result;
            using (SqlConnection connection = new SqlConnection(databaseInformation.GetConnectionString()))
            {
                SqlCommand command = new SqlCommand("SELECT 'TEST'", connection);

                try
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();

                    ConnectionCapabilities connectionCapabilities = GetMsSqlConnectionCapabilities(connection);
                    if (canConnectOptions == DatabaseInformationCanConnectOptions.CanDoSelectSelectInsertUpdateDelete)
                    {
                        try
                        {
                            if (connectionCapabilities.CanSelect && connectionCapabilities.CanInsert && connectionCapabilities.CanUpdate && connectionCapabilities.CanDelete)
                            {
                                result = new DatabaseInformationConnectionResult(true, string.Empty);
                            }
                            else
                            {
                                // It seems MS SQL server sometimes tells us we do not have enough permissions to do these things, which is actully not true. So we do a secondary check, with lower confifence but still
                                ConnectionCapabilities connectionCapabilitiesSecondary = GetMsSqlConnectionCapabilitiesViaSecondaryCheck(connection);
                                // From here only the statement probe decides, so its summary, not
                                // the permission query's, is shown to the user.
                                bool fallbackCheck = connectionCapabilitiesSecondary.CanSelect && connectionCapabilitiesSecondary.CanInsert && connectionCapabilitiesSecondary.CanUpdate && connectionCapabilitiesSecondary.CanDelete;
                                result = new DatabaseInformationConnectionResult(fallbackCheck, fallbackCheck ? string.Empty : "Could make connection to database with specified info but SQL Server indicated that you do not have following permissions: '" + string.Join(" / ", connectionCapabilitiesSecondary.MissingPermissionsSummary) + "'. This is as such not an error and you can ignore this, but performance will be lower as we need to use the SAP SDK for own table manipulation. Please log into SQL Server and grant the needed permissions if you wish better performance");
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.WriteDefaultLogEntry("Error during CanConnectMsSql - Permission check: " + ex);
                            result = new DatabaseInformationConnectionResult(false, "Could not read permissions: " + ex.Message);
                        }
                    }
                    else
                    {
                        result = new DatabaseInformationConnectionResult(connectionCapabilities.CanSelect, "Could make connection to database with specified info but SQL Server indicated that you do not have following permissions: 'SELECT'. Please log into SQL Server and grant the needed permissions");
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Error during CanConnectMsSql: " + ex);
                    result = new DatabaseInformationConnectionResult(false, ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Statement probe identical to the HANA one, but using the row 'SQL_CAP_CHECK' and
        /// bracketed identifiers; SELECT is always reported as granted because the caller's test
        /// query already succeeded.
        /// </summary>
        private static ConnectionCapabilities GetMsSqlConnectionCapabilitiesViaSecondaryCheck(SqlConnection connection)
        {
            var deleteCommand = new SqlCommand("DELETE FROM [@BOY_SBO_AVERSIONS] WHERE Code = 'SQL_CAP_CHECK'", connection);
            var insertCommand = new SqlCommand("INSERT INTO [@BOY_SBO_AVERSIONS] (Code, Name) VALUES('SQL_CAP_CHECK', 'NEW')", connection);
            var updateCommand = new SqlCommand("UPDATE [@BOY_SBO_AVERSIONS] SET Name = 'UPDATED' WHERE Code = 'SQL_CAP_CHECK'", connection);

            bool canInsert = true;
            bool canUpdate = true;
            bool canDelete = true;

            try
            {
                deleteCommand.ExecuteNonQuery();
            }
            catch
            {
                canInsert = false;
                canDelete = false;
            }

            if (canDelete)
            {
                try
                {
                    insertCommand.ExecuteNonQuery();
                }
                catch
                {
                    canInsert = false;
                }
            }

            try
            {
                updateCommand.ExecuteNonQuery();
            }
            catch
            {
                canUpdate = false;
            }

            if (canDelete && canInsert)
            {
                // ReSharper disable once EmptyGeneralCatchClause
                try
                {
                    deleteCommand.ExecuteNonQuery();
                }
                catch
                {
                    // ignored
                }
            }

            var missingPermissions = new List<string>();

            if (!canInsert)
            {
                missingPermissions.Add("INSERT");
            }

            if (!canUpdate)
            {
                missingPermissions.Add("UPDATE");
            }

            if (!canDelete)
            {
                missingPermissions.Add("DELETE");
            }

            return new ConnectionCapabilities(true, canInsert, canUpdate, canDelete, missingPermissions);
        }

        /// <summary>
        /// Saves new credentials to the "Setup" row, which must already exist, since unlike
        /// GetFromDatabase this method does not create it. The password is encrypted first and
        /// checked against the column size. When it is too long, a message box is shown and nothing
        /// is saved. Example: an 8-character password becomes 16 UTF-16 bytes; padding adds a full
        /// block, giving 32 bytes, or 44 Base64 characters. A successful update ends with Refresh,
        /// so the cache and remembered results match the new values.
        /// </summary>
        internal static void SetDatabaseInformation(string username, string password, bool useIntegratedSecurity)
        {
            var ut = new B1UserTable("BOY_SBO_DBINFO");
            if (!ut.GetByKey(DefaultCode))
            {
                throw new Exception("Unable to find configuration. Please restart add-on");
            }

            string encryptedPassword = DatabasePasswordEncrypt(password);
            B1UserTableField passwordField = ut["U_BOY_DB_PASS"];

            if (encryptedPassword.Length > passwordField.Size)
            {
                MessageBox.Show("The field in the database ([@BOY_SBO_DBINFO].U_BOY_DB_PASS) is too small to store the encrypted version of your password. Please manually increase the size of the field via Tools > Customization tools > User defined Fields - Management and restart the add-on or create a small lenght password.");
                return;
            }

            passwordField.ValueAsString = encryptedPassword;

            ut["U_BOY_DB_USER"].ValueAsString = username;
            ut["U_BOY_UIS"].ValueAsBool = useIntegratedSecurity;

            if (!ut.Update())
            {
                throw new Exception("Could not update configuration: " + GetLastError.ErrorNumberAndDescription);
            }

            Refresh();
        }

        /// <summary>
        /// Adds the row with Code and Name set to "Setup" and every other field at its default;
        /// throws with the DI last error if the add fails.
        /// </summary>
        private static void CreateDefaultConfig(B1UserTable ut)
        {
            ut.Code = DefaultCode;
            ut.Name = DefaultName;
            if (!ut.Add())
            {
                throw new Exception("Could not create default config: " + GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Encrypts with Rijndael using a 32-byte key and a 16-byte IV, both drawn from one
        /// PasswordDeriveBytes stream built from the passphrase and the fixed salt. A new deriver
        /// is created on every call, so the same text and passphrase always give the same output.
        /// Text is handled as UTF-16 (Encoding.Unicode), and ciphertext travels as Base64.
        /// </summary>
        static class Encryption
        {
            /// <summary>
            /// Fixed salt; changing it, like changing the seed, makes values already stored
            /// impossible to decrypt with this class.
            /// </summary>
            private static readonly byte[] Salt = Encoding.ASCII.GetBytes("<SALT_PLACEHOLDER>");

            static byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (Rijndael alg = Rijndael.Create())
                    {
                        alg.Key = key;
                        alg.IV = iv;
                        using (CryptoStream cs = new CryptoStream(ms,
                          alg.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(clearData, 0, clearData.Length);
                            // Closing the CryptoStream flushes the final padded block into the
                            // MemoryStream; ToArray still works on the closed MemoryStream and
                            // returns the complete ciphertext.
                            cs.Close();
                            return ms.ToArray();
                        }
                    }
                }
            }

            public static string Encrypt(string clearText, string password)
            {
                byte[] clearBytes =
                  Encoding.Unicode.GetBytes(clearText);

                // The key is the first 32 bytes and the IV the next 16 of the same derived stream,
                // so Decrypt must call GetBytes in exactly this order.
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, Salt);
                return Convert.ToBase64String(Encrypt(clearBytes,
                         pdb.GetBytes(32), pdb.GetBytes(16)));
            }

            static byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (Rijndael alg = Rijndael.Create())
                    {
                        alg.Key = key;
                        alg.IV = iv;
                        using (CryptoStream cs = new CryptoStream(ms,
                          alg.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            cs.Write(cipherData, 0, cipherData.Length);
                            // Closing flushes the last block and strips the padding before the
                            // plaintext bytes are read out.
                            cs.Close();
                            return ms.ToArray();
                        }
                    }
                }
            }

            public static string Decrypt(string cipherText, string password)
            {
                // The input must be valid Base64, otherwise Convert throws FormatException before
                // any decryption.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, Salt);
                byte[] decryptedData = Decrypt(cipherBytes,
                pdb.GetBytes(32), pdb.GetBytes(16));
                return Encoding.Unicode.GetString(decryptedData);
            }
        }

        /// <summary>
        /// Every stored password is decrypted with the same fixed seed, and this method is the
        /// counterpart of DatabasePasswordEncrypt.
        /// </summary>
        internal static string DatabasePasswordDecrypt(string passwordEntrypted)
        {
            return Encryption.Decrypt(passwordEntrypted, GetSeed());
        }

        internal static string DatabasePasswordEncrypt(string clearText)
        {
            return Encryption.Encrypt(clearText, GetSeed());
        }

        /// <summary>
        /// Clears only the table-based cache; remembered connection results and the lazy-mode
        /// details are kept.
        /// </summary>
        public static void ClearCache()
        {
            _cacheddatabaseInformation = null;
        }

        /// <summary>
        /// Replaces the cache with the given details without any check; they are used until Refresh
        /// or ClearCache.
        /// </summary>
        public static void SetCachedDbConnection(DatabaseInformation databaseInformation)
        {
            _cacheddatabaseInformation = databaseInformation;
        }
    }
}
