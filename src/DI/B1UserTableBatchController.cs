/*
 * Runs a batch of user-table writes, with each object paired with an add, add-or-update, update or
 * remove, and reports a result for each object processed. Every public entry point goes through
 * ExecuteDatabaseOperation. The list methods build the pairing with one operation for all objects,
 * and the Async variants run the same call on a new BackgroundWorker and pass the list to
 * RunAsyncCompleted. The batch can run inside one transaction, so that a failure rolls back the
 * whole batch and earlier successes are relabelled. NotifyProgress fires before each object.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System;

namespace SBO.DI
{
    public class B1UserTableBatchController
    {
        #region Logic

        /// <summary>
        /// Chooses which B1UserTable call ExecuteDatabaseOperation makes for an object.
        /// </summary>
        public enum ExecutionDatabaseOperation
        {
            Add,
            AddOrUpdate,
            Update,
            Remove
        }

        #endregion Logic

        #region Events

        /// <summary>
        /// Fires before each item in the collection is processed, providing the current position and the total count.
        /// </summary>

        public event Action<ProgressEventArgs> NotifyProgress;

        /// <summary>
        /// Raised once per Async call, with the result list, after the background work finishes.
        /// </summary>
        public event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;

        /// <summary>
        /// Bundles the batch arguments into one object because RunWorkerAsync carries a single
        /// argument, which BackgroundWorkerDoWork unpacks.
        /// </summary>
        private class OperationParams
        {
            public OperationParams(Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations, bool useTransactions, bool tryAllIfFailing, bool autoCode, bool autoName)
            {
                this.ObjectsAndOperations = objectsAndOperations;
                this.UseTransactions = useTransactions;
                this.TryAllIfFailing = tryAllIfFailing;
                this.AutoCode = autoCode;
                this.AutoName = autoName;
            }
            public Dictionary<IB1Object, ExecutionDatabaseOperation> ObjectsAndOperations { get; private set; }
            public bool UseTransactions { get; private set; }
            public bool TryAllIfFailing { get; private set; }
            public bool AutoCode { get; private set; }
            public bool AutoName { get; private set; }
        }

        #endregion Events

        /// <summary>
        /// Add objects from list of object
        /// </summary>
        /// <param name="objects">Collection of objects that will be processed</param>
        /// <param name="autoCode">Should code be set automatic?</param>
        /// <param name="autoName">Should name be set automatic?</param>
        /// <param name="useTransactions">Should we add/save each object in a transaction</param>
        /// <param name="tryAllIfFailing">Should project continue if it fails at one object?</param>
        public List<DatabaseOperationResult> Add(IEnumerable<IB1Object> objects, bool autoCode = false, bool autoName = false, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            // ToDictionary throws on a null or repeated object before any database work starts, so
            // each object can appear only once per batch.
            var objectAndOperations = objects.ToDictionary<IB1Object, IB1Object,
                ExecutionDatabaseOperation>(@object => @object, @object => ExecutionDatabaseOperation.Add);
            // autoCode and autoName are read only by the Add case.
            var result = ExecuteDatabaseOperation(objectAndOperations, autoCode, autoName, useTransactions, tryAllIfFailing);
            return result;
        }

        /// <summary>
        /// Returns as soon as the worker starts. Results arrive only through RunAsyncCompleted, and
        /// progress events are raised on the worker thread.
        /// </summary>
        public void AddAsync(IEnumerable<IB1Object> objects, bool autoCode = false, bool autoName = false, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            // The dictionary is built on the calling thread, so a duplicate or null object throws
            // here instead of inside the worker.
            var objectAndOperations = objects.ToDictionary<IB1Object, IB1Object,
                ExecutionDatabaseOperation>(@object => @object, @object => ExecutionDatabaseOperation.Add);
            backgroundWorker.RunWorkerAsync(new OperationParams(objectAndOperations, useTransactions, tryAllIfFailing, autoCode, autoName));            
        }


        /// <summary>
        /// Update objects from list of object
        /// </summary>
        /// <param name="objects">Collection of objects that will be processed</param>
        /// <param name="useTransactions">Should we add/save each object in a transaction</param>
        /// <param name="tryAllIfFailing">Should project continue if it fails at one object?</param>
        public List<DatabaseOperationResult> Update(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            var objectAndOperations = objects.ToDictionary<IB1Object, IB1Object,
                ExecutionDatabaseOperation>(@object => @object, @object => ExecutionDatabaseOperation.Update);
            // Passes false for autoCode and autoName, which only the Add case reads.
            var result = ExecuteDatabaseOperation(objectAndOperations, false, false, useTransactions, tryAllIfFailing);
            return result;
        }

        public void UpdateAsync(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            var objectAndOperations = objects.ToDictionary<IB1Object, IB1Object,
                ExecutionDatabaseOperation>(@object => @object, @object => ExecutionDatabaseOperation.Update);
            backgroundWorker.RunWorkerAsync(new OperationParams(objectAndOperations, useTransactions, tryAllIfFailing, false, false));
        }

        /// <summary>
        /// Add or update objects from list of object
        /// </summary>
        /// <param name="objects">Collection of objects that will be processed</param>
        /// <param name="useTransactions">Should we add/save each object in a transaction</param>
        /// <param name="tryAllIfFailing">Should project continue if it fails at one object?</param>
        public List<DatabaseOperationResult> AddOrUpdate(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            var objectAndOperations = objects.ToDictionary<IB1Object, IB1Object,
                ExecutionDatabaseOperation>(@object => @object, @object => ExecutionDatabaseOperation.AddOrUpdate);
                var result = ExecuteDatabaseOperation(objectAndOperations, false, false, useTransactions, tryAllIfFailing);
                return result;
        }

        public void AddOrUpdateAsync(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            var objectAndOperations = objects.ToDictionary<IB1Object, IB1Object,
                ExecutionDatabaseOperation>(@object => @object, @object => ExecutionDatabaseOperation.AddOrUpdate);
            backgroundWorker.RunWorkerAsync(new OperationParams(objectAndOperations, useTransactions, tryAllIfFailing, false, false));            
        }

        /// <summary>
        /// Remove objects from list of object
        /// </summary>
        /// <param name="objects">Collection of objects that will be processed</param>
        /// <param name="useTransactions">Should we add/save each object in a transaction</param>
        /// <param name="tryAllIfFailing">Should project continue if it fails at one object?</param>
        public List<DatabaseOperationResult> Remove(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            var objectAndOperations = objects.ToDictionary<IB1Object, IB1Object,
                ExecutionDatabaseOperation>(@object => @object, @object => ExecutionDatabaseOperation.Remove);
            var result = ExecuteDatabaseOperation(objectAndOperations, false, false, useTransactions, tryAllIfFailing);
            return result;
        }

        public void RemoveAsync(IEnumerable<IB1Object> objects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            var objectAndOperations = objects.ToDictionary<IB1Object, IB1Object,
                ExecutionDatabaseOperation>(@object => @object, @object => ExecutionDatabaseOperation.Remove);
            backgroundWorker.RunWorkerAsync(new OperationParams(objectAndOperations, useTransactions, tryAllIfFailing, false, false));
        }

        /// <summary>
        /// Lets a caller mix operations in one batch, for example adding one object and removing
        /// another inside the same transaction.
        /// </summary>
        public void ExecuteDatabaseOperationAsync(Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations, bool autoCode, bool autoName, bool useTransactions, bool tryAllIfFailing)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            backgroundWorker.RunWorkerAsync(new OperationParams(objectsAndOperations, useTransactions, tryAllIfFailing, autoCode, autoName));
        }

        /// <summary>
        /// Results are in processing order. When the batch stops on an error, objects after the
        /// failing one get no entry.
        /// </summary>
        public List<DatabaseOperationResult> ExecuteDatabaseOperation(Dictionary<IB1Object, ExecutionDatabaseOperation> objectsAndOperations, bool autoCode, bool autoName, bool useTransactions, bool tryAllIfFailing)
        {
            var result = new List<DatabaseOperationResult>();

            // current is the 1-based position reported before each object, so three objects report
            // 1/3, 2/3 and 3/3.
            var current = 1;
            var max = objectsAndOperations.Count;
            // Declared outside the loop so the outer catch can tie its failure to the last object
            // attempted. It is still null if starting the transaction fails.
            IB1Object latestObject = null;
            try
            {
                // One transaction spans the whole batch, not each object.
                if (useTransactions)
                    Transactions.Start();

                foreach (var pair in objectsAndOperations)
                {
                    latestObject = pair.Key;
                    this.DoNotifyProgress(new ProgressEventArgs(current, max, ProgressEventArgsType.NotSpecified, null));
                    current++;

                    try
                    {
                        switch (pair.Value)
                        {
                            case ExecutionDatabaseOperation.Add:
                                B1UserTable.AddRecord(latestObject, autoCode, autoName);
                                break;
                            case ExecutionDatabaseOperation.AddOrUpdate:
                                B1UserTable.AddOrUpdateRecord(latestObject);
                                break;
                            case ExecutionDatabaseOperation.Update:
                                B1UserTable.UpdateRecord(latestObject);
                                break;
                            case ExecutionDatabaseOperation.Remove:
                                B1UserTable.RemoveRecord(latestObject);
                                break;
                            default:
                                // Reachable only with a value outside the four enum members. With
                                // tryAllIfFailing it is recorded as that object's failure like any
                                // other exception.
                                throw new ArgumentOutOfRangeException("objectsAndOperations");
                        }
                        // Recorded only after the B1UserTable call returns without throwing.
                        result.Add(new DatabaseOperationResult(DatabaseOperationResultType.Success, string.Empty, null, latestObject));
                    }
                    catch (Exception ex)
                    {
                        // With tryAllIfFailing the failure is recorded and the loop moves on.
                        // Otherwise the rethrow ends the batch and the outer catch records the
                        // failure instead.
                        if (tryAllIfFailing)
                        {
                            result.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, ex.Message, ex, latestObject));
                            if (useTransactions)
                                Transactions.Start();
                        }
                        else
                        {
                            throw;
                        }
                    }
                }

                // At this point every object has been attempted. With tryAllIfFailing a single
                // failure rolls everything back. Without it, any failure would have been rethrown,
                // so reaching this point means all objects succeeded and the batch is committed.
                if (useTransactions)
                {
                    if (tryAllIfFailing)
                    {
                        if (result.Any(x => x.ResultType == DatabaseOperationResultType.Failure))
                            Transactions.EndAndRollback();
                        else
                            Transactions.EndAndCommit();
                    }
                    else
                    {
                        Transactions.EndAndCommit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Also catches failures of Transactions.Start and of the commit itself. In the
                // commit case the last object gets a second entry after its success.
                result.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, ex.Message, ex, latestObject));
                if (useTransactions)
                    Transactions.EndAndRollback();
            }

            // With transactions nothing survives a failure, so the remaining successes are
            // relabelled. For example, objects A, B and C, where B fails with tryAllIfFailing,
            // give Success, Failure, Success, which become SuccessButRollback, Failure,
            // SuccessButRollback. Without transactions, successes stay as committed.
            if (useTransactions)
            {
                if (result.Any(x => x.ResultType != DatabaseOperationResultType.Success))
                {
                    foreach (var generationResult in result.Where(generationResult => generationResult.ResultType == DatabaseOperationResultType.Success))
                    {
                        generationResult.ResultType = DatabaseOperationResultType.SuccessButRollback;
                        generationResult.Message = "Rollback because transactions was used in generation";
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Runs on the worker thread and stores the result list in e.Result for the completion
        /// handler.
        /// </summary>
        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var operationParams = (OperationParams)e.Argument;
            e.Result = ExecuteDatabaseOperation(operationParams.ObjectsAndOperations, operationParams.AutoCode, operationParams.AutoName, operationParams.UseTransactions, operationParams.TryAllIfFailing);
        }

        /// <summary>
        /// BackgroundWorker raises this on the synchronization context captured when the worker
        /// started, if there is one, so RunAsyncCompleted handlers can run on that context.
        /// </summary>
        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var result = (IEnumerable<DatabaseOperationResult>)e.Result;
            DoRunAsyncCompleted(new DatabaseOperationCompletedNotificationEventArgs(result));
        }

        

        private void DoNotifyProgress(ProgressEventArgs e)
        {
            // Copying the delegate first means a handler removed from another thread between the
            // check and the call cannot cause a null invocation.
            var handler = NotifyProgress;
            if (handler != null)
                handler(e);
        }

        private void DoRunAsyncCompleted(DatabaseOperationCompletedNotificationEventArgs e)
        {
            var handler = this.RunAsyncCompleted;
            if (handler != null)
                handler(e);
        }
    }
}
