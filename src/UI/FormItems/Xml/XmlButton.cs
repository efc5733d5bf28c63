/*
 * Produces the form-item XML for a button. GetAsXml builds a `specific` element and splices it
 * into the shared item XML from GetBaseXml in place of the `$SPECIFIC$` marker. That element holds
 * either an escaped caption or an image value, chosen by ButtonType, plus an optional
 * choose-from-list reference. The constructors chain, so the pane overload also gets the caption,
 * width and height.
 */
using System;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public class XmlButton : XmlItem
    {
        public XmlButton(string uniqueId, string caption) : base(BoFormItemTypes.it_BUTTON, uniqueId)
        {
            Caption = caption;
        }

        public XmlButton(string uniqueId, string caption, int width, int height) : this(uniqueId,caption)
        {
            this.Width = width;
            this.Height = height;
        }

        public XmlButton(int panelevel, string uniqueId, string caption, int width, int height) : this(uniqueId, caption, width, height)
        {
            // FromPane and ToPane get the same value, so the button is limited to that single
            // pane.
            FromPane = panelevel;
            ToPane = panelevel;
        }

        public string Caption { get; set; }
        public BoButtonTypes ButtonType { get; set; }
        public string Image { get; set; }
        public string ChooseFromListUid { get; set; }

        public override string GetAsXml()
        {
            var sb = new StringBuilder();

            sb.Append("<specific ");
            // Only caption and image buttons are supported here. Any other ButtonType value makes
            // GetAsXml throw before any XML is returned.
            switch (ButtonType)
            {
                case BoButtonTypes.bt_Caption:
                    sb.AppendFormat("caption=\"{0}\" ", TransformIllegalXmlChars(Caption));
                    break;
                case BoButtonTypes.bt_Image:
                    // The image value is written exactly as given, with no character escaping.
                    sb.AppendFormat("image=\"{0}\" ", Image);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The attribute is left out entirely when no choose-from-list uid is set.
            if (!string.IsNullOrEmpty(ChooseFromListUid))
            {
                sb.AppendFormat("ChooseFromListUID=\"{0}\" ", ChooseFromListUid);
            }

            sb.Append("/>");

            string xml = base.GetBaseXml().Replace("$SPECIFIC$", sb.ToString());

            return xml;
        }
    }
}
