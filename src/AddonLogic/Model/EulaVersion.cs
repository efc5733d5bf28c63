using System;

namespace SBO.AddonLogic.Model
{

    /// <summary>
    /// Represents data holder for version informaiton
    /// </summary>
    [B1Table("@BOY_SBO_EULA")]
    public class EulaVersion:IB1Object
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
        /// The product identifier for informaiton for what the key value lines are for
        /// </summary>
        [B1Field("U_BOY_IDENTI")]
        public string ProductIdentifier { get; private set; }

        /// <summary>
        /// The user
        /// </summary>
        [B1Field("U_BOY_USER")]
        public int User { get; set; }

        /// <summary>
        /// Not mapped to a field; it is rebuilt from the four stored parts on each read.
        /// </summary>
        public Version Version
        {
            // Throws if a stored part is negative.
            get { return new Version(VersionMajor, VersionMinor, VersionBuild, VersionRevision); }
            set
            {
                VersionMajor = value.Major;
                VersionMinor = value.Minor;
                // A Version with fewer parts gives -1 here, and that value is stored.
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
        /// Name copies Code; throws NullReferenceException when version is null.
        /// </summary>
        public EulaVersion(string code, string productIdentifier, int user, Version version)
        {
            Code = code;
            Name = code;
            ProductIdentifier = productIdentifier;
            User = user;
            VersionMajor = version.Major;
            VersionMinor = version.Minor;
            VersionBuild = version.Build;
            VersionRevision = version.Revision;
        }

        public EulaVersion(){  }
    }
}
