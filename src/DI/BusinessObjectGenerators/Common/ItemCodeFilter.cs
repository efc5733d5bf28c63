namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// The item flag an item code check requires.
    /// </summary>
    public enum ItemCodeFilter
    {
        None,
        Inventory,
        Sales,
        Purchase
    }
}
