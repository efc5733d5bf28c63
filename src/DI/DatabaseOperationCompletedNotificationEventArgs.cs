/*
 * Carries the per-object results of a finished background batch to RunAsyncCompleted handlers.
 */
using System;
using System.Collections.Generic;

namespace SBO.DI
{
    public class DatabaseOperationCompletedNotificationEventArgs : EventArgs
    {
        public IEnumerable<DatabaseOperationResult> Result { get; private set; }

        public DatabaseOperationCompletedNotificationEventArgs(IEnumerable<DatabaseOperationResult> result)
        {
            Result = result;
        }
    }
}
