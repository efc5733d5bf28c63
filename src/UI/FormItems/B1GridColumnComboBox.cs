using System.Collections.Generic;
using System.Drawing;
using SAPbouiCOM;
using SBO.Businesslogic;
using System;
using System.Globalization;
using NLog;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Wraps one drop-down column of a B1Grid and adds helpers that fill its choices from
    /// dictionaries, cutting over-long descriptions to fit.
    /// </summary>
    public class B1GridColumnComboBox
    {
        // <summary>
        // Access to the inner ComboBoxColumn object.
        // </summary>
        private readonly SAPbouiCOM.ComboBoxColumn _innerColumn;

        // <summary>
        // Unique ID cache.
        // </summary>
        private string _cachedUniqueId;

        // <summary>
        // The grid holding this column.
        // </summary>
        private readonly B1Grid _grid;

        #region Constructors

        public B1GridColumnComboBox(SAPbouiCOM.ComboBoxColumn innerColumn, B1Grid grid)
        {
            _innerColumn = innerColumn;
            _grid = grid;
        }

        #endregion

        #region Properties

        #region From IFormItem

        public int FontSize
        {
            get { return _innerColumn.FontSize; }
            set { _innerColumn.FontSize = value; }
        }

        #endregion

        #region From IGridColumn

        public string UniqueID
        {
            get { return _cachedUniqueId ?? (_cachedUniqueId = _innerColumn.UniqueID); }
        }

        #endregion

        #region From IComboBoxColumn

        public int Width
        {
            get { return _innerColumn.Width; }
            set { _innerColumn.Width = value; }
        }

        public int BackColor
        {
            get { return _innerColumn.BackColor; }
            set { _innerColumn.BackColor = value; }
        }

        public System.Drawing.Color BackColorEx
        {
            get { return System.Drawing.ColorTranslator.FromOle(_innerColumn.BackColor); }
            set { _innerColumn.BackColor = System.Drawing.ColorTranslator.ToOle(value); }
        }

        public int ForeColor
        {
            get { return _innerColumn.ForeColor; }
            set { _innerColumn.ForeColor = value; }
        }

        public System.Drawing.Color ForeColorEx
        {
            get { return System.Drawing.ColorTranslator.FromOle(_innerColumn.ForeColor); }
            set { _innerColumn.ForeColor = System.Drawing.ColorTranslator.ToOle(value); }
        }

        public string Description
        {
            get { return _innerColumn.Description; }
            set { _innerColumn.Description = value; }
        }

        public bool Visible
        {
            get { return _innerColumn.Visible; }
            set { _innerColumn.Visible = value; }
        }

        public bool Editable
        {
            get { return _innerColumn.Editable; }
            set { _innerColumn.Editable = value; }
        }

        public bool RightJustified
        {
            get { return _innerColumn.RightJustified; }
            set { _innerColumn.RightJustified = value; }
        }

        public int TextStyle
        {
            get { return _innerColumn.TextStyle; }
            set { _innerColumn.TextStyle = value; }
        }


        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }

        public string Title
        {
            get { return _innerColumn.TitleObject.Caption; }
            set { _innerColumn.TitleObject.Caption = value; }
        }

        public ColumnTitle TitleObject
        {
            get { return _innerColumn.TitleObject; }
        }

        public SAPbouiCOM.BoGridColumnType Type
        {
            get { return _innerColumn.Type; }
            set { _innerColumn.Type = value; }
        }

        public bool AffectsFormMode
        {
            get { return _innerColumn.AffectsFormMode; }
            set { _innerColumn.AffectsFormMode = value; }
        }

        public B1ValidValues ValidValues
        {
            // Each read wraps the column's current choice list in a new B1ValidValues object.
            get { return new B1ValidValues(_innerColumn.ValidValues); }
        }

        /// <summary>
        /// This DisplayType is the drop-down's own display type; the column-setting display type is
        /// exposed as DisplayType2 because the name is already taken here.
        /// </summary>
        public BoComboDisplayType DisplayType
        {
            get { return _innerColumn.DisplayType; }
            set { _innerColumn.DisplayType = value; }
        }

        #endregion

        #endregion

        #region Methods

        public void SetSelectedValue(int rowIndex, B1ValidValue value)
        {
            _innerColumn.SetSelectedValue(rowIndex, value.InnerValidValue);
        }

        public B1ValidValue GetSelectedValue(int rowIndex)
        {
            return new B1ValidValue(_innerColumn.GetSelectedValue(rowIndex));
        }

        /// <summary>
        /// Sets basic B1GridColumnComboBox info.
        /// </summary>
        /// <param name="width">Column's width.</param>
        /// <param name="title">Column's Title caption.</param>
        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Sets basic B1GridColumnComboBox info.
        /// </summary>
        /// <param name="editable">Is the column editable?</param>
        /// <param name="width">Column's width.</param>
        /// <param name="title">Column's Title caption.</param>
        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Sets ValidValues based on a enum, where the valid values "value" are the enum values and the valid values "description" are the enums descriptions.
        /// </summary>
        /// <param name="validValues">A dict where key = enum value and value = enum description</param>
        public void SetValidValues(Dictionary<Enum, String> validValues)
        {
            // Without the flag, new choices are added after those already present.
            SetValidValues(validValues, false);
        }


        /// <summary>
        /// Sets ValidValues based on a enum, where the valid values "value" are the enum values and the valid values "description" are the enums descriptions.
        /// </summary>
        /// <param name="validValues">A dict where key = enum value and value = enum description</param>
        /// <param name="clearPreviousValidValues">Should the method clear the previous ValidValues </param>
        public void SetValidValues(Dictionary<Enum, String> validValues, bool clearPreviousValidValues)
        {
            // Enum keys are stored as their integer value in invariant text, e.g. a member with
            // value 3 becomes the key "3". A duplicate key throws from Dictionary.Add, and
            // Convert.ToInt32 throws for an enum value that does not fit in an int.
            Dictionary<String, String> dictionary = new Dictionary<string, string>();
            foreach (KeyValuePair<Enum, String> validValue in validValues)
            {
                string key = Convert.ToInt32(validValue.Key, CultureInfo.InvariantCulture).ToString();
                dictionary.Add(key, validValue.Value);
            }
            SetValidValues(dictionary, clearPreviousValidValues);
        }

        /// <summary>
        /// Sets ValidValues of this ComboBox.
        /// </summary>
        /// <param name="validValues">A dict where key = ValidValue value and value = ValidValue description</param>
        public void SetValidValues(Dictionary<string, string> validValues)
        {
            SetValidValues(validValues, false);
        }

        /// <summary>
        /// Sets ValidValues of this ComboBox.
        /// </summary>
        /// <param name="validValues">A dict where key = ValidValue value and value = ValidValue description</param>
        /// <param name="clearPreviousValidValues">Should the method clear the previous ValidValues </param>
        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            // Choices are added in dictionary order; clearing first is optional, so calling this
            // twice without the flag adds the same entries again.
            SAPbouiCOM.ValidValues columnValidValues = _innerColumn.ValidValues;
            if (clearPreviousValidValues)
            {
                columnValidValues.Clear();
            }

            foreach (KeyValuePair<string, string> pair in validValues)
            {
                string vValue = pair.Key;
                string vDescription = pair.Value;

                // Descriptions longer than 100 characters are cut to their first 100 characters;
                // shorter ones pass unchanged. A null description throws here.
                if (vDescription.Length > 100)
                {
                    vDescription = vDescription.Substring(0, 100);
                    // Cutting can split a character entity such as "&amp;" in two, so an
                    // unfinished trailing entity is removed after the cut.
                    vDescription = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(vDescription);
                }

                columnValidValues.Add(vValue, vDescription);
            }
        }


        /// <summary>
        /// This is to be able to call the DisplayType within the column. By this approach the compiler knows how to call the property.
        /// </summary>
        public BoColumnDisplayType DisplayType2
        {
            get { return _innerColumn.ColumnSetting.DisplayType; }
            set { _innerColumn.ColumnSetting.DisplayType = value; }
        }

        public BoColumnSumType SumType
        {
            get { return _innerColumn.ColumnSetting.SumType; }
            set { _innerColumn.ColumnSetting.SumType = value; }
        }

        public string SumValueAsString
        {
            get { return _innerColumn.ColumnSetting.SumValue; }
            set { _innerColumn.ColumnSetting.SumValue = value; }
        }

        public BoExpandType ExpandType
        {
            get { return _innerColumn.ExpandType; }
            set { _innerColumn.ExpandType = value; }
        }

        /// <summary>
        /// If the last '&amp;' comes after the last ';', or there is no ';' at all, everything from
        /// that '&amp;' on is dropped. Example: "Tom &amp;am" becomes "Tom ", while "A &amp;amp; B"
        /// is kept whole.
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            int indexOfDefectiveChars = description.LastIndexOf("&", StringComparison.Ordinal);
            if (indexOfDefectiveChars != -1)
            {
                int lastIndex = description.LastIndexOf(";", StringComparison.Ordinal);

                if (lastIndex < indexOfDefectiveChars)
                {
                    description = description.Substring(0, indexOfDefectiveChars);
                }
            }
            return description;
        }

        #endregion
    }
}
