/*
 * Produces the form-item XML for a static text label: an escaped caption in a self-closing
 * `specific` element replaces the `$SPECIFIC$` marker in the shared item XML. The constructors
 * chain, so the width and pane overloads still set the caption.
 */
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlStaticText : XmlItem
    {
        public XmlStaticText(string uniqueId, string caption) : base(BoFormItemTypes.it_STATIC, uniqueId)
        {
            Caption = caption;
        }

        public XmlStaticText(string uniqueId, string caption, int width) : this(uniqueId, caption)
        {
            this.Width = width;
        }

        /// <summary>
        /// Both pane bounds get the same level, which limits the label to that single pane.
        /// </summary>
        public XmlStaticText(int paneLevel, string uniqueId, string caption, int width) : this(uniqueId, caption, width)
        {
            FromPane = paneLevel;
            ToPane = paneLevel;
        }
        public XmlStaticText(int paneLevel, string uniqueId, string caption) : this(uniqueId, caption)
        {
            FromPane = paneLevel;
            ToPane = paneLevel;
        }

        public override string GetAsXml()
        {
            //Start specific element
            StringBuilder specNode = new StringBuilder();
            specNode.Append("<specific ");
            // The caption is escaped, so it must not be null by the time GetAsXml runs.
            specNode.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
            specNode.Append("/>");
            //End specific element

            return base.GetBaseXml().Replace("$SPECIFIC$", specNode.ToString());
        }

        #region Xml element properties
        public string Caption { get; set; }
        #endregion
    }
}
