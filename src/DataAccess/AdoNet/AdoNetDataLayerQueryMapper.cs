/*
 * Reads mapped objects through the provider in two phases. MapHeaderIntoRecords runs the header
 * query, creates one object per row, fills it and its sub-objects through GetValues, and stores it
 * in the caller's dictionary under its upper-cased link value. Sub-objects that own sub-tables are
 * gathered per sub-table into separate dictionaries under that same key. Once every header row is
 * read, CollectSubTableData runs one lines query per sub-table, and MapLinesIntoRecords adds each
 * line row to the collection of the object whose key the row carries. The keyed dictionary is the
 * shared state: an object must be in it before its lines are read.
 */
namespace SBO.DataAccess.AdoNet
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using SBO.Businesslogic;
    using static SBO.ObjectGeneratorHelper;

    /// <summary>
    /// Fills mapped objects from the rows of a provider's queries, the way the data API's
    /// object generator fills them from recordsets: headers are keyed by their link field, and the
    /// lines of all headers are read afterwards with one query per sub-table.
    /// </summary>
    internal class AdoNetDataLayerQueryMapper : IQueryMapper
    {
        /// <summary>
        /// The provider that runs every query here and supplies the HANA flag passed to
        /// BuildLineSql.
        /// </summary>
        private readonly IDataLayerProvider _provider;

        public AdoNetDataLayerQueryMapper(IDataLayerProvider provider)
        {
            _provider = provider;
        }

        public void MapHeaderIntoRecords(Type type, string sql, List<PropertyMap> fieldPropertyMap, List<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results, List<SubObjectMap> subObjectMaps)
        {
            // Wraps the raw SQL in a command without parameters and uses the command overload.
            MapHeaderIntoRecords(type, new DataLayerCommand(sql), fieldPropertyMap, subTablePropertyMap, results, subObjectMaps);
        }

        /// <summary>
        /// Fills results with one object of type per header row; a row whose key results already
        /// holds throws. The header's own sub-table collections are only created empty here, and
        /// filling them takes a CollectSubTableData call with the same results. Only the
        /// sub-objects' lines are filled before this returns.
        /// </summary>
        internal void MapHeaderIntoRecords(Type type, IDataLayerCommand command, List<PropertyMap> fieldPropertyMap, List<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results, List<SubObjectMap> subObjectMaps)
        {
            // For each sub-table of a sub-object, holds the sub-object instances keyed by their
            // header's key; the lines queries run on these dictionaries only after the header
            // reader is closed.
            var linesMaps = new Dictionary<SubTablePropertyMap, Dictionary<string, object>>();

            // Lines are linked by the sub-table's header field, else by the primary key field.
            var headerPropertyUid = subTablePropertyMap.Count > 0 ? subTablePropertyMap[0].HeaderPropertyUidToMatch : fieldPropertyMap.FirstOrDefault(x => x.PropertyIdentifier.Options.HasFlag(B1PropertyOptions.PrimaryKey))?.PropertyIdentifier.Uid;

            using (var data = _provider.GetRecords(command, QueryParsingOptions.ExpectMultiLine))
            {
                foreach (var row in data.Rows)
                {
                    // Type needs a parameterless constructor; every row gets a new instance.
                    var objectToApplyDataTo = Activator.CreateInstance(type);
                    // Upper-cased so that lines match their header regardless of case.
                    var key = GetValues(row, objectToApplyDataTo, fieldPropertyMap, headerPropertyUid).ToUpperInvariant();

                    // Runs after the header's GetValues, because the include condition reads a
                    // header property that call has just set.
                    foreach (var subObjectMap in subObjectMaps)
                    {
                        // A sub-object whose include condition is not met stays null on the header.
                        if (!string.IsNullOrEmpty(subObjectMap.OnlyIncludeIfHeaderFieldName) && !string.IsNullOrEmpty(subObjectMap.OnlyIncludeIfHeaderFieldHasValue)
                            && fieldPropertyMap.First(x => x.PropertyIdentifier.Uid == subObjectMap.OnlyIncludeIfHeaderFieldName).PropertyInfo.GetValue(objectToApplyDataTo, null).ToString() != subObjectMap.OnlyIncludeIfHeaderFieldHasValue)
                        {
                            continue;
                        }

                        // Each row gets a new sub-object, assigned to the header's property and
                        // filled from the same row with the sub-object type's own field map.
                        var subObjectInstance = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                        subObjectMap.PropertyInfo.SetValue(objectToApplyDataTo, subObjectInstance, null);
                        // The key returned here is ignored; the sub-object is filed under its
                        // header's key instead.
                        GetValues(row, subObjectInstance, GetB1PropertyIdentiferMap(subObjectInstance.GetType()), headerPropertyUid);

                        // A sub-object's lines are collected after all headers, under the header's key.
                        var subObjectTablePropertyMap = GetB1PropertySubTableMap(subObjectInstance.GetType());
                        InstantiateSubLinesProperties(subObjectInstance, subObjectTablePropertyMap);
                        foreach (var subTableMap in subObjectTablePropertyMap)
                        {
                            // Looked up by Uid rather than by map instance, so the sub-objects of
                            // all header rows share one dictionary per sub-table.
                            var linesMap = linesMaps.FirstOrDefault(x => x.Key.Uid == subTableMap.Uid).Value;
                            if (linesMap == null)
                            {
                                linesMaps.Add(subTableMap, linesMap = new Dictionary<string, object>());
                            }

                            // The header's key, e.g. "C001", identifies the sub-object, so each
                            // line of the lines query can be filed under it.
                            linesMap.Add(key, subObjectInstance);
                        }
                    }

                    // The empty collections must exist before lines arrive, since
                    // MapLinesIntoRecords reads this property and calls Add on what it gets.
                    InstantiateSubLinesProperties(objectToApplyDataTo, subTablePropertyMap);

                    // Two headers with one link key would make their lines ambiguous.
                    if (results.ContainsKey(key))
                    {
                        throw new SboDataAccessDuplicateKeyException(
                            "Duplicate Key '" + key + "' found for object '" + type.FullName +
                            "' while reading data from the database. Please follow online article https://support.example/Link/DuplicateKey on how to remove the duplicates");
                    }

                    // Stored under the upper-cased key, so a link value "c001" is kept as "C001".
                    results.Add(key, objectToApplyDataTo);
                }
            }

            // Runs after the header reader is disposed, so no lines query overlaps it.
            foreach (var kvp in linesMaps)
            {
                // Each sub-table is passed alone, paired with the dictionary of sub-objects that
                // carry it.
                CollectSubTableData(new List<SubTablePropertyMap> { kvp.Key }, kvp.Value);
            }
        }

        /// <summary>
        /// For each sub-table, reads the line type's field and sub-object maps; when either is
        /// non-empty it builds one lines query from them and the keyed objects in results, then
        /// maps its rows into those objects. A line type with neither runs no query and leaves the
        /// collections empty.
        /// </summary>
        public void CollectSubTableData(IEnumerable<SubTablePropertyMap> subTablePropertyMap, Dictionary<string, object> results)
        {
            foreach (var submap in subTablePropertyMap)
            {
                // The sub-table property is a generic collection of the line type.
                var subMapType = submap.PropertyInfo.PropertyType.GetGenericArguments()[0];
                var linesFieldPropertyMap = GetB1PropertyIdentiferMap(subMapType);
                var linesPropertySubObjectMaps = GetB1PropertySubObjectMap(subMapType);

                if ((linesFieldPropertyMap.Count > 0) || (linesPropertySubObjectMaps.Count > 0))
                {
                    // BuildLineSql gets the keyed objects and the HANA flag; its result is turned
                    // into text with ToString.
                    var sqlLines = BuildLineSql(_provider.IsHanaConnection, results, linesFieldPropertyMap, submap, linesPropertySubObjectMaps);
                    MapLinesIntoRecords(results, sqlLines.ToString(), subMapType, linesFieldPropertyMap, submap, linesPropertySubObjectMaps);
                }
            }
        }

        /// <summary>
        /// Creates one line object per row, fills it and its sub-objects, and adds it to the
        /// collection on the object in results whose key matches the row's link field, compared
        /// upper-cased, so line key "c001" finds header "C001". Unlike headers, line sub-objects
        /// have no include condition and get no lines of their own.
        /// </summary>
        private void MapLinesIntoRecords(Dictionary<string, object> results, string sqlLines, Type genericArgumentType, List<PropertyMap> linesFieldPropertyMap, SubTablePropertyMap subTableMap, List<SubObjectMap> subObjectMaps)
        {
            using (var data = _provider.GetRecords(sqlLines, QueryParsingOptions.ExpectMultiLine))
            {
                foreach (var row in data.Rows)
                {
                    var objectToApplyDataTo = Activator.CreateInstance(genericArgumentType);
                    // The key comes from the sub-table's lines field; with no mapped property of
                    // that uid it is a fresh GUID, no object can match it, and the row throws
                    // below.
                    var key = GetValues(row, objectToApplyDataTo, linesFieldPropertyMap, subTableMap.LinesPropertyUidToMatch);

                    foreach (var subObjectMap in subObjectMaps)
                    {
                        var subObjectInstance = Activator.CreateInstance(subObjectMap.PropertyInfo.PropertyType);
                        subObjectMap.PropertyInfo.SetValue(objectToApplyDataTo, subObjectInstance, null);
                        GetValues(row, subObjectInstance, GetB1PropertyIdentiferMap(subObjectInstance.GetType()), subTableMap.LinesPropertyUidToMatch);
                    }

                    // A line without a header read earlier means the two queries disagree.
                    if (!results.ContainsKey(key.ToUpperInvariant()))
                    {
                        throw new Exception("Could not map lines data as header result did not contain key: " + key);
                    }

                    // Reads the collection that InstantiateSubLinesProperties created.
                    var lines = subTableMap.PropertyInfo.GetValue(results[key.ToUpperInvariant()], null);
                    // Add is called by reflection on the collection, with the line as its only
                    // argument.
                    subTableMap.PropertyInfo.PropertyType.GetMethod("Add")?.Invoke(lines, new[] { objectToApplyDataTo });
                }
            }
        }

        /// <summary>
        /// Replaces each sub-table property with a new instance of its declared type, so that type
        /// needs a parameterless constructor and any earlier collection is discarded.
        /// </summary>
        private static void InstantiateSubLinesProperties(object objectToApplyDataTo, IEnumerable<SubTablePropertyMap> subTablePropertyMap)
        {
            foreach (var subtablemap in subTablePropertyMap)
            {
                subtablemap.PropertyInfo.SetValue(objectToApplyDataTo, Activator.CreateInstance(subtablemap.PropertyInfo.PropertyType), null);
            }
        }

        /// <summary>
        /// Sets the mapped properties from the row and returns the value of the link field; a new
        /// GUID when no mapped property is the link field, so each row gets its own key. Only a
        /// string, integer, enum or UoMEntry link field is supported.
        /// </summary>
        private static string GetValues(IDataLayerReaderRow row, object @object, IEnumerable<PropertyMap> propertyMap, string headerPropertyUid)
        {
            // The default key, replaced only when a mapped property is the link field.
            var primaryKeyValue = Guid.NewGuid().ToString();
            foreach (var map in propertyMap)
            {
                var uid = map.PropertyIdentifier.Uid;
                var mapValueType = map.ValueType;
                try
                {
                    object value;
                    var canBeKey = false;
                    // Picks the row reader by value type; only the types that set canBeKey may
                    // serve as the link field.
                    switch (mapValueType)
                    {
                        case B1ValueType.String:
                        case B1ValueType.DataSource:
                            value = row.GetValueAsString(uid);
                            canBeKey = true;
                            break;
                        case B1ValueType.Integer:
                        case B1ValueType.Enum:
                        case B1ValueType.UoMEntry:
                            value = row.GetValueAsInteger(uid);
                            canBeKey = true;
                            break;
                        case B1ValueType.UoMDouble:
                        case B1ValueType.Double:
                            value = row.GetValueAsDouble(uid);
                            break;
                        case B1ValueType.UoMDecimal:
                        case B1ValueType.Decimal:
                            value = row.GetValueAsDecimal(uid);
                            break;
                        case B1ValueType.DateTime:
                            value = row.GetValueAsDateTime(uid);
                            break;
                        case B1ValueType.Time:
                            // Short times are padded to four digits, "930" becomes "0930".
                            value = new B1Time(row.GetValueAsString(uid).PadLeft(4, '0'));
                            break;
                        case B1ValueType.Bool:
                        case B1ValueType.YesNo:
                            value = row.GetValueAsBoolean(uid);
                            break;
                        default:
                            // Any other value type ends here and is rethrown below with the
                            // field's details.
                            throw new ArgumentOutOfRangeException("mapValueType");
                    }

                    // Set before the key check, so the property keeps the value even when its type
                    // is then rejected as a key.
                    map.PropertyInfo.SetValue(@object, value, null);
                    // The uid match ignores case.
                    if (headerPropertyUid != null && headerPropertyUid.ToUpperInvariant() == uid.ToUpperInvariant())
                    {
                        if (!canBeKey)
                        {
                            throw new Exception("HeaderProperty was of an unsupported property type (Only string, int and enum are supported)");
                        }

                        // Converted with the invariant culture, so an int 42 gives the key "42".
                        primaryKeyValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception e)
                {
                    // The table name is only for the error text.
                    var databaseTable = "???";
                    try
                    {
                        // If the class attribute lookup fails the name stays "???", and the
                        // original error is still the one thrown.
                        databaseTable = GetInformationFromClassAttribute(@object.GetType()).Uid;
                    }
                    catch
                    {
                    }

                    // Every failure above, the unsupported key type included, is rethrown as one
                    // exception naming the field, table and value type, with the original as inner
                    // exception.
                    throw new Exception(string.Format("Error getting value from database field '{0}' in table '{1}' of valuetype '{2}' (Please check for odd values in this column): {3}", uid, databaseTable, mapValueType, e.Message), e);
                }
            }

            return primaryKeyValue;
        }
    }
}
