/*
 * Exercises the add-on framework's form data helpers and document reader against the shared test
 * add-on. SyntaxForm builds a small form in code; the first test fills its TST_1 value and uses
 * that form for several checks: replacing $[...] keywords in SQL and raw style, parsing keywords
 * into their parts, running SQL: texts, and a save and load of last values. It then adds a matrix,
 * data table and grid to check the NUMBER, LINE_COUNT, IS_ROW_SELECTED and IS_COLUMN_VISIBLE
 * keywords. The second test inserts a customer, an invoice and two lines, then reads them back
 * through DocumentsController.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SBO.AddonLogic;
using SBO.UI;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.Businesslogic.DocumentsHandler.Control;
using SBO.DataAccess;
using SBO.Tests.Support;
using Xunit;
using static SBO.Tests.Businesslogic.PriceTests;

namespace SBO.Tests.Businesslogic
{
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    public class SyntaxForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// The new modifier hides the FormType constant inherited from ModuleFormAdapterEx; the
        /// first test builds the layout cache file name it deletes from this value.
        /// </summary>
        public new const string FormType = "TST_SYNTAX_FORM";

        public SyntaxForm() : base("Syntax", SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 300, 100)
        {
            // TST_1 is a long-text user data source bound to the edit text of the same uid, and
            // the button TST_2 has the caption Save, which the first test reads back through
            // $[$TST_2.0.STRING.LAST].
            InitializeComponents(() =>
            {
                UserDatasources.Add("TST_1", SAPbouiCOM.BoDataType.dt_LONG_TEXT);
                EditTexts.Add("TST_1", "Note", "TST_1", 200);
                Buttons.Add("TST_2", "Save", 65);
            });
        }
    }

    [Collection(AddonCollection.Name)]
    public class FormDataTests
    {
        /// <summary>
        /// The fixture argument is unused; the class joins the shared add-on collection through its
        /// Collection attribute.
        /// </summary>
        public FormDataTests(AddonFixture addon)
        {
        }

        [Fact]
        public void DynamicSyntaxIsReplacedAndLastValuesComeBack()
        {
            // The form's layout cache outlives a run; the form is built from code here.
            File.Delete(Addon.AddonData.GetUserCachedDataFolder() + @"\" + SyntaxForm.FormType + "_" + Addon.LanguageIdentifier + ".xml");
            var form = new SyntaxForm();
            form.UserDatasources["TST_1"].ValueAsString = "it's";

            // In SQL style a STRING keyword becomes a quoted literal with its apostrophe doubled,
            // so it's becomes 'it''s', and the button keyword gives its caption Save.
            var sql = DynamicItemData.ReplaceDynamicKeywordsWithData(0, form, "SELECT $[$TST_1.0.STRING], $[$TST_2.0.STRING.LAST] FROM OADM");
            Assert.Equal("SELECT 'it''s', 'Save' FROM OADM", sql);
            // Raw style gives the same value with no quotes and no doubling.
            Assert.Equal("it's", DynamicItemData.ReplaceDynamicKeywordsWithData(0, form, "$[$TST_1.0.STRING]", DynamicItemDataOutputStyle.RawStyle));

            Assert.True(B1DynamicSyntax.HasDynamicSyntax("x $[$TST_1.0.STRING.3]"));
            // Worked example: $[$TST_1.C1.NUMBER.LAST-1] splits into item TST_1, column C1, type
            // Number and row LAST-1.
            var item = B1DynamicSyntax.GetItemPatternMatches("a $[$TST_1.C1.NUMBER.LAST-1] b").Single();
            Assert.Equal(new object[] { "TST_1", "C1", ReplaceType.Number, "LAST-1" }, new object[] { item.ItemUid, item.ColumnUid, item.ReplaceType, item.RowUid });
            // Without a $ after the bracket the keyword is read as table and field, here OCRD and
            // CardCode, and with no type given its type is Unknown.
            var source = B1DynamicSyntax.GetDatasourceMatches("$[OCRD.CardCode]").Single();
            Assert.Equal(new object[] { "OCRD", "CardCode", ReplaceType.Unknown }, new object[] { source.TableUid, source.FieldUid, source.ReplaceType });

            // A text starting with SQL: is replaced by its query's result, here the test company's
            // main currency DKK; text without that prefix comes back unchanged.
            Assert.Equal("DKK", B1DynamicSyntax.HandleSpecialSqlReplacement("SQL:SELECT MainCurncy FROM OADM"));
            Assert.Equal("no sql", B1DynamicSyntax.HandleSpecialSqlReplacement("no sql"));

            // Last values: the form's input is saved for this user and form type and given back.
            var items = new LastValueItemCollection();
            items.AddUserdatasource("TST_1");
            new LastValueController().SaveLastValues(form, items);
            // Clearing TST_1 between saving and loading shows that the it's read back afterwards
            // comes from the saved values.
            form.UserDatasources["TST_1"].ValueAsString = string.Empty;
            new LastValueController().LoadLastValues(form, items);
            Assert.Equal("it's", form.UserDatasources["TST_1"].ValueAsString);

            // A NUMBER keyword on a data source field keeps its fraction, and each of two keywords of a
            // kind in one text gets its own item's value.
            var lines = form.DBDatasources.Add("INV1");
            var matrix = form.Matrixes.Add("TST_M", 200, 100, SAPbouiCOM.BoMatrixSelect.ms_Single);
            matrix.Columns.AddEditText("QTY", "Quantity", 50, false, true, "INV1", "Quantity");
            lines.InsertRecord();
            // The quantity 2.5 on row 0 checks that NUMBER keeps its fraction, giving 2.5 in raw
            // output.
            lines.SetValue("Quantity", 0, 2.5);
            matrix.LoadFromDataSource();
            var currencies = form.DataTables.Add("TST_DT");
            currencies.ExecuteQuery("SELECT CurrCode FROM OCRN WHERE CurrCode IN ('DKK', 'EUR')");
            var grid = form.Grids.Add("TST_G", currencies, 200, 100, SAPbouiCOM.BoMatrixSelect.ms_Single);
            // With row 1 of the two currency rows selected, IS_ROW_SELECTED gives Y for row 1 and
            // N for row 0, and LINE_COUNT gives 2 for the grid and 1 for the matrix.
            grid.Rows.SelectedRows.Add(1);
            // Hiding QTY makes IS_COLUMN_VISIBLE give Y for the grid's CurrCode column and N for
            // the matrix's QTY.
            matrix.Columns["QTY"].Visible = false;
            Assert.Equal("2.5 2/1 YN YN", DynamicItemData.ReplaceDynamicKeywordsWithData(0, form,
                "$[INV1.Quantity.NUMBER] $[LINE_COUNT(TST_G)]/$[LINE_COUNT(TST_M)] $[IS_ROW_SELECTED(TST_G|1)]$[IS_ROW_SELECTED(TST_G|0)] " +
                "$[IS_COLUMN_VISIBLE(TST_G|CurrCode)]$[IS_COLUMN_VISIBLE(TST_M|QTY)]", DynamicItemDataOutputStyle.RawStyle));
            form.Close();
        }

        [Fact]
        public void DocumentsControllerReadsADocumentWithItsLines()
        {
            Insert("INSERT INTO OCRD (CardCode, CardName) VALUES (@p0, 'Reader')", "DOC-C1");
            // DocTotal 250 equals the two lines: 2 × 50 plus 3 × 50.
            Insert("INSERT INTO OINV (DocEntry, DocNum, CardCode, DocDate, DocTotal) VALUES (900, 900, @p0, @p1, @p2)", "DOC-C1", new DateTime(2024, 2, 1), 250.0);
            Insert("INSERT INTO INV1 (DocEntry, LineNum, ItemCode, Quantity, Price) VALUES (900, 0, @p0, 2, @p1)", "A1", 50.0);
            Insert("INSERT INTO INV1 (DocEntry, LineNum, ItemCode, Quantity, Price) VALUES (900, 1, @p0, 3, @p1)", "B2", 50.0);

            var document = DocumentsController.GetDocument(BoObjectTypes.oInvoices, 900);
            Assert.Equal(new object[] { "DOC-C1", new DateTime(2024, 2, 1), 250.0 }, new object[] { document.CardCode, document.DocDate, document.DocTotal });
            Assert.Equal(new[] { "A1:2", "B2:3" }, document.Lines.Select(l => l.ItemCode + ":" + l.Quantity));
            // Object type 17 is expected to map to header table ORDR with row table RDR1.
            Assert.Equal("ORDR/RDR1", string.Join("/", new[] { DocumentsController.GetRelatedTableNamesFromObjectType("17") }.Select(t => t.Header + "/" + t.Rows)));
        }
    }
}
