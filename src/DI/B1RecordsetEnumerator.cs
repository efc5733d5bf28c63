/*
 * Lets a DI recordset be walked with foreach. GetEnumerator rewinds the recordset and passes it to
 * an enumerator. The enumerator counts MoveNext calls against the record count it read when it was
 * built, and it advances the recordset's own cursor. Current wraps that same recordset in a row
 * object. All of these objects share one recordset and its single cursor. A row therefore reads
 * the record the cursor is on when a getter is called, and two enumerations of one recordset at
 * once move the same cursor.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace SBO.DI
{
    /// <summary>
    /// Recordset IEnumerable, designed to be used with foreach 
    /// </summary>
    [PublicAPI]
    [PublicCodeCoverage]
    public class B1RecordsetEnumearble : IEnumerable<B1RecordsetRow>
    {
        private readonly B1Recordset _recordset;

        internal B1RecordsetEnumearble(B1Recordset recordset)
        {
            _recordset = recordset;
        }

        /// <summary>
        /// Creates a new instance of <see cref="B1RecordsetEnumerator"/>
        /// </summary>
        /// <returns></returns>
        public IEnumerator<B1RecordsetRow> GetEnumerator()
        {
            // The enumerator's first MoveNext does not move the cursor, so the recordset must
            // already be on its first row; each new foreach therefore rewinds the shared
            // recordset.
            _recordset.MoveFirst();
            return new B1RecordsetEnumerator(_recordset);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Wrapper on <see cref="SBO.DI.B1Recordset"/> implementing <see cref="System.Collections.IEnumerator"/>
    /// </summary>
    [PublicAPI]
    [PublicCodeCoverage]
    public class B1RecordsetEnumerator : IEnumerator<B1RecordsetRow>
    {
        private readonly B1Recordset _recordset;
        private int _counter;
        private bool _first;
        /// <summary>
        /// Read once in the constructor; MoveNext stops after this many rows even if the recordset
        /// changes later.
        /// </summary>
        private readonly int _recordCount;

        internal B1RecordsetEnumerator(B1Recordset recordset)
        {
            _recordset = recordset;
            _recordCount = _recordset.RecordCount;
            _counter = 0;
            _first = true;
        }

        #region IDisposable

        public void Dispose()
        { }

        #endregion

        #region IEnumerator

        /// <summary>
        /// With a record count of 3: the first call raises _counter to 1 and leaves the cursor on
        /// the rewound first row. The second and third calls raise it to 2 and 3 and move the
        /// cursor each time. The fourth call finds 3 is not below 3 and returns false. A count of 0
        /// returns false at once, so an empty recordset is never read.
        /// </summary>
        public bool MoveNext()
        {
            if (_counter < _recordCount)
            {
                _counter++;
                if (_first) { _first = false; }
                else { _recordset.MoveNext(); }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rewinds the recordset cursor only; _counter and _first keep their values.
        /// </summary>
        public void Reset()
        {
            _recordset.MoveFirst();
        }

        public B1RecordsetRow Current
        {
            // Each access builds a new row over the shared recordset, so a row kept past the next
            // MoveNext reads the later record.
            get { return new B1RecordsetRow(_recordset); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion

    }
    /// <summary>
    /// Represents a row in a B1RecordsetEnumerator
    /// </summary>
    [PublicAPI]
    [PublicCodeCoverage]
    public class B1RecordsetRow
    {
        private readonly B1Recordset _recordset;

        internal B1RecordsetRow(B1Recordset recordset)
        {
            _recordset = recordset;
        }

        public object GetValueAsObject(string fieldName)
        {
            return _recordset.GetValueAsObject(fieldName);
        }

        public string GetValueAsString(string fieldName)
        {
            return _recordset.GetValueAsString(fieldName);
        }

        public int GetValueAsInteger(string fieldName)
        {
            return _recordset.GetValueAsInteger(fieldName);
        }

        public double GetValueAsDouble(string fieldName)
        {
            return _recordset.GetValueAsDouble(fieldName);
        }
        /// <summary>
        /// Goes through GetValueAsDouble, so the result holds only what a double holds;
        /// Convert.ToDecimal keeps at most 15 significant digits of it.
        /// </summary>
        public decimal GetValueAsDecimal(string fieldName)
        {
            return System.Convert.ToDecimal(GetValueAsDouble(fieldName));
        }

        public System.DateTime GetValueAsDateTimeEx(string fieldName)
        {
            return _recordset.GetValueAsDateTimeEx(fieldName);
        }

        public bool GetValueAsBoolean(string fieldName)
        {
            return _recordset.GetValueAsBoolean(fieldName);
        }

        public SBO.Businesslogic.B1Time GetValueAsB1Time(string fieldName)
        {
            return _recordset.GetValueAsB1Time(fieldName);
        }

        /// <summary>
        /// Access SAPbobsCOM.Field, using index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public SAPbobsCOM.Field this[int index]
        {
            // Returns the field of whatever record the shared cursor is on at the time of the
            // call.
            get { return _recordset[index]; }
        }

        /// <summary>
        /// Access SAPbobsCOM.Field, using fieldname
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public SAPbobsCOM.Field this[string fieldName]
        {
            get { return _recordset[fieldName]; }
        }

    }
}
