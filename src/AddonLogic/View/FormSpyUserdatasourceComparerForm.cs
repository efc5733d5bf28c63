/*
 * Shows the user data source values of two forms side by side in a read-only grid, with one row
 * per compare object, and marks each row "Same" or "Different". OpenForm is the only way in. The
 * constructor first builds or reloads the layout through DesignForm, then fills the data table
 * inside a Freeze block so the grid is updated in one pass. Fill looks up the grid and data table
 * by the uids declared in the nested structs, and DesignForm creates them under those same uids,
 * so the two must stay in step.
 */
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System.Collections.Generic;
using System.Drawing;

// ReSharper disable InvertIf
// ReSharper disable ClassNeverInstantiated.Local

namespace SBO.AddonLogic.View
{
    [B1Form(FormType)]
    internal class FormSpyUserdatasourceComparerForm : ModuleFormAdapterEx
    {
        public const string FormType = "SBO_SBO_FSCUDS";

        /// <summary>
        /// The layout must exist before Fill runs, because Fill looks up the grid and the data
        /// table by uid. The two descriptions become the captions of the value columns.
        /// </summary>
        private FormSpyUserdatasourceComparerForm(string form1Description, string form2Description, List<FormSpyForm.UserDatasoureCompareObject> compareObjects) 
            : base("Compare: Userdatasources", BoFormBorderStyle.fbs_Fixed, 800, 600)
        {
            DesignForm();

            using (Freeze())
            {
                Fill(form1Description, form2Description, compareObjects);
            }
        }

        private void Fill(string form1, string form2, List<FormSpyForm.UserDatasoureCompareObject> compareObjects)
        {
            // All rows are added in one call before the loop, so each SetValue below writes into a
            // row that already exists, at its zero-based index.
            DataTableCompare.Rows.Add(compareObjects.Count);
            var index = 0;
            const string differentStatus = "Different";
            const string sameStatus = "Same";

            foreach (var compareObject in compareObjects)
            {
                // The grid colour call gets the index plus one, while the data table writes use
                // the plain index; for the third object, index is 2 and rowIndex is 3.
                var rowIndex = index + 1;
                DataTableCompare.SetValue(DataTable.Compare.Columns.UsdUid, index, compareObject.Uid);
                DataTableCompare.SetValue(DataTable.Compare.Columns.Type, index, compareObject.Type);
                DataTableCompare.SetValue(DataTable.Compare.Columns.Form1Value, index, compareObject.Form1Value);
                DataTableCompare.SetValue(DataTable.Compare.Columns.Form2Value, index, compareObject.Form2Value);

                // The two values are compared with !=. Any inequality stores "Different" and turns
                // the row font red; otherwise "Same" is stored and the row keeps its default
                // colour.
                if (compareObject.Form1Value != compareObject.Form2Value)
                {
                    DataTableCompare.SetValue(DataTable.Compare.Columns.CompareStatus, index, differentStatus);
                    GridCompare.SetRowFontColor(rowIndex, Color.Red);
                }
                else
                {
                    DataTableCompare.SetValue(DataTable.Compare.Columns.CompareStatus, index, sameStatus);
                }

                index++;
            }

            // The grid is disabled once it is filled, so the comparison can only be viewed. The
            // captions are then set so the two form descriptions head the value columns and the
            // status column has no title.
            GridCompare.Enabled = false;
            GridCompare.CollapseLevel = 1;

            GridCompare.Columns[DataTable.Compare.Columns.CompareStatus].TitleObject.Caption = "";
            GridCompare.Columns[DataTable.Compare.Columns.UsdUid].TitleObject.Caption = "Uid";
            GridCompare.Columns[DataTable.Compare.Columns.Type].TitleObject.Caption = "Type";
            GridCompare.Columns[DataTable.Compare.Columns.Form1Value].TitleObject.Caption = form1;
            GridCompare.Columns[DataTable.Compare.Columns.Form2Value].TitleObject.Caption = form2;

            // Resizing runs last, after the captions change, so the column widths take the new
            // headers into account.
            GridCompare.AutoResizeColumns();
        }

        private B1Grid GridCompare => Grids[Grid.Compare];
        private B1DataTable DataTableCompare => DataTables[DataTable.Compare.Uid];

        private struct DataTable
        {
            public struct Compare
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    /// <summary>
                    /// Each column uid is the table uid plus a letter; for example, UsdUid is
                    /// "BOY_DT1A".
                    /// </summary>
                    public const string UsdUid = Uid + "A";
                    public const string Type = Uid + "B";
                    public const string Form1Value = Uid + "C";
                    public const string Form2Value = Uid + "D";
                    public const string CompareStatus = Uid + "E";
                }
            } 
        }

        private struct Grid
        {
            public const string Compare = "BOY_G1";
        }

        private void DesignForm()
        {
            // When LoadedFromXml is true, no items are created here. Otherwise the table and the
            // grid are built, and SaveToXML is called only after both exist.
            if (LoadedFromXml()) return;

            var dtStdSolution = DataTables.Add(DataTable.Compare.Uid);
            // The status column is added first. The value columns use ft_Text, while the other
            // columns are alphanumeric, and every column has a size of 254.
            dtStdSolution.Columns.Add(DataTable.Compare.Columns.CompareStatus, BoFieldsType.ft_AlphaNumeric, 254);
            dtStdSolution.Columns.Add(DataTable.Compare.Columns.UsdUid, BoFieldsType.ft_AlphaNumeric, 254);
            dtStdSolution.Columns.Add(DataTable.Compare.Columns.Type, BoFieldsType.ft_AlphaNumeric, 254);
            dtStdSolution.Columns.Add(DataTable.Compare.Columns.Form1Value, BoFieldsType.ft_Text, 254);
            dtStdSolution.Columns.Add(DataTable.Compare.Columns.Form2Value, BoFieldsType.ft_Text, 254);

            Grids.Add(Grid.Compare, dtStdSolution, 780, 560, BoMatrixSelect.ms_Auto);

            SaveToXML();
        }

        public static FormSpyUserdatasourceComparerForm OpenForm(string form1Description, string form2Description, List<FormSpyForm.UserDatasoureCompareObject> compareObjects)
            => new FormSpyUserdatasourceComparerForm(form1Description, form2Description, compareObjects);
    }
}
