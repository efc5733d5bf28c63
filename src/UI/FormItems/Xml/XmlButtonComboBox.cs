/*
 * Builds the XML for a button-combo item. GetAsXml writes a specific element with the escaped
 * caption and, when an alias is set, a databind child. The result replaces the $SPECIFIC$ marker
 * in the base XML from GetBaseXml.
 */
using SAPbouiCOM;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    public class XmlButtonComboBox : XmlItem
    {
        public XmlButtonComboBox(string uniqueId, string caption) : base(BoFormItemTypes.it_BUTTON_COMBO, uniqueId)
        {
            Caption = caption;
        }

        public string Caption { get; set; }

        public string DatabindAlias { get; set; }

        public string DataBindTable { get; set; }

        public override string GetAsXml()
        {
            StringBuilder xml = new StringBuilder();

            xml.Append("<specific ");
            xml.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            xml.Append(">");
            
            // The binding is written only for a non-empty alias; the table is not checked, and
            // neither table nor alias passes through TransformIllegalXmlChars.
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                xml.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }

            xml.Append("</specific>");

            // GetBaseXml must contain the $SPECIFIC$ marker; without it the specific element is
            // silently left out.
            return GetBaseXml().Replace("$SPECIFIC$", xml.ToString());
        }
    }
}
