/*
 * Wraps an SAP Business One UI checkbox item so callers can read and write its caption, checked
 * state and on/off values, and read or write the data source it is bound to. Each typed data
 * source method reads the checkbox's DataBind and throws on an unbound checkbox. Otherwise it goes
 * to the form's DB data source when a table name is set, or to the user data source named by the
 * alias.
 */
using System;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1CheckBox : B1Item
    {
        public B1CheckBox(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Stays null until InnerCheckBox is first read, then holds the typed checkbox.
        /// </summary>
        private SAPbouiCOM.CheckBox _cachedInnerSpecific;
        /// <summary>
        /// Casts InnerItem.Specific on first access and reuses it afterwards, so every member below
        /// shares one COM object. If the item is not a checkbox, the cast throws
        /// InvalidCastException and nothing is cached, so the next access tries again.
        /// </summary>
        public SAPbouiCOM.CheckBox InnerCheckBox => _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.CheckBox)InnerItem.Specific);

        /// <summary>
        /// Caption, Checked, ValOff and ValOn all pass straight through to the underlying checkbox,
        /// and no copy is kept here.
        /// </summary>
        public string Caption
        {
            get { return InnerCheckBox.Caption; }
            set { InnerCheckBox.Caption = value; }
        }

        public bool Checked
        {
            get { return InnerCheckBox.Checked; }
            set { InnerCheckBox.Checked = value; }
        }
       
        public string ValOff
        {
            get { return InnerCheckBox.ValOff; }
            set { InnerCheckBox.ValOff = value; }
        }

        public string ValOn
        {
            get { return InnerCheckBox.ValOn; }
            set { InnerCheckBox.ValOn = value; }
        }

        /// <summary>
        /// This is the same DataBind that every data source method below inspects.
        /// </summary>
        public DataBind DataBind { get { return InnerCheckBox.DataBind; } }


        /// <summary>
        /// An unbound checkbox throws SetDatasouceValueException before anything is written. A
        /// non-empty TableName selects the form's DB data source keyed by the alias, and an empty
        /// or null TableName means a user data source looked up by alias. For example, TableName ""
        /// with Alias "UD_1" sets UserDatasources["UD_1"].ValueAsString.
        /// </summary>
        public void SetDatasourceValue(string value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
                // Returning here keeps a DB-bound write from also touching a user data source.
                return;
            }
            InnerForm.UserDatasources[alias].ValueAsString = value;
        }

        /// <summary>
        /// The bool, DateTime, double and int overloads take the same route as the string one and
        /// differ only in the typed setter used on the user data source.
        /// </summary>
        public void SetDatasourceValue(bool value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
                return;
            }
            InnerForm.UserDatasources[alias].ValueAsBoolean = value;
        }

        public void SetDatasourceValue(DateTime value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
                return;
            }
            InnerForm.UserDatasources[alias].ValueAsDateTime = value;
        }

        /// <summary>
        /// Routes through the double overload, so a decimal with more significant digits than a
        /// double can hold (about 15 to 17) is rounded before it is stored.
        /// </summary>
        public void SetDatasourceValue(decimal value)
        {
            SetDatasourceValue(Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        public void SetDatasourceValue(double value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
                return;
            }
            InnerForm.UserDatasources[alias].ValueAsDouble = value;
        }

        public void SetDatasourceValue(int value)
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
                return;
            }
            InnerForm.UserDatasources[alias].ValueAsInteger = value;
        }

        /// <summary>
        /// Mirrors the setters. It throws GetDatasouceValueException when unbound, reads the user
        /// data source by alias when TableName is empty or null, and otherwise asks the DB data
        /// source for the alias. The other typed getters differ only in the accessor used.
        /// </summary>
        public string GetDataSourceValueAsString()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsString;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }


        public bool GetDataSourceValueAsBoolean()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsBoolean;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        public int GetDataSourceValueAsInteger()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsInteger;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }


        /// <summary>
        /// Reads through the double getter and converts. Convert.ToDecimal throws OverflowException
        /// when the double is NaN, infinite or outside the decimal range.
        /// </summary>
        public decimal GetDataSourceValueAsDecimal()
        {
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), System.Globalization.CultureInfo.InvariantCulture);
        }

        public double GetDataSourceValueAsDouble()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsDouble;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        public DateTime GetDataSourceValueAsDateTime()
        {
            DataBind dataBind = InnerCheckBox.DataBind;
            if (!dataBind.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }
            string tableName = dataBind.TableName;
            string alias = dataBind.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerForm.UserDatasources[alias].ValueAsDateTime;
            }
            return InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }
    }
}
