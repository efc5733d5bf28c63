// Stand-in for the licence library's controller: builds licence states and refuses every licence.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;

namespace SBOLicense
{
    /// <summary>
    /// Creates and changes licences. This stand-in holds no licence key, so it can decrypt and
    /// verify no licence: decrypting and validating always end in NotValid.
    /// </summary>
    public static class LicenseController
    {
        private const string NoLicenseKeyText = "This build has no licence key; the licence cannot be verified.";

        public static License CreateTemporaryValidLicense()
        {
            return new License { Status = SboLicenseStatus.Valid, IsLicenseTemporary = true };
        }

        public static License CreateNotValidLicense(string reason)
        {
            return new License { Status = SboLicenseStatus.NotValid, InvalidReasonText = reason };
        }

        public static License CreateLicenseDoesNotExistLicense(string reason)
        {
            return new License { Status = SboLicenseStatus.LicenseDoesNotExist, InvalidReasonText = reason };
        }

        public static License CreateTimeoutLicense(string reason)
        {
            return new License { Status = SboLicenseStatus.Timeout, InvalidReasonText = reason };
        }

        public static void SetLicenseAsTimedOut(License license)
        {
            license.Status = SboLicenseStatus.Timeout;
            license.IsLicenseTemporary = false;
            license.InvalidReasonText = "The licence check timed out.";
        }

        public static void SetLicenseAsFailedByException(Exception exception, License license)
        {
            license.Status = SboLicenseStatus.NotValid;
            license.IsLicenseTemporary = false;
            license.InvalidReasonText = exception.Message;
        }

        /// <summary>
        /// A component is valid only when the licence holds it and its status is Valid.
        /// </summary>
        public static bool IsComponentValid(string productIdentifier, License license)
        {
            LicenseComponent component;
            return productIdentifier != null && license.Components.TryGetValue(productIdentifier, out component) && component.Status == SboLicenseStatus.Valid;
        }

        public static void SetComponentAsExpired(LicenseComponent component)
        {
            component.Status = SboLicenseStatus.LicenseExpired;
        }

        public static void SetComponentAsInvalidumberOfAssigedUsers(LicenseComponent component)
        {
            component.Status = SboLicenseStatus.InvalidNumberOfAssignedUsers;
        }

        public static void ValidateComponent(LicenseComponent component, bool userIsAssigned)
        {
            component.Status = userIsAssigned ? SboLicenseStatus.NotValid : SboLicenseStatus.UserNotAssignedLicense;
        }

        public static string Decrypt(string encryptedData)
        {
            throw new CryptographicException(NoLicenseKeyText);
        }

        /// <summary>
        /// The texts name the reasons a decryption can fail; an empty licence gives the first.
        /// </summary>
        public static License DecryptLicenseData(string encryptedData, out List<string> warnings, string emptyText, string malformedXmlText, string wrongSchemaText, string parseErrorText)
        {
            warnings = new List<string>();
            return CreateNotValidLicense(string.IsNullOrWhiteSpace(encryptedData) ? emptyText : NoLicenseKeyText);
        }

        public static void ValidateLicense(License license, Version version, string productIdentifier, string username, string installationNumber, List<string> assignedUsers,
            string tooHighVersionText, string maxNumberOfDatabasesText, string validFromToText, string userNotAssignedText, string invalidCustomerIdText, string invalidProductIdText,
            string invalidNumberOfAssignedUsersText, bool isHostedEnvironment, bool compareMinorVersion, bool compareRevisionVersion)
        {
            license.Status = SboLicenseStatus.NotValid;
            license.IsLicenseTemporary = false;
            license.InvalidReasonText = NoLicenseKeyText;
        }

        /// <summary>
        /// The request goes to this machine, where no licence server answers.
        /// </summary>
        public static HttpWebRequest GetActivateComponentRequest(string productIdentifier, string customerIdentifier, string componentIdentifier, WebProxy proxy)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:9/ActivateComponentDemo?ProductIdentifier=" + Uri.EscapeDataString(productIdentifier) +
                "&CustomerIdentifier=" + Uri.EscapeDataString(customerIdentifier) + "&ComponentIdentifier=" + Uri.EscapeDataString(componentIdentifier));
            request.Proxy = null;
            return request;
        }
    }
}
