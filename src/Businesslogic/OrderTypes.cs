namespace SBO.Businesslogic
{
    /// <summary>
    /// Values concerning type of order from countries etc.
    /// </summary>
    public enum DocumentSeries
    {
        /// <summary>
        /// Series marked as the primary / the default choice
        /// </summary>
        Primary = 0,
        /// <summary>
        /// Series marked as manual
        /// </summary>
        Manual = 1,

        /// <summary>
        /// All series
        /// </summary>
        All = 2
    }

    /// <summary>
    /// Production series have no Manual entry, so All is 1 here, not 2 as in DocumentSeries.
    /// </summary>
    public enum DocumentSeriesProduktion
    {
        /// <summary>
        /// Series marked as the primary / the default choice
        /// </summary>
        Primary = 0,

        /// <summary>
        /// All series
        /// </summary>
        All = 1
    }
}
