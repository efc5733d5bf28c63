/*
 * Supplies HANA translations of T-SQL statements for the data layer. Each translation is cached in
 * the "@BOY_SBO_QUERYCACHE" user table and in a static in-memory list shared by all instances.
 * GetHanaFromTsql normalizes the statement and, on the first call per process, deletes rows from
 * older cache versions. It then returns a cached translation, or converts, stores and remembers a
 * new one. WasLastQueryCacheCorrect re-converts the last entry returned and drops it from memory
 * and the table when its stored HANA text no longer matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.TSQLToHANA;
using SBO.DataAccess;
using SBO.DataAccess.Hana.Control;
using SBO.DataAccess.Hana.Model;
using SBO.Logging;

namespace SBO.AddonLogic.Control
{
    class QueryCacheDatabaseController : IHanaQueryCacheController
    {
        #region Fields

        /// <summary>
        /// Entry returned by the most recent GetHanaFromTsql call; WasLastQueryCacheCorrect checks
        /// it.
        /// </summary>
        private static QueryCache LastRequestedQueryCache;
        private static List<QueryCache> _cachedConfigurations;
        /// <summary>
        /// Rows with a lower U_BOY_VERSION are deleted on the first translation request.
        /// </summary>
        private const int QueryCacheVersion = 5;
        private static bool _didRemoveOldVersions;

        #endregion
        #region Methods


        #region IHanaQueryCacheController members implementation

        public IEnumerable<QueryCache> GetConfigurations()
        {
            return _cachedConfigurations ?? (_cachedConfigurations = GetDataFromDatabase());
        }

        #endregion

        public static bool WasLastQueryCacheCorrect()
        {
            try
            {
                if (LastRequestedQueryCache == null)
                {
                    return true;
                }

                var hana = Converter.ConvertToHANA(LastRequestedQueryCache.Tsql);

                if (LastRequestedQueryCache.Hana == hana)
                {
                    //All good
                    return true;
                }

                //server type changed so we need update cache
                _cachedConfigurations = _cachedConfigurations?.Where(x => x != LastRequestedQueryCache).ToList();
                // The entry has already been filtered out of the in-memory list, so deleting its
                // row makes the next request for this T-SQL convert and store it afresh.
                DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.RemoveRecord(LastRequestedQueryCache);
                return false;
            }
            catch (Exception)
            {
                //Well, we probably got called before main addon loaded, dont care, return true.
                return true;
            }
        }

        private static List<QueryCache> GetDataFromDatabase()
        {
            var queryCaches = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<QueryCache>().GetRecords();

            // Above 10,000 rows the whole table is emptied, but the rows just read are still
            // returned and kept in memory. A failing delete is ignored.
            if (queryCaches.Count > 10000)
            {
                //Clear the cache if it gets to big, else things will slow down.
                try
                {
                    DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(@"DELETE FROM ""@BOY_SBO_QUERYCACHE""", QueryParsingOptions.DoNotUseHanaQueryCache);
                }
                catch
                {
                    
                }

            }

            return queryCaches;
        }

        public string GetHanaFromTsql(string tsql)
        {
            // On non-HANA connections the statement passes through untouched, without
            // normalization.
            if (!Addon.IsHanaConnection) 
            {
                return tsql;
            }
            
            // Line breaks become spaces and the ends are trimmed, so spacing inside still counts.
            // "SELECT *\r\nFROM OUSR" becomes "SELECT *  FROM OUSR" with two spaces and is cached
            // apart from "SELECT * FROM OUSR".
            tsql = tsql
                .Replace("\r", " ")
                .Replace("\n", " ")
                .Trim();
            
            RemoveOldVersions();

    
            var queryCache = GetConfigurations().FirstOrDefault(x => x.Tsql == tsql);

            if (queryCache == null)
            {
                DataLayerInstance dataLayerInstanceWithoutCache = DataLayerHelper.GetBestPossibleDataLayerInstance();

                var hana = Converter.ConvertToHANA(tsql);
                queryCache = new QueryCache(tsql, hana, QueryCacheVersion);
                try
                {
                    var countCommand = new DataLayerCommand("SELECT COUNT(*) FROM \"@BOY_SBO_QUERYCACHE\" WHERE \"U_BOY_TSQL\" LIKE @Tsql");
                    countCommand.AddParameter("@Tsql", tsql);

                    // The row is inserted only when the table holds none for this T-SQL, checked
                    // against the database rather than the in-memory list.
                    if (dataLayerInstanceWithoutCache.GetValueAsInteger(countCommand, QueryParsingOptions.DoNotUseHanaQueryCache) == 0)
                    {
                        dataLayerInstanceWithoutCache.UserTable.AddRecord(queryCache);
                    }
                    // Builds a new list instead of appending, so code already enumerating the old
                    // list is not disturbed.
                    _cachedConfigurations = new List<QueryCache>(_cachedConfigurations) { queryCache };
                    LastRequestedQueryCache = queryCache;
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Error saving data to database (GetHanaFromTsql): " + ex);
                    // The exception is rethrown after logging, and neither the in-memory list nor
                    // the last entry is updated.
                    throw;
                }
            }
            else
            {
                LastRequestedQueryCache = queryCache;
            }
            return queryCache.Hana;
        }


        /// <summary>
        /// Removes cached queries stored by older cache versions
        /// </summary>
        private static void RemoveOldVersions()
        {
            if (!_didRemoveOldVersions)
            {
                try
                {
                    DataLayerHelper.GetBestPossibleDataLayerInstance()
                        .ExecuteCommand(
                            $"DELETE FROM \"@BOY_SBO_QUERYCACHE\" WHERE \"U_BOY_VERSION\" < {QueryCacheVersion}", QueryParsingOptions.DoNotUseHanaQueryCache);
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Could not remove old HANA sql's: " + ex);
                }
            }
            // The flag is set even when the delete fails, so the delete is tried at most once per
            // process.
            _didRemoveOldVersions = true;
        }

        #endregion
    }
}
