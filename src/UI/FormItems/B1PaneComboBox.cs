using System;
using System.Globalization;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents a form item of type <see cref="SAPbouiCOM.BoFormItemTypes.it_PANE_COMBO_BOX"/>.
    /// </summary>
    [Obsolete("Candidate for deletion - Use Combobox instead")]
    public class B1PaneComboBox : B1Item
    {
        /// <summary>
        /// Cached on first access; every later access reuses the same COM PaneComboBox object.
        /// </summary>
        private SAPbouiCOM.PaneComboBox _cachedInnerSpecific;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="innerItem">The inner item.</param>
        /// <param name="innerB1Form">The owning form.</param>
        public B1PaneComboBox(SAPbouiCOM.Item innerItem, B1Form innerB1Form): base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Gets well-typed inner specific.
        /// </summary>
        public SAPbouiCOM.PaneComboBox InnerPaneComboBox
        {
            get
            {
                // The cast fails if the wrapped item is not a pane combo box.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.PaneComboBox)InnerItem.Specific);
            }
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.PaneComboBox.ValidValues"/>
        /// </summary>
        public B1ValidValues ValidValues
        {
            get
            {
                // Each read builds a new B1ValidValues wrapper around the live collection, so
                // wrappers from separate reads are distinct objects.
                return new B1ValidValues(InnerPaneComboBox.ValidValues);
            }
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.PaneComboBox.Select(object, SAPbouiCOM.BoSearchKey)"/>
        /// </summary>
        /// <param name="valueToSelect"></param>
        public void SelectByValue(string valueToSelect)
        {
            InnerPaneComboBox.Select(valueToSelect, SAPbouiCOM.BoSearchKey.psk_ByValue);
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.PaneComboBox.Select(object, SAPbouiCOM.BoSearchKey)"/>
        /// </summary>
        /// <param name="indexToSelect"></param>
        public void SelectByIndex(int indexToSelect)
        {
            // The index is zero-based, as Clear also relies on when it removes entry 0.
            InnerPaneComboBox.Select(indexToSelect, SAPbouiCOM.BoSearchKey.psk_Index);
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.PaneComboBox.Select(object, SAPbouiCOM.BoSearchKey)"/>
        /// </summary>
        /// <param name="descriptionToSelect"></param>
        public void SelectByDescription(string descriptionToSelect)
        {
            InnerPaneComboBox.Select(descriptionToSelect, SAPbouiCOM.BoSearchKey.psk_ByDescription);
        }

        /// <summary>
        /// Clears the valid values in the B1PaneComboBoxObj (use before adding valid values).
        /// </summary>
        public void Clear()
        {
            // Entry 0 is removed n times, with n read once before the loop, because each removal
            // shifts the remaining entries down; counting up an index against a shrinking list
            // would skip entries. An empty list runs zero times.
            var item = InnerPaneComboBox;
            for (int i = 0, n = item.ValidValues.Count; i < n; ++i)
                item.ValidValues.Remove(0, SAPbouiCOM.BoSearchKey.psk_Index);
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.PaneComboBox.Selected"/>.
        /// </summary>
        public B1ValidValue Selected
        {
            get
            {
                // Returns null when nothing is selected, so callers must check for null before
                // using the result.
                var innerObj = InnerPaneComboBox.Selected;
                if (innerObj != null) return new B1ValidValue(innerObj);
                return null;
            }
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.PaneComboBox.Active"/>
        /// </summary>
        public bool Active
        {
            get { return InnerPaneComboBox.Active; }
            set { InnerPaneComboBox.Active = value; }
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.ComboBox.ExpandType"/>
        /// </summary>
        public SAPbouiCOM.BoExpandType ExpandType
        {
            get { return InnerPaneComboBox.ExpandType; }
            set { InnerPaneComboBox.ExpandType = value; }
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.ComboBox.DataBind"/>
        /// </summary>
        public SAPbouiCOM.DataBind DataBind
        {
            get { return InnerPaneComboBox.DataBind; }
        }

        /// <summary>
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The string value to set.</param>
        public void SetDatasourceValue(string value)
        {
            // Unlike the other wrappers, each DataBind property here is a separate COM call; the
            // order of the checks and reads does not change the result.
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new SetDatasouceValueException(this);
            var tableName = InnerPaneComboBox.DataBind.TableName;
            var alias = InnerPaneComboBox.DataBind.Alias;
            // Non-empty table name: database data source keyed by table. Empty: user data source
            // keyed by alias only.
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
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The bool value to set.</param>
        public void SetDatasourceValue(bool value)
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new SetDatasouceValueException(this);
            var tableName = InnerPaneComboBox.DataBind.TableName;
            var alias = InnerPaneComboBox.DataBind.Alias;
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
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new SetDatasouceValueException(this);
            var tableName = InnerPaneComboBox.DataBind.TableName;
            var alias = InnerPaneComboBox.DataBind.Alias;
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
            // Goes through the double overload, so precision past about 15 significant digits is
            // lost.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The double value to set.</param>
        public void SetDatasourceValue(double value)
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new SetDatasouceValueException(this);
            var tableName = InnerPaneComboBox.DataBind.TableName;
            var alias = InnerPaneComboBox.DataBind.Alias;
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
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new SetDatasouceValueException(this);
            var tableName = InnerPaneComboBox.DataBind.TableName;
            var alias = InnerPaneComboBox.DataBind.Alias;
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
            // An unbound combo box throws GetDatasouceValueException instead of returning a
            // default value.
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = InnerPaneComboBox.DataBind.TableName;
            string alias = InnerPaneComboBox.DataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsString : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>bool value</returns>
        public bool GetDataSourceValueAsBoolean()
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = InnerPaneComboBox.DataBind.TableName;
            string alias = InnerPaneComboBox.DataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsBoolean : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>int value</returns>
        public int GetDataSourceValueAsInteger()
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            // Alias is read before table name here, as in the DateTime getter; the two reads do
            // not depend on each other.
            string alias = InnerPaneComboBox.DataBind.Alias;
            string tableName = InnerPaneComboBox.DataBind.TableName;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsInteger : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>decimal value</returns>
        public decimal GetDataSourceValueAsDecimal()
        {
            // Rounded through double: a stored 2.675 comes back as 2.675m, but values needing more
            // than 15 significant digits are cut.
            double valueAsDouble = GetDataSourceValueAsDouble();
            return Convert.ToDecimal(valueAsDouble, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>double value</returns>
        public double GetDataSourceValueAsDouble()
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = InnerPaneComboBox.DataBind.TableName;
            string alias = InnerPaneComboBox.DataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDouble : InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>DateTime value</returns>
        public DateTime GetDataSourceValueAsDateTime()
        {
            if (!InnerPaneComboBox.DataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string alias = InnerPaneComboBox.DataBind.Alias;
            string tableName = InnerPaneComboBox.DataBind.TableName;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDateTime : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
            return returnedValue;
        }
    }
}
