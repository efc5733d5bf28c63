/*
 * Describes a data table for form XML as an id plus an ordered list of columns, each with a uid, a
 * field type and a size. Columns are added through XmlDataTableColumns.Add, which gives an
 * alphanumeric column with no size a default of 254. The list is reachable only from inside the
 * assembly, through GetColumns.
 */
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlDataTableColumn
    {
        public XmlDataTableColumn(string uid, BoFieldsType type, int size)
        {
            this.Uid = uid;
            this.Type = type;
            this.Size = size;
        }

        public string Uid { get; private set; }
        public BoFieldsType Type { get; private set; }
        public int Size { get; private set; }
    }

    public class XmlDataTable
    {
        public XmlDataTable(string uniqueId)
        {
            this.Columns = new XmlDataTableColumns();
            this.UniqueId = uniqueId;
        }

        /// <summary>
        /// Getter-only, so each table keeps the column list created in its constructor.
        /// </summary>
        public XmlDataTableColumns Columns { get; }
        public string UniqueId { get; private set; }
    }

    public class XmlDataTableColumns
    {
        private readonly List<XmlDataTableColumn> _columns;

        internal XmlDataTableColumns()
        {
            _columns = new List<XmlDataTableColumn>();
        }

        public void Add(string uid, BoFieldsType type, int size = 0)
        {
            // Add("Code", ft_AlphaNumeric) gets size 254; an explicit size is kept, and other
            // types keep 0. Duplicate uids are not checked.
            if (type == BoFieldsType.ft_AlphaNumeric && size == 0)
            {
                size = 254;
            }
            _columns.Add(new XmlDataTableColumn(uid, type, size));
        }

        internal List<XmlDataTableColumn> GetColumns()
        {
            // Returns the live list, so changes made through it change the table's columns.
            return _columns;
        }
    }
}
