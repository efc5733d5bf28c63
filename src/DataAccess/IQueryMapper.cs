using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    /// <summary>
    /// Fills mapped objects from a query's rows, and their sub-table lines.
    /// </summary>
    public interface IQueryMapper
    {
        void MapHeaderIntoRecords(Type type, string sql, List<ObjectGeneratorHelper.PropertyMap> fieldPropertyMap, List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results, List<ObjectGeneratorHelper.SubObjectMap> subObjectMaps);

        void CollectSubTableData(IEnumerable<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results);
    }
}
