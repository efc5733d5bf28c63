using SBO.UI.FormItems;
using System.Collections.Generic;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Gives access to the form's data tables. Lookups by uid are cached per instance; lookups by
    /// index are not.
    /// </summary>
    public class DataTableCollection
    {
        private readonly B1Form _b1Form;
        private Dictionary<string, B1DataTable> _cached;
        public DataTableCollection(B1Form b1Form) => _b1Form = b1Form;

        /// <summary>
        /// Add DataTable from DataSource
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public B1DataTable Add(string uid) => new B1DataTable(_b1Form.InnerFormDataTables.Add(uid));

        /// <summary>
        /// Get access to the methodes of an item of this collection (DataTable) to manage the DataTable
        /// </summary>
        /// <returns></returns>
        public B1DataTable this[string uid]
        {
            get
            {
                if (_cached == null)
                {
                    // The cache is created on first access by uid.
                    _cached = new Dictionary<string, B1DataTable>();
                }
                if (_cached.ContainsKey(uid))
                {
                    return _cached[uid];
                }
                try
                {
                    var dataTable = new B1DataTable(_b1Form.InnerFormDataTables.Item(uid));
                    // Only successful lookups are cached, so a missing uid is looked up again on
                    // every access.
                    _cached.Add(uid, dataTable);
                    return dataTable;
                }
                catch
                {
                    // The original exception is replaced by DataTableNowFoundException, which
                    // carries the uid and the form's TypeEx.
                    throw new DataTableNowFoundException(uid, _b1Form.TypeEx);
                }
            }
        }

        /// <summary>
        /// Get access to the methodes of an item of this collection (DataTable) to manage the DataTable
        /// </summary>
        /// <returns></returns>
        public B1DataTable this[int index]
        {
            get
            {
                try
                {
                    // A new wrapper is built on each call. Any failure, including an index out of
                    // range, becomes DataTableNowFoundException.
                    return new B1DataTable(_b1Form.InnerFormDataTables.Item(index));
                }
                catch
                {
                    throw new DataTableNowFoundException(index, _b1Form.TypeEx);
                }
            }
        }

        /// <summary>
        /// Get the number of DataTables.
        /// </summary>
        public int Count => _b1Form.InnerFormDataTables.Count;
    }
}
