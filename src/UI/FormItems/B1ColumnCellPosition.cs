/*
 * Pairs a matrix CellPosition with its B1Matrix so a cell's column can be resolved; Column looks
 * up _matrix.Columns by ColumnIndex on each read.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems {
    public class B1ColumnCellPosition {
        private readonly CellPosition _cellPosition;
        private readonly B1Matrix _matrix;

        public B1ColumnCellPosition(CellPosition cellPosition, B1Matrix matrix) {
            _cellPosition = cellPosition;
            _matrix = matrix;
        }

        public B1Column Column { get { return _matrix.Columns[ColumnIndex]; } }
        public int ColumnIndex { get { return _cellPosition.ColumnIndex; } }
        public int RowIndex { get { return _cellPosition.rowIndex; } }
    }
}
