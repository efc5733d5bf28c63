using System;
using System.Linq;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace SBO.AddonLogic.Control
{
    public static class AddonVersionController
    {
        public static bool ShouldDoUpgradeLogic(Version previousVersion, Version runningVersion, Version versionToDoUpgradeFor)
        {
            // True only when the target lies in the range just crossed: previous 1.2, running 1.5
            // and target 1.5 give true, while previous 1.5 gives false.
            return previousVersion < versionToDoUpgradeFor && runningVersion >= versionToDoUpgradeFor;
        }

        public static AddonVersion GetAddonVersionFromDatabase(string productIdentifier)
        {
            return ((SqlRepository<AddonVersion>)DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<AddonVersion>()).SingleOrDefault(x => x.ProductIdentifier == productIdentifier) ?? new AddonVersion(null, productIdentifier, new Version(0, 0, 0, 0));
        }

        internal static void UpdateAddonVersion(AddonVersion addonVersion)
        {
            if (addonVersion == null)
            {
                return;
            }

            var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // An empty code marks a record that was never stored, such as the fallback built
            // above, so it is added rather than updated.
            if (!string.IsNullOrEmpty(addonVersion.Code))
            {
                dataLayerInstance.UserTable.UpdateRecord(addonVersion);
                return;
            }
            dataLayerInstance.UserTable.AddRecord(addonVersion, UserTableAddOption.DoNotReloadTableInformation);
        }
    }
}
