namespace SBO.Businesslogic
{
    /// <summary>
    /// The comments repeat those of the business partner options; the two values choose a DI API
    /// number or a database code.
    /// </summary>
    public enum ItemVatTypeKeyOption
    {
        DiApiIntegerValue = 1,   // eg. cSupplier = -1
        DatabaseValue = 2      // eg. S
    }
}
