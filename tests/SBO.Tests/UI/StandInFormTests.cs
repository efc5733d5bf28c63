/*
 * Tests for add-on forms: translated form titles, the form spy's view of another form's user data
 * sources, and a test form that is reopened from its saved XML. The reopen test deletes the cached
 * XML, builds the form in code, saves the combo selection, and closes it. It then opens a second
 * instance and checks that the values, valid values, matrix column and grid rows come back.
 */
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.AddonLogic.View;
using SBO.Businesslogic;
using SBO.Tests.Support;
using SBO.UI;
using Xunit;
using ValidValues = SBO.UI.Collections.ValidValues;

namespace SBO.Tests.UI
{
    /// <summary>A form with a combo box, a matrix and a grid, built in code on its first opening and from its saved XML after.</summary>
    [B1Form(FormType, B1EventTypes.ComboSelect)]
    public class ReopenedForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Hides the base constant; the B1Form attribute and the cached XML file name in the reopen
        /// test both use this value.
        /// </summary>
        public new const string FormType = "TST_REOPENED";

        public ReopenedForm() : base("Reopened", BoFormBorderStyle.fbs_Fixed, 400, 300)
        {
            InitializeComponents(() =>
            {
                UserDatasources.Add("UD_CB", BoDataType.dt_SHORT_TEXT, 10);
                // The two valid values and the UD_CB binding are what the reopen test expects to
                // see again (count 2, selected "B").
                ComboBoxes.Add("CB", new ValidValues { { "A", "Alpha" }, { "B", "Beta" } }, true, "UD_CB");
                DBDatasources.Add("OCRN");
                Matrixes.Add("MTX", 300, 100, BoMatrixSelect.ms_Single).Columns.AddEditText("CODE", "Code", 50, false, true, "OCRN", "CurrCode");
                var table = DataTables.Add("DT");
                // Limits the grid to DKK and EUR in ascending order, which the final assertion of
                // the reopen test compares in that order.
                table.ExecuteQuery("SELECT CurrCode FROM OCRN WHERE CurrCode IN ('DKK', 'EUR') ORDER BY CurrCode");
                Grids.Add("GRID", table, 300, 100, BoMatrixSelect.ms_Single);
            });
        }

        /// <summary>
        /// Registers CB as a last-value item, so SaveLastValues and LoadLastValues carry its
        /// selection between instances.
        /// </summary>
        public override void SetupLastValueItems() => LastValueItems.AddGuiElementWithTrigger("CB");
    }

    [Collection(AddonCollection.Name)]
    public class StandInFormTests
    {
        /// <summary>
        /// xUnit supplies the shared add-on fixture for this collection, so the add-on is set up
        /// before any test runs.
        /// </summary>
        public StandInFormTests(AddonFixture addon)
        {
        }

        [Fact]
        public void LanguageCodeNinePicksTheGermanTitles()
        {
            Assert.Equal("Kundenauftrag", new ObjectNameTranslation(9).FormTypes["139"]);
        }

        [Fact]
        public void FormSpyShowsTheUserDataSourcesOfTheSpiedForm()
        {
            var spied = new B1Form("Spied", "TST_SPIED", BoFormBorderStyle.fbs_Fixed, 400, 300, true);
            spied.UserDatasources.Add("UD_SPY", BoDataType.dt_SHORT_TEXT, 20).ValueAsString = "watched";

            // The test host holds extension assemblies whose types can't all load; the look-up of form
            // classes takes the ones that can, so the first look-up fills the panes.
            var spy = FormSpyForm.OpenForm(spied);
            var table = spy.Grids["BOY_G6"].DataTable;
            // Single throws if no row, or more than one row, names UD_SPY, so a duplicate or
            // missing entry fails the test.
            var row = Enumerable.Range(0, table.Rows.Count).Single(r => table.GetValueAsString("BOY_DT6A", r) == "UD_SPY");
            Assert.Equal("watched", table.GetValueAsString("BOY_DT6C", row));
            spy.Close();
            spied.Close();
        }

        [Fact]
        public void FormOpenedAgainFromItsXmlShowsTheSameValuesColumnsAndRows()
        {
            // Removes the cached XML so the first instance is built in code rather than loaded
            // from an earlier run.
            File.Delete(Addon.AddonData.GetUserCachedDataFolder() + @"\" + ReopenedForm.FormType + "_" + Addon.LanguageIdentifier + ".xml");
            var first = new ReopenedForm();
            first.ComboBoxes["CB"].SelectByValue("B");
            first.SaveLastValues();
            first.Close();

            var second = new ReopenedForm();
            second.LoadLastValues();
            Assert.Equal("B", second.ComboBoxes["CB"].SelectedValue);
            Assert.Equal(2, second.ComboBoxes["CB"].ValidValues.Count);
            // The matrix is filled only after the data source is queried and LoadFromDataSource
            // copies its rows across.
            second.DBDatasources["OCRN"].Query();
            second.Matrixes["MTX"].LoadFromDataSource();
            Assert.Equal("Code", second.Matrixes["MTX"].Columns["CODE"].Title);
            Assert.Equal("DKK", second.Matrixes["MTX"].Rows.First().GetValueAsString("CODE"));
            Assert.Equal(new[] { "DKK", "EUR" }, Enumerable.Range(0, second.Grids["GRID"].Rows.Count).Select(r => second.Grids["GRID"].DataTable.GetValueAsString("CurrCode", r)));
            second.Close();
        }
    }
}
