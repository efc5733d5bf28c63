/*
 * Holds only a table name, set once at construction.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlDBDataSource
    {
        public string TableName { get; private set; }

        public XmlDBDataSource(string tableName)
        {
            TableName = tableName;
        }
    }
}
