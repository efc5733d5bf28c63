using System;

namespace SBO.DataAccess
{
    /// <summary>
    /// The data layer the add-on set up at start (Addon.Start initializes it with the data API
    /// recordset provider).
    /// </summary>
    public static class DataLayer
    {
        private static DataLayerInstance _instance;

        public static void Initialize(IDataLayerProvider provider)
        {
            _instance = new DataLayerInstance(provider);
        }

        public static bool IsProviderInitialized()
        {
            return _instance != null;
        }

        public static DataLayerInstance GetInstance()
        {
            if (_instance == null)
            {
                throw new InvalidOperationException("The data layer has not been initialized");
            }
            return _instance;
        }
    }
}
