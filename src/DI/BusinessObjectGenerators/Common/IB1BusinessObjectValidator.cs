/*
 * Contract for checking business objects one at a time, in bulk, or in the background; the
 * asynchronous path reports through the two events instead of a return value.
 */
using System;
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Checks business objects before a generator adds them.
    /// </summary>
    public interface IB1BusinessObjectValidator
    {
        event Action<ProgressEventArgs> NotifyProgress;
        event Action<ValidationCompletedEventArgs> RunAsyncCompleted;
        void RefreshCache();
        IEnumerable<BusinessObjectValidationError> Validate(IEnumerable<IB1BusinessObject> businessObjects);
        void ValidateAsync(IEnumerable<IB1BusinessObject> businessObjects);
        IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject);
    }
}
