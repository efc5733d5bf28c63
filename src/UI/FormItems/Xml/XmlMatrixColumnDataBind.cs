/*
 * Holds a matrix column's binding as a bound flag, table name and field. The values are set once
 * in the constructor and are read-only afterwards.
 */
namespace SBO.UI.FormItems.Xml
{
    public class XmlMatrixColumnDataBind
    {
        public XmlMatrixColumnDataBind(bool dataBound, string tableName, string field)
        {
            this.DataBound = dataBound;
            this.TableName = tableName;
            this.Field = field;
        }

        public bool DataBound { get; private set; }

        public string TableName { get; private set; }

        public string Field { get; private set; }
    }
}
