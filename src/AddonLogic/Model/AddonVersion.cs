using System;
using SAPbobsCOM;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    /// Represents data holder for version informaiton
    /// </summary>
    [B1Table("@BOY_SBO_AVERSIONS")]
    public class AddonVersion:IB1Object
    {

       /// <summary>
        /// The code
       /// </summary>
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// The name
        /// </summary>
        [B1Field("Name")]
        public string Name { get; set; }

        /// <summary>
        /// The identifier for informaiton for what the key value lines are for
        /// </summary>
        [B1Field("U_BOY_IDENTI")]
        public string ProductIdentifier { get; private set; }

        /// <summary>
        /// Not mapped to a field; it is rebuilt from the four stored parts on every read, so
        /// changes to the returned instance are not saved.
        /// </summary>
        public Version Version
        {
            // Throws ArgumentOutOfRangeException if the major or minor part is negative; a negative
            // build or revision is read as a missing part.
            get
            {
                if (VersionBuild < 0) return new Version(VersionMajor, VersionMinor);
                if (VersionRevision < 0) return new Version(VersionMajor, VersionMinor, VersionBuild);
                return new Version(VersionMajor, VersionMinor, VersionBuild, VersionRevision);
            }
            set
            {
                VersionMajor = value.Major;
                VersionMinor = value.Minor;
                // Version.Build and Revision are -1 when the version was given with only two or
                // three parts, and those -1 values are stored as they are.
                VersionBuild = value.Build;
                VersionRevision = value.Revision;
            }
        }

        /// <summary>
        /// Version Major
        /// </summary>
        [B1Field("U_BOY_MAJOR")]
        public int VersionMajor { get; private set; }

        /// <summary>
        /// Version Minor
        /// </summary>
        [B1Field("U_BOY_MINOR")]
        public int VersionMinor { get; private set; }

        /// <summary>
        /// Version Build
        /// </summary>
        [B1Field("U_BOY_BUILD")]
        public int VersionBuild { get; private set; }

        /// <summary>
        /// Version Revision
        /// </summary>
        [B1Field("U_BOY_REVISION")]
        public int VersionRevision { get; private set; }
        
        /// <summary>
        /// Initializes the data holder
        /// </summary>
        /// <param name="code">Code</param>
        /// <param name="productIdentifier">Identifier as i.e. name the plug in</param>
        /// <param name="version">Version</param>
        public AddonVersion(string code, string productIdentifier, Version version)
        {
            Code = code;
            // Name is set to the code so both key columns of the user table carry the same value.
            Name = code;
            ProductIdentifier = productIdentifier;
            // Throws NullReferenceException when version is null.
            VersionMajor = version.Major;
            VersionMinor = version.Minor;
            VersionBuild = version.Build;
            VersionRevision = version.Revision;
        }

        /// <summary>
        /// Parameterless constructor for the table mapper, which fills the fields after creation.
        /// </summary>
        public AddonVersion() { }
    }


}
