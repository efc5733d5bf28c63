/*
 * Event data for a finished asynchronous validation; Result is null when the background validation
 * threw.
 */
using System;
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    public class ValidationCompletedEventArgs : EventArgs
    {
        public IEnumerable<BusinessObjectValidationError> Result { get; set; }

        public ValidationCompletedEventArgs(IEnumerable<BusinessObjectValidationError> result)
        {
            Result = result;
        }
    }
}
