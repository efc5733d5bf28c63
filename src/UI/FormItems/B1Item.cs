/*
 * Wraps one SAP Business One UI item together with the B1Form that owns it, so add-on code can
 * read and change the item's layout, colours, state and value through one object. Most members
 * pass straight through to the COM Item. UniqueID and Type are read from it once and then cached.
 * The placement helpers compute Left and Top from a second item, which the string overloads look
 * up by uid through the owning form. Hiding or disabling the focused item first moves focus to an
 * off-screen dummy field on the form. MoveOffScreen uses a counter shared by all instances.
 */
using System;
using System.Drawing;
using System.Threading;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.Enviroment;
using B1Form = SBO.UI.B1Form;

namespace SBO.UI.FormItems
{
    public class B1Item
    {
        /// <summary>
        /// Default gaps, in form units, used by the Place overloads that take no spacing argument.
        /// </summary>
        private const int DefaultRightToHorizontalSpacing = 15;
        private const int DefaultLeftToHorizontalSpacing = 3;
        private const int DefaultAboveVerticalSpacing = 1;
        private const int DefaultBelowVerticalSpacing = 1;

        private readonly Item _innerItem;
        private readonly B1Form _innerForm;
        /// <summary>
        /// Filled on the first read of UniqueID or Type; later reads do not touch the COM item.
        /// </summary>
        private String _cachedUniqueId;
        private BoFormItemTypes? _cachedType;


        public B1Item(Item innerItem, B1Form innerForm)
        {
            _innerItem = innerItem;
            _innerForm = innerForm;
        }

        public Item InnerItem
        {
            get { return _innerItem; }
        }

        public B1Form InnerForm
        {
            get { return _innerForm; }
        }

        public String UniqueID
        {
            // The first call reads the uid from the COM item and stores it. A uid of null would be
            // read again on each call.
            get { return _cachedUniqueId ?? (_cachedUniqueId = _innerItem.UniqueID); }
        }

        #region Item properties shared by all items

        public Int32 FromPane
        {
            get { return _innerItem.FromPane; }
            set { _innerItem.FromPane = value; }
        }

        public Int32 ToPane
        {
            get { return _innerItem.ToPane; }
            set { _innerItem.ToPane = value; }
        }

        public Boolean AffectsFormMode
        {
            get { return _innerItem.AffectsFormMode; }
            set { _innerItem.AffectsFormMode = value; }
        }

        public Int32 BackColor
        {
            get { return _innerItem.BackColor; }
            set { _innerItem.BackColor = value; }
        }

        public Color BackColorEx
        {
            // Converts the item's OLE colour integer to a System.Drawing.Color; the setter
            // converts it back, so both views share one stored value.
            get { return ColorTranslator.FromOle(_innerItem.BackColor); }
            set { _innerItem.BackColor = ColorTranslator.ToOle(value); }
        }

        public Int32 ForeColor
        {
            get { return _innerItem.ForeColor; }
            set { _innerItem.ForeColor = value; }
        }

        public Color ForeColorEx
        {
            get { return ColorTranslator.FromOle(_innerItem.ForeColor); }
            set { _innerItem.ForeColor = ColorTranslator.ToOle(value); }
        }

        public String Description
        {
            get { return _innerItem.Description; }
            set { _innerItem.Description = value; }
        }

        public Int32 Left
        {
            get { return _innerItem.Left; }
            set { _innerItem.Left = value; }
        }

        public Int32 Top
        {
            get { return _innerItem.Top; }
            set { _innerItem.Top = value; }
        }

        public Int32 Height
        {
            get { return _innerItem.Height; }
            set { _innerItem.Height = value; }
        }

        public Int32 Width
        {
            get { return _innerItem.Width; }
            set { _innerItem.Width = value; }
        }

        public Boolean Visible
        {
            get { return _innerItem.Visible; }
            set
            {
                try
                {
                    // Runs only when hiding a focused item on the selected form: focus moves to
                    // the off-screen dummy field before the item is hidden.
                    if (!value && _innerForm.Selected &&
                        _innerForm.ActiveItem == _innerItem.UniqueID)
                    {
                        _innerForm.FocusOffScreenDummyField();
                    }
                }
                catch { }
                _innerItem.Visible = value;
            }
        }

        public Boolean Enabled
        {
            get { return _innerItem.Enabled; }
            set
            {
                try
                {
                    // Same focus hand-off as in Visible, applied before the item is disabled.
                    if (!value && _innerForm.Selected &&
                        _innerForm.ActiveItem == _innerItem.UniqueID)
                    {
                        _innerForm.FocusOffScreenDummyField();
                    }
                }
                catch { }
                _innerItem.Enabled = value;
            }
        }

        public Boolean RightJustified
        {
            get { return _innerItem.RightJustified; }
            set { _innerItem.RightJustified = value; }
        }


        #endregion

        #region Methods shared by all items

        /// <summary>
        /// Shifts the item by relative offsets: Left 100 with rightMove -20 gives 80. Negative
        /// values move it left or up.
        /// </summary>
        public void Move(Int32 rightMove, Int32 topMove)
        {
            _innerItem.Left += rightMove;
            _innerItem.Top += topMove;
        }

        /// <summary>
        /// Focus is given by clicking the item, so it gets the same retries as Click.
        /// </summary>
        public void Focus()
        {
            Click();
        }

        /// <summary>
        /// Tries the click up to three times with a 10 ms pause before each retry. If the third
        /// attempt throws, the exception reaches the caller.
        /// </summary>
        public void Click()
        {
            try
            {
                _innerItem.Click();
            }
            catch
            {
                try
                {
                    Thread.Sleep(10);
                    _innerItem.Click();
                }
                catch
                {
                    Thread.Sleep(10);
                    _innerItem.Click();
                }
            }
        }

        /// <summary>
        /// Same three-attempt retry as Click(), sending a double or a regular click depending on
        /// doubleClick.
        /// </summary>
        public void Click(Boolean doubleClick)
        {
            try
            {
                _innerItem.Click(doubleClick ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
            }
            catch
            {
                try
                {
                    Thread.Sleep(10);
                    _innerItem.Click(doubleClick ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
                }
                catch
                {
                    Thread.Sleep(10);
                    _innerItem.Click(doubleClick ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular);
                }
            }
        }

        public void Refresh()
        {
            _innerItem.Refresh();
        }

        public void Update()
        {
            _innerItem.Update();
        }

        /// <summary>
        /// Shows the item on every pane from fromPanelevel to toPanelevel.
        /// </summary>
        public void Panelevel(int fromPanelevel, int toPanelevel)
        {
            _innerItem.ToPane = toPanelevel;
            _innerItem.FromPane = fromPanelevel;
        }

        /// <summary>
        /// Limits the item to a single pane by setting both ends of the range to the same value.
        /// </summary>
        public void Panelevel(int panelevel)
        {
            _innerItem.ToPane = panelevel;
            _innerItem.FromPane = panelevel;
        }

        /// <summary>
        /// Grows or shrinks the item by relative amounts. Width 100 with extraWidth -30 gives 70.
        /// </summary>
        public void ResizeDynamic(int extraWidth, int extraHeight)
        {
            _innerItem.Width += extraWidth;
            _innerItem.Height += extraHeight;
        }

        public void ResizeAbsolute(int width, int height)
        {
            _innerItem.Width = width;
            _innerItem.Height = height;
        }

        public void PlaceBelow(string baseItemUid, int spacing)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceBelow(baseItem, spacing);
        }

        public void PlaceBelow(string baseItemUid)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceBelow(baseItem);
        }

        /// <summary>
        /// Aligns left edges and puts this item's top spacing units under the base item's bottom
        /// edge.
        /// </summary>
        public void PlaceBelow(B1Item baseItem, int spacing)
        {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top + baseItem.Height + spacing;
        }

        public void PlaceBelow(B1Item baseItem)
        {
            _innerItem.Left = baseItem.Left;
            // Example: base Top 50 and Height 14 give Top 50 + 14 + 1 = 65.
            _innerItem.Top = baseItem.Top + baseItem.Height + DefaultBelowVerticalSpacing;
        }

        [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. "+
                  "Check your GUI to see that it still works. (Ask TBN for more information.)")]
        public void PlaceAbove(string baseItemUid, int spacing)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceAbove(baseItem, spacing);
        }

        [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. " +
                  "Check your GUI to see that it still works. (Ask TBN for more information.)")]
        public void PlaceAbove(string baseItemUid)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceAbove(baseItem);
        }

        [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. " +
                  "Check your GUI to see that it still works. (Ask TBN or LK for more information.)")]
        public void PlaceAbove(B1Item baseItem, int spacing)
        {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top - baseItem.Height - spacing;
        }

        [Obsolete("WARNING: This method is faulty and the Ex-version should be used instead. " +
                  "Check your GUI to see that it still works. (Ask TBN or LK for more information.)")]
        public void PlaceAbove(B1Item baseItem)
        {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top - baseItem.Height - DefaultAboveVerticalSpacing;
        }

        public void PlaceAboveEx(string baseItemUid, int spacing)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceAboveEx(baseItem, spacing);
        }

        public void PlaceAboveEx(string baseItemUid)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceAboveEx(baseItem);
        }

        /// <summary>
        /// Aligns left edges and puts this item's bottom edge spacing units above the base item's
        /// top, using this item's own height.
        /// </summary>
        public void PlaceAboveEx(B1Item baseItem, int spacing)
        {
            _innerItem.Left = baseItem.Left;
            _innerItem.Top = baseItem.Top - _innerItem.Height - spacing;
        }

        public void PlaceAboveEx(B1Item baseItem)
        {
            _innerItem.Left = baseItem.Left;
            // Example: base Top 100 and this item's Height 20 give Top 100 - 20 - 1 = 79.
            _innerItem.Top = baseItem.Top - _innerItem.Height - DefaultAboveVerticalSpacing;
        }

        public void PlaceRightTo(string baseItemUid, int spacing)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceRightTo(baseItem, spacing);
        }

        public void PlaceRightTo(string baseItemUid)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceRightTo(baseItem);
        }

        public void PlaceRightTo(B1Item baseItem, int spacing)
        {
            // The left edge goes spacing units past the base item's right edge, with tops aligned.
            _innerItem.Left = baseItem.Left + baseItem.Width + spacing;
            _innerItem.Top = baseItem.Top;
        }

        public void PlaceRightTo(B1Item baseItem)
        {
            // Example: base Left 10 and Width 80 give Left 10 + 80 + 15 = 105.
            _innerItem.Left = baseItem.Left + baseItem.Width + DefaultRightToHorizontalSpacing;
            _innerItem.Top = baseItem.Top;
        }

        public void PlaceLeftTo(string baseItemUid, int spacing)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceLeftTo(baseItem, spacing);
        }

        public void PlaceLeftTo(string baseItemUid)
        {
            var baseItem = _innerForm.GetItem(baseItemUid);
            PlaceLeftTo(baseItem);
        }

        public void PlaceLeftTo(B1Item baseItem, int spacing)
        {
            // Uses this item's own width, so its right edge ends spacing units before the base
            // item's left edge.
            _innerItem.Left = baseItem.Left - _innerItem.Width - spacing;
            _innerItem.Top = baseItem.Top;
        }

        public void PlaceLeftTo(B1Item baseItem)
        {
            // Example: base Left 200 and this item's Width 60 give Left 200 - 60 - 3 = 137.
            _innerItem.Left = baseItem.Left - _innerItem.Width - DefaultLeftToHorizontalSpacing;
            _innerItem.Top = baseItem.Top;
        }

        /// <summary>
        /// Lets the form manage whether the item can be edited in the given form mode, as opposed
        /// to setting Enabled once directly.
        /// </summary>
        public void SetEnabledStatus(BoAutoFormMode mode, bool isEnabled)
        {
            BoModeVisualBehavior option = isEnabled
                                            ? BoModeVisualBehavior.mvb_True
                                            : BoModeVisualBehavior.mvb_False;
            // The mode enum is cast to int and passed as the mode argument of
            // SetAutoManagedAttribute.
            _innerItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, (int)mode, option);
        }

        /// <summary>
        /// Same as SetEnabledStatus, but sets the auto-managed visible attribute for the mode.
        /// </summary>
        public void SetVisibility(BoAutoFormMode mode, bool isVisible)
        {
            BoModeVisualBehavior option = isVisible
                                            ? BoModeVisualBehavior.mvb_True
                                            : BoModeVisualBehavior.mvb_False;
            _innerItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Visible, (int)mode, option);
        }

        /// <summary>
        /// Reads the item's text-like value by its type. Edit fields give their Value. Buttons,
        /// static texts, folders, check boxes, option buttons and button combos give their Caption.
        /// Pictures give their Picture path. Combo boxes give the selected Value.
        /// </summary>
        public String ItemValue
        {
            get
            {
                switch (_innerItem.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                        return ((EditText)_innerItem.Specific).Value;
                    case BoFormItemTypes.it_EXTEDIT:
                        return ((EditText)_innerItem.Specific).Value;
                    case BoFormItemTypes.it_BUTTON:
                        return ((Button)_innerItem.Specific).Caption;
                    case BoFormItemTypes.it_STATIC:
                        return ((StaticText)_innerItem.Specific).Caption;
                    case BoFormItemTypes.it_COMBO_BOX:
                        // A combo box with nothing selected gives an empty string instead of
                        // throwing.
                        return ((ComboBox)_innerItem.Specific)?.Selected?.Value ?? string.Empty;
                    case BoFormItemTypes.it_FOLDER:
                        return ((Folder)_innerItem.Specific).Caption;
                    case BoFormItemTypes.it_CHECK_BOX:
                        return ((CheckBox)_innerItem.Specific).Caption;
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        return ((OptionBtn)_innerItem.Specific).Caption;
                    case BoFormItemTypes.it_PICTURE:
                        return ((PictureBox)_innerItem.Specific).Picture;
                    case BoFormItemTypes.it_PANE_COMBO_BOX:
                        return ((PaneComboBox)_innerItem.Specific).Selected.Value;
                    case BoFormItemTypes.it_BUTTON_COMBO:
                        return ((ButtonCombo)_innerItem.Specific).Caption;
                    default:
                        // Any other item type, such as a matrix, throws.
                        throw new Exception(string.Format("The Item you get ({0}) can't return a string value", _innerItem.Type));
                }
            }

            // Accepts fewer types than the getter. Pane combo boxes and button combos fall to the
            // default branch and throw.
            set
            {
                switch (_innerItem.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                        ((EditText)InnerItem.Specific).Value = value;
                        break;

                    case BoFormItemTypes.it_BUTTON:
                        ((Button)InnerItem.Specific).Caption = value;
                        break;

                    case BoFormItemTypes.it_STATIC:
                        ((StaticText)InnerItem.Specific).Caption = value;
                        break;

                    case BoFormItemTypes.it_CHECK_BOX:
                        ((CheckBox)InnerItem.Specific).Caption = value;
                        break;

                    case BoFormItemTypes.it_FOLDER:
                        ((Folder)InnerItem.Specific).Caption = value;
                        break;

                    case BoFormItemTypes.it_OPTION_BUTTON:
                        ((OptionBtn)InnerItem.Specific).Caption = value;
                        break;

                    case BoFormItemTypes.it_PICTURE:
                        ((PictureBox)InnerItem.Specific).Picture = value;
                        break;

                    case BoFormItemTypes.it_COMBO_BOX:
                        ((ComboBox)InnerItem.Specific).Select(value, BoSearchKey.psk_ByValue);
                        break;

                    case BoFormItemTypes.it_EXTEDIT:
                        ((EditText)InnerItem.Specific).Value = value;
                        break;

                    default:
                        throw new Exception(String.Format("The Item you set ({0}) with value '{1}' can't receive a string value", _innerItem.Type, value));
                }
            }
        }

        public void LinkTo(B1Item linkItem)
        {
            // Stores the other item's uid as this item's LinkTo target.
            InnerItem.LinkTo = linkItem.UniqueID;
        }

        public void LinkTo(String linkItemUid)
        {
            InnerItem.LinkTo = linkItemUid;
        }

        /// <summary>
        /// The item type is read from the COM item only on the first call. Later calls return the
        /// cached value.
        /// </summary>
        public BoFormItemTypes Type
        {
            get
            {
                if (_cachedType != null)
                    return (BoFormItemTypes)_cachedType;

                _cachedType = _innerItem.Type;
                return (BoFormItemTypes)_cachedType;
            }
        }

        /// <summary>
        /// Converts the raw TextStyle integer to the enum. Any value not listed, including a
        /// combination not shown here, is read as plain text.
        /// </summary>
        public BoTextStyle TextStyle
        {
            get
            {
                switch (_innerItem.TextStyle)
                {
                    case 0:
                        return BoTextStyle.tsPlainText;
                    case 1:
                        return BoTextStyle.tsBold;
                    case 2:
                        return BoTextStyle.tsItalic;
                    case 4:
                        return BoTextStyle.tsUnderline;
                    case 8:
                        return BoTextStyle.tsPlainText_Bold;
                    case 16:
                        return BoTextStyle.tsPlainText_Italic;
                    case 32:
                        return BoTextStyle.tsPlainText_Underline;
                    case 64:
                        return BoTextStyle.tsBold_Italic;
                    default:
                        return BoTextStyle.tsPlainText;
                }
            }

            set
            {
                // Writes the enum's integer value. A value that matches no case leaves the current
                // style unchanged.
                switch (value)
                {
                    case BoTextStyle.tsPlainText:
                        _innerItem.TextStyle = (int)BoTextStyle.tsPlainText;
                        break;
                    case BoTextStyle.tsBold:
                        _innerItem.TextStyle = (int)BoTextStyle.tsBold;
                        break;
                    case BoTextStyle.tsItalic:
                        _innerItem.TextStyle = (int)BoTextStyle.tsItalic;
                        break;
                    case BoTextStyle.tsUnderline:
                        _innerItem.TextStyle = (int)BoTextStyle.tsUnderline;
                        break;
                    case BoTextStyle.tsPlainText_Bold:
                        _innerItem.TextStyle = (int)BoTextStyle.tsPlainText_Bold;
                        break;
                    case BoTextStyle.tsPlainText_Italic:
                        _innerItem.TextStyle = (int)BoTextStyle.tsPlainText_Italic;
                        break;
                    case BoTextStyle.tsPlainText_Underline:
                        _innerItem.TextStyle = (int)BoTextStyle.tsPlainText_Underline;
                        break;
                    case BoTextStyle.tsBold_Italic:
                        _innerItem.TextStyle = (int)BoTextStyle.tsBold_Italic;
                        break;
                }
            }
        }

        public Int32 FontSize
        {
            get { return _innerItem.FontSize; }
            set { _innerItem.FontSize = value; }
        }

        #endregion

        public override string ToString()
        {
            // Example output: "UID: 10 - Customer (it_EDIT)".
            return $"UID: {UniqueID} - {Description} ({Type})";
        }
        /// <summary>
        /// Places the named link button 1 unit left of this item and 2 units lower. Item Left 100
        /// with button Width 12 gives button Left 87.
        /// </summary>
        public void LinkToLinkButton(string linkButtonItemUid)
        {
            var linkButton = InnerForm.GetItem(linkButtonItemUid);
            linkButton.Left = InnerItem.Left - linkButton.Width - 1;
            linkButton.Top = InnerItem.Top + 2;
        }

        public void LinkToLinkButton(B1Item linkButtonItem)
        {
            //if we dont adjust for this, a link button will always adjust to the right of an item, even if the combo box has changed from RTL to LTR
            linkButtonItem.Top = InnerItem.Top + 2;
            // Only in Hebrew, and only when the form is not in design notification mode, does the
            // button go right of the item. Item Left 100 and Width 80 then give button Left 181.
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew &&
                !InnerForm.CurrentlyInDesignNotificationMode)
            {
                linkButtonItem.Left = InnerItem.Left + InnerItem.Width + 1;
            }
            else
            {
                linkButtonItem.Left = InnerItem.Left - linkButtonItem.Width - 1;
            }
        }
        /// <summary>
        /// Each call puts the item at Top -5000 and Left taken from the shared counter, then moves
        /// the counter past this item's width.
        /// </summary>
        public void MoveOffScreen()
        {
            //this is used instead of hide, because once hidden, SBO may "remember" the location of the item in the form.
            Left = _offScreenNextLeft;
            Top = -5000;
            // Example: counter -5000 with Width 80 gives Left -5000, and the next item starts at
            // -4919, so off-screen items sit side by side without overlapping.
            _offScreenNextLeft += Width + 1;
        }

        /// <summary>
        /// Static, so the next free off-screen slot is shared by every B1Item, across all forms,
        /// for the life of the process. It is never reset.
        /// </summary>
        private static int _offScreenNextLeft = -5000;

        /// <summary>
        /// Scales both dimensions by the configured font size factor, rounded with Convert.ToInt32.
        /// Width 100 with factor 1.15 gives 115. Each call scales the current size again, so
        /// calling it twice scales twice.
        /// </summary>
        public void AdjustWidthAndHeightForFontSizeFactor()
        {
            Width = Convert.ToInt32(Width * ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
            Height = Convert.ToInt32(Height * ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
        }
    }
}
