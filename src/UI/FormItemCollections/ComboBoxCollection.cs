using SBO.UI.Collections;
using SBO.UI.FormItems;
using SAPbouiCOM;
using System;
using System.Collections.Generic;
using ValidValues = SBO.UI.Collections.ValidValues;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Creates combo box items on the wrapped form and returns each one as a B1ComboBox. Each
    /// overload creates the item first, so if a later binding step fails, the item created here is
    /// not removed.
    /// </summary>
    public class ComboBoxCollection : ItemCollection
    {
        /// <summary>
        /// Access to ComboBoxCollection to Manage ComboBoxes on Forms
        /// </summary>
        /// <param name="innerB1Form"></param>
        public ComboBoxCollection(B1Form innerB1Form) 
            : base(innerB1Form) { }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string table, string field)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            try
            {
                // Binding to a table happens only when both table and field are non-blank.
                // Otherwise the combo box is left unbound and no error is raised.
                if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
                    comboBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception with the table and field in the message. The
                // original exception is not kept as the inner exception, so only its message
                // survives.
                throw new Exception($"Binding to table: {table} with field: {field} failed (Remember that userdefined tables must be referenced with its '@') - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string udsUid)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            try
            {
                // Unlike the table overloads, a null or blank udsUid is not filtered out, so
                // binding is always attempted. A failure surfaces as the wrapped exception below.
                comboBox.DataBind.SetBound(true, String.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception($"Binding to UDS with UID: {udsUid} failed - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, int width)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            // The width is set on the raw item before wrapping, so this combo box stays unbound.
            item.Width = width;
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string udsUid, int width)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            // The width is set before binding, so it is already applied even if binding throws.
            item.Width = width;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            try
            {
                comboBox.DataBind.SetBound(true, String.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception($"Binding to UDS with UID: {udsUid} failed - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string table, string field, int width)
        {
            // Reuses the table/field overload, which may skip binding, and then sets the width
            // through the wrapper.
            var b1ComboBox = Add(itemUid, displayDescription, table, field);
            b1ComboBox.Width = width;
            return b1ComboBox;
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="validValues"></param>
        /// <param name="displayDescription"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            var innerComboValidValues = ((SAPbouiCOM.ComboBox)item.Specific).ValidValues;
            // Every key is copied in the enumeration order of validValues. An exception from the
            // native Add is outside any try and propagates unwrapped.
            foreach (var key in validValues.Keys)
            {
                innerComboValidValues.Add(key, validValues[key]);
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="validValues"></param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription, string udsUid)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            var innerComboValidValues = comboBox.ValidValues;
            // Valid values are filled before binding. If binding then fails, the item keeps these
            // values.
            foreach (var key in validValues.Keys)
            {
                innerComboValidValues.Add(key, validValues[key]);
            }
            try
            {
                comboBox.DataBind.SetBound(true, String.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception($"Binding to UDS with UID: {udsUid} failed - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="validValues"></param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription, string udsUid, int width)
        {
            // Width is applied only after the item has been created, filled and bound.
            var b1ComboBox = Add(itemUid, validValues, displayDescription, udsUid);
            b1ComboBox.Width = width;
            return b1ComboBox;
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="validValues"></param>
        /// <param name="displayDescription"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription, string table, string field)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            var innerComboValidValues = comboBox.ValidValues;
            foreach (var key in validValues.Keys)
            {
                innerComboValidValues.Add(key, validValues[key]);
            }
            try
            {
                // Same blank check as the plain table overload: a blank table or field leaves the
                // filled combo box unbound.
                if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
                    comboBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception ex)
            {
                throw new Exception($"Binding to table: {table} with field: {field} failed (Remember that userdefined tables must be referenced with its '@') - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="validValues"></param>
        /// <param name="displayDescription"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription, string table, string field, int width)
        {
            var b1ComboBox = Add(itemUid, validValues, displayDescription, table, field);
            b1ComboBox.Width = width;
            return b1ComboBox;
        }

        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field)
        {
            // The pane level goes to CreateItem here. The UDS pane overloads set FromPane and
            // ToPane directly instead.
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            try
            {
                if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
                    comboBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception ex)
            {
                throw new Exception($"Binding to table: {table} with field: {field} failed (Remember that userdefined tables must be referenced with its '@') - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            // FromPane and ToPane are both set to panelevel, so the item shows only on that one
            // pane.
            item.FromPane = panelevel;
            item.ToPane = panelevel;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            try
            {
                comboBox.DataBind.SetBound(true, String.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception($"Binding to UDS with UID: {udsUid} failed - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid, int width)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            item.FromPane = panelevel;
            item.ToPane = panelevel;
            item.Width = width;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            try
            {
                comboBox.DataBind.SetBound(true, String.Empty, udsUid);
            }
            catch (Exception ex)
            {
                throw new Exception($"Binding to UDS with UID: {udsUid} failed - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }
        

        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, int width)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;
            item.Width = width;
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;
            return new B1ComboBox(item, InnerB1Form);
        }


        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="displayDescription"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field, int width)
        {
            // Delegates creation and binding to the pane overload, then applies width and pane
            // level through the wrapper.
            var b1Combo = AddToPane(panelevel, itemUid, displayDescription, table, field);
            b1Combo.Width = width;
            b1Combo.Panelevel(panelevel);
            return b1Combo;
        }
        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="validValues"></param>
        /// <param name="displayDescription"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, ValidValues validValues, bool displayDescription)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;
            var innerComboValidValues = ((SAPbouiCOM.ComboBox)item.Specific).ValidValues;
            // Enumerates key/value pairs directly rather than looking each key up. Exceptions from
            // the native Add propagate unwrapped.
            foreach (var key in validValues)
            {
                innerComboValidValues.Add(key.Key, key.Value);
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="validValues"></param>
        /// <param name="displayDescription"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, ValidValues validValues, bool displayDescription, string table, string field)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;
            var comboBox = (SAPbouiCOM.ComboBox)item.Specific;
            var innerComboValidValues = comboBox.ValidValues;
            foreach (var key in validValues)
            {
                innerComboValidValues.Add(key.Key, key.Value);
            }
            try
            {
                if (!string.IsNullOrWhiteSpace(table) && !string.IsNullOrWhiteSpace(field))
                    comboBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception ex)
            {
                throw new Exception($"Binding to table: {table} with field: {field} failed (Remember that userdefined tables must be referenced with its '@') - {ex.Message}");
            }
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Add ComboBox on the Form to the specified paneLevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="itemUid"></param>
        /// <param name="validValues"></param>
        /// <param name="displayDescription"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1ComboBox AddToPane(int panelevel, string itemUid, ValidValues validValues, bool displayDescription, string table, string field, int width)
        {
            // Creates the item through Add, which has no pane level, and then moves it to the pane
            // through Panelevel.
            var b1ComboBox = Add(itemUid, validValues, displayDescription, table, field);
            b1ComboBox.Width = width;
            b1ComboBox.Panelevel(panelevel);
            return b1ComboBox;
        }

        /// <summary>
        /// Mass Set ValidValues
        /// </summary>
        /// <param name="validValues"></param>
        /// <param name="comboboxes"></param>
        public void MassSetValidValues(Dictionary<string, string> validValues, params B1ComboBox[] comboboxes)
        {
            // With no combo boxes passed, nothing happens. The loop stops at the first failure,
            // and combo boxes before it keep their new values.
            foreach (var cb in comboboxes)
            {
                cb.SetValidValues(validValues);
            }
        }

        /// <summary>
        /// Mass Set ValidValues
        /// </summary>
        /// <param name="validValues"></param>
        /// <param name="comboboxesUid"></param>
        public void MassSetValidValues(Dictionary<string, string> validValues, params string[] comboboxesUid)
        {
            // Each uid is resolved through the form's combo box collection. An unknown uid fails
            // there, after earlier combo boxes have already been updated.
            var comboboxes = InnerB1Form.ComboBoxes;
            foreach (var uid in comboboxesUid)
            {
                comboboxes[uid].SetValidValues(validValues);
            }
        }
        
        /// <summary>
        /// Get access to the methodes of a ComboBox to manage the ComboBox
        /// </summary>
        /// <returns></returns>
        public new B1ComboBox this[string itemUid] => new B1ComboBox(GetItem(itemUid), InnerB1Form);
    }
}
