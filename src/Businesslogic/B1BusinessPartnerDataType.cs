namespace SBO.Businesslogic
{
    /// <summary>
    /// Picks whether a business partner type is keyed by its DI API number or by its database code.
    /// </summary>
    public enum BpTypeValidValueKeyOption
    {
        DiApiIntegerValue = 1,   // eg. cSupplier = -1
        DatabaseValue = 2      // eg. S
    }

    /// <summary>
    /// Same choice of key for the VAT status.
    /// </summary>
    public enum BpVatStatusKeyOption
    {
        DiApiIntegerValue = 1,   // eg. vtYes = -1
        DatabaseValue = 2      // eg. Y
    }
}
