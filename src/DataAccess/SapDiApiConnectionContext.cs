using SBO.DataAccess.DI;

namespace SBO.DataAccess
{
    /// <summary>
    ///     Runs queries on the SAP B1 instance by using the DI API Method to get, set and manipulate data
    /// </summary>
    public class SapDiApiConnectionContext : IConnectionContext
    {
        /// <summary>
        /// Created on first use and reused afterwards by this context instance.
        /// </summary>
        private IDataLayerInstance _cache;

        public IDataLayerInstance GetDataLayerInstance()
        {
            return _cache ?? (_cache = new DataLayerInstance(new B1RecordsetDataLayerProvider()));
        }
    }
}
