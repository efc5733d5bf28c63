/*
 * Holds the layout and state shared by every form item and renders the common `item` element.
 * GetBaseXml writes all shared attributes and an optional AutoManagedAttribute block, then leaves
 * a `$SPECIFIC$` marker. Each subclass's GetAsXml replaces that marker with its own element. The
 * placement methods set Left and Top relative to another XmlItem or to an item read from a live
 * form through GetItem. They work on current values, so they must run after any Width or Height
 * change they depend on and before the XML is generated. MoveOffScreen advances a static position
 * shared by all items.
 */
using System;
using System.Drawing;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    public abstract class XmlItem
    {
        #region Constructor
        /// <summary>
        /// Defaults: 100 by 14 at 0,0 on pane 0, visible and enabled, with empty colours. All mode
        /// flags are null, so no auto-managed attributes are emitted unless set.
        /// </summary>
        protected XmlItem(BoFormItemTypes type, string uniqueId)
        {
            Type = type;
            UniqueId = uniqueId;
            AffectsFormMode = true;
            // Empty colours make GetBaseXml write forecolor 0 and backcolor -1.
            BackColor = Color.Empty;
            Description = string.Empty;
            DisplayDesc = true;
            Enabled = true;
            // -1 is written unchanged into font_size unless the caller sets another size.
            FontSize = -1;
            ForeColor = Color.Empty;
            FromPane = 0;
            Height = 14;
            Left = 0;
            LinkTo = string.Empty;
            RightJustified = false;
            TextStyle = 0;
            Top = 0;
            ToPane = 0;
            Visible = true;
            Width = 100;
            VisibleInAddMode = null;
            VisibleInFindMode = null;
            VisibleInOkMode = null;
            EditableInAddMode = null;
            EditableInFindMode = null;
            EditableInOkMode = null;
        }
        #endregion
        #region Xml element properties

        /// <summary>
        /// The six nullable mode flags mean "not set" when null; GetBaseXml uses them only if at
        /// least one of a group is set.
        /// </summary>
        public bool? VisibleInFindMode { get; set; }
        public bool? VisibleInAddMode { get; set; }
        public bool? VisibleInOkMode { get;set; }
        public bool? EditableInFindMode { get;set; }
        public bool? EditableInAddMode { get;set; }
        public bool? EditableInOkMode { get;set; }
        public bool AffectsFormMode { get; set; }
        public Color BackColor { get; set; }
        public string Description { get; set; }
        public bool DisplayDesc { get; set; }
        public bool Enabled { get; set; }
        public int FontSize { get; set; }
        public Color ForeColor { get; set; }
        public int FromPane { get; set; }
        public int Height { get; set; }
        public int Left { get; set; }
        public string LinkTo { get; set; }
        public bool RightJustified { get; set; }
        public BoTextStyle TextStyle { get; set; }
        public int Top { get; set; }
        public int ToPane { get; set; }
        public BoFormItemTypes Type { get; set; }
        public string UniqueId { get; set; }
        public bool Visible { get; set; }
        public int Width { get; set; }
        #endregion
        #region XML
        public abstract string GetAsXml();

        public string GetBaseXml()
        {
            //Start item element
            //Fixed items with tabOrder to 999. Can modified if needed

            var xmlItem = new StringBuilder();
            xmlItem.Append("<item ");
            xmlItem.AppendFormat("uid=\"{0}\" ", UniqueId);
            xmlItem.AppendFormat("type=\"{0}\" ", Convert.ToInt32(Type));
            xmlItem.AppendFormat("left=\"{0}\" ", Left);
            // tab_order is always 999 here whatever the item's properties are.
            xmlItem.AppendFormat("tab_order=\"{0}\" ", 999);
            xmlItem.AppendFormat("width=\"{0}\" ", Width);
            xmlItem.AppendFormat("top=\"{0}\" ", Top);
            xmlItem.AppendFormat("height=\"{0}\" ", Height);
            xmlItem.AppendFormat("visible=\"{0}\" ", Visible ? 1 : 0);
            xmlItem.AppendFormat("enabled=\"{0}\" ", Enabled ? 1 : 0);
            xmlItem.AppendFormat("from_pane=\"{0}\" ", FromPane);
            xmlItem.AppendFormat("to_pane=\"{0}\" ", ToPane);
            xmlItem.AppendFormat("disp_desc=\"{0}\" ", DisplayDesc ? 1 : 0);
            xmlItem.AppendFormat("right_just=\"{0}\" ", RightJustified ? 1 : 0);
            // Description is escaped, so it must not be null. LinkTo on the next line is written
            // as given.
            xmlItem.AppendFormat("description=\"{0}\" ", TransformIllegalXmlChars(Description));
            xmlItem.AppendFormat("linkto=\"{0}\" ", LinkTo);
            // ToOle gives an integer in blue-green-red order. For example, Color.Red becomes 255.
            xmlItem.AppendFormat("forecolor=\"{0}\" ", ForeColor.IsEmpty ? 0 : ColorTranslator.ToOle(ForeColor));
            xmlItem.AppendFormat("backcolor=\"{0}\" ", BackColor.IsEmpty ? -1 : ColorTranslator.ToOle(BackColor));
            xmlItem.AppendFormat("text_style=\"{0}\" ", Convert.ToInt32(TextStyle));
            xmlItem.AppendFormat("font_size=\"{0}\" ", FontSize);
            // XmlEditText searches for this exact text, `supp_zeros="0"`, to substitute its own
            // value. Changing the spacing or quoting here would silently stop that substitution.
            xmlItem.AppendFormat("supp_zeros=\"{0}\" ", 0);
            // This attribute also closes the opening `item` tag, so every attribute must be
            // appended before it.
            xmlItem.AppendFormat("AffectsFormMode = \"{0}\" > ",AffectsFormMode ? 1 :0 );

            xmlItem.Append("<AutoManagedAttribute>");
            // Unset flags in a set group default to true, then true maps to 2 and false to 0.
            // Setting only VisibleInFindMode = false gives modeAdd 2, modeFind 0, modeOk 2.
            if (VisibleInAddMode != null || VisibleInFindMode != null || VisibleInOkMode != null)
            {
                bool visibleInAddMode = VisibleInAddMode != null ? VisibleInAddMode.GetValueOrDefault() : true;
                bool visibleInFindMode = VisibleInFindMode != null ? VisibleInFindMode.GetValueOrDefault() : true;
                bool visibleInOkMode = VisibleInOkMode != null ? VisibleInOkMode.GetValueOrDefault() : true;
                xmlItem.AppendFormat("<Attribute id=\"1\" description=\"visible\" modeAdd=\"" + (visibleInAddMode ? 2 : 0) + "\" modeFind=\"" + (visibleInFindMode ? 2 : 0) + "\" modeOk=\"" +(visibleInOkMode?2:0)+ "\"/>");
            }
            // Same rule as for visibility, but under attribute id 2.
            if (EditableInAddMode != null || EditableInFindMode != null || EditableInOkMode != null)
            {
                bool editableInAddMode = EditableInAddMode != null ? EditableInAddMode.GetValueOrDefault() : true;
                bool editableInFindMode = EditableInFindMode != null ? EditableInFindMode.GetValueOrDefault() : true;
                bool editableInOkMode = EditableInOkMode != null ? EditableInOkMode.GetValueOrDefault() : true;
                xmlItem.AppendFormat("<Attribute id=\"2\" description=\"editable\" modeAdd=\"" + (editableInAddMode ? 2 : 0) + "\" modeFind=\"" + (editableInFindMode ? 2 : 0) + "\" modeOk=\""+(editableInOkMode ? 2: 0) + "\"/>");
            }
            xmlItem.Append("</AutoManagedAttribute>");

            // Every subclass must replace this marker; otherwise it stays in the XML sent to the
            // application.
            xmlItem.Append("$SPECIFIC$");
            xmlItem.Append("</item>");
            //End item element

            return xmlItem.ToString();
        }

        /// <summary>
        /// Markup characters first become `$AND$`-prefixed entity names. Only then is `&amp;`
        /// escaped, so the entities built in the first steps are not escaped twice. `a&amp;&lt;b`
        /// ends as `a&amp;amp;&amp;lt;b`. Literal `$AND$` in the input also turns into `&amp;`, and
        /// null input throws because Replace is called on it.
        /// </summary>
        protected string TransformIllegalXmlChars(string data)
        {
            return data.Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&");
        }
        #endregion
        #region Placement Methods
        /// <summary>
        /// The default gaps used by overloads without a spacing argument: 15 to the right, 3 to the
        /// left, and 1 above and below.
        /// </summary>
        private const int DefaultRightToHorizontalSpacing = 15;
        private const int DefaultLeftToHorizontalSpacing = 3;
        private const int DefaultAboveVerticalSpacing = 1;
        private const int DefaultBelowVerticalSpacing = 1;

        /// <summary>
        /// Copies the base item's left edge and starts below its bottom edge. With base Top 20,
        /// Height 14 and spacing 1, Top becomes 35.
        /// </summary>
        public void PlaceBelow(B1Form eventForm, string baseItemUid, int spacing)
        {
            var basedItemOnFormBeingLoaded = eventForm.GetItem(baseItemUid);
            Left = basedItemOnFormBeingLoaded.Left;
            Top = basedItemOnFormBeingLoaded.Top + basedItemOnFormBeingLoaded.Height + spacing;
        }

        public void PlaceBelow(B1Form eventForm, string baseItemUid)
        {
            var basedItemOnFormBeingLoaded = eventForm.GetItem(baseItemUid);
            Left = basedItemOnFormBeingLoaded.Left;
            Top = basedItemOnFormBeingLoaded.Top + basedItemOnFormBeingLoaded.Height + DefaultBelowVerticalSpacing;
        }

        public void PlaceBelow(XmlItem baseItem, int spacing)
        {
            Left = baseItem.Left;
            Top = baseItem.Top + baseItem.Height + spacing;
        }

        public void PlaceBelow(XmlItem baseItem)
        {
            Left = baseItem.Left;
            Top = baseItem.Top + baseItem.Height + DefaultBelowVerticalSpacing;
        }

        /// <summary>
        /// Uses this item's own Height, so Height must be final before the call. With base Top 50,
        /// Height 14 and spacing 1, Top becomes 35.
        /// </summary>
        public void PlaceAbove(B1Form eventForm, string baseItemUid, int spacing)
        {
            var basedItemOnFormBeingLoaded = eventForm.GetItem(baseItemUid);
            Left = basedItemOnFormBeingLoaded.Left;
            Top = basedItemOnFormBeingLoaded.Top - Height - spacing;
        }

        public void PlaceAbove(B1Form eventForm, string baseItemUid)
        {
            var basedItemOnFormBeingLoaded = eventForm.GetItem(baseItemUid);
            Left = basedItemOnFormBeingLoaded.Left;
            Top = basedItemOnFormBeingLoaded.Top - Height - DefaultAboveVerticalSpacing;
        }

        public void PlaceAbove(XmlItem baseItem, int spacing)
        {
            Left = baseItem.Left;
            Top = baseItem.Top - Height - spacing;
        }

        public void PlaceAbove(XmlItem baseItem)
        {
            Left = baseItem.Left;
            Top = baseItem.Top - Height - DefaultAboveVerticalSpacing;
        }

        /// <summary>
        /// Aligns tops and starts past the base item's right edge. With base Left 10, Width 100 and
        /// the default 15, Left becomes 125.
        /// </summary>
        public void PlaceRightTo(B1Form eventForm, string baseItemUid, int spacing)
        {
            var basedItemOnFormBeingLoaded = eventForm.GetItem(baseItemUid);
            Left = basedItemOnFormBeingLoaded.Left + basedItemOnFormBeingLoaded.Width + spacing;
            Top = basedItemOnFormBeingLoaded.Top;
        }

        public void PlaceRightTo(B1Form eventForm, string baseItemUid)
        {
            var basedItemOnFormBeingLoaded = eventForm.GetItem(baseItemUid);
            Left = basedItemOnFormBeingLoaded.Left + basedItemOnFormBeingLoaded.Width + DefaultRightToHorizontalSpacing;
            Top = basedItemOnFormBeingLoaded.Top;
        }

        public void PlaceRightTo(XmlItem baseItem, int spacing)
        {
            Left = baseItem.Left + baseItem.Width + spacing;
            Top = baseItem.Top;
        }

        public void PlaceRightTo(XmlItem baseItem)
        {
            Left = baseItem.Left + baseItem.Width + DefaultRightToHorizontalSpacing;
            Top = baseItem.Top;
        }

        /// <summary>
        /// Uses this item's own Width. With base Left 200, Width 100 and the default 3, Left
        /// becomes 97.
        /// </summary>
        public void PlaceLeftTo(B1Form eventForm, string baseItemUid, int spacing)
        {
            var basedItemOnFormBeingLoaded = eventForm.GetItem(baseItemUid);
            Left = basedItemOnFormBeingLoaded.Left - Width - spacing;
            Top = basedItemOnFormBeingLoaded.Top;
        }

        public void PlaceLeftTo(B1Form eventForm, string baseItemUid)
        {
            var basedItemOnFormBeingLoaded = eventForm.GetItem(baseItemUid);
            Left = basedItemOnFormBeingLoaded.Left - Width - DefaultLeftToHorizontalSpacing;
            Top = basedItemOnFormBeingLoaded.Top;
        }

        public void PlaceLeftTo(XmlItem baseItem, int spacing)
        {
            Left = baseItem.Left - Width - spacing;
            Top = baseItem.Top;
        }

        public void PlaceLeftTo(XmlItem baseItem)
        {
            Left = baseItem.Left - Width - DefaultLeftToHorizontalSpacing;
            Top = baseItem.Top;
        }

        /// <summary>
        /// This value is static, so every item on every form shares it, and nothing shown here
        /// resets it.
        /// </summary>
        private static int _offScreenNextLeft = -5000;

        /// <summary>
        /// Places items side by side far off the visible area. A first item of width 100 goes to
        /// -5000 and the next starts at -4899.
        /// </summary>
        public void MoveOffScreen()
        {
            Left = _offScreenNextLeft;
            Top = -5000;
            _offScreenNextLeft += Width + 1;
        }


        /// <summary>
        /// Offsets are added to the current position, so negative values move the item left or up.
        /// </summary>
        public void Move(int rightMove, int topMove)
        {
            Left += rightMove;
            Top += topMove;
        }
        #endregion
    }
}
