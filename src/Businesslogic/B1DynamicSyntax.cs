/*
 * Expands placeholder syntax in text that the add-on evaluates. Two kinds of token are only
 * located here, not replaced: datasource tokens such as $[table.field] or $[table.field.type], and
 * item tokens such as $[$item.col.type] or $[$item.col.type.row]. GetDatasourceMatches and
 * GetItemPatternMatches return these tokens, each with a ReplaceType taken from its optional type
 * segment. A string that starts with SQL: is treated as a query, and the query's single value
 * replaces the whole string. The nested SpecialKeywords struct holds the fixed keywords; callers
 * chain its methods, and each one returns the input unchanged when its keyword is absent.
 */
namespace SBO.Businesslogic
{
    using SBO.AddonLogic;
    using SBO.DataAccess;
    using SBO.DI;
    using SBO.Enviroment;
    using SBO.ID;
    using SBO.UI;
    using SBO.UI.FormItems;
    using SAPbouiCOM;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net.Mail;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Static helper with no fields besides constant patterns. Every matching method builds its
    /// Regex objects on each call, so calls share no state and can be made in any order.
    /// </summary>
    public static class B1DynamicSyntax
    {
        /// <summary>
        /// Item token with a fourth, row segment. The row group also accepts '-', so a row such as
        /// -1 fits. In each group the leading '.' accepts any one character, and the rest may only
        /// be letters, digits or underscores.
        /// </summary>
        private const string ItemSyntaxPatternExtended = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\.(?<row>.[a-zA-Z0-9_-]*)]";
        /// <summary>
        /// Item token without a row. The empty (?&lt;row&gt;) group makes Groups["row"] exist and
        /// yield an empty string, so one projection in GetItemPatternMatches serves both item
        /// patterns.
        /// </summary>
        private const string ItemSyntaxPattern = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\](?<row>)";
        /// <summary>
        /// Datasource token with a type segment. The table group's first character may be any
        /// character, including '$', so an item token such as $[$a.b.c] also matches here as table
        /// "$a", field "b" and type "c".
        /// </summary>
        private const string DatasourceSyntaxPatternExtended = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
        /// <summary>
        /// Datasource token without a type. The empty (?&lt;type&gt;) group yields an empty string,
        /// which GetUsedReplaceType maps to ReplaceType.Unknown.
        /// </summary>
        private const string DatasourceSyntaxPattern = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\](?<type>)";
        /// <summary>
        /// Four characters long. HandleSpecialSqlReplacement strips the prefix with Substring(4),
        /// so that call depends on this length.
        /// </summary>
        private const string SqlPrefixKeyword = "SQL:";

        /// <summary>
        /// Runs the base pattern first and then the extended one, and concatenates the results, so
        /// matches without a row come before matches with a row. The list is empty when nothing
        /// matches and is never null.
        /// </summary>
        public static List<ItemMatch> GetItemPatternMatches(string input)
        {
            List<ItemMatch> matches = new List<ItemMatch>();
            matches.AddRange(GetItemPatternMatches(input, B1DynamicSyntax.ItemSyntaxPattern));
            matches.AddRange(GetItemPatternMatches(input, B1DynamicSyntax.ItemSyntaxPatternExtended));
            return matches;
        }

        /// <summary>
        /// Each match becomes an ItemMatch from the full token text, item, column, replace type and
        /// upper-cased row. For example, $[$38.1.number] gives item "38", column "1", type Number
        /// and row "". The trailing ToList forces evaluation while the input is still at hand.
        /// </summary>
        private static IEnumerable<ItemMatch> GetItemPatternMatches(string input, string pattern)
        {
            Regex regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            return regex.Matches(input).Cast<Match>().Select(match => new ItemMatch(match.Value, match.Groups["item"].Value, match.Groups["col"].Value, B1DynamicSyntax.GetUsedReplaceType(match.Groups["type"].Value.ToUpperInvariant()), match.Groups["row"].Value.ToUpperInvariant())).ToList();
        }

        /// <summary>
        /// Same two-pass scheme as GetItemPatternMatches: tokens without a type come first, then
        /// tokens with a type, and the result is never null.
        /// </summary>
        public static List<DatasourceMatch> GetDatasourceMatches(string input)
        {
            List<DatasourceMatch> matches = new List<DatasourceMatch>();
            matches.AddRange(GetDatasourceMatches(input, B1DynamicSyntax.DatasourceSyntaxPattern));
            matches.AddRange(GetDatasourceMatches(input, B1DynamicSyntax.DatasourceSyntaxPatternExtended));
            return matches;
        }

        /// <summary>
        /// DatasourceMatch takes field, table, full token text and type, in that order. ItemMatch
        /// puts the full text first, so keep the argument orders distinct when editing either
        /// projection.
        /// </summary>
        private static IEnumerable<DatasourceMatch> GetDatasourceMatches(string input, string pattern)
        {
            Regex regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            return regex.Matches(input).Cast<Match>().Select(match => new DatasourceMatch(match.Groups["field"].Value, match.Groups["table"].Value, match.Value, B1DynamicSyntax.GetUsedReplaceType(match.Groups["type"].Value.ToUpperInvariant()))).ToList();
        }

        /// <summary>
        /// The type text is upper-cased again here, so the comparison ignores case whatever the
        /// caller passes. An empty type (the base patterns) gives Unknown, the four listed words
        /// give their types, and any other word falls to String. For example, $[T.F.number] gives
        /// Number, $[T.F] gives Unknown and $[T.F.text] gives String.
        /// </summary>
        private static ReplaceType GetUsedReplaceType(string matchedType)
        {
            switch (matchedType.ToUpperInvariant())
            {
                case "":
                    return ReplaceType.Unknown;
                case "CURRENCY":
                    return ReplaceType.Currency;
                case "NUMBER":
                    return ReplaceType.Number;
                case "DATE":
                    return ReplaceType.Date;
                default:
                    return ReplaceType.String;
            }
        }

        /// <summary>
        /// Input without the SQL: prefix is returned as is. With the prefix, the remainder is run
        /// as a query and its value becomes the result. For example, "sql:SELECT 1" runs "SELECT 1"
        /// and returns that single value as a string.
        /// </summary>
        public static string HandleSpecialSqlReplacement(string input)
        {
            if (B1DynamicSyntax.IsSqlPrefixed(input))
            {
                // Get the company data access layer
                var dao = DataLayerHelper.GetBestPossibleDataLayerInstance();

                // Removes exactly the four prefix characters. The prefix check ignores case, so
                // "sql:" and "Sql:" are stripped the same way.
                var sql = input.Substring(4);
                try
                {
                    // NoParsing hands the query to the data layer as written, so no further
                    // keyword handling applies to the SQL text at this point.
                    input = dao.GetValueAsString(sql, QueryParsingOptions.NoParsing);
                }
                catch (Exception ex)
                {
                    // Rethrows with the failing SQL text in the message and keeps the original
                    // exception as the inner one, so the query can be seen in logs.
                    throw new Exception("Error executing SQL:SYNTAX '" + sql + "' [Error: '" + ex.Message + "']", ex);
                }
            }

            return input;
        }

        /// <summary>
        /// Upper-cases the input before testing the prefix, so the prefix check ignores case. A
        /// null input throws a NullReferenceException.
        /// </summary>
        public static bool IsSqlPrefixed(string input)
        {
            return input.ToUpperInvariant().StartsWith(B1DynamicSyntax.SqlPrefixKeyword);
        }

        /// <summary>
        /// Looks up the column's declared data_type in information_schema.columns by table and
        /// column name, and maps it onto a ReplaceType. Type names not listed, such as varchar,
        /// decimal or date, give Unknown.
        /// </summary>
        public static ReplaceType GetTypeOfField(string table, string field)
        {
            var sqlQuery = new StringBuilder();
            sqlQuery.AppendFormat("SELECT ");
            sqlQuery.AppendFormat("data_type ");
            sqlQuery.AppendFormat("FROM information_schema.columns ");
            sqlQuery.AppendFormat("WHERE table_name = @table ");
            sqlQuery.AppendFormat("AND column_name = @field ");

            // Table and field are passed as command parameters rather than joined into the SQL
            // text.
            var dao = new SBO.DataAccess.BestPossibleConnectionContext().GetDataLayerInstance();
            IDataLayerCommand command = new DataLayerCommand(sqlQuery.ToString());
            command.AddParameter("@table", table);
            command.AddParameter("@field", field);
            // Upper-cased so that lower-case type names such as "nvarchar" still reach the
            // matching case labels.
            var dataType = dao.GetValueAsString(command).ToUpperInvariant();

            switch (dataType)
            {
                case "CHAR":
                case "NVARCHAR":
                case "NTEXT":
                    return ReplaceType.String;
                case "SMALLINT":
                case "INT":
                case "NUMERIC":
                    return ReplaceType.Number;
                case "DATETIME":
                    return ReplaceType.Date;
            }

            return ReplaceType.Unknown;
        }

        /// <summary>
        /// True when either kind of token occurs at least once. Both full match lists are built
        /// before the counts are compared, so the cost grows with the number of tokens even when
        /// the answer is already known.
        /// </summary>
        public static bool HasDynamicSyntax(string input)
        {
            var matches = B1DynamicSyntax.GetDatasourceMatches(input);
            var itemMatches = B1DynamicSyntax.GetItemPatternMatches(input);

            return matches.Count > 0 || itemMatches.Count > 0;
        }

        /// <summary>
        /// Container of static keyword replacers with no instance state. Apart from the loop-based
        /// methods, each method tests IsMatch and then calls Regex.Replace, which replaces every
        /// occurrence, ignoring case, with one value read once.
        /// </summary>
        public struct SpecialKeywords
        {
            /// <summary>
            /// Replaces $[OBJECTNAME] with the title that the UI application's resource data gives
            /// for formType. The title is fetched only when the keyword is present.
            /// </summary>
            public static string ReplaceObjectName(string formType, string input)
            {
                if (Regex.IsMatch(input, @"\$\[OBJECTNAME\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[OBJECTNAME\]", SBO.UI.Connection.SboApplication.ResourceData.GetFormInfo(formType).Title, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Like ReplaceObjectName, but the name comes from TranslationHelper for the given form
            /// type and language code. langCode may be null and is passed on as is.
            /// </summary>
            public static string ReplaceObjectNameForBusinessPartnerLanguage(string formType, string input, int? langCode)
            {
                if (Regex.IsMatch(input, @"\$\[OBJECTNAME_BP\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[OBJECTNAME_BP\]", TranslationHelper.GetObjectNameFromFormTypeAndLangCode(formType, langCode), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Inserts the current user's numeric internal key, not the user's name;
            /// ReplaceUserName supplies the name.
            /// </summary>
            public static string ReplaceUser(string input)
            {
                if (Regex.IsMatch(input, @"\$\[USER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[USER\]", UserInformation.CurrentUser.InternalKey.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// The current period from the UI company is formatted with the invariant culture, so
            /// the digits do not depend on regional settings.
            /// </summary>
            public static string ReplacePeriod(string input)
            {
                if (Regex.IsMatch(input, @"\$\[PERIOD\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[PERIOD\]", SBO.UI.Connection.SboApplication.Company.CurrentPeriod.ToString(CultureInfo.InvariantCulture), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// The user name comes from the DI connection, not from UserInformation as in
            /// ReplaceUser.
            /// </summary>
            public static string ReplaceUserName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[USERNAME\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[USERNAME\]", SBO.DI.Connection.GetUserName(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Inserts the company database name from the DI connection. ReplaceSchemaCrystalSyntax
            /// uses the same value for SCHEMA@.
            /// </summary>
            public static string ReplaceDatabaseName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[DATABASENAME\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[DATABASENAME\]", SBO.DI.Connection.GetCompanyDb(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            public static string ReplaceLocalization(string input)
            {
                if (Regex.IsMatch(input, @"\$\[LOCALIZATION\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[LOCALIZATION\]", Addon.CurrentDatabaseLocalization, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// OADM is queried only when the keyword is present, and its single CompnyName value
            /// replaces every occurrence.
            /// </summary>
            public static string ReplaceCompanyName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[COMPANYNAME\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    const string CompanyNameSql = "SELECT CompnyName FROM OADM";
                    var dao = new SBO.DataAccess.BestPossibleConnectionContext().GetDataLayerInstance();
                    var companyName = dao.GetValueAsString(CompanyNameSql);
                    input = Regex.Replace(input, @"\$\[COMPANYNAME\]", companyName, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// The server name comes from the DI connection.
            /// </summary>
            public static string ReplaceServerName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SERVERNAME\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[SERVERNAME\]", SBO.DI.Connection.GetServer(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// The value is the UI company's ServerDate string, inserted as that property returns
            /// it, with no reformatting.
            /// </summary>
            public static string ReplaceServerDate(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SERVERDATE\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[SERVERDATE\]", SBO.UI.Connection.SboApplication.Company.ServerDate, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Local time as 18 digits: four for the year, two each for month, day, 24-hour hour,
            /// minute and second, then four for ten-thousandths of a second. All occurrences in one
            /// input get the same value.
            /// </summary>
            public static string ReplaceTimestamp(string input)
            {
                if (Regex.IsMatch(input, @"\$\[TIMESTAMP\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[TIMESTAMP\]", DateTime.Now.ToString("yyyyMMddHHmmssffff"), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Inserts the UI company's ServerTime string unchanged, like ReplaceServerDate.
            /// </summary>
            public static string ReplaceServerTime(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SERVERTIME\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[SERVERTIME\]", SBO.UI.Connection.SboApplication.Company.ServerTime, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// The value comes from Addon.CurrentSystemId.
            /// </summary>
            public static string ReplaceSystemId(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SYSTEMID\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[SYSTEMID\]", Addon.CurrentSystemId, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// The value comes from Addon.CurrentInstallationId.
            /// </summary>
            public static string ReplaceInstallationId(string input)
            {
                if (Regex.IsMatch(input, @"\$\[INSTALLATIONID\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[INSTALLATIONID\]", Addon.CurrentInstallationId, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Each of the folder keywords reads its path from the Paths of
            /// B1CompanyInfo.GetCompanyInfo(), and only when the keyword occurs. This one uses the
            /// attachments path.
            /// </summary>
            public static string ReplaceAttactmentFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[ATTACHMENT_FOLDER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[ATTACHMENT_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Attachments, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Same as ReplaceAttactmentFolder, but with the Word path.
            /// </summary>
            public static string ReplaceWordFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[WORD_FOLDER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[WORD_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Word, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Same as ReplaceAttactmentFolder, but with the bitmap path.
            /// </summary>
            public static string ReplaceBitmapFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[BITMAP_FOLDER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[BITMAP_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Bitmap, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Same as ReplaceAttactmentFolder, but with the Excel path.
            /// </summary>
            public static string ReplaceExcelFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[EXCEL_FOLDER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[EXCEL_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Excel, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Same as ReplaceAttactmentFolder, but with the extension path.
            /// </summary>
            public static string ReplaceExtensionFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[EXTENSION_FOLDER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[EXTENSION_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Extension, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Same as ReplaceAttactmentFolder, but with the XML path.
            /// </summary>
            public static string ReplaceXmlFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[XML_FOLDER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[XML_FOLDER\]", B1CompanyInfo.GetCompanyInfo().Paths.Xml, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Writes the row number as given, so a caller's -1 ends up in the text as "-1".
            /// </summary>
            public static string ReplaceRow(string input, int row)
            {
                if (Regex.IsMatch(input, @"\$\[ROW\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    input = Regex.Replace(input, @"\$\[ROW\]", row.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Without an event form the keyword becomes 0; otherwise it becomes the form's current
            /// PaneLevel.
            /// </summary>
            public static string ReplaceCurrentPanelevel(B1Form eventForm, string input)
            {
                if (Regex.IsMatch(input, @"\$\[CURRENT_PANE\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    int panelevel = 0;

                    if (eventForm != null)
                    {
                        panelevel = eventForm.PaneLevel;
                    }

                    input = Regex.Replace(input, @"\$\[CURRENT_PANE\]", panelevel.ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            public static string ReplaceItemLineCount(B1Form eventForm, string input)
            {
                // The pattern (.*?) stops at the first ")]", and each pass replaces only the first
                // keyword, so several LINE_COUNT keywords in one input each get their own count.
                while (Regex.IsMatch(input, "\\$\\[LINE_COUNT\\((.*?)\\)\\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    // This Match call ignores case like the IsMatch above, so a keyword in
                    // lower case yields the same item UID.
                    string itemUid = Regex.Match(input, "\\$\\[LINE_COUNT\\((.*?)\\)\\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Groups[1].ToString();
                    // Stays 0 when there is no form or the item is neither a matrix nor a grid, so
                    // the keyword still gets replaced and the loop can end.
                    int result = 0;

                    if (eventForm != null)
                    {
                        var item = eventForm.Items[itemUid];
                        switch (item.Type)
                        {
                            case BoFormItemTypes.it_MATRIX:
                                // For a matrix the visual row count is used. For a grid the rows
                                // of its backing DataTable are counted instead.
                                result = new B1Matrix(item.InnerItem, eventForm).VisualRowCount;
                                break;
                            case BoFormItemTypes.it_GRID:
                                result = new B1Grid(item.InnerItem, eventForm).DataTable.Rows.Count;
                                break;
                            default:
                                break;
                        }
                    }

                    // Replaces only the first occurrence, which is the same one the Match above
                    // read. The inserted digits cannot form a new keyword, so each pass shortens
                    // the work by one.
                    input = new Regex("\\$\\[LINE_COUNT\\((.*?)\\)\\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Replace(input, result.ToString(), 1);
                }

                return input;
            }

            public static string ReplaceIsRowSelected(B1Form eventForm, int row, string input)
            {
                // Each pass resolves the first keyword only, as in ReplaceItemLineCount, starting
                // from the caller's row.
                var callerRow = row;
                while (Regex.IsMatch(input, @"\$\[IS_ROW_SELECTED\((.*?)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    row = callerRow;
                    // The text in brackets is split on '|' with empty parts dropped. For example,
                    // "38|3" gives item "38" and row 3, and "38" alone keeps the caller's row.
                    var parameters = Regex.Match(input, @"\$\[IS_ROW_SELECTED\((.*?)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Groups[1].ToString().Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                    string itemUid = parameters[0];

                    if (parameters.Length > 1)
                    {
                        try
                        {
                            // Only the second part is read; any further parts are ignored.
                            row = Convert.ToInt32(parameters[1]);
                        }
                        catch
                        {
                            // Any conversion failure, such as "38|x", is reported with this fixed
                            // message.
                            throw new Exception("row specified for keyword $[IS_ROW_SELECTED(<itemUid>|<row>)] is not a number");
                        }
                    }

                    // -1 means no row is known, either from the caller or from the keyword, so the
                    // keyword cannot be resolved and evaluation stops with an error.
                    if (row == -1)
                    {
                        throw new Exception("No row specified for keyword $[IS_ROW_SELECTED(<itemUid>|<row>)]. A row need to be specified unless working on line level or used in a line loop");
                    }

                    // Stays false, and so becomes "N", when there is no form or the item is
                    // neither a matrix nor a grid.
                    bool result = false;

                    if (eventForm != null)
                    {
                        var item = eventForm.Items[itemUid];
                        switch (item.Type)
                        {
                            case BoFormItemTypes.it_MATRIX:
                                result = new B1Matrix(item.InnerItem, eventForm).IsRowSelected(row);
                                break;
                            case BoFormItemTypes.it_GRID:
                                result = new B1Grid(item.InnerItem, eventForm).Rows.IsSelected(row);
                                break;
                            default:
                                break;
                        }
                    }

                    // Y or N replaces just the first keyword. The next pass starts again from the
                    // caller's row.
                    input = new Regex(@"\$\[IS_ROW_SELECTED\((.*?)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Replace(input, result ? "Y" : "N", 1);
                }

                return input;
            }

            public static string ReplaceIsColumnVisible(B1Form eventForm, string input)
            {
                // The bracket content may only hold letters, digits, underscores and '|'. A
                // keyword with other characters, such as a space, does not match and stays in the
                // text.
                while (Regex.IsMatch(input, @"\$\[IS_COLUMN_VISIBLE\(([a-zA-Z0-9_|]*)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    // Empty parts are dropped before counting, so "38||c1" still counts as two
                    // parameters, "38" and "c1".
                    var parameters = Regex.Match(input, @"\$\[IS_COLUMN_VISIBLE\(([a-zA-Z0-9_|]*)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Groups[1].ToString().Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                    // Check parameter count also for exact two
                    if (parameters.Length != 2)
                    {
                        throw new Exception("Keyword IS_COLUMN_VISIBLE needs 2 parameter ITEMUID|COLUMNUID");
                    }

                    string itemUid = parameters[0];
                    string columnUid = parameters[1];

                    // Stays false when there is no form or the item is neither a matrix nor a
                    // grid.
                    bool result = false;

                    if (eventForm != null)
                    {
                        var item = eventForm.Items[itemUid];
                        switch (item.Type)
                        {
                            case BoFormItemTypes.it_MATRIX:
                                // The column is looked up by UID in the item's column collection,
                                // and its Visible flag is the result.
                                result = new B1Matrix(item.InnerItem, eventForm).Columns[columnUid].Visible;
                                break;
                            case BoFormItemTypes.it_GRID:
                                result = new B1Grid(item.InnerItem, eventForm).Columns[columnUid].Visible;
                                break;
                            default:
                                break;
                        }
                    }

                    // Y/N as in IS_ROW_SELECTED, one keyword a pass; without a form the result is N.
                    input = new Regex(@"\$\[IS_COLUMN_VISIBLE\(([a-zA-Z0-9_|]*)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Replace(input, result ? "Y" : "N", 1);
                }

                return input;
            }

            /// <summary>
            /// Mirrors ReplaceIsColumnVisible, but reads each column's Editable flag, with the same
            /// parameter rules and the same one-keyword-per-pass loop.
            /// </summary>
            public static string ReplaceIsColumnEditable(B1Form eventForm, string input)
            {
                while (Regex.IsMatch(input, @"\$\[IS_COLUMN_EDITABLE\(([a-zA-Z0-9_|]*)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    var parameters = Regex.Match(input, @"\$\[IS_COLUMN_EDITABLE\(([a-zA-Z0-9_|]*)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Groups[1].ToString().Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                    // Check parameter count also for exact two
                    if (parameters.Length != 2)
                    {
                        throw new Exception("Keyword IS_COLUMN_EDITABLE needs 2 parameter ITEMUID|COLUMNUID");
                    }

                    string itemUid = parameters[0];
                    string columnUid = parameters[1];

                    bool result = false;

                    if (eventForm != null)
                    {
                        var item = eventForm.Items[itemUid];
                        switch (item.Type)
                        {
                            case BoFormItemTypes.it_MATRIX:
                                result = new B1Matrix(item.InnerItem, eventForm).Columns[columnUid].Editable;
                                break;
                            case BoFormItemTypes.it_GRID:
                                result = new B1Grid(item.InnerItem, eventForm).Columns[columnUid].Editable;
                                break;
                            default:
                                break;
                        }
                    }

                    // Y or N replaces the first keyword only, as in ReplaceIsColumnVisible.
                    // Without a form the result is N.
                    input = new Regex(@"\$\[IS_COLUMN_EDITABLE\(([a-zA-Z0-9_|]*)\)\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant).Replace(input, result ? "Y" : "N", 1);
                }

                return input;
            }

            public static string ReplaceCurrentFormType(B1Form eventForm, string input)
            {
                if (Regex.IsMatch(input, @"\$\[CURRENT_FORMTYPE\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    // Without an event form the keyword is replaced with an empty string rather
                    // than left in place.
                    string formType = string.Empty;

                    if (eventForm != null)
                    {
                        formType = eventForm.TypeEx;
                    }

                    input = Regex.Replace(input, @"\$\[CURRENT_FORMTYPE\]", formType, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            public static string ReplaceFormTitle(B1Form eventForm, string input)
            {
                if (Regex.IsMatch(input, @"\$\[CURRENT_FORMTITLE\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    // Despite its name, this variable holds the form's Title. It stays empty when
                    // there is no event form.
                    string formType = string.Empty;

                    if (eventForm != null)
                    {
                        formType = eventForm.Title;
                    }

                    input = Regex.Replace(input, @"\$\[CURRENT_FORMTITLE\]", formType, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            public static string ReplaceCurrentLanguage(BoLanguages currentLanguage, string input)
            {
                if (Regex.IsMatch(input, @"\$\[CURRENT_LANGUAGE\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    // Inserts the numeric value of the BoLanguages enum member, not its name.
                    input = Regex.Replace(input, @"\$\[CURRENT_LANGUAGE\]", Convert.ToInt32(currentLanguage).ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// When mainTable is null or whitespace, none of the three keywords is replaced and all
            /// stay in the text. Otherwise $[TABLE] and $[BOY_TABLE] both become mainTable. Because
            /// each pattern ends in "]", $[TABLE] does not match inside $[BOY_TABLE] or
            /// $[BOY_TABLE_EX].
            /// </summary>
            public static string ReplaceTable(string mainTable, string input, B1Form eventForm)
            {
                if (Regex.IsMatch(input, @"\$\[TABLE\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant) && !string.IsNullOrWhiteSpace(mainTable))
                {
                    input = Regex.Replace(input, @"\$\[TABLE\]", mainTable, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                if (Regex.IsMatch(input, @"\$\[BOY_TABLE\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant) && !string.IsNullOrWhiteSpace(mainTable))
                {
                    input = Regex.Replace(input, @"\$\[BOY_TABLE\]", mainTable, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                if (Regex.IsMatch(input, @"\$\[BOY_TABLE_EX\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant) && !string.IsNullOrWhiteSpace(mainTable))
                {
                    // handle draft. Here we check if the form type is a Sales or Purchase document
                    // this we use here as we don't have a link between form types and tables
                    // and if the document type dropdown is set the the document type selection is "Draft"
                    // if the conditions are met we haeve to use the draft cache table (ODRF)
                    if (eventForm != null && FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx) && eventForm.ComboBoxes["81"].Value == "6")
                    {
                        input = Regex.Replace(input, @"\$\[BOY_TABLE_EX\]", "ODRF", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    }
                    else
                    {
                        input = Regex.Replace(input, @"\$\[BOY_TABLE_EX\]", mainTable, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    }
                }

                return input;
            }

            /// <summary>
            /// The identifier is mainTable without its first character. For example, "OABC" gives
            /// "ABC", and a single-character table name gives an empty string. As in ReplaceTable,
            /// nothing is replaced when mainTable is null or whitespace.
            /// </summary>
            public static string ReplaceTableIdentifier(string mainTable, string input, B1Form eventForm)
            {
                if (Regex.IsMatch(input, @"\$\[TABLE_IDENTIFIER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant) && !string.IsNullOrWhiteSpace(mainTable))
                {
                    input = Regex.Replace(input, @"\$\[TABLE_IDENTIFIER\]", mainTable.Substring(1), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                if (Regex.IsMatch(input, @"\$\[BOY_TABLE_IDENTIFIER\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant) && !string.IsNullOrWhiteSpace(mainTable))
                {
                    input = Regex.Replace(input, @"\$\[BOY_TABLE_IDENTIFIER\]", mainTable.Substring(1), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                if (Regex.IsMatch(input, @"\$\[BOY_TABLE_IDENTIFIER_EX\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant) && !string.IsNullOrWhiteSpace(mainTable))
                {
                    // handle draft. Here we check if the form type is a Sales or Purchase document
                    // this we use here as we don't have a link between form types and tables
                    // and if the document type dropdown is set the the document type selection is "Draft"
                    // if the conditions are met we haeve to use the draft cache table (ODRF) and are only interested in the id which we don't want to return in the [BOY_TABLE_IDENTIFIER_EX] part however here
                    if (eventForm != null && FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx) && eventForm.ComboBoxes["81"].Value == "6")
                    {
                        // In the draft case the value is "ODRF" minus its first character, which
                        // is "DRF".
                        input = Regex.Replace(input, @"\$\[BOY_TABLE_IDENTIFIER_EX\]", "ODRF".Substring(1), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    }
                    else
                    {
                        // Outside the draft case the result is the same as for
                        // BOY_TABLE_IDENTIFIER.
                        input = Regex.Replace(input, @"\$\[BOY_TABLE_IDENTIFIER_EX\]", mainTable.Substring(1), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    }
                }

                return input;
            }

            public static string ReplaceSchemaCrystalSyntax(string input)
            {
                // Matches SCHEMA@ anywhere in the input, ignoring case, and replaces every
                // occurrence with the company database name, unless the entire input is itself one
                // email address.
                if (Regex.IsMatch(input, @"SCHEMA@", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    // I cannot return from property in all cases needed in order to
                    // avoid this being replaced in DIRECT_EMAIL_ADDRESS__Y keyword
                    // if this method is called before replacement of DIRECT_EMAIL_ADDRESS__Y keyword
                    if (IsEmail(input))
                    {
                        return input;
                    }

                    input = Regex.Replace(input, @"SCHEMA@", SBO.DI.Connection.GetCompanyDb(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Parses the text with MailAddress and returns true only if the parsed address equals
            /// the whole input. A display-name form such as "Name &lt;a@b&gt;" therefore gives
            /// false, and any parse exception also gives false.
            /// </summary>
            private static bool IsEmail(string email)
            {
                try
                {
                    MailAddress m = new MailAddress(email);

                    return m.Address == email;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Resolves the branch name through GetBranchName, then looks up its BPLId in OBPL with
            /// the name passed as a parameter. If the query returns an empty string, "-1" is
            /// inserted instead.
            /// </summary>
            public static string ReplaceCurrentBranch(string input)
            {
                if (Regex.IsMatch(input, @"\$\[BRANCH\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    string branch = GetBranchName();
                    var sqlCommand = new DataLayerCommand("SELECT BPLId AS Code FROM OBPL WHERE BPLName = @BPLName");
                    sqlCommand.AddParameter("@BPLName", branch);
                    string bplId = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlCommand);
                    bplId = !string.IsNullOrEmpty(bplId) ? bplId : "-1";

                    input = Regex.Replace(input, @"\$\[BRANCH\]", bplId, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// Reads a branch label from one of two open forms, depending on whether the user has
            /// the cockpit enabled, and keeps the text after the last ':'. Any exception, for
            /// example when the form is not open, gives a fixed placeholder text instead of a
            /// branch name.
            /// </summary>
            private static string GetBranchName()
            {
                try
                {
                    string branch;

                    if (UserInformation.CurrentUser.HasCockpitEnabled)
                    {
                        // Get the form
                        string branchText = B1Form.GetFirstFormOfType("1174000000").GetItem("1210000020").ItemValue;

                        // Strip the text from the end
                        int index = branchText.LastIndexOf(':');
                        // If there is no ':', LastIndexOf returns -1 and Substring(0) keeps the
                        // whole text.
                        branch = branchText.Substring(index + 1);
                        // A trailing '.' is also removed on this path. For example, "Branch:
                        // Main." gives " Main." and then "Main".
                        branch = branch.EndsWith(".") ? branch.Substring(0, branch.Length - 1).Trim() : branch.Trim();
                    }
                    else
                    {
                        // Get the form
                        string branchText = B1Form.GetFirstFormOfType("169").GetItem("7").ItemValue;

                        // Strip the text from the end
                        int index = branchText.LastIndexOf(':');
                        // On this path only whitespace is trimmed; a trailing '.' would stay.
                        branch = branchText.Substring(index + 1).Trim();
                    }

                    return branch;
                }
                catch
                {
                    return "<BRANCH KEYWORD NOT SUPPORTED>";
                }
            }

            public static string ReplaceCurrentBranchName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[BRANCH_NAME\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    var branchName = GetBranchName();
                    // When GetBranchName returns an empty string, the message is built from that
                    // same empty name, so the text becomes "Branch '' was not found".
                    branchName = !string.IsNullOrEmpty(branchName) ? branchName : string.Format("Branch '{0}' was not found", branchName);

                    input = Regex.Replace(input, @"\$\[BRANCH_NAME\]", branchName, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }

            /// <summary>
            /// If the input contains no "$[", it is returned at once and no dates are computed.
            /// Otherwise every date is derived from DateTime.Today, so the values are local dates
            /// without a time part, and each keyword is replaced in four formats.
            /// </summary>
            public static string ReplaceDateKeywords(string input, DynamicItemDataOutputStyle style)
            {
                if (!input.Contains("$["))
                {
                    return input;
                }

                // Date stuff
                var today = DateTime.Today;
                var yesterday = today.AddDays(-1);
                var tomorrow = today.AddDays(1);
                var startOfYear = new DateTime(today.Year, 1, 1);
                // The last day of the year is the next year's first day minus one day, which
                // avoids handling month lengths.
                var endOfYear = startOfYear.AddYears(1).AddDays(-1);
                var startOfLastYear = startOfYear.AddYears(-1);
                var endOfLastYear = endOfYear.AddYears(-1);
                var startOfNextYear = startOfYear.AddYears(1);
                var endOfNextYear = endOfYear.AddYears(1);
                var startOfMonth = new DateTime(today.Year, today.Month, 1);
                // The same step handles month lengths. For example, in month 1 the next month's
                // first day minus one day is day 31.
                var endOfMonth = startOfMonth.AddMonths(1).AddDays(-1);
                var startOfLastMonth = startOfMonth.AddMonths(-1);                         // 1st day last month
                var endOfLastMonth = startOfLastMonth.AddMonths(1).AddDays(-1);                      // last day last month
                var startOfNextMonth = startOfMonth.AddMonths(1);
                var endOfNextMonth = startOfNextMonth.AddMonths(1).AddDays(-1);
                // The week start follows the current culture's FirstDayOfWeek, so the week ranges
                // change with the user's regional settings.
                var startOfWeek = today.StartOfWeek(CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek);
                var endOfWeek = startOfWeek.AddDays(6);
                var startOfLastWeek = startOfWeek.AddDays(-7);
                var endOfLastWeek = endOfWeek.AddDays(-7);
                var startOfNextWeek = startOfWeek.AddDays(7);
                var endOfNextWeek = endOfWeek.AddDays(7);
                var nextMonday = today.NextDay(DayOfWeek.Monday);
                var nextTuesday = today.NextDay(DayOfWeek.Tuesday);
                var nextWednesday = today.NextDay(DayOfWeek.Wednesday);
                var nextThursday = today.NextDay(DayOfWeek.Thursday);
                var nextFriday = today.NextDay(DayOfWeek.Friday);
                var nextSaturday = today.NextDay(DayOfWeek.Saturday);
                var nextSunday = today.NextDay(DayOfWeek.Sunday);
                var lastMonday = today.LastDay(DayOfWeek.Monday);
                var lastTuesday = today.LastDay(DayOfWeek.Tuesday);
                var lastWednesday = today.LastDay(DayOfWeek.Wednesday);
                var lastThursday = today.LastDay(DayOfWeek.Thursday);
                var lastFriday = today.LastDay(DayOfWeek.Friday);
                var lastSaturday = today.LastDay(DayOfWeek.Saturday);
                var lastSunday = today.LastDay(DayOfWeek.Sunday);
                // Integer division maps months 1-3 to quarter 1 and so on. For example, month 8
                // gives (8 - 1) / 3 + 1 = 3.
                int quarterNumber = (today.Month - 1) / 3 + 1;                        // find quarter number
                // Quarter 3 starts in month (3 - 1) * 3 + 1 = 7, and the end of the quarter is
                // three months later minus one day, the last day of month 9.
                var startOfQuarter = new DateTime(today.Year, ((quarterNumber - 1) * 3) + 1, 1);
                var endOfQuarter = startOfQuarter.AddMonths(3).AddDays(-1);
                // In quarter 4 this rolls into the first quarter of the next year.
                var startOfNextQuarter = endOfQuarter.AddDays(1);
                var endOfNextQuarter = startOfNextQuarter.AddMonths(3).AddDays(-1);
                var startOfLastQuarter = startOfQuarter.AddMonths(-3);
                var endOfLastQuarter = startOfLastQuarter.AddMonths(3).AddDays(-1);
                // Fiscal dates are not computed here. The helper is called only inside the
                // dictionary's delegates, and ReplaceDateKeywordsStyle invokes a delegate only
                // when its keyword occurs.
                var fiscalYearHelper = new FiscalYearHelper(new BestPossibleConnectionContext());

                var todayLessOneWeek = today.AddDays(-7);
                // AddMonths clamps to the end of the target month. For example, day 31 minus one
                // month into a 30-day month gives day 30.
                var todayLessOneMonth = today.AddMonths(-1);
                var todayLessOneQuarter = today.AddMonths(-3);
                var todayLessOneYear = today.AddYears(-1);
                var todayPlusOneWeek = today.AddDays(7);
                var todayPlusOneMonth = today.AddMonths(1);
                var todayPlusOneQuarter = today.AddMonths(3);
                var todayPlusOneYear = today.AddYears(1);

                // Keys are keyword names without the $[ and ] wrapper. Because every pattern built
                // from a key ends in "]", a key never matches inside a longer key, so the order of
                // iteration does not affect the result.
                var dateDictionary = new Dictionary<string, Func<DateTime>>
                                         {
                                             { "Today", () => today },
                                             { "SameDayLastYear", () => todayLessOneYear },
                                             { "SameDayLastQuarter", () => todayLessOneQuarter },
                                             { "SameDayLastMonth", () => todayLessOneMonth },
                                             { "SameDayLastWeek", () => todayLessOneWeek },
                                             { "SameDayNextYear", () => todayPlusOneYear },
                                             { "SameDayNextQuarter", () => todayPlusOneQuarter },
                                             { "SameDayNextMonth", () => todayPlusOneMonth },
                                             { "SameDayNextWeek", () => todayPlusOneWeek },
                                             { "Yesterday", () => yesterday },
                                             { "Tomorrow", () => tomorrow },
                                             { "StartOfYear", () => startOfYear },
                                             { "EndOfYear", () => endOfYear },
                                             { "StartOfLastYear", () => startOfLastYear },
                                             { "EndOfLastYear", () => endOfLastYear },
                                             { "StartOfNextYear", () => startOfNextYear },
                                             { "EndOfNextYear", () => endOfNextYear },
                                             { "StartOfMonth", () => startOfMonth },
                                             { "EndOfMonth", () => endOfMonth },
                                             { "StartOfLastMonth", () => startOfLastMonth },
                                             { "EndOfLastMonth", () => endOfLastMonth },
                                             { "StartOfNextMonth", () => startOfNextMonth },
                                             { "EndOfNextMonth", () => endOfNextMonth },
                                             { "StartOfWeek", () => startOfWeek },
                                             { "EndOfWeek", () => endOfWeek },
                                             { "StartOfLastWeek", () => startOfLastWeek },
                                             { "EndOfLastWeek", () => endOfLastWeek },
                                             { "StartOfNextWeek", () => startOfNextWeek },
                                             { "EndOfNextWeek", () => endOfNextWeek },
                                             { "NextMonday", () => nextMonday },
                                             { "NextTuesday", () => nextTuesday },
                                             { "NextWednesday", () => nextWednesday },
                                             { "NextThursday", () => nextThursday },
                                             { "NextFriday", () => nextFriday },
                                             { "NextSaturday", () => nextSaturday },
                                             { "NextSunday", () => nextSunday },
                                             { "LastMonday", () => lastMonday },
                                             { "LastTuesday", () => lastTuesday },
                                             { "LastWednesday", () => lastWednesday },
                                             { "LastThursday", () => lastThursday },
                                             { "LastFriday", () => lastFriday },
                                             { "LastSaturday", () => lastSaturday },
                                             { "LastSunday", () => lastSunday },
                                             { "StartOfQuarter", () => startOfQuarter },
                                             { "EndOfQuarter", () => endOfQuarter },
                                             { "StartOfNextQuarter", () => startOfNextQuarter },
                                             { "EndOfNextQuarter", () => endOfNextQuarter },
                                             { "StartOfLastQuarter", () => startOfLastQuarter },
                                             { "EndOfLastQuarter", () => endOfLastQuarter },
                                             { "StartOfFiscalYear", () => fiscalYearHelper.GetStartOfFiscalYear() },
                                             { "EndOfFiscalYear", () => fiscalYearHelper.GetEndOfFiscalYear() },
                                             { "StartOfLastFiscalYear", () => fiscalYearHelper.GetStartOfLastFiscalYear() },
                                             { "EndOfLastFiscalYear", () => fiscalYearHelper.GetEndOfLastFiscalYear() }
                                         };

                // Adds offsets from 0 to 98 in six forms, so In0Days is today and In98Days is the
                // largest offset. Adding 594 keys to the 53 fixed ones gives 647 keywords, each
                // tried in four forms.
                for (var i = 0; i < 99; i++)
                {
                    // Each lambda captures its own copy of the loop value. Without this copy, each
                    // delegate would see the loop variable's final value.
                    int localValue = i;
                    dateDictionary.Add($"In{localValue}Days", () => today.AddDays(localValue));
                    dateDictionary.Add($"In{localValue}Months", () => today.AddMonths(localValue));
                    dateDictionary.Add($"In{localValue}Years", () => today.AddYears(localValue));
                    dateDictionary.Add($"{localValue}DaysAgo", () => today.AddDays(-localValue));
                    dateDictionary.Add($"{localValue}MonthsAgo", () => today.AddMonths(-localValue));
                    dateDictionary.Add($"{localValue}YearsAgo", () => today.AddYears(-localValue));
                }

                foreach (var pair in dateDictionary)
                {
                    input = ReplaceDateKeywordsSpecific(input, pair.Key, pair.Value, style);
                }

                return input;
            }

            /// <summary>
            /// Tries four spellings of one keyword. The plain form follows the caller's style.
            /// _HUMAN uses the current culture's short date. _UIAPI always gives yyyy-MM-dd, and
            /// _SQL always gives yyyyMMdd. Matching ignores case, so $[today_sql] works as well.
            /// </summary>
            private static string ReplaceDateKeywordsSpecific(string input, string keyword, Func<DateTime> dateToReplaceFunc, DynamicItemDataOutputStyle style)
            {
                // Check of default
                input = ReplaceDateKeywordsStyle(input, @"\$\[" + keyword + @"\]", dateToReplaceFunc, style, false);
                // Check for human readable / PB format
                input = ReplaceDateKeywordsStyle(input, @"\$\[" + keyword + @"_HUMAN\]", dateToReplaceFunc, style, true);
                // Check for UIAPI format
                input = ReplaceDateKeywordsStyle(input, @"\$\[" + keyword + @"_UIAPI\]", dateToReplaceFunc, DynamicItemDataOutputStyle.RawStyle, false);
                // Check for SQL format
                input = ReplaceDateKeywordsStyle(input, @"\$\[" + keyword + @"_SQL\]", dateToReplaceFunc, DynamicItemDataOutputStyle.SqlStyle, false);
                return input;
            }

            /// <summary>
            /// humanFormat takes precedence over style. Otherwise SqlStyle gives yyyyMMdd and every
            /// other style gives yyyy-MM-dd, both formatted with the invariant culture. The date is
            /// computed only if the pattern occurs.
            /// </summary>
            private static string ReplaceDateKeywordsStyle(string input, string pattern, Func<DateTime> dateToReplaceFunc, DynamicItemDataOutputStyle style, bool humanFormat)
            {
                if (Regex.IsMatch(input, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    if (humanFormat)
                    {
                        input = Regex.Replace(input, pattern, dateToReplaceFunc.Invoke().ToShortDateString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    }
                    else if (style == DynamicItemDataOutputStyle.SqlStyle)
                    {
                        input = Regex.Replace(input, pattern, dateToReplaceFunc.Invoke().ToString("yyyyMMdd", CultureInfo.InvariantCulture), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    }
                    else
                    {
                        input = Regex.Replace(input, pattern, dateToReplaceFunc.Invoke().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                    }
                }

                return input;
            }

            /// <summary>
            /// Reads the keyboard state at the moment of the call through Control.ModifierKeys.
            /// Each key is tested on its own, so holding Ctrl+Shift gives Y for both keywords and N
            /// for Alt.
            /// </summary>
            public static string ReplaceKeyboardModifiersPressed(string input)
            {
                if (Regex.IsMatch(input, @"\$\[IS_SHIFT_PRESSED\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    string isShiftPressed = System.Windows.Forms.Control.ModifierKeys.HasFlag(Keys.Shift) ? "Y" : "N";

                    input = Regex.Replace(input, @"\$\[IS_SHIFT_PRESSED\]", isShiftPressed, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                if (Regex.IsMatch(input, @"\$\[IS_CTRL_PRESSED\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    string isCtrlPressed = System.Windows.Forms.Control.ModifierKeys.HasFlag(Keys.Control) ? "Y" : "N";

                    input = Regex.Replace(input, @"\$\[IS_CTRL_PRESSED\]", isCtrlPressed, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                if (Regex.IsMatch(input, @"\$\[IS_ALT_PRESSED\]", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant))
                {
                    string isAltPressed = System.Windows.Forms.Control.ModifierKeys.HasFlag(Keys.Alt) ? "Y" : "N";

                    input = Regex.Replace(input, @"\$\[IS_ALT_PRESSED\]", isAltPressed, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                }

                return input;
            }
        }
    }
}
