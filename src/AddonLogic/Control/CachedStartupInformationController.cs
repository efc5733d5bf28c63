using SBO.AddonLogic.Model;

namespace SBO.AddonLogic.Control
{
    internal static class CachedStartupInformationController
    {
        /// <summary>
        /// Reads what the UI API knows at startup. The SAP version comes from the database, so it
        /// is left empty here and filled in once the DI API is connected.
        /// </summary>
        internal static CachedStartupInformation CacheStartupInformation()
        {
            return new CachedStartupInformation(
                Addon.CurrentDatabaseLocalization,
                Addon.CurrentDatabaseName,
                Addon.AddonData.AssemblyVersion,
                null,
                null,
                Addon.CurrentUsername,
                Addon.CurrentInstallationId);
        }
    }
}
