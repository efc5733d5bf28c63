using SBO.UI.FormItems;
using System.Collections.Generic;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Gives access to the form's DB data sources. Lookups by table name are cached per instance;
    /// Add and lookups by index are not.
    /// </summary>
    public class DbDatasourceCollection
    {
        private readonly B1Form _b1Form;
        private Dictionary<string, B1DBDatasource> _cached;
        public DbDatasourceCollection(B1Form b1Form) => _b1Form = b1Form;

        /// <summary>
        /// Add Datasource
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public B1DBDatasource Add(string tableName)
        {
            try
            {
                // The added source is not put into the cache. A later lookup by the same name
                // fetches it from the form and caches it then.
                return new B1DBDatasource(_b1Form.InnerFormDbDataSources.Add(tableName));
            }
            catch
            {
                // Any failure from the native Add is reported as DbDataSourceException with the
                // table name; the original exception is dropped.
                throw new DbDataSourceException(tableName);
            }
        }

        /// <summary>
        /// Add a range of Datasources
        /// </summary>
        /// <param name="tableNames"></param>
        public void AddRange(params string[] tableNames)
        {
            // Stops at the first table name that fails, and sources added before it stay on the
            // form. Passing no names does nothing.
            foreach (var s in tableNames)
            {
                Add(s);
            }
        }

        /// <summary>
        /// Get access to the methodes of an item of this collection (Datasource) to manage the Datasource
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public B1DBDatasource this[string tableName]
        {
            get
            {
                if (_cached == null)
                {
                    _cached = new Dictionary<string, B1DBDatasource>();
                }
                if (_cached.ContainsKey(tableName))
                {
                    return _cached[tableName];
                }
                try
                {
                    var dbDatasource = new B1DBDatasource(_b1Form.InnerFormDbDataSources.Item(tableName));
                    // Only successful lookups are cached, so a missing table name is looked up
                    // again on every access.
                    _cached.Add(tableName, dbDatasource);
                    return dbDatasource;
                }
                catch
                {
                    throw new DbDataSourceException(tableName);
                }
            }
        }

        /// <summary>
        /// Get access to the methodes of an item of this collection (Datasource) to manage the Datasource
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public B1DBDatasource this[int index]
        {
            get
            {
                try
                {
                    // A new wrapper is built on each call. Any failure, including an index out of
                    // range, becomes DbDataSourceException.
                    return new B1DBDatasource(_b1Form.InnerFormDbDataSources.Item(index));
                }
                catch
                {
                    throw new DbDataSourceException(index);
                }
            }
        }

        /// <summary>
        /// Read from the form on every call, so it includes sources that were never accessed
        /// through this collection.
        /// </summary>
        public int Count => _b1Form.InnerFormDbDataSources.Count;
    }
}
