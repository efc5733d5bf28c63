/*
 * Pairs a focused-cell position from the COM grid with the B1Grid it came from, so that the column
 * can be fetched as any typed column wrapper. Each accessor indexes the grid's collection with
 * ColumnIndex on every read.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridColumnCellPosition
    {
        private readonly CellPosition _cellPosition;
        private readonly B1Grid _grid;
        public B1GridColumnCellPosition(CellPosition cellPosition, B1Grid grid)
        {
            _cellPosition = cellPosition;
            _grid = grid;
        }

        public B1GridColumn Column => _grid.Columns[ColumnIndex];

        public B1GridColumnEditText ColumnEditText => _grid.EditTextColumns[ColumnIndex];

        public B1GridColumnComboBox ColumnComboBox => _grid.ComboBoxColumns[ColumnIndex];

        public B1GridColumnCheckBox ColumnCheckBox => _grid.CheckBoxColumns[ColumnIndex];

        public B1GridColumnPicture ColumnPicture => _grid.PictureColumns[ColumnIndex];

        public int ColumnIndex => _cellPosition.ColumnIndex;

        public int RowIndex => _cellPosition.rowIndex;
    }
}
