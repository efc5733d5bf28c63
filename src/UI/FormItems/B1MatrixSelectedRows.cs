/*
 * Presents a matrix's selection as a collection by calling B1Matrix selection methods directly
 * rather than holding a SelectedRows object. Add and Remove pass true as the second SelectRow or
 * UnSelectRow argument only in single selection mode, and false in every other mode. AddRange
 * selects rows one at a time. FirstOrDefault and enumeration both treat a result of -1 from
 * GetNextSelectedRow as no further selected row.
 */
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1MatrixSelectedRows : IEnumerable<B1MatrixRow>
    {
        private readonly B1Matrix _matrix;

        internal B1MatrixSelectedRows(B1Matrix matrix)
        {
            _matrix = matrix;
        }

        public int Item(int index, BoOrderType orderType)
        {
            // Unlike the grid wrapper, the lookup goes through GetNextSelectedRow with index as
            // the starting point.
            return _matrix.GetNextSelectedRow(index, orderType);
        }

        public void Add(int rowIndex)
        {
            // Only ms_Single passes true; ms_None, ms_Auto and any other mode pass false.
            switch (_matrix.SelectionMode)
            {
                case BoMatrixSelect.ms_None:
                case BoMatrixSelect.ms_Auto:
                    _matrix.SelectRow(rowIndex, false);
                    break;
                case BoMatrixSelect.ms_Single:
                    _matrix.SelectRow(rowIndex, true);
                    break;
                default:
                    _matrix.SelectRow(rowIndex, false);
                    break;
            }
        }

        public void Remove(int rowIndex)
        {
            // Uses the same mode-to-flag mapping as Add, so selecting and unselecting a row pass
            // the same flag.
            switch (_matrix.SelectionMode)
            {
                case BoMatrixSelect.ms_None:
                case BoMatrixSelect.ms_Auto:
                    _matrix.UnSelectRow(rowIndex, false);
                    break;
                case BoMatrixSelect.ms_Single:
                    _matrix.UnSelectRow(rowIndex, true);
                    break;
                default:
                    _matrix.UnSelectRow(rowIndex, false);
                    break;
            }
        }

        public void AddRange(int rowIndex, int rowCount)
        {
            // With rowIndex 3 and rowCount 2, rows 3 and 4 are selected; a rowCount of 0 or less
            // selects nothing. Every call passes true whatever the selection mode.
            for (int count = 0; count < rowCount; count++)
            {
                _matrix.SelectRow(rowIndex + count, true);
            }
        }

        public void Clear()
        {
            _matrix.ClearSelections();
        }

        public B1MatrixRow FirstOrDefault()
        {
            return FirstOrDefault(0, BoOrderType.ot_SelectionOrder);
        }

        public B1MatrixRow FirstOrDefault(int index, BoOrderType selectionOrder)
        {
            int currentRowIndex = _matrix.GetNextSelectedRow(index, selectionOrder);
            // -1 means no selected row was found from index onward, so null is returned.
            if (currentRowIndex != -1)
            {
                // Each row gets its own empty column dictionary, while rows from the enumerator
                // share one.
                return new B1MatrixRow(_matrix, currentRowIndex, new Dictionary<string, B1Column>());
            }
            return null;
        }

        public IEnumerator<B1MatrixRow> GetEnumerator()
        {
            return new B1MatrixSelectedRowsEnumerator(_matrix);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
