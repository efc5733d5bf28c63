/*
 * Builds new instances of types mapped to user-defined tables and fills their properties with the
 * field defaults stored for that table in the database. CreateWithDefaultMetadataValues reads the
 * table identifier from the type's class attribute and loads one dictionary of defaults with
 * GetDefaultValuesFromDatabase. It then passes that dictionary, with the property map of the root
 * object and of each sub-object, to GetValues, which converts each default string to the
 * property's value type. Optional code and name arguments fill the CODE and NAME properties
 * instead of stored defaults. Sub-table properties receive fresh instances but no defaults.
 */
namespace SBO
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using DataAccess;

    using SBO.Businesslogic;

    public static class B1ObjectHelper
    {
        #region Class

        /// <summary>
        /// Generic holder so T is fixed once; the new() constraint lets the method construct the
        /// root object directly, while sub-objects are built by reflection.
        /// </summary>
        public static class ObjectGenerator<T>
            where T : IB1Object, new()
        {
            public static T CreateWithDefaultMetadataValues(string code = null, string name = null)
            {
                var informationFromClassAttribute = ObjectGeneratorHelper.GetInformationFromClassAttribute(typeof(T), B1ClassIdentifierType.Db);
                // Only identifiers beginning with '@' are accepted; anything else throws before
                // any query runs.
                if (!informationFromClassAttribute.Uid.StartsWith("@")) throw new InvalidOperationException("The Table is not a userdefined table");

                // The '@'-prefixed identifier is passed unchanged as the TableID filter of the
                // query.
                var defaultValues = GetDefaultValuesFromDatabase(informationFromClassAttribute.Uid);
                var newObj = new T();
                var propertyList = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T), B1PropertyIdentifierType.Field, true);
                GetValues(defaultValues, newObj, propertyList, code, name);

                // Also generate the subobjects
                var propertyMapSubObject = ObjectGeneratorHelper.GetB1PropertySubObjectMap(typeof(T));

                var propertyMapSubTable = ObjectGeneratorHelper.GetB1PropertySubTableMap(typeof(T));

                // Each sub-object is created with Activator.CreateInstance, so its property type
                // needs a public parameterless constructor. It is filled from the same defaults
                // dictionary as the root, so its field map is matched against the root table's
                // fields.
                foreach (var propertyMap in propertyMapSubObject)
                {
                    var obj = Activator.CreateInstance(propertyMap.PropertyInfo.PropertyType);
                    propertyMap.PropertyInfo.SetValue(newObj, obj, null);
                    var propertyListSub = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(obj.GetType(), B1PropertyIdentifierType.Field, true);
                    GetValues(defaultValues, obj, propertyListSub, code, name);
                }

                // NOTE: Sub tables will be created, but no default values will be assigned to them

                foreach (var propertyMap in propertyMapSubTable)
                {
                    // Sub-table properties get an empty instance so they are not null after
                    // creation; no defaults are applied to them.
                    var obj = Activator.CreateInstance(propertyMap.PropertyInfo.PropertyType);
                    propertyMap.PropertyInfo.SetValue(newObj, obj, null);
                }

                return newObj;
            }
        }

        #endregion

        #region Private help functions

        /// <summary>
        /// Returns a map from field name to default text for one table; keys get the 'U_' prefix so
        /// they match user-field names, e.g. alias Color becomes U_Color. The dictionary stays
        /// empty when the reader has no rows, and Dictionary.Add throws ArgumentException if the
        /// query returns the same key twice.
        /// </summary>
        private static Dictionary<string, string> GetDefaultValuesFromDatabase(string table)
        {
            var defaultValues = new Dictionary<string, string>();
            var dataLayerCommand = new DataLayerCommand("SELECT 'U_' + AliasID AS FieldId, Dflt FROM CUFD WHERE TableID = @Table");
            // The table name is bound as a parameter rather than concatenated into the SQL text.
            dataLayerCommand.AddParameter("@Table", table);

            // The reader is disposed when the using block ends, so every row is copied into the
            // dictionary before that.
            using (var dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(dataLayerCommand))
            {
                if (dataLayerReader.HasRows)
                {
                    foreach (var row in dataLayerReader.Rows)
                    {
                        defaultValues.Add(row.GetValueAsString("FieldId"), row.GetValueAsString("Dflt"));
                    }
                }
            }

            return defaultValues;
        }

        /// <summary>
        /// Assigns values to the properties listed in propertyMap on the given object. CODE and
        /// NAME, matched case-insensitively, take the caller's arguments and never a stored
        /// default. Other properties take a default only when the dictionary holds a key equal to
        /// the property's identifier under the dictionary's default case-sensitive comparison.
        /// </summary>
        private static void GetValues(Dictionary<string, string> defaultValues, object @object, IEnumerable<ObjectGeneratorHelper.PropertyMap> propertyMap, string code, string name)
        {
            foreach (var ppm in propertyMap)
            {
                switch (ppm.PropertyIdentifier.Uid.ToUpperInvariant())
                {
                    case "CODE":
                        // A null, empty or whitespace code leaves the property as the constructor
                        // set it; continue here moves on to the next property, not just out of the
                        // switch.
                        if (string.IsNullOrWhiteSpace(code))
                        {
                            continue;
                        }

                        ppm.PropertyInfo.SetValue(@object, code, null);
                        continue;
                    case "NAME":
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            continue;
                        }

                        ppm.PropertyInfo.SetValue(@object, name, null);
                        continue;
                }

                // Properties without a stored default keep their constructor value.
                if (!defaultValues.ContainsKey(ppm.PropertyIdentifier.Uid))
                {
                    continue;
                }

                var value = defaultValues[ppm.PropertyIdentifier.Uid];

                var mapValueType = ppm.ValueType;

                // Each branch must produce the exact type of the property or SetValue throws
                // ArgumentException. Numbers are parsed with invariant culture, so 1.5 reads as
                // one and a half, while a comma as decimal separator fails.
                switch (mapValueType)
                {
                    case B1ValueType.String:
                    case B1ValueType.ShortText:
                        ppm.PropertyInfo.SetValue(@object, value, null);
                        break;
                    case B1ValueType.Integer:
                    case B1ValueType.StringId:
                        // An empty default becomes 0; text that is not a whole number, such as
                        // 1.5, throws FormatException.
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture), null);
                        break;
                    case B1ValueType.Double:
                        // The conditional's type is double, so the literal 0 is boxed as 0.0 and
                        // matches a double property.
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture), null);
                        break;
                    case B1ValueType.Decimal2Precission:
                        // For the same reason the literal 0 here becomes a decimal zero.
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? 0 : Convert.ToDecimal(value, CultureInfo.InvariantCulture), null);
                        break;
                    case B1ValueType.Date:
                        // Dates are stored as eight digits, year then month then day; any other
                        // shape throws FormatException, and an empty default gives
                        // DateTime.MinValue.
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? DateTime.MinValue : DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture), null);
                        break;
                    case B1ValueType.Time:
                        // Empty gives a zero time; otherwise the raw string is handed to the
                        // B1Time constructor.
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? new B1Time(0, 0) : new B1Time(value), null);
                        break;
                    case B1ValueType.Bool:
                        // Only the exact upper-case Y gives true; N, y, empty or anything else
                        // gives false.
                        ppm.PropertyInfo.SetValue(@object, value == "Y", null);
                        break;
                    case B1ValueType.NullableInteger:
                        // Nullable types map an empty default to null instead of zero or false.
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? default(int?) : Convert.ToInt32(value, CultureInfo.InvariantCulture), null);
                        break;
                    case B1ValueType.NullableBool:
                        // A non-empty value other than Y, such as N, still gives false; only an
                        // empty default gives null.
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? default(bool?) : value == "Y", null);
                        break;
                    case B1ValueType.NullableDate:
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? default(DateTime?) : DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture), null);
                        break;
                    case B1ValueType.NullableDecimal:
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? default(decimal?) : Convert.ToDecimal(value, CultureInfo.InvariantCulture), null);
                        break;
                    case B1ValueType.NullableDouble:
                        ppm.PropertyInfo.SetValue(@object, string.IsNullOrWhiteSpace(value) ? default(double?) : Convert.ToDouble(value, CultureInfo.InvariantCulture), null);
                        break;
                    default:
                        // Any value type not listed throws, so a new B1ValueType member needs a
                        // case here before its defaults can be applied.
                        throw new ArgumentOutOfRangeException("mapValueType");
                }
            }
        }
        #endregion
    }
}
