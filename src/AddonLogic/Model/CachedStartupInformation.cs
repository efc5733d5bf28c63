using SBO.Enviroment;

namespace SBO.AddonLogic.Model
{
    /// <summary>
    /// Contains logged on information about the SBO client
    /// </summary>
    public class CachedStartupInformation
    {
        /// <summary>
        /// Initializes the Cached information
        /// </summary>
        /// <param name="localization">Localization information. For instance: DK, US or SE</param>
        /// <param name="database">The database. For instance: SBODEMODK</param>
        /// <param name="version">The AF version</param>
        /// <param name="sapVersionRaw">The raw value of the version of the SAP</param>
        /// <param name="sapVersionMajor">The SAP version mapped to the known version if possible</param>
        /// <param name="userName">The username of the SAP B1 user</param>
        /// <param name="installationId">The installationid of the addon</param>
        public CachedStartupInformation(string localization, string database, System.Version version,
            int? sapVersionRaw, SboVersionMajor? sapVersionMajor, string userName, string installationId)
        {
            Localization = localization;
            Database = database;
            // Stored as formatted text, not as a Version, so later reads get the padded form.
            AddonVersion = FormatVersion(version);
            SapVersionRaw = sapVersionRaw;
            SapVersionMajor = sapVersionMajor;
            UserName = userName;
            InstallationId = installationId;
        }

        /// <summary>
        /// The localization. For instance: DK, US or SE
        /// </summary>
        public string Localization { get; private set; }

        /// <summary>
        /// The database. For instance: SBODEMODK
        /// </summary>
        public string Database { get; private set; }

        /// <summary>
        /// The AF version
        /// </summary>
        public string AddonVersion { get; internal set; }

        /// <summary>
        /// Version of SAP Business One, where 900 = version 9.0, 902 = version 9 pl 102 usw
        /// </summary>
        public int? SapVersionRaw { get; internal set; }

        /// <summary>
        /// SAP Version as mapped to the known change versions, when SapVersionRaw could not be mapped, this is null
        /// </summary>
        public SboVersionMajor? SapVersionMajor { get; internal set; }

        /// <summary>
        /// The username used
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// The installation id of the addon
        /// </summary>
        public string InstallationId { get; private set; }

        private string FormatVersion(System.Version version)
        {
            return version.Major + "." + version.Minor.ToString().PadLeft(2, '0') + "." + version.Build.ToString().PadLeft(2,'0') + "." + version.Revision;
        }


        /// <summary>
        /// Changes the version
        /// </summary>
        /// <param name="version">The new version</param>
        internal void SetAddOnVersion(System.Version version)
        {
            // Other values stay as given at startup; only the version can be replaced.
            AddonVersion = FormatVersion(version);
        }
    }
}
