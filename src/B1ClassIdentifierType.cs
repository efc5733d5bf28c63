namespace SBO
{
    /// <summary>
    /// Which kind of class attribute is asked for. The names that mean the same kind share a value.
    /// </summary>
    public enum B1ClassIdentifierType
    {
        Normal,
        Db = Normal,
        Table = Normal,
        UserObject,
        UserDefinedObject = UserObject,
        GenericObject,
        DataTable = GenericObject
    }
}
