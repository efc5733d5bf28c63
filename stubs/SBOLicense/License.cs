// Stand-in for the licence library's licence model: what a licence holds and its status.
using System;
using System.Collections.Generic;
using SBOLicense.Model;

namespace SBOLicense
{
    /// <summary>
    /// A product licence with its components. Only LicenseController sets its values.
    /// </summary>
    public class License
    {
        public SboLicenseStatus Status { get; internal set; }

        public string InvalidReasonText { get; internal set; }

        public bool IsLicenseTemporary { get; internal set; }

        public string ProductIdentifier { get; internal set; }

        public string ProductName { get; internal set; }

        public string CustomerIdentifier { get; internal set; }

        public string PriceModelIdentifier { get; internal set; }

        public string Edition { get; internal set; }

        public string LicenseType { get; internal set; }

        public string State { get; internal set; }

        public int NumberOfUsers { get; internal set; }

        public Version Version { get; internal set; }

        public DateTime ValidFrom { get; internal set; }

        public DateTime ValidTo { get; internal set; }

        public DateTime GeneratedDate { get; internal set; }

        public bool DbValid { get; internal set; }

        public bool MaintenanceWarning { get; internal set; }

        public LicenseAdditionalData AdditionalData { get; internal set; }

        public Dictionary<string, LicenseComponent> Components { get; } = new Dictionary<string, LicenseComponent>();
    }
}
