namespace SBO
{
    /// <summary>
    /// Which kind of property attribute is asked for. The names that mean the same kind share a value.
    /// </summary>
    public enum B1PropertyIdentifierType
    {
        Normal,
        Field = Normal,
        Udf = Normal,
        GenericObject,
        DataTable = GenericObject
    }
}
