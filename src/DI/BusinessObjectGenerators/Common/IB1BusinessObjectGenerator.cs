/*
 * Declares the contract for generators that build DI API objects of type T from business objects
 * and add them, one at a time, as a batch returning a result list, or asynchronously with progress
 * and completion events.
 */
using System;
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Builds DI API objects of type T from business objects and adds them.
    /// </summary>
    public interface IB1BusinessObjectGenerator<T>
    {
        event Action<ProgressEventArgs> NotifyProgress;
        event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;
        void RefreshCache();
        List<DatabaseOperationResult> Add(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false);
        void AddAsync(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false);
        void Add(IB1BusinessObject businessObject);
        T GetBusinessObject(IB1BusinessObject businessObject);
    }
}
