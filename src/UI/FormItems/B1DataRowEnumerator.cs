/*
 * Walks a B1DataTable's rows by position and builds a new B1DataRow for the current offset each
 * time Current is read. The number of steps is fixed by the count given at construction.
 */
using System.Collections;
using System.Collections.Generic;

namespace SBO.UI.FormItems
{
    public class B1DataRowEnumerator : IEnumerator<B1DataRow>
    {
        readonly B1DataTable _innerDataTable;
        readonly int _count;
        int _counter;
        int _offSet;
      
        public B1DataRowEnumerator(B1DataTable innerDataTable, int count)
        {          
            _innerDataTable = innerDataTable;
            _count = count;
            _counter = 0;
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            if (_counter < _count)
            {
                _counter++;
                // The offset trails the counter by one. With a count of 3, MoveNext yields offsets
                // 0, 1 and 2, and then returns false.
                _offSet = _counter - 1;
                return true;
            }
            return false;
        }

        public void Reset()
        {
            _offSet = 0;
        }

        public B1DataRow Current => new B1DataRow(_innerDataTable, _offSet);

        object IEnumerator.Current => Current;
    }
}
