using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Wraps the grid's rows; enumerating gives every row from 0 to Count - 1 as a B1GridRow.
    /// </summary>
    public class B1GridRows : IEnumerable<B1GridRow>
    {
        private readonly B1Grid _grid;

        public GridRows InnerRows { get; private set; }

        public B1GridRows(B1Grid grid, GridRows innerRows)
        {
            _grid = grid;
            InnerRows = innerRows;
        }

        public B1GridSelectedRows SelectedRows => new B1GridSelectedRows(_grid, this, InnerRows.SelectedRows);

        public int Count => InnerRows.Count;

        public void CollapseAll()
        {
            InnerRows.CollapseAll();
        }

        public bool IsSelected(int rowIndex)
        {
            return InnerRows.IsSelected(rowIndex);
        }

        public bool IsLeaf(int rowIndex)
        {
            return InnerRows.IsLeaf(rowIndex);
        }

        public IEnumerator<B1GridRow> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return new B1GridRow(_grid, this, i);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// One grid row by its index in the grid, which differs from the data table row once the grid
    /// is grouped or sorted.
    /// </summary>
    public class B1GridRow
    {
        private readonly B1Grid _grid;

        public int GridRowIndex { get; }

        public B1GridRow(B1Grid grid, B1GridRows rows, int gridRowIndex)
        {
            _grid = grid;
            GridRowIndex = gridRowIndex;
        }

        public int GetDataTableRowIndex()
        {
            return _grid.GetDataTableRowIndex(GridRowIndex);
        }
    }
}
