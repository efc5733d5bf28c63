using System;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Represents the license data
    /// </summary>
    [B1Table("@BOY_SBO_LICDATA")]
    internal class LicenseData : IB1Object
    {
        /// <summary>
        /// Maps the same table as LicenseEncryptedData, but with public setters.
        /// </summary>
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        /// <summary>
        ///     Identifier of license group line
        /// </summary>
        [B1Field("U_BOY_ID")]
        public string Identifier { get; set; }

        /// <summary>
        ///     Combined data
        /// </summary>
        [B1Field("U_BOY_DAT")]
        public string Data { get; set; }

        /// <summary>
        ///     Last updated
        /// </summary>
        [B1Field("U_BOY_LASTU")]
        public DateTime LastUpdated { get; set; }

        /// <summary>
        ///     Installation number on the remote license
        /// </summary>
        [B1Field("U_BOY_INSTALNO")]
        public string InstallationNumber { get; set; }
    }
}
