/*
 * Saves and restores the values a user last had on a form, per form type and user, in the user
 * table @BOY_SBO_LASTVALUE. Saving reads each configured item from the form into a typed
 * LastValueItemValue, deletes the user's stored rows for that form type, then inserts one row per
 * value, holding the value as invariant text plus a type code. Loading selects those rows, keeps
 * the ones whose item Uid is configured, parses each text back by its type code and writes it to
 * the frozen form. Type codes and text formats must match on both paths, because rows written by
 * one are read by the other.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.FormItems;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Holds no state: each call reads the current user and asks DataLayerHelper for a data layer
    /// instance, so one controller can serve any form.
    /// </summary>
    public class LastValueController
    {
        #region SaveLastValue

        /// <summary>
        /// Every item is read before any row is deleted; an item that fails to read is only
        /// reported, but the delete still removes its stored row and nothing replaces it.
        /// </summary>
        public void SaveLastValues(B1Form eventForm, LastValueItemCollection configuredItems)
        {
            // The collection's order is kept, and each item adds at most one value.
            var items = GetValuesFromForm(eventForm, configuredItems.InnerList);
            SaveNewValues(eventForm, items);
        }

        #endregion

        #region LoadLastValue

        /// <summary>
        /// Stored rows are filtered by the configured items; an unknown type code or unparsable
        /// text throws out of this method before anything is set, since only SetValuesOnForm
        /// catches per item.
        /// </summary>
        public void LoadLastValues(B1Form eventForm, LastValueItemCollection configuredItems)
        {
            var itemValues = GetValuesFromDatabase(eventForm.TypeEx, configuredItems.InnerList);
            SetValuesOnForm(eventForm, itemValues);
        }

        #endregion

        #region Saving items

        /// <summary>
        /// Replaces the whole stored set for this form type and user with valueItems.
        /// </summary>
        private void SaveNewValues(B1Form eventForm, List<LastValueItemValue> valueItems)
        {
            string formType = eventForm.TypeEx;
            // Rows are keyed by form type plus the user's internal key, so each user keeps
            // separate values for the same form type.
            int userSign = UserInformation.CurrentUser.InternalKey;

            DataLayerInstance dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

            // Clearing every row for this form and user first leaves the table holding only this
            // save's values; items dropped from the configuration, or missing from valueItems,
            // lose their row. Only fixed names go into the format string, while the form type and
            // user are bound as parameters.
            IDataLayerCommand cmd = new DataLayerCommand( 
                string.Format("DELETE FROM [@{0}] WHERE {1} = @FormType AND {2} = @UserSign",
                              "BOY_SBO_LASTVALUE",
                              "U_BOY_FORM",
                              "U_BOY_USER")
                );
            cmd.AddParameter("@FormType", formType);
            cmd.AddParameter("@UserSign", userSign);
            dataLayer.ExecuteCommand(cmd);

            foreach (var valueItem in valueItems)
            {
                string value;

                // Each value becomes invariant text that GetValuesFromDatabase parses back with
                // the same culture; for example, a Double of 1234.5 is stored as "1234.5" even for
                // a user whose culture writes "1234,5".
                switch (valueItem.ValueType)
                {
                    case LastValueItemValueType.String:
                        value = (String) valueItem.Value;
                        break;
                    case LastValueItemValueType.Integer:
                        value = ((Int32) valueItem.Value).ToString(CultureInfo.InvariantCulture);
                        break;
                    case LastValueItemValueType.Double:
                        value = ((Double) valueItem.Value).ToString(CultureInfo.InvariantCulture);
                        break;
                    case LastValueItemValueType.DateTime:
                        // Only the day survives as eight yyyyMMdd digits; any time part is dropped
                        // and reloads as midnight.
                        value = ((DateTime) valueItem.Value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                        break;
                    default:
                        // A code outside the four defined ones throws here, after the delete and
                        // after the earlier values were inserted.
                        throw new ArgumentOutOfRangeException("valueType");
                }

                // ValueType is stored with the row so that loading knows how to parse ValueRaw;
                // Code and Name are passed empty.
                var entry = new LastValueItemsEntry(string.Empty, string.Empty, formType, valueItem.LastValueItem.Uid,
                                                    userSign, value,
                                                    valueItem.ValueType);
                dataLayer.UserTable.AddRecord(entry, UserTableAddOption.InsertIfNotExists);
            }
        }

        /// <summary>
        ///     Data access class for the last value items.
        /// </summary>
        [B1Table(Name = "@BOY_SBO_LASTVALUE", TableType = B1TableType.Objects)]
        private class LastValueItemsEntry : IB1Object
        {
            /// <summary>
            /// Each property maps by B1Field to one column; U_BOY_FORM, U_BOY_USER, U_BOY_ITEM,
            /// U_BOY_TYPE and U_BOY_VALUE are also spelled out in the DELETE and SELECT text, so
            /// renaming a column means changing those strings too.
            /// </summary>
            [B1Field(DatabaseColumn = "Code")]
            public String Code { get; private set; }

            [B1Field(DatabaseColumn = "Name")]
            public String Name { get; private set; }

            [B1Field(DatabaseColumn = "U_BOY_FORM")]
            public String FormType { get; private set; }

            [B1Field(DatabaseColumn = "U_BOY_ITEM")]
            public String ItemUid { get; private set; }

            [B1Field(DatabaseColumn = "U_BOY_USER")]
            public Int32 UserSign { get; private set; }

            [B1Field(DatabaseColumn = "U_BOY_VALUE")]
            public String ValueRaw { get; private set; }

            /// <summary>
            /// The enum's numeric codes are what GetValuesFromDatabase reads back with
            /// GetValueAsInteger.
            /// </summary>
            [B1Field(DatabaseColumn = "U_BOY_TYPE")]
            public LastValueItemValueType ValueType { get; private set; }

            public LastValueItemsEntry()
            {
            }

            /// <summary>
            /// Used by SaveNewValues, which sets all seven columns at once; the private setters
            /// keep an entry fixed after that.
            /// </summary>
            public LastValueItemsEntry(String code, String name, String formType, String itemUid, Int32 userSign,
                                       String valueRaw, LastValueItemValueType valueType)
            {
                Code = code;
                Name = name;
                FormType = formType;
                ItemUid = itemUid;
                UserSign = userSign;
                ValueRaw = valueRaw;
                ValueType = valueType;
            }
        }

        #endregion

        #region Loading items

        /// <summary>
        ///     Retreieves the last value from database via the data access classes
        /// </summary>
        /// <param name="formType">The unique id of the form</param>
        /// <param name="configuredItems"></param>
        /// <returns>
        ///     A list of found values for the current user
        /// </returns>
        private List<LastValueItemValue> GetValuesFromDatabase(String formType, List<LastValueItem> configuredItems)
        {
            var user = UserInformation.CurrentUser;
            // This is the same user key SaveNewValues writes, so only this user's rows for the
            // form type come back.
            int userSign = user.InternalKey;

            // Produces " SELECT U_BOY_ITEM, U_BOY_TYPE, U_BOY_VALUE FROM [@BOY_SBO_LASTVALUE]
            // WHERE U_BOY_FORM = @FormType AND U_BOY_USER = @UserSign " with extra spaces; the
            // brackets keep the table name, which begins with @, from being read as a variable.
            var query = new StringBuilder();
            query.AppendFormat(" SELECT ");
            query.AppendFormat(" U_{0}, ", "BOY_ITEM");
            query.AppendFormat(" U_{0}, ", "BOY_TYPE");
            query.AppendFormat(" U_{0} ", "BOY_VALUE");
            query.AppendFormat(" FROM [@{0}] ", "BOY_SBO_LASTVALUE");
            query.AppendFormat(" WHERE U_{0} = @FormType ", "BOY_FORM");
            query.AppendFormat(" AND U_{0} = @UserSign ", "BOY_USER");

            var cmd = new DataLayerCommand(query.ToString());
            cmd.AddParameter("@FormType", formType);
            cmd.AddParameter("@UserSign", userSign);

            var results = new List<LastValueItemValue>();
            // The reader is disposed whether the loop ends normally or throws.
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
            {
                foreach (var dataLayerReaderRow in reader.Rows)
                {
                    var itemUid = dataLayerReaderRow.GetValueAsString("U_BOY_ITEM");
                    // Rows for items that are no longer configured are skipped; if the same Uid is
                    // configured twice, the first entry wins.
                    LastValueItem item = configuredItems.FirstOrDefault(x => x.Uid == itemUid);

                    if (item != null)
                    {
                        // The stored code decides the parse, not the item's current data type: 1
                        // is String, 2 Integer, 3 Double and 4 DateTime.
                        var valueType = (LastValueItemValueType) dataLayerReaderRow.GetValueAsInteger("U_BOY_TYPE");
                        var value = dataLayerReaderRow.GetValueAsString("U_BOY_VALUE");

                        object getValue;
                        switch (valueType)
                        {
                            case LastValueItemValueType.String:
                                getValue = value;
                                break;
                            case LastValueItemValueType.Integer:
                                // This parse uses the invariant culture, like the write, so
                                // "1234.5" reads back as 1234.5 whatever the user's locale.
                                getValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                                break;
                            case LastValueItemValueType.Double:
                                getValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                break;
                            case LastValueItemValueType.DateTime:
                                // This must match the yyyyMMdd text written by SaveNewValues, or
                                // ParseExact throws a FormatException.
                                getValue = DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("valueType");
                        }

                        results.Add(new LastValueItemValue(item, valueType, getValue));
                    }
                }
            }

            return results;
        }

        #endregion

        #region Set items on form

        /// <summary>
        ///     Sets the values on the form
        /// </summary>
        /// <param name="eventForm">The form we work with</param>
        /// <param name="valueItems">Values to set on the form</param>
        private void SetValuesOnForm(B1Form eventForm, List<LastValueItemValue> valueItems)
        {
            // The finally block unfreezes the form even if an exception escapes the loop.
            try
            {
                eventForm.Freeze();

                foreach (var valueItem in valueItems)
                {
                    // The per-item catch reports a missing item or a bad cast as a status bar
                    // warning and goes on to the remaining items.
                    try
                    {
                        switch (valueItem.LastValueItem.ValueSetType)
                        {
                            case LastValueSetType.UserdataSource:
                                SetValuesOnFormUserdataSource(eventForm, valueItem);
                                break;
                            case LastValueSetType.GuiDatasource:
                            // Both set types share one routine, which checks ValueSetType again to
                            // choose between setting the control and setting its bound data
                            // source.
                            case LastValueSetType.Gui:
                                SetValuesOnFormGui(eventForm, valueItem);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("valueSetType");
                        }
                    }
                    catch (Exception ex)
                    {
                        Notification.StatusbarWarning("Error setting last value on item: " + valueItem.LastValueItem.Uid + " (" + ex + ")");
                    }
                }
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// The configured Uid is used as the user data source name; String, and any type not
        /// listed, fall through to ValueAsString.
        /// </summary>
        private void SetValuesOnFormUserdataSource(B1Form eventForm, LastValueItemValue valueItem)
        {
            var userdatasource = eventForm.UserDatasources[valueItem.LastValueItem.Uid];

            switch (valueItem.ValueType)
            {
                case LastValueItemValueType.Integer:
                    userdatasource.ValueAsInteger = (Int32) valueItem.Value;
                    break;
                case LastValueItemValueType.Double:
                    userdatasource.ValueAsDouble = (Double) valueItem.Value;
                    break;
                case LastValueItemValueType.DateTime:
                    userdatasource.ValueAsDateTime = (DateTime) valueItem.Value;
                    break;
                default:
                    userdatasource.ValueAsString = (String) valueItem.Value;
                    break;
            }
        }

        private static void SetValuesOnFormGui(B1Form eventForm, LastValueItemValue valueItem)
        {
            // Only edit, extended edit, combo box and check box items are handled; any other item
            // type is left untouched, with no warning.
            var item = eventForm.Items[valueItem.LastValueItem.Uid];

            switch (item.Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    {
                        var formItem = new B1EditText(item.InnerItem, eventForm);

                        switch (valueItem.ValueType)
                        {
                            case LastValueItemValueType.Integer:
                                // Gui, which the collection adds through AddGuiElementWithTrigger,
                                // sets the control's own value; GuiDatasource writes through
                                // SetDatasourceValue instead.
                                if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                {
                                    formItem.ValueAsInteger = (Int32) valueItem.Value;
                                }
                                else
                                {
                                    formItem.SetDatasourceValue((Int32) valueItem.Value);
                                }
                                break;
                            case LastValueItemValueType.Double:
                                if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                {
                                    formItem.ValueAsDouble = (Double) valueItem.Value;
                                }
                                else
                                {
                                    formItem.SetDatasourceValue((Double) valueItem.Value);
                                }
                                break;
                            case LastValueItemValueType.DateTime:
                                if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                {
                                    formItem.ValueAsDateTime = (DateTime) valueItem.Value;
                                }
                                else
                                {
                                    formItem.SetDatasourceValue((DateTime)valueItem.Value);
                                }
                                break;
                            default:
                                if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                                {
                                    formItem.ValueAsString = (String)valueItem.Value;
                                }
                                else
                                {
                                    formItem.SetDatasourceValue((String)valueItem.Value);
                                }
                                break;
                        }
                        break;
                    }
                case BoFormItemTypes.it_COMBO_BOX:
                    {
                        var formItem = new B1ComboBox(item.InnerItem, eventForm);

                        // Integers are selected by their numeric value; any other stored value is
                        // selected as text.
                        if (valueItem.ValueType == LastValueItemValueType.Integer)
                        {
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                            {
                                formItem.SelectByValue((Int32)valueItem.Value);
                            }
                            else
                            {
                                formItem.SetDatasourceValue((Int32)valueItem.Value);
                            }
                        }
                        else
                        {
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                            {
                                formItem.SelectByValue((String)valueItem.Value);
                            }
                            else
                            {
                                formItem.SetDatasourceValue((String)valueItem.Value);
                            }
                        }
                        break;
                    }
                case BoFormItemTypes.it_CHECK_BOX:
                    {
                        var formItem = new B1CheckBox(item.InnerItem, eventForm);

                        // Only the integer 1 checks the box; a stored 0, or any other number,
                        // clears it.
                        if (valueItem.ValueType == LastValueItemValueType.Integer)
                        {
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                            {
                                formItem.Checked = (Int32)valueItem.Value == 1;
                            }
                            else
                            {
                                formItem.SetDatasourceValue((Int32)valueItem.Value == 1);
                            }
                        }
                        else
                        {
                            // We assume 'Y' as being true in all cases other than integer
                            if (valueItem.LastValueItem.ValueSetType == LastValueSetType.Gui)
                            {
                                // Case matters: "y" or an empty string leaves the box unchecked.
                                formItem.Checked = (String)valueItem.Value == "Y";
                            }
                            else
                            {
                                formItem.SetDatasourceValue((String)valueItem.Value == "Y");
                            }
                        }

                        break;
                    }
            }
        }

        #endregion

        #region Getting items from form

        /// <summary>
        /// The explicit numbers are what U_BOY_TYPE holds, so renumbering or reordering them would
        /// misread rows already saved.
        /// </summary>
        private enum LastValueItemValueType
        {
            String = 1,
            Integer = 2,
            Double = 3,
            DateTime = 4,
        }

        /// <summary>
        /// Value's runtime type must match ValueType, because the setters unbox it with direct
        /// casts such as (Int32) or (Double).
        /// </summary>
        private class LastValueItemValue
        {
            public LastValueItem LastValueItem { get; private set; }

            public LastValueItemValueType ValueType { get; private set; }

            public object Value { get; private set; }

            public LastValueItemValue(LastValueItem lastValueItem, LastValueItemValueType valueType, object value)
            {
                LastValueItem = lastValueItem;
                ValueType = valueType;
                Value = value;
            }
        }

        /// <summary>
        ///     Goes through the items definde and set values in the returned list.
        /// </summary>
        /// <param name="eventForm">The form we work with.</param>
        /// <param name="configuredItems">The definian that we will use with values.</param>
        /// <returns>List of the values found</returns>
        private List<LastValueItemValue> GetValuesFromForm(B1Form eventForm, List<LastValueItem> configuredItems)
        {
            // Items are read in configuration order, and each adds zero or one entry to result.
            var result = new List<LastValueItemValue>();

            foreach (LastValueItem lastItem in configuredItems)
            {
                try
                {
                    switch (lastItem.ValueSetType)
                    {
                        case LastValueSetType.UserdataSource:
                            GetValueFromFormUds(eventForm, lastItem, result);
                            break;
                        case LastValueSetType.GuiDatasource:
                        case LastValueSetType.Gui:
                            GetValueFromFormGui(eventForm, lastItem, result);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("valueSetType");
                    }
                }
                catch (Exception ex)
                {
                    // A failed read is reported, and that item is left out of result, so
                    // SaveNewValues writes no row for it.
                    Notification.StatusbarWarning("Error getting last value for item : " + lastItem.Uid + " ("+ ex + ")");
                }
            }

            return result;
        }

        /// <summary>
        /// The value is read through the item's data binding rather than from the control, and the
        /// bound field's type decides how it is stored.
        /// </summary>
        private static void GetValueFromFormGui(B1Form eventForm, LastValueItem lastItem, List<LastValueItemValue> result)
        {
            var item = eventForm.Items[lastItem.Uid];
            DataBind dataBind;

            switch (item.Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_EXTEDIT:
                    dataBind = new B1EditText(item.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_COMBO_BOX:
                    dataBind = new B1ComboBox(item.InnerItem, eventForm).DataBind;
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    dataBind = new B1CheckBox(item.InnerItem, eventForm).DataBind;
                    break;
                default:
                    return;
            }

            // Unbound items yield nothing, even when they are configured as Gui.
            if (!dataBind.DataBound)
            {
                return;
            }

            var tableName = dataBind.TableName;
            var alias = dataBind.Alias;

            B1DBDatasource valueDatasource;

            // A table name means a DB data source, whose field type picks the value type; an empty
            // table name means the alias names a user data source.
            if (!String.IsNullOrEmpty(tableName))
            {
                valueDatasource = eventForm.DBDatasources[tableName];
                var type = valueDatasource.Fields.Item(alias).Type;

                switch (type)
                {
                    case BoFieldsType.ft_Integer:
                    case BoFieldsType.ft_ShortNumber:
                        // Integer and short number fields are both stored as Integer and restored
                        // through ValueAsInteger or SetDatasourceValue(Int32).
                        result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Integer, valueDatasource.GetValueAsInteger(alias)));
                        break;
                    case BoFieldsType.ft_Date:
                        DateTime date = valueDatasource.GetValueAsDateTime(alias);
                        // A date equal to DateTime.MinValue is not stored, so nothing overwrites
                        // the field on the next load.
                        if (date != DateTime.MinValue)
                        {
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.DateTime, date));
                        }
                        break;
                    case BoFieldsType.ft_Quantity:
                    case BoFieldsType.ft_Rate:
                    case BoFieldsType.ft_Measure:
                    case BoFieldsType.ft_Percent:
                    case BoFieldsType.ft_Price:
                    case BoFieldsType.ft_Float:
                    case BoFieldsType.ft_Sum:
                        // These seven numeric kinds are all stored as Double text.
                        result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Double, valueDatasource.GetValueAsDouble(alias)));
                        break;
                    default:
                        var value = valueDatasource.GetValueAsString(alias);
                        // Empty text is skipped for edits and check boxes but kept for combo
                        // boxes, so a combo with no value still gets a row holding an empty
                        // string.
                        if (!String.IsNullOrEmpty(value))
                        {
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, value));
                        }
                        else if (item.Type == BoFormItemTypes.it_COMBO_BOX)
                        {
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, value));
                        }
                        break;
                }
            }
            else
            {
                // Here the user data source is looked up by the bind alias, whereas
                // GetValueFromFormUds looks it up by the item Uid.
                var userdatasource = eventForm.UserDatasources[alias];

                switch (userdatasource.DataType)
                {
                    case BoDataType.dt_SHORT_NUMBER:
                    case BoDataType.dt_LONG_NUMBER:
                        result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Integer, userdatasource.ValueAsInteger));
                        break;
                    case BoDataType.dt_QUANTITY:
                    case BoDataType.dt_PRICE:
                    case BoDataType.dt_RATE:
                    case BoDataType.dt_MEASURE:
                    case BoDataType.dt_SUM:
                    case BoDataType.dt_PERCENT:
                        result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Double, userdatasource.ValueAsDouble));
                        break;
                    case BoDataType.dt_DATE:
                        DateTime date = userdatasource.ValueAsDateTime;
                        if (date != DateTime.MinValue)
                        {
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.DateTime, date));
                        }
                        break;
                    default:
                        var value = userdatasource.ValueAsString;
                        if (!String.IsNullOrEmpty(value))
                        {
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, value));
                        }
                        else if (item.Type == BoFormItemTypes.it_COMBO_BOX)
                        {
                            result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, value));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the user data source named by the item Uid directly and, unlike the GUI path,
        /// stores MinValue dates and empty strings as they are.
        /// </summary>
        private static void GetValueFromFormUds(B1Form eventForm, LastValueItem lastItem, List<LastValueItemValue> result)
        {
            var userdatasource = eventForm.UserDatasources[lastItem.Uid];

            switch (userdatasource.DataType)
            {
                case BoDataType.dt_SHORT_NUMBER:
                case BoDataType.dt_LONG_NUMBER:
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Integer, userdatasource.ValueAsInteger));
                    break;
                case BoDataType.dt_QUANTITY:
                case BoDataType.dt_PRICE:
                case BoDataType.dt_RATE:
                case BoDataType.dt_MEASURE:
                case BoDataType.dt_SUM:
                case BoDataType.dt_PERCENT:
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.Double, userdatasource.ValueAsDouble));
                    break;
                case BoDataType.dt_DATE:
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.DateTime, userdatasource.ValueAsDateTime));
                    break;
                default:
                    // Any data type not listed above is stored as its string value.
                    result.Add(new LastValueItemValue(lastItem, LastValueItemValueType.String, userdatasource.ValueAsString));
                    break;
            }
        }

        #endregion
        
    }
}
