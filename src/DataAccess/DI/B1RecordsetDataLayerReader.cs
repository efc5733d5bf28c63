/*
 * Adapts a B1Recordset to the data layer reader contract. Rows returns an enumerable that wraps
 * the recordset's row enumerator. The enumerator wraps each current B1RecordsetRow in a reader row
 * on demand. Close and Dispose drop the recordset and force a garbage collection.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    class B1RecordsetDataLayerEnumerable : IEnumerable<IDataLayerReaderRow>
    {
        /// <summary>
        /// One enumerator is held for the life of this object. Every GetEnumerator call wraps that
        /// same instance, so two passes over one enumerable share a single position.
        /// </summary>
        readonly IEnumerator<B1RecordsetRow> _enumerator;

        public B1RecordsetDataLayerEnumerable(IEnumerator<B1RecordsetRow> enumerator)
        {
            _enumerator = enumerator;
        }

        public IEnumerator<IDataLayerReaderRow> GetEnumerator()
        {
            return new B1RecordsetDataLayerEnumerator(_enumerator);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    class B1RecordsetDataLayerEnumerator : IEnumerator<IDataLayerReaderRow>
    {
        readonly IEnumerator<B1RecordsetRow> _enumerator;

        public B1RecordsetDataLayerEnumerator(IEnumerator<B1RecordsetRow> enumerator)
        {
            _enumerator = enumerator;
        }

        public void Dispose()
        {
            _enumerator.Dispose();
        }

        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        public void Reset()
        {
            _enumerator.Reset();
        }

        /// <summary>
        /// A new row wrapper is created on every read of Current.
        /// </summary>
        public IDataLayerReaderRow Current => new B1RecordsetDataLayerReaderRow(_enumerator.Current);

        object System.Collections.IEnumerator.Current => Current;
    }

    class B1RecordsetDataLayerReader : IDataLayerReader
    {
        private B1Recordset _rs;

        public B1RecordsetDataLayerReader(B1Recordset rs)
        {
            _rs = rs;
        }

        /// <summary>
        /// Each read of Rows takes a fresh row enumerator from the recordset.
        /// </summary>
        public IEnumerable<IDataLayerReaderRow> Rows => new B1RecordsetDataLayerEnumerable(_rs.Rows.GetEnumerator());
        /// <summary>
        /// This is true whenever RecordCount is not zero.
        /// </summary>
        public bool HasRows => _rs.RecordCount != 0;
        public int ColumnCount => _rs.FieldsCount;

        public string GetColumnName(int index)
        {
            // The indexer result is cast to the DI API IField to read the column name.
            return ((IField)_rs[index]).Name;
        }

        public void Close()
        {
            // After this, every member that reads _rs throws NullReferenceException, so the reader
            // cannot be used after Close.
            _rs = null;
            GC.Collect();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
