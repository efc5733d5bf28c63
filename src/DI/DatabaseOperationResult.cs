using System;

namespace SBO.DI
{
    /// <summary>
    /// Outcome for one object in a batch; Source is the object processed, or null if the failure
    /// came before any object.
    /// </summary>
    public class DatabaseOperationResult
    {
        public DatabaseOperationResult(DatabaseOperationResultType resultType, string message, Exception exception, object source)
        {
            ResultType = resultType;
            Message = message;
            Exception = exception;
            Source = source;
        }

        /// <summary>
        /// Settable inside the assembly so the batch controller can mark successes as
        /// SuccessButRollback after a rollback.
        /// </summary>
        public DatabaseOperationResultType ResultType { get; internal set; }

        public string Message { get; internal set; }

        public Exception Exception { get; set; }

        public object Source { get; private set; }

        #region Overrides of Object

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override string ToString()
        {
            return $"{ResultType} - {Message}";
        }

        #endregion Overrides of Object
    }
}
