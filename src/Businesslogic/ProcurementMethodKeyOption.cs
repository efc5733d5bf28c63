namespace SBO.Businesslogic
{
    /// <summary>
    /// The database code (M or B) versus the DI API enum name.
    /// </summary>
    public enum ProcurementMethodKeyOption
    {
        DatabaseValue = 1,   // eg. M = Produced Internal / B = Bought Externally
        DiApiValue = 2       // enm_Buy / enm_Production
    }
}
