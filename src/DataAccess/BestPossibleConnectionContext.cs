namespace SBO.DataAccess
{
    /// <summary>
    /// Takes a DataLayerInstance in the following order:
    /// <list type="bullet">
    ///   <item>If a file is required for ADO (see <see cref="DataLayerHelper.RequireFileForAdo"/>) and the "UseAdoNet" file is
    ///   not present in the add-on folder (see: <see cref="AddonLogic.Control.FileOptionController"/>), it uses the DI-API connection</item>
    ///   <item>If the DI-API is in a transaction, it uses the DI-API connection; if the current provider is in a transaction,
    ///   it uses the current instance, this is to avoid "tainting" the current transaction with information that may affect it's result</item>
    ///   <item>If it can connect using a DBUser with the proper information (see:
    ///   <see cref="AddonLogic.Control.DatabaseInformationController"/> to check what permissions it should get) it
    ///   gets the DataLayerInstance from there</item>
    ///   <item>Otherwise, it will resort to connecting using the DI-API</item>
    /// </list>
    /// </summary>
    public class BestPossibleConnectionContext : IConnectionContext
    {
        /// <summary>
        /// Every call delegates to the shared static selection, so all instances of this context
        /// share one cached choice.
        /// </summary>
        public IDataLayerInstance GetDataLayerInstance()
        {
            // Can return a new DI-API instance on each call when the file rule or a transaction
            // forces the fallback.
            return DataLayerHelper.GetBestPossibleDataLayerInstance();
        }
    }
}
