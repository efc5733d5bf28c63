/*
 * Shows a small dialog for editing one employee's remote access user name, password and role, then
 * saves it and refreshes the form that opened it. OpenForm builds the dialog, stores the employee
 * id and the parent form's unique id in hidden user datasources, and pre-fills the fields from the
 * controller. When OK is pressed in update mode, UpdateData validates the input, saves it through
 * the controller, closes the dialog, and makes the parent form search again for the same employee.
 * The employee id and parent id pass from OpenForm to UpdateData only through those datasources.
 */
using System;
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.AddonLogic.View
{
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    public class EmployeeRemoteAccessForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_SBO_RASF";
        private EmployeeRemoteAccessForm()
            : base(SboTranslation.RemoteAccessSetup, BoFormBorderStyle.fbs_FixedNoTitle, 350, 130)
        {
            InitializeComponents(DesignForm);
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Item "1" is the standard OK/Update button. Only presses in update mode are handled,
            // and only in the before-action phase, so that setting BubbleEvent to false can still
            // cancel the client's own handling.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
            {
                UpdateData(pVal);
            }
        }

        private void UpdateData(B1ItemEvent pVal)
        {
            // Read before building the model so the id is still available for the parent refresh
            // after this form is closed.
            var employeeId = UserDatasources[Userdatasource.EmployeeId].ValueAsInteger;
            var data = new EmployeeRemoteAccess(
                UserDatasources[Userdatasource.User].ValueAsString,
                UserDatasources[Userdatasource.Password].ValueAsString,
                (EmployeeRemoterAccessRole) UserDatasources[Userdatasource.Role].ValueAsInteger);

            // An empty user name or password cancels the press and keeps the dialog open with
            // focus on the offending field, so nothing is saved.
            if (string.IsNullOrEmpty(data.User))
            {
                Notification.StatusbarError(SboTranslation.UserCantBeEmpty);
                EditTexts[EditText.User].Focus();
                pVal.BubbleEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(data.Pass))
            {
                Notification.StatusbarError(SboTranslation.PasswordCantBeEmpty);
                EditTexts[EditText.Password].Focus();
                pVal.BubbleEvent = false;
                return;
            }

            try
            {
                EmployeeRemoteAccessController.UpdateEmployeeData(employeeId, data);
                // The press is cancelled even on success, because this method closes the dialog
                // itself below.
                pVal.BubbleEvent = false;
                // Read before Close, since the value lives in this form's user datasources.
                var parentUniqueId = UserDatasources[Userdatasource.ParentUniqueId].ValueAsString;
                Close();
                var parentForm = B1Form.GetForm(parentUniqueId);
                
                // The parent may already be gone; if no form with that id is found, only the
                // success message is shown.
                if (parentForm != null)
                {
                    parentForm.Freeze();
                    // Reloads the employee on the parent by searching on item "33" with the saved
                    // id and pressing "1", so the parent shows the updated data.
                    parentForm.SwitchToFind();
                    parentForm.EditTexts["33"].ValueAsInteger = employeeId;
                    parentForm.Buttons["1"].Click();
                    parentForm.UnFreeze();
                }
                    
                Notification.StatusbarSuccess(SboTranslation.RemoteAccessSaved);
            }
            catch (Exception exception)
            {
                pVal.BubbleEvent = false;
                Log.WriteDefaultLogEntry(exception.ToString(), LogEntryType.Error);
                Notification.StatusbarError(exception.Message);
            }
        }

        /// <summary>
        /// Everything is filled inside one Freeze so the dialog is only redrawn once. The role
        /// combo gets its valid values before the Role datasource is set, so the stored role has a
        /// matching entry.
        /// </summary>
        public static void OpenForm(int employeeId, string parentUniqueId)
        {
            var form = new EmployeeRemoteAccessForm();
            using (form.Freeze())
            {
                form.Centrer();
                form.AddEnviromentInformationToTitle();
                form.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger = employeeId;
                form.UserDatasources[Userdatasource.ParentUniqueId].ValueAsString = parentUniqueId;
                form.ComboBoxes[Combobox.Role].SetValidValues(EmployeeRemoteAccessController.GetRolesAsValidValues());
                var data = EmployeeRemoteAccessController.GetEmployeeData(employeeId);
                form.UserDatasources[Userdatasource.User].ValueAsString = data.User;
                // A stored password is never put into the form; a fixed placeholder is shown
                // instead, so the field looks filled. With no stored password the field stays
                // empty, and UpdateData refuses to save until one is typed.
                if (!string.IsNullOrEmpty(data.Pass))
                {
                    form.UserDatasources[Userdatasource.Password].ValueAsString = "DUMMY_%#¤%1";
                }

                // The role enum is stored as its integer value, which UpdateData casts back to
                // EmployeeRemoterAccessRole.
                form.UserDatasources[Userdatasource.Role].ValueAsInteger = Convert.ToInt32(data.Role);
            }
        }

        /// <summary>
        /// Called once by InitializeComponents from the constructor. The datasource sizes limit the
        /// password to 50 characters and the user name to 254.
        /// </summary>
        private void DesignForm()
        {
            UserDatasources.Add(Userdatasource.EmployeeId, BoDataType.dt_SHORT_NUMBER);
            UserDatasources.Add(Userdatasource.Password, BoDataType.dt_SHORT_TEXT, 50);
            UserDatasources.Add(Userdatasource.Role, BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(Userdatasource.User, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(Userdatasource.ParentUniqueId, BoDataType.dt_SHORT_TEXT, 254);

            var title = StaticTexts.Add(StaticText.User, SboTranslation.User, 100);
            var password = StaticTexts.Add(StaticText.Password, SboTranslation.Password, 100);
            var role = StaticTexts.Add(StaticText.Role, SboTranslation.Role, 100);

            var editUserName = EditTexts.Add(EditText.User, SboTranslation.User, Userdatasource.User, 200);
            var editPassword = EditTexts.Add(EditText.Password, SboTranslation.Password,
                Userdatasource.Password, 200);
            editPassword.IsPassword = true;
            var comboRole = ComboBoxes.Add(Combobox.Role, true, Userdatasource.Role, 200);

            Buttons.AddOk();
            Buttons.AddCancel();

            // Only the first label gets a fixed position; PlaceItems lays out the rest relative to
            // it.
            title.Move(5, 5);
            PlaceItems(2, true, title, editUserName, password, editPassword,
                role, comboRole);
            SetTabOrder(editUserName, editPassword, comboRole);

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        private struct Combobox
        {
            public const string Role = "BOY_CB1";
        }

        private struct EditText
        {
            public const string User = "BOY_E1";
            public const string Password = "BOY_E2";
        }

        private struct StaticText
        {
            public const string User = "BOY_S1";
            public const string Password = "BOY_S2";
            public const string Role = "BOY_S3";
        }

        /// <summary>
        /// Hidden and bound datasource ids shared by DesignForm, OpenForm and UpdateData;
        /// EmployeeId and ParentUniqueId have no visible field.
        /// </summary>
        private struct Userdatasource
        {
            public const string User = "BOY_U1";
            public const string Password = "BOY_U2";
            public const string Role = "BOY_U3";
            public const string EmployeeId = "BOY_U4";
            public const string ParentUniqueId = "BOY_U5";
        }
    }
}
