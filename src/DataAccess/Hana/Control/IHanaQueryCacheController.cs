using System.Collections.Generic;
using SBO.DataAccess.Hana.Model;

namespace SBO.DataAccess.Hana.Control
{
    /// <summary>
    /// Translates T-SQL to HANA SQL and keeps the translations.
    /// </summary>
    public interface IHanaQueryCacheController
    {
        IEnumerable<QueryCache> GetConfigurations();

        string GetHanaFromTsql(string tsql);
    }
}
