namespace SBO
{
    /// <summary>
    /// Marks a class whose properties are mapped onto database columns by the B1Table/B1Field
    /// attributes, so the object generators can read and write it.
    /// </summary>
    public interface IB1Object
    {
    }
}
