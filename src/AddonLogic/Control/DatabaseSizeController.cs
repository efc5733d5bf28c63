/*
 * Returns the current database size as text such as "2.5gb", using HANA column-store memory or SQL
 * Server file sizes, and an empty string on any failure.
 */
using System;
using SBO.DataAccess;

namespace SBO.AddonLogic.Control
{
    public class DatabaseSizeController
    {
        private readonly IConnectionContext _connectionContext;

        public DatabaseSizeController(IConnectionContext connectionContext)
        {
            _connectionContext = connectionContext;
        }

        public string GetDatabaseSize()
        {
            try
            {
                if (Addon.IsHanaConnection)
                {
                    var query = _connectionContext.GetDataLayerInstance();
                    // Bytes divided three times by 1024 give gigabytes; single quotes in the
                    // schema name are doubled so the literal stays intact.
                    var res = query.GetValueAsDouble(@"SELECT sum(MEMORY_SIZE_IN_TOTAL) /1024.0/1024.0/1024.0 AS ""GB"" FROM M_CS_TABLES WHERE SCHEMA_NAME = '" + Addon.CurrentDatabaseName?.Replace("'", "''") + "'", QueryParsingOptions.ReplaceSelectStarActionWithSelectTop500);
                    return $"{Math.Round(res, 1)}gb";
                }
                else
                {
                    var query = _connectionContext.GetDataLayerInstance();
                    // sysfiles counts 8 KB pages: 262144 pages / 128 = 2048 MB, and / 1024 = 2.0
                    // GB.
                    var res = query.GetValueAsDouble("SELECT SUM(size)/128.0/1024 AS size FROM sysfiles", QueryParsingOptions.DoNotTouchQuery);
                    return $"{Math.Round(res, 1)}gb";
                }
            }
            catch
            {
                return "";
            }
        }
    }
}
