/*
 * Renders a rectangle as the shared item XML with the `$SPECIFIC$` marker simply removed.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlRectangle : XmlItem
    {
        public XmlRectangle(string uniqueId) : 
            base(BoFormItemTypes.it_RECTANGLE, uniqueId) { }

        public override string GetAsXml()
        {
            return base.GetBaseXml().Replace("$SPECIFIC$", "");
        }
    }
}
