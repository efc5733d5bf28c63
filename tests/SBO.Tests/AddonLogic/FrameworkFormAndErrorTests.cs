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
        private readonly AddonFixture _addon;

        /// <summary>The known-error catalogue in the user's cache folder: the built-in errors and one of the file's own.</summary>
        private class LocalKnownErrors : IKnownErrorController
        {
            private readonly SboKnownErrorsController _builtIn = new SboKnownErrorsController(Addon.AddonData.GetUserCachedDataFolder());
            public string Version => _builtIn.Version;
            public string FileName => _builtIn.FileName;
            public string FilePath => _builtIn.FilePath;

            public List<KnownError.Model.KnownError> CreateKnownErrors()
            {
                var fileOnly = new KnownError.Model.KnownError("t9-local-known-error");
                fileOnly.AddCause("Notes archive is offline");
                fileOnly.AddSolution(new Solution(DatabaseType.All, "Archive", "The notes archive is offline, try later", "Retry", string.Empty, "STATUSBARERROR"));
                return _builtIn.CreateKnownErrors().Concat(new[] { fileOnly }).ToList();
            }
        }

        public FrameworkFormAndErrorTests(AddonFixture addon)
        {
            _addon = addon;
            // A fresh local catalogue, so known errors are never downloaded.
            new KnownErrorFilesController().CreateErrorFiles(new LocalKnownErrors());
        }

        private static void ChangeThenPress(Form form, string itemUid)
        {
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Client.Press(form, itemUid);
        }

        [Fact]
        public void SqlErrorOpensTheSqlErrorFormWhichClosesOnItsButton()
        {
            Addon.ShowError(new SqlErrorException("Invalid column", "SELECT Nothing FROM OCRD"));

            var form = Client.LastForm(SqlErrorForm.FormType);
            Assert.Equal("SELECT Nothing FROM OCRD", new B1Form(form.UniqueID).UserDatasources["BOY_4"].ValueAsString);
            Client.Press(form, "BOY_5");
            Assert.Contains("form closed: " + form.UniqueID, _addon.ClientOutput);
        }

        [Fact]
        public void OtherErrorIsAskedAboutAndItsDetailsOpenTheInternalErrorForm()
        {
            Addon.ShowError(new InvalidOperationException("Notes could not be counted"));
            Assert.Contains("message box: Add-on Example Add-on encountered an error: Notes could not be counted [1: OK] [2: Details]", _addon.ClientOutput);
            Assert.Null(Client.LastForm(InternalErrorForm.FormType));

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

            PartnerInformationController.Refresh();
            Assert.Equal("partner@notes.example", PartnerInformationController.GetPartnerInformation().Email);
        }

    }
}
