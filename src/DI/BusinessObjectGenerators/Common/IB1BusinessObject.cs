namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Marks a class whose attributed properties a generator writes onto a DI API object and a
    /// validator checks.
    /// </summary>
    public interface IB1BusinessObject
    {
    }
}
