namespace SBO.AddonLogic.Model
{
    /// <summary>
    /// Error sources
    /// </summary>
    /// <remarks>Enumeration is incomplete !</remarks>
    public enum ErrorSource
    {
        /// <summary>
        /// All
        /// </summary>
        All,

        /// <summary>
        /// Unknown
        /// </summary>
        Unknown,

        /// <summary>
        /// Startup - before initialization
        /// </summary>
        Startup,

        /// <summary>
        /// Error on event item
        /// </summary>
        EventItem,

        /// <summary>
        /// Error on event menu
        /// </summary>
        EventMenu,

        /// <summary>
        /// Error on event form data
        /// </summary>
        EventFormData,

        /// <summary>
        /// Error on event right click
        /// </summary>
        EventRightClick,

        /// <summary>
        /// Event on report data
        /// </summary>
        EventReportData,

        /// <summary>
        /// Event on print
        /// </summary>
        EventPrint,

        /// <summary>
        /// Event on status bar
        /// </summary>
        EventStatusBar,

        /// <summary>
        /// Event on progress bar
        /// </summary>
        EventProgressBar,

        /// <summary>
        /// Event on app
        /// </summary>
        EventApplication,

        /// <summary>
        /// Error raised in an external event handler.
        /// </summary>
        EventExternal,

        /// <summary>
        /// Error on event widget
        /// </summary>
        EventWidget,
    }
}
