using System;
using System.Globalization;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// B1 Editbox object
    /// </summary>
    public class B1EditText : B1Item
    {
        /// <summary>
        /// The specific control is fetched once and cached on first use; later reads reuse it.
        /// </summary>
        private SAPbouiCOM.EditText _cachedInnerSpecific;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="B1EditText"/> class.
        /// </summary>
        /// <param name="innerItem">The inner item.</param>
        /// <param name="innerB1Form">The inner B1 form.</param>
        public B1EditText(SAPbouiCOM.Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        #endregion

        /// <summary>
        /// Gets the inner SAPbouiCOM object.
        /// </summary>
        /// <value>The inner form.</value>
        public SAPbouiCOM.EditText InnerEditText
        {
            // The cast assumes the wrapped item's Specific object is an EditText; any other item
            // type makes it throw.
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.EditText) InnerItem.Specific); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="B1EditText"/> is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool Active
        {
            get { return InnerEditText.Active; }
            set { InnerEditText.Active = value; }
        }

        /// <summary>
        /// Gets or sets the tab order.
        /// </summary>
        /// <value>The tab order.</value>
        public int TabOrder
        {
            get { return InnerEditText.TabOrder; }
            set { InnerEditText.TabOrder = value; }
        }


        /// <summary>
        /// Sets the underlying chooseformlist
        /// </summary>
        /// <param name="chooseFromListUid">The choose from list uid.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetChooseFromList(string chooseFromListUid, string fieldName)
        {
            try
            {
                // The list UID is assigned before the alias; both sit in one try so that either
                // failure reports the pair.
                InnerEditText.ChooseFromListUID = chooseFromListUid;
                InnerEditText.ChooseFromListAlias = fieldName;
            }
            catch (Exception ex)
            {
                // The rethrow keeps only the inner message, so the original exception type and
                // stack trace are dropped.
                throw new Exception("Error setting Choose From List: " + chooseFromListUid + " (FieldName: " + fieldName + ") - " + ex.Message);
            }
        }

        /// <summary>
        /// Gets the underlying chooseformlistuid.
        /// </summary>
        /// <returns></returns>
        public string GetChooseFromListUID()
        {
            return InnerEditText.ChooseFromListUID;
        }

        /// <summary>
        /// Gets the underlying chooseformlistalias.
        /// </summary>
        /// <returns></returns>
        public string GetChooseFromListAlias()
        {
            return InnerEditText.ChooseFromListAlias;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [suppress zeros].
        /// </summary>
        /// <value><c>true</c> if [suppress zeros]; otherwise, <c>false</c>.</value>
        public bool SuppressZeros
        {
            get { return InnerEditText.SuppressZeros; }
            set { InnerEditText.SuppressZeros = value; }
        }

        /// <summary>
        /// Gets or sets the EditBox's value.
        /// </summary>
        /// <value>The edit box's value.</value>
        /// <exception cref="System.Exception"></exception>
        public string Value
        {
            get { return InnerEditText.Value; }
            set
            {
                try
                {
                    InnerEditText.Value = value;
                }
                catch (Exception e)
                {
                    // The item's unique id is added to the message so a failure can be traced to
                    // the field that caused it.
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + e.Message);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        /// <exception cref="System.Exception"></exception>
        public string ValueAsString
        {
            get { return InnerEditText.Value; }

            set
            {
                try
                {
                    InnerEditText.Value = value;
                }
                catch (Exception e)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " + e.Message);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value as B1Price.
        /// </summary>
        /// <value>The value as B1Price.</value>
        /// <exception cref="System.Exception"></exception>
        /// <exception cref="System.ApplicationException">Thrown when an error has occurred within a specified context of an application </exception>
        public B1Price ValueAsB1Price
        {
            get
            {
                // Get the current company info
                B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();

                // Create a new NumberFormatInfo with
                // valid values for this b1 instance
                var numberFormat = new NumberFormatInfo
                {
                    NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                    NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
                };

                // Get the value.
                string textValue = ValueAsString;
                // An empty box gives a price of zero with no currency instead of a parse error.
                if (string.IsNullOrEmpty(textValue))
                {
                    return new B1Price(null, 0);
                }

                // Split the textValue into the
                // currency and price parts.
                B1Currency currency = Currencies.GetCurrencyFromString(textValue);
                var isNegative = textValue.Contains("(");

                // Chop of the currency.
                textValue = textValue.Replace(currency.CurrencyCode, string.Empty);
                // Chop of (
                textValue = textValue.Replace("(", string.Empty);
                // Chop of )
                textValue = textValue.Replace(")", string.Empty);

                double price;
                try
                {
                    // The company's decimal and thousands separators drive the parse, so
                    // "1.234,50" reads as 1234.5 when they are "," and ".".
                    price = Convert.ToDouble(textValue.Trim(), numberFormat);
                }
                catch (FormatException)
                {
                    // Only FormatException is turned into an ApplicationException; overflow and
                    // other errors pass up unchanged.
                    throw new ApplicationException(String.Format("Error while converting {0}to a number", textValue));
                }

                if (isNegative)
                    price = -Math.Abs(price);

                // Create a new B1Price object and
                // fill it with values retrived from
                // the dialog.
                return new B1Price(currency, price);
            }

            // Set method
            set
            {
                // Build the string value.
                string textValue = string.Empty;
                // A null price clears the box by writing an empty string.
                if (value != null)
                {
                    // Get the current company info
                    B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();

                    // Create a new NumberFormatInfo with
                    // valid values for this b1 instance
                    var numberFormat = new NumberFormatInfo
                    {
                        NumberDecimalSeparator = companyInfo.DecimalAndSeparators.DecimalSeperator,
                        NumberGroupSeparator = companyInfo.DecimalAndSeparators.ThousandsSeparator
                    };

                    if (value.Currency != null)
                    {
                        // There is a currency.
                        textValue =
                            String.Format(
                                companyInfo.DecimalAndSeparators.DisplayCurrencyOnTheRight ? "{1} {0}" : "{0} {1}",
                                value.Currency, value.Price.ToString(numberFormat));
                    }
                    else
                    {
                        // There is not a currency.
                        textValue = value.Price.ToString(numberFormat);
                    }
                }

                // Set the updated value.
                InnerEditText.Value = textValue;
            }
        }

        /// <summary>
        /// Gets or sets the value as B1Time.
        /// </summary>
        /// <value>The value as B1Time.</value>
        /// <exception cref="System.Exception"></exception>
        public B1Time ValueAsB1Time
        {
            // The raw text goes straight into B1Time, with no padding and no check for an empty
            // box.
            get { return new B1Time(InnerEditText.Value); }

            set
            {
                try
                {
                    // Build the string value from
                    // the B1Time value.
                    string textValue = value.Hour.ToString().PadLeft(2, '0') +
                                       value.Minute.ToString().PadLeft(2, '0');

                    // Set the updated value.
                    InnerEditText.Value = textValue;
                }
                catch (Exception e)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " +
                                        e.Message);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value as double.
        /// After get.
        /// </summary>
        /// <value>The value as double.</value>
        /// <exception cref="System.Exception"></exception>
        public double ValueAsDouble
        {
            get
            {
                string value = InnerEditText.Value;
                // An empty or null box reads as 0, not as a parse error.
                if (string.IsNullOrEmpty(value))
                {
                    return 0;
                }
                // Parsing uses the invariant culture, so the text must use "." for decimals
                // whatever the company separators are.
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }

            set
            {
                try
                {
                    // Writing uses the invariant culture as well, so the value read back matches
                    // the getter.
                    InnerEditText.Value = value.ToString(CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " +
                                        e.Message);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value as decimal.
        /// After get.
        /// </summary>
        /// <value>The value as decimal.</value>
        public decimal ValueAsDecimal
        {
            get { return Convert.ToDecimal(ValueAsDouble, CultureInfo.InvariantCulture); }
            set { ValueAsDouble = Convert.ToDouble(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets or sets the value as integer.
        /// After get.
        /// </summary>
        /// <value>The value as integer.</value>
        /// <exception cref="System.Exception"></exception>
        public int ValueAsInteger
        {
            get
            {
                string value = InnerEditText.Value;
                return string.IsNullOrEmpty(value) ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            set
            {
                try
                {
                    // The integer is written with the current culture, while the getter parses
                    // with the invariant one.
                    InnerEditText.Value = value.ToString();
                }
                catch (Exception e)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " +
                                        e.Message);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value as date time.
        /// After get.
        /// </summary>
        /// <value>The value as date time.</value>
        /// <exception cref="System.Exception"></exception>
        public DateTime ValueAsDateTime
        {
            get
            {
                string value = InnerEditText.Value;
                // Only an empty string counts as no date; a null value would go to ParseExact and
                // throw.
                return value != string.Empty
                           ? DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture)
                           : DateTime.MinValue;
            }

            set
            {
                try
                {
                    // The same "yyyyMMdd" pattern keeps the setter and getter in agreement.
                    InnerEditText.Value = value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " +
                                        e.Message);
                }
            }
        }

        /// <summary>
        /// Gets or sets the string.
        /// Exposes the .String property of an edittext
        /// </summary>
        /// <value>The string.</value>
        /// <exception cref="System.Exception"></exception>
        public string String
        {
            // String is a separate property from Value on the control, and the two can differ.
            get { return InnerEditText.String; }
            set
            {
                try
                {
                    InnerEditText.String = value;
                }
                catch (Exception e)
                {
                    throw new Exception("Error setting value " + value + " on item " + InnerItem.UniqueID + ": " +
                                        e.Message);
                }
            }
        }

        /// <summary>
        /// Gets the data bind.
        /// </summary>
        /// <value>The data bind.</value>
        public SAPbouiCOM.DataBind DataBind
        {
            get { return InnerEditText.DataBind; }
        }

        /// <summary>
        /// Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(string value)
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            // Every data source accessor first checks that the control is bound and throws if it
            // is not.
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            // An empty table name means the binding points at a user data source found by alias;
            // otherwise the database data source for that table is used.
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        /// <summary>
        /// Sets the datasource value.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(bool value)
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        /// <summary>
        /// Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(DateTime value)
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
            }
        }

        /// <summary>
        /// Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(decimal value)
        {
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(double value)
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
            }
        }

        /// <summary>
        /// Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(int value)
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }

        /// <summary>
        /// Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(B1Time value)
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            // The time is stored as an integer HHmm, so 14:05 becomes 1405 and 0:07 becomes 7.
            int dateTimeInt = Convert.ToInt32(value.Hour.ToString().PadLeft(2, '0') + value.Minute.ToString().PadLeft(2, '0'));
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            if (!string.IsNullOrEmpty(tableName))
            {
                // Both kinds of data source receive the same integer form.
                InnerForm.DBDatasources[tableName].SetValue(alias, dateTimeInt);
            }
            else
            {
                InnerForm.UserDatasources[alias].ValueAsInteger = dateTimeInt;
            }
        }

        /// <summary>
        /// Gets the datasource value as string.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public string GetDataSourceValueAsString()
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                       ? InnerForm.UserDatasources[alias].ValueAsString
                       : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        /// <summary>
        /// Gets the datasource value as b1 time.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public B1Time GetDataSourceValueAsB1Time()
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // Stored times lose their leading zeros, so 7 is padded to "0007" before it goes into
            // B1Time.
            return string.IsNullOrEmpty(tableName)
                       ? new B1Time(InnerForm.UserDatasources[alias].ValueAsString.PadLeft(4, '0'))
                       : new B1Time(InnerForm.DBDatasources[tableName].GetValueAsString(alias).PadLeft(4, '0'));
        }

        /// <summary>
        /// Gets the datasource value as boolean.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public bool GetDataSourceValueAsBoolean()
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                       ? InnerForm.UserDatasources[alias].ValueAsBoolean
                       : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        /// <summary>
        /// Gets the datasource value as integer.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public int GetDataSourceValueAsInteger()
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                       ? InnerForm.UserDatasources[alias].ValueAsInteger
                       : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }

        /// <summary>
        /// Gets the datasource value as decimal.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public decimal GetDataSourceValueAsDecimal()
        {
            // The decimal is made from the double, so it keeps only double precision.
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the datasource value as double.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public double GetDataSourceValueAsDouble()
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                       ? InnerForm.UserDatasources[alias].ValueAsDouble
                       : InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        /// <summary>
        /// Gets the datasource value as date time.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public DateTime GetDataSourceValueAsDateTime()
        {
            SAPbouiCOM.DataBind dataBind = InnerEditText.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            return string.IsNullOrEmpty(tableName)
                       ? InnerForm.UserDatasources[alias].ValueAsDateTime
                       : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }

        /// <summary>
        /// Clicks the picker.
        /// </summary>
        public void ClickPicker()
        {
            InnerEditText.ClickPicker();
        }

        /// <summary>
        /// Gets the type of the picker.
        /// </summary>
        /// <value>The type of the picker.</value>
        public SAPbouiCOM.BoPickerType PickerType
        {
            get { return InnerEditText.PickerType; }
        }

        /// <summary>
        /// Gets or sets the scroll bars.
        /// </summary>
        /// <value>The scroll bars.</value>
        public SAPbouiCOM.BoScrollBars ScrollBars
        {
            get { return InnerEditText.ScrollBars; }
            set { InnerEditText.ScrollBars = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is password.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is password; otherwise, <c>false</c>.
        /// </value>
        public bool IsPassword
        {
            get { return InnerEditText.IsPassword; }
            set { InnerEditText.IsPassword = value; }
        }

        /// <summary>
        /// Gets the chooseFromList uid.
        /// </summary>
        /// <value>The ChooseFromList uid.</value>
        public string ChooseFromListUid
        {
            get { return InnerEditText.ChooseFromListUID; }
        }
    }
}
