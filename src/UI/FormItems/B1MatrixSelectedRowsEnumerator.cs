/*
 * Steps through a matrix selection by feeding each found row index back into GetNextSelectedRow,
 * stopping when it returns -1. Every read of Current builds a new B1MatrixRow. All rows from one
 * enumerator share a single column dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1MatrixSelectedRowsEnumerator : IEnumerator<B1MatrixRow>
    {
        private readonly B1Matrix _matrix;
        private int _currentRowIndex;
        /// <summary>
        /// Shared by every row this enumerator yields, so column lookups made through one row are
        /// kept for the next.
        /// </summary>
        private readonly Dictionary<string, B1Column> _cachedColumns;

        internal B1MatrixSelectedRowsEnumerator(B1Matrix matrix)
        {
            _cachedColumns = new Dictionary<string, B1Column>();
            _matrix = matrix;
            _currentRowIndex = 0;
        }
        
        public void Dispose()
        {
        }
        public bool MoveNext()
        {
            // The previous result is the next starting point; once -1 is returned,
            // _currentRowIndex stays -1 until Reset.
            _currentRowIndex = _matrix.GetNextSelectedRow(_currentRowIndex, BoOrderType.ot_SelectionOrder);
            return _currentRowIndex != -1;
        }
        public void Reset()
        {
            // Resets the search start to 0, so the next MoveNext searches from the beginning
            // again.
            _currentRowIndex = 0;
        }

        public B1MatrixRow Current
        {
            get
            {
                return new B1MatrixRow(_matrix, _currentRowIndex, _cachedColumns);
            }
        }
        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
