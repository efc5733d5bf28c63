/*
 * Wraps one edit-text grid column. It forwards display, title, link, picker and choose-from-list
 * settings and per-row text to the SAPbouiCOM column. It also converts the column's sum value
 * between its stored string form and numbers. Most members reach the COM object through an
 * IEditTextColumn cast of the same reference, and InnerColumn exposes the raw object for anything
 * not wrapped here. The numeric sum properties read the company's decimal and thousands separators
 * on every get and set, so text written through SumValueAsDouble is parsed back with the same
 * settings.
 */
using System;
using System.Globalization;
using SAPbouiCOM;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
    public class B1GridColumnEditText
    {
        // <summary>
        // Unique ID cache.
        // </summary>
        private string _cachedUniqueId;

        // <summary>
        // Access to the inner EditTextColumn object.
        // </summary>
        private readonly SAPbouiCOM.EditTextColumn _innerColumn;

        // <summary>
        // The grid holding this column.
        // </summary>
        private readonly B1Grid _grid;

        // <summary>
        // Access to the inner EditTextColumn object.
        // </summary>
        public SAPbouiCOM.EditTextColumn InnerColumn
        {
            get { return _innerColumn; }
        }

        #region Constructors

        /// <summary>
        /// Both arguments are stored as given. Every later member works on this column object.
        /// </summary>
        public B1GridColumnEditText(SAPbouiCOM.EditTextColumn innerColumn, B1Grid grid)
        {
            _innerColumn = innerColumn;
            _grid = grid;
        }

        #endregion

        #region Properties

        #region From IFormItem

        public int FontSize
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).FontSize; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).FontSize = value; }
        }

        #endregion

        #region From IGridColumn

        public string UniqueID
        {
            // The first read fetches the ID from the COM column and keeps it, and later reads skip
            // the call. A null ID is not kept and would be fetched again each time.
            get { return _cachedUniqueId ?? (_cachedUniqueId = ((SAPbouiCOM.IEditTextColumn)_innerColumn).UniqueID); }
        }

        #endregion

        #region From IEditTextColumn

        public int Width
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).Width; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).Width = value; }
        }

        public int BackColor
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).BackColor; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).BackColor = value; }
        }

        public int ForeColor
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).ForeColor; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).ForeColor = value; }
        }

        public System.Drawing.Color BackColorEx
        {
            // Converts between the OLE color integer and System.Drawing.Color. For example, a
            // stored 255 reads as red, and Color.Red is written back as 255.
            get { return System.Drawing.ColorTranslator.FromOle(((SAPbouiCOM.IEditTextColumn)_innerColumn).BackColor); }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).BackColor = System.Drawing.ColorTranslator.ToOle(value); }
        }

        public System.Drawing.Color ForeColorEx
        {
            get { return System.Drawing.ColorTranslator.FromOle(((SAPbouiCOM.IEditTextColumn)_innerColumn).ForeColor); }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).ForeColor = System.Drawing.ColorTranslator.ToOle(value); }
        }

        public string Description
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).Description; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).Description = value; }
        }

        public bool Visible
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).Visible; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).Visible = value; }
        }

        public bool Editable
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).Editable; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).Editable = value; }
        }

        public bool RightJustified
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).RightJustified; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).RightJustified = value; }
        }

        public int TextStyle
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).TextStyle; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).TextStyle = value; }
        }

        /// <summary>
        /// Passes the row index, double-click flag and modifier mask to the column unchanged.
        /// </summary>
        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            ((SAPbouiCOM.IEditTextColumn)_innerColumn).Click(rowIndex, doubleClick, modifiersMask);
        }

        public string Title
        {
            get { return ((SAPbouiCOM.IEditTextColumn)_innerColumn).TitleObject.Caption; }
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).TitleObject.Caption = value; }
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
            set { ((SAPbouiCOM.IEditTextColumn)_innerColumn).AffectsFormMode = value; }
        }

        public string LinkedObjectType
        {
            get { return _innerColumn.LinkedObjectType; }
            set { _innerColumn.LinkedObjectType = value; }
        }

        public void PressLink(int rowIndex)
        {
            _innerColumn.PressLink(rowIndex);
        }

        public void SetText(int rowIndex, string value)
        {
            _innerColumn.SetText(rowIndex, value);
        }

        public string GetText(int rowIndex)
        {
            return _innerColumn.GetText(rowIndex);
        }

        /// <summary>
        /// Stores the choose-from-list UID first and then the alias on the column.
        /// GetChooseFromListUID and GetChooseFromListAlias each read one of them back.
        /// </summary>
        public void SetChooseFromList(string uid, string alias)
        {
            ((SAPbouiCOM.IEditTextColumn)_innerColumn).ChooseFromListUID = uid;
            ((SAPbouiCOM.IEditTextColumn)_innerColumn).ChooseFromListAlias = alias;
        }

        public string GetChooseFromListAlias()
        {
            return ((SAPbouiCOM.IEditTextColumn)_innerColumn).ChooseFromListAlias;
        }

        public string GetChooseFromListUID()
        {
            return ((SAPbouiCOM.IEditTextColumn)_innerColumn).ChooseFromListUID;
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Sets basic B1GridColumnEditText info.
        /// </summary>
        /// <param name="width">Column's width.</param>
        /// <param name="title">Column's Title caption.</param>
        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Sets basic B1GridColumnEditText info.
        /// </summary>
        /// <param name="editable">Is the column editable?</param>
        /// <param name="width">Column's width.</param>
        /// <param name="title">Column's Title caption.</param>
        public void SetInfo(bool editable, int width, string title)
        {
            // Each assignment is a separate call to the column, made in the order editable, width,
            // then title.
            Editable = editable;
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Presses the picker button.
        /// </summary>
        public void ClickPicker(int rowIndex)
        {
            _innerColumn.ClickPicker(rowIndex);
        }

        public BoPickerType PickerType
        {
            get { return _innerColumn.PickerType; }
        }

        /// <summary>
        /// This is to be able to call the DisplayType within the column. By this approach the compiler knows how to call the property.
        /// </summary>
        public BoColumnDisplayType DisplayType
        {
            get { return InnerColumn.ColumnSetting.DisplayType; }
            set { InnerColumn.ColumnSetting.DisplayType = value; }
        }

        public BoColumnSumType SumType
        {
            get { return InnerColumn.ColumnSetting.SumType; }
            set { InnerColumn.ColumnSetting.SumType = value; }
        }

        public string SumValueAsString
        {
            get { return InnerColumn.ColumnSetting.SumValue; }
            set { InnerColumn.ColumnSetting.SumValue = value; }
        }

        /// <summary>
        /// Both directions pass through double. The value therefore uses the company-format parsing
        /// of SumValueAsDouble and keeps only double precision, not full decimal precision.
        /// </summary>
        public decimal SumValueAsDecimal
        {
            get { return Convert.ToDecimal(SumValueAsDouble, CultureInfo.InvariantCulture); }
            set { SumValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
        }

        public double SumValueAsDouble
        {
            get
            {
                // Company settings are fetched on every read, so a change to the company's
                // separators applies to the next read.
                var companyInfo = B1CompanyInfo.GetCompanyInfo();

                // The format uses the company's decimal separator and thousands separator. For
                // example, with "," as the decimal separator and "." for thousands, the text
                // "1.234,50" uses both.
                var numberFormat = new NumberFormatInfo()
                {
                    NumberDecimalDigits = companyInfo.DecimalAndSeparators.DecimalsInQueryAccuracy,
                    NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                    NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
                };
                return Convert.ToDouble(InnerColumn.ColumnSetting.SumValue, numberFormat);
            }
            set
            {
                // Fetches the same company settings as the getter, so a written value can be read
                // back by it.
                var companyInfo = B1CompanyInfo.GetCompanyInfo();

                var numberFormat = new NumberFormatInfo()
                {
                    NumberDecimalDigits = companyInfo.DecimalAndSeparators.DecimalsInQueryAccuracy,
                    NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                    NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
                };

                // ToString with only a provider uses the general format. With the example
                // separators, 1234.5 is written as "1234,5", with no group separator, and
                // NumberDecimalDigits does not round the output.
                InnerColumn.ColumnSetting.SumValue = value.ToString(numberFormat);
            }
        }

        #endregion
    }
}
