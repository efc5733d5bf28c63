/*
 * Covers the licence check and its failure path, the conversion of T-SQL into HANA SQL with the
 * file and database query caches, line search on grids and matrices, and feature-flag storage.
 * Licence tests call Addon.LicenseSystemCheck directly. Where they need the message it queues,
 * they invoke the action it returns, then follow the forms through Client. In this fixture the
 * licence never becomes Valid, so licensed modules get no events and a pasted licence is stored
 * but not accepted. The search tests build throwaway forms with their own data sources and run
 * LineSearchController against them.
 */
using System.IO;
using System.Linq;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.AddonLogic.View;
using SBO.Tests.Support;
using SBO.UI;
using SBOLicense;
using Xunit;

namespace SBO.Tests.AddonLogic
{
    /// <summary>The licence check, T-SQL to HANA with its caches, and line search.</summary>
    [Collection(AddonCollection.Name)]
    public class LicenseAndQueryTests
    {
        /// <summary>
        /// Gives access to ClientOutput, the recorded client text that the status-message and
        /// form-closed assertions search.
        /// </summary>
        private readonly AddonFixture _addon;

        public LicenseAndQueryTests(AddonFixture addon)
        {
            _addon = addon;
        }

        [Fact]
        public void LicenseCheckEndsNotValidAndALicensedModuleThenGetsNoEvents()
        {
            // The check the background worker runs for an add-on with DoValidSystemCheck.
            Addon.LicenseSystemCheck();

            // The check ends in a state other than Valid and records a reason text, which the
            // failure form later shows.
            Assert.NotEqual(SboLicenseStatus.Valid, Addon.License.Status);
            Assert.False(string.IsNullOrEmpty(Addon.License.InvalidReasonText));

            var module = Addon.AddonModules.OfType<ExampleAddon.NotesModule>().Single();
            // The number of open notes forms before and after the menu press shows whether the
            // module received the menu event.
            int notesForms = SBO.UI.Connection.SboApplication.Forms.All.Count(f => f.TypeEx == ExampleAddon.NotesForm.FormType);
            // With ModuleLicenseCheck on and a product identifier set, the module depends on the
            // failed licence, so its menu event is withheld. The finally block switches the check
            // off again for the other tests.
            module.ModuleLicenseCheck = true;
            module.ModuleProductIdentifier = "EXA_NOTES";
            try
            {
                // Without the licence check this menu opens a NotesForm, as
                // AttributedModuleFormIsFoundAndOpensFromTheModulesMenuEvent shows.
                Client.Menu(ExampleAddon.NotesModule.MenuUid);
            }
            finally
            {
                module.ModuleLicenseCheck = false;
            }
            Assert.Equal(notesForms, SBO.UI.Connection.SboApplication.Forms.All.Count(f => f.TypeEx == ExampleAddon.NotesForm.FormType));
        }

        [Fact]
        public void FailedLicenseCheckShowsTheReasonAndItsImportStoresAPastedLicenceWithoutPassingIt()
        {
            // The worker runs the check, then the message it queued.
            Addon.LicenseSystemCheck()?.Invoke();
            // The failure form shows the licence's InvalidReasonText in BOY_U1.
            var failed = Client.LastForm(LicenseCheckFailedForm.FormType);
            Assert.Equal(Addon.License.InvalidReasonText, new B1Form(failed.UniqueID).UserDatasources["BOY_U1"].ValueAsString);

            // Licence administration: without a loaded licence it leads to the offline import.
            Client.Press(failed, "BOY_B01");
            var import = Client.LastForm(ImportOfflineLicenseForm.FormType);
            import.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
            // The form is in update mode, so this press is an import attempt. With nothing pasted
            // yet, the form refuses with a status error and stays open for the second attempt.
            Client.Press(import, "1");
            Assert.Contains("status [Error] You have not pasted in valid license data yet", _addon.ClientOutput);

            // The pasted text is stored unchanged as the encrypted licence and the form closes.
            // The status still stays other than Valid, because the text is not a licence this
            // check accepts.
            Client.Type(import, "BOY_TF01", "T9-PASTED-LICENCE");
            import.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
            Client.Press(import, "1");
            Assert.Equal("T9-PASTED-LICENCE", LicenseChecker.GetEncryptedLicenseFromDatabase(Addon.AddonData.ProductIdentifier));
            Assert.Contains("form closed: " + import.UniqueID, _addon.ClientOutput);
            Assert.NotEqual(SboLicenseStatus.Valid, Addon.License.Status);
            // The licence is stored under the company's installation number, so the server components refuse it too.
            Assert.NotEqual(string.Empty, LicenseChecker.ValidateLicenseForServerComponent(Addon.AddonData.ProductIdentifier, Addon.AddonData.AddonHumanName));
        }

        [Fact]
        public void TsqlIsConvertedToHana()
        {
            // TOP 1 becomes a trailing LIMIT 1, ISNULL becomes IFNULL, and identifiers are wrapped
            // in double quotes, while the empty string literal stays as it is.
            Assert.Equal("SELECT \"CardCode\" FROM \"OCRD\" WHERE IFNULL(\"CardName\", '') = '' LIMIT 1",
                TsqlToHanaConverter.ConvertTsqlToHana("SELECT TOP 1 CardCode FROM OCRD WHERE ISNULL(CardName, '') = ''", false));
        }

        [Fact]
        public void FileQueryCacheStoresTheConversion()
        {
            const string tsql = "SELECT TOP 2 ItemCode FROM OITM";

            // The trailing CRLF does not change the result: it equals the conversion of the
            // statement without it. Afterwards the statement appears in QueryCache.xml in the
            // executable's folder.
            var hana = QueryCacheFileController.GetHanaFromTsql(tsql + "\r\n");

            Assert.Equal(TsqlToHanaConverter.ConvertTsqlToHana(tsql, false), hana);
            Assert.Contains(tsql, File.ReadAllText(System.Windows.Forms.Application.StartupPath + @"\QueryCache.xml"));
        }

        [Fact]
        public void DatabaseQueryCacheLeavesTsqlAsItIsOnAnotherDatabaseThanHana()
        {
            // The fixture's connection is not HANA, so the database cache returns the statement
            // unchanged, TOP included.
            Assert.False(Addon.IsHanaConnection);
            Assert.Equal("SELECT TOP 1 ItemCode FROM OITM", new QueryCacheDatabaseController().GetHanaFromTsql("SELECT TOP 1 ItemCode FROM OITM"));
        }

        [Fact]
        public void LineSearchSelectsTheNextMatchingGridRow()
        {
            var form = new B1Form("Search", "TST_SEARCH", SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 300, 200, true);
            form.UserDatasources.Add("TST_TERM", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);
            // The search term is read from the edit text bound to TST_TERM; the grid lists the
            // currencies ordered by code.
            form.EditTexts.Add("TST_ET", "Search", "TST_TERM").Value = "euro";
            var table = form.DataTables.Add("TST_DT");
            table.ExecuteQuery("SELECT CurrCode, CurrName FROM OCRN ORDER BY CurrCode");
            var grid = form.Grids.Add("TST_GRID", table, 300, 200, SAPbouiCOM.BoMatrixSelect.ms_Single);

            // Only CurrName is searched for "euro", and the test expects the search to select the
            // row whose code is EUR.
            new LineSearchController().DoLineSearch(form, new LineSearchParameters("TST_GRID", "TST_ET", string.Empty, new System.Collections.Generic.List<string> { "CurrName" }));

            var selected = grid.Rows.SelectedRows.Single();
            // GetDataTableRowIndex maps the selected grid row back to its data-table row before
            // CurrCode is read.
            Assert.Equal("EUR", grid.DataTable.GetValueAsString("CurrCode", selected.GetDataTableRowIndex()));
        }

        [Fact]
        public void LineSearchOnAMatrixSkipsARowWhoseExcludeValueIsCapitalised()
        {
            var form = new B1Form("Search", "TST_MSEARCH", SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 400, 300, true);
            form.UserDatasources.Add("TST_MTERM", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);
            form.EditTexts.Add("TST_MET", "Search", "TST_MTERM").Value = "krone";
            // The matrix columns are bound to OCRN's CurrCode and CurrName, so Query followed by
            // LoadFromDataSource fills the rows.
            var currencies = form.DBDatasources.Add("OCRN");
            var matrix = form.Matrixes.Add("TST_MTX", 300, 200, SAPbouiCOM.BoMatrixSelect.ms_Single);
            matrix.Columns.AddEditText("CODE", "Code", 50, false, true, "OCRN", "CurrCode");
            matrix.Columns.AddEditText("NAME", "Name", 100, false, true, "OCRN", "CurrName");
            currencies.Query();
            matrix.LoadFromDataSource();
            // Records where the client output ends now, so the assertion only looks at text
            // written by the search.
            var start = _addon.ClientOutput.Length;

            // Exclude lists hold lowercase text, as the grid and large-matrix searches require.
            var exclude = new System.Collections.Generic.List<LineSearchExcludeParameters>
            {
                new LineSearchExcludeParameters("CODE", new System.Collections.Generic.List<string> { "dkk" })
            };
            // The exclude list removes rows whose CODE matches "dkk", although the matrix shows
            // the code in capitals; NAME is the searched column.
            new LineSearchController().DoLineSearch(form, new LineSearchParameters("TST_MTX", "TST_MET", "NAME", new System.Collections.Generic.List<string> { "NAME" }, exclude));

            // Only the excluded DKK row ("Danish krone") holds the term.
            Assert.Contains("No line containing 'krone' found", _addon.ClientOutput.Substring(start));
            form.Close();
        }

        [Fact]
        public void FeatureFlagValueKeepsItsColonsAndAnEmptyValueCountsAsPresent()
        {
            // Uses a new folder in the temp path for each run, so the flag file starts out absent.
            var folder = Path.Combine(Path.GetTempPath(), "ff-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var flags = new FeatureFlagController();

            // The value keeps its colons and reads back whole, and the lowercase lookup finds the
            // flag stored under an uppercase name.
            flags.AddUpdateFeatureFlagWithoutUsingUacWriter("SERVER", "http://host:8080", folder);
            Assert.Equal("http://host:8080", flags.GetFeatureFlag("server", folder).Value);

            // A line with a name and a colon but no value still counts as a present flag.
            File.AppendAllText(folder + @"\FeatureFlags.txt", "EMPTY:" + System.Environment.NewLine);
            Assert.True(flags.IsFeatureFlagPresent("EMPTY", folder));
        }
    }
}
