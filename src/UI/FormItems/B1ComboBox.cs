/*
 * Wraps a UI API combo box item so callers can read and change its selection, fill its list of
 * valid values, and read or write the data source field it is bound to. The specific combo box
 * object is cast from the item once and then cached. Valid values are first sent as one batch XML
 * update built by AddValidValuesFromXml, with escaped text and descriptions cut to 100 characters.
 * If that throws, the pairs are added one at a time instead. Each data source member checks the
 * binding first, then uses either the DB data source named by the bound table or the user data
 * source named by the alias.
 */
using SBO.DataAccess;
using SBO.Logging;
using SAPbouiCOM;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Runtime.InteropServices;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Uses InnerItem and InnerForm, taken from the base class, as the underlying item and the form
    /// that owns it.
    /// </summary>
    public class B1ComboBox : B1Item
    {
        #region Constructors and literature
        public B1ComboBox(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
            // Do nothing
        }
        #endregion

        #region Properties

        /// <summary>
        /// Holds the cast Specific object after the first read of InnerComboBox, and is null until
        /// then.
        /// </summary>
        private ComboBox _cachedInnerSpecific;
        /// <summary>
        /// The cast happens on first access and is reused afterwards, so later calls skip the
        /// Specific lookup. If Specific is not a ComboBox, that first access throws
        /// InvalidCastException.
        /// </summary>
        public ComboBox InnerComboBox => _cachedInnerSpecific ?? (_cachedInnerSpecific = (ComboBox)InnerItem.Specific);


        public bool Active
        {
            get => InnerComboBox.Active;
            set => InnerComboBox.Active = value;
        }

        public int TabOrder
        {
            get => InnerComboBox.TabOrder;
            set => InnerComboBox.TabOrder = value;
        }

        /// <summary>
        /// Read-only here; changing the selection goes through the Select methods.
        /// </summary>
        public string Value => InnerComboBox.Value;

        public BoExpandType ExpandType
        {
            get => InnerComboBox.ExpandType;
            set => InnerComboBox.ExpandType = value;
        }

        public string SelectedValue
        {
            get
            {
                // Any exception raised while reading the selection is swallowed. Callers get an
                // empty string both when nothing is selected and when the read fails.
                try
                {
                    return InnerComboBox.Selected != null ? InnerComboBox.Selected.Value : string.Empty;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public string SelectedDescription
        {
            get
            {
                try
                {
                    // Follows the same rule as SelectedValue: no selection and a failed read both
                    // give an empty string.
                    return InnerComboBox.Selected != null ? InnerComboBox.Selected.Description : string.Empty;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public B1ValidValue Selected
        {
            get
            {
                // Unlike SelectedValue, exceptions here are not caught. A new B1ValidValue wrapper
                // is built on each read, and null is returned when nothing is selected.
                var validValue = InnerComboBox.Selected;
                if (validValue != null)
                {
                    return new B1ValidValue(validValue);
                }

                return null;
            }
        }

        /// <summary>
        /// Each access creates a new B1ValidValues wrapper around the combo box's current
        /// collection.
        /// </summary>
        public B1ValidValues ValidValues => new B1ValidValues(InnerComboBox.ValidValues);

        /// <summary>
        /// If bindbacking is set, and ValidValues are set via XML, this will not work      
        /// </summary>
        public void Clear()
        {
            // The count is read once, and then index 0 is removed that many times. Each removal
            // shifts the rest down, so with 3 values the loop removes the entries at original
            // positions 0, 1 and 2 in turn and leaves the list empty.
            var count = InnerComboBox.ValidValues.Count;
            for (var i = 0; i < count; i++)
            {
                InnerComboBox.ValidValues.Remove(0, BoSearchKey.psk_Index);
            }
        }

        /// <exception cref="System.Exception"></exception>
        public void SelectByValue(string valueToSelect)
        {
            // Casts Specific afresh instead of going through InnerComboBox. Any failure is
            // rethrown as a plain Exception naming the value and the item's UniqueID. Only the
            // original message is carried over; the original exception is not attached as
            // InnerException.
            try
            {
                ((ComboBox)InnerItem.Specific).Select(valueToSelect, BoSearchKey.psk_ByValue);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception($"Error selecting {valueToSelect} (Value) from combobox {InnerItem.UniqueID}: {ex.Message}");
            }
        }

        public void SelectByValue(int valueToSelect)
        {
            // The integer is turned into its string form, so 5 selects the entry whose value is
            // "5".
            SelectByValue(valueToSelect.ToString());
        }

        /// <exception cref="System.Exception"></exception>
        public void SelectByIndex(int indexToSelect)
        {
            // Uses the same index scheme that Clear relies on, where index 0 is the first entry.
            // Failures are wrapped in the same way as in SelectByValue.
            try
            {
                ((ComboBox)InnerItem.Specific).Select(indexToSelect, BoSearchKey.psk_Index);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception($"Error selecting {indexToSelect} (Index) from combobox {InnerItem.UniqueID}: {ex.Message}");
            }
        }

        /// <exception cref="System.Exception"></exception>
        public void SelectByDescription(string descriptionToSelect)
        {
            // Matches on the description text rather than the value. Failures are wrapped like
            // those of the other Select methods.
            try
            {
                ((ComboBox)InnerItem.Specific).Select(descriptionToSelect, BoSearchKey.psk_ByDescription);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Error selecting " + descriptionToSelect + " (Description) from combobox " + InnerItem.UniqueID + ": " + ex.Message);
            }
        }

        public void SetValidValues(Dictionary<Enum, string> validValues)
        {
            // Keeps the existing valid values and appends the new ones after them.
            SetValidValues(validValues, false);
        }

        public void SetValidValues(Dictionary<Enum, string> validValues, bool clearPreviousValidValues)
        {
            var convertedValidValues = new Dictionary<string, string>();
            foreach (var validValue in validValues)
            {
                // Each enum key becomes its underlying number as a string, so a member with value
                // 3 becomes key "3". If two keys from different enum types share a number, Add
                // throws ArgumentException.
                var convertedKey = Convert.ToInt32(validValue.Key, CultureInfo.InvariantCulture).ToString();

                convertedValidValues.Add(convertedKey, validValue.Value);
            }

            SetValidValues(convertedValidValues, clearPreviousValidValues);
        }

        public void SetValidValues(Dictionary<string, string> validValues)
        {
            // Keeps the existing valid values and appends the new ones after them.
            SetValidValues(validValues, false);
        }

        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            // Clearing happens before the XML attempt, so the one-by-one fallback below also adds
            // into the emptied list.
            if (clearPreviousValidValues)
            {
                InnerComboBox.ValidValues.Clear();
            }

            // The batch XML path sends all pairs in a single call. It throws on a COM failure or
            // when the batch result reports errors.
            try
            {
                // First try blitz it in there via xml - by far the fastest way to add valid values
                AddValidValuesFromXml(InnerForm, this, validValues);
            }
            catch (System.Exception ex)
            {
                // Any exception from the XML path is logged as a warning with the item and form
                // type, and then the pairs are added one by one. On this path, keys and
                // descriptions go in as given, without the escaping or the 100-character cut that
                // the XML path applies.
                Log.WriteDefaultLogEntry($"Error adding valid values using XML for combobox: {InnerComboBox.Item.UniqueID} on form {InnerForm.TypeEx} exception: {ex}", LogEntryType.Warning);

                foreach (var validValue in validValues)
                {
                    // An exception here is not caught and reaches the caller.
                    InnerComboBox.ValidValues.Add(validValue.Key, validValue.Value);
                }
            }
        }

        public bool DisplayDescription
        {
            // DisplayDesc belongs to the Item rather than the ComboBox specific, which is why
            // InnerItem is used.
            get => InnerItem.DisplayDesc;
            set => InnerItem.DisplayDesc = value;
        }

        public DataBind DataBind => InnerComboBox.DataBind;

        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(string value)
        {
            // The binding is read on every call. An unbound combo box raises
            // SetDatasouceValueException before anything is written.
            var bind = InnerComboBox.DataBind;

            if (!bind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            // A non-empty table name means the field lives in a DB data source, and the value is
            // written to the column named by the alias. With no table name, the alias names a user
            // data source instead: table "" with alias "UD_0" writes to UserDatasources["UD_0"].
            if (!string.IsNullOrEmpty(bindTableName))
            {
                InnerForm.DBDatasources[bindTableName].SetValue(bindAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindAlias].ValueAsString = value;
            }
        }

        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(bool value)
        {
            var bind = InnerComboBox.DataBind;

            if (!bind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            if (!string.IsNullOrEmpty(bindTableName))
            {
                // The bool is passed as is to the DB data source's SetValue, while the user data
                // source path goes through ValueAsBoolean.
                InnerForm.DBDatasources[bindTableName].SetValue(bindAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindAlias].ValueAsBoolean = value;
            }
        }

        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(DateTime value)
        {
            var bind = InnerComboBox.DataBind;

            if (!bind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            if (!string.IsNullOrEmpty(bindTableName))
            {
                // Follows the same table-or-alias choice as the other setters; the user data
                // source path writes through ValueAsDateTime.
                InnerForm.DBDatasources[bindTableName].SetValue(bindAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindAlias].ValueAsDateTime = value;
            }
        }

        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(decimal value)
        {
            // The decimal goes through double, so 12.5m is stored as 12.5, and any digits beyond
            // double precision are lost.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(double value)
        {
            var bind = InnerComboBox.DataBind;

            if (!bind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            if (!string.IsNullOrEmpty(bindTableName))
            {
                InnerForm.DBDatasources[bindTableName].SetValue(bindAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindAlias].ValueAsDouble = value;
            }
        }

        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(int value)
        {
            var bind = InnerComboBox.DataBind;

            if (!bind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            if (!string.IsNullOrEmpty(bindTableName))
            {
                InnerForm.DBDatasources[bindTableName].SetValue(bindAlias, value);
            }
            else
            {
                InnerForm.UserDatasources[bindAlias].ValueAsInteger = value;
            }
        }


        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(Enum value)
        {
            var bind = InnerComboBox.DataBind;

            if (!bind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            if (!string.IsNullOrEmpty(bindTableName))
            {
                // The enum is stored as its underlying integer, so a member with value 2 writes 2,
                // not its name.
                InnerForm.DBDatasources[bindTableName].SetValue(bindAlias, Convert.ToInt32(value));
            }
            else
            {
                InnerForm.UserDatasources[bindAlias].ValueAsInteger = Convert.ToInt32(value);
            }
        }

        /// <exception cref="GetDatasouceValueException"></exception>
        public string GetDataSourceValueAsString()
        {
            // The binding is read on every call. An unbound combo box raises
            // GetDatasouceValueException.
            var bind = InnerComboBox.DataBind;
            if (!bind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            // Uses the same source choice as the setters: the DB data source by table name when
            // one is set, otherwise the user data source by alias.
            return !string.IsNullOrEmpty(bindTableName) ? InnerForm.DBDatasources[bindTableName].GetValueAsString(bindAlias) : InnerForm.UserDatasources[bindAlias].ValueAsString;
        }

        /// <exception cref="GetDatasouceValueException"></exception>
        public bool GetDataSourceValueAsBoolean()
        {
            var bind = InnerComboBox.DataBind;
            if (!bind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            return !string.IsNullOrEmpty(bindTableName) ? InnerForm.DBDatasources[bindTableName].GetValueAsBoolean(bindAlias) : InnerForm.UserDatasources[bindAlias].ValueAsBoolean;
        }

        /// <exception cref="GetDatasouceValueException"></exception>
        public int GetDataSourceValueAsInteger()
        {
            var bind = InnerComboBox.DataBind;
            if (!bind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            return !string.IsNullOrEmpty(bindTableName) ? InnerForm.DBDatasources[bindTableName].GetValueAsInteger(bindAlias) : InnerForm.UserDatasources[bindAlias].ValueAsInteger;
        }

        /// <exception cref="GetDatasouceValueException"></exception>
        public decimal GetDataSourceValueAsDecimal()
        {
            // Value is as double anyway, so return the decimal value of the value
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        /// <exception cref="GetDatasouceValueException"></exception>
        public double GetDataSourceValueAsDouble()
        {
            var bind = InnerComboBox.DataBind;

            if (!bind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            return !string.IsNullOrEmpty(bindTableName) ? InnerForm.DBDatasources[bindTableName].GetValueAsDouble(bindAlias) : InnerForm.UserDatasources[bindAlias].ValueAsDouble;
        }

        /// <exception cref="GetDatasouceValueException"></exception>
        public DateTime GetDataSourceValueAsDateTime()
        {
            var bind = InnerComboBox.DataBind;
            if (!bind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            var bindTableName = bind.TableName;
            var bindAlias = bind.Alias;

            return !string.IsNullOrEmpty(bindTableName) ? InnerForm.DBDatasources[bindTableName].GetValueAsDateTime(bindAlias) : InnerForm.UserDatasources[bindAlias].ValueAsDateTime;
        }
        #endregion

        #region Methods

        /// <exception cref="ApplicationException"></exception>
        private static void AddValidValuesFromXml(B1Form eventForm, B1Item item, Dictionary<string, string> validValues)
        {
            // Only COMException is caught and rewrapped here. Any other exception, such as an
            // XmlException while parsing the batch result, leaves this method unchanged.
            try
            {
                // Collects one ValidValue element per pair, in the dictionary's enumeration order.
                var valuesValidString = new System.Text.StringBuilder();
                foreach (var key in validValues.Keys)
                {
                    // Transform illegal xml chars to the appropriate form
                    var transformedKey = TransformIllegalXmlChars(key);
                    // Both key and description are escaped before they go into attribute values,
                    // so quotes, angle brackets and ampersands cannot break the XML.
                    var transformedValue = TransformIllegalXmlChars(validValues[key]);

                    // Shorten description (value) of valid value by cutting it after 100 characters
                    // and then cutting it even further down if it has a defective special char
                    // sequence at the end after a substring
                    if (transformedValue.Length > 100)
                    {
                        // The cut is made after escaping, so entity text counts toward the 100
                        // characters. For example, 98 plain characters followed by "&" escape to
                        // "...&amp;". The cut leaves "...&a", and the next call trims that back to
                        // the 98 plain characters.
                        transformedValue = transformedValue.Substring(0, 100);
                        transformedValue = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(transformedValue);
                    }

                    // Add key (value) and value (description to XML for trying to fetch all valid values using a single XML) 
                    valuesValidString.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", transformedKey, transformedValue);
                }

                // Nests the entries inside an update of this form, an update of this item and an
                // add on its ValidValues, each addressed by its UniqueID. Keys are never
                // shortened; only descriptions are.
                string sbOXML = "<?xml version=\"1.0\" encoding=\"utf-16\"?>" +
                                "<Application>" +
                                "<forms>" +
                                "<action type=\"update\">" +
                                $"<form uid=\"{eventForm.UniqueID}\">" +
                                "<items>" +
                                "   <action type=\"update\">" +
                                $"       <item uid=\"{item.UniqueID}\">" +
                                "           <specific>" +
                                "               <ValidValues>" +
                                "                   <action type=\"add\">" +
                                $"{valuesValidString}" +
                                "                   </action>" +
                                "               </ValidValues>" +
                                "           </specific>" +
                                "       </item>" +
                                "   </action>" +
                                "</items>" +
                                "</form>" +
                                "</action>" +
                                "</forms>" +
                                "</Application>";

                var localSAPbouiCom = Connection.SboApplication;
                // The whole batch is loaded in one call, and errors are then looked for in the XML
                // returned by GetLastBatchResults.
                localSAPbouiCom.LoadBatchActions(ref sbOXML);
                var results = localSAPbouiCom.GetLastBatchResults();

                var resultsXml = new System.Xml.XmlDocument();
                resultsXml.LoadXml(results);
                // Every element named "error" anywhere in the result counts as a failure.
                var errorNodes = resultsXml.GetElementsByTagName("error");
                
                if (errorNodes.Count != 0)
                {
                    var errorString = string.Empty;
                    for (var i = 0; i < errorNodes.Count; i++)
                    {
                        var errorElement = errorNodes[i];
                        // The outer XML of every error element is joined into a single message.
                        errorString += errorElement.OuterXml;
                    }

                    // Thrown as COMException so that the catch below rewraps it in the same way as
                    // a COM failure.
                    throw new COMException("Error working with xml: " + errorString);
                }
            }
            catch (COMException ex)
            {
                // Builds a list of the keys only, each in brackets, so keys "1" and "2" give
                // "[1][2]". Descriptions are left out.
                var validValuesForException = new System.Text.StringBuilder();
                foreach (var key in validValues)
                {
                    validValuesForException.AppendFormat("[{0}]",key.Key);
                }

                // The outer ApplicationException carries the item UniqueID and the message. The
                // key list travels as its InnerException, and the caught exception itself is not
                // kept.
                throw new ApplicationException($"Error adding valid values to item with itemUid: {item.UniqueID} - {ex.Message}", new ApplicationException("Values that was tried to be inserted: " + validValuesForException));
            }
        }

        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            // Finds the last "&" in the already cut text, which is where a split entity would
            // start.
            var startIndexOfAmp = description.LastIndexOf("&");
            if (startIndexOfAmp != -1)
            {
                // Not the one being substringed
                if (description.LastIndexOf(";") < startIndexOfAmp)
                {
                    // If no ";" follows the last "&", the cut split that entity, so everything
                    // from the "&" on is dropped: "ab&amp;c&qu" becomes "ab&amp;c". When the text
                    // has no ";" at all, LastIndexOf returns -1, which is also less than the "&"
                    // position, so the text is trimmed.
                    description = description.Substring(0, startIndexOfAmp);
                }
            }

            // Text with no "&", or whose last "&" is closed by a later ";", comes back unchanged.
            return description;
        }

        /// <summary>
        /// Escapes through a placeholder. Each of &lt; &gt; ' " is first replaced with "$AND$" plus
        /// the entity name, then any raw "&amp;" is escaped, and only at the end does the
        /// placeholder become "&amp;". This order keeps the "&amp;" step from hitting the entities
        /// made in the first four steps: "a&lt;b&amp;c" becomes "a$AND$lt;b$AND$amp;c" and then
        /// "a&amp;lt;b&amp;amp;c".
        /// </summary>
        private static string TransformIllegalXmlChars(string data)
        {
            // Take care when ordering here as it's a string being transformed after this already has been transformed
            // so it changes how it's ordered so it's illegal at the end (also, I don't know full order)

            // Search and replace with AND since that i's used in XML as a string to replace an illegal char (AND - name - lt - acute) (AND - name - gt - acute) (AND - name - apos - acute) (AND - name - quot - acute) (AND - name - amp - acute)
            return data.Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&");
        }
        

        #endregion
    }
}
