namespace SBO.DataAccess
{
    /// <summary>
    /// Hands out the data layer a controller runs its queries on.
    /// </summary>
    public interface IConnectionContext
    {
        IDataLayerInstance GetDataLayerInstance();
    }
}
