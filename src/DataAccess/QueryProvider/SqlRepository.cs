using System.Collections;
using System.Collections.Generic;

namespace SBO.DataAccess.QueryProvider
{
    /// <summary>
    /// The records of a mapped class, read from the provider each time they are enumerated.
    /// </summary>
    public class SqlRepository<T> : IEnumerable<T>
        where T : IB1Object, new()
    {
        private readonly IDataLayerProvider _provider;

        public SqlRepository(IDataLayerProvider provider)
        {
            _provider = provider;
        }

        public List<T> GetRecords()
        {
            return _provider.ObjectGeneratorGetRecords<T>();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return GetRecords().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
