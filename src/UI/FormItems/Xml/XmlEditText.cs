/*
 * Produces the form-item XML for an edit box: tab order, password flag, optional choose-from-list
 * and optional data binding go into the `specific` element. The return step also edits the shared
 * item XML. It swaps the literal `supp_zeros="0"` written by GetBaseXml for the SuppressZeros
 * value, so that replacement depends on the exact text the base class emits.
 */
using System;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    public class XmlEditText : XmlItem
    {
        public XmlEditText(string uniqueId) : base(SAPbouiCOM.BoFormItemTypes.it_EDIT, uniqueId)
        {
        }

        #region Xml element properties
        public bool SuppressZeros { get; set; }
        public string ChooseFromListUid { get; set; }
        public string ChooseFromListAlias { get; set; }
        public int TabOrder { get; set; }
        public string DatabindAlias { get; set; }
        public string DataBindTable { get; set; }
        public bool IsPassword { get; set; }
        #endregion 

        public override string GetAsXml()
        {
            //Start specific element
            StringBuilder specNode = new StringBuilder();
            specNode.Append("<specific ");
            // This TabOrder goes into the `specific` element. The item-level tab_order attribute
            // written by the base class stays fixed at 999.
            specNode.AppendFormat("TabOrder=\"{0}\" ", TabOrder);
            specNode.AppendFormat("IsPassword=\"{0}\" ", IsPassword ? "1" : "0");
            // The alias is written only together with a uid. A null alias formats as an empty
            // attribute.
            if (!string.IsNullOrEmpty(ChooseFromListUid))
            {
                specNode.AppendFormat("ChooseFromListUID=\"{0}\" ", ChooseFromListUid);
                specNode.AppendFormat("ChooseFromListAlias=\"{0}\" ", ChooseFromListAlias);
            }

            specNode.Append(">");
            // Data binding is added only when an alias is set. Otherwise the `specific` element
            // has no child.
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                specNode.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            specNode.Append("</specific>");
            //End specific element

           return base.GetBaseXml().Replace("supp_zeros=\"0\"", "supp_zeros=\"" + (SuppressZeros ? 1 : 0) + "\"")
                .Replace("$SPECIFIC$", specNode.ToString());
        }
    }
}
