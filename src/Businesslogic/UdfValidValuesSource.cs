namespace SBO.Businesslogic
{
    /// <summary>
    /// Exactly one of a linked table, fixed values or neither applies to a field.
    /// </summary>
    public enum UdfValidValuesSource
    {
        /// <summary> The user-related field is linked to a system table. No fixed values are entered. </summary>
        LinkedTable = 1,

        /// <summary> The user-related field has valid values that you need to add manually. No linked-tableis entered. </summary>
        FixedValidValues = 2,

        /// <summary> No linked-table or valid values selected. </summary>
        None = 3
    }
}
