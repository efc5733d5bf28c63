/*
 * Carries the optional diagnostic facts a caller hands to the crystal error form: report source,
 * verify-database setting, installed and expected Crystal versions, given and expected parameters,
 * connection types, and a callback for opening the report configuration. Every value is fixed at
 * construction except the callback, which stays settable.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SBO.AddonLogic.View
{
    public class AdditionalInformation
    {
        public string Source { get; }
        public bool VerifyDatabaseWasUsed { get; }
        public List<string> InstalledCrystalVersions { get; }
        public Dictionary<string, object> GivenCrystalParametersAndThierValue { get; }
        public Dictionary<string, string> ExpectedParametersAndTheirType { get;  }

        /// <summary>
        /// Exact, case-sensitive match against the connection type list. It cannot hit a null list
        /// because the constructor replaces null with an empty one.
        /// </summary>
        public bool IsASapBusinessOneCrystalReportDatasourceUsed => this.DatabaseTypesUsedInCrystalReport.Any(x => x == "SAP Business One");
        public List<string> DatabaseTypesUsedInCrystalReport { get; }
        public string ExpectedCrystalVersion { get; }
        public bool IsCrystalLoadedFromFile { get; }
        public Action OpenCrystalReportConfiguration { get; set; }

        public AdditionalInformation(
            string expectedCrystalVersion,
            string source,
            bool verifyDatabaseWasUsed = true,
            List<string> installedCrystalVersions = null,
            Dictionary<string, object> givenCrystalParametersAndTheirValue = null,
            Dictionary<string, string> expectedParametersAndTheirType = null,
            List<string> databaseTypesUsedinCrystalReport = null,
            Action openCrystalReportConfiguration = null,
            bool isCrystalLoadedFromFile = true)
        {
            this.ExpectedCrystalVersion = expectedCrystalVersion;
            this.Source = source;
            this.VerifyDatabaseWasUsed = verifyDatabaseWasUsed;
            this.InstalledCrystalVersions = installedCrystalVersions;
            this.GivenCrystalParametersAndThierValue = givenCrystalParametersAndTheirValue;
            this.ExpectedParametersAndTheirType = expectedParametersAndTheirType;
            this.OpenCrystalReportConfiguration = openCrystalReportConfiguration;
            this.IsCrystalLoadedFromFile = isCrystalLoadedFromFile;
            // Only this list is defaulted. The other collections and the callback stay null when
            // omitted, so readers must null-check them.
            this.DatabaseTypesUsedInCrystalReport = databaseTypesUsedinCrystalReport ?? new List<string>();
        }
    }
}
