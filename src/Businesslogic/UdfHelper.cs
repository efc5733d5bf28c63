/*
 * Reads user-defined field metadata from CUFD and UFD1 and turns it into a UdfType, a list of Udf
 * records, or code-to-name dictionaries of valid values. Valid values come either from the fixed
 * values stored for the field or, when the field links to a user table, from that table, with the
 * query's columns chosen by the table's object type. Fixed-value results are kept in a static
 * cache keyed by table and field, which is filled on first read and never cleared here. Every
 * query goes through the instance returned by DataLayerHelper.GetBestPossibleDataLayerInstance.
 */
using SAPbobsCOM;

namespace SBO.Businesslogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using DataAccess;
    using SBO.DI.Metadata;


    public static class UdfHelper
    {
        /// <summary>
        /// Gets the type of the udf.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public static UdfType GetTypeOfUdf(string table, string field)
        {
            // AliasID is matched against the name as returned by MetaDataHelper.RemoveFieldPrefix,
            // not as passed in.
            field = MetaDataHelper.RemoveFieldPrefix(field);

            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("TypeID, ");
            sb.AppendFormat("EditType ");
            sb.AppendFormat("FROM CUFD ");
            sb.AppendFormat("WHERE TableID = @table ");
            sb.AppendFormat("AND AliasID = @field ");

            var command = new DataLayerCommand(sb.ToString());
            command.AddParameter("@table", table);
            command.AddParameter("@field", field);

            // The record is closed in finally, so it is released on the found and not-found paths
            // and also when GetUdfType throws.
            var row = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command);
            try
            {
                if (row.HasRow)
                {
                    var type = row.GetValueAsString("TypeID");
                    var editType = row.GetValueAsString("EditType");
                    return GetUdfType(type, editType);
                }
                // A table and alias with no CUFD row give Unknown rather than an error.
                return UdfType.Unknown;
            }
            finally
            {
                row.Close();
            }
        }

        /// <summary>
        /// Maps CUFD TypeID and EditType codes case-insensitively, first on the type letter and
        /// then on the edit type; any pair not listed yields Unknown. Example: ("n", "t")
        /// upper-cases to N and T and returns Hour, and ("D", "T") also returns Hour. A null
        /// argument that reaches ToUpperInvariant throws NullReferenceException.
        /// </summary>
        public static UdfType GetUdfType(string type, string editType)
        {
            switch (type.ToUpperInvariant())
            {
                case "A":
                    switch (editType.ToUpperInvariant())
                    {
                        // An empty edit type selects the plain variant of types A, M, N and D.
                        case "":
                            return UdfType.AlphaRegular;
                        case "?":
                            return UdfType.AlphaAddress;
                        case "#":
                            return UdfType.AlphaPhone;
                        case "I":
                            return UdfType.Image;
                        default:
                            return UdfType.Unknown;
                    }
                case "M":
                    switch (editType.ToUpperInvariant())
                    {
                        case "":
                            return UdfType.AlphaText;
                        case "B":
                            return UdfType.Link;
                        default:
                            return UdfType.Unknown;
                    }
                case "N":
                    switch (editType.ToUpperInvariant())
                    {
                        case "":
                            return UdfType.Numeric;
                        case "T":
                            return UdfType.Hour;
                        default:
                            return UdfType.Unknown;
                    }
                case "D":
                    switch (editType.ToUpperInvariant())
                    {
                        case "":
                            return UdfType.Date;
                        case "T":
                            return UdfType.Hour;
                        default:
                            return UdfType.Unknown;
                    }
                // Type B has no plain variant: only the six edit types listed are recognised, so B
                // with an empty edit type is Unknown.
                case "B":
                    switch (editType.ToUpperInvariant())
                    {
                        case "R":
                            return UdfType.Rate;
                        case "S":
                            return UdfType.Sum;
                        case "P":
                            return UdfType.Price;
                        case "M":
                            return UdfType.Measure;
                        case "Q":
                            return UdfType.Quantity;
                        case "%":
                            return UdfType.Percentage;
                        default:
                            return UdfType.Unknown;
                    }
                default:
                    return UdfType.Unknown;
            }
        }

        /// <summary>
        /// Gets the valid values of an udf.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetValidValuesFromUdf(string table, string field)
        {
            // The source is computed but discarded; this overload and the next only hide out
            // parameters of the five-argument version, which does all the work.
            UdfValidValuesSource s;
            return GetValidValuesFromUdf(table, field, out s);
        }

        /// <summary>
        /// Returns the related table of the UDF.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <returns></returns>
        public static string GetRelatedTableOfUdf(string table, string field)
        {
            // Strip prefixes
            table = table.Replace("[", "").Replace("]", "");
            // Square brackets are stripped from the table name, so a bracketed name such as [OCRD]
            // is matched as OCRD.
            field = MetaDataHelper.RemoveFieldPrefix(field);

            // ISNULL turns a NULL RTable into an empty string, so a field without a linked table
            // reads as empty rather than null.
            var udfQuery = new DataLayerCommand("(SELECT ISNULL(RTable,'') AS 'Table' FROM CUFD WHERE TableID = @table AND AliasID = @field)");
            udfQuery.AddParameter("@table", table);
            udfQuery.AddParameter("@field", field);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(udfQuery);
        }

        /// <summary>
        /// Gets the valid values of an udf.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <param name="udfValidValuesSource">returns the Source of valid values.</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetValidValuesFromUdf(
            string table, string field, out UdfValidValuesSource udfValidValuesSource)
        {
            string dummyRelatedTable;
            BoUTBTableType relatedTableObjectType;

            return GetValidValuesFromUdf(table, field, out udfValidValuesSource, out dummyRelatedTable, out relatedTableObjectType);
        }

        /// <summary>
        /// Gets the valid values of an udf.
        /// </summary>
        /// <param name="table">The table where the field is located</param>
        /// <param name="field">The field name</param>
        /// <param name="udfValidValuesSource">returns the source of valid values.</param>
        /// <param name="relatedTable">returns the related table name</param>
        /// <param name="relatedTableObjectType">returns the related table type</param>
        /// <returns>Returns a dictionary of ValidValues for the UDF</returns>
        public static Dictionary<string, string> GetValidValuesFromUdf(
            string table, string field, out UdfValidValuesSource udfValidValuesSource, out string relatedTable, out BoUTBTableType relatedTableObjectType)
        {
            // Defaults: the source starts as None and the related table type as bott_NoObject; if
            // no field definition is found, udfField is null, relatedTable stays null and the
            // fixed-values path is taken.
            udfValidValuesSource = UdfValidValuesSource.None;
            field = MetaDataHelper.RemoveFieldPrefix(field);

            UserDefinedFields.FieldEntry udfField = UserDefinedFields.GetUserDefinedField(table, field);
            relatedTable = udfField?.RelatedTable;
            relatedTableObjectType = BoUTBTableType.bott_NoObject;

            if (!string.IsNullOrEmpty(relatedTable))
            {
                udfValidValuesSource = UdfValidValuesSource.LinkedTable;
                // A linked table switches the source to LinkedTable, and its UserDefinedTables
                // type picks the query shape in the switch below.
                relatedTableObjectType = UserDefinedTables.GetTableType(relatedTable);
            }


            var result = new Dictionary<string, string>();
            string cacheKey = null;

            var sb = new StringBuilder();

            // The command exists before the SQL does so the fixed-values branch can add its
            // parameters; its text is assigned once the switch has built the query.
            IDataLayerCommand command = new DataLayerCommand(string.Empty); // empty placeholder


            // bott_NoObject covers both a field with no link, which uses fixed values, and a link
            // to a no-object table; the relatedTable check separates the two.
            switch (relatedTableObjectType)
            {
                case BoUTBTableType.bott_NoObject:
                case BoUTBTableType.bott_NoObjectAutoIncrement:
                    if (string.IsNullOrEmpty(relatedTable))
                    {
                        // Example: table "ocrd" and field "Color" give the key
                        // OCRD_BOY_SPLITTER_COLOR, so cache lookups ignore the case of both names.
                        cacheKey = table.ToUpperInvariant() + "_BOY_SPLITTER_" + field.ToUpperInvariant();

                        udfValidValuesSource = UdfValidValuesSource.FixedValidValues;

                        // Check cache before trying to access the database. A cached empty entry
                        // had no values when it was queried, so its source is None.
                        if (FixedValidValuesFromUdfCache.TryGetValue(cacheKey, out var cachedValues))
                        {
                            if (cachedValues.Count == 0)
                                udfValidValuesSource = UdfValidValuesSource.None;
                            // The cached dictionary instance itself is returned, so a caller that
                            // modifies it changes what every later caller receives.
                            return cachedValues;
                        }

                        // UFD1 rows are joined to their CUFD field by TableID and FieldID; unlike
                        // the linked-table queries, this one has no ORDER BY.
                        sb.AppendFormat(" SELECT");
                        sb.AppendFormat(" T1.FldValue AS Code,");
                        sb.AppendFormat(" T1.Descr AS Name");
                        sb.AppendFormat(" FROM CUFD T0");
                        sb.AppendFormat(" JOIN UFD1 T1 ON T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID");
                        sb.AppendFormat(" WHERE T0.TableID = @Table");
                        sb.AppendFormat(" AND T0.AliasID = @Field");

                        command.AddParameter("@Table", table);
                        command.AddParameter("@Field", field);
                    }
                    else
                    {
                        // User tables are addressed as [@name], so the linked table name is
                        // formatted into the SQL text rather than passed as a parameter.
                        sb.AppendFormat("SELECT Code, Name FROM [@{0}] ORDER BY Code", relatedTable);
                    }

                    break;
                case BoUTBTableType.bott_MasterData:
                    sb.AppendFormat("SELECT Code, Name FROM [@{0}] ORDER BY Code", relatedTable);
                    break;
                case BoUTBTableType.bott_MasterDataLines:
                    // Lines tables use LineId as the display value; document tables below use
                    // DocEntry as the key and DocNum or LineId as the display value.
                    sb.AppendFormat("SELECT Code, LineId AS Name FROM [@{0}] ORDER BY Code", relatedTable);
                    break;
                case BoUTBTableType.bott_Document:
                    sb.AppendFormat("SELECT DocEntry AS Code, DocNum AS Name FROM [@{0}] ORDER BY DocEntry", relatedTable);
                    break;
                case BoUTBTableType.bott_DocumentLines:
                    sb.AppendFormat("SELECT DocEntry AS Code, LineId AS Name FROM [@{0}] ORDER BY DocEntry", relatedTable);
                    break;
                default:
                    // Any other table type throws ArgumentOutOfRangeException before a query runs.
                    throw new ArgumentOutOfRangeException(nameof(relatedTableObjectType));
            }

            command.CommandText = sb.ToString();

            using (var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command))
            {
                foreach (var row in recordSet.Rows)
                {
                    var validValue = row.GetValueAsString("Code");

                    // Only the first row for each Code is kept, so duplicate codes don't make
                    // Dictionary.Add throw.
                    if (!result.ContainsKey(validValue))
                    {
                        result.Add(validValue, row.GetValueAsString("Name"));
                    }
                }
            }

            // SAP didn't return any value in the recordset.
            if (result.Count == 0)
            {
                // An empty linked table still yields one empty-string entry, so callers get a
                // blank choice and the source stays LinkedTable; a field with neither link nor
                // fixed values ends with source None and an empty dictionary.
                if (!string.IsNullOrEmpty(relatedTable))
                {
                    result.Add(string.Empty, string.Empty);
                }
                else
                {
                    udfValidValuesSource = UdfValidValuesSource.None;
                }
            }

            // Only the fixed-values path sets cacheKey, so linked-table values are queried on
            // every call; an empty fixed-values result is cached too, which is why a cached empty
            // entry reports None above.
            if (cacheKey != null)
            {
                FixedValidValuesFromUdfCache.Add(cacheKey, result);
            }

            return result;
        }

        /// <summary>
        /// Builds valid values straight from a user table, choosing columns by object type as the
        /// five-argument GetValidValuesFromUdf does, but with no caching, no blank entry for an
        /// empty table, and an empty dictionary instead of an exception for an unlisted type such
        /// as bott_NoObjectAutoIncrement.
        /// </summary>
        public static Dictionary<string, string> GetValidValuesFromUdfFromRelatedTable(string relatedTable)
        {
            // The name is reduced with RemoveTablePrefix before its type is looked up and before
            // it is wrapped in [@...].
            relatedTable = MetaDataHelper.RemoveTablePrefix(relatedTable);

            var result = new Dictionary<string, string>();
            var objectType = UserDefinedTables.GetTableType(relatedTable);
            var sb = new StringBuilder();
            switch (objectType)
            {
                case BoUTBTableType.bott_MasterData:
                    sb.AppendFormat("SELECT Code AS Code, Name AS Name FROM [@{0}] ORDER BY Code", relatedTable);
                    break;
                case BoUTBTableType.bott_MasterDataLines:
                    sb.AppendFormat("SELECT Code AS Code, LineId AS Name FROM [@{0}] ORDER BY Code", relatedTable);
                    break;
                case BoUTBTableType.bott_Document:
                    sb.AppendFormat("SELECT DocEntry AS Code, DocNum AS Name FROM [@{0}] ORDER BY DocEntry", relatedTable);
                    break;
                case BoUTBTableType.bott_DocumentLines:
                    sb.AppendFormat("SELECT DocEntry AS Code, LineId AS Name FROM [@{0}] ORDER BY DocEntry", relatedTable);
                    break;
                case BoUTBTableType.bott_NoObject:
                    sb.AppendFormat("SELECT Code AS Code, Name AS Name FROM [@{0}] ORDER BY Code", relatedTable);
                    break;
                default:
                    return result;
            }

            // The record set is closed in finally, so it is released even if reading a row throws.
            var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());
            try
            {
                foreach (var row in recordSet.Rows)
                {
                    var validValue = row.GetValueAsString("Code");

                    if (!result.ContainsKey(validValue))
                    {
                        result.Add(validValue, row.GetValueAsString("Name"));
                    }
                }
            }
            finally
            {
                recordSet.Close();
            }

            return result;
        }

        /// <summary>
        /// Returns one Udf per CUFD row of the table, each with Changed false and Value null; an
        /// unknown table gives an empty list.
        /// </summary>
        public static  List<Udf> GetUdfsFromTable(string table)
        {
            var result = new List<Udf>();

            var sqlQuery = new DataLayerCommand("SELECT FieldID, AliasID, Descr, TypeID, EditType, SizeID, RTable, Dflt FROM CUFD WHERE TableID = @table");
            sqlQuery.AddParameter("@table", table);
            var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sqlQuery);
            try
            {
                // AddRange enumerates the lazy Select inside the try, so every row is read before
                // finally closes the record set; returning the Select unmaterialized would read
                // from a closed set.
                result.AddRange(recordSet.Rows.Select(
                    row =>
                    {
                        var fieldId = row.GetValueAsInteger("FieldID");
                        var alias = row.GetValueAsString("AliasID");
                        var description = row.GetValueAsString("Descr");
                        var type = row.GetValueAsString("TypeID");
                        var editType = row.GetValueAsString("EditType");
                        var sizeId = row.GetValueAsInteger("SizeID");
                        var linkedTable = row.GetValueAsString("RTable");
                        var defaultValue = row.GetValueAsString("Dflt");

                        return new Udf(table, fieldId, alias, description, type, editType, sizeId, linkedTable, false, null, defaultValue);
                    }));
            }
            finally
            {
                recordSet.Close();
            }

            return result;
        }

        /// <summary>
        /// Gets the valid values count of an UDF without retrieving any of the values.
        /// </summary>
        /// <param name="table">The table.</param>
        /// <param name="field">The field.</param>
        /// <returns>Integer indicating the number of valid values of an udf</returns>
        public static int GetValidValuesCount(string table, string field)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("Count(*) ");
            sb.AppendFormat("FROM {0} T0 ", "CUFD");
            sb.AppendFormat("JOIN {0} T1 ON T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID ", "UFD1");
            sb.AppendFormat("WHERE T0.TableID = @table ");
            sb.AppendFormat("AND T0.AliasID = @field ");

            var command = new DataLayerCommand(sb.ToString());
            command.AddParameter("@table", table);
            // Unlike the other lookups, the field is not passed through RemoveFieldPrefix; its
            // first two characters are cut off with Substring(2), so the name must be at least two
            // characters long or Substring throws. Example: "U_Color" is matched as "Color".
            command.AddParameter("@field", field.Substring(2));

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(command);
        }

        /// <summary>
        /// Returns the AliasID of every CUFD row for the table, as the data layer's
        /// GetListOfStrings reads them.
        /// </summary>
        public static List<string> GetUdfAliasesFromTable(string table)
        {
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

            var query = new DataLayerCommand("SELECT AliasID FROM CUFD WHERE TableID = @table");
            query.AddParameter("@table", table);

            return dataLayer.GetListOfStrings(query);
        }

        /// <summary>
        /// Filled only by the fixed-values path of GetValidValuesFromUdf and shared by all its
        /// callers; nothing here removes entries, so each field's fixed values are read from the
        /// database once and then served from here.
        /// </summary>
        internal static readonly Dictionary<string, Dictionary<string, string>> FixedValidValuesFromUdfCache = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Holds one CUFD row as read by GetUdfsFromTable, plus Value and Changed; every property
        /// is set only through the constructor.
        /// </summary>
        public class Udf
        {
            public Udf(
                string table,
                int fieldId,
                string alias,
                string description,
                string type,
                string editType,
                int sizeId,
                string linkedTable,
                bool changed,
                string value,
                string defaultValue)
            {
                Table = table;
                Value = value;
                DefaultValue = defaultValue;
                Changed = changed;
                FieldId = fieldId;
                Alias = alias;
                Description = description;
                Type = type;
                EditType = editType;
                SizeId = sizeId;
                LinkedTable = linkedTable;
            }

            public string EditType { get; private set; }

            public string Value { get; private set; }

            public bool Changed { get; private set; }

            public string Table { get; private set; }

            public int FieldId { get; private set; }

            public string Alias { get; private set; }

            public string Description { get; private set; }

            /// <summary>
            /// Computed on each read from Type and EditType through GetUdfType, so it follows the
            /// same mapping and gives Unknown for unmapped pairs.
            /// </summary>
            public UdfType UdfType => GetUdfType(Type, EditType);

            public string Type { get; private set; }

            public int SizeId { get; private set; }

            public string LinkedTable { get; private set; }
            public string DefaultValue { get;  private set; }
        }
    }
}
