using System;
using System.Globalization;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents a form item of type <see cref="SAPbouiCOM.BoFormItemTypes.it_OPTION_BUTTON"/>.
    /// </summary>
    public class B1OptionBtn : B1Item
    {
        /// <summary>
        /// Filled on first access to InnerOptionBtn and reused afterwards, so the COM Specific
        /// object is fetched and cast at most once per wrapper instance.
        /// </summary>
        private SAPbouiCOM.OptionBtn _cachedInnerSpecific;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="innerItem">The inner item.</param>
        /// <param name="innerB1Form">The owning form.</param>
        public B1OptionBtn(SAPbouiCOM.Item innerItem, B1Form innerB1Form): base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Gets well-typed inner specific.
        /// </summary>
        public SAPbouiCOM.OptionBtn InnerOptionBtn
        {
            get
            {
                // The cast throws InvalidCastException if the wrapped item is not an option
                // button; a null Specific is not cached, so it would be fetched again on the next
                // access.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.OptionBtn)InnerItem.Specific);
            }
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.OptionBtn.Caption"/>
        /// </summary>
        public string Caption { get { return InnerOptionBtn.Caption; } set { InnerOptionBtn.Caption = value; } }

        /// <summary>
        /// <see cref="SAPbouiCOM.OptionBtn.Selected"/>
        /// </summary>
        public bool Selected { get { return InnerOptionBtn.Selected; } set { InnerOptionBtn.Selected = value; } }

        /// <summary>
        /// <see cref="SAPbouiCOM.OptionBtn.ValOff"/>
        /// </summary>
        public string ValOff { get { return InnerOptionBtn.ValOff; } set { InnerOptionBtn.ValOff = value; } }

        /// <summary>
        /// <see cref="SAPbouiCOM.OptionBtn.GroupWith(string)"/>
        /// </summary>
        /// <param name="targetUid"></param>
        public void GroupWith(string targetUid)
        {
            // Joins this button to the option group of the item with the given UID, so selecting
            // one button in the group clears the others.
            InnerOptionBtn.GroupWith(targetUid);
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.OptionBtn.ValOn"/>
        /// </summary>
        public string ValOn { get { return InnerOptionBtn.ValOn; } set { InnerOptionBtn.ValOn = value; } }

        /// <summary>
        /// <see cref="SAPbouiCOM.OptionBtn.DataBind"/>
        /// </summary>
        public SAPbouiCOM.DataBind DataBind
        {
            get { return InnerOptionBtn.DataBind; }
        }

        /// <summary>
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The string value to set.</param>
        public void SetDatasourceValue(string value)
        {
            // The bind is read once and its table name and alias reused, instead of asking the COM
            // object again for each property.
            var dataBind = InnerOptionBtn.DataBind;
            // An unbound item has no field to write, so this fails with SetDatasouceValueException
            // instead of writing to an empty alias.
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            // A non-empty table name means a database data source; an empty or null one means the
            // alias names a user data source on the form.
            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                // User data sources are indexed by alias alone, because they belong to no table.
                InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        /// <summary>
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The bool value to set.</param>
        public void SetDatasourceValue(bool value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);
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
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The DateTime value to set.</param>
        public void SetDatasourceValue(DateTime value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);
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
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The decimal value to set.</param>
        public void SetDatasourceValue(decimal value)
        {
            // Decimal values are stored through the double path because the data sources have no
            // decimal setter; precision past about 15 significant digits can be lost, for example
            // 0.1234567890123456789m.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The double value to set.</param>
        public void SetDatasourceValue(double value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);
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
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The int value to set.</param>
        public void SetDatasourceValue(int value)
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);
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
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>string value</returns>
        public string GetDataSourceValueAsString()
        {
            // Reads follow the same rule as writes: unbound fails, an empty table name means a
            // user data source, otherwise the database source is read.
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            // The conditional branches the opposite way to the setters (empty table name first),
            // but it selects the same source.
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsString : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>bool value</returns>
        public bool GetDataSourceValueAsBoolean()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsBoolean : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>int value</returns>
        public int GetDataSourceValueAsInteger()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsInteger : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>decimal value</returns>
        public decimal GetDataSourceValueAsDecimal()
        {
            // Reads as double and widens to decimal, so the value carries only double precision; a
            // stored 0.1 returns as 0.1m because Convert.ToDecimal rounds to 15 significant
            // digits.
            double valueAsDouble = GetDataSourceValueAsDouble();
            return Convert.ToDecimal(valueAsDouble, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>double value</returns>
        public double GetDataSourceValueAsDouble()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDouble : InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>DateTime value</returns>
        public DateTime GetDataSourceValueAsDateTime()
        {
            var dataBind = InnerOptionBtn.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDateTime : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
            return returnedValue;
        }
    }
}
