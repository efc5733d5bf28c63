/*
 * Maps table codes to English screen names and, through FormType.GetFromTable, form types back to
 * their tables. The one dictionary serves both purposes: it supplies the names and it is the only
 * set of tables the form-type search considers. A table missing from it therefore has neither a
 * description nor a reverse lookup.
 */
using System.Collections.Generic;
using System.Linq;

namespace SBO.ID
{
    /// <summary>
    /// Database tables of the screens that FormType.GetFromTable knows, with their English names.
    /// </summary>
    public struct Table
    {
        /// <summary>
        /// Keys use the default, case-sensitive comparer, so lookups must use the codes exactly as
        /// written here; "oinv" finds nothing.
        /// </summary>
        private static readonly Dictionary<string, string> EnglishDescriptions = new Dictionary<string, string>
        {
            { "ORIN", "A/R Credit Memo" },
            { "ODLN", "Delivery" },
            { "ORRR", "Return Request" },
            { "ODPI", "A/R Down Payment" },
            { "OINV", "A/R Invoice" },
            { "ORDR", "Sales Order" },
            { "OQUT", "Sales Quotation" },
            { "ORDN", "Return" },
            { "ORCT", "Incoming Payment" },
            { "OVPM", "Outgoing Payment" },
            { "OCLG", "Activity" },
            { "OCRD", "Business Partner" },
            { "OJDT", "Journal Entry" },
            { "ORCR", "Recurring Postings" },
            { "OBTF", "Journal Voucher" },
            { "OHEM", "Employee" },
            { "OITM", "Item" },
            { "OIGE", "Goods Issue" },
            { "OIGN", "Goods Receipt" },
            { "OWTR", "Stock Transfer" },
            { "OPKL", "Pick List" },
            { "OWOR", "Production Order" },
            { "ORPC", "A/P Credit Memo" },
            { "ODPO", "A/P Down Payment" },
            { "OPDN", "Goods Receipt PO" },
            { "OPRR", "Goods Return Request" },
            { "ORPD", "Goods Return" },
            { "OPCH", "A/P Invoice" },
            { "OPOR", "Purchase Order" },
            { "OPRQ", "Purchase Request" },
            { "OPQT", "Purchase Quotation" },
            { "OOPR", "Sales Opportunity" },
            { "OSCL", "Service Call" },
            { "OCTR", "Service Contract" },
            { "OSLT", "Solution Letter" },
            { "OINS", "Installed Serial Number Details" },
            { "OITT", "Bill of Materials" },
            { "ORSC", "Resource" },
            { "OWTQ", "Inventory Transfer Request" },
        };

        /// <summary>
        /// The table whose screen has this form type, or null when no listed table maps to it.
        /// </summary>
        public static string GetFromFormType(string formType)
        {
            // A null or empty form type returns null at once, so FormType.GetFromTable is never
            // matched against an empty value.
            if (string.IsNullOrEmpty(formType))
                return null;
            // Each table is converted with FormType.GetFromTable and compared by ordinal string
            // equality. If two tables shared a form type, the winner would depend on the
            // Dictionary's enumeration order, which .NET does not specify.
            return EnglishDescriptions.Keys.FirstOrDefault(table => FormType.GetFromTable(table) == formType);
        }

        /// <summary>
        /// Null for a table that is not listed.
        /// </summary>
        public static string GetTableDescriptionEnglish(string table)
        {
            string description;
            // The null check comes first because Dictionary.TryGetValue throws
            // ArgumentNullException for a null key.
            return table != null && EnglishDescriptions.TryGetValue(table, out description) ? description : null;
        }
    }
}
