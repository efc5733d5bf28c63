/*
 * Turns the mapping attributes of a class into reflection maps and SQL. B1PropertyIdentifier marks
 * column properties, B1SubTable marks line collections stored in another table, and
 * B1ClassIdentifier names the class's table. Properties of an IB1Object type that carry neither
 * property attribute are sub-objects whose columns come from the header's own row. BuildHeaderSql
 * selects the header and sub-object columns. BuildLineSql then uses the header objects already
 * read to select their lines, by matching a line column against the header key values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using SBO.Businesslogic;
using SBO.DI;

namespace SBO
{
    /// <summary>
    /// Reads the B1Table/B1Field/B1SubTable attributes of a mapped class and builds the SQL that
    /// the object generators use to fill it.
    /// </summary>
    public static class ObjectGeneratorHelper
    {
        /// <summary>
        /// One column-mapped property: its PropertyInfo, the attribute that names the column, and
        /// the value type used to read it.
        /// </summary>
        public class PropertyMap
        {
            public PropertyInfo PropertyInfo { get; set; }

            public B1PropertyIdentifier PropertyIdentifier { get; set; }

            public B1ValueType ValueType { get; set; }
        }

        /// <summary>
        /// Uid is the line table. HeaderPropertyUidToMatch names the header column whose value
        /// identifies the lines, and LinesPropertyUidToMatch names the line column compared with it
        /// in BuildLineSql.
        /// </summary>
        public class SubTablePropertyMap
        {
            public PropertyInfo PropertyInfo { get; set; }

            public string Uid { get; set; }

            public string HeaderPropertyUidToMatch { get; set; }

            public string LinesPropertyUidToMatch { get; set; }
        }

        /// <summary>
        /// A property holding another mapped object whose columns come from the same row.
        /// </summary>
        public class SubObjectMap
        {
            public PropertyInfo PropertyInfo { get; set; }

            public string OnlyIncludeIfHeaderFieldName { get; set; }

            public string OnlyIncludeIfHeaderFieldHasValue { get; set; }
        }

        /// <summary>
        /// Carries only the uid of the class attribute, which the SQL builders use as the table
        /// name.
        /// </summary>
        public class B1ClassIdentiferInformation
        {
            public string Uid { get; set; }
        }

        /// <summary>
        /// NonPublic is included so private mapped properties are found too. Static properties are
        /// never mapped.
        /// </summary>
        private const BindingFlags PropertyFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The properties carrying a property attribute of the given kind, in declaration order. A
        /// property whose type has no value type is an error when valueTypeThrowIfNot is set, and is
        /// mapped as Object otherwise.
        /// </summary>
        public static List<PropertyMap> GetB1PropertyIdentiferMap(Type type, B1PropertyIdentifierType identifierType = B1PropertyIdentifierType.Normal, bool valueTypeThrowIfNot = false)
        {
            var result = new List<PropertyMap>();
            foreach (var property in type.GetProperties(PropertyFlags))
            {
                // Attributes are read with inherit set to true. A property may carry several
                // identifiers of different kinds, and only the first one of the requested kind is
                // used.
                var identifier = property.GetCustomAttributes(typeof(B1PropertyIdentifier), true)
                    .Cast<B1PropertyIdentifier>()
                    .FirstOrDefault(x => x.IdentifierType == identifierType);
                if (identifier == null)
                {
                    continue;
                }

                B1ValueType valueType;
                try
                {
                    valueType = GetTypeOfProperty(property);
                }
                catch (NotSupportedException)
                {
                    // A bare throw rethrows the NotSupportedException with its original stack.
                    if (valueTypeThrowIfNot) throw;
                    valueType = B1ValueType.Object;
                }

                result.Add(new PropertyMap { PropertyInfo = property, PropertyIdentifier = identifier, ValueType = valueType });
            }
            return result;
        }

        public static List<SubTablePropertyMap> GetB1PropertySubTableMap(Type type)
        {
            var result = new List<SubTablePropertyMap>();
            foreach (var property in type.GetProperties(PropertyFlags))
            {
                // Only the first B1SubTable attribute of a property is used.
                var subTable = (B1SubTable)property.GetCustomAttributes(typeof(B1SubTable), true).FirstOrDefault();
                if (subTable != null)
                {
                    result.Add(new SubTablePropertyMap
                    {
                        PropertyInfo = property,
                        Uid = subTable.Uid,
                        HeaderPropertyUidToMatch = subTable.HeaderPropertyUidToMatch,
                        LinesPropertyUidToMatch = subTable.LinesPropertyUidToMatch
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// Properties of a mapped type (IB1Object) that carry neither a property nor a sub-table
        /// attribute.
        /// </summary>
        public static List<SubObjectMap> GetB1PropertySubObjectMap(Type type)
        {
            // Only properties whose type implements IB1Object qualify, so plain value properties
            // without attributes are ignored.
            return type.GetProperties(PropertyFlags)
                .Where(x => typeof(IB1Object).IsAssignableFrom(x.PropertyType)
                            && !x.IsDefined(typeof(B1PropertyIdentifier), true)
                            && !x.IsDefined(typeof(B1SubTable), true))
                .Select(x => new SubObjectMap { PropertyInfo = x })
                .ToList();
        }

        /// <summary>
        /// The uid of the class attribute of the given kind; a class without one is an error.
        /// </summary>
        public static B1ClassIdentiferInformation GetInformationFromClassAttribute(Type type, B1ClassIdentifierType identifierType = B1ClassIdentifierType.Normal)
        {
            var identifier = type.GetCustomAttributes(typeof(B1ClassIdentifier), true)
                .Cast<B1ClassIdentifier>()
                .FirstOrDefault(x => x.IdentifierType == identifierType);
            if (identifier == null)
            {
                // The same message covers both a missing attribute and one of another kind, such
                // as a class with only a Normal identifier asked for a different type.
                throw new Exception(string.Format("The type '{0}' has no {1} class attribute", type.FullName, identifierType));
            }
            return new B1ClassIdentiferInformation { Uid = identifier.Uid };
        }

        /// <summary>
        /// SELECT of the mapped columns (the header's and its sub-objects') from the class's table,
        /// followed by the where condition as given.
        /// </summary>
        public static StringBuilder BuildHeaderSql(bool isHana, string whereCondition, List<PropertyMap> propertyMap, B1ClassIdentiferInformation classMap, List<SubObjectMap> subObjectMaps)
        {
            var sql = BuildSelect(isHana, propertyMap, subObjectMaps, classMap.Uid);
            if (!string.IsNullOrEmpty(whereCondition))
            {
                // The condition is appended verbatim after the FROM clause with one space and no
                // WHERE keyword, so the caller's text must start with WHERE (or any other clause
                // it wants).
                sql.Append(" ").Append(whereCondition);
            }
            return sql;
        }

        /// <summary>
        /// SELECT of the line columns from the sub-table, for the lines of every header read so far;
        /// the header keys go in as parameters.
        /// </summary>
        public static StringBuilder BuildLineSql(bool isHana, Dictionary<string, object> results, List<PropertyMap> linesFieldPropertyMap, SubTablePropertyMap subTableMap, List<SubObjectMap> subObjectMaps)
        {
            // The lines SELECT reuses BuildSelect, so line sub-objects add their columns just as
            // they do for headers.
            var sql = BuildSelect(isHana, linesFieldPropertyMap, subObjectMaps, subTableMap.Uid);
            var command = new B1RecordsetCommand(sql);
            var names = new List<string>();
            foreach (var header in results.Values)
            {
                // The header's map is rebuilt by reflection for every header. The key property is
                // found by comparing its column uid case-insensitively with
                // HeaderPropertyUidToMatch.
                var keyMap = GetB1PropertyIdentiferMap(header.GetType())
                    .FirstOrDefault(x => string.Equals(x.PropertyIdentifier.Uid, subTableMap.HeaderPropertyUidToMatch, StringComparison.OrdinalIgnoreCase));
                if (keyMap == null)
                {
                    throw new Exception("Could not find the header property '" + subTableMap.HeaderPropertyUidToMatch + "' to match the lines of '" + subTableMap.Uid + "'");
                }

                // Parameter names follow the order of the headers: @p0, @p1, and so on. With two
                // headers keyed 10 and 12, the clause becomes WHERE [K] IN (@p0, @p1), with @p0 =
                // 10 and @p1 = 12.
                var name = "@p" + names.Count;
                var value = keyMap.PropertyInfo.GetValue(header, null);
                // Int and enum keys go in as Int32. Every other key goes in as a string, and a
                // null key becomes an empty string through Convert.ToString.
                if (value is int || value is Enum)
                {
                    command.AddParameter(name, Convert.ToInt32(value));
                }
                else
                {
                    command.AddParameter(name, Convert.ToString(value));
                }
                names.Add(name);
            }

            sql.Append(" WHERE ").Append(Quote(isHana, subTableMap.LinesPropertyUidToMatch));
            // With no headers the clause is IN (NULL). A comparison with NULL is never true in
            // SQL, so the query returns no lines.
            sql.Append(" IN (").Append(names.Count == 0 ? "NULL" : string.Join(", ", names)).Append(")");
            return command.GetSqlToExecute();
        }

        /// <summary>
        /// The value type of a property, from its CLR type.
        /// </summary>
        public static B1ValueType GetTypeOfProperty(PropertyInfo propertyInfo)
        {
            // Nullable types are checked first, so int? maps to NullableInteger. A nullable of any
            // other type, a nullable enum included, falls through to the exception.
            var type = propertyInfo.PropertyType;
            var nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                if (nullable == typeof(int)) return B1ValueType.NullableInteger;
                if (nullable == typeof(double)) return B1ValueType.NullableDouble;
                if (nullable == typeof(decimal)) return B1ValueType.NullableDecimal;
                if (nullable == typeof(DateTime)) return B1ValueType.NullableDateTime;
                if (nullable == typeof(bool)) return B1ValueType.NullableBoolean;
            }
            else
            {
                if (type == typeof(string)) return B1ValueType.String;
                // Enums are tested before int, so an enum property is read as Enum and never as
                // Integer.
                if (type.IsEnum) return B1ValueType.Enum;
                if (type == typeof(int)) return B1ValueType.Integer;
                if (type == typeof(double)) return B1ValueType.Double;
                if (type == typeof(decimal)) return B1ValueType.Decimal;
                if (type == typeof(DateTime)) return B1ValueType.DateTime;
                if (type == typeof(B1Time)) return B1ValueType.Time;
                if (type == typeof(bool)) return B1ValueType.Boolean;
                // Sub-object lists (document lines, addresses, ...) are read as they are.
                if (type == typeof(object) || typeof(System.Collections.IList).IsAssignableFrom(type)) return B1ValueType.Object;
            }
            // GetB1PropertyIdentiferMap catches this and maps the property as Object unless
            // valueTypeThrowIfNot is set. A long property, for instance, becomes Object.
            throw new NotSupportedException(string.Format("The property '{0}' of type '{1}' has no value type", propertyInfo.Name, type.FullName));
        }

        private static StringBuilder BuildSelect(bool isHana, IEnumerable<PropertyMap> propertyMap, IEnumerable<SubObjectMap> subObjectMaps, string table)
        {
            // Columns come from the given map first, then from each sub-object type's Normal-kind
            // properties, in that order.
            var columns = propertyMap.Select(x => x.PropertyIdentifier.Uid).ToList();
            foreach (var subObjectMap in subObjectMaps)
            {
                columns.AddRange(GetB1PropertyIdentiferMap(subObjectMap.PropertyInfo.PropertyType).Select(x => x.PropertyIdentifier.Uid));
            }

            var sql = new StringBuilder("SELECT ");
            // Duplicates are removed case-insensitively, keeping the first spelling: columns A, a
            // and B give SELECT [A], [B].
            sql.Append(string.Join(", ", columns.Distinct(StringComparer.OrdinalIgnoreCase).Select(x => Quote(isHana, x))));
            sql.Append(" FROM ").Append(Quote(isHana, table));
            return sql;
        }

        private static string Quote(bool isHana, string name)
        {
            // A table OINV becomes "OINV" on HANA and [OINV] otherwise.
            return isHana ? "\"" + name + "\"" : "[" + name + "]";
        }
    }
}
