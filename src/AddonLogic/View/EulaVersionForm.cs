/*
 * Shows an end-user licence agreement loaded from Eula.txt in the add-on folder and records the
 * user's acceptance of a given version. OpenForm creates the form, fills its text area and four
 * integer user datasources with the version parts, and centres it. EventItem then routes button
 * presses: accepting writes the stored version and current user back through
 * EulaVersionController, and declining ends the process after a confirmation prompt. The _canClose
 * flag blocks closing the window until one of these choices has been made.
 */
using System;
using System.IO;
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;

namespace SBO.AddonLogic.View
{
    [B1Form("BOY_SBO_EULA",
        B1EventTypes.ItemPressed,
        B1EventTypes.FormClosing)]
    public class EulaVersionForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Starts false and is set only just before Close(), so the closing veto in EventItem lets
        /// exactly those programmatic closes through.
        /// </summary>
        private bool _canClose;
        public const string FormType = "BOY_SBO_EULA";

        private struct Button
        {
            public const string Accept = "BOY_2";
            public const string DoNotAccept = "BOY_3";
        }

        private struct EditText
        {
            public const string Eula = "BOY_1";
        }

        /// <summary>
        /// These datasources carry the EULA text and the version being offered; OpenForm writes
        /// them and UpdateEulaVersion reads them back, so the version travels with the form
        /// instance.
        /// </summary>
        private struct Userdatasource
        {
            public const string EulaText = "BOY_4";
            public const string VersionMajor = "BOY_5";
            public const string VersionMinor = "BOY_6";
            public const string VersionBuild = "BOY_7";
            public const string VersionRevision = "BOY_8";
        }

        /// <summary>
        /// Private, so instances come only from OpenForm; the window is a floating 800 by 550 form.
        /// </summary>
        private EulaVersionForm() : base("EULA", BoFormBorderStyle.bofbs_Floating, 800, 550)
        {
            InitializeComponents(DesignForm);
        }

        /// <summary>
        /// The base handler runs first, then the decline and accept buttons are checked before the
        /// closing case, so a button press is never treated as a blocked close.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(Button.DoNotAccept))
            {
                ConfirmEulaExit();
            }
            else if (pVal.IsItemPressed(Button.Accept))
            {
                UpdateEulaVersion();
            }
            else if(!_canClose && pVal.IsFormClosing())
            {
                // Any close not preceded by a choice is cancelled by clearing BubbleEvent, and the
                // user is told to choose.
                Notification.StatusbarError(SboTranslation.PleaseMakeAChoice);
                pVal.BubbleEvent = false;
            }
        }

        private void ConfirmEulaExit()
        {
            // If the prompt is refused nothing changes and the form stays open.
            var confirm = Notification.Prompt(SboTranslation.ExitEulaWarning);
            if (confirm)
            {
                _canClose = true;
                Close();
                // Ends the whole process with exit code -1, so the add-on does not keep running
                // without acceptance.
                Environment.Exit(-1);
            }
        }

        private void UpdateEulaVersion()
        {
            // The existing record for this product is loaded and only its Version and User are
            // overwritten before it is saved back.
            var eulaVersion = EulaVersionController.GetEulaVersionFromDatabase(Addon.AddonData.ProductIdentifier);
            var majorVersion = UserDatasources[Userdatasource.VersionMajor].ValueAsInteger;
            var minorVersion = UserDatasources[Userdatasource.VersionMinor].ValueAsInteger;
            var buildVersion = UserDatasources[Userdatasource.VersionBuild].ValueAsInteger;
            var revisionVersion = UserDatasources[Userdatasource.VersionRevision].ValueAsInteger;

            eulaVersion.Version = new Version(majorVersion, minorVersion, buildVersion, revisionVersion);
            eulaVersion.User = SBO.Enviroment.UserInformation.CurrentUser.InternalKey;
            EulaVersionController.UpdateEulaVersion(eulaVersion);

            _canClose = true;
            Close();
        }

        public static void OpenForm(Version version)
        {
            var filePath = Addon.AddonData.GetAddonFolder() + @"\Eula.txt";

            // The form is skipped when another modal form is active, a restart is pending, or
            // there is no EULA file to show.
            if (ModalFormIsActive() || Addon.RequiresRestart || !File.Exists(filePath))
            {
                return;
            }

            var text = File.ReadAllText(filePath);
            var form = new EulaVersionForm();
            // All fields are filled while the form is frozen; the using block releases the freeze
            // even if a step throws.
            using (form.Freeze())
            {
                var addonName = Addon.AddonData.AddonHumanName;
                form.Title = $"{SboTranslation.EndUserLicenseAgreement} ({version}) - {addonName} ";
                // Each occurrence of the _ADDON_NAME_ placeholder in the file text becomes the
                // add-on's display name.
                form.UserDatasources[Userdatasource.EulaText].ValueAsString = text.Replace("_ADDON_NAME_", addonName);
                form.UserDatasources[Userdatasource.VersionMajor].ValueAsInteger = version.Major;
                form.UserDatasources[Userdatasource.VersionMinor].ValueAsInteger = version.Minor;
                form.UserDatasources[Userdatasource.VersionBuild].ValueAsInteger = version.Build;
                form.UserDatasources[Userdatasource.VersionRevision].ValueAsInteger = version.Revision;
                form.Centrer();
            }
        }

        private static bool ModalFormIsActive()
        {
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception ex)
            {
                // If the active form cannot be read, the error is logged and the method answers
                // true, so OpenForm does not open the EULA.
                Log.WriteDefaultLogEntry("Error checking for modal form in EULA (" + ex.Message + ")", LogEntryType.Warning);
                return true;
            }
        }

        private void DesignForm()
        {
            UserDatasources.Add(Userdatasource.EulaText);
            // Long-number datasources of size 11 hold each version component as an integer.
            UserDatasources.Add(Userdatasource.VersionMajor, BoDataType.dt_LONG_NUMBER, 11);
            UserDatasources.Add(Userdatasource.VersionMinor, BoDataType.dt_LONG_NUMBER, 11);
            UserDatasources.Add(Userdatasource.VersionBuild, BoDataType.dt_LONG_NUMBER, 11);
            UserDatasources.Add(Userdatasource.VersionRevision, BoDataType.dt_LONG_NUMBER, 11);
            var eula = EditTexts.AddTextArea(EditText.Eula, "EULA", Userdatasource.EulaText, 765, 475);
            // Disabled, so the agreement text can be read but not edited.
            eula.Enabled = false;
            eula.Move(5, 5);

            var doAccept = Buttons.AddOk(Button.Accept, SboTranslation.IAccept, 120);
            var doNotAccept = Buttons.Add(Button.DoNotAccept, SboTranslation.Cancel);
            doNotAccept.PlaceRightTo(doAccept, 3);

            AddSupportForHebrewLanguage();
            // Called last so the saved layout includes every item and the language adjustment.
            SaveToXML();
        }
    }
}
