/*
 * Base class for generators that turn IB1BusinessObject instances into DI objects of type T,
 * either one at a time or in a batch. The batch Add prepares the header property maps from the
 * first object's type and calls the derived single-object Add for each item while raising
 * progress. It can wrap the whole batch in one transaction and returns one result per attempted
 * object. AddAsync runs the same batch on a BackgroundWorker and raises RunAsyncCompleted with its
 * results. Derived classes share BusinessObject, SapObject and HeaderPropertyMaps as working state
 * for the object being built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Doing simple initialization on objects via SAP UI is allot slower than doing it via code (DI)
    /// This is the base class for generating business objects via DI
    /// </summary>
    public abstract class B1BusinessObjectGenerator<T> : IB1BusinessObjectGenerator<T>
    {
        protected IB1BusinessObject BusinessObject;
        protected T SapObject;
        private readonly Type _headerEnumType;
        /// <summary>
        /// Built once per batch and reused for every object, so all objects in a batch are mapped
        /// as the first one's type; null means the next use must build them.
        /// </summary>
        internal IEnumerable<IB1BusinessObjectPropertyMap> HeaderPropertyMaps;

        public event Action<ProgressEventArgs> NotifyProgress;
        public event Action<DatabaseOperationCompletedNotificationEventArgs> RunAsyncCompleted;

        protected B1BusinessObjectGenerator(Type headerEnumType)
        {
            _headerEnumType = headerEnumType;
        }

        public void RefreshCache()
        {
            // Forces the maps to be rebuilt by the next batch or, in the business partner
            // generator, by the next single GetBusinessObject.
            HeaderPropertyMaps = null;
        }

        public List<DatabaseOperationResult> Add(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            IB1BusinessObject currentObject = null;
            var currentCount = 1;
            // Count enumerates the sequence once before the loop, and the loop then enumerates it
            // again.
            var totalCount = businessObjects.Count();
            var firstBusinessObject = businessObjects.FirstOrDefault();
            if (firstBusinessObject != null)
            {
                // We print allot of documnets of the same type: so we get the property info from the first docuemnt and preload it)
                var type = firstBusinessObject.GetType();
                HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(type, B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(_headerEnumType), _headerEnumType, true);
            }

            var generationResults = new List<DatabaseOperationResult>();
            try
            {
                if (useTransactions) { Transactions.Start(); }
                foreach (var businessObject in businessObjects)
                {
                    currentObject = businessObject;
                    // Progress is raised before each object with a 1-based position, so three
                    // objects report 1/3, 2/3 and 3/3.
                    DoNotifyProgress(currentCount, totalCount);
                    try
                    {
                        Add(currentObject);
                        generationResults.Add(new DatabaseOperationResult(DatabaseOperationResultType.Success, string.Empty, null, currentObject));
                    }
                    catch (Exception ex)
                    {
                        // With tryAllIfFailing, the failure is recorded and the loop goes on.
                        // Otherwise the exception leaves the loop, and the outer catch records it
                        // as the last result.
                        if (tryAllIfFailing)
                        {
                            generationResults.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, ex.Message, ex, currentObject));
                            if (useTransactions) { Transactions.Start(); }
                        }
                        else
                        {
                            throw;
                        }
                    }
                    currentCount++;
                }

                // Reached only if the loop finished. With tryAllIfFailing, any recorded failure
                // rolls back the whole transaction; otherwise every object succeeded and the
                // transaction commits.
                if (useTransactions)
                {
                    if (tryAllIfFailing)
                    {
                        if (generationResults.Any(x => x.ResultType == DatabaseOperationResultType.Failure))
                        {
                            Transactions.EndAndRollback();
                        }
                        else
                        {
                            Transactions.EndAndCommit();
                        }
                    }
                    else
                    {
                        Transactions.EndAndCommit();
                    }
                }
            }
            catch (Exception ex)
            {
                generationResults.Add(new DatabaseOperationResult(DatabaseOperationResultType.Failure, ex.Message, ex, currentObject));
                if (useTransactions) { Transactions.EndAndRollback(); }
            }

            if (useTransactions)
            {
                // In this case we rolled back all documents:
                if (generationResults.Any(x => x.ResultType != DatabaseOperationResultType.Success))
                {
                    // After a rollback nothing was kept, so successes are relabelled. Example:
                    // three objects where the second fails with tryAllIfFailing on give Success,
                    // Failure, Success, which become SuccessButRollback, Failure,
                    // SuccessButRollback. Without transactions, results stay as recorded and
                    // earlier adds remain in the database.
                    foreach (var generationResult in generationResults.Where(generationResult => generationResult.ResultType == DatabaseOperationResultType.Success))
                    {
                        generationResult.ResultType = DatabaseOperationResultType.SuccessButRollback;
                        generationResult.Message = "Rollback because transactions was used in generation";
                    }
                }
            }

            // Cleared so that a later batch or single add rebuilds the maps for its own object
            // type.
            HeaderPropertyMaps = null;

            return generationResults;
        }

        /// <summary>
        /// Returns at once; the batch runs on a worker thread, progress events are raised from that
        /// thread, and RunAsyncCompleted carries the result list.
        /// </summary>
        public void AddAsync(IEnumerable<IB1BusinessObject> businessObjects, bool useTransactions = false, bool tryAllIfFailing = false)
        {
            var b = new BackgroundWorker();
            b.DoWork += BackgroundWorkerDoWork;
            b.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            // The three arguments travel in one GeneratorParams because RunWorkerAsync takes a
            // single object.
            b.RunWorkerAsync(new GeneratorParams(businessObjects, useTransactions, tryAllIfFailing));
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var results = (IEnumerable<DatabaseOperationResult>)e.Result;
            DoRunAsyncCompleted(new DatabaseOperationCompletedNotificationEventArgs(results));
        }

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var p = (GeneratorParams)e.Argument;
            e.Result = Add(p.Documents, p.UseTransactions, p.TryAllIfFailing);
        }

        public abstract void Add(IB1BusinessObject businessObject);

        public abstract T GetBusinessObject(IB1BusinessObject businessObject);

        private void DoRunAsyncCompleted(DatabaseOperationCompletedNotificationEventArgs e)
        {
            RunAsyncCompleted?.Invoke(e);
        }

        private void DoNotifyProgress(int progressCurrentCount, int progressTotalCount)
        {
            NotifyProgress?.Invoke(new ProgressEventArgs(progressCurrentCount, progressTotalCount, ProgressEventArgsType.NotSpecified, null));
        }
    }
}
