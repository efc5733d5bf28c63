/*
 * Builds the XML for a combo-box item with optional data binding and a dictionary of valid values,
 * keyed by value with descriptions as entries. The constructors chain: the id-only one creates the
 * empty dictionary, the table and field one adds width and binding, and the pane one also sets
 * FromPane and ToPane to the same level. GetAsXml writes the tab order, the binding when an alias
 * is set, and a ValidValues add action. The result then replaces $SPECIFIC$ in the base XML.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using System.Text;

namespace SBO.UI.FormItems.Xml
{
    public class XmlComboBox : XmlItem
    {
        public XmlComboBox(string uniqueId) : base(BoFormItemTypes.it_COMBO_BOX, uniqueId)
        {
            // Starting with an empty dictionary lets GetAsXml loop without a null check; setting
            // ValidValues to null makes GetAsXml throw.
            ValidValues = new Dictionary<string, string>();
        }

        public XmlComboBox(string uniqueId, string table, string field, int width) : this(uniqueId)
        {
            Width = width;
            DataBindTable = table;
            DatabindAlias = field;
        }

        public XmlComboBox(int panelevel, string uniqueId, string table, string field, int width) : this(uniqueId, table, field, width)
        {
            FromPane = panelevel;
            // The item is shown on exactly one pane level.
            ToPane = panelevel;
        }

        public string DatabindAlias { get; set; }

        public string DataBindTable { get; set; }

        public Dictionary<string, string> ValidValues { get; set; }

        public int TabOrder { get; set; }

        /// <summary>
        /// Stores the caller's dictionary itself, not a copy, so later changes to it show up in the
        /// XML.
        /// </summary>
        public void SetValidValues(Dictionary<string, string> validValues)
        {
            ValidValues = validValues;
        }

        public override string GetAsXml()
        {
            StringBuilder xml = new StringBuilder();

            xml.Append("<specific ");
            xml.AppendFormat("TabOrder=\"{0}\" ", TabOrder);
            xml.Append(">");

            if (!string.IsNullOrEmpty(DatabindAlias))
            {
                xml.AppendFormat("<databind databound=\"1\" table=\"{0}\" alias=\"{1}\"/>", DataBindTable, DatabindAlias);
            }
            
            // The ValidValues block is written even when the dictionary is empty.
            xml.Append("<ValidValues>");
            xml.Append("<action type=\"add\">");

            foreach (KeyValuePair<string, string> validValue in ValidValues)
            {
                string key = TransformIllegalXmlChars(validValue.Key);
                string value = TransformIllegalXmlChars(validValue.Value);

                // The limit counts characters after TransformIllegalXmlChars, not in the original
                // description; keys are never shortened.
                if (value.Length > 100)
                {
                    value = value.Substring(0, 100);
                    // The cut can split an entity such as "&amp;" in the middle, so the broken
                    // entity is dropped.
                    value = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(value);
                }

                xml.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>",key, value);
            }

            xml.Append("</action>");
            xml.Append("</ValidValues>");

            xml.Append("</specific>");
            
            return GetBaseXml().Replace("$SPECIFIC$", xml.ToString());
        }

        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            // "A &am" has its last & at 2 and no ";" after it, so it becomes "A ". "x &amp; y" has
            // its ";" at 6, after the & at 2, so it stays unchanged. A bare & with no later ";" is
            // also dropped along with everything after it.
            int indexOfFirstAmpSeq = description.LastIndexOf("&");
            
            if (indexOfFirstAmpSeq != -1 && description.LastIndexOf(";") < indexOfFirstAmpSeq)
            {
                description = description.Substring(0, indexOfFirstAmpSeq);
            }
            return description;
        }
    }
}
