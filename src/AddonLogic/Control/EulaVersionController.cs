/*
 * Loads and saves a product's EULA version row through the best available data layer:
 * GetEulaVersionFromDatabase returns the stored row or a new one without a code, and
 * UpdateEulaVersion writes it back, updating rows that have a code and adding those that do not.
 */
using System;
using System.Linq;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.DataAccess.QueryProvider;

namespace SBO.AddonLogic.Control
{
    public static class EulaVersionController
    {
        /// <summary>
        /// Without a stored row a new one is returned with no code, user 0 and version 0.0.0.0.
        /// </summary>
        public static EulaVersion GetEulaVersionFromDatabase(string productIdentifier)
        {
            return ((SqlRepository<EulaVersion>)DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<EulaVersion>()).SingleOrDefault(x => x.ProductIdentifier == productIdentifier) ?? new EulaVersion(null, productIdentifier, 0, new Version(0, 0, 0, 0));
        }

        internal static void UpdateEulaVersion(EulaVersion eulaVersion)
        {
            if (eulaVersion == null)
            {
                return;
            }

            var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // A row read from the table has its Code, while the default returned for a missing row
            // has null, so that one is added instead.
            if (!string.IsNullOrEmpty(eulaVersion.Code))
            {
                dataLayerInstance.UserTable.UpdateRecord(eulaVersion);
                return;
            }
            dataLayerInstance.UserTable.AddRecord(eulaVersion, UserTableAddOption.DoNotReloadTableInformation);
        }
    }
}
