namespace SBO.UI.FormItems
{
    public enum UpdateRowHeaderNumbersReasonForUpdate
    {
        /// <summary>
        /// No explicit values are given, so they run from SingleRowAdded = 0 to Search = 4.
        /// Reordering them changes the stored numbers.
        /// </summary>
        SingleRowAdded,
        MultipleRowsAdded,
        Remove,
        Load,
        Search
    }
}
