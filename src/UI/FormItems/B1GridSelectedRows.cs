/*
 * Wraps the grid's SelectedRows object and passes adding, removing, range selection, clearing,
 * counting and index lookups straight through to it. Row indexes are turned into B1GridRow objects
 * built from the grid and row collection held in the two readonly fields. FirstOrDefault gives
 * null when nothing is selected. Otherwise it gives the row at the requested position and order,
 * which by default is the first row in selection order. Enumeration hands this wrapper to a
 * B1GridSelectedRowsEnumerator, which reads indexes back through Item.
 */
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridSelectedRows: IEnumerable<B1GridRow>
    {
        private readonly B1Grid _grid;
        private readonly B1GridRows _b1GridRows;
        /// <summary>
        /// The wrapped selection object; the private setter means it is fixed by the constructor.
        /// </summary>
        public SelectedRows InnerSelectedRows { get; private set; }

        internal B1GridSelectedRows(B1Grid grid, B1GridRows b1GridRows, SelectedRows innerSelectedRows)
        {
            _grid = grid;
            _b1GridRows = b1GridRows;
            InnerSelectedRows = innerSelectedRows;
        }

        public int Item(int index, BoOrderType orderType)
        {
            return InnerSelectedRows.Item(index, orderType);
        }

        public void Add(int rowIndex)
        {
            InnerSelectedRows.Add(rowIndex);
        }

        public void Remove(int rowIndex)
        {
            InnerSelectedRows.Remove(rowIndex);
        }

        public void AddRange(int rowIndex, int rowCount)
        {
            InnerSelectedRows.AddRange(rowIndex, rowCount);
        }

        public void Clear()
        {
            InnerSelectedRows.Clear();
        }

        public int Count
        {
            get { return InnerSelectedRows.Count; }
        }

        public B1GridRow FirstOrDefault()
        {
            // Position 0 in selection order is the first row the user selected.
            return FirstOrDefault(0, BoOrderType.ot_SelectionOrder);
        }
        public B1GridRow FirstOrDefault(int index, BoOrderType selectionOrder)
        {
            // An empty selection returns null before Item is called; with a selection, index is
            // not checked against Count.
            if (Count == 0)
            {
                return null;
            }
            int currentIndex = InnerSelectedRows.Item(index, selectionOrder);
            // Each call builds a new row object over the same grid and row collection.
            return new B1GridRow(_grid, _b1GridRows, currentIndex);
        }

        public IEnumerator<B1GridRow> GetEnumerator()
        {
            return new B1GridSelectedRowsEnumerator(_grid, _b1GridRows, this);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
