/*
 * Expands placeholder tokens in a string with live values from an SAP Business One form, mainly so
 * the result can be used as SQL text. ReplaceDynamicKeywordsWithData first runs a fixed chain of
 * special-keyword replacements. It then resolves item tokens through GetItemValue and data-source
 * tokens through GetDatasourceValue, formats each value by its requested type and output style,
 * and finally substitutes an object key for $[NEWID]. Item and matrix-column wrappers come from a
 * per-form cache that all callers share under one lock, and each form entry is dropped five
 * minutes after it was created. Numeric UI text is normalised by stripping currency, weight,
 * length and volume symbols and converting the company separators, which are read once and kept
 * for the process lifetime.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using SBO.AddonLogic;
using SBO.ID;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Used when replacing values in strings
    /// </summary>
    public class DynamicItemData
    {
        
        /// <summary>
        /// Matches $[$item.col.type]. Each group begins with '.', which accepts any single
        /// character except a newline, followed by letters, digits or underscores, and the groups
        /// are split on literal dots.
        /// </summary>
        public const string RegExItemPattern = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
        /// <summary>
        /// Same as the item pattern with a fourth dot-separated row group that may also contain '+'
        /// and '-', e.g. $[$grd.Price.NUMBER.+1]. The row text is handed unparsed to
        /// DynamicRowSyntaxHelper.
        /// </summary>
        public const string RegExItemPatternExtended = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\.(?<row>.[a-zA-Z0-9_+-]*)]";
        /// <summary>
        /// Data-source token $[table.field.type]. The table group's first character may be any
        /// character, so this pattern also matches an item token such as $[$E.Col.S] with table $E;
        /// that is why the item passes run before the data-source passes.
        /// </summary>
        public const string RegExDbdsPattern = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
        /// <summary>
        /// Two-part data-source token $[table.field]. It defines no type group, so Groups["type"]
        /// on its matches gives an empty Value.
        /// </summary>
        public const string RegExDbdsPatternWithoutType = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\]";

        /// <summary>
        /// Per-form cache of item and column wrappers. The expiry is fixed at construction, so an
        /// entry lives five minutes from its creation however often it is read, and is then rebuilt
        /// from the form.
        /// </summary>
        private class DynamicItemDataCache
        {
            public DateTime ExpireDateTime { get; }
            /// <summary>
            /// Keyed by item uid; item uid "1" is never stored here.
            /// </summary>
            public Dictionary<string, B1Item> CachedItems { get; }
            /// <summary>
            /// Keyed by item uid and column uid joined with a separator text, so equal column uids
            /// in different matrices get different entries.
            /// </summary>
            public Dictionary<string, B1Column> CachedColumns { get; }

            public DynamicItemDataCache()
            {
                // Local time is used, matching the DateTime.Now comparisons in the pruning loops
                // of GetCachedItem and GetCachedColumn.
                ExpireDateTime = DateTime.Now.AddMinutes(5);
                CachedItems = new Dictionary<string, B1Item>();
                CachedColumns = new Dictionary<string, B1Column>();
            }
        }

        /// <summary>
        /// Caches items from: GetCachedItem
        /// </summary>
        private static readonly Dictionary<string, DynamicItemDataCache> CachedData = new Dictionary<string, DynamicItemDataCache>();

        /// <summary>
        /// Loads the company decimal and thousands separators lazily on the first request. The
        /// first value read is reused for every later call in the process, so a change in company
        /// settings is not seen afterwards.
        /// </summary>
        private static class NumberSeperatorController
        {
            private static NumberSeperatorData _cachedNumberSeperatorData;

            public static NumberSeperatorData GetNumberSeperatorData()
            {
                // The ?? with assignment fills the static field on the first call only; every
                // later call returns the same instance without touching the database.
                return _cachedNumberSeperatorData ?? (_cachedNumberSeperatorData = GetFromDatabase());
            }

            private static NumberSeperatorData GetFromDatabase()
            {
                var separators = B1CompanyInfo.GetCompanyInfo().DecimalAndSeparators;
                // Only the decimal and thousands separators are kept from the company information.
                return new NumberSeperatorData(separators.DecimalSeperator, separators.ThousandsSeparator);
            }
        }

        /// <summary>
        /// Immutable pair of separator strings as read from the company settings, shared by all
        /// number normalisation in this class.
        /// </summary>
        private class NumberSeperatorData
        {
            public NumberSeperatorData(string decimalSeperator, string thousandSeperator)
            {
                DecimalSeperator = decimalSeperator;
                ThousandSeperator = thousandSeperator;
            }

            public string DecimalSeperator { get; }
            public string ThousandSeperator { get; }
        }

        /// <summary>
        /// Replaces syntax repsresentation with data.
        /// 
        /// Pattern: $[$TableName.ColumnUid.Type]
        /// Replaces TableName for Uid in the A1B application if form is user created
        /// ColumnUid is the column uid from the matrix in the A1 application
        /// Type can be: V, D, S, N, FLOAT, STRING (Standard B1 datatype will determine how its inserted into its format) - Pattern: V|STRING
        /// Type V and D returns DATABASE value
        /// Type S returns a string
        /// Type N and FLOAT returns a numeric value ($D should not be injected on left side of <= >=)
        /// a example SQL string is: UPDATE PRICES SET FINAL=$[$E.U_Fin].U_Col = $[$Y.U_Other.N]
        /// In this example the pattern will contain the item UID E with Column U_Fin gets replaced and inserted in the SQL as is.
        /// Pattern: $[$TableName.ColumnUid.Type.Row]
        /// Row 1 gets the first row in the matrix. +1 rows down, -1 rows up, 1-selected row
        /// </summary>
        /// <param name="row">Row reference to use. Usefull when the matrix is bound.</param>
        /// <param name="eventForm">Form where the item is from</param>
        /// <param name="stringWithKeys">String to replace</param>
        /// <returns></returns>
        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys)
        {
            // Defaults to SQL style, no object key and no extra escaping, so $[NEWID] is left
            // untouched and strings are quoted and quote-doubled.
            return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys,DynamicItemDataOutputStyle.SqlStyle);
        }

        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys, string formDataObjectKey)
        {           
            // SQL style with an object key, which enables $[NEWID] replacement at the end of the
            // chain.
            return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, DynamicItemDataOutputStyle.SqlStyle, formDataObjectKey);
        }
        
        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys, DynamicItemDataOutputStyle style)
        {
            // Without an object key, $[NEWID] tokens are left in place.
            return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, style, null);
        }

        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys, DynamicItemDataOutputStyle style, string formDataObjectKey)
        {
            // escapeSqlSpecialChars is false, so quote doubling happens only when the style is
            // SqlStyle.
            return ReplaceDynamicKeywordsWithData(row, eventForm, stringWithKeys, style, formDataObjectKey, false);
        }

        /// <summary>
        /// Replaces syntax repsresentation with data.
        /// 
        /// Pattern: $[$TableName.ColumnUid.Type]
        /// Replaces TableName for Uid in the A1B application if form is user created
        /// ColumnUid is the column uid from the matrix in the A1 application
        /// Type can be: V, D, S, N, FLOAT, STRING (Standard B1 datatype will determine how its inserted into its format) - Pattern: V|STRING
        /// Type V and D returns DATABASE value
        /// Type S returns a string
        /// Type N and FLOAT returns a numeric value ($D should not be injected on left side of <= >=)
        /// a example SQL string is: UPDATE PRICES SET FINAL=$[$E.U_Fin].U_Col = $[$Y.U_Other.N]
        /// In this example the pattern will contain the item UID E with Column U_Fin gets replaced and inserted in the SQL as is.
        /// Pattern: $[$TableName.ColumnUid.Type.Row]
        /// Row 1 gets the first row in the matrix. +1 rows down, -1 rows up, 1-selected row
        /// </summary>
        /// <param name="row">Row reference to use. Usefull when the matrix is bound.</param>
        /// <param name="eventForm">Form where the item is from</param>
        /// <param name="stringWithKeys">String to replace</param>
        /// <param name="escapeSqlSpecialChars">If true ' gets doubled</param>
        /// <returns></returns>
        public static string ReplaceDynamicKeywordsWithData(int row, B1Form eventForm, string stringWithKeys, DynamicItemDataOutputStyle style, string formDataObjectKey, bool escapeSqlSpecialChars)
        {
            // Spoecial dynamic syntax
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceUser(stringWithKeys);
            // These special keywords are replaced in this fixed order before the item and
            // data-source passes, so the regex passes below see the string with all of them
            // already substituted.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplacePeriod(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceUserName(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceDatabaseName(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceSchemaCrystalSyntax(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceLocalization(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCompanyName(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerName(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerDate(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceServerTime(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceSystemId(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceInstallationId(stringWithKeys);
            // This and several later replacers read the form itself, for example its pane level,
            // line counts, type, title and row selection.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentPanelevel(eventForm, stringWithKeys);
            // The same row value is also used by ReplaceIsRowSelected and as the default row for
            // the item tokens below.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceRow(stringWithKeys, row);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceAttactmentFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceWordFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceBitmapFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceExcelFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceExtensionFolder(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceXmlFolder(stringWithKeys);
            // Uses the add-on's current running language, not a value taken from the form.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentLanguage(Addon.CurrentRunningLanguage, stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentBranch(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentBranchName(stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceItemLineCount(eventForm, stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentFormType(eventForm, stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceFormTitle(eventForm, stringWithKeys);
            // eventForm.TypeEx is dereferenced directly, so a null form throws here.
            // Table.GetFromFormType maps the form type to its table for both table keywords.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceTable(Table.GetFromFormType(eventForm.TypeEx), stringWithKeys, eventForm);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceTableIdentifier(Table.GetFromFormType(eventForm.TypeEx), stringWithKeys, eventForm);
            // Receives the output style, unlike the other special-keyword replacers here.
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceDateKeywords(stringWithKeys, style);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceIsRowSelected(eventForm, row, stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceIsColumnVisible(eventForm, stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceIsColumnEditable(eventForm, stringWithKeys);
            stringWithKeys = B1DynamicSyntax.SpecialKeywords.ReplaceKeyboardModifiersPressed(stringWithKeys);

            // Quote placed around string and date values: a single quote for every style except
            // RawStyle, where values are inserted bare. Numbers are never quoted. Example: text
            // O'Neil in SqlStyle becomes 'O''Neil'.
            var boX = style == DynamicItemDataOutputStyle.RawStyle ? string.Empty : "'";

            // First pass: row-qualified item tokens. Both item passes run before the data-source
            // passes, whose patterns could also match item tokens.
            var regex = new Regex(RegExItemPatternExtended, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            // The MatchCollection is taken over the string as it was before this pass; reassigning
            // stringWithKeys in the loop does not change which matches are iterated.
            var matches = regex.Matches(stringWithKeys);

            //Check if matched
            if (matches.Count > 0)
            {
                for (var i = 0; i < matches.Count; i++)
                {
                    var match = matches[i];
                    var matchedOrgValue = match.Value;
                    var item = match.Groups["item"].Value;
                    var col = match.Groups["col"].Value;
                    // Type and row text are upper-cased, so currency, Number and DATE all select
                    // the same formats as their upper-case forms.
                    var type = match.Groups["type"].Value.ToUpperInvariant();
                    var rowSyntax = match.Groups["row"].Value.ToUpperInvariant();

                    DynamicItemDataFormatType format;
                    // Only CURRENCY, NUMBER and DATE choose a non-string format; any other type
                    // text, such as V, S or N, falls back to String and is quoted and escaped.
                    switch (type)
                    {
                        case "CURRENCY":
                            format = DynamicItemDataFormatType.Currency;
                            break;
                        case "NUMBER":
                            format = DynamicItemDataFormatType.Number;
                            break;
                        case "DATE":
                            format = DynamicItemDataFormatType.Date;
                            break;
                        default:
                            format = DynamicItemDataFormatType.String;
                            break;
                    }

                    // The item is fetched first so DynamicRowSyntaxHelper can resolve relative or
                    // selected-row syntax against it; GetItemValue later gets the same cached
                    // wrapper.
                    var cachedItem = GetCachedItem(eventForm, item);
                    // Combines the row text, for example +1 or -1, with the caller's row to get
                    // the concrete row passed to GetItemValue.
                    var rowToUse = DynamicRowSyntaxHelper.GetRowToUse(rowSyntax, row, cachedItem);
                    // GetItemValue throws for unsupported item types and impossible conversions,
                    // which aborts the whole replacement.
                    var value = GetItemValue(eventForm, item, col, rowToUse, format);
                    

                    // Each branch turns the value into text and calls string.Replace, which
                    // substitutes every occurrence of the identical token text at once, then logs
                    // the original token and its replacement through a factory.
                    switch (format)
                    {
                        case DynamicItemDataFormatType.String:
                            // Escape charset that might be used in sql statements
                            string tmpValue = value.ToString();
                            // Quotes are doubled in SqlStyle, or in any style when
                            // escapeSqlSpecialChars is set, so a value such as It's becomes It''s.
                            if (style == DynamicItemDataOutputStyle.SqlStyle || escapeSqlSpecialChars)
                            {
                                tmpValue = tmpValue.Replace("'", "''");
                            }

                            var newValue = boX + tmpValue + boX;
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, newValue);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, newValue));
                            break;
                        case DynamicItemDataFormatType.Date:
                            // Dates are written invariantly as yyyy-MM-dd, dropping any time part,
                            // and quoted unless the style is RawStyle.
                            var newV = boX + Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + boX;
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, newV);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, newV));
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            // Numbers go through double and invariant ToString, giving '.' as the
                            // decimal mark and no grouping: 1234.5 stays 1234.5 and a check box
                            // value 1 becomes 1.
                            var numberValue = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, numberValue);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, numberValue));
                            break;
                    }

                }
            }

            //Go through
            var regexN = new Regex(RegExItemPattern, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            // Second pass: three-part item tokens without row syntax. These use the caller's row
            // unchanged, with no DynamicRowSyntaxHelper step.
            var matchesN = regexN.Matches(stringWithKeys);

            //Check if matched
            if (matchesN.Count > 0)
            {
                for (var i = 0; i < matchesN.Count; i++)
                {
                    var match = matchesN[i];
                    var matchedOrgValue = match.Value;
                    var item = match.Groups["item"].Value;
                    var col = match.Groups["col"].Value;
                    // Upper-cased so the format switch below ignores case, as in the first pass.
                    var type = match.Groups["type"].Value.ToUpperInvariant();

                    DynamicItemDataFormatType format;
                    switch (type)
                    {
                        case "CURRENCY":
                            format = DynamicItemDataFormatType.Currency;
                            break;
                        case "NUMBER":
                            format = DynamicItemDataFormatType.Number;
                            break;
                        case "DATE":
                            format = DynamicItemDataFormatType.Date;
                            break;
                        default:
                            format = DynamicItemDataFormatType.String;
                            break;
                    }

                    // The row goes straight to GetItemValue, where -1 becomes row 0 for grids and
                    // -1 or 0 becomes row 1 for matrices.
                    var value = GetItemValue(eventForm, item, col, row, format);

                    switch (format)
                    {
                        case DynamicItemDataFormatType.String:
                            // Escape charset that might be used in sql statements
                            string tmpValue = value.ToString();
                            // Same escaping rule as the first pass: doubled quotes in SqlStyle or
                            // when escapeSqlSpecialChars is set.
                            if (style == DynamicItemDataOutputStyle.SqlStyle || escapeSqlSpecialChars) {
                                tmpValue = tmpValue.Replace("'", "''");
                            }

                            var newValue = boX + tmpValue + boX;
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, newValue);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, newValue));
                            break;
                        case DynamicItemDataFormatType.Date:
                            var newV = boX + Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + boX;
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, newV);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, newV));
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            // Same invariant number text as the first pass, unquoted in every
                            // style.
                            var numberValue = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, numberValue);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, numberValue));
                            break;
                    }

                }
            }

            //Go through
            var regexDbds = new Regex(RegExDbdsPattern, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            // Third pass: typed data-source tokens, read from the form's DB data source named by
            // the table group.
            var matchesDbds = regexDbds.Matches(stringWithKeys);

            //Check if matched
            if (matchesDbds.Count > 0)
            {
                for (var i = 0; i < matchesDbds.Count; i++)
                {
                    var match = matchesDbds[i];
                    var matchedOrgValue = match.Value;
                    var table = match.Groups["table"].Value;
                    var field = match.Groups["field"].Value;
                    var type = match.Groups["type"].Value.ToUpperInvariant();

                    DynamicItemDataFormatType format;
                    switch (type)
                    {
                        case "CURRENCY":
                            format = DynamicItemDataFormatType.Currency;
                            break;
                        case "NUMBER":
                            format = DynamicItemDataFormatType.Number;
                            break;
                        case "DATE":
                            format = DynamicItemDataFormatType.Date;
                            break;
                        default:
                            format = DynamicItemDataFormatType.String;
                            break;
                    }

                    // format is passed by ref; with a typed token it is already String, Number,
                    // Date or Currency, which GetDatasourceValue reads as asked and leaves
                    // unchanged.
                    var value = GetDatasourceValue(eventForm, table, field, ref format);

                    switch (format)
                    {
                        case DynamicItemDataFormatType.String:
                            
                            // Escape charset that might be used in sql statements
                            string tmpValue = value.ToString();
                            // Data-source strings are escaped by the same rule as item strings.
                            if (style == DynamicItemDataOutputStyle.SqlStyle || escapeSqlSpecialChars) {
                                tmpValue = tmpValue.Replace("'", "''");
                            }

                            var v = boX + tmpValue + boX;
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, v);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, v));
                            break;
                        case DynamicItemDataFormatType.Date:
                            var newV = boX + Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + boX;
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, newV);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, newV));
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            // Currency and Number data-source values are both read as doubles and
                            // printed invariantly without quotes.
                            var numberValue = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, numberValue);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, numberValue));
                            break;
                    }

                }
            }


            //Go through
            var regexDbdsNoT = new Regex(RegExDbdsPatternWithoutType, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            // Fourth pass: two-part $[table.field] tokens, whose format comes from the data-source
            // field type.
            var matchesDbdsNoT = regexDbdsNoT.Matches(stringWithKeys);

            //Check if matched
            if (matchesDbdsNoT.Count > 0)
            {
                for (var i = 0; i < matchesDbdsNoT.Count; i++)
                {
                    var match = matchesDbdsNoT[i];
                    var matchedOrgValue = match.Value;
                    var table = match.Groups["table"].Value;
                    var field = match.Groups["field"].Value;
                    // This pattern has no type group, so type is empty here and the switch below
                    // selects NotDefined.
                    var type = match.Groups["type"].Value.ToUpperInvariant();

                    DynamicItemDataFormatType format;
                    switch (type)
                    {
                        case "CURRENCY":
                            format = DynamicItemDataFormatType.Currency;
                            break;
                        case "NUMBER":
                            format = DynamicItemDataFormatType.Number;
                            break;
                        case "DATE":
                            format = DynamicItemDataFormatType.Date;
                            break;
                        case "":
                            format = DynamicItemDataFormatType.NotDefined;
                            break;
                        default:
                            format = DynamicItemDataFormatType.String;
                            break;
                    }

                    // With NotDefined, GetDatasourceValue inspects the field type and writes Date,
                    // Number or String back through the ref argument. The switch below then
                    // formats by the field's own type, so an integer field is output unquoted and
                    // a date field as quoted yyyy-MM-dd.
                    var value = GetDatasourceValue(eventForm, table, field, ref format);

                    switch (format)
                    {
                        case DynamicItemDataFormatType.NotDefined:
                            //undefined keyword - do nothing
                            break;
                        case DynamicItemDataFormatType.String:

                            // Escape charset that might be used in sql statements
                            string tmpValue = value.ToString();
                            if (style == DynamicItemDataOutputStyle.SqlStyle || escapeSqlSpecialChars)
                            {
                                tmpValue = tmpValue.Replace("'", "''");
                            }

                            var v = boX + tmpValue + boX;
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, v);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, v));
                            break;
                        case DynamicItemDataFormatType.Date:
                            var newV = boX + Convert.ToDateTime(value, CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + boX;
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, newV);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, newV));
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            var numberValue = Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                            stringWithKeys = stringWithKeys.Replace(matchedOrgValue, numberValue);
                            Addon.LogDynamicSyntaxReplaceEvent(() => new DynamicSyntaxReplaceEventArgs(matchedOrgValue, numberValue));
                            break;
                    }

                }
            }

            // $[NEWID] is handled last, after every other token has been expanded.
            return ReplaceNewId(stringWithKeys, formDataObjectKey);
        }

        /// <summary>
        /// Replaces $[NEWID], in any letter case, with the key of the object described by
        /// formDataObjectKey. The key text is tested for field names in a fixed order and the first
        /// name it contains picks the accessor, so key text containing both DocEntry and CardCode
        /// yields the DocEntry value. If no name matches, or the result is empty, the token stays.
        /// </summary>
        private static string ReplaceNewId(string stringWithKeys, string formDataObjectKey)
        {
            // Nothing is done when the token is absent or no object key was given.
            if (Regex.IsMatch(stringWithKeys, @"\$\[NEWID\]", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase) && !string.IsNullOrEmpty(formDataObjectKey))
            {
                // Builds a form data event carrying only the object key, with every other argument
                // defaulted, so its GetObjectKeyAs accessors can read the key.
                B1FormDataEvent de = new B1FormDataEvent(false, false, default(SAPbouiCOM.BoEventTypes), string.Empty, string.Empty, formDataObjectKey, string.Empty, false);
                string newKey = null;

                // Both sides are upper-cased, so the field-name test ignores case.
                if (formDataObjectKey.ToUpperInvariant().Contains("DocEntry".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsDocEntry().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("JdtNum".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsJdtNum().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("AbsoluteEntry".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsAbsoluteEntry().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("CardCode".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsCardCode();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("ItemCode".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsItemCode();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("EmployeeID".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsEmployeeId().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("EquipmentCardNum".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsCustomerEquipmentCardId().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("ContractID".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsServiceContractId().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("SolutionCode".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsSolutionKnowledgeBaseId().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("ContactCode".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsActivityCode().ToString();
                }
                else if (formDataObjectKey.ToUpperInvariant().Contains("OpprId".ToUpperInvariant()))
                {
                    newKey = de.GetObjectKeyAsSalesOpportunity().ToString();
                }

                if (!string.IsNullOrEmpty(newKey))
                {
                    // Regex.Replace with IgnoreCase replaces every $[NEWID] occurrence, whatever
                    // its letter case.
                    stringWithKeys = Regex.Replace(stringWithKeys, @"\$\[NEWID\]", newKey, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
                }
            }

            return stringWithKeys;
        }

        /// <summary>
        /// Gets the item value
        /// </summary>
        /// <param name="eventForm">Form containing the item</param>
        /// <param name="itemUid">Item UID</param>
        /// <param name="columnUid">Column UID - Used for Matrix, Datatable and combobox</param>
        /// <param name="row">1-Based row index, -1 if the row is selected row</param>
        /// <param name="formatType">String, Number or Date</param>
        /// <returns></returns>
        public static object GetItemValue(B1Form eventForm, string itemUid, string columnUid, int row, DynamicItemDataFormatType formatType)
        {
            // Starts as an empty string, so a branch whose format switch sets nothing, such as a
            // check box asked for NotDefined, returns empty text.
            var value = (object)string.Empty;
            // The wrapper comes from the per-form cache keyed by form UniqueID and item uid.
            var item = GetCachedItem(eventForm, itemUid);

            // Dispatches on the UI item type; each branch wraps the underlying item in the
            // matching B1 control class and reads according to formatType. Unsupported types throw
            // rather than return a default.
            switch (item.Type)
            {
                case SAPbouiCOM.BoFormItemTypes.it_ACTIVE_X:
                    throw new Exception("Item chosen was a Active X (Not supported item type)");
                    
                // Buttons yield their caption whatever formatType was asked for; the caller's
                // Convert call then decides whether that text can be used as a number or date.
                case SAPbouiCOM.BoFormItemTypes.it_BUTTON:
                    var boBut = new B1Button(item.InnerItem, item.InnerForm);
                    value = boBut.Caption;
                    break;

                case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX:
                    var boCb = new B1CheckBox(item.InnerItem, item.InnerForm);
                    // Check box: String gives Y or N and Number gives 1 or 0; Date and Currency
                    // throw.
                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            value = boCb.Checked ? "Y" : "N";
                            break;
                        case DynamicItemDataFormatType.Number:
                            value = boCb.Checked ? 1 : 0;
                            break;
                        case DynamicItemDataFormatType.Date:
                        case DynamicItemDataFormatType.Currency:
                            throw new Exception("Item chosen was a combobox (Can't be converted to a Date or a float)");
                    }


                    break;

                case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                    var boCombo = new B1ComboBox(item.InnerItem, item.InnerForm);
                    // Selected is null when nothing is chosen; that case gives an empty string or
                    // 0 instead of throwing.
                    var boComboValue = boCombo.Selected;

                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            value = boComboValue != null ? boComboValue.Value : string.Empty;
                            break;
                        case DynamicItemDataFormatType.Number:
                            // Convert.ToInt32 on the selected value throws for text that is not an
                            // integer, such as 1.5 or a letter code.
                            value = boComboValue != null ? Convert.ToInt32(boComboValue.Value) : 0;
                            break;
                        case DynamicItemDataFormatType.Date:
                        case DynamicItemDataFormatType.Currency:
                            throw new Exception("Item chosen was a combobox (Can't be converted to a Date or a float)");
                    }
                    
                    
                    break;

                case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                case SAPbouiCOM.BoFormItemTypes.it_EXTEDIT:
                    var boEdit = new B1EditText(item.InnerItem, item.InnerForm);

                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            value = boEdit.Value;
                            break;
                        case DynamicItemDataFormatType.Date:
                            // An empty edit field read as Date gives the fixed DateTime built here
                            // instead of throwing; the caller then prints it as yyyy-MM-dd.
                            value = boEdit.Value != string.Empty ? boEdit.ValueAsDateTime : new DateTime(1899, 12, 30);
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            var tmpValue = boEdit.Value;
                            if (tmpValue != string.Empty)
                            {
                                tmpValue = RemoveSymbolsCodesAndFixDecimalAndSeperators(tmpValue);

                                value = Convert.ToDouble(tmpValue, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // Empty text counts as zero.
                                value = 0.0;
                            }
                            break;
                    }

                    break;

                case SAPbouiCOM.BoFormItemTypes.it_FOLDER:
                    var boFld = new B1Folder(item.InnerItem, item.InnerForm);
                    value = boFld.Caption;
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_GRID:
                    // For grids, -1 (the selected-row marker) is mapped to row 0.
                    if (row == -1)
                    {
                        row = 0;
                    }
                    var boGrid = new B1Grid(item.InnerItem, item.InnerForm);
                    var boDt = boGrid.DataTable;
                    // When rows are grouped, the requested row may be a group header; the loop
                    // advances to the next leaf, so with row 0 as a header and row 1 its first
                    // leaf, row 1 is read.
                    if (boGrid.CollapseLevel > 0)
                    {
                        //Grid groups - get the correct row
                        while (!boGrid.Rows.IsLeaf(row))
                        {
                            row++;
                        }
                    }
                    // The grid row is translated into the DataTable row index before any value is
                    // read, since the two can differ when rows are grouped.
                    var indexOffset = boGrid.GetDataTableRowIndex(row);

                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            value = boDt.GetValueAsString(columnUid, indexOffset);
                            break;
                        case DynamicItemDataFormatType.Date:
                            value = Convert.ToDateTime(boDt.GetValueAsDateTime(columnUid, indexOffset));
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            value = boDt.GetValueAsDouble(columnUid, indexOffset);
                            break;
                    }
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON:
                    throw new Exception("Item chosen was a linked button (Not supported item type)");
                case SAPbouiCOM.BoFormItemTypes.it_RECTANGLE:
                    throw new Exception("Item chosen was a rectangle (Not supported item type)");
                case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                    // Matrix rows start at 1 here: -1 and 0 both fall back to the first row.
                    if (row == -1 || row == 0)
                    {
                        row = 1;
                    }
                    // The column wrapper comes from the per-form column cache, avoiding a new
                    // matrix and column lookup for every token.
                    var boMatrixCol = GetCachedColumn(eventForm, itemUid, columnUid);
                    var tmp = boMatrixCol.GetValueAsString(row);

                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            value = tmp;
                            break;
                        case DynamicItemDataFormatType.Date:
                            // Matrix date text is parsed with the compact yyyyMMdd layout; an
                            // empty cell gives DateTime.MinValue, while any other layout throws
                            // FormatException.
                            value = tmp != string.Empty ? DateTime.ParseExact(tmp, "yyyyMMdd", CultureInfo.InvariantCulture) : DateTime.MinValue;
                            break;
                        case DynamicItemDataFormatType.Number:
                        case DynamicItemDataFormatType.Currency:
                            var tmpV = tmp;

                            //Convert all shitty numberformats to a usable double
                            tmpV = RemoveSymbolsCodesAndFixDecimalAndSeperators(tmpV);

                            // A parsing failure is rethrown with the cleaned text in the message,
                            // so the log shows what could not be converted; only the original
                            // exception's message is kept.
                            try
                            {
                                value = tmpV != string.Empty ? Convert.ToDouble(tmpV, CultureInfo.InvariantCulture) : 0.0;
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("Error converting: '" + tmpV + "' to float: " + ex.Message);
                            }
                            
                            break;
                    }

                    break;
                case SAPbouiCOM.BoFormItemTypes.it_OPTION_BUTTON:
                    // Option buttons are read through their bound data source, not their caption.
                    var boOptBtn = new B1OptionBtn(item.InnerItem, item.InnerForm);
                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            value = boOptBtn.GetDataSourceValueAsString();
                            break;
                        case DynamicItemDataFormatType.Number:
                            value = boOptBtn.GetDataSourceValueAsDouble();
                            break;
                        case DynamicItemDataFormatType.Date:
                        case DynamicItemDataFormatType.Currency:
                            throw new Exception("Item chosen was a Optionbutton (Can't be converted to a Date or a float)");
                    }


                    break;

                case SAPbouiCOM.BoFormItemTypes.it_PANE_COMBO_BOX:
                    var boPaneCombo = new B1PaneComboBox(item.InnerItem, item.InnerForm);
                    // Pane combo: String returns the selected value and Number parses it as Int32;
                    // Date and Currency throw.
                    switch (formatType)
                    {
                        case DynamicItemDataFormatType.String:
                            value = boPaneCombo.Selected.Value;
                            break;
                        case DynamicItemDataFormatType.Number:
                            value = Convert.ToInt32(boPaneCombo.Selected.Value);
                            break;
                        case DynamicItemDataFormatType.Date:
                        case DynamicItemDataFormatType.Currency:
                            throw new Exception("Item chosen was a PaneCombobox (Can't be converted to a Date or a float)");
                    }
                    break;

                case SAPbouiCOM.BoFormItemTypes.it_PICTURE:
                    var boPic = new B1PictureBox(item.InnerItem, item.InnerForm);
                    // Picture items return their Picture value regardless of formatType.
                    value = boPic.Picture;
                    break;

                case SAPbouiCOM.BoFormItemTypes.it_STATIC:
                    var boSt = new B1StaticText(item.InnerItem, item.InnerForm);
                    // Static text returns its caption regardless of formatType.
                    value = boSt.Caption;
                    break;

                case SAPbouiCOM.BoFormItemTypes.it_BUTTON_COMBO:
                    var boCbtn = new B1ButtonCombobox(item.InnerItem, item.InnerForm);
                    // Button combos return SelectedValue regardless of formatType.
                    value = boCbtn.SelectedValue;
                    break;
                default:
                    // Any item type not handled above throws, with the type name in the message.
                    throw new Exception("Unknown itemtype: " + item.Type);
                    
            }

            return value;
        }

        /// <summary>
        /// Gets an item from cache instead of a new instance for the given form and item
        /// Cache will reset in 5 minutes
        /// </summary>
        /// <param name="eventForm">Form where the item should be from. Should be eventForm</param>
        /// <param name="itemUid">Item uid</param>
        /// <returns></returns>
        private static B1Item GetCachedItem(B1Form eventForm, string itemUid)
        {
            // The cache is keyed by form UniqueID, so two open instances of the same form type
            // keep separate entries.
            var cacheKey = eventForm.UniqueID;
            // One lock guards the shared dictionary during pruning, creation and lookup. Monitor
            // locks are re-entrant, which lets GetCachedColumn call this method while it already
            // holds the lock.
            lock (CachedData)
            {
                //Clean old cache
                foreach (var expired in CachedData.Where(x => x.Value.ExpireDateTime < DateTime.Now).Select(x => x.Key).ToList())
                {
                    CachedData.Remove(expired);
                }

                if (!CachedData.ContainsKey(cacheKey))
                {
                    // A new entry starts its five-minute lifetime now.
                    CachedData.Add(cacheKey, new DynamicItemDataCache());
                }

                //Check if contained in cache
                var itemCache = CachedData[cacheKey].CachedItems;

                B1Item retItem;
                // A hit returns the stored wrapper without asking the form again.
                if (itemCache.ContainsKey(itemUid))
                {
                    retItem = itemCache[itemUid];
                }
                else
                {
                    retItem = eventForm.Items[itemUid];
                    // Item uid "1" is fetched from the form on every call and never stored in the
                    // cache.
                    if (itemUid != "1")
                    {
                        itemCache.Add(itemUid, retItem);
                    }
                }

                return retItem;
            }
        }

        /// <summary>
        /// Gets a column from cache instead of a new instance for the given form, item and column
        /// Cache will reset in 5 minutes
        /// </summary>
        /// <param name="eventForm">Form where the item should be from. Should be eventForm</param>
        /// <param name="itemUid">Item uid to the matrix</param>
        /// <param name="columnUid">Column uid to the matrix</param>
        /// <returns></returns>
        private static B1Column GetCachedColumn(B1Form eventForm, string itemUid, string columnUid)
        {
            lock (CachedData)
            {
                //Clean old cache
                foreach (var expired in CachedData.Where(x => x.Value.ExpireDateTime < DateTime.Now).Select(x => x.Key).ToList())
                {
                    CachedData.Remove(expired);
                }

                // Same pruning and per-form entry creation as GetCachedItem, so a column lookup
                // alone also removes expired forms.
                var cacheKey = eventForm.UniqueID;
                if (!CachedData.ContainsKey(cacheKey))
                {
                    CachedData.Add(cacheKey, new DynamicItemDataCache());
                }

                //Check if contained in cache
                var columnCacheKey = itemUid + "_BOY_SPLITTER_" + columnUid;
                var columnCache = CachedData[cacheKey].CachedColumns;

                B1Column retCol;
                if (columnCache.ContainsKey(columnCacheKey))
                {
                    retCol = columnCache[columnCacheKey];
                }
                else
                {
                    // Reuses the cached item and wraps it as a matrix to fetch the column;
                    // GetItemValue calls this only from its matrix branch.
                    var item = GetCachedItem(eventForm, itemUid);
                    retCol = new B1Matrix(item.InnerItem, item.InnerForm).Columns[columnUid];
                    // Stored under the composite key, so later tokens for the same matrix column
                    // skip the matrix lookup until the form entry expires.
                    columnCache.Add(columnCacheKey, retCol);
                }

                return retCol;
            }
        }
        
        /// <summary>
        /// Gets current value from datasource
        /// </summary>
        /// <param name="eventForm">Event form containing the datasource</param>
        /// <param name="table">Table of the datasource</param>
        /// <param name="field">Field to the datasource</param>
        /// <param name="formatType">Format type for the value. If datatype is NotDefined, it will try to find the value based on fields type</param>
        /// <returns></returns>
        public static object GetDatasourceValue(B1Form eventForm, string table, string field, ref DynamicItemDataFormatType formatType)
        {
            // Data sources are looked up with the table name upper-cased, so $[tbl.Field.NUMBER]
            // and $[TBL.Field.NUMBER] reach the same source.
            var dbds = eventForm.DBDatasources[table.ToUpperInvariant()];
            switch (formatType)
            {
                // Explicit formats are read directly without checking the field's type; Currency
                // is read as a double, like Number.
                case DynamicItemDataFormatType.String:
                    return dbds.GetValueAsString(field);
                case DynamicItemDataFormatType.Number:
                    return dbds.GetValueAsDouble(field);
                case DynamicItemDataFormatType.Date:
                    return dbds.GetValueAsDateTime(field);
                case DynamicItemDataFormatType.Currency:
                    return dbds.GetValueAsDouble(field);
                default:
                    //Undefined - find the correct format by standard datasource types

                    switch (dbds.Fields.Item(field).Type)
                    {
                        // The field type decides both the value read and the format written back:
                        // ft_Date gives a DateTime, ft_Float a double, ft_Integer an integer and
                        // any other type a string.
                        case SAPbouiCOM.BoFieldsType.ft_Date:
                            formatType = DynamicItemDataFormatType.Date;
                            return dbds.GetValueAsDateTime(field);
                        case SAPbouiCOM.BoFieldsType.ft_Float:
                            formatType = DynamicItemDataFormatType.Number;
                            return dbds.GetValueAsDouble(field);
                        case SAPbouiCOM.BoFieldsType.ft_Integer:
                            formatType = DynamicItemDataFormatType.Number;
                            return dbds.GetValueAsInteger(field);
                        default:
                            formatType = DynamicItemDataFormatType.String;
                            return dbds.GetValueAsString(field);
                    }
                    
            }

        }

        /// <summary>
        /// Removes symbols on the start and end of value
        /// </summary>
        /// 
        /// <param name="value">Value to remove symbols from</param>
        /// <returns>A trimmed string</returns>
        public static string RemoveSymbolsCodesAndFixDecimalAndSeperators(string value)
        {
            // Example with '.' for thousands and ',' for decimals: EUR 1.234,56 loses the code EUR
            // and sets the flag, then '.' is removed and ',' becomes '.', giving 1234.56.
            bool replaced;
            value = RemoveSymbolCodes(value, out replaced);

            //Convert all shitty numberformats to a usable double
            if (replaced)
            {
                // Separators are normalised only when a symbol was removed; text with no code
                // keeps its separators untouched.
                var numberSeperator = NumberSeperatorController.GetNumberSeperatorData();
                if (!string.IsNullOrEmpty(numberSeperator.ThousandSeperator))
                {
                    // A thousands separator of "\a" is replaced by a plain space in this step, so
                    // spaces are removed instead.
                    value = value.Replace((numberSeperator.ThousandSeperator == "\a")?" ": numberSeperator.ThousandSeperator, string.Empty);
                }

                // The decimal separator is changed to '.' only when it differs, so invariant
                // parsing by the caller reads it as the decimal mark.
                if (numberSeperator.DecimalSeperator != ".")
                {
                    value = value.Replace(numberSeperator.DecimalSeperator, ".");
                }
            }

            // A trailing minus is moved to the front: 12.50- becomes -12.50.
            if (value.EndsWith("-"))
            {
                value = value.Substring(0, value.Length - 1);
                value = "-" + value;
            }

            // Finally every remaining space is removed: 1 234.5 becomes 1234.5.
            return value.Trim().Replace(" ", "");
        }

        /// <summary>
        /// Convenience overload that discards whether anything was removed.
        /// </summary>
        public static string RemoveSymbolCodes(string value)
        {
            bool replaced;
            return RemoveSymbolCodes(value, out replaced);
        }

        /// <summary>
        /// Removes only the first symbol category that matches: currency codes are tried first,
        /// then weight units, then length and volume units, and once any replacement is made the
        /// later loops are skipped. Each list is sorted longest first, so a longer code is removed
        /// before a shorter code that it contains.
        /// </summary>
        public static string RemoveSymbolCodes(string value, out bool replaced)
        {
            var numberSeperator = NumberSeperatorController.GetNumberSeperatorData();
            var currencies = Currencies.GetCurrencies().OrderByDescending(x => x.CurrencyCode.Length).ToList();
            replaced = false;

            int i = 0;
            while (!replaced && i < currencies.Count) {
                string repCode = currencies[i].CurrencyCode;
                // Every occurrence of the matched code is removed, not only the first.
                if (value.Contains(repCode))
                {
                    replaced = true;
                    value = value.Replace(repCode, string.Empty);
                }
                i++;
            }

            var weights = B1WeightHelper.GetWeightData().OrderByDescending(x => x.UnitDisplay.Length).ToList();
            i = 0;
            while(!replaced && i < weights.Count) {
                string repCode = weights[i].UnitDisplay;
                // Unit texts that are empty or equal to a company separator are skipped, so a
                // separator character is never stripped as a unit.
                if (value.Contains(repCode) && repCode != numberSeperator.DecimalSeperator && repCode != numberSeperator.ThousandSeperator && !String.IsNullOrEmpty(repCode))
                {
                    replaced = true;
                    value = value.Replace(repCode, string.Empty);
                }
                i++;
            }

            var lengths = B1LengthAndVolumeHelper.GetLengthData().OrderByDescending(x => x.UnitDisplay.Length).ToList();
            i = 0;
            while (!replaced && i < lengths.Count) {
                string repCode = lengths[i].UnitDisplay;
                if (value.Contains(repCode) && repCode != numberSeperator.DecimalSeperator && repCode != numberSeperator.ThousandSeperator && !String.IsNullOrEmpty(repCode))
                {
                    replaced = true;
                    value = value.Replace(repCode, string.Empty);
                }
                // Length entries also carry a volume display that is checked in the same
                // iteration, so both texts can be removed from one value.
                repCode = lengths[i].VolDisplay;
                if (value.Contains(repCode) && repCode != numberSeperator.DecimalSeperator && repCode != numberSeperator.ThousandSeperator && !String.IsNullOrEmpty(repCode))
                {
                    replaced = true;
                    value = value.Replace(repCode, string.Empty);
                }
                i++;
            }

            // Trimmed so text such as 12 kg leaves 12 without a trailing space.
            value = value.Trim();

            return value;
        }

        /// <summary>
        /// Gets currency from a fields value
        /// </summary>
        /// <param name="value">Value to get currency from</param>
        /// <returns>Currency from the given value</returns>
        public static string GetCurrencyFromFieldWithCurrencyAndAmount(string value)
        {            
            // Unlike RemoveSymbolCodes, the list is not sorted by length, so the first code in
            // list order that occurs anywhere in the value wins.
            var currencies = Currencies.GetCurrencies();

            var found = false;
            var currCy = string.Empty;

            for (var i = 0; !found && i < currencies.Count; i++)
            {
                currCy = currencies[i].CurrencyCode;
                if (value.Contains(currCy))
                {
                    found = true;
                }
            }

            // Empty when no currency code occurs in the value.
            return found ? currCy : string.Empty;
        }

        /// <summary>
        /// Gets the item uid column uid and datatype from a input string containing the syntax
        /// </summary>
        /// <param name="input">Input string</param>
        /// <param name="originalvalue">Original part of the string for replacement</param>
        /// <param name="item">Item uid</param>
        /// <param name="column">Column uid</param>
        /// <param name="type">Data type</param>
        public static void GetItemColumnAndTypeByKeyword(string input, out string originalvalue, out string item, out string column, out string type)
        {
            // Discards the row part, so callers get item, column and type from both three-part and
            // four-part tokens.
            string row;
            GetItemColumnAndTypeByKeyword(input, out originalvalue, out item, out column, out type, out row);
        }

        /// <summary>
        /// Gets the item uid column uid and datatype from a input string containing the syntax
        /// </summary>
        /// <param name="input">Input string</param>
        /// <param name="originalvalue">Original part of the string for replacement</param>
        /// <param name="item">Item uid</param>
        /// <param name="column">Column uid</param>
        /// <param name="type">Data type</param>
        /// <param name="row">Row to use</param>
        public static void GetItemColumnAndTypeByKeyword(string input, out string originalvalue, out string item, out string column, out string type, out string row)
        {
            // Every output starts empty, which is what the caller gets when the input holds no
            // token.
            originalvalue = string.Empty;
            item = string.Empty;
            column = string.Empty;
            type = string.Empty;
            row = string.Empty;

            // Only the first match is used. The row-qualified form is tried first; row stays empty
            // when only a three-part token is found. Type and row are upper-cased as in the
            // replacement passes.
            var regex = new Regex(RegExItemPatternExtended, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            var matches = regex.Matches(input);

            //Check if matched
            if (matches.Count > 0)
            {
                var match = matches[0];
                originalvalue = match.Value;
                item = match.Groups["item"].Value;
                column = match.Groups["col"].Value;
                type = match.Groups["type"].Value.ToUpperInvariant();
                row = match.Groups["row"].Value.ToUpperInvariant();
                return;
            }

            //No row syntax
            regex = new Regex(RegExItemPattern, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            matches = regex.Matches(input);

            //Check if matched
            if (matches.Count > 0)
            {
                var match = matches[0];
                originalvalue = match.Value;
                item = match.Groups["item"].Value;
                column = match.Groups["col"].Value;
                type = match.Groups["type"].Value.ToUpperInvariant();
            }
        }

        /// <summary>
        /// Gets the dbds table column uid and datatype from a input string containing the syntax
        /// </summary>
        /// <param name="input">Input string</param>
        /// <param name="dbdsOrg">Original part of the string for replacement</param>
        /// <param name="dbdsTable">Dbds Table</param>
        /// <param name="dbdsField">Dbds field</param>
        /// <param name="dbdsType">Data type</param>
        public static void GetTableFieldAndTypeByKeyword(string input, out string dbdsOrg, out string dbdsTable, out string dbdsField, out string dbdsType)
        {
            // Every output is empty when no token is found.
            dbdsOrg = string.Empty;
            dbdsTable = string.Empty;
            dbdsField = string.Empty;
            dbdsType = string.Empty;

            // The typed form is tried first; an item token such as $[$E.Col.S] also matches it,
            // giving table $E.
            var regex = new Regex(RegExDbdsPattern, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            var matches = regex.Matches(input);

            //Check if matched
            if (matches.Count > 0)
            {
                var match = matches[0];
                dbdsOrg = match.Value;
                dbdsTable = match.Groups["table"].Value;
                dbdsField = match.Groups["field"].Value;
                dbdsType = match.Groups["type"].Value.ToUpperInvariant();
                return;
            }

            //No type syntax
            regex = new Regex(RegExDbdsPatternWithoutType, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            matches = regex.Matches(input);

            //Check if matched
            if (matches.Count > 0)
            {
                var match = matches[0];
                dbdsOrg = match.Value;
                dbdsTable = match.Groups["table"].Value;
                dbdsField = match.Groups["field"].Value;
                // The untyped pattern has no type group, so dbdsType stays empty for this form.
                dbdsType = match.Groups["type"].Value.ToUpperInvariant();
            }
        }
    }
}
