/*
 * Steps through a grid selection in selection order, asking the selected-rows wrapper for the grid
 * row index at each position. A new B1GridRow is built on every read of Current. The number of
 * steps is fixed by the count taken in the constructor.
 */
using System.Collections;
using System.Collections.Generic;

namespace SBO.UI.FormItems
{
    public class B1GridSelectedRowsEnumerator : IEnumerator<B1GridRow>
    {
        private readonly B1Grid _grid;
        private readonly B1GridRows _b1GridRows;
        private readonly B1GridSelectedRows _innerSelectedRows;
        private int _counter;
        private int _currentRowIndex;
        private readonly int _count;

        internal B1GridSelectedRowsEnumerator(B1Grid grid, B1GridRows b1GridRows, B1GridSelectedRows innerSelectedRows)
        {
            _grid = grid;
            _b1GridRows = b1GridRows;
            _innerSelectedRows = innerSelectedRows;

            // Count is read once, so rows selected or cleared after the enumerator is created do
            // not change how many times MoveNext returns true.
            _count = _innerSelectedRows.Count;
            _counter = 0;
            // Before the first MoveNext, Current builds a row for index 0.
            _currentRowIndex = 0;
        }
        
        public void Dispose()
        {
        }
        public bool MoveNext()
        {

            int count = _count;
            if (_counter < count)
            {
                // _counter is a position in the selection and _currentRowIndex is the grid row
                // found there; _counter moves on only after the lookup.
                _currentRowIndex = _innerSelectedRows.Item(_counter, SAPbouiCOM.BoOrderType.ot_SelectionOrder);
                _counter++;
                return true;
            }
            return false;
        }
        public void Reset()
        {
            // Only the position is rewound; Current keeps the last row until MoveNext runs again.
            _counter = 0;
        }

        public B1GridRow Current
        {
            get
            {
                return new B1GridRow(_grid, _b1GridRows, _currentRowIndex);
            }
        }
        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
