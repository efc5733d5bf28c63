/*
 * Describes how an error was classified: whether it was known, whether to show the error form or
 * log to the event log, and a solution URL.
 */
namespace SBO.AddonLogic.Model
{
    internal class KnownErrorResult
    {
        public KnownErrorResult(bool wasKnownError, bool shouldDisplayErrorForm, string solutionUrl, bool shouldLogToEventLog)
        {
            WasKnownError = wasKnownError;
            ShouldDisplayErrorForm = shouldDisplayErrorForm;
            SolutionUrl = solutionUrl;
            ShouldLogToEventLog = shouldLogToEventLog;
        }

	    /// <summary>
	    /// Setters are protected internal, so code in this assembly or in derived classes can
	    /// change a result after it is built.
	    /// </summary>
	    public bool WasKnownError { get; protected internal set; }

		public bool ShouldDisplayErrorForm { get; protected internal set; }
		
        public string SolutionUrl { get; protected internal set; }

		public bool ShouldLogToEventLog { get; protected internal set; }
	}
}
