/*
 * Builds the XML for a matrix item. GetAsXml writes selection mode, layout and tab order, then one
 * column element for each entry in Columns.MatrixColumnCollection. Each column carries flags as
 * "1"/"0", text fields escaped through SecurityElement.Escape and a databind child. It also gets a
 * ValidValues block when it has entries and an ExtendedObject with the linked object's number.
 * Both constructors set the same defaults; the obsolete one takes the item type from the caller.
 */
using SAPbouiCOM;
using System;
using System.Security;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    public class XmlMatrix: XmlItem
    {
        [Obsolete("Use the version that does not ask for a type (Incorrect design to ask for it)")]
        public XmlMatrix(BoFormItemTypes type, string uniqueId) : base(type, uniqueId)
        {
            SelectionMode = BoMatrixSelect.ms_None;
            Layout = BoMatrixLayoutType.lt_Normal;
            TabOrder = 0;
        }

        /// <summary>
        /// Fixes the type to it_MATRIX; the defaults match the obsolete constructor.
        /// </summary>
        public XmlMatrix(string uniqueId) : base(BoFormItemTypes.it_MATRIX, uniqueId)
        {
            SelectionMode = BoMatrixSelect.ms_None;
            Layout = BoMatrixLayoutType.lt_Normal;
            TabOrder = 0;
        }

        public BoMatrixSelect SelectionMode { get; set; }

        public BoMatrixLayoutType Layout { get; set; }

        public int TabOrder { get; set; }

        /// <summary>
        /// Not set by either constructor, so it must be assigned before GetAsXml, which otherwise
        /// throws NullReferenceException at the column loop.
        /// </summary>
        public XmlMatrixColumnCollection Columns { get; set; }

        public override string GetAsXml()
        {
            StringBuilder xml = new StringBuilder();

            xml.Append("<specific ");
            xml.AppendFormat("SelectionMode=\"{0}\" ", Convert.ToInt32(SelectionMode));
            xml.AppendFormat("layout=\"{0}\" ", Convert.ToInt32(Layout));
            xml.AppendFormat("TabOrder=\"{0}\" ", TabOrder);
            xml.Append(">");

            xml.AppendFormat("<columns>");
            xml.AppendFormat("<action type=\"add\">");
            // Only the column type and link are written as numbers. Title, description, ValOn,
            // ValOff and valid values are written as XML-escaped text.
            foreach (XmlMatrixColumn column in Columns.MatrixColumnCollection)
            {
                xml.AppendFormat("<column ");
                // The uid is written as given, without escaping.
                xml.AppendFormat("uid=\"{0}\" ", column.Uid);
                // The column's item type is written as its enum number.
                xml.AppendFormat("type=\"{0}\" ", Convert.ToInt32(column.Type));
                // SecurityElement.Escape turns <, >, &, " and ' into entities; a null title comes
                // back null and is written as an empty attribute.
                xml.AppendFormat("title=\"{0}\" ", SecurityElement.Escape(column.Title));
                xml.AppendFormat("description=\"{0}\" ", SecurityElement.Escape(column.Description));
                xml.AppendFormat("visible=\"{0}\" ", (column.Visible) ? "1" : "0");
                xml.AppendFormat("AffectsFormMode=\"{0}\" ", (column.AffectsFormMode) ? "1" : "0");
                // Width is written as a plain integer.
                xml.AppendFormat("width=\"{0}\" ", column.Width);
                xml.AppendFormat("disp_desc=\"{0}\" ", (column.DisplayDesc) ? "1" : "0");
                xml.AppendFormat("editable=\"{0}\" ", (column.Editable) ? "1" : "0");
                xml.AppendFormat("right_just=\"{0}\" ", (column.RightJustified) ? "1" : "0");
                xml.AppendFormat("val_on=\"{0}\" ", SecurityElement.Escape(column.ValOn));
                xml.AppendFormat("val_off=\"{0}\" ", SecurityElement.Escape(column.ValOff));
                xml.AppendFormat("> ");
                // DataBind must not be null; the column constructor gives an unbound binding with
                // empty table and field. Table and field are not escaped.
                xml.AppendFormat("<databind databound=\"{0}\" table=\"{1}\" alias=\"{2}\"/> ", (column.DataBind.DataBound) ? "1" : "0", column.DataBind.TableName, column.DataBind.Field);
                // An empty dictionary leaves out the whole ValidValues block, unlike XmlComboBox,
                // which always writes it; a null dictionary throws here.
                if (column.ValidValues.Count != 0)
                {
                    xml.AppendFormat("<ValidValues>");
                    xml.AppendFormat("<action type=\"add\">");
                    foreach (System.Collections.Generic.KeyValuePair<string, string> validValue in column.ValidValues)
                    {
                        // Unlike XmlComboBox, descriptions are escaped but not cut to 100
                        // characters.
                        xml.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", SecurityElement.Escape(validValue.Key), SecurityElement.Escape(validValue.Value));
                    }
                    xml.AppendFormat("</action>");
                    xml.AppendFormat("</ValidValues>");
                }
                // LinkedObjectType is always written as -1, and linkedObject is the numeric value
                // of the column's BoLinkedObject.
                xml.AppendFormat("<ExtendedObject linkedObject=\"{0}\" LinkedObjectType=\"-1\"/> ", Convert.ToInt32(column.LinkedObject));
                xml.AppendFormat("</column>");
            }
            xml.AppendFormat("</action>");
            xml.AppendFormat("</columns>");
            // Closes the columns and action elements opened before the loop, so the element
            // nesting matches even with no columns.
            xml.Append("</specific>");

            return GetBaseXml().Replace("$SPECIFIC$", xml.ToString());
        }
    }
}
