/*
 * Wraps the DI API list of entries returned by a general service, exposing a count, append and
 * indexed access to each entry's key parameters. Only code in this assembly can construct it.
 */
using SAPbobsCOM;

namespace SBO.DI
{
    public class B1UserObjectCollection
    {
        private readonly GeneralCollectionParams _innerCollection;
        
        internal B1UserObjectCollection(GeneralCollectionParams innerCollection)
        {
            _innerCollection = innerCollection;
        }

        public int Count
        {
            get { return _innerCollection.Count; }
        }

        public GeneralDataParams Add()
        {
            return _innerCollection.Add();
        }

        /// <summary>
        /// The index is passed straight to the underlying collection's Item call.
        /// </summary>
        public GeneralDataParams this[int index]
        {
            get { return _innerCollection.Item(index); }
        }
    }
}
