using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
    /// <summary>
    ///     Provides enumeration an B1 Data Sources
    /// </summary>
    public class B1DBDatasourceEnumearble : IEnumerable<B1DBDatasourceRow>
    {
        /// <summary>
        /// The enumerable keeps only the data source reference, so each GetEnumerator call reads
        /// the current Size afresh.
        /// </summary>
        private readonly B1DBDatasource _b1DbDatasource;
        internal B1DBDatasourceEnumearble(B1DBDatasource b1DbDatasource)
        {
            _b1DbDatasource = b1DbDatasource;
        }

        #region Implementation of IEnumerable<B1DBDatasourceRow>

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>1</filterpriority>
        public IEnumerator<B1DBDatasourceRow> GetEnumerator()
        {
            // Every call returns a new enumerator, so one foreach never disturbs another over the
            // same data source.
            return new B1DBDatasourceEnumerator(_b1DbDatasource);
        }

        #endregion

        #region Implementation of IEnumerable

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // The non-generic form hands back the same typed enumerator, so untyped iteration
            // visits the same rows.
            return GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    ///     Provides row value enumeration from an B1 Datasource
    /// </summary>
    public class B1DBDatasourceEnumerator : IEnumerator<B1DBDatasourceRow>
    {
        /// <summary>
        /// Rows are read through this reference on demand; the enumerator holds no copy of the
        /// values.
        /// </summary>
        private readonly B1DBDatasource _b1DbDatasource;
        private readonly int _size;
        private int _counter;
        private int _offset;

        internal B1DBDatasourceEnumerator(B1DBDatasource b1DbDatasource)
        {
            _b1DbDatasource = b1DbDatasource;
            // Size is read once here, so rows added or removed during iteration do not change how
            // many offsets are visited.
            _size = _b1DbDatasource.Size;
            _counter = 0;
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
        }

        #endregion

        #region Implementation of IEnumerator

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        /// <returns>
        /// The current element in the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public B1DBDatasourceRow Current
        {
            // A new row object is built on each read, and it holds only the offset, so its values
            // are looked up when a getter is called.
            get { return new B1DBDatasourceRow(_b1DbDatasource, _offset); }
        }

        /// <summary>
        /// Advances the enumerator to the next element of the collection.
        /// </summary>
        /// <returns>
        /// true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.
        /// </returns>
        /// <exception cref="T:System.InvalidOperationException">The collection was modified after the enumerator was created. </exception>
        /// <filterpriority>2</filterpriority>
        public bool MoveNext()
        {
            // With Size 3, calls return true at offsets 0, 1 and 2 and false from then on; with
            // Size 0 the first call returns false.
            if (_counter < _size)
            {
                _counter++;
                // The offset always trails the counter by one, so the first successful call gives
                // row 0.
                _offset = _counter - 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first element in the collection.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">The collection was modified after the enumerator was created. </exception>
        /// <filterpriority>2</filterpriority>
        public void Reset()
        {
            // Only the offset is cleared here, while the counter keeps its value, so MoveNext
            // after Reset still continues from where it had reached.
            _offset = 0;
        }

        #endregion

        #region Implementation of IEnumerator

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        /// <returns>
        /// The current element in the collection.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion
    }

    /// <summary>
    ///     Provides access to an B1 Datasource row
    /// </summary>
    public class B1DBDatasourceRow
    {
        private readonly B1DBDatasource _b1DbDatasource;
        private readonly int _offset;

        /// <summary>
        ///     Gets the data source's row offset.
        /// </summary>
        /// <value>The offset.</value>
        public int Offset
        {
            get { return _offset; }
        }

        /// <summary>
        /// A row is only a data source plus an offset; its getters and setters pass that offset
        /// with every call.
        /// </summary>
        internal B1DBDatasourceRow(B1DBDatasource b1DbDatasource, int offset)
        {
            _b1DbDatasource = b1DbDatasource;
            _offset = offset;
        }

        /// <summary>
        ///     Gets the value of a fieldname for current offset.
        /// </summary>
        /// <param name="field">The fieldname.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public string GetValueAsString(string field)
        {
            return _b1DbDatasource.GetValueAsString(field, _offset);
        }


        /// <summary>
        ///     Gets the value of a fieldname for current offset.
        /// </summary>
        /// <param name="field">The fieldname.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public int GetValueAsInteger(string field)
        {
            return _b1DbDatasource.GetValueAsInteger(field, _offset);
        }

        /// <summary>
        ///     Gets the value of a fieldname for current offset.
        /// </summary>
        /// <param name="field">The fieldname.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public double GetValueAsDouble(string field)
        {
            return _b1DbDatasource.GetValueAsDouble(field, _offset);
        }

        /// <summary>
        ///     Gets the value of a fieldname for current offset as a decimal
        /// </summary>
        /// <param name="field">The fieldname.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public decimal GetValueAsDecimal(string field)
        {
            // The value is read as a double and then converted, so the decimal carries only the
            // precision the double had.
            return Convert.ToDecimal(GetValueAsDouble(field), CultureInfo.InvariantCulture);
        }

        /// <summary>
        ///     Gets the value of a fieldname for current offset.
        /// </summary>
        /// <param name="field">The fieldname.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public DateTime GetValueAsDateTime(string field)
        {
            return _b1DbDatasource.GetValueAsDateTime(field, _offset);
        }

        /// <summary>
        ///     Gets the value of a fieldname for current offset.
        /// </summary>
        /// <param name="field">The fieldname.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public bool GetValueAsBoolean(string field)
        {
            return _b1DbDatasource.GetValueAsBoolean(field, _offset);
        }

        /// <summary>
        ///     Gets the value of a fieldname for current offset.
        /// </summary>
        /// <param name="field">The fieldname.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception"></exception>
        public B1Time GetValueAsB1Time(string field)
        {
            return _b1DbDatasource.GetValueAsB1Time(field, _offset);
        }

        #region setvalue
        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetValue(string field, string value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetValue(string field, int value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetValue(string field, double value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetValue(string field, decimal value)
        {
            // The decimal goes through double before it is stored, so digits a double cannot hold
            // are lost.
            SetValue(field, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        /// <exception cref="System.Exception"></exception>
        public void SetValue(string field, bool value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetValue(string field, DateTime value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.Exception"></exception>
        public void SetValue(string field, B1Time value)
        {
            _b1DbDatasource.SetValue(field, _offset, value);
        }

        #endregion
    }
}
