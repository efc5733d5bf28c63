/*
 * Exercises the add-on's error display and the framework's own forms against the shared add-on
 * fixture. Each test drives forms through the Client helpers and checks either the text the
 * fixture's client records or the values in the forms' data sources. The constructor rewrites the
 * known-error catalogue from LocalKnownErrors before every test, so ShowError can match a
 * test-only error text to a solution. Tests that change static Addon switches
 * (ShowDetailedErrorDirectly, RequiresRestart) put them back in finally blocks, because every test
 * in the collection shares one Addon state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.AddonLogic.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.KnownError;
using SBO.KnownError.Control;
using SBO.KnownError.Model;
using SBO.Tests.Support;
using SBO.UI;
using Xunit;

namespace SBO.Tests.AddonLogic
{
    /// <summary>Error display with known errors from the local catalogue, and the framework's own forms.</summary>
    [Collection(AddonCollection.Name)]
    public class FrameworkFormAndErrorTests
    {
        /// <summary>
        /// Gives access to ClientOutput, the text the fixture's client records for message boxes,
        /// status messages and closed forms; the assertions search this text for expected lines.
        /// </summary>
        private readonly AddonFixture _addon;

        /// <summary>The known-error catalogue in the user's cache folder: the built-in errors and one of the file's own.</summary>
        private class LocalKnownErrors : IKnownErrorController
        {
            /// <summary>
            /// Version, FileName and FilePath all come from this controller, so the catalogue
            /// written from this class is named and placed like the built-in one.
            /// </summary>
            private readonly SboKnownErrorsController _builtIn = new SboKnownErrorsController(Addon.AddonData.GetUserCachedDataFolder());
            public string Version => _builtIn.Version;
            public string FileName => _builtIn.FileName;
            public string FilePath => _builtIn.FilePath;

            /// <summary>
            /// Returns every built-in error plus one extra error. Its cause equals the exception
            /// message in KnownErrorFromTheLocalCatalogueShowsItsSolutionInsteadOfTheErrorForm, and
            /// that test expects its solution as a status-bar error titled Archive.
            /// </summary>
            public List<KnownError.Model.KnownError> CreateKnownErrors()
            {
                var fileOnly = new KnownError.Model.KnownError("tst-local-known-error");
                fileOnly.AddCause("Notes archive is offline");
                fileOnly.AddSolution(new Solution(DatabaseType.All, "Archive", "The notes archive is offline, try later", "Retry", string.Empty, "STATUSBARERROR"));
                return _builtIn.CreateKnownErrors().Concat(new[] { fileOnly }).ToList();
            }
        }

        /// <summary>
        /// xUnit builds a new instance for every test, so the catalogue is rewritten before each
        /// test runs.
        /// </summary>
        public FrameworkFormAndErrorTests(AddonFixture addon)
        {
            _addon = addon;
            // A fresh local catalogue, so known errors are never downloaded.
            new KnownErrorFilesController().CreateErrorFiles(new LocalKnownErrors());
        }

        /// <summary>
        /// Puts the form in update mode before the press, so a press of "1" is handled as a save of
        /// the typed values rather than a plain close.
        /// </summary>
        private static void ChangeThenPress(Form form, string itemUid)
        {
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Client.Press(form, itemUid);
        }

        [Fact]
        public void SqlErrorOpensTheSqlErrorFormWhichClosesOnItsButton()
        {
            // The exception carries both the message and the failing statement; the SQL error form
            // shows the statement in BOY_4.
            Addon.ShowError(new SqlErrorException("Invalid column", "SELECT Nothing FROM OCRD"));

            var form = Client.LastForm(SqlErrorForm.FormType);
            Assert.Equal("SELECT Nothing FROM OCRD", new B1Form(form.UniqueID).UserDatasources["BOY_4"].ValueAsString);
            // BOY_5 closes the form, and the fixture's "form closed" line confirms the close.
            Client.Press(form, "BOY_5");
            Assert.Contains("form closed: " + form.UniqueID, _addon.ClientOutput);
        }

        [Fact]
        public void OtherErrorIsAskedAboutAndItsDetailsOpenTheInternalErrorForm()
        {
            // With the switch at its default, the error goes to a message box with OK and Details
            // buttons, and no internal error form opens.
            Addon.ShowError(new InvalidOperationException("Notes could not be counted"));
            Assert.Contains("message box: Add-on Example Add-on encountered an error: Notes could not be counted [1: OK] [2: Details]", _addon.ClientOutput);
            Assert.Null(Client.LastForm(InternalErrorForm.FormType));

            // With the switch on, ShowError opens the internal error form without the message box.
            // The finally block resets the switch so later tests see the default.
            Addon.ShowDetailedErrorDirectly = true;
            try
            {
                Addon.ShowError(new InvalidOperationException("Notes could not be sorted"));
            }
            finally
            {
                Addon.ShowDetailedErrorDirectly = false;
            }
            var form = Client.LastForm(InternalErrorForm.FormType);
            // E03 holds the error details, which include the exception message.
            Assert.Contains("Notes could not be sorted", new B1Form(form.UniqueID).EditTexts["E03"].Value);
            Client.Press(form, "1");
            Assert.Contains("form closed: " + form.UniqueID, _addon.ClientOutput);
        }

        [Fact]
        public void PartnerInformationFormSavesThePartnersEmail()
        {
            PartnerInformationForm.OpenForm();
            var form = Client.LastForm(PartnerInformationForm.FormType);
            Client.Type(form, "BOY_1", "partner@notes.example");
            ChangeThenPress(form, "1");

            // The controller is reloaded before reading, so the assertion shows the email was
            // stored and not only kept in memory.
            PartnerInformationController.Refresh();
            Assert.Equal("partner@notes.example", PartnerInformationController.GetPartnerInformation().Email);
        }

        [Fact]
        public void KnownErrorFromTheLocalCatalogueShowsItsSolutionInsteadOfTheErrorForm()
        {
            // The message equals the cause of the local-only known error, so its solution appears
            // on the status bar and the generic "encountered an error" message box never appears.
            Addon.ShowError(new InvalidOperationException("Notes archive is offline"));

            Assert.Contains("status [Error] Archive", _addon.ClientOutput);
            Assert.DoesNotContain("encountered an error: Notes archive is offline", _addon.ClientOutput);
        }

        [Fact]
        public void EulaFormShowsTheAgreementAndStoresTheAcceptedVersion()
        {
            // The form reads Eula.txt from the add-on folder and replaces _ADDON_NAME_ with the
            // add-on's name, as the assertion on BOY_4 shows.
            var eula = Addon.AddonData.GetAddonFolder() + @"\Eula.txt";
            File.WriteAllText(eula, "Terms of _ADDON_NAME_");
            // The client was restarted after the first start created the add-on's tables.
            Addon.RequiresRestart = false;
            try
            {
                // The flag and the temporary file are restored even if OpenForm throws. The form
                // is inspected after the file is deleted, so its text must already be loaded into
                // BOY_4.
                EulaVersionForm.OpenForm(new Version(1, 2, 3, 4));
            }
            finally
            {
                Addon.RequiresRestart = true;
                File.Delete(eula);
            }

            var form = Client.LastForm(EulaVersionForm.FormType);
            Assert.Equal("Terms of Example Add-on", new B1Form(form.UniqueID).UserDatasources["BOY_4"].ValueAsString);
            // BOY_2 accepts the agreement, which stores the version passed to OpenForm under the
            // product identifier.
            Client.Press(form, "BOY_2");
            Assert.Equal(new Version(1, 2, 3, 4), EulaVersionController.GetEulaVersionFromDatabase(Addon.AddonData.ProductIdentifier).Version);
        }

        [Fact]
        public void DatabaseInformationFormSavesTheTypedUserName()
        {
            // As after a restart: the settings row is read from the add-on's table, which the first start created.
            DatabaseInformationController.Refresh();
            DatabaseInformationInternalForm.OpenForm();
            var form = Client.LastForm(DatabaseInformationInternalForm.FormType);
            Client.Type(form, "BOY_3", "notes_reader");
            ChangeThenPress(form, "1");

            Assert.Equal("notes_reader", DatabaseInformationController.GetDatabaseInformation().DatabaseUsername);
        }

        [Fact]
        public void HelpButtonOpensTheHelpOfItsLinkedItem()
        {
            // The framework's own help entry for the licence administration's "Max allowed version".
            var form = new B1Form("Licence", "BOY_SBO_LICENSEEX", BoFormBorderStyle.fbs_Fixed, 300, 200, true);
            form.EditTexts.Add("BOY_E05", "Max allowed version");
            // Ties a help button to BOY_E05; pressing it opens a help form that shows the linked
            // item's help text in BOY_3.
            var help = form.Buttons.AddHelpButton("BOY_E05");

            Client.Press(form.InnerForm, help.UniqueID);

            var helpForm = Client.LastForm(HelpButtonForm.FormType);
            Assert.StartsWith("If you have a maintenance license", new B1Form(helpForm.UniqueID).UserDatasources["BOY_3"].ValueAsString);
        }
    }
}
