/*
 * Builds the XML for a linked-button item, writing LinkedObjectType into both the linkedObject and
 * LinkedObjectType attributes of its specific element.
 */
using System;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlLinkedButton : XmlItem
    {
        public XmlLinkedButton(string uniqueId)
            : base(BoFormItemTypes.it_LINKED_BUTTON, uniqueId)
        {

        }

        public override string GetAsXml()
        {
            StringBuilder xml = new StringBuilder();

            xml.Append("<specific ");
            // The value is not escaped, and a null value gives an empty attribute because
            // AppendFormat writes null as empty text.
            xml.AppendFormat("linkedObject=\"{0}\" ", LinkedObjectType);
            xml.AppendFormat("LinkedObjectType=\"{0}\" ", LinkedObjectType);
            xml.Append("/>");

            return GetBaseXml().Replace("$SPECIFIC$", xml.ToString());
        }

        public string LinkedObjectType { get; set; }
    }
}
