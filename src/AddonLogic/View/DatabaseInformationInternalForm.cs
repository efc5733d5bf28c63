/*
 * Builds an SAP Business One form for the same database-login settings, using the add-on's B1 form
 * wrappers. OpenForm copies the stored credentials into user datasources while the form is frozen.
 * On a HANA connection it hides the Windows option and forces username and password. Both option
 * buttons are bound to the one-character ConnectionType datasource, which holds "W" or "U".
 * EventItem handles item presses for FormType: Test connection, OK in update mode, and the two
 * option buttons. The CanConnect options given to OpenForm are used only by TestConnection.
 */
using static SBO.AddonLogic.LRF.SboTranslation;
using static System.Environment;
using System;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.AddonLogic.View
{
    using AddonLogic;
    using LRF;

    [B1Form(FormType, B1EventTypes.ItemPressed)]
    public class DatabaseInformationInternalForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// EventItem compares each event's FormTypeEx against this value, so events from other
        /// forms are ignored.
        /// </summary>
        public const string FormType = "BOY_SBO_DBIFI";
        private readonly DatabaseInformationCanConnectOptions _canConnectOptions;

        /// <summary>
        /// The structs below hold the item and datasource UIDs. DesignForm uses them to create
        /// items and the properties further down use them to look items up, so each must stay
        /// unique on the form.
        /// </summary>
        struct StaticText
        {
            public const string Username = "BOY_1";
            public const string Password = "BOY_2";
        }

        struct EditText
        {
            public const string Username = "BOY_3";
            public const string Password = "BOY_4";
            /// <summary>
            /// DesignForm moves this edit text off screen. SwithToWindowsAuthentication focuses it
            /// so that focus is not on the username or password box while they are disabled.
            /// </summary>
            public const string DummyItemForFocus = "BOY_12";
        }

        struct Button
        {
            public const string TestConnection = "BOY_7";
        }

        struct Userdatasource
        {
            public const string Username = "BOY_5";
            public const string Password = "BOY_6";
            /// <summary>
            /// The two option buttons read and write this datasource as "W" for Windows
            /// authentication and "U" for username and password.
            /// </summary>
            public const string ConnectionType = "BOY_9";
        }

        struct RadioButtons
        {
            public const string UseWindowsAuthentication = "BOY_10";
            public const string UseTheFollowingUsernameAndPassword = "BOY_11";
        }

        public static void OpenForm()
        {
            OpenForm(DatabaseInformationCanConnectOptions.None);
        }

        public static void OpenForm(DatabaseInformationCanConnectOptions canConnectOptions)
        {
            DatabaseInformationInternalForm oB1Form = new DatabaseInformationInternalForm(canConnectOptions);
            try
            {
                // Freeze batches the following updates. UnFreeze runs in finally, so the form is
                // not left frozen if GetDatabaseInformation or a datasource write throws.
                oB1Form.Freeze();
                DatabaseInformation databaseInformation = DatabaseInformationController.GetDatabaseInformation();

                oB1Form.UserDatasourceUsername.ValueAsString = databaseInformation.DatabaseUsername;
                oB1Form.UserDatasourcePassword.ValueAsString = databaseInformation.DatabasePassword;

                // The HANA check comes first, so on HANA the stored integrated-security flag is
                // ignored and username and password is always used.
                if (Addon.IsHanaConnection)
                {
                    oB1Form.OptionBtnUseWindowsAuthentication.Visible = false;
                    // "U" equals the ValOn of the username-and-password option button, so writing
                    // it to the bound datasource selects that button.
                    oB1Form.UserDatasourceConnectionType.ValueAsString = "U";
                    oB1Form.SwithToUsernameAndPassword();
                }
                else if (databaseInformation.UseIntegratedSecurity)
                {
                    oB1Form.UserDatasourceConnectionType.ValueAsString = "W";
                    oB1Form.SwithToWindowsAuthentication();
                }
                else
                {
                    oB1Form.UserDatasourceConnectionType.ValueAsString = "U";
                    oB1Form.SwithToUsernameAndPassword();
                }
            }
            finally
            {
                oB1Form.UnFreeze();
            }
        }

        private DatabaseInformationInternalForm() : this(DatabaseInformationCanConnectOptions.None)
        {
             
        }

        /// <summary>
        /// The base receives the title, a fixed border without a title bar, and a size of 330 by
        /// 140. DesignForm is passed as a callback to InitializeComponents.
        /// </summary>
        private DatabaseInformationInternalForm(DatabaseInformationCanConnectOptions canConnectOptions) : base(SboTranslation.DatabaseInformation, BoFormBorderStyle.fbs_FixedNoTitle, 330, 140)
        {
            _canConnectOptions = canConnectOptions; 
            InitializeComponents(DesignForm);
        }

        /// <summary>
        /// Design the form
        /// </summary>
        private void DesignForm()
        {
            UserDatasources.Add(Userdatasource.Username, BoDataType.dt_SHORT_TEXT, 254);
            UserDatasources.Add(Userdatasource.Password, BoDataType.dt_SHORT_TEXT, 254);
            // A length of 1 is enough for the "W" and "U" values the option buttons use.
            UserDatasources.Add(Userdatasource.ConnectionType, BoDataType.dt_SHORT_TEXT, 1);

            //                                        UID                Caption          
            var staticTextUsername = StaticTexts.Add(StaticText.Username, SboTranslation.Username);
            var staticTextPassword = StaticTexts.Add(StaticText.Password, SboTranslation.Password);

            //                                       UID            caption          DatasourceUID      width
            var editTextUsername = EditTexts.Add(EditText.Username, SboTranslation.Username, Userdatasource.Username, 150);
            var editTextPassword = EditTexts.Add(EditText.Password, SboTranslation.Password, Userdatasource.Password, 150);
            editTextPassword.IsPassword = true;
            var dummyTextForFocus = EditTexts.Add(EditText.DummyItemForFocus, "Dummy item for focus");
            dummyTextForFocus.MoveOffScreen();

            //                                       UID                      Caption
            var optionBtnUseWindowsAuthentication = OptionBtns.Add(RadioButtons.UseWindowsAuthentication, "Use Windows Authentication", Userdatasource.ConnectionType, String.Empty);
            optionBtnUseWindowsAuthentication.Width = 300;
                                                                               //Grupp
            var optionBtnUseUsernameAndPassword = OptionBtns.Add(RadioButtons.UseTheFollowingUsernameAndPassword, "Use the following User Name and Password", Userdatasource.ConnectionType, RadioButtons.UseWindowsAuthentication);
            optionBtnUseUsernameAndPassword.Width = 300;
            // With these values, a datasource holding "W" selects the Windows button and "U"
            // selects the other, and each button writes its own value when pressed.
            optionBtnUseWindowsAuthentication.ValOn = "W";
            optionBtnUseWindowsAuthentication.ValOff = "U";
            optionBtnUseUsernameAndPassword.ValOn = "U";
            optionBtnUseUsernameAndPassword.ValOff = "W";
            

            // Controls
            Buttons.AddOk();
            Buttons.AddCancel();
            Buttons.AddBottomRight(Button.TestConnection, SboTranslation.TestConnection, 100);

            //Place the controls on the form
            optionBtnUseWindowsAuthentication.Move(5,5);
            optionBtnUseUsernameAndPassword.PlaceBelow(optionBtnUseWindowsAuthentication);
            staticTextUsername.PlaceBelow(optionBtnUseUsernameAndPassword);
            staticTextUsername.Move(20,0);
            PlaceItems(2, true, staticTextUsername, editTextUsername, staticTextPassword, editTextPassword);

            // Set tab order
            SetTabOrder(editTextUsername,editTextPassword,dummyTextForFocus);
            AddSupportForHebrewLanguage();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            // The base handler runs first, then the form-type check limits the handling to this
            // form.
            base.EventItem(pVal);

            if (pVal.FormTypeEx == FormType)
            {
                // Test connection runs before SAP processes the press. OK is handled only in
                // update mode and before the action; SetDatabaseInformation then closes the form
                // itself.
                if (pVal.IsItemPressed(Button.TestConnection, EventState.BeforeAction))
                    TestConnection();
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
                    SetDatabaseInformation();
                else if (pVal.IsItemPressed(RadioButtons.UseWindowsAuthentication))
                    SwithToWindowsAuthentication();
                else if (pVal.IsItemPressed(RadioButtons.UseTheFollowingUsernameAndPassword))
                    SwithToUsernameAndPassword();
            }
        }

        private void SwithToWindowsAuthentication()
        {
            // Focus moves to the dummy item before the two boxes are disabled.
            EditTexts[EditText.DummyItemForFocus].Focus();
            EditTextUsername.Enabled = false;
            EditTextPassword.Enabled = false;
        }

        private void SwithToUsernameAndPassword()
        {
            EditTextUsername.Enabled = true;
            EditTextPassword.Enabled = true;
            EditTextUsername.Focus();
        }

        /// <summary>
        /// These properties look the item up by UID on every access rather than keeping a
        /// reference.
        /// </summary>
        private B1EditText EditTextPassword => EditTexts[EditText.Password];
        private B1EditText EditTextUsername => EditTexts[EditText.Username];

        private void SetDatabaseInformation()
        {
            var username = UserDatasourceUsername.ValueAsString;
            var password = UserDatasourcePassword.ValueAsString;
            // The Selected state of the Windows option decides integrated security. The username
            // and password are saved in either mode.
            var useIntegratedSercurity = OptionBtnUseWindowsAuthentication.Selected;

            DatabaseInformationController.SetDatabaseInformation(username, password, useIntegratedSercurity);
            // The form is closed before the status bar confirms the save.
            Close();
            Notification.StatusbarSuccess(LRF.SboTranslation.DatabaseInformationSaved);
        }

        private B1OptionBtn OptionBtnUseWindowsAuthentication => OptionBtns[RadioButtons.UseWindowsAuthentication];

        private B1UserDatasource UserDatasourcePassword => UserDatasources[Userdatasource.Password];

        private B1UserDatasource UserDatasourceUsername => UserDatasources[Userdatasource.Username];
        private B1UserDatasource UserDatasourceConnectionType => UserDatasources[Userdatasource.ConnectionType];

        private void TestConnection()
        {
            DatabaseInformationController.RefreshCachedConnectionResults();

            var username = UserDatasourceUsername.ValueAsString;
            var password = UserDatasourcePassword.ValueAsString;
            var useIntegratedSercurity = OptionBtnUseWindowsAuthentication.Selected;

            // Only the credentials and the mode come from the form; the server, database name and
            // database type come from Addon's current connection.
            var databaseInformation = new DatabaseInformation(username, password, useIntegratedSercurity, Addon.CurrentServerName, Addon.CurrentDatabaseName, Addon.CurrentDatabaseType);
            // This is the only use of _canConnectOptions; saving with OK does not check the
            // connection.
            var connectionResult = DatabaseInformationController.CanConnect(databaseInformation, _canConnectOptions);

            // On failure the controller's error message is placed on a new line inside the
            // translated CouldNotConnect text.
            Notification.MessageBox(connectionResult.CanConnect ? ConnectedSuccessfully : string.Format(CouldNotConnect, NewLine + connectionResult.ErrorMessage));
            
        }
    }
}
