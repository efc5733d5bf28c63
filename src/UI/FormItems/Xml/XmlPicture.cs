/*
 * Produces the form-item XML for a picture. The `specific` element carries the picture value and
 * an optional data binding, and replaces the `$SPECIFIC$` marker in the shared item XML.
 */
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlPicture : XmlItem
    {
        public XmlPicture(string uniqueId) : base(BoFormItemTypes.it_PICTURE, uniqueId) { }
        #region Xml element properties
        public string DatabindAlias { get; set; }
        public string DataBindTable { get; set; }
        public string Picture { get; set; }
        #endregion
        public override string GetAsXml()
        {
            //Start specific element

            StringBuilder specNode = new StringBuilder();
            specNode.Append("<specific ");
            // Picture is written as given, without escaping; a null value formats as an empty
            // attribute.
            specNode.AppendFormat("Picture=\"{0}\" ",Picture);
            specNode.Append(">");
            // The binding child is emitted only when an alias is set, and a null table formats as
            // empty.
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                specNode.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }

            specNode.Append("</specific>");
            //End specific element

            return base.GetBaseXml().Replace("$SPECIFIC$", specNode.ToString());
        }

    }
}
