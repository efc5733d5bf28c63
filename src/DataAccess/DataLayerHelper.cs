/*
 * Chooses which data layer instance queries should run on and caches that choice in static fields.
 * The checks run in a fixed order. First comes the UseAdoNet file rule, then a DI API transaction
 * or uninitialized provider, then a transaction on the current provider, then the cached choice,
 * and finally a probe for direct database access. A successful probe builds a HANA or ADO.NET
 * provider from the database information. Failures or missing permissions fall back to the DI API
 * provider.
 */
using System;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.DataAccess.AdoNet;
using SBO.DataAccess.DI;
using SBO.DI;

namespace SBO.DataAccess
{
    public static class DataLayerHelper
    {
        /// <summary>
        /// When set, a direct database connection is only attempted if the "UseAdoNet" file is present in the add-on folder;
        /// otherwise the DI-API connection is used
        /// </summary>
        public static bool RequireFileForAdo { get; set; }

        /// <summary>
        /// This stays null until the file check runs once, then keeps its value until
        /// RefreshBestPossibleDataLayerInstance clears it.
        /// </summary>
        private static bool? _doesOverrideFileExist = null;

        /// <summary>
        /// This field is set by the probe below or by OverrideBestPossibleInstance, and cleared
        /// only by RefreshBestPossibleDataLayerInstance.
        /// </summary>
        private static DataLayerInstance _instanceRecommended = null;

        public static DataLayerInstance GetBestPossibleDataLayerInstance()
        {
            // The file rule is skipped when the add-on uses a lazy DI API connection.
            if (RequireFileForAdo && !Addon.LazyDiApiConnection)
            {
                if (_doesOverrideFileExist == null)
                {
                    _doesOverrideFileExist = new FileOptionController(FileType.UseAdoNet).IsFilePresent(FileLocation.AddOnFolder);
                }

                if (_doesOverrideFileExist == false)
                {
                    // Without the file, a new DI API instance is returned on every call and
                    // nothing is cached.
                    return new DataLayerInstance(new B1RecordsetDataLayerProvider());
                }
            }

            
            // These returns come before the cache, so neither an override nor a cached direct
            // instance is used while this condition holds.
            if (!DataLayer.IsProviderInitialized() || Transactions.InTransAction)
            {
                LazyDiApiLogController.LogEvent("DI-API is in a Transaction and need to revert to DI-API Connection");
                return new DataLayerInstance(new B1RecordsetDataLayerProvider());
            }

            if (DataLayer.GetInstance().Provider.InTransaction)
            {
                // Returning the current instance keeps the query on the provider that holds the
                // open transaction.
                return DataLayer.GetInstance();
            }

            if (_instanceRecommended != null)
            {
                return _instanceRecommended;
            }

            try
            {
                DatabaseInformation dbInfo = DatabaseInformationController.GetDatabaseInformation();

                // Direct access is used only when the stored login can select, insert, update and
                // delete.
                var canConnect = DatabaseInformationController.CanConnect(dbInfo, DatabaseInformationCanConnectOptions.CanDoSelectSelectInsertUpdateDelete);

                if (canConnect.CanConnect)
                {
                    LazyDiApiLogController.LogEvent("SUCCESS: DB Info are good enough to grant fast connections");
                    
                    if (Addon.IsHanaConnection)
                    {
                        _instanceRecommended = new DataLayerInstance(new DataAccess.Hana.HanaDataLayerProvider(dbInfo.GetConnectionString(), dbInfo.Database, new DataAccess.Hana.QueryOption(DataAccess.Hana.QueryConversion.AutomaticConversion), new AddonLogic.Control.QueryCacheDatabaseController()));
                    }
                    else
                    {
                        _instanceRecommended = new DataLayerInstance(new AdoNet.AdoNetDataLayerProvider(dbInfo.GetConnectionString()));
                    }
                    
                }
                else
                {
                    LazyDiApiLogController.LogEvent("WARNING: DB Info can't make a Direct Full Access Connection and need to revert to DI-API Connection");
                    // This fallback is cached as well, so later calls do not probe again until
                    // RefreshBestPossibleDataLayerInstance runs.
                    _instanceRecommended = new DataLayerInstance(new B1RecordsetDataLayerProvider());
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading or testing the database information also falls back
                // to the DI API, and that choice is cached.
                LazyDiApiLogController.LogEvent("WARNING: Trying Direct Connection gave an exception (" + ex.Message + ") and need to revert to DI-API Connection");
                _instanceRecommended = new DataLayerInstance(new B1RecordsetDataLayerProvider());
            }

            return _instanceRecommended;
        }

        public static void OverrideBestPossibleInstance(DataLayerInstance instance)
        {
            // Because the transaction checks run before the cache, this instance is returned only
            // when none of them applies.
            _instanceRecommended = instance;
        }

        public static void RefreshBestPossibleDataLayerInstance()
        {
            // Clearing both fields makes the next call re-check the file and probe the database
            // again.
            _doesOverrideFileExist = null;
            _instanceRecommended = null;
        }
    }

}
