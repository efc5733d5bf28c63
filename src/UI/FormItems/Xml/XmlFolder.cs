/*
 * Builds the XML for a folder item. Its specific element carries only the escaped caption, while
 * GroupWithUid is held as a property.
 */
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlFolder : XmlItem
    {
        public XmlFolder(string uniqueId, string caption, string groupWithUid) : base(BoFormItemTypes.it_FOLDER, uniqueId)
        {
            Caption = caption;
            GroupWithUid = groupWithUid;
        }

        public string Caption { get; set; }

        public string GroupWithUid { get; set; }

        public override string GetAsXml()
        {
            var xml = new StringBuilder();

            xml.Append("<specific ");
            xml.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            // Self-closing, so the folder's specific element has no child elements.
            xml.Append("/>");

            return GetBaseXml().Replace("$SPECIFIC$", xml.ToString());
        }
    }
}
