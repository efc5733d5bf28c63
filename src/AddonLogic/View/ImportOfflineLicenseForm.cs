/*
 * Lets the user import an offline license by pasting license text, after placing the license
 * request link on the clipboard and in the text area. On opening, the form builds the link from
 * the installation and system ids. When internet is available it also tries to download the
 * encrypted license and fill it in. Pressing OK in update mode stores the text as license data for
 * the product identifier held in a user data source, then validates the license again and closes
 * the form. InitializeForm and UpdateLicenseData build the same link, and the update step compares
 * the text against it to detect that nothing was pasted.
 */
using System;
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Control.CopySystemInformation;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.AddonLogic.View
{
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    internal class ImportOfflineLicenseForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Reads and writes the stored license data. It is created once in the constructor over a
        /// BestPossibleConnectionContext.
        /// </summary>
        private readonly LicenseDataController _licenseDataController;

        public const string FormType = "BOY_B1UP_OFFLIC";

        private B1StaticText HelpTextContinued => StaticTexts[StaticText.HelpTextCont];
        private B1EditText TextAreaLicense => EditTexts[TextFields.Text];
        private B1UserDatasource UdsProductIdentifier => UserDatasources[UserdataSource.ProductIdentifier];

        private struct StaticText
        {
            public const string HelpText = "BOY_T01";
            public const string HelpTextCont = "BOY_T02";
        }
        private struct TextFields
        {
            public const string Text = "BOY_TF01";
        }
        private struct UserdataSource
        {
            public const string Text = "BOY_U01";
            public const string ProductIdentifier = "BOY_U02";
        }

        private ImportOfflineLicenseForm(string productIdentifier)
            : base(SboTranslation.OfflineLicense, BoFormBorderStyle.fbs_FixedNoTitle, 400, 200)
        {
            _licenseDataController = new LicenseDataController(new BestPossibleConnectionContext());
            InitializeForm(productIdentifier);
        }

        private void InitializeForm(string productIdentifier)
        {
            DesignForm();
            // The product identifier is kept in a user data source, so UpdateLicenseData can read
            // it when OK is pressed.
            UdsProductIdentifier.ValueAsString = productIdentifier;

            using (Freeze())
            {
                // The installation id is the installation id and the system id joined by an
                // underscore; for example, 123 and 45 give "123_45".
                var installationId = Addon.CurrentInstallationId + "_" + Addon.CurrentSystemId;
                var addonData = Addon.AddonData;

                var url = LicenseChecker.GetLicenseUrl(installationId, addonData, true);

                // The link goes both to the clipboard and into the text area, and stays there if
                // the download below fails or returns nothing.
                new ClipboardTextController().SetClipboardText(url);
                TextAreaLicense.String = url;
                HelpTextContinued.Caption = SboTranslation.LinkToAcquireAnOfflineLicenseCopiedToClipboard;

                if (new InternetConnectivityController().IsInternetAvailable())
                {
                    string license = null;
                    // Download failures are swallowed, so the form falls back to the link and the
                    // clipboard hint.
                    try
                    {
                        license = LicenseChecker.DownloadEncryptedLicense(installationId, addonData);
                    }
                    catch
                    {
                        // ignored
                    }
                    // Only a non-empty download replaces the link, and the hint then tells the
                    // user to press update.
                    if (!string.IsNullOrEmpty(license))
                    {
                        TextAreaLicense.String = license;
                        HelpTextContinued.Caption = SboTranslation.TheOfflineLicenseWasAutomaticallyPastedInPressUpdateToImport;
                    }
                }
            }
        }

        private void DesignForm()
        {
            if (LoadedFromXml()) return;

            UserDatasources.Add(UserdataSource.Text, BoDataType.dt_LONG_TEXT, 100 * 64);
            UserDatasources.Add(UserdataSource.ProductIdentifier, BoDataType.dt_SHORT_TEXT, 100);

            var stHelp = StaticTexts.Add(StaticText.HelpText, SboTranslation.ToImportAnOfflineLicensePleasePasteItInBelow, 390);
            var stHelpCont = StaticTexts.Add(StaticText.HelpTextCont, string.Empty, 390);
            stHelpCont.ForeColorEx = System.Drawing.Color.Maroon;

            var txtArea = EditTexts.AddTextArea(
                TextFields.Text,
                string.Empty,
                UserdataSource.Text,
                375,
                80,
                true);

            stHelp.Move(5, 5);
            txtArea.PlaceBelow(stHelp);
            stHelpCont.PlaceBelow(txtArea);

            Buttons.AddOk();

            SaveToXML();
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // The press is handled only before the action and only in update mode, so
            // UpdateLicenseData can cancel it by setting BubbleEvent to false.
            if (pVal.IsItemPressed("1", EventState.BeforeAction) && pVal.IsFormModeUpdate)
            {
                UpdateLicenseData(pVal);
            }
        }

        private void UpdateLicenseData(B1ItemEvent pVal)
        {
            var installationId = Addon.CurrentInstallationId + "_" + Addon.CurrentSystemId;
            var addonData = Addon.AddonData;

            var url = LicenseChecker.GetLicenseUrl(installationId, addonData, true);

            var text = TextAreaLicense.ValueAsString;
            // If the text still equals the link, nothing was pasted, so the press is cancelled and
            // the form stays open.
            if (text == url)
            {
                Notification.StatusbarError("You have not pasted in valid license data yet");
                pVal.BubbleEvent = false;
                return;
            }

            // When no record exists yet for the identifier, a new one is created with that
            // identifier. In either case Data and LastUpdated are overwritten before the update.
            var licenseData = _licenseDataController.GetLicenseData(UdsProductIdentifier.ValueAsString);
            if (licenseData == null)
            {
                licenseData = new LicenseData {Identifier = UdsProductIdentifier.ValueAsString};
            }
            licenseData.Data = text;
            licenseData.LastUpdated = DateTime.Today;
            _licenseDataController.UpdateLicenseData(licenseData);

            // After the message box, the form closes any open forms of that type, validates the
            // current license with the current add-on data, and then closes itself.
            Notification.MessageBox(SboTranslation.LicenseDataHasBeenUpdated + Environment.NewLine + SboTranslation.PleaseRestartAddOnToUseIt);
            B1Form.CloseFormsOfType("BOY_SBO_LICENSEEX");

            LicenseChecker.ValidateLicense(Addon.AddonData, Addon.License);

            Close();
        }

        public static ImportOfflineLicenseForm OpenForm(string addonDataProductIdentifier) => new ImportOfflineLicenseForm(addonDataProductIdentifier);
    }
}
