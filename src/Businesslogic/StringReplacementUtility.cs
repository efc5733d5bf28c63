/*
 * Defines two records, set only by their constructors, that say where a replacement pattern was
 * found. ItemMatch points at a form item, with column and row uids. DatasourceMatch points at a
 * field in a data source table. Both keep the original pattern text and its ReplaceType.
 */
using SBO.DataAccess;
using SBO.UI;

namespace SBO.Businesslogic
{
    public class ItemMatch
    {
        /// <summary>
        /// The item, column and row uids together locate the matched cell. The arguments are stored
        /// as given, with no checks.
        /// </summary>
        public ItemMatch(string originalPattern, string itemUid, string columnUid, ReplaceType replaceType, string rowUid)
        {
            OriginalPattern = originalPattern;
            ItemUid = itemUid;
            ColumnUid = columnUid;
            ReplaceType = replaceType;
            RowUid = rowUid;
        }

        public string OriginalPattern { get; private set; }
        public string ItemUid { get; private set; }
        public string ColumnUid { get; private set; }
        public ReplaceType ReplaceType { get; private set; }
        public string RowUid { get; private set; }
    }

    /// <summary>
    /// The counterpart to ItemMatch for a match in a table field rather than a form item. Its
    /// constructor takes the field uid before the table uid.
    /// </summary>
    public class DatasourceMatch
    {
        public DatasourceMatch(string fieldUid, string tableUid, string originalPattern, ReplaceType replaceType)
        {
            FieldUid = fieldUid;
            TableUid = tableUid;
            OriginalPattern = originalPattern;
            ReplaceType = replaceType;
        }

        public string FieldUid { get; private set; }
        public string TableUid { get; private set; }
        public string OriginalPattern { get; private set; }
        public ReplaceType ReplaceType { get; private set; }
    }
}
