/*
 * Produces the form-item XML for a check box. The `specific` element carries the escaped caption,
 * the form-mode flag, the checked and unchecked values and an optional data binding. It replaces
 * the `$SPECIFIC$` marker in the shared item XML.
 */
using System;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlCheckBox : XmlItem
    {
        public XmlCheckBox(string uniqueId, string caption) : base(BoFormItemTypes.it_CHECK_BOX, uniqueId)
        {
            Caption = caption;
            // Y and N are the stored values for checked and unchecked unless the caller replaces
            // them.
            ValOn = "Y";
            ValOff = "N";
        }

        #region Xml element properties
        public string Caption { get; set; }
        public string ValOn { get; set; }
        public string ValOff { get; set; }
        public string DatabindAlias { get; set; }
        public string DataBindTable { get; set; }
        #endregion 

        public override string GetAsXml()
        {
            // This overwrites any DisplayDesc the caller set, and must run before GetBaseXml reads
            // it. Every check box is therefore emitted with disp_desc="0".
            DisplayDesc = false;
            //Start specific element
            StringBuilder specNode = new StringBuilder();
            specNode.Append("<specific ");
            specNode.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            specNode.AppendFormat("AffectsFormMode=\"{0}\" ", AffectsFormMode  ? 1 : 0);
            // ValOn and ValOff are escaped, so neither may be null when GetAsXml runs.
            specNode.AppendFormat("val_on=\"{0}\" ", TransformIllegalXmlChars(ValOn));
            specNode.AppendFormat("val_off=\"{0}\" ", TransformIllegalXmlChars(ValOff));
            specNode.Append(">");
            // The binding is emitted only when an alias is set. A null table then formats as an
            // empty table attribute.
            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                specNode.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable,DatabindAlias);
            }
            specNode.Append("</specific>");
            //End specific element

            return base.GetBaseXml().Replace("$SPECIFIC$", specNode.ToString());
        }


    }
}
