/*
 * Wraps a DI API GeneralDataCollection of child rows and hands each row out as a B1UserObjectLine.
 * Every Add or index access creates a fresh wrapper over the underlying row instead of caching
 * one.
 */
using SAPbobsCOM;

namespace SBO.DI
{
    public class B1UserObjectLineCollection
    {
        private readonly GeneralDataCollection _innerCollection;

        public B1UserObjectLineCollection(GeneralDataCollection generalDataCollection)
        {
            _innerCollection = generalDataCollection;
        }

        /// <summary>
        /// Appends a new row to the underlying collection and returns it wrapped.
        /// </summary>
        public B1UserObjectLine Add()
        {
            var ret = new B1UserObjectLine(_innerCollection.Add());
            return ret;
        }

        public int Count
        {
            get
            {
                return _innerCollection.Count;
            }
        }

        public B1UserObjectLine this[int index]
        {
            get
            {
                return new B1UserObjectLine(_innerCollection.Item(index));
            }
        }

        public void Remove(int index)
        {
            _innerCollection.Remove(index);
        }
    }
}
