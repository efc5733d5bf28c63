// Stand-in for the licence library's licence component: one licensed part of a product.
using System;

namespace SBOLicense
{
    /// <summary>
    /// A separately licensed component of a product, with its own users, period and status.
    /// </summary>
    public class LicenseComponent
    {
        public string ProductIdentifier { get; internal set; }

        public string ProductName { get; internal set; }

        public int NumberOfUsers { get; internal set; }

        public DateTime ValidFrom { get; internal set; }

        public DateTime ValidTo { get; internal set; }

        public string State { get; internal set; }

        public string LicenseType { get; internal set; }

        public int SortOrder { get; internal set; }

        public SboLicenseStatus Status { get; internal set; }
    }
}
