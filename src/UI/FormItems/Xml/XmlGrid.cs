/*
 * Builds the XML for a grid item, defaulting to no selection, normal layout and tab order 0. Two
 * constructors also set size, selection mode and the data table, and one of them also places the
 * grid on a single pane. GetAsXml writes selection mode and layout as enum numbers, the tab order
 * and, if a data table is attached, its id. The empty-content specific element then replaces
 * $SPECIFIC$ in the base XML.
 */
using System;
using SAPbouiCOM;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    public class XmlGrid : XmlItem
    {
        public XmlGrid(string uniqueId) : base(BoFormItemTypes.it_GRID, uniqueId)
        {
            SelectionMode = BoMatrixSelect.ms_None;
            Layout = BoMatrixLayoutType.lt_Normal;
            TabOrder = 0;
        }

        public XmlGrid(string uniqueId, XmlDataTable dataTable, int width, int height, BoMatrixSelect selectionMode) : this(uniqueId)
        {
            Width = width;
            Height = height;
            SelectionMode = selectionMode;
            DataTable = dataTable;
        }

        /// <summary>
        /// Repeats the assignments of the constructor above instead of chaining to it, and also
        /// sets FromPane and ToPane to one level.
        /// </summary>
        public XmlGrid(int panelevel, string uniqueId, XmlDataTable dataTable, int width, int height, BoMatrixSelect selectionMode) : this(uniqueId)
        {
            FromPane = panelevel;
            ToPane = panelevel;
            Width = width;
            Height = height;
            SelectionMode = selectionMode;
            DataTable = dataTable;
        }

        public BoMatrixSelect SelectionMode { get; set; }

        public BoMatrixLayoutType Layout { get; set; }

        public int TabOrder { get; set; }

        public XmlDataTable DataTable { get; set; }

        public override string GetAsXml()
        {
            StringBuilder xml = new StringBuilder();

            xml.Append("<specific ");
            // Writes the enum's numeric value, not its name.
            xml.AppendFormat("SelectionMode=\"{0}\" ", Convert.ToInt32(SelectionMode));
            xml.AppendFormat("layout=\"{0}\" ", Convert.ToInt32(Layout));
            xml.AppendFormat("TabOrder=\"{0}\" ", TabOrder);
            if (DataTable != null)
            {
                // Only the table id is written; the table's columns are not part of this element.
                xml.AppendFormat("DataTable=\"{0}\" ", DataTable.UniqueId);
            }

            xml.Append(">");
                      
            xml.Append("</specific>");

            return GetBaseXml().Replace("$SPECIFIC$", xml.ToString());
        }
    }
}
