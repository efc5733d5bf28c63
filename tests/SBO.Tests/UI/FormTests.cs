/*
 * Tests the form wrapper B1Form and its item, grid, matrix, data-source and data-table collections
 * against the client of the shared add-on fixture. A typical test builds a form, adds data sources
 * before the items bound to them, writes a value through one wrapper and reads it back through
 * another: an item and its bound source, a grid row and its data-table row, or objects loaded into
 * a data table and mapped back. Other tests go through XML instead, either by batching definitions
 * in XmlGuiGenerator and applying them to an open form by its unique ID, or by saving a form to
 * XML and opening it again. The remaining tests cover markup characters in values and titles,
 * dates under a non-Gregorian culture, and a second form of one type with a different column
 * layout. Most tests close their forms at the end.
 */
using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using SBO.DataAccess;
using SAPbouiCOM;
using SBO.AddonLogic;
using SBO.Tests.Support;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using Xunit;
using ValidValues = SBO.UI.Collections.ValidValues;

namespace SBO.Tests.UI
{
    /// <summary>Forms built in code and from XML, their items, grids, matrixes and data sources.</summary>
    [Collection(AddonCollection.Name)]
    public class FormTests
    {
        /// <summary>
        /// The fixture is taken only so that the add-on has started before any test runs.
        /// </summary>
        public FormTests(AddonFixture addon)
        {
        }

        /// <summary>
        /// Forms from here all have the title "Test" and type "TST_FORM" and measure 400 by 300. A
        /// test that needs a type of its own builds its form itself.
        /// </summary>
        private static B1Form NewForm() => new B1Form("Test", "TST_FORM", BoFormBorderStyle.fbs_Fixed, 400, 300, true);

        [Fact]
        public void ItemsBuiltInCodeReadAndWriteTheirValues()
        {
            var form = NewForm();
            // The user data sources come first because the items added below bind to them by name.
            form.UserDatasources.Add("UD_TEXT", BoDataType.dt_SHORT_TEXT, 50);
            form.UserDatasources.Add("UD_CHK", BoDataType.dt_SHORT_TEXT, 1);
            form.UserDatasources.Add("UD_OPT", BoDataType.dt_SHORT_TEXT, 1);

            // Setting Value on the edit text writes through to UD_TEXT, which is why both reads
            // return "hello".
            form.EditTexts.Add("ET", "Text", "UD_TEXT").Value = "hello";
            Assert.Equal("hello", form.EditTexts["ET"].Value);
            Assert.Equal("hello", form.UserDatasources["UD_TEXT"].ValueAsString);

            // The combo is filled from value and description pairs. Selecting by value "B" shows
            // the description "Beta".
            var combo = form.ComboBoxes.Add("CB", new ValidValues { { "A", "Alpha" }, { "B", "Beta" } }, true);
            combo.SelectByValue("B");
            Assert.Equal(2, form.ComboBoxes["CB"].ValidValues.Count);
            Assert.Equal("Beta", form.ComboBoxes["CB"].SelectedDescription);

            form.CheckBoxes.Add("CHK", "Check", "UD_CHK").Checked = true;
            Assert.True(form.CheckBoxes["CHK"].Checked);
            // A checked box stores the DataValueChecked constant in its bound source, not a
            // boolean.
            Assert.Equal(B1Form.CheckBox.DataValueChecked, form.UserDatasources["UD_CHK"].ValueAsString);

            // Both option buttons bind to UD_OPT. The last argument names the button to group
            // with: null for the first, "OPT1" for the second. Selecting OPT2 clears OPT1 and
            // writes its ValOn "2" into the source.
            form.OptionBtns.Add("OPT1", "One", "UD_OPT", null).ValOn = "1";
            form.OptionBtns.Add("OPT2", "Two", "UD_OPT", "OPT1").ValOn = "2";
            form.OptionBtns["OPT2"].Selected = true;
            Assert.False(form.OptionBtns["OPT1"].Selected);
            Assert.Equal("2", form.UserDatasources["UD_OPT"].ValueAsString);

            // Folders are grouped the same way, with an empty string for the first one. Selecting
            // F2 deselects F1.
            form.Folders.Add("F1", "First", string.Empty);
            form.Folders.Add("F2", "Second", "F1").Select();
            Assert.True(form.Folders["F2"].Selected);
            Assert.False(form.Folders["F1"].Selected);

            // AddOk makes the button the form's default and places it below the top edge.
            form.Buttons.AddOk();
            Assert.Equal(B1Form.Button.OK, form.DefButton);
            Assert.True(form.Buttons[B1Form.Button.OK].Top > 0);

            // The linked button gets a height of 9 and links to the edit text "ET".
            form.LinkedButtons.Add("LB", "ET", BoLinkedObject.lf_None);
            Assert.Equal(9, form.LinkedButtons["LB"].Height);
            Assert.Equal("ET", form.LinkedButtons["LB"].InnerItem.LinkTo);

            form.StaticTexts.Add("ST", "Caption");
            Assert.Equal("Caption", form.StaticTexts["ST"].Caption);
            Assert.Equal(BoFormItemTypes.it_STATIC, form.Items["ST"].Type);
            form.Close();
        }

        [Fact]
        public void BoundButtonCombosAreTheOkButtonAtTheBottomLeftAndPlacedAtTheBottomRight()
        {
            var form = NewForm();
            // The OCRN source must exist before the button combos that bind to its CurrCode field.
            form.DBDatasources.Add("OCRN");
            // AddOk places its combo at left 5 and makes it the default button. AddBottomRight
            // sets left to the form width minus the combo's width minus 20.
            var ok = form.ButtonComboboxes.AddOk("BC_OK", true, "OCRN", "CurrCode");
            var right = form.ButtonComboboxes.AddBottomRight("BC_BR", true, "OCRN", "CurrCode");

            Assert.Equal(new object[] { 5, "BC_OK" }, new object[] { ok.Left, form.DefButton });
            Assert.Equal(form.Width - right.Width - 20, right.Left);
            form.Close();
        }

        [Fact]
        public void GridFromQueryReadsRowsSelectedRowsAndColumns()
        {
            var form = NewForm();
            var table = form.DataTables.Add("DT");
            // The filter and ordering give exactly two rows, DKK then EUR, so grid row 1 holds the
            // Euro.
            table.ExecuteQuery("SELECT CurrCode, CurrName FROM OCRN WHERE CurrCode IN ('DKK', 'EUR') ORDER BY CurrCode");
            var grid = form.Grids.Add("GRID", table, 300, 200, BoMatrixSelect.ms_Single);

            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal(new[] { "CurrCode", "CurrName" }, Enumerable.Range(0, grid.Columns.Count).Select(i => grid.Columns[i].UniqueID));
            // Grid row numbers are mapped to data-table rows with GetDataTableRowIndex before
            // reading. Column IDs follow the query's column names.
            Assert.Equal("Euro", grid.DataTable.GetValueAsString("CurrName", grid.GetDataTableRowIndex(1)));

            // A row selected by number is found again through SelectedRows and mapped back to its
            // data-table row, which holds EUR.
            grid.Rows.SelectedRows.Add(1);
            var selected = grid.Rows.SelectedRows.FirstOrDefault();
            Assert.Equal(1, grid.Rows.SelectedRows.Count);
            Assert.Equal("EUR", grid.DataTable.GetValueAsString("CurrCode", selected.GetDataTableRowIndex()));
            form.Close();
        }

        [Fact]
        public void MatrixFromDbDataSourceReadsRowsAndSelectedRows()
        {
            var form = NewForm();
            var currencies = form.DBDatasources.Add("OCRN");
            var matrix = form.Matrixes.Add("MTX", 300, 200, BoMatrixSelect.ms_Single);
            // Each matrix column binds to one OCRN field. The first argument is the column ID used
            // for reading rows.
            matrix.Columns.AddEditText("CODE", "Code", 50, false, true, "OCRN", "CurrCode");
            matrix.Columns.AddEditText("NAME", "Name", 100, false, true, "OCRN", "CurrName");

            // Query fills the data source, and LoadFromDataSource then copies its rows into the
            // matrix.
            currencies.Query();
            matrix.LoadFromDataSource();

            // The source's Size is compared with a count taken separately through the data layer,
            // so it must hold every OCRN row.
            Assert.Equal(DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM OCRN"), currencies.Size);
            Assert.Equal(new[] { "DKK", "EUR" }, matrix.Rows.Take(2).Select(r => r.GetValueAsString("CODE")));
            Assert.Equal("Name", matrix.Columns["NAME"].Title);
            // Matrix rows are numbered from 1 here, so row 2 is EUR. The data source's Rows
            // sequence is indexed from 0 by ElementAt, so EUR is at index 1.
            matrix.Rows.SelectedRows.Add(2);
            Assert.Equal("Euro", matrix.Rows.SelectedRows.Single().GetValueAsString("NAME"));
            Assert.Equal("EUR", currencies.Rows.ElementAt(1).GetValueAsString("CurrCode"));
        }

        /// <summary>
        /// B1Data ties the class to the data table named "NOTES", and each B1DataColumn ties a
        /// property to a column of that table.
        /// </summary>
        [B1Data("NOTES")]
        public class Note : IB1Object
        {
            [B1DataColumn("Code")] public string Code { get; set; }
            [B1DataColumn("Amount")] public double Amount { get; set; }
        }

        /// <summary>
        /// The theory runs once for each load method, with the same expected objects each time.
        /// </summary>
        [Theory]
        [InlineData(B1DataTableLoadMethod.Code)]
        [InlineData(B1DataTableLoadMethod.Xml)]
        public void DataTableLoadsObjectsAndReadsThemBack(B1DataTableLoadMethod method)
        {
            var form = NewForm();
            var table = form.DataTables.Add("NOTES");
            table.Columns.Add("Code", BoFieldsType.ft_AlphaNumeric, 20);
            table.Columns.Add("Amount", BoFieldsType.ft_Float);
            // The table starts with one empty row. GetRecords returns only the two loaded objects,
            // so with the flag set to true the earlier row is not kept.
            table.Rows.Add();

            // The code "a<b" holds a markup character that must come through both load methods
            // unchanged.
            B1DataTable.LoadData(form, new[] { new Note { Code = "a<b", Amount = 1.5 }, new Note { Code = "c", Amount = 2 } }, true, method);

            // The records are read back from the form by the type's data-table name and mapped to
            // Note objects by the column attributes.
            var notes = B1DataTable.ObjectGenerator<Note>.GetRecords(form);
            Assert.Equal(new[] { "a<b", "c" }, notes.Select(n => n.Code));
            Assert.Equal(new[] { 1.5, 2 }, notes.Select(n => n.Amount));
            form.Close();
        }

        [Fact]
        public void UserDataSourceKeepsTypedValues()
        {
            var form = NewForm();
            // A dt_SUM source keeps 12.5 exactly when written and read as a decimal.
            var amount = form.UserDatasources.Add("UD_AMT", BoDataType.dt_SUM);
            amount.ValueAsDecimal = 12.5m;
            Assert.Equal(12.5m, form.UserDatasources["UD_AMT"].ValueAsDecimal);
            form.Close();
        }

        [Fact]
        public void XmlGuiGeneratorBatchAddsDataSourcesAndItems()
        {
            var form = NewForm();
            // The generator collects data sources and items, and Apply adds them to the form with
            // the given unique ID.
            var generator = new XmlGuiGenerator();
            generator.AddUserDatasource(new XmlUserDatasource("UD_X", BoDataType.dt_SHORT_TEXT, 20));
            generator.AddDBDatasource(new XmlDBDataSource("OCRN"));
            // An empty DataBindTable together with an alias binds the edit text to the user data
            // source UD_X.
            generator.AddItem(new XmlEditText("X_ET") { DataBindTable = string.Empty, DatabindAlias = "UD_X", Top = 20 });
            generator.AddItem(new XmlStaticText("X_ST", "Label") { LinkTo = "X_ET" });
            // The two folders name each other as group partners, so selecting X_F2 deselects X_F1.
            generator.AddItem(new XmlFolder("X_F1", "One", "X_F2"));
            generator.AddItem(new XmlFolder("X_F2", "Two", "X_F1"));
            generator.Apply(form.UniqueID);

            form.EditTexts["X_ET"].Value = "typed";
            Assert.Equal("typed", form.UserDatasources["UD_X"].ValueAsString);
            Assert.Equal("Label", form.StaticTexts["X_ST"].Caption);
            Assert.Equal(20, form.Items["X_ET"].Top);
            Assert.Equal("OCRN", form.DBDatasources["OCRN"].TableName);
            form.Folders["X_F2"].Select();
            Assert.False(form.Folders["X_F1"].Selected);
            form.Close();
        }

        [Fact]
        public void FormSavedAsXmlLoadsAgainUnderANewUid()
        {
            // A random suffix gives a form type that no earlier run has saved, so GetFromXml
            // returns null before the save.
            var formType = "TSTX" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Null(B1Form.GetFromXml(formType));
            var form = new B1Form("Saved", formType, BoFormBorderStyle.fbs_Fixed, 400, 300, true);
            form.UserDatasources.Add("UD_TEXT", BoDataType.dt_SHORT_TEXT, 50);
            form.EditTexts.Add("ET", "Text", "UD_TEXT");
            form.StaticTexts.Add("ST", "Caption");
            // After the save, GetFromXml opens a second form from the saved definition under a
            // different unique ID while the first is still open. Its edit text binds to its own
            // UD_TEXT.
            form.SaveToXML();

            var loaded = B1Form.GetFromXml(formType);
            Assert.NotEqual(form.UniqueID, loaded.UniqueID);
            Assert.Equal("Saved", loaded.Title);
            Assert.Equal("Caption", loaded.StaticTexts["ST"].Caption);
            loaded.EditTexts["ET"].Value = "again";
            Assert.Equal("again", loaded.UserDatasources["UD_TEXT"].ValueAsString);
            Assert.True(B1Form.IsFormOpen(loaded.UniqueID, false));
            loaded.Close();
            form.Close();
            Assert.False(B1Form.IsFormOpen(loaded.UniqueID, false));
            // Every file whose name contains the form type, below the parent of the user
            // cached-data folder, is deleted so that no saved definition is left behind.
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(Addon.AddonData.GetUserCachedDataFolder()), "*" + formType + "*", SearchOption.AllDirectories))
                File.Delete(file);
        }

        [Fact]
        public void ComboValuesAreSetAndClearedByValue()
        {
            var form = NewForm();
            // The values are listed as B then A, so setting ItemValue to "A" shows that the
            // selection goes by value, not by position.
            form.ComboBoxes.Add("CB", new ValidValues { { "B", "Beta" }, { "A", "Alpha" } }, true);
            form.Items["CB"].ItemValue = "A";
            var matrix = form.Matrixes.Add("MTX", 300, 200, BoMatrixSelect.ms_Single);
            // The matrix combo column gets its values through the inner column. Row 1 has to be
            // added before SetValue can write to it.
            var column = matrix.Columns.AddComboBox("MCB", "Combo", 50, true, true);
            column.InnerColumn.ValidValues.Add("B", "Beta");
            column.InnerColumn.ValidValues.Add("A", "Alpha");
            matrix.AddRow();
            matrix.Columns["MCB"].SetValue(1, "A");

            Assert.Equal("A", form.Items["CB"].ItemValue);
            Assert.Equal("A", matrix.Columns["MCB"].GetValue(1));
            // ClearValidValues empties the column's value list.
            column.ClearValidValues();
            Assert.Equal(0, column.InnerColumn.ValidValues.Count);
            form.Close();
        }

        /// <summary>
        /// GridWith builds data table "DT" with the given alphanumeric columns and one row, and
        /// shows it in grid "GRID".
        /// </summary>
        private static B1Grid GridWith(B1Form form, params string[] columns)
        {
            var table = form.DataTables.Add("DT");
            foreach (var c in columns) table.Columns.Add(c, BoFieldsType.ft_AlphaNumeric, 20);
            table.Rows.Add();
            return form.Grids.Add("GRID", table, 300, 200, BoMatrixSelect.ms_Single);
        }

        /// <summary>
        /// The first form of the type gets colour and focus on Y or X and is then closed. The
        /// second form has only Y and Z, so the target must be found by its ID. Y gives colour
        /// column 1 and focus column 0; Z gives 2 and 1.
        /// </summary>
        [Theory]
        [InlineData("TST_GRID1", "Y", 1)]
        [InlineData("TST_GRID2", "Z", 2)]
        public void GridCellColourAndFocusFindTheColumnOnASecondFormOfTheSameType(string formType, string target, int expected)
        {
            var first = new B1Form("Test", formType, BoFormBorderStyle.fbs_Fixed, 400, 300, true);
            var firstGrid = GridWith(first, "X", "Y", "Z");
            firstGrid.SetCellBackColor(0, target == "Y" ? "Y" : "X", System.Drawing.Color.Red);
            firstGrid.SetCellFocus(0, target == "Y" ? "Y" : "X");
            first.Close();
            var second = new B1Form("Test", formType, BoFormBorderStyle.fbs_Fixed, 400, 300, true);
            var grid = GridWith(second, "Y", "Z");

            grid.SetCellBackColor(0, target, System.Drawing.Color.Blue);
            grid.SetCellFocus(0, target);

            // ColorTranslator.ToOle gives the integer form in which the grid reports a cell's
            // colour.
            Assert.Equal(System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Blue), grid.InnerGrid.CommonSetting.GetCellBackColor(0, expected));
            Assert.Equal(expected - 1, grid.InnerGrid.GetCellFocus().ColumnIndex);
            second.Close();
        }

        [Fact]
        public void UserDataSourceDateIsGregorianInAnyCulture()
        {
            var form = NewForm();
            var uds = form.UserDatasources.Add("UD_D", BoDataType.dt_DATE);
            // The culture is restored in finally, so a failed assertion does not leave the Thai
            // culture on this thread for later tests.
            var old = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The Thai culture's default calendar is Buddhist, where this date would fall in
                // year 2567.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
                uds.ValueAsDateTime = new DateTime(2024, 1, 31);

                // The stored string is Gregorian yyyyMMdd whatever the culture, and it reads back
                // as the same date.
                Assert.Equal("20240131", uds.ValueAsString);
                Assert.Equal(new DateTime(2024, 1, 31), uds.ValueAsDateTime);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
                form.Close();
            }
        }

        /// <summary>
        /// Due is a nullable DateTime, which the XML load has to write into the date column.
        /// </summary>
        [B1Data("DATED")]
        public class Dated : IB1Object
        {
            [B1DataColumn("Code")] public string Code { get; set; }
            [B1DataColumn("Due")] public DateTime? Due { get; set; }
        }

        [Fact]
        public void DataTableXmlLoadTakesNullableDates()
        {
            var form = NewForm();
            var table = form.DataTables.Add("DATED");
            table.Columns.Add("Code", BoFieldsType.ft_AlphaNumeric, 20);
            table.Columns.Add("Due", BoFieldsType.ft_Date);

            B1DataTable.LoadData(form, new[] { new Dated { Code = "a", Due = new DateTime(2024, 1, 31) } }, true, B1DataTableLoadMethod.Xml);

            Assert.Equal(new DateTime(2024, 1, 31), form.DataTables["DATED"].GetValueAsDateTime("Due", 0));
            form.Close();
        }

        [Fact]
        public void XmlMatrixColumnTitleWithAmpersandLoads()
        {
            var form = NewForm();
            // The column title contains an ampersand, which must come through the XML path and
            // read back unchanged.
            var matrix = new XmlMatrix("X_MTX") { Columns = new XmlMatrixColumnCollection() };
            matrix.Columns.AddEditText("C", "Price & Qty", 50, true, true);
            var generator = new XmlGuiGenerator();
            generator.AddItem(matrix);
            generator.Apply(form.UniqueID);

            Assert.Equal("Price & Qty", form.Matrixes["X_MTX"].Columns["C"].Title);
            form.Close();
        }

        [Fact]
        public void FormDataEventObjectKeyIsUnescaped()
        {
            // The event's XML escapes the ampersand as "&amp;". GetObjectKeyAsCardCode returns the
            // card code unescaped, "A&B".
            var e = new B1FormDataEvent(true, false, BoEventTypes.et_FORM_DATA_ADD, "134", "F_1",
                "<?xml version=\"1.0\" encoding=\"UTF-16\" ?><BusinessPartnerParams><CardCode>A&amp;B</CardCode></BusinessPartnerParams>", "2", true);

            Assert.Equal("A&B", e.GetObjectKeyAsCardCode());
        }
    }
}
