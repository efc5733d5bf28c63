/*
 * Checks add-on licenses against the users assigned in the company database and downloads license
 * data from a URL. Each database step creates its own LicenseCheckerDatabaseController, and
 * decryption and rule checks are left to LicenseController. In the client, ValidateLicense passes
 * in the current user, installation id and version-compare flags.
 * AutoAssignLicenseToUserAndRevalidateLicense assigns the current user while seats remain and then
 * validates again. ValidateLicenseForServerComponent builds the same inputs from stored data and
 * returns an error text, which is empty when nothing failed. Downloads build the URL from a stored
 * format, check that the body decrypts, and return the encrypted text for storing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBOLicense;
using ContentType = System.Net.Mime.ContentType;

namespace SBO.AddonLogic
{
    public static class LicenseChecker
    {
        #region Variables

        /// <summary>
        /// Used as the username in ValidateLicenseForServerComponent, in place of
        /// Addon.CurrentUsername.
        /// </summary>
        internal const string SpecialSupportUsername = "Support";
        internal const string SpecialCloudSupportUsername1 = "_PSU_1";
        internal const string SpecialCloudSupportUsername2 = "_PSU_2";

        #endregion

        #region DB Functions

        /// <summary>
        /// Create a License Checker Database Controller
        /// </summary>
        /// <returns></returns>
        public static LicenseCheckerDatabaseController GetLicenseCheckerDatabaseController()
        {
            // A new controller and connection context is made on every call and nothing is cached,
            // so each helper below works through its own controller instance.
            return new LicenseCheckerDatabaseController(new BestPossibleConnectionContext());
        }

        /// <summary>
        /// Get the usernames assigned to this addon
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAssignedUsers(string productIdentifier)
        {
            var controller = GetLicenseCheckerDatabaseController();
            var users = controller.GetAssignedUsers(productIdentifier);
            return users;
        }

        /// <summary>
        /// Get the assigned users count
        /// </summary>
        /// <returns></returns>
        public static int GetAssignedUsersCount(string productIdentifier)
        {
            var controller = GetLicenseCheckerDatabaseController();
            return controller.GetAssignedUsersCount(productIdentifier);
        }

        #endregion

        #region Internal License checker
        /// <summary>
        /// Auto Assigns the current user to a license if there are licenses available
        /// </summary>
        /// <param name="addonData"></param>
        /// <param name="license"></param>
        public static void AutoAssignLicenseToUserAndRevalidateLicense(AddonData addonData, License license)
        {
            string usernameToCheckWithLicense = Addon.CurrentUsername;
            string identifierToCheckWithLicense = addonData.ProductIdentifier;
            var assignedUsers = GetAssignedUsers(identifierToCheckWithLicense);

            LicenseLogController.LogEvent("Already Assigned Users: " + string.Join(",", assignedUsers));

            // Seats are compared with the number of users already assigned to this product. With
            // NumberOfUsers 5 and 3 assigned, the current user is assigned and the license is
            // checked again. With 5 and 5, only a warning is logged.
            if (license.NumberOfUsers > assignedUsers.Count)
            {
                LicenseLogController.LogEvent("There are free licenses so assigning one automatically");

                Log.WriteDefaultLogEntry("License check: Auto assigning '" + usernameToCheckWithLicense +
                                         "' a license to '" + identifierToCheckWithLicense + "'",
                                         LogEntryType.Information);

                // Assign the authorized USER under LICENSE
                AutoAssignUserToValidUsers(usernameToCheckWithLicense, identifierToCheckWithLicense);

                // ValidateLicense reads the assigned-user list again, so the check that follows
                // can see the user just assigned.
                LicenseLogController.LogEvent("Re-validating license");

                ValidateLicense(addonData, license);
            }
            else
            {
                LicenseLogController.LogEvent("WARNING: No more free licenses");
            }
        }

        /// <summary>
        /// Checks whether the current user has a valid license
        /// </summary>
        /// <param name="addonData">the Addon Data</param>
        /// <param name="license">The license</param>
        public static void ValidateLicense(AddonData addonData, License license)
        {
            // These flags are set from Addon.AddonVersionCheckStrategy. CheckMajorMinorBuild sets
            // only compareMinorVersion, CheckMajorMinorBuildRevision sets both, and any other
            // strategy sets neither.
            bool compareMinorVersion = false;
            bool compareRevisionVersion = false;

            switch (Addon.AddonVersionCheckStrategy)
            {
                case Model.AddonVersionCheckStrategyEnum.CheckMajorMinorBuild:
                    compareMinorVersion = true;
                    compareRevisionVersion = false;
                    break;
                case Model.AddonVersionCheckStrategyEnum.CheckMajorMinorBuildRevision:
                    compareMinorVersion = true;
                    compareRevisionVersion = true;
                    break;
                default:
                    compareMinorVersion = false;
                    compareRevisionVersion = false;
                    break;
            }
            // Use Local SAP USER assignment
            var usersAssignedToLicense = GetAssignedUsers(addonData.ProductIdentifier);

            // Nothing is returned here. In ValidateLicenseForServerComponent the outcome is read
            // from license.Status after the same call. The database-limit text is formatted with
            // the add-on's display name before it is passed.
            LicenseController.ValidateLicense(license,
                addonData.AssemblyVersion,
                addonData.ProductIdentifier,
                Addon.CurrentUsername,
                Addon.CurrentInstallationId,
                usersAssignedToLicense,
                SboTranslation.TooHighVersion,
                string.Format(SboTranslation.MaxNumberOfDatabasesExceeded, addonData.AddonHumanName),
                SboTranslation.LicenseIsOnlyValidFromTo,
                SboTranslation.UserNotAssignedLicense,
                SboTranslation.InvalidCustomerId,
                SboTranslation.InvalidProductId,
                SboTranslation.InvalidNumberOfAssignedUsers,
                Connection.SboApplication.IsHostedEnvironment,
                compareMinorVersion,
                compareRevisionVersion);
        }

        /// <summary>
        /// Validates the license of a server component
        /// </summary>
        /// <param name="productIdentifier"></param>
        /// <param name="addonHumanName"></param>
        /// <param name="componentIdentifier">(optional)</param>
        /// <param name="componentName">(optional)</param>
        /// <returns></returns>
        public static string ValidateLicenseForServerComponent(string productIdentifier, string addonHumanName, string componentIdentifier = null, string componentName = null)
        {
            // Get Encrypted license from DB
            var encryptedLicense = GetLicenseCheckerDatabaseController().GetEncryptedLicenseFromDatabase(productIdentifier, string.Empty);

            // Empty license
            if (string.IsNullOrWhiteSpace(encryptedLicense))
            {
                // The stored license is looked up with an empty installation id, unlike
                // GetEncryptedLicenseFromDatabase, which passes the current one. A blank result
                // gives this message, not an exception.
                return "Unable to locate license for product: " + productIdentifier +
                       ". Please try restarting the addon in the SAP business one client";
            }

            // The license is checked against the version and installation number recorded in the
            // database, not values taken from a running client.
            var license = DecryptLicense(encryptedLicense);

            var version = GetVersion(productIdentifier);

            // A blank stored installation number ends the check with the same empty string the
            // method returns when everything passes.
            var encryptedInstallationNumber = GetEncryptedInstallationNumber(productIdentifier);
            if (string.IsNullOrWhiteSpace(encryptedInstallationNumber))
            {
                return string.Empty;
            }

            var installationNumber = GetLicenseCheckerDatabaseController().DecryptInstallationNumber(encryptedInstallationNumber);

            // Exclude devs with company installation numbers
            if (installationNumber == "0020162055" || installationNumber == "0020732393")
            {
                // These two installation numbers skip validation and return the no-error result.
                return string.Empty;
            }

            var usersAssignedToLicense = GetAssignedUsers(productIdentifier);

            // The support username constant is passed as the user being checked.
            var username = SpecialSupportUsername;

            // The last three arguments are false here, whereas ValidateLicense takes them from the
            // hosted-environment setting and the version strategy.
            LicenseController.ValidateLicense(license,
              version,
              productIdentifier,
              username,
              installationNumber,
              usersAssignedToLicense,
              SboTranslation.TooHighVersion,
              string.Format(SboTranslation.MaxNumberOfDatabasesExceeded, addonHumanName),
              SboTranslation.LicenseIsOnlyValidFromTo,
              SboTranslation.UserNotAssignedLicense,
              SboTranslation.InvalidCustomerId,
              SboTranslation.InvalidProductId,
              SboTranslation.InvalidNumberOfAssignedUsers,
              false,
              false,
              false);


            // When a component identifier is given and the license is valid, the component entry
            // decides the result. A missing entry gives a no-license message. A ValidTo before
            // today gives an expiry message, while a ValidTo of today still passes. In every other
            // case, including a component request on an invalid license, InvalidReasonText is
            // returned when the status is not Valid.
            if (string.IsNullOrWhiteSpace(componentIdentifier) == false && license.Status == SboLicenseStatus.Valid)
            {
                /* Check the submodule if license is ok! */
                if (license.Components.ContainsKey(componentIdentifier) == false)
                {
                    return "You do not have a license for " + componentName + " ";
                }

                LicenseComponent licenseComponent = license.Components[componentIdentifier];
                if (licenseComponent.ValidTo < DateTime.Today)
                {
                    // Dates use yyyy-MM-dd with the invariant culture, so the text does not depend
                    // on the user's regional settings.
                    return "Your license is only valid from " +
                           licenseComponent.ValidFrom.ToString("yyyy-MM-dd",
                               CultureInfo.InvariantCulture) + " to " +
                           licenseComponent.ValidTo.ToString("yyyy-MM-dd",
                               CultureInfo.InvariantCulture) + ". Please renew your " +
                           componentName + " license.";
                }
            }
            else
            {
                if (license.Status != SboLicenseStatus.Valid)
                {
                    return license.InvalidReasonText;
                }
            }

            // An empty string means the product passed, and so did the component if one was named.
            return string.Empty;
        }

        /// <summary>
        /// Get the installation number from Db, so it does not get overwritten accidentically
        /// </summary>
        /// <returns></returns>
        private static string GetEncryptedInstallationNumber(string productIdentifier)
        {
            return GetLicenseCheckerDatabaseController().GetEncryptedInstallationNumber(productIdentifier);
        }

        /// <summary>
        /// Get the addon version
        /// </summary>
        /// <returns></returns>
        private static Version GetVersion(string productIdentifier)
        {
            // The version comes from the database record for the product, not from the running
            // assembly.
            return GetLicenseCheckerDatabaseController().GetVersion(productIdentifier);
        }

        /// <summary>
        /// Auto Assign this user to a valid license from another installation
        /// </summary>
        public static void AutoAssignUserToValidUsers(string username, string identifier)
        {
            GetLicenseCheckerDatabaseController().AutoAssignUserToValidUsers(username, identifier);
        }
        #endregion

        #region Remote License checker

        /// <summary>
        /// Downloads an encrypted license for the current SQL instance
        /// </summary>
        /// <param name="customerIdentifier">The customer identifier</param>
        /// <param name="addonData">The addon data</param>
        /// <returns></returns>
        public static string DownloadEncryptedLicense(string customerIdentifier, AddonData addonData)
        {
            // Building the URL throws when the stored format is DISABLED, so no request is sent in
            // that case.
            string url = GetLicenseUrl(customerIdentifier, addonData);
            LicenseLogController.LogEvent("Download License from URL: " + url);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            // 30 000 ms. A timeout or HTTP error from GetResponse reaches the caller as a
            // WebException.
            request.Timeout = 30000;
            // A proxy is set only when Proxy.GetWebProxy returns one. Otherwise the request keeps
            // its default proxy setting.
            WebProxy proxy = Proxy.GetWebProxy();
            if (proxy != null)
            {
                request.Proxy = proxy;
                LicenseLogController.LogEvent("Download is using Proxy: " + proxy.Address);
            }

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream resStream = response.GetResponseStream();
            StreamReader reader = new StreamReader(resStream);
            // The whole body is read and trimmed, so surrounding whitespace or a trailing newline
            // never reaches decryption.
            string encryptedData = reader.ReadToEnd().Trim();

            try
            {
                LicenseLogController.LogEvent("Decrypting License");
                // Decryption here only checks the content. Its result is discarded, and the raw
                // encrypted text is returned, which is the form SaveEncryptedLicenseToDatabase
                // takes.
                LicenseController.Decrypt(encryptedData);
                return encryptedData;
            }
            catch (Exception e)
            {
                LicenseLogController.LogEvent("Error during Decrypt: " + e.Message);
                // Any decryption failure becomes a WebException, so callers handle bad content the
                // same way as a failed download.
                throw new WebException("Unexpected data: " + e.Message);
            }
            finally
            {
                response.Close();
                resStream.Close();
                reader.Close();

                GC.Collect();
            }
        }

        /// <summary>
        /// Creates an url to download a license or get information about the license
        /// </summary>
        /// <param name="customerIdentifier">The customer identifier</param>
        /// <param name="addonData">The addon data</param>
        /// <param name="showDataInsteadOfDownload">Show data instead of downloading. Other information (such as assigned users etc are the same as download)</param>
        /// <returns></returns>
        public static string GetLicenseUrl(string customerIdentifier, AddonData addonData, bool showDataInsteadOfDownload = false)
        {
            var controller = GetLicenseCheckerDatabaseController();
            string licenseUrlFormat = controller.GetLicenseUrlBase();
            // A stored format of DISABLED, in any letter case, stops downloads. Only the show-data
            // URL still works, using a fixed base with the same %1 and %2 placeholders.
            if (licenseUrlFormat.ToUpperInvariant() == "DISABLED")
            {
                if (showDataInsteadOfDownload) 
                {
                    licenseUrlFormat = "https://license.vendor.example/licensekey?ProductIdentifier=%1&CustomerIdentifier=%2";
                }
                else
                {
                    throw new Exception("License System is currenctly manually disabled and rely on offline license. Remove setup record in table [@BOY_SBO_LICCONF] to re-enable");
                }
            }

            string url = licenseUrlFormat;
            // Every %1 becomes the product identifier and every %2 the customer identifier. The
            // format must already contain a query string, because each later parameter starts with
            // &.
            url = url.Replace("%1", addonData.ProductIdentifier);
            url = url.Replace("%2", customerIdentifier);

            // In the database name, &, " and = are replaced with _ so they cannot split the query
            // parameter. For example, a database named A&B=1 is sent as A_B_1.
            url = url + "&DbName=" + Addon.CurrentDatabaseName.Replace("&", "_").Replace("\"", "_").Replace("=", "_");

            if (showDataInsteadOfDownload)
            {
                url += "&Show=true";
            }
            else
            {
                // A download reports usage: users assigned to the product, SAP users who logged in
                // within a month, the server name (sanitized the same way) and the add-on's
                // assembly version.
                url += "&AssignedUsers=" + GetAssignedUsersCount(addonData.ProductIdentifier);
                url += "&SapUsers=" + GetLicenseCheckerDatabaseController().GetSapUserThatHaveLoggedInWithinAMonth();
                url = url + "&ServerName=" + Addon.CurrentServerName.Replace("&", "_").Replace("\"", "_").Replace("=", "_");
                url += "&ProductVersion=" + Addon.AddonData.AssemblyVersion;
            }

            // Add license modules (e.g. Sum Module like Project Center)
            if (addonData.LicenseComponentProductIdentifiers.Count > 0)
            {
                // Each component identifier is counted once, and only components with at least one
                // assigned user are sent. Semicolons separate both pairs and values, so A with 3
                // users and B with 5 give ProductModules=A;3;B;5.
                var productModuleUserCount = new Dictionary<string, int>();
                foreach (var item in addonData.LicenseComponentProductIdentifiers.Distinct())
                {
                    int count = GetAssignedUsersCount(item);
                    if (count > 0) { productModuleUserCount.Add(item, count); }
                }

                if (productModuleUserCount.Count > 0)
                {
                    url += "&ProductModules=" + string.Join(";", productModuleUserCount.Select(x => x.Key + ";" + x.Value));
                }
            }

            // Send what kind of database
            try
            {
                // If reading the connection type throws, the DatabaseType parameter is left out
                // and the URL is still returned.
                url = url + "&DatabaseType=" + (Addon.IsHanaConnection ? "HANA" : "MSSQL");
            }
            catch 
            {
                // Just swallow it
            }

            return url;
        }

        /// <summary>
        /// Saves the encrypted license to the database
        /// </summary>
        /// <param name="encryptedLicense">The encrypted license data</param>
        /// <param name="productIdentifier">The product identifier</param>
        /// <param name="updateLastChecked">whether to update the last checked to now</param>
        internal static void SaveEncryptedLicenseToDatabase(string encryptedLicense, string productIdentifier, bool updateLastChecked)
        {
            try
            {
                GetLicenseCheckerDatabaseController().SaveEncryptedLicenseToDatabase(encryptedLicense,
                                                                                      productIdentifier,
                                                                                      Addon.CurrentInstallationId,
                                                                                      updateLastChecked);
            }
            catch (Exception e)
            {
                // The failure is logged to the license log and then rethrown with its original
                // stack, so the caller still gets it.
                LicenseLogController.LogEvent("Error Saving Decrypted License: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Get the last updated from server
        /// </summary>
        /// <param name="productIdentifier"></param>
        /// <returns></returns>
        public static DateTime GetLastUpdatedFromServer(string productIdentifier) 
        {
            return GetLicenseCheckerDatabaseController().GetLastUpdatedFromServer(productIdentifier);
        }

        /// <summary>
        /// Get the encrypted license from database so it can be decrypted
        /// </summary>
        /// <param name="productIdentifier"></param>
        /// <returns></returns>
        internal static string GetEncryptedLicenseFromDatabase(string productIdentifier)
        {
            // The lookup is scoped to the current installation id, unlike the server-component
            // path.
            return GetLicenseCheckerDatabaseController().GetEncryptedLicenseFromDatabase(productIdentifier, Addon.CurrentInstallationId);
        }

        /// <summary>
        /// Decrypts a license over a list
        /// </summary>
        /// <param name="encryptedLicense">the encrypted license given</param>
        /// <returns>a license object</returns>
        private static License DecryptLicense(string encryptedLicense)
        {
            List<string> warnings;
            // The four translated texts are the messages for an empty license, malformed XML, a
            // wrong schema and a parse error. Non-fatal problems come back through warnings.
            License license = LicenseController.DecryptLicenseData(encryptedLicense,
                            out warnings,
                            SboTranslation.InternalErrorLicenseWasEmpty,
                            SboTranslation.DataWasCorruptMalformedXml,
                            SboTranslation.DataWasCorruptNotCorrectSchema,
                            SboTranslation.DataWasCorruptParseError);

            // Each warning goes to the default log at warning level, and the license is returned
            // regardless.
            foreach (var warning in warnings)
            {
                Log.WriteDefaultLogEntry(warning, LogEntryType.Warning);
            }

            return license;
        }
        #endregion

        #region Component Demo Activation

        /// <summary>
        /// Requests a demo activation for one component. The response body is parsed as an integer
        /// and cast to DemoActivationResult. A body that is not an integer leaves Unknown and is
        /// logged with the raw text.
        /// </summary>
        public static DemoActivationResult ActivateComponentDemo(string productIdentifier, string customerIdentifier, string componentIdentifier)
        {
            WebProxy proxy = Proxy.GetWebProxy();
            HttpWebRequest request = LicenseController.GetActivateComponentRequest(productIdentifier, customerIdentifier, componentIdentifier, proxy);
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream resStream = response.GetResponseStream();
            StreamReader reader = new StreamReader(resStream);
            string rawData = reader.ReadToEnd().Trim();
            DemoActivationResult result = DemoActivationResult.Unknown;
            int temp;
            if (int.TryParse(rawData, out temp))
            {
                result = (DemoActivationResult)temp;
            }
            else
            {
                Log.WriteDefaultLogEntry("Error activating component-demo for component " + componentIdentifier + ". (" + rawData + ")");
            }

            // This runs whatever the result, even when parsing failed. If LicenseSystemCheck
            // returns null, nothing is invoked.
            Addon.LicenseSystemCheck()?.Invoke();
            return result;
        }
        #endregion


        /// <summary>
        /// Maps each status one to one, and ExpiredOrWrongProduct (a component the licence does not
        /// hold) to NotValid; a value with no case throws ArgumentOutOfRangeException.
        /// </summary>
        public static Status ConvertSboLicenseStatus(SboLicenseStatus status)
        {
            switch (status)
            {
                case SboLicenseStatus.InvalidStructure:
                    return Status.InvalidStructure;
                case SboLicenseStatus.UserNotAssignedLicense:
                    return Status.UserNotAssignedLicense;
                case SboLicenseStatus.InvalidNumberOfAssignedUsers:
                    return Status.InvalidNumberOfAssignedUsers;
                case SboLicenseStatus.InvalidProductId:
                    return Status.InvalidProductId;
                case SboLicenseStatus.InvalidCustomerIdentifier:
                    return Status.InvalidCustomerIdentifier;
                case SboLicenseStatus.LicenseExpired:
                    return Status.LicenseExpired;
                case SboLicenseStatus.NotValid:
                case SboLicenseStatus.ExpiredOrWrongProduct:
                    return Status.NotValid;
                case SboLicenseStatus.Valid:
                    return Status.Valid;
                case SboLicenseStatus.LicenseDoesNotExist:
                    return Status.LicenseDoesNotExist;
                case SboLicenseStatus.Timeout:
                    return Status.Timeout;
                case SboLicenseStatus.InvalidData:
                    return Status.InvalidData;
                default:
                    throw new ArgumentOutOfRangeException("status");
            }
        }
    }
}
