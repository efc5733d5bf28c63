/*
 * Wraps an SAP Business One ButtonCombo item with selection helpers, typed access to its bound
 * data source and bulk loading of valid values. The Select methods rethrow any failure as a plain
 * Exception that names the search key and the item's UniqueID. Data source reads and writes all
 * follow DataBind: a non-empty TableName routes to that DB data source with Alias as the column,
 * otherwise Alias names a user data source, and an unbound item throws. Valid values are escaped,
 * cut to 100 characters and sent in one XML batch update, whose result XML is then checked for
 * error elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SAPbouiCOM;

namespace SBO.UI.FormItems {
    public class B1ButtonCombobox : B1Item {
        public B1ButtonCombobox(Item innerItem, B1Form innerForm) : base(innerItem, innerForm) {}

        /// <summary>
        /// Set on the first InnerButtonCombo read, so the Specific cast is done once per wrapper.
        /// </summary>
        private ButtonCombo _cachedInnerSpecific;
        public ButtonCombo InnerButtonCombo { get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (ButtonCombo)InnerItem.Specific); } }

        public bool DisplayDescription {
            get { return InnerItem.DisplayDesc; }
            set { InnerItem.DisplayDesc = value; }
        }

        /// <summary>
        /// Any exception is replaced by one that carries the value, the item UID and the original
        /// message; the original is not attached as the inner exception.
        /// </summary>
        public void SelectByValue(string valueToSelect) {
            try {
                InnerButtonCombo.Select(valueToSelect, BoSearchKey.psk_ByValue);
            } catch (Exception e) {
                throw new Exception(string.Format("Error selecting {0} (Value) from buttoncombo {1}: {2}",
                    valueToSelect, InnerItem.UniqueID, e.Message));
            }
        }

        public void SelectByValue(int valueToSelect) {
            // Converts with ToString(), e.g. 42 becomes "42", so a failure is reported in the
            // string overload's error message.
            SelectByValue(valueToSelect.ToString());
        }

        public void SelectByIndex(int indexToSelect) {
            try {
                // Matches by position rather than by value or description, and the error message
                // reports the index that was tried.
                InnerButtonCombo.Select(indexToSelect, BoSearchKey.psk_Index);
            } catch (Exception e) {
                throw new Exception(string.Format("Error selecting {0} (Index) from buttoncombo {1}: {2}",
                    indexToSelect, InnerItem.UniqueID, e.Message));
            }
        }

        public void SelectByDescription(string descriptionToSelect) {
            try {
                InnerButtonCombo.Select(descriptionToSelect, BoSearchKey.psk_ByDescription);
            } catch (Exception e) {
                throw new Exception(string.Format("Error selecting {0} (Description) from buttoncombo {1}: {2}",
                    descriptionToSelect, InnerItem.UniqueID, e.Message));
            }
        }

        public void SelectExclusiveByValue(string valueToSelect) {
            try {
                // Same error wrapping as SelectByValue, but the call goes to SelectExclusive
                // instead of Select.
                InnerButtonCombo.SelectExclusive(valueToSelect, BoSearchKey.psk_ByValue);
            } catch (Exception e) {
                throw new Exception(string.Format("Error selecting {0} (Value) from buttoncombo {1}: {2}",
                    valueToSelect, InnerItem.UniqueID, e.Message));
            }
        }

        public void SelectExclusiveByValue(int valueToSelect) {
            SelectExclusiveByValue(valueToSelect.ToString());
        }

        public void SelectExclusiveByIndex(int indexToSelect) {
            try {
                InnerButtonCombo.SelectExclusive(indexToSelect, BoSearchKey.psk_Index);
            } catch (Exception e) {
                throw new Exception(string.Format("Error selecting {0} (Index) from buttoncombo {1}: {2}",
                    indexToSelect, InnerItem.UniqueID, e.Message));
            }
        }

        public void SelectExclusiveByDescription(string descriptionToSelect) {
            try {
                InnerButtonCombo.SelectExclusive(descriptionToSelect, BoSearchKey.psk_ByDescription);
            } catch (Exception e) {
                throw new Exception(string.Format("Error selecting {0} (Description) from buttoncombo {1}: {2}",
                    descriptionToSelect, InnerItem.UniqueID, e.Message));
            }
        }

        public B1ValidValues ValidValues {
            // Each read builds a new wrapper around the COM ValidValues collection.
            get { return new B1ValidValues(InnerButtonCombo.ValidValues); }
        }

        public void Clear() {
            var vv = InnerButtonCombo.ValidValues;
            // Count is read once because each removal at index 0 shifts the remaining entries
            // down. With 3 entries the loop removes index 0 three times and leaves the list empty.
            var count = vv.Count;
            for (var i = 0; i < count; i++)
                vv.Remove(0, BoSearchKey.psk_Index);
        }

        public string SelectedValue {
            get {
                try {
                    // Null when nothing is selected; if the COM call throws, the empty string is
                    // returned instead, so a caller can get either null or "".
                    return InnerButtonCombo.Selected?.Value;
                } catch {
                    return string.Empty;
                }
            }
        }

        public string SelectedDescription {
            get {
                try {
                    // Same null-or-empty behaviour as SelectedValue, but for the description.
                    return InnerButtonCombo.Selected?.Description;
                } catch {
                    return string.Empty;
                }
            }
        }

        public B1ValidValue Selected {
            get {
                // Unlike the two string properties, this one does not catch exceptions from
                // Selected.
                var validValue = InnerButtonCombo.Selected;
                return validValue != null ? new B1ValidValue(validValue) : null;
            }
        }

        /// <summary>
        /// Get Data Source of the item
        /// </summary>
        public DataBind DataBind { get { return InnerButtonCombo.DataBind; } }

        /// <summary>
        /// Gets or sets a text assigned to the ItemType control.
        /// </summary>
        public string Caption {
            get { return InnerButtonCombo.Caption; }
            set { InnerButtonCombo.Caption = value; }
        }

        public BoExpandType ExpandType {
            get { return InnerButtonCombo.ExpandType; }
            set { InnerButtonCombo.ExpandType = value; }
        }

        public void SetDatasourceValue(string value) {
            // Each overload reads DataBind again; when DataBound is false the item has no source
            // and SetDatasouceValueException is raised.
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            // A non-empty TableName means column Alias of that DB data source is written; an empty
            // or null TableName means Alias is the user data source's own UID.
            if (!string.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            } else {
                InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        public void SetDatasourceValue(bool value) {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            } else {
                // User data sources take the typed setter that matches the overload, here
                // ValueAsBoolean, while DB sources get the value through SetValue.
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        /// <summary>
        /// DateTime goes to ValueAsDateTime for user sources; DB sources receive it through
        /// SetValue's DateTime overload.
        /// </summary>
        public void SetDatasourceValue(DateTime value) {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            } else {
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
            }
        }

        public void SetDatasourceValue(decimal value) {
            // The value goes through double, so it keeps only double precision; 0.1m is stored as
            // the nearest double.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetDatasourceValue(double value) {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            } else {
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
            }
        }

        /// <summary>
        /// Integer overload: user sources take ValueAsInteger, and the routing is the same as in
        /// the other setters.
        /// </summary>
        public void SetDatasourceValue(int value) {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new SetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName)) {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            } else {
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }

        public string GetDataSourceValueAsString() {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            // Reads are routed the same way as writes, with the table name checked first; an
            // unbound item raises GetDatasouceValueException.
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsString : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        public bool GetDataSourceValueAsBoolean() {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsBoolean : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        public int GetDataSourceValueAsInteger() {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsInteger : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }

        public decimal GetDataSourceValueAsDecimal() {
            // Reads the value as a double and converts it, so digits beyond double precision are
            // never recovered.
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        public double GetDataSourceValueAsDouble() {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDouble : InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        public DateTime GetDataSourceValueAsDateTime() {
            var dataBind = InnerButtonCombo.DataBind;
            if (!dataBind.DataBound) {
                throw new GetDatasouceValueException(this);
            }
            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;
            return string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDateTime : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }

        public void SetValidValues(Dictionary<Enum, string> validValues) {
            // Without the flag, existing values stay and the new ones are added after them.
            SetValidValues(validValues, false);
        }

        public void SetValidValues(Dictionary<Enum, string> validValues, bool clearPreviousValidValues) {
            var dictionaryToUse = new Dictionary<string, string>();
            foreach (var keyValuePair in validValues) {
                // Each enum key becomes its underlying number as text, e.g. a member with value 3
                // gives "3". Members of two enum types that share a number make Add throw
                // ArgumentException.
                var key = Convert.ToInt32(keyValuePair.Key, CultureInfo.InvariantCulture).ToString();
                dictionaryToUse.Add(key, keyValuePair.Value);
            }
            SetValidValues(dictionaryToUse, clearPreviousValidValues);
        }

        public void SetValidValues(Dictionary<string, string> validValues) {
            SetValidValues(validValues, false);
        }

        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues) {
            if (clearPreviousValidValues) {
                // The list is cleared before the batch runs, so afterwards it holds only the new
                // values.
                InnerButtonCombo.ValidValues.Clear();
            }
            AddValidValuesFromXml(InnerForm, this, validValues);
        }

        /// <summary>
        /// Builds a batch document that updates this form's item by adding one ValidValue element
        /// per pair, applies it with LoadBatchActions and reads GetLastBatchResults. A COMException
        /// is rethrown as an ApplicationException with the item UID and message, and its inner
        /// exception lists the keys that were tried. The Exception raised for error elements is not
        /// a COMException, so it passes out unwrapped.
        /// </summary>
        private static void AddValidValuesFromXml(B1Form eventForm, B1Item item, Dictionary<string, string> validValues) {
            try {
                var sb = new StringBuilder();
                foreach (var combovalue in validValues.Keys) {
                    // Both key and description are escaped so that quotes, angle brackets and
                    // ampersands cannot end the attribute early.
                    var key = TransformIllegalXmlChars(combovalue);
                    var value = TransformIllegalXmlChars(validValues[combovalue]);
                    // Descriptions are cut to 100 characters after escaping, so the cut can fall
                    // inside an entity such as "&amp;"; the fix-up below drops that broken tail.
                    if (value.Length > 100) {
                        value = value.Substring(0, 100);
                        value = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(value);
                    }
                    // For example, key "1" with description "A & B" gives <ValidValue value="1"
                    // description="A &amp; B"/>.
                    sb.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", key, value);
                }
                var sXml = "<?xml version=\"1.0\" encoding=\"utf-16\"?>" +
                           "<Application>" +
                           "<forms>" +
                           "<action type=\"update\">" +
                           "<form uid=\"" + eventForm.UniqueID + "\">" +
                           "<items>" +
                           "   <action type=\"update\">" +
                           "       <item uid=\"" + item.UniqueID + "\">" +
                           "           <specific>" +
                           "               <ValidValues>" +
                           "                   <action type=\"add\">" + sb +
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

                var boapplication = Connection.SboApplication;
                // The whole item update, with every value, is applied in this one call.
                boapplication.LoadBatchActions(ref sXml);
                var messageQuery = boapplication.GetLastBatchResults();

                var xDocument = new System.Xml.XmlDocument();
                xDocument.LoadXml(messageQuery);
                //Check for errors
                var errorNodes = xDocument.GetElementsByTagName("error");
                if (errorNodes.Count != 0) {
                    var mistakesString = string.Empty;
                    for (var i = 0; i < errorNodes.Count; i++) {
                        var item1 = errorNodes[i];
                        mistakesString += item1.OuterXml;
                    }
                    throw new Exception("Error working with xml: " + mistakesString);
                }
            } catch (System.Runtime.InteropServices.COMException comEx) {
                var valuesString = new StringBuilder();
                // Only the keys are listed, each in brackets, e.g. [1][2].
                foreach (var pair in validValues)
                    valuesString.AppendFormat("[{0}]", pair.Key);
                throw new ApplicationException(string.Format("Error adding valid values to item with itemUid: {0} - {1}", item.UniqueID, comEx.Message),
                    new ApplicationException("Values that was tried to be inserted: " + valuesString));
            }
        }

        /// <summary>
        /// Fixup tho ensure the special char isn't split in the middle creating an error xml error exception at runtime.
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description) {
            // Escaping turns every raw & into an entity, so any & here starts one; if no ; follows
            // the last &, the text is cut at that &. For example, "ab &am" becomes "ab ", while
            // "ab &amp;" is kept.
            var positionOfFirstSpecialCharSympbol = description.LastIndexOf("&");
            if (positionOfFirstSpecialCharSympbol != -1 && description.LastIndexOf(";") < positionOfFirstSpecialCharSympbol) {
                description = description.Substring(0, positionOfFirstSpecialCharSympbol);
            }
            return description;
        }

        private static string TransformIllegalXmlChars(string data) {
            // Entities are first written with the $AND$ placeholder so the later & replacement
            // does not escape them again; then the placeholder becomes &. For example, "a<b&c"
            // becomes "a$AND$lt;b&c", then "a$AND$lt;b$AND$amp;c", then "a&lt;b&amp;c".
            return data
                .Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&");
        }
    }
}
