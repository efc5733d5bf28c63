/*
 * Describes a form item or matrix cell as dynamic syntax strings, with its bound table and field,
 * and as a basic SQL query on that table. GetInformation gets the item's data binding through the
 * wrapper for its item type. It reads the bound field's type from either a database or a user data
 * source and maps that type to NUMBER, DATE or "0". The results go into an immutable
 * DynamicSyntaxInformation, whose GetSql uses the table name and form type. LastPressed is static
 * state shared across calls and cleared by ResetLastPressed.
 */
using System;
using System.Text;
using SBO.ID;
using SBO.UI;
using SBO.UI.FormItems;

namespace SBO.AddonLogic.Control.CopySystemInformation
{
    internal class DynamicSyntaxInformationController
    {
        internal static DynamicSyntaxInformation LastPressed { get; set; }

        internal static void ResetLastPressed()
        {
            LastPressed = null;
        }

        internal DynamicSyntaxInformation GetInformation(B1Form eventForm, string itemUid, string colUid)
        {
            var tempItem = eventForm.Items[itemUid];

            SAPbouiCOM.DataBind dataBind = null;
            // Item types not listed here leave dataBind null, so the syntax falls back to type "0"
            // with no table syntax and no value.
            switch ( tempItem.Type )
            {
                case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                case SAPbouiCOM.BoFormItemTypes.it_EXTEDIT:
                    dataBind = new B1EditText(tempItem.InnerItem, eventForm).DataBind;
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                    dataBind = new B1ComboBox(tempItem.InnerItem, eventForm).DataBind;
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_PICTURE:
                    dataBind = new B1PictureBox(tempItem.InnerItem, eventForm).DataBind;
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX:
                    dataBind = new B1CheckBox(tempItem.InnerItem, eventForm).DataBind;
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_OPTION_BUTTON:
                    dataBind = new B1OptionBtn(tempItem.InnerItem, eventForm).DataBind;
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                    B1Matrix tempMatrix = new B1Matrix(tempItem.InnerItem, eventForm);
                    // A matrix binds per column, so without a column uid no binding is read at
                    // all.
                    if ( !string.IsNullOrEmpty(colUid) )
                    {
                        dataBind = tempMatrix.Columns[colUid].DataBind;
                    }
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_BUTTON_COMBO:
                    dataBind = new B1ButtonCombobox(tempItem.InnerItem, eventForm).DataBind;
                    break;
            }

            SAPbouiCOM.BoFieldsType? fieldsType = null;
            string tableName = null;
            string tableField = null;
            string value = null;
            SAPbouiCOM.BoDataType? dataType = null;
            if ( dataBind != null )
            {
                tableName = dataBind.TableName;
                tableField = dataBind.Alias;

                // Table plus alias reads the field type from the form's database data source,
                // while an alias alone is looked up as a user data source. A table without an
                // alias matches neither branch.
                if (!string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(tableField))
                {
                    try
                    {
                        var tempDataSource = eventForm.DBDatasources[tableName];
                        var tempField = tempDataSource.Fields.Item(tableField);
                        fieldsType = tempField.Type;

                        // Only combo boxes capture their current value; every other item type
                        // returns Value as null.
                        if (tempItem.Type == SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX)
                        {
                            value = tempDataSource.GetValueAsString(tableField);
                        }
                    }
                    catch
                    { }
                }
                else if (!string.IsNullOrEmpty(tableField))
                {
                    try
                    {
                        var tempUserDatasource = eventForm.UserDatasources[tableField];
                        dataType = tempUserDatasource.DataType;
                        if (tempItem.Type == SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX)
                        {
                            value = tempUserDatasource.ValueAsString;
                        }
                    }
                    catch
                    { }
                    finally
                    {
                        // Clearing the alias in finally means a user data source bind always
                        // returns a null TableField, whether or not the lookup succeeded.
                        tableField = null;
                    }
                }
            }

            // "0" remains when the type is unknown or is neither numeric nor a date, for example a
            // text field.
            string dataTypeAsString = "0";
            // At most one of fieldsType and dataType is set, since they come from the mutually
            // exclusive branches above.
            if ( fieldsType != null )
            {
                switch ( fieldsType )
                {
                    case SAPbouiCOM.BoFieldsType.ft_Integer:
                    case SAPbouiCOM.BoFieldsType.ft_ShortNumber:
                    case SAPbouiCOM.BoFieldsType.ft_Float:
                    case SAPbouiCOM.BoFieldsType.ft_Quantity:
                    case SAPbouiCOM.BoFieldsType.ft_Measure:
                    case SAPbouiCOM.BoFieldsType.ft_Price:
                    case SAPbouiCOM.BoFieldsType.ft_Rate:
                    case SAPbouiCOM.BoFieldsType.ft_Sum:
                    case SAPbouiCOM.BoFieldsType.ft_Percent:
                        dataTypeAsString = "NUMBER";
                        break;
                    case SAPbouiCOM.BoFieldsType.ft_Date:
                        dataTypeAsString = "DATE";
                        break;
                }
            }
            else if ( dataType != null )
            {
                switch ( dataType )
                {
                    case SAPbouiCOM.BoDataType.dt_LONG_NUMBER:
                    case SAPbouiCOM.BoDataType.dt_SHORT_NUMBER:
                    case SAPbouiCOM.BoDataType.dt_RATE:
                    case SAPbouiCOM.BoDataType.dt_MEASURE:
                    case SAPbouiCOM.BoDataType.dt_PRICE:
                    case SAPbouiCOM.BoDataType.dt_QUANTITY:
                    case SAPbouiCOM.BoDataType.dt_PERCENT:
                    case SAPbouiCOM.BoDataType.dt_SUM:
                        dataTypeAsString = "NUMBER";
                        break;
                    case SAPbouiCOM.BoDataType.dt_DATE:
                        dataTypeAsString = "DATE";
                        break;
                }
            }

            string itemSyntax;
            // Example: item "38", column "1" and a numeric field give "$[$38.1.NUMBER]". Item "4"
            // with no column and an unknown type gives "$[$4.0.0]".
            if (!string.IsNullOrEmpty(colUid))
                itemSyntax = "$[$" + itemUid + "." + colUid + "." + dataTypeAsString + "]";
            else
                itemSyntax = "$[$" + itemUid + ".0." + dataTypeAsString + "]";

            
            string tableSyntax = null;
            // Table syntax exists only for database-bound items outside matrices, for example
            // "$[OABC.Field]" for table "OABC" and alias "Field".
            if (!string.IsNullOrEmpty(tableName) && string.IsNullOrEmpty(colUid))
            {
                tableSyntax = "$[" + tableName + "." + tableField + "]";
            }

            // This fallback runs after tableSyntax is built, so a table derived from the form type
            // reaches TableName and GetSql but never TableSyntax.
            if (string.IsNullOrWhiteSpace(tableName))
            {
                tableName = Table.GetFromFormType(eventForm.TypeEx);
            }

            return new DynamicSyntaxInformation(
                eventForm.TypeEx,
                itemSyntax,
                tableSyntax,
                tableName,
                tableField,
                itemUid,
                colUid,
                value
                );
        }
    }

    /// <summary>
    /// Immutable carrier of the values computed by GetInformation; _formType is kept only so GetSql
    /// can tell document forms apart.
    /// </summary>
    internal class DynamicSyntaxInformation
    {
        private readonly string _formType;
        public string ItemSyntax { get; }
        public string TableSyntax { get; }
        public string TableName { get; }
        public string TableField { get; }
        public string ItemUid { get; }
        public string ColUid { get; }

        public string Value { get; }

        public DynamicSyntaxInformation(string formType, string itemSyntax, string tableSyntax, string tableName, string tableField, string itemUid, string colUid, string value)
        {
            _formType = formType;
            ItemSyntax = itemSyntax;
            TableSyntax = tableSyntax;
            TableName = tableName;
            TableField = tableField;
            ItemUid = itemUid;
            ColUid = colUid;
            Value = value;
        }

        /// <summary>
        /// Returns null without a table name; otherwise returns one or two lines of SQL text, each
        /// ended by a line break.
        /// </summary>
        public string GetSql()
        {
            if (string.IsNullOrWhiteSpace(TableName)) return null;

            StringBuilder sb = new StringBuilder();

            if (FormType.IsSalesOrPurchaseDocument(_formType))
            {
                // The related table names drop the header table's first letter and append 1, 3, 10
                // or 12. "OABC" gives Lines "ABC1", Freight "ABC3", SpecialLines "ABC10" and
                // AddressExtension "ABC12".
                string basetable = TableName.Substring(1);

                if (Addon.IsHanaConnection)
                {
                    // The HANA variant quotes each name in the comment as well, to match the
                    // double-quoted identifiers used in the SELECT below.
                    sb.AppendLine("--(Header = \"" + TableName + "\", Lines = \"" + basetable + "1\", Freight = \"" + basetable + "3\", SpecialLines = \"" + basetable + "10\", AddressExtension = \"" + basetable + "12\")");
                }
                else
                {
                    sb.AppendLine("--(Header = " + TableName + ", Lines = " + basetable + "1, Freight = " + basetable + "3, SpecialLines = " + basetable + "10, AddressExtension = " + basetable + "12)");
                }
            }

            // HANA quotes the identifier with double quotes and other servers use square brackets,
            // e.g. SELECT * FROM [OABC] T0.
            sb.AppendLine(Addon.IsHanaConnection ? "SELECT * FROM \"" + TableName + "\" T0" : "SELECT * FROM [" + TableName + "] T0");

            return sb.ToString();
        }
    }
}
