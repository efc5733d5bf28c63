using System;
using System.Globalization;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents a form item of type <see cref="SAPbouiCOM.BoFormItemTypes.it_PICTURE"/>.
    /// </summary>
    public class B1PictureBox : B1Item
    {
        /// <summary>
        /// Filled once from InnerItem.Specific and reused for every later property access.
        /// </summary>
        private SAPbouiCOM.PictureBox _cachedInnerSpecific;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="innerItem">The inner item.</param>
        /// <param name="innerB1Form">The owning form.</param>
        public B1PictureBox(SAPbouiCOM.Item innerItem, B1Form innerB1Form): base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Gets well-typed inner specific.
        /// </summary>
        public SAPbouiCOM.PictureBox InnerPictureBox
        {
            get
            {
                // The cast fails if the wrapped item is not a picture item.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.PictureBox)InnerItem.Specific);
            }
        }

        /// <summary>
        /// <see cref="SAPbouiCOM.PictureBox.Picture"/>
        /// </summary>
        public string Picture { get { return InnerPictureBox.Picture; } set { InnerPictureBox.Picture = value; } }

        /// <summary>
        /// <see cref="SAPbouiCOM.PictureBox.DataBind"/>
        /// </summary>
        public SAPbouiCOM.DataBind DataBind
        {
            get { return InnerPictureBox.DataBind; }
        }

        /// <summary>
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The string value to set.</param>
        public void SetDatasourceValue(string value)
        {
            // A bound picture is read and written through its data source field, as with the other
            // items; binding is checked before each access.
            var dataBind = InnerPictureBox.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            // Empty table name selects the form's user data source by alias; otherwise the
            // database data source for that table is used.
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
            var dataBind = InnerPictureBox.DataBind;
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
            var dataBind = InnerPictureBox.DataBind;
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
            // Converted to double before storing, so decimals beyond double precision are rounded.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the value of the datasource this item is binded to.
        /// </summary>
        /// <param name="value">The double value to set.</param>
        public void SetDatasourceValue(double value)
        {
            var dataBind = InnerPictureBox.DataBind;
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
            var dataBind = InnerPictureBox.DataBind;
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
            // Throws GetDatasouceValueException when the picture is not bound, so callers cannot
            // tell "unbound" apart from an empty value by the return alone.
            var dataBind = InnerPictureBox.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsString : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
            return returnedValue;
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>bool value</returns>
        public bool GetDataSourceValueAsBoolean()
        {
            var dataBind = InnerPictureBox.DataBind;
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
            var dataBind = InnerPictureBox.DataBind;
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
            // Decimal is derived from the double read, with at most 15 significant digits kept.
            double valueAsDouble = GetDataSourceValueAsDouble();
            return Convert.ToDecimal(valueAsDouble, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value of the datasource this item is binded to.
        /// </summary>
        /// <returns>double value</returns>
        public double GetDataSourceValueAsDouble()
        {
            var dataBind = InnerPictureBox.DataBind;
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
            var dataBind = InnerPictureBox.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            var returnedValue = string.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDateTime : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
            return returnedValue;
        }
    }
}
