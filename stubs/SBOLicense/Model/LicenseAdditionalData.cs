// Stand-in for the licence library's additional licence data: the maintenance period.
using System;

namespace SBOLicense.Model
{
    /// <summary>
    /// Data a licence carries besides its validity: the maintenance period.
    /// </summary>
    public class LicenseAdditionalData
    {
        public DateTime MaintenanceFrom { get; internal set; }

        public DateTime MaintenanceTo { get; internal set; }
    }
}
