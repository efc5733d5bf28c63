/*
 * Produces the form-item XML for a multi-line edit item. The `specific` element carries the
 * scroll-bar setting and an optional data binding, and replaces the `$SPECIFIC$` marker in the
 * shared item XML.
 */
using System;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlTextArea : XmlItem
    {
        public XmlTextArea(string uniqueId) : base(BoFormItemTypes.it_EXTEDIT, uniqueId) { }

        #region Xml element properties
        public BoScrollBars ScrollBars { get; set; }
        public string DatabindAlias { get; set; }
        public string DataBindTable { get; set; }
        #endregion 

        public override string GetAsXml()
        {
            //Start specific element
            StringBuilder specNode = new StringBuilder();
            specNode.Append("<specific ");
            // ScrollBars is written as its integer value. An unset property yields the enum's
            // default value.
            specNode.AppendFormat("ScrollBars=\"{0}\" ", Convert.ToInt32(ScrollBars));
            specNode.Append(">");
            // The binding child appears only when an alias is set, and a null table formats as
            // empty.
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                specNode.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>",  DataBindTable, DatabindAlias);
            }
            specNode.Append("</specific>");
            //End specific element

            return base.GetBaseXml().Replace("$SPECIFIC$", specNode.ToString());
        }
    }
}
