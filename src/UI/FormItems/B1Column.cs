/*
 * Wraps one SAP Business One UI matrix column together with the B1Matrix that owns it. Most
 * properties pass straight through to the COM column object. Per-row reads and writes fetch the
 * cell's control through the owning matrix and convert between typed .NET values and the strings
 * the cell holds: dates use yyyyMMdd, plain numbers use the invariant culture, and prices use the
 * company's separators. Data-source reads and writes skip the cells and use the column's DataBind:
 * a non-empty table name selects a form DB data source, otherwise the alias names a user data
 * source. Valid values are added in one batch of update XML for the whole form, and the batch
 * result is checked for error elements. Sums walk the visual rows, calling the matrix's
 * GetLineData for each row before reading the bound field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using SAPbouiCOM;
using SBO.Businesslogic;
using Column = SAPbouiCOM.Column;
using DataBind = SAPbouiCOM.DataBind;
using IMatrix = SAPbouiCOM.IMatrix;
using ValidValueSBO = SAPbouiCOM.ValidValue;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Holds no row state of its own. Apart from the cached unique ID, every member reads or writes
    /// the COM column or the owning matrix when it is called, so values always reflect the live
    /// form.
    /// </summary>
    public class B1Column
    {
        /// <summary>
        /// The COM column that every pass-through property and the valid-value and data-bind
        /// members work on directly.
        /// </summary>
        private readonly Column _innerColumn;
        /// <summary>
        /// Owning matrix wrapper. It supplies the form, the matrix UID and the cell lookups
        /// (GetCellSpecific, SetCellFocus, GetLineData) that the row-based members use.
        /// </summary>
        private readonly B1Matrix _innerMatrix;

        /// <summary>
        /// Null until UniqueID is first read, then holds that string for the life of this wrapper.
        /// </summary>
        private string _cachedUniqueId;

        /// <summary>
        /// Neither argument is checked, so a null column or matrix only fails later, when a member
        /// that uses it is called.
        /// </summary>
        public B1Column(Column innerColumn, B1Matrix innerMatrix)
        {
            _innerColumn = innerColumn;
            _innerMatrix = innerMatrix;
        }

        public Column InnerColumn => _innerColumn;

        public B1Matrix InnerMatrix => _innerMatrix;

        /// <summary>
        /// Sets the choose-from-list UID first and then the alias on the COM column; the two
        /// getters below read the same two properties back.
        /// </summary>
        public void SetChooseFromList(string uid, string alias)
        {
            _innerColumn.ChooseFromListUID = uid;
            _innerColumn.ChooseFromListAlias = alias;
        }

        public string GetChooseFromListUID()
        {
            return _innerColumn.ChooseFromListUID;
        }

        public string GetChooseFromListAlias()
        {
            return _innerColumn.ChooseFromListAlias;
        }

        /// <summary>
        /// Builds a new B1ValidValues wrapper on every read, around whatever collection the column
        /// holds at that moment.
        /// </summary>
        public B1ValidValues ValidValues => new B1ValidValues(_innerColumn.ValidValues);

        public bool Visible
        {
            get => _innerColumn.Visible;
            set => _innerColumn.Visible = value;
        }

        /// <summary>
        /// The first read asks the COM column and stores the answer. Later reads return the stored
        /// string, so a UID change on the column after that first read would not be seen here.
        /// </summary>
        public string UniqueID => _cachedUniqueId ?? (_cachedUniqueId = _innerColumn.UniqueID);

        public bool Editable
        {
            get => _innerColumn.Editable;
            set => _innerColumn.Editable = value;
        }

        /// <summary>
        /// Keeps existing valid values and only adds the new ones, because the flag passed on is
        /// false.
        /// </summary>
        public void SetValidValues(Dictionary<Enum, string> validValues)
        {
            SetValidValues(validValues, false);
        }

        /// <summary>
        /// Each enum key becomes its underlying integer written as digits, and that string is the
        /// value code, with the dictionary text as its description. For example, a member whose
        /// value is 3 becomes value "3". Two keys that share a number, such as members of different
        /// enum types, make Add throw an ArgumentException.
        /// </summary>
        public void SetValidValues(Dictionary<Enum, string> validValues, bool clearPreviousValidValues)
        {
            var newValidValues = new Dictionary<string, string>();
            foreach (var validValue in validValues)
            {
                var description = Convert.ToInt32(validValue.Key, CultureInfo.InvariantCulture).ToString();
                newValidValues.Add(description, validValue.Value);
            }

            SetValidValues(newValidValues, clearPreviousValidValues);
        }

        /// <summary>
        /// String-keyed overload that keeps existing entries, the same way the enum overload above
        /// does.
        /// </summary>
        public void SetValidValues(Dictionary<string, string> validValues)
        {
            SetValidValues(validValues, false);
        }

        /// <summary>
        /// Clearing uses the live COM collection directly, while the add step goes through batch
        /// XML that addresses the column by form, matrix and column UID. The clear therefore has to
        /// finish before the batch is loaded.
        /// </summary>
        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            var innerValidValues = _innerColumn.ValidValues;

            if (clearPreviousValidValues)
            {
                innerValidValues.Clear();
            }

            // Passes the matrix's form and both UIDs because the batch XML can only reach the
            // column through that form-item-column path.
            AddValidValuesFromXml(_innerMatrix.InnerForm, _innerMatrix.UniqueID,
                _innerColumn.UniqueID, validValues);
        }

        /// <summary>
        /// Builds a single XML batch that adds every entry, in the dictionary's enumeration order.
        /// An empty dictionary still sends an add action with no entries. Any COMException,
        /// including the one raised below for error elements, is wrapped in an ApplicationException
        /// that lists the keys. Exceptions of other types pass through unchanged.
        /// </summary>
        private static void AddValidValuesFromXml(B1Form eventForm, string itemUid, string columnUid,
            Dictionary<string, string> validValues)
        {
            try
            {
                var validValuesString = new StringBuilder();

                // For every entry in the validValues
                foreach (string validValueKey in validValues.Keys)
                {
                    // Both the value and the description are escaped, because each one ends up
                    // inside a double-quoted XML attribute.
                    var tmpValue = TransformIllegalXmlChars(validValueKey);
                    var tmpDescription = TransformIllegalXmlChars(validValues[validValueKey]);

                    // cut the valid value description to 100 chars
                    if (tmpDescription.Length > 100)
                    {
                        // The cut runs after escaping, so entity text counts toward the 100
                        // characters and can be split. Example: 98 letters followed by "&" become
                        // 98 letters plus "&amp;" (103 characters). The cut leaves 98 letters plus
                        // "&a", and the next line removes the "&a".
                        tmpDescription = tmpDescription.Substring(0, 100);
                        tmpDescription = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(tmpDescription);
                    }

                    // The strings go into the attributes as they are. The escaping above is what
                    // stops a quote or angle bracket in the text from ending the attribute early.
                    validValuesString.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", tmpValue, tmpDescription);
                }

                // Nested update actions narrow down to the one column, and only the innermost
                // ValidValues action is "add". The form, item and column UIDs are inserted without
                // escaping. The padding spaces between tags are part of the string and carry no
                // meaning.
                var xmlString =
                    "<?xml version=\"1.0\" encoding=\"utf-16\"?><Application><forms><action type=\"update\"><form uid=\"" + eventForm.UniqueID +
                    "\"><items>" +
                    "   <action type=\"update\">" +
                    "       <item uid=\"" + itemUid + "\">" +
                    "           <specific>" +
                    "           <columns>" +
                    "            <action type=\"update\"> " +
                    "             <column uid=\"" + columnUid + "\">" +
                    "              <ValidValues>" +
                    "                <action type=\"add\">" +
                    validValuesString +
                    "                </action>" +
                    "               </ValidValues>" +
                    "              </column>" +
                    "            </action>" +
                    "           </columns>" +
                    "           </specific>" +
                    "       </item>" +
                    "   </action>" +
                    "</items></form></action></forms></Application>";

                // Load the batch base request into SAP base on the search keys specified above
                var myApp = Connection.SboApplication;
                // The XML string is passed by ref, as the COM method's signature requires.
                myApp.LoadBatchActions(ref xmlString);

                // Gets the result of the XML loading. 
                // This result contains indication of whether the xml was loaded properly. If not - an exception is thrown.
                string res = myApp.GetLastBatchResults();

                // Load the XML response into the XML parser
                var resultDocument = new XmlDocument();
                // The batch result is parsed as XML. If it is not well formed, LoadXml throws an
                // XmlException, which the catch below does not handle because it only catches
                // COMException.
                resultDocument.LoadXml(res);
                // Collects every element named "error" anywhere in the result and joins their
                // outer XML into one message.
                var errorsList = resultDocument.GetElementsByTagName("error");
                if (errorsList.Count > 0)
                {
                    var errors = string.Empty;
                    for (int i = 0; i < errorsList.Count; i++)
                    {
                        var error = errorsList[i];
                        errors += error.OuterXml;
                    }
                    // Thrown as a COMException so that the catch below wraps it the same way as a
                    // failure raised by the batch call itself.
                    throw new COMException("Error working with xml: " + errors);
                }
            }
            catch (COMException e)
            {
                // Lists only the keys (the value codes), each in brackets. For example, keys "A"
                // and "B" give "[A][B]". Only the message of the caught exception is carried into
                // the new one; the caught exception is not attached as the inner exception.
                var builder = new StringBuilder();
                foreach (var value in validValues)
                {
                    builder.AppendFormat("[{0}]", value.Key);
                }

                throw new ApplicationException(
                    $"Error adding valid values to item with itemUid: {itemUid}>>{columnUid} - {e.Message}",
                    new ApplicationException("Values that was tried to be inserted: " + builder));
            }
        }

        /// <summary>
        /// Used on both values and descriptions. A null description makes the first Replace throw a
        /// NullReferenceException.
        /// </summary>
        private static string TransformIllegalXmlChars(string data)
        {
            // Escaping goes through a "$AND$" marker so the final pass can turn it into "&" after
            // the raw "&" pass has run. Without the marker, the "&" pass would re-escape the
            // entities made just before it. Example: "a<b&c" becomes "a$AND$lt;b$AND$amp;c" and
            // then "a&lt;b&amp;c". Any new replacement must run before the "$AND$" pass, and text
            // that already contains "$AND$" also turns into "&".
            return data.Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&");
        }

        /// <summary>
        /// Drops a trailing entity that the 100-character cut left incomplete: when the last
        /// "&amp;" has no ";" after it, everything from that "&amp;" onward is removed. A complete
        /// entity at the end, such as "&amp;lt;", has its ";" after the "&amp;" and is kept. Only
        /// the last "&amp;" is examined.
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            var ampersandPosition = description.LastIndexOf("&");
            if (ampersandPosition != -1 && description.LastIndexOf(";") < ampersandPosition)
            {
                description = description.Substring(0, ampersandPosition);
            }

            return description;
        }

        /// <summary>
        /// Reads and writes the caption of the column's title object; TitleObject below exposes
        /// that same object.
        /// </summary>
        public string Title
        {
            get => _innerColumn.TitleObject.Caption;
            set => _innerColumn.TitleObject.Caption = value;
        }

        /// <summary>
        /// Performs a regular click on the cell at rowIndex through the column's Cells collection.
        /// FocusWithoutInteraction instead uses the matrix's SetCellFocus.
        /// </summary>
        public void Focus(int rowIndex)
        {
            InnerColumn.Cells.Item(rowIndex).Click(BoCellClickType.ct_Regular);
        }

        /// <summary>
        /// Only delegates to Focus, so Click and Focus behave the same.
        /// </summary>
        public void Click(int rowIndex)
        {
            Focus(rowIndex);
        }

        /// <summary>
        /// Chooses the cell control by column type and reads cells through the column's Cells
        /// collection, not through the matrix lookup the newer readers use. Edit, linked-button and
        /// extended-edit cells are all read as EditText. Results are not trimmed, unlike
        /// GetValueAsString. A checkbox returns ValOn or ValOff depending on its state, and other
        /// column types throw.
        /// </summary>
        [Obsolete("Use GetValueAsXXX (Faster and more correct)")]
        public string GetValue(int rowIndex)
        {
            var x = _innerColumn.Type;
            switch (x)
            {
                case BoFormItemTypes.it_EDIT:
                    var editBox = (EditText)_innerColumn.Cells.Item(rowIndex).Specific;
                    return editBox.Value;

                case BoFormItemTypes.it_LINKED_BUTTON:
                    var linkedEditBox = (EditText)_innerColumn.Cells.Item(rowIndex).Specific;
                    return linkedEditBox.Value;

                case BoFormItemTypes.it_EXTEDIT:
                    var matrixEditBox = (EditText)_innerColumn.Cells.Item(rowIndex).Specific;
                    return matrixEditBox.Value;

                case BoFormItemTypes.it_PICTURE:
                    var pictureBox = (PictureBox)_innerColumn.Cells.Item(rowIndex).Specific;
                    return pictureBox.Picture;

                case BoFormItemTypes.it_COMBO_BOX:
                    try
                    {
                        var comboBox = (ComboBox)_innerColumn.Cells.Item(rowIndex).Specific;
                        // The bare catch turns any exception during the cast or the read of the
                        // selected entry into an empty string.
                        return comboBox.Selected.Value;
                    }
                    catch
                    {
                        return string.Empty;
                    }

                case BoFormItemTypes.it_CHECK_BOX:
                    var checkBox = (CheckBox)_innerColumn.Cells.Item(rowIndex).Specific;
                    if (!checkBox.Checked)
                    {
                        return checkBox.ValOff;
                    }
                    else
                    {
                        return checkBox.ValOn;
                    }

                default:
                    throw new Exception("The Item you get/set can't return/receive a string value");
            }
        }

        /// <summary>
        /// Every typed SetValue overload ends up here. Only a COMException is rewrapped, with the
        /// matrix, column, row and value added to its message. An InvalidCastException or the
        /// exception from the default branch propagates unchanged.
        /// </summary>
        public void SetValue(int rowIndex, string value)
        {
            try
            {
                switch (_innerColumn.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                    case BoFormItemTypes.it_LINKED_BUTTON:
                    case BoFormItemTypes.it_EXTEDIT:
                        var matrixCellTextBox = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                        matrixCellTextBox.Value = value;
                        break;
                    case BoFormItemTypes.it_PICTURE:
                        var pictureBox = (PictureBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                        pictureBox.Picture = value;
                        break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        var comboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                        // The value string is used as a search key with psk_ByValue, so it must be a
                        // value in the dropdown, not a position or description.
                        comboBox.Select(value, BoSearchKey.psk_ByValue);
                        break;
                    case BoFormItemTypes.it_CHECK_BOX:
                        var checkBox = (CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                        // The box is checked only when the value equals ValOn exactly; the
                        // comparison is case-sensitive. Any other string, including ValOff or an
                        // empty string, unchecks it.
                        checkBox.Checked = value == checkBox.ValOn;
                        break;
                    default:
                        throw new Exception("The Item you get/set can't return/receive a string value");
                }
            }
            catch (COMException e)
            {
                throw new COMException(
                    $"Error setting Matrix '{InnerMatrix.UniqueID}' - Column '{UniqueID}' - Row '{rowIndex}' with value '{value}' [Check that it is visible and active] ({e.Message})");
            }
        }

        /// <summary>
        /// The type check runs first, so linked-button and extended-edit columns are rejected here
        /// even though the string overload accepts them. A null price writes an empty string.
        /// Otherwise the price is formatted with the company's decimal and thousands separators and
        /// joined to the currency with a space, on whichever side the company setting chooses.
        /// </summary>
        public void SetValue(int rowIndex, B1Price value)
        {
            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
                throw new ApplicationException("Column is not of type EditText.");

            string newValue = string.Empty;
            if (value != null)
            {
                // Company info is fetched on every call; nothing is cached between calls.
                var companyInfo = B1CompanyInfo.GetCompanyInfo();
                var numberformatInfo = new NumberFormatInfo
                {
                    NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                    NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
                };

                if (value.Currency != null)
                {
                    // The format "{1} {0}" puts the price first and the currency after it when
                    // DisplayCurrencyOnTheRight is set; "{0} {1}" puts the currency first.
                    newValue = string.Format(
                        companyInfo.DecimalAndSeparators.DisplayCurrencyOnTheRight ? "{1} {0}" : "{0} {1}",
                        value.Currency, value.Price.ToString(numberformatInfo));
                }
                else
                {
                    newValue = value.Price.ToString(numberformatInfo);
                }
            }

            // Goes through SetValue(string), so COM failures get the row and column details added
            // to their message.
            SetValue(rowIndex, newValue);
        }

        public void SetValue(int rowIndex, DateTime value)
        {
            // Writes year, month and day as digits with no separators, which is the form
            // GetValueAsDateTime parses back. The time part is dropped.
            SetValue(rowIndex, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public void SetValue(int rowIndex, double value)
        {
            // Uses the invariant culture, not the company separators, so 2.5 is always written as
            // "2.5".
            SetValue(rowIndex, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValue(int rowIndex, decimal value)
        {
            // The decimal goes through double, so digits beyond double precision are rounded
            // before the value is written.
            SetValue(rowIndex, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetValue(int rowIndex, int value)
        {
            SetValue(rowIndex, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the string through the matrix's SetCellWithoutValidation using the column UID.
        /// The cell type is not checked, and exceptions are not rewrapped as SetValue does.
        /// </summary>
        public void SetValueWithoutValidation(int rowIndex, string value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value);
        }

        /// <summary>
        /// Unlike SetValue(B1Price), this overload has no null check, so a null price throws a
        /// NullReferenceException at value.Currency. Formatting runs before the type check, so a
        /// non-edit column still fetches company info before it throws.
        /// </summary>
        public void SetValueWithoutValidation(int rowIndex, B1Price value)
        {
            string newValue = string.Empty;
            var companyInfo = B1CompanyInfo.GetCompanyInfo();
            var numberformatInfo = new NumberFormatInfo
            {
                NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
            };

            if (value.Currency != null)
            {
                newValue = string.Format(
                    companyInfo.DecimalAndSeparators.DisplayCurrencyOnTheRight ? "{1} {0}" : "{0} {1}",
                    value.Currency, value.Price.ToString(numberformatInfo));
            }
            else
            {
                newValue = value.Price.ToString(numberformatInfo);
            }

            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
                throw new ApplicationException("Column is not of type EditText.");

            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, newValue);
        }

        public void SetValueWithoutValidation(int rowIndex, DateTime value)
        {
            // Same yyyyMMdd invariant form that SetValue(DateTime) writes.
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        public void SetValueWithoutValidation(int rowIndex, double value)
        {
            // Invariant culture, so the decimal separator is always ".", whatever the company
            // settings are.
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetValueWithoutValidation(int rowIndex, decimal value)
        {
            // Converts to double first, with the same rounding as SetValue(decimal).
            SetValueWithoutValidation(rowIndex, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetValueWithoutValidation(int rowIndex, int value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool RightJustified
        {
            get => _innerColumn.RightJustified;
            set => _innerColumn.RightJustified = value;
        }

        public int FontSize
        {
            get => _innerColumn.FontSize;
            set => _innerColumn.FontSize = value;
        }

        /// <summary>
        /// Display type lives on the column's ColumnSetting object, not on the column itself;
        /// SumType and SumValueAsString use the same object.
        /// </summary>
        public BoColumnDisplayType DisplayType
        {
            get => InnerColumn.ColumnSetting.DisplayType;
            set => InnerColumn.ColumnSetting.DisplayType = value;
        }

        public BoColumnSumType SumType
        {
            get => InnerColumn.ColumnSetting.SumType;
            set => InnerColumn.ColumnSetting.SumType = value;
        }

        /// <summary>
        /// Passes the column setting's sum text through unchanged. GetSumAsDouble and
        /// GetSumAsInteger do not use this value; they compute totals from the data source.
        /// </summary>
        public string SumValueAsString
        {
            get => InnerColumn.ColumnSetting.SumValue;
            set => InnerColumn.ColumnSetting.SumValue = value;
        }

        public BoExpandType ExpandType
        {
            get => InnerColumn.ExpandType;
            set => InnerColumn.ExpandType = value;
        }

        public string ValOff
        {
            get => _innerColumn.ValOff;
            set => _innerColumn.ValOff = value;
        }

        public int Width
        {
            get => _innerColumn.Width;
            set => _innerColumn.Width = value;
        }

        public int BackColor
        {
            get => _innerColumn.BackColor;
            set => _innerColumn.BackColor = value;
        }

        /// <summary>
        /// Converts between Color and the OLE integer the COM column stores, which holds red in the
        /// low byte. Example: Color.FromArgb(255, 0, 0) is stored as 255.
        /// </summary>
        public Color BackColorEx
        {
            get => ColorTranslator.FromOle(_innerColumn.BackColor);
            set => _innerColumn.BackColor = ColorTranslator.ToOle(value);
        }

        public int ForeColor
        {
            get => _innerColumn.ForeColor;
            set => _innerColumn.ForeColor = value;
        }

        /// <summary>
        /// Same OLE conversion as BackColorEx, applied to the foreground color.
        /// </summary>
        public Color ForeColorEx
        {
            get => ColorTranslator.FromOle(_innerColumn.ForeColor);
            set => _innerColumn.ForeColor = ColorTranslator.ToOle(value);
        }

        public string ValOn
        {
            get => _innerColumn.ValOn;
            set => _innerColumn.ValOn = value;
        }

        public string Description
        {
            get => _innerColumn.Description;
            set => _innerColumn.Description = value;
        }

        public int TextStyle
        {
            get => _innerColumn.TextStyle;
            set => _innerColumn.TextStyle = value;
        }

        public bool Selected => _innerColumn.Selected;

        public DataBind DataBind => _innerColumn.DataBind;

        public bool DisplayDesc
        {
            get => _innerColumn.DisplayDesc;
            set => _innerColumn.DisplayDesc = value;
        }

        public ColumnTitle TitleObject => _innerColumn.TitleObject;

        public BoFormItemTypes Type => _innerColumn.Type;

        public object ExtendedObject => _innerColumn.ExtendedObject;

        public bool AffectsFormMode
        {
            get => _innerColumn.AffectsFormMode;
            set => _innerColumn.AffectsFormMode = value;
        }

        public Cells Cells => _innerColumn.Cells;

        /// <summary>
        /// Writes to the column's bound data source rather than to a cell, so no row index is
        /// involved. An unbound column throws SetDatasouceValueException. A non-empty table name
        /// sends the value to that DB data source under the alias; an empty or null table name
        /// treats the alias as the name of a user data source.
        /// </summary>
        public void SetDatasourceValue(string value)
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        /// <summary>
        /// Same routing as the string overload; the user data source receives the value through
        /// ValueAsBoolean.
        /// </summary>
        public void SetDatasourceValue(bool value)
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        /// <summary>
        /// Same routing; the user data source receives the value through ValueAsDateTime.
        /// </summary>
        public void SetDatasourceValue(DateTime value)
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDateTime = value;
            }
        }

        /// <summary>
        /// Converts to double and delegates, so the value follows the double overload's routing and
        /// precision.
        /// </summary>
        public void SetDatasourceValue(decimal value)
        {
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Same routing; the user data source receives the value through ValueAsDouble.
        /// </summary>
        public void SetDatasourceValue(double value)
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDouble = value;
            }
        }

        /// <summary>
        /// Same routing; the user data source receives the value through ValueAsInteger.
        /// </summary>
        public void SetDatasourceValue(int value)
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }

        /// <summary>
        /// Reads from the same place the setters write to: the DB data source by table and alias
        /// when a table name is set, otherwise the user data source named by the alias. An unbound
        /// column throws GetDatasouceValueException.
        /// </summary>
        public string GetDataSourceValueAsString()
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsString
                : InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        /// <summary>
        /// Same routing as the string getter, returning the boolean form of the value.
        /// </summary>
        public bool GetDataSourceValueAsBoolean()
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsBoolean
                : InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        /// <summary>
        /// Same routing as the string getter, returning the integer form of the value.
        /// </summary>
        public int GetDataSourceValueAsInteger()
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsInteger
                : InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }

        /// <summary>
        /// Goes through the double getter, so the result carries only the precision a double holds.
        /// </summary>
        public decimal GetDataSourceValueAsDecimal()
        {
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same routing as the string getter, returning the double form of the value.
        /// </summary>
        public double GetDataSourceValueAsDouble()
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDouble
                : InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        /// <summary>
        /// Same routing as the string getter, returning the DateTime form of the value.
        /// </summary>
        public DateTime GetDataSourceValueAsDateTime()
        {
            var myDataBind = InnerColumn.DataBind;
            if (!myDataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var tableName = myDataBind.TableName;
            var alias = myDataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                ? InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDateTime
                : InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }

        /// <summary>
        /// Visits rows 1 through VisualRowCount (1-based). For each row it calls GetLineData and
        /// then reads the bound field, relying on that call to bring the row's values into the data
        /// source. Zero rows give 0. Example: rows holding 1.5, 2 and 0.5 sum to 4.0. Every
        /// exception, including the unbound-column one, is rethrown as a plain Exception that keeps
        /// only the message.
        /// </summary>
        public double GetSumAsDouble()
        {
            try
            {
                var retValue = 0.0;
                var columnBinding = InnerColumn.DataBind;
                var isDataBound = columnBinding.DataBound;
                var tableName = columnBinding.TableName;
                var alias = columnBinding.Alias;

                if (isDataBound)
                {
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        var dbDatasource = InnerMatrix.InnerForm.DBDatasources[tableName];
                        for (var i = 1; i <= InnerMatrix.VisualRowCount; i++)
                        {
                            InnerMatrix.GetLineData(i);
                            retValue += dbDatasource.GetValueAsDouble(alias);
                        }
                    }
                    else
                    {
                        var userDatasource = InnerMatrix.InnerForm.UserDatasources[alias];
                        for (var i = 1; i <= InnerMatrix.VisualRowCount; i++)
                        {
                            InnerMatrix.GetLineData(i);
                            retValue += userDatasource.ValueAsDouble;
                        }
                    }
                }
                else
                    throw new GetDatasouceValueException(this);

                return retValue;
            }
            catch (Exception e)
            {
                throw new Exception("Error getting column sum as double: " + e.Message);
            }
        }

        /// <summary>
        /// Goes through the double sum, so precision is limited to what a double holds.
        /// </summary>
        public decimal GetSumAsDecimal()
        {
            return Convert.ToDecimal(GetSumAsDouble(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same row walk as GetSumAsDouble but with integer reads. In C#'s default unchecked
        /// context, int addition wraps around on overflow instead of throwing. Exceptions are
        /// rewrapped as a plain Exception with only the message kept.
        /// </summary>
        public int GetSumAsInteger()
        {
            try
            {
                var retValue = 0;
                var columnBinding = InnerColumn.DataBind;
                var isDataBound = columnBinding.DataBound;
                var tableName = columnBinding.TableName;
                var alias = columnBinding.Alias;

                if (isDataBound)
                {
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        var dbDatasource = InnerMatrix.InnerForm.DBDatasources[tableName];
                        for (var i = 1; i <= InnerMatrix.VisualRowCount; i++)
                        {
                            InnerMatrix.GetLineData(i);
                            retValue += dbDatasource.GetValueAsInteger(alias);
                        }
                    }
                    else
                    {
                        var userDatasource = InnerMatrix.InnerForm.UserDatasources[alias];
                        for (var i = 1; i <= InnerMatrix.VisualRowCount; i++)
                        {
                            InnerMatrix.GetLineData(i);
                            retValue += userDatasource.ValueAsInteger;
                        }
                    }
                }
                else
                    throw new GetDatasouceValueException(this);

                return retValue;
            }
            catch (Exception e)
            {
                throw new Exception("Error getting column sum as integer: " + e.Message);
            }
        }

        /// <summary>
        /// Removes entries one at a time through the live COM collection. SetValidValues with the
        /// clear flag uses that collection's Clear instead.
        /// </summary>
        public void ClearValidValues()
        {
            var innerValidValues = InnerColumn.ValidValues;

            // The count is read once before the loop. Each removal at index 0 shifts the rest
            // down, so removing index 0 that many times empties the list; for example, 3 entries
            // take 3 removals. Removing at index i instead would skip every other entry.
            var noToLoop = innerValidValues.Count;

            for (int i = 0; i < noToLoop; i++)
            {
                // Index 0 is passed with psk_Index as the search key.
                innerValidValues.Remove(0, BoSearchKey.psk_Index);
            }
        }

        /// <summary>
        /// Reads through the matrix's cell lookup and trims every result. A combo box is read from
        /// its Value, not from Selected as in GetValue. Unsupported column types throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string GetValueAsString(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    var matrixCellTextBox = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return matrixCellTextBox.Value.Trim();
                case BoFormItemTypes.it_COMBO_BOX:
                    var matrixCellComboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return matrixCellComboBox.Value.Trim();
                case BoFormItemTypes.it_PICTURE:
                    var matrixCellPictureBox = (PictureBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return matrixCellPictureBox.Picture.Trim();
                case BoFormItemTypes.it_CHECK_BOX:
                    var checkBox = (CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    if (!checkBox.Checked)
                    {
                        return checkBox.ValOff.Trim();
                    }
                    else
                    {
                        return checkBox.ValOn.Trim();
                    }

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Edit-type and combo cells are true only for "Y" or "y", and there is no trimming, so "
        /// Y" is false. A checkbox reports its Checked state directly, without comparing ValOn.
        /// </summary>
        public bool GetValueAsBoolean(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    var matrixCellTextBox = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return matrixCellTextBox.Value.ToUpperInvariant() == "Y";
                case BoFormItemTypes.it_COMBO_BOX:
                    var matrixCellComboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return matrixCellComboBox.Value.ToUpperInvariant() == "Y";
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as an bool");
                case BoFormItemTypes.it_CHECK_BOX:
                    var checkBox = (CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return checkBox.Checked;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Empty or whitespace edit-type cells give 0; other text is parsed with the invariant
        /// culture, so "12.5" throws a FormatException. Combo cells have no empty check, so an
        /// empty value also throws a FormatException.
        /// </summary>
        public int GetValueAsInteger(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    var matrixCellTextBox = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);

                    var tmpCellValue = matrixCellTextBox.Value;
                    if (!string.IsNullOrWhiteSpace(tmpCellValue))
                        return Convert.ToInt32(tmpCellValue, CultureInfo.InvariantCulture);
                    return 0;

                case BoFormItemTypes.it_COMBO_BOX:
                    var matrixCellComboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return Convert.ToInt32(matrixCellComboBox.Value, CultureInfo.InvariantCulture);
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as an integer");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as an integer");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public decimal GetValueAsDecimal(int rowIndex)
        {
            return Convert.ToDecimal(GetValueAsDouble(rowIndex), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Empty or whitespace edit-type cells give 0. The invariant culture treats "," as a
        /// thousands separator, so a cell showing "1,5" parses as 15. Combo cells are parsed
        /// without an empty check, so an empty value throws a FormatException.
        /// </summary>
        public double GetValueAsDouble(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    var matrixCellTextBox = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);

                    var tmpCellValue = matrixCellTextBox.Value;
                    // Notice use of InvariantCulture to ensure it works with all locale settings...
                    if (!string.IsNullOrWhiteSpace(tmpCellValue))
                        return Convert.ToDouble(tmpCellValue, CultureInfo.InvariantCulture);
                    return 0;
                case BoFormItemTypes.it_COMBO_BOX:
                    var matrixCellComboBox = (ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);

                    // Notice use of InvariantCulture to ensure it works with all locale settings...
                    return Convert.ToDouble(matrixCellComboBox.Value, CultureInfo.InvariantCulture);
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as a double");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as a double");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Only an exactly empty string gives DateTime.MinValue. Whitespace or any text not in
        /// yyyyMMdd form makes ParseExact throw a FormatException. Combo box, picture and checkbox
        /// columns all throw ArgumentException.
        /// </summary>
        public DateTime GetValueAsDateTime(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    var matrixCellTextBox = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    var tmpCellValue = matrixCellTextBox.Value;
                    // Notice use of InvariantCulture to ensure it works with all local settings...
                    return tmpCellValue != string.Empty
                        ? DateTime.ParseExact(tmpCellValue, "yyyyMMdd", CultureInfo.InvariantCulture)
                        : DateTime.MinValue;
                case BoFormItemTypes.it_COMBO_BOX:
                    throw new ArgumentException("A picturebox column can't get its value as a datetime");
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as a datetime");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as a datetime");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Accepts only it_EDIT columns. Blank text returns a price with no currency and an amount
        /// of 0. Otherwise the currency code and the parentheses are stripped out, the remaining
        /// amount is parsed with the company's separators, and a parenthesised amount is made
        /// negative.
        /// </summary>
        public B1Price GetValueAsB1Price(int rowIndex)
        {
            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
                throw new ApplicationException("Column is not of type EditText.");

            var companyInfo = B1CompanyInfo.GetCompanyInfo();
            var numberformatInfo = new NumberFormatInfo
            {
                NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
            };

            var editBox = (EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);

            string priceAndCurrency = editBox.Value;
            if (string.IsNullOrWhiteSpace(priceAndCurrency))
                return new B1Price(null, 0);

            // The currency code is found in the text and stripped out. The parentheses that mark
            // negative amounts are removed too and the amount is negated, so "(12.50)" is parsed as -12.50.
            var currency = Currencies.GetCurrencyFromString(priceAndCurrency);
            // The parentheses are checked on the original text, before the lines below strip them
            // out.
            var isNegative = priceAndCurrency.Contains("(");
            priceAndCurrency = priceAndCurrency.Replace(currency.CurrencyCode, string.Empty);
            // Clean for any (-) used by SBO to indicate negative numbers.
            priceAndCurrency = priceAndCurrency.Replace("(", string.Empty);
            priceAndCurrency = priceAndCurrency.Replace(")", string.Empty);

            double price;
            try
            {
                // Example: with "," as the decimal separator and "." for thousands, the stripped
                // text "1.234,50" parses as 1234.5.
                price = Convert.ToDouble(priceAndCurrency.Trim(), numberformatInfo);
            }
            catch (FormatException)
            {
                // Only a FormatException is rewrapped; an OverflowException from the conversion
                // propagates unchanged.
                throw new ApplicationException("Error while converting " + priceAndCurrency + "to a number");
            }

            // Negates the absolute value, so an amount that already carried a minus sign stays
            // negative instead of flipping to positive.
            if (isNegative)
                price = -Math.Abs(price);

            return new B1Price(currency, price);
        }

        /// <summary>
        /// Moves focus through the matrix's SetCellFocus, which takes the row first and the column
        /// UID second, the reverse of GetCellSpecific's argument order. Focus, by contrast, clicks
        /// the cell.
        /// </summary>
        public void FocusWithoutInteraction(int rowIndex)
        {
            InnerMatrix.SetCellFocus(rowIndex, UniqueID);
        }
    }
}
