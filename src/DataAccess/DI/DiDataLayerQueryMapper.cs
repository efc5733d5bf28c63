/*
 * Implements IQueryMapper for the DI access path by handing both calls to
 * B1Recordset.B1RecordSetObjectGeneratorHelper. MapHeaderIntoRecords wraps the SQL text in a new
 * StringBuilder first; the maps and the results dictionary are passed through to the helper
 * unchanged.
 */
namespace SBO.DataAccess.DI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    using SBO.DI;
    using static SBO.ObjectGeneratorHelper;

    internal class DiDataLayerQueryMapper : IQueryMapper
    {
        public void MapHeaderIntoRecords(Type type, string sql, List<PropertyMap> fieldPropertyMap, List<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results, List<SubObjectMap> subObjectMaps)
        {
            B1Recordset.B1RecordSetObjectGeneratorHelper.MapHeaderIntoRecords(type, new StringBuilder(sql), fieldPropertyMap, subTablePropertyMap, results, subObjectMaps);
        }

        public void CollectSubTableData(IEnumerable<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results)
        {
            B1Recordset.B1RecordSetObjectGeneratorHelper.CollectSubTableData(subTablePropertyMap, results);
        }
    }
}
