using System;
using System.Globalization;

namespace SBO.UI.FormItems
{
    /// <summary>
    ///     B1 Folder object.
    /// </summary>
    public class B1Folder : B1Item
    {
        /// <summary>
        /// The specific Folder object is cached after the first cast from the item.
        /// </summary>
        private SAPbouiCOM.Folder _cachedInnerSpecific;

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="B1Folder" /> class.
        /// </summary>
        /// <param name="innerItem">The inner item.</param>
        /// <param name="innerB1Form">The inner B1 form.</param>
        public B1Folder(SAPbouiCOM.Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
        }

        #endregion

        /// <summary>
        ///     Gets the inner SAPbouiCOM object.
        /// </summary>
        /// <value>The inner form.</value>
        public SAPbouiCOM.Folder InnerFolder
        {
            // The cast requires the wrapped item to be a Folder; any other item type makes it
            // throw.
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.Folder) InnerItem.Specific); }
        }

        /// <summary>
        ///     Groups the with.
        /// </summary>
        /// <param name="targetItemUid">The target item uid.</param>
        public void GroupWith(string targetItemUid)
        {
            InnerFolder.GroupWith(targetItemUid);
        }

        /// <summary>
        ///     Selects this instance.
        /// </summary>
        public void Select()
        {
            InnerFolder.Select();
        }

        /// <summary>
        ///     Gets or sets the caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption
        {
            get { return InnerFolder.Caption; }

            set { InnerFolder.Caption = value; }
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="B1Folder" /> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        public bool Selected
        {
            get { return InnerFolder.Selected; }
        }

        /// <summary>
        ///     Gets or sets the ValOff.
        /// </summary>
        /// <value>The ValOff.</value>
        public string ValOff
        {
            get { return InnerFolder.ValOff; }

            set { InnerFolder.ValOff = value; }
        }

        /// <summary>
        ///     Gets or sets the ValOn.
        /// </summary>
        /// <value>The ValOn.</value>
        public string ValOn
        {
            get { return InnerFolder.ValOn; }

            set { InnerFolder.ValOn = value; }
        }

        /// <summary>
        ///     Gets the data bind.
        /// </summary>
        /// <value>The data bind.</value>
        public SAPbouiCOM.DataBind DataBind
        {
            get { return InnerFolder.DataBind; }
        }

        /// <summary>
        ///     Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(string value)
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
            // A folder bound to nothing throws instead of writing to a default source.
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;
            // With no table name the binding uses a user data source keyed by alias; with one, the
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
        ///     Sets the datasource value.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(bool value)
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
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
        ///     Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(DateTime value)
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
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
        ///     Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(decimal value)
        {
            // A decimal is stored through double, so digits past double precision are lost.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///     Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(double value)
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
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
        ///     Sets the datasource value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <exception cref="SetDatasouceValueException"></exception>
        public void SetDatasourceValue(int value)
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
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
        ///     Gets the datasource value as string.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public string GetDataSourceValueAsString()
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
            // Reads need a bound folder in the same way writes do, or this exception is thrown.
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            // The empty-table rule picks the user data source here too, in line with the setters.
            return string.IsNullOrEmpty(tableName)
                       ? InnerForm.UserDatasources[alias].ValueAsString
                       : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        /// <summary>
        ///     Gets the datasource value as boolean.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public bool GetDataSourceValueAsBoolean()
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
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
        ///     Gets the datasource value as integer.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public int GetDataSourceValueAsInteger()
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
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
        ///     Gets the datasource value as decimal.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public decimal GetDataSourceValueAsDecimal()
        {
            // The decimal is built from the double read, so it carries only double precision.
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Gets the datasource value as double.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public double GetDataSourceValueAsDouble()
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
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
        ///     Gets the datasource value as date time.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="GetDatasouceValueException"></exception>
        public DateTime GetDataSourceValueAsDateTime()
        {
            SAPbouiCOM.DataBind dataBind = InnerFolder.DataBind;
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
    }
}
