/*
 * Converts T-SQL to HANA on every call without caching, after turning line breaks into spaces and
 * trimming.
 */
using Elderix.TSQLToHANA;

namespace SBO.AddonLogic.Control
{
    static class QueryCacheNoneController
    {
        internal static string GetHanaFromTsql(string tsql)
        {
            tsql = tsql
                .Replace("\r", " ")
                .Replace("\n", " ")
                .Trim();

            return Converter.ConvertToHANA(tsql);
        }
    }
}
