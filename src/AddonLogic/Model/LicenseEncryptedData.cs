/*
 * Maps a row of @BOY_SBO_LICDATA, the same table that LicenseData maps. Code, Name and Identifier
 * have private setters, so only the constructor fills them. Data, InstallationNumber and
 * LastUpdated have internal setters, so code in this assembly can change a line's content while
 * its key fields stay fixed.
 */
using System;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Represents a license data line
    /// </summary>
    [B1Table("@BOY_SBO_LICDATA")]
    internal class LicenseEncryptedData : IB1Object
    {
        /// <summary>
        /// Leaves the strings null and LastUpdated at DateTime.MinValue.
        /// </summary>
        public LicenseEncryptedData()
        {
        }

        public LicenseEncryptedData(string code, string name, string identifier, string data, string installationNumber,
            DateTime lastUpdated)
        {
            Code = code;
            Name = name;
            Identifier = identifier;
            Data = data;
            InstallationNumber = installationNumber;
            LastUpdated = lastUpdated;
        }


        [B1Field("Code")]
        public string Code { get; private set; }


        [B1Field("Name")]
        public string Name { get; private set; }


        /// <summary>
        ///     Identifier of license group line
        /// </summary>
        [B1Field("U_BOY_ID")]
        public string Identifier { get; private set; }


        /// <summary>
        ///     Combined data
        /// </summary>
        [B1Field("U_BOY_DAT")]
        public string Data { get; internal set; }


        /// <summary>
        ///     Installation number on the remote license
        /// </summary>
        [B1Field("U_BOY_INSTALNO")]
        public string InstallationNumber { get; internal set; }


        /// <summary>
        /// Bound to U_BOY_LASTU; the value comes from the caller, because nothing here sets it to
        /// the current time.
        /// </summary>
        [B1Field("U_BOY_LASTU")]
        public DateTime LastUpdated { get; internal set; }
    }
}
