/*
 * Assembles one batch update for an existing form and sends it to the UI application. Callers
 * register DB datasources, user datasources, data tables and items, and each kind keeps its
 * insertion order. Apply renders them into a fixed template, passes the text to LoadBatchActions
 * and reads back the batch results. It throws if any error element appears there. AddItem also
 * records folder uids for the grouping action, so folders must be added through it to be grouped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlGuiGenerator
    {
        private readonly List<XmlItem> _items;
        /// <summary>
        /// Holds distinct item uids that are emitted in one group action. It is filled only from
        /// folders passed to AddItem.
        /// </summary>
        private readonly List<string> _groupItems;
        private readonly List<XmlUserDatasource> _xmlUserDatasouce;
        private readonly List<XmlDBDataSource> _xmlDbDatasouce;
        private readonly List<XmlDataTable> _xmlDataTables;
        

        public XmlGuiGenerator()
        {
            _items = new List<XmlItem>();
            _groupItems = new List<string>();
            _xmlUserDatasouce = new List<XmlUserDatasource>();
            _xmlDbDatasouce = new List<XmlDBDataSource>();
            _xmlDataTables = new List<XmlDataTable>();
        }

        /// <summary>
        /// formUid is inserted into the template as given. The form must already exist, because the
        /// template uses an update action on it.
        /// </summary>
        public void Apply(string formUid)
        {
            // Each `$...$` marker is replaced below by the matching rendered fragment. Empty
            // collections leave an empty add action in place.
            string xml =
"<?xml version=\"1.0\" encoding=\"utf-16\"?><Application>" +
  "  <forms>" +
  "    <action type=\"update\">" +
  "      <form uid=\"" + formUid + "\">" +
  "           <datasources>" +
  "               <dbdatasources><action type=\"add\">" +
  "                   $DBDATASOURCES$" +
  "               </action></dbdatasources>" +
  "               <userdatasources><action type=\"add\">" +
  "               $USERDATASOURCES$" +
  "               </action></userdatasources>" +
  "               <DataTables><action type=\"add\">" +
  "               $DATATABLES$" +
  "               </action></DataTables>" +
  "           </datasources>" +
  "           <items><action type=\"add\">" +
  "               $ITEMS$" +
  "           </action></items>" +
  "           $GROUPS$" +
  "      </form>" +
  "    </action>" +
  "  </forms>" +
"</Application>";

            var userDatasource = new StringBuilder();
            // The datasource type is written as the enum's integer value, and Length becomes the
            // size attribute.
            foreach (XmlUserDatasource xmlUserDatasource in _xmlUserDatasouce)
                userDatasource.AppendFormat("<datasource uid=\"{0}\" type=\"{1}\" size=\"{2}\"/>", xmlUserDatasource.Uid,
                    (int) xmlUserDatasource.Type, xmlUserDatasource.Length);

            var dbdatasource = new StringBuilder();
            foreach (XmlDBDataSource xmlUserDatasource in _xmlDbDatasouce)
                dbdatasource.AppendFormat("<datasource tablename=\"{0}\"/>", xmlUserDatasource.TableName);

            var datatables = new StringBuilder();
            foreach (XmlDataTable dataTable in _xmlDataTables)
            {
                datatables.AppendFormat("<DataTable Uid=\"{0}\">", dataTable.UniqueId);
                datatables.AppendFormat("<Columns>");
                // Each column's type is converted to its integer value. MaxLength comes from the
                // column's Size.
                foreach (XmlDataTableColumn col in dataTable.Columns.GetColumns())
                    datatables.AppendFormat(
                        "<Column Uid=\"" + col.Uid + "\" MaxLength=\"" + col.Size + "\" Type=\"" +
                        Convert.ToInt32(col.Type) + "\" />");
                datatables.AppendFormat("</Columns>");
                datatables.AppendFormat("</DataTable>");
            }

            var itemsxml = new StringBuilder();
            // Items are rendered in the order they were added, and each item renders its own full
            // item element.
            foreach (XmlItem item in _items)
                itemsxml.Append(item.GetAsXml());

            //ADD Xml group_items
            var groupXml = new StringBuilder();
            // The group action is always emitted, even when no folder was added and the list is
            // empty.
            groupXml.Append("<items>");
            groupXml.Append("<action type=\"group\">");
            foreach (string groupItem in _groupItems)
                groupXml.AppendFormat("<item uid=\"{0}\"/>", groupItem);
            groupXml.Append("</action>");
            groupXml.Append("</items>");

            // Replacements run one after another on the growing string. Text inserted by an
            // earlier step that itself contained a later marker would also be substituted.
            xml = xml.Replace("$DBDATASOURCES$", dbdatasource.ToString());
            xml = xml.Replace("$USERDATASOURCES$", userDatasource.ToString());
            xml = xml.Replace("$DATATABLES$", datatables.ToString());
            xml = xml.Replace("$ITEMS$", itemsxml.ToString());
            xml = xml.Replace("$GROUPS$", groupXml.ToString());

            // xml is passed by reference as the batch API requires. The batch outcome is read from
            // GetLastBatchResults rather than from a return value.
            Connection.SboApplication.LoadBatchActions(ref xml);
            var lastResult = Connection.SboApplication.GetLastBatchResults();

            var resultXmlDoc = new System.Xml.XmlDocument();
            resultXmlDoc.LoadXml(lastResult);
            // Any error element anywhere in the result document counts as a failure.
            var errors = resultXmlDoc.GetElementsByTagName("error");
            if (errors.Count > 0 )
            {

                // Each error's full markup is wrapped in brackets and concatenated. Two errors
                // give "[<error .../>][<error .../>]".
                string innerText = errors.Cast<System.Xml.XmlNode>().Aggregate(string.Empty,
                    (current, error) => current + string.Format("[{0}]", error.OuterXml));
                throw new ApplicationException("Error for last batch result: " + innerText);
            }

        }

        public void AddUserDatasource(XmlUserDatasource xmlUserDatasource)
        {
            _xmlUserDatasouce.Add(xmlUserDatasource);
        }

        public void AddDBDatasource(XmlDBDataSource xmlDbDataSource)
        {
            _xmlDbDatasouce.Add(xmlDbDataSource);
        }

        public void AddItem(XmlItem item)
        {
            _items.Add(item);

            // The exact type is compared, so a class derived from XmlFolder would be added as an
            // item but not grouped.
            if (item.GetType() == typeof(XmlFolder))
            {
                var folder = (XmlFolder)item;

                // The partner uid is added before the folder's own uid, and duplicates are
                // skipped. For example, folder B grouped with A gives [A, B]; a later folder C
                // grouped with A adds only C, giving [A, B, C].
                if (!_groupItems.Contains(folder.GroupWithUid))
                    _groupItems.Add(folder.GroupWithUid);
                if (!_groupItems.Contains(folder.UniqueId))
                    _groupItems.Add(folder.UniqueId);

            }
        }

        public void AddDataTable(XmlDataTable dataTable)
        {
            _xmlDataTables.Add(dataTable);
        }
    }
}
