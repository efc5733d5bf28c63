/*
 * Shows the demo-license sign-up dialog of the add-on and sends its data to the portal. OpenForm
 * is the entry point: it refuses when a modal form is active, tries an automatic activation when
 * the portal already has a customer id for this installation, and otherwise fetches countries and
 * partners and constructs the form, reporting the outcome as a StatusOfLicenseCreation. The
 * constructor calls DesignForm, fills both combo boxes and, unless the company or database name
 * contains DEMO, prefills fields from company and user data. A press of Send goes through
 * EventItem to ValidateInfoAndSendIt, which checks the required fields, posts them, repeats the
 * license check and closes the form. Field values are read and written through user data sources
 * keyed by the UserdataSource constants, never through the controls.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

#endregion

namespace SBO.AddonLogic.View
{
    /// <summary>
    /// Outcome of OpenForm; Error covers an active or unreadable modal form, a failed country or
    /// partner lookup, and an exception while constructing the form.
    /// </summary>
    public enum StatusOfLicenseCreation
    {
        AddedDemoLicenseAutomatically = 1,
        ShowedDemoLicenseCreationForm = 2,
        Error = 3,
    }

    /// <summary>
    /// Ties this class to FormType and the ItemPressed event type, the event that EventItem
    /// handles.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    internal class CreateDemoLicenseForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_SBO_DEMOLICENSE";

        /// <summary>
        /// Item ids grouped by control kind; DesignForm creates items under these ids and the rest
        /// of the class finds them by the same strings.
        /// </summary>
        private struct Button
        {
            public const string Send = "BOY_43";
        }

        private struct StaticText
        {
            public const string CompanyName = "BOY_2";
            public const string ContactPerson = "BOY_3";
            public const string Country = "BOY_4";
            public const string Address = "BOY_5";
            public const string ZipCode = "BOY_6";
            public const string City = "BOY_7";
            public const string Email = "BOY_9";
            public const string Reseller = "BOY_13";

            public const string Intoduction = "BOY_40";
            public const string Intoduction1 = "BOY_41";
            public const string Intoduction2 = "BOY_42";
        }

        private struct EditText
        {
            public const string CompanyName = "BOY_14";
            public const string ContactPerson = "BOY_15";
            public const string Address = "BOY_16";
            public const string ZipCode = "BOY_17";
            public const string City = "BOY_18";
            public const string Email = "BOY_20";
        }

        private struct Combobox
        {
            public const string Country = "BOY_24";
            public const string Reseller = "BOY_26";
        }

        /// <summary>
        /// Country is a long number holding the country id key from GetCountries, while Reseller is
        /// text holding a partner id or the placeholder "-1".
        /// </summary>
        private struct UserdataSource
        {
            public const string CustomerType = "BOY_27";
            public const string CompanyName = "BOY_28";
            public const string ContactPerson = "BOY_29";
            public const string Country = "BOY_30";
            public const string Address = "BOY_31";
            public const string ZipCode = "BOY_32";
            public const string City = "BOY_33";
            public const string Email = "BOY_35";
            public const string Reseller = "BOY_39";
            public const string ProductId = "BOY_44";
        }

        /// <summary>
        /// Private, so only OpenForm builds it, after it has fetched the countries and partners
        /// passed in here.
        /// </summary>
        private CreateDemoLicenseForm(string productIdentifier,
                                      Dictionary<string, string> countries,
                                      Dictionary<string, string> partners)
            : base(SboTranslation.SignupForDemoLicense,
                   BoFormBorderStyle.fbs_FixedNoTitle,
                   320,
                   280)
        {
            // DesignForm has to run first, since it creates the data sources and items that the
            // following lines look up by id.
            DesignForm();
            using (Freeze())
            {
                StaticTexts[StaticText.Intoduction].Caption =
                    string.Format(SboTranslation.WeCouldNotFindAValidLicenseFor,
                                  Addon.AddonData.AddonHumanName);
                B1ComboBox countryCombo = ComboBoxes[Combobox.Country];
                countryCombo.SetValidValues(countries);
                countryCombo.DisplayDescription = true;
                countryCombo.ExpandType = BoExpandType.et_ValueDescription;
                // Country defaults to id 1 and keeps that value when the prefill below is skipped
                // or reading the company country fails.
                UserDatasources[UserdataSource.Country].ValueAsInteger = 1;
                UserDatasources[UserdataSource.ProductId].ValueAsString = productIdentifier;
                B1ComboBox partnerCombo = ComboBoxes[Combobox.Reseller];
                partnerCombo.DisplayDescription = true;
                partnerCombo.ExpandType = BoExpandType.et_ValueDescription;
                // An entry "-1" with empty text is put first and selected, so the reseller starts
                // blank; ValidateInfoAndSendIt stops with a warning while it is still -1.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref partners);
                partnerCombo.SetValidValues(partners);
                UserDatasources[UserdataSource.Reseller].ValueAsString = "-1";
                B1CompanyInfo sboCompany = B1CompanyInfo.GetCompanyInfo();
                // Prefill happens only when neither the company name nor the database name
                // contains DEMO in any case; for example a database named "TestDemoDb" upper-cases
                // to "TESTDEMODB", so all these fields stay empty for the user to fill.
                if (!sboCompany.Name.ToUpperInvariant().Contains("DEMO")
                    && !Addon.CachedStartupInformation.Database.ToUpperInvariant().Contains("DEMO"))
                {
                    UserDatasources[UserdataSource.CompanyName].ValueAsString =
                        sboCompany.Name;
                    UserDatasources[UserdataSource.ContactPerson].ValueAsString =
                        UserInformation.CurrentUser.Name;
                    UserDatasources[UserdataSource.Email].ValueAsString =
                        UserInformation.CurrentUser.Email;
                    // Writing the company country into the integer country source may throw; the
                    // empty catch lets the remaining address fields still be prefilled and leaves
                    // the country at 1.
                    try
                    {
                        UserDatasources[UserdataSource.Country].ValueAsString =
                            sboCompany.Address.Country;
                    }
                    catch
                    {
                    }
                    UserDatasources[UserdataSource.ZipCode].ValueAsString =
                        sboCompany.Address.ZipCode;
                    UserDatasources[UserdataSource.City].ValueAsString =
                        sboCompany.Address.City;
                    UserDatasources[UserdataSource.Address].ValueAsString =
                        sboCompany.Address.Street;
                }
                Centrer();
            }
        }

        /// <summary>
        /// Base handling runs first; then only a Send press in the before-action phase is handled,
        /// which is the phase in which setting BubbleEvent can still cancel it.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(Button.Send, EventState.BeforeAction))
            {
                ValidateInfoAndSendIt(pVal);
            }
        }

        /// <summary>
        /// Company name, address, zip code, city, email and product identifier are required;
        /// contact person and country are not checked. Missing names are collected so a single
        /// status bar message lists all of them.
        /// </summary>
        private void ValidateInfoAndSendIt(B1ItemEvent pVal)
        {
            string companyName = UserDatasources[UserdataSource.CompanyName].ValueAsString;
            string address1 = UserDatasources[UserdataSource.Address].ValueAsString;
            string zipCode = UserDatasources[UserdataSource.ZipCode].ValueAsString;
            string city = UserDatasources[UserdataSource.City].ValueAsString;
            string email = UserDatasources[UserdataSource.Email].ValueAsString;
            string productIdentifier = UserDatasources[UserdataSource.ProductId].ValueAsString;
            List<string> errors = new List<string>();
            if (string.IsNullOrEmpty(companyName))
            {
                errors.Add(SboTranslation.CompanyName);
            }
            if (string.IsNullOrEmpty(address1))
            {
                errors.Add(SboTranslation.Address);
            }
            if (string.IsNullOrEmpty(zipCode))
            {
                errors.Add(SboTranslation.ZipCode);
            }
            if (string.IsNullOrEmpty(city))
            {
                errors.Add(SboTranslation.City);
            }
            if (string.IsNullOrEmpty(email))
            {
                errors.Add(SboTranslation.Email);
            }
            if (string.IsNullOrEmpty(productIdentifier))
            {
                errors.Add(SboTranslation.ProductIdentifier);
            }

            if (errors.Count == 0)
            {
                string contactPerson = UserDatasources[UserdataSource.ContactPerson].ValueAsString;
                int countryCode = UserDatasources[UserdataSource.Country].ValueAsInteger;
                string reseller = UserDatasources[UserdataSource.Reseller].ValueAsString;
                // The installation id is built as installation id, underscore, system id, the same
                // form OpenForm uses for the customer lookup.
                string installationId = Addon.CurrentInstallationId + "_" +Addon.CurrentSystemId;
                try
                {
                    // A reseller value that is not a number makes Convert.ToInt32 throw, which
                    // lands in the catch below just like a failed request.
                    int resellerAsInt = Convert.ToInt32(reseller);
                    // Returning here leaves the form open and does not touch BubbleEvent, unlike
                    // the missing-field branch.
                    if (resellerAsInt == -1)
                    {
                        Notification.StatusbarWarning(SboTranslation.YouHaveToSelectAReseller);
                        return;
                    }
                    var controller = new CreateDemoLicenseController();

                    var portalDetailsDto = new PortalCreateDemo(installationId,
                                                                productIdentifier,
                                                                address1,
                                                                city,
                                                                contactPerson,
                                                                companyName,
                                                                email,
                                                                resellerAsInt,
                                                                countryCode,
                                                                zipCode);
                    // The body carries every field from the form, in contrast to CreateDemoLicense
                    // in the controller, which sends only the two ids.
                    string json = controller.CreateJsonFromObject(portalDetailsDto);
                    string response;
                    HttpElderixPortalServiceHelper.SendPostRequest(
                        "https://portal.vendor.example/api/portalapi/ActivateMainProductDemo", "POST", json, "text/json", null, out response);
                    // The license check is repeated after the post so the add-on can pick up the
                    // new demo before the form closes and success is shown.
                    Addon.DoASecondLicenseCheck();
                    Close();
                    Notification.StatusbarSuccess(
                        SboTranslation.DemoRegistrationCompleteTheAddonIsNowReadyToUse);
                }
                catch(Exception exception)
                {
                    // On any exception from the conversion, the post, the license check or
                    // closing, the form is closed first, the exception is logged as a warning, and
                    // a confirmed prompt opens a web page through ExternalLauncher.
                    Close();
                    Log.WriteDefaultLogEntry("License creator (Could not create demo): " + exception, LogEntryType.Warning);
                    if(Notification.Prompt(SboTranslation.CouldNotCreateDemoLicense))
                    {
                        ExternalLauncher.Run("https://license.vendor.example/TryB1UsabilityPackage");
                    }
                }
            }
            else
            {
                // Each name is followed by " | ", so missing company name and city give "Company
                // name | City | " after the PleaseProvide text.
                string errorString = errors.Aggregate(String.Empty,
                                                      (current, error) =>
                                                      current + error + " | ");
                Notification.StatusbarError(SboTranslation.PleaseProvide + errorString);
                // Cancels the Send press so the form stays open for corrections.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Returns whether the active form is modal; if reading that throws, the error is logged
        /// and true is returned, so OpenForm reports Error instead of opening the form.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error checking for modal form in Create Demo (" + ex.Message + ")", LogEntryType.Warning);
                return true;
            }
        }

        internal static StatusOfLicenseCreation OpenForm(string productIdentifier)
        {
            // No form is opened while a modal form is active.
            if (ModalFormIsActive())
            {
                return StatusOfLicenseCreation.Error;
            }

            Dictionary<string, string> countries;
            Dictionary<string, string> customers;
            try
            {
                var installationId = Addon.CurrentInstallationId + "_" + Addon.CurrentSystemId;
                var createDemoLicenseController = new CreateDemoLicenseController();
                // The customer lookup and automatic activation sit in their own try with an empty
                // catch, so a failure in either falls through to showing the form instead of
                // returning Error.
                try
                {
                    // A non-empty customer id means the portal already knows this installation, so
                    // the demo is activated with just the product and installation ids and no form
                    // is shown.
                    if (!String.IsNullOrEmpty(createDemoLicenseController.GetCustomerIdFromInstallationId(installationId)))
                    {
                        createDemoLicenseController.CreateDemoLicense(productIdentifier, installationId);
                        return StatusOfLicenseCreation.AddedDemoLicenseAutomatically;
                    }
                }
                catch
                {
                }
                // If either lookup fails, the outer catch returns Error without logging and no
                // form is built.
                countries = createDemoLicenseController.GetCountries();
                customers = createDemoLicenseController.GetPartners();
            }
            catch(Exception)
            {
                return StatusOfLicenseCreation.Error;
            }

            try
            {
                // The instance is not kept; constructing it builds and fills the form, and an
                // exception there is logged and reported as Error.
                new CreateDemoLicenseForm(productIdentifier, countries, customers);
                return StatusOfLicenseCreation.ShowedDemoLicenseCreationForm;
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry("Could not show CreateDemoLicenseForm: " + exception);
                return StatusOfLicenseCreation.Error;
            }
        }

        private void DesignForm()
        {
            // When LoadedFromXml returns true nothing below runs, so that layout has to contain
            // every item and data source the constructor looks up; otherwise the layout is built
            // here and stored with SaveToXML at the end.
            if (LoadedFromXml()) return;

            // The sizes passed here cap field lengths, for example 20 characters for the zip code
            // and 50 for the contact person.
            UserDatasources.Add(
                UserdataSource.CustomerType, BoDataType.dt_SHORT_TEXT, 50);
            UserDatasources.Add(
                UserdataSource.CompanyName, BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add(
                UserdataSource.ContactPerson, BoDataType.dt_SHORT_TEXT, 50);
            UserDatasources.Add(
                UserdataSource.Country, BoDataType.dt_LONG_NUMBER, 100);
            UserDatasources.Add(
                UserdataSource.Address, BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add(
                UserdataSource.ZipCode, BoDataType.dt_SHORT_TEXT, 20);
            UserDatasources.Add(
                UserdataSource.City, BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add(
                UserdataSource.Email, BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add(
                UserdataSource.Reseller, BoDataType.dt_SHORT_TEXT, 100);
            UserDatasources.Add(
                UserdataSource.ProductId, BoDataType.dt_SHORT_TEXT, 100);

            // The caption set here is the unformatted translation; the constructor replaces it
            // with one that has the add-on name filled in.
            B1StaticText intoduction = StaticTexts.Add(StaticText.Intoduction, SboTranslation.WeCouldNotFindAValidLicenseFor, 300);
            B1StaticText intoduction1 = StaticTexts.Add(StaticText.Intoduction1,
                                                        SboTranslation.IfYouWouldLikeA20DayFREEDemoVersionPlease, 300);
            B1StaticText intoductio2 = StaticTexts.Add(StaticText.Intoduction2,
                                                        SboTranslation.ProvideTheInformationBelowToRegisterForFree, 300);
            B1StaticText companyNameStatic = StaticTexts.Add(StaticText.CompanyName, SboTranslation.CompanyName);
            StaticTexts.Add(StaticText.ContactPerson, SboTranslation.ContactPerson);
            StaticTexts.Add(StaticText.Country, SboTranslation.Country);
            StaticTexts.Add(StaticText.Address, SboTranslation.Address);
            StaticTexts.Add(StaticText.ZipCode, SboTranslation.ZipCode);
            StaticTexts.Add(StaticText.City, SboTranslation.City);
            StaticTexts.Add(StaticText.Email, SboTranslation.Email);
            StaticTexts.Add(StaticText.Reseller, SboTranslation.Reseller);

            EditTexts.Add(EditText.CompanyName, SboTranslation.CompanyName,
                          UserdataSource.CompanyName, 200);
            EditTexts.Add(EditText.ContactPerson, SboTranslation.ContactPerson,
                          UserdataSource.ContactPerson, 200);
            ComboBoxes.Add(Combobox.Country, true,
                           UserdataSource.Country, 200);
            EditTexts.Add(EditText.Address, SboTranslation.Address,
                          UserdataSource.Address, 200);
            EditTexts.Add(EditText.ZipCode, SboTranslation.ZipCode,
                          UserdataSource.ZipCode, 200);
            EditTexts.Add(EditText.City, SboTranslation.City,
                          UserdataSource.City, 200);
            EditTexts.Add(EditText.Email, SboTranslation.Email,
                          UserdataSource.Email, 200);
            ComboBoxes.Add(Combobox.Reseller, true,
                          UserdataSource.Reseller, 200);
                        
            // The first introduction is anchored at (5, 5) and the other texts are stacked beneath
            // it, with the company name label 10 further down.
            intoduction.Move(5, 5);
            intoduction1.PlaceBelow(intoduction);
            intoductio2.PlaceBelow(intoduction1);
            intoductio2.PlaceBelow(intoduction1);
            companyNameStatic.PlaceBelow(intoductio2, 10);
            // The remaining labels and controls are laid out from the company name label onward,
            // each label directly followed by its control in this list.
            PlaceItems(2, true, StaticText.CompanyName,
                       EditText.CompanyName, StaticText.ContactPerson,
                       EditText.ContactPerson, StaticText.Country,
                       Combobox.Country, StaticText.Address, EditText.Address,
                       StaticText.ZipCode, EditText.ZipCode, StaticText.City,
                       EditText.City, StaticText.Email, EditText.Email,
                       StaticText.Reseller, Combobox.Reseller);

            // Send is added as the OK button, and EventItem intercepts its press before the action
            // runs.
            Buttons.AddOk(Button.Send, SboTranslation.Send);
            Buttons.AddCancel();

            AddSupportForHebrewLanguage();
            SaveToXML();
        }
    }
}
