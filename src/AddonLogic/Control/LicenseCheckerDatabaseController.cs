/*
 * Reads and writes the license user tables of the company database through the data layer of an
 * injected connection context. The tables cover user-to-product license assignments, the license
 * URL setup row, and the encrypted license data per product with its encrypted installation number
 * and last-updated day. Further queries read the stored add-on versions and count OUSR users who
 * logged in within the past month. Some reads change the database: GetLicenseUrlBase creates a
 * default row, GetAssignedUsers purges assignments, and GetEncryptedLicenseFromDatabase writes
 * back through SaveEncryptedLicenseToDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DI.External.Control;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace SBO.AddonLogic.Control
{
    public class LicenseCheckerDatabaseController
    {
        private readonly IConnectionContext _connectionContext;
        private const string SetupCode = "setup";
        /// <summary>
        /// Key passed to EncryptionController for both encrypting and decrypting the installation
        /// number; changing it leaves stored installation numbers undecryptable.
        /// </summary>
        private const string InstallationNumberEncryptionCode = "<installation-number-encryption-key>";
        /// <summary>
        /// Used only when no setup row exists. %1 and %2 stay in the returned URL for the caller to
        /// fill in.
        /// </summary>
        internal const string DefaultUrl = "https://license.example/licensekey?ProductIdentifier=%1&CustomerIdentifier=%2";

        public LicenseCheckerDatabaseController(IConnectionContext connectionContext)
        {
            _connectionContext = connectionContext;
        }

        public List<string> GetAssignedUsers(string productIdentifier)
        {
            // Before listing, deletes every assignment whose user has a GROUPS value of 99, so
            // this call changes the table.
            _connectionContext.GetDataLayerInstance().ExecuteCommand("DELETE FROM [@BOY_SBO_LICASSN] WHERE U_BOY_USR IN (SELECT USER_CODE FROM OUSR WHERE GROUPS = 99)");

            var dataLayerCommand = new DataLayerCommand("SELECT U_BOY_USR FROM [@BOY_SBO_LICASSN] WHERE U_BOY_ID=@ProductIdentifier");
            dataLayerCommand.AddParameter("@ProductIdentifier", productIdentifier);

            return _connectionContext.GetDataLayerInstance().GetListOfStrings(dataLayerCommand);
        }

        /// <summary>
        /// Unlike GetAssignedUsers, this does not purge group 99 users first, so the count can
        /// include them.
        /// </summary>
        public int GetAssignedUsersCount(string productIdentifier)
        {
            var dataLayerCommand = new DataLayerCommand("SELECT Count(*) FROM [@BOY_SBO_LICASSN] WHERE U_BOY_ID=@ProductIdentifier");
            dataLayerCommand.AddParameter("@ProductIdentifier", productIdentifier);

            return _connectionContext.GetDataLayerInstance().GetValueAsInteger(dataLayerCommand);
        }

        public void AutoAssignUserToValidUsers(string username, string productIdentifier)
        {
            // Code and name are passed empty; only the product identifier and the username are set
            // here.
            var licenseAssignment = new LicenseAssignment(string.Empty, string.Empty, productIdentifier, username);
            _connectionContext.GetDataLayerInstance().UserTable.AddRecord(licenseAssignment);
        }

        public string GetLicenseUrlBase()
        {
            // Picks the row whose Code is "setup". If it is absent, a row holding DefaultUrl is
            // added, so the first call on a new database returns DefaultUrl.
            var licenseConfig = _connectionContext.GetDataLayerInstance().ObjectGenerator<LicenseConfig>().FirstOrDefault(x => x.Code == SetupCode);
            if (licenseConfig == null)
            {
                licenseConfig = new LicenseConfig(SetupCode, SetupCode, DefaultUrl);
                _connectionContext.GetDataLayerInstance().UserTable.AddRecordIfItDoesNotExist(licenseConfig);
            }

            return licenseConfig.Url;
        }

        /// <summary>
        /// Upserts by product identifier. A new row always gets today as its last-updated day,
        /// while an existing row keeps its old day unless updateLastChecked is true. The
        /// installation number is stored encrypted.
        /// </summary>
        public void SaveEncryptedLicenseToDatabase(string encryptedLicense, string productIdentifier, string installationNo, bool updateLastChecked)
        {
            string encryptedInstallationNumber = EncryptInstallationNumber(installationNo);

            LicenseEncryptedData data = _connectionContext.GetDataLayerInstance().ObjectGenerator<LicenseEncryptedData>().FirstOrDefault(x => x.Identifier == productIdentifier);

            if (data == null)
            {
                data = new LicenseEncryptedData(string.Empty, string.Empty, productIdentifier, encryptedLicense, encryptedInstallationNumber, DateTime.Today);
                _connectionContext.GetDataLayerInstance().UserTable.AddRecord(data);
            }
            else
            {
                data.Data = encryptedLicense;
                data.InstallationNumber = encryptedInstallationNumber;
                if (updateLastChecked)
                {
                    data.LastUpdated = DateTime.Today;
                }
                _connectionContext.GetDataLayerInstance().UserTable.UpdateRecord(data);
            }
        }

        private string EncryptInstallationNumber(string currentInstallationId)
        {
            return EncryptionController.Encrypt(currentInstallationId, InstallationNumberEncryptionCode);
        }

        internal string DecryptInstallationNumber(string encryptedInstallationId)
        {
            return EncryptionController.Decrypt(encryptedInstallationId, InstallationNumberEncryptionCode);
        }

        public DateTime GetLastUpdatedFromServer(string productIdentifier)
        {
            var dataLayerCommand = new DataLayerCommand("SELECT U_BOY_LASTU FROM [@BOY_SBO_LICDATA] WHERE U_BOY_ID = @ProductIdentifier");
            dataLayerCommand.AddParameter("@ProductIdentifier", productIdentifier);

            return _connectionContext.GetDataLayerInstance().GetValueAsDateTime(dataLayerCommand);
        }

        /// <summary>
        /// When installationNo is non-blank, the license just read is written back with that
        /// installation number freshly encrypted, and the last-updated day is left as it was. If no
        /// row exists, that save inserts one dated today.
        /// </summary>
        public string GetEncryptedLicenseFromDatabase(string productIdentifier, string installationNo)
        {
            var dataLayerCommand = new DataLayerCommand("SELECT U_BOY_DAT FROM [@BOY_SBO_LICDATA] WHERE U_BOY_ID = @ProductIdentifier");
            dataLayerCommand.AddParameter("@ProductIdentifier", productIdentifier);

            string licenseData = _connectionContext.GetDataLayerInstance().GetValueAsString(dataLayerCommand);
            if (!string.IsNullOrWhiteSpace(installationNo))
            {
                SaveEncryptedLicenseToDatabase(licenseData, productIdentifier, installationNo, false);
            }
            return licenseData;
        }

        /// <summary>
        /// Any exception from the query yields an empty string instead of propagating.
        /// </summary>
        public string GetEncryptedInstallationNumber(string productIdentifier)
        {
            try
            {
                var dataLayerCommand = new DataLayerCommand("SELECT U_BOY_INSTALNO FROM [@BOY_SBO_LICDATA] WHERE U_BOY_ID = @ProductIdentifier");
                dataLayerCommand.AddParameter("@ProductIdentifier", productIdentifier);

                string encryptedInstallationNumber = _connectionContext.GetDataLayerInstance().GetValueAsString(dataLayerCommand);
                return encryptedInstallationNumber;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public Version GetVersion(string productIdentifier)
        {
            var dataLayerCommand = new DataLayerCommand("SELECT U_BOY_MAJOR, U_BOY_MINOR, U_BOY_BUILD, U_BOY_REVISION FROM [@BOY_SBO_AVERSIONS] WHERE U_BOY_IDENTI = @ProductIdentifier");
            dataLayerCommand.AddParameter("@ProductIdentifier", productIdentifier);

            Version currentVersion = new Version(0, 0, 0, 0);

            using (IDataLayerRecord dataLayerRecord = _connectionContext.GetDataLayerInstance().GetRecord(dataLayerCommand))
            {
                if (!dataLayerRecord.HasRow)
                {
                    return currentVersion;
                }

                int major = dataLayerRecord.GetValueAsInteger("U_BOY_MAJOR");
                int minor = dataLayerRecord.GetValueAsInteger("U_BOY_MINOR");
                int build = dataLayerRecord.GetValueAsInteger("U_BOY_BUILD");
                int revision = dataLayerRecord.GetValueAsInteger("U_BOY_REVISION");
                currentVersion = new Version(major, minor, build, revision);
            }
            return currentVersion;
        }

        /// <summary>
        /// Counts every OUSR row whose lastLogin is on or after the same day one month back,
        /// compared as a date only. AddMonths clamps to the last day of a shorter month.
        /// </summary>
        internal int GetSapUserThatHaveLoggedInWithinAMonth()
        {
            IDataLayerCommand dataLayerCommand = new DataLayerCommand("SELECT COUNT(*) FROM OUSR WHERE lastLogin >= @Date1MonthAgoFromToday");
            dataLayerCommand.AddParameter("@Date1MonthAgoFromToday", DateTime.Today.AddMonths(-1), DateTimeParameterOptions.DateOnly);

            int activeUsers = _connectionContext.GetDataLayerInstance().GetValueAsInteger(dataLayerCommand);
            return activeUsers;
        }
    }
}
