/*
 * Base class for validators that check IB1BusinessObject instances before generation and return a
 * list of validation errors instead of throwing. The batch Validate calls the derived per-object
 * Validate for each item, raising progress before each one, and concatenates the errors.
 * ValidateAsync runs the same work on a BackgroundWorker and raises RunAsyncCompleted. Derived
 * classes use SetHeaderPropertyMaps to set the current object and build its header maps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Doing simple initialization on objects via SAP UI is allot slower than doing it via code (DI)
    /// This is the base class for validating business objects before they are generated via DI
    /// </summary>
    public abstract class B1BusinessObjectValidator : IB1BusinessObjectValidator
    {
        protected IB1BusinessObject BusinessObject;
        internal IEnumerable<IB1BusinessObjectPropertyMap> HeaderPropertyMaps;

        public event Action<ProgressEventArgs> NotifyProgress;
        public event Action<ValidationCompletedEventArgs> RunAsyncCompleted;

        public void RefreshCache()
        {
            // Also clears the static lookup lists in CommonValidator, which every validator
            // shares, so the next existence check reads the database again.
            HeaderPropertyMaps = null;
            CommonValidator.RefreshCache();
        }

        public IEnumerable<BusinessObjectValidationError> Validate(IEnumerable<IB1BusinessObject> businessObjects)
        {
            var totalCount = businessObjects.Count();
            var currentCount = 1;
            var results = new List<BusinessObjectValidationError>();
            foreach (var businessObject in businessObjects)
            {
                // The position is 1-based, as in the generator: two objects report 1/2 and then
                // 2/2.
                DoNotifyProgress(new ProgressEventArgs(currentCount, totalCount, ProgressEventArgsType.NotSpecified, null));
                results.AddRange(Validate(businessObject));
                currentCount++;
            }
            return results;
        }

        public void ValidateAsync(IEnumerable<IB1BusinessObject> businessObjects)
        {
            var b = new BackgroundWorker();
            b.DoWork += BackgroundWorkerDoWork;
            b.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            b.RunWorkerAsync(new ValidatorParams(businessObjects));
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If the worker threw, Result is not read and the event carries null instead of an
            // error list, so handlers must check for null.
            var result = e.Error == null ? (IEnumerable<BusinessObjectValidationError>)e.Result : null;
            DoRunAsyncCompleted(new ValidationCompletedEventArgs(result));
        }

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var p = (ValidatorParams)e.Argument;
            e.Result = Validate(p.BusinessObjects);
        }

        private void DoRunAsyncCompleted(ValidationCompletedEventArgs e)
        {
            RunAsyncCompleted?.Invoke(e);

        }

        private void DoNotifyProgress(ProgressEventArgs e)
        {
            NotifyProgress?.Invoke(e);
        }

        /// <summary>
        /// Rebuilds the maps from the object's runtime type on every call, without caching, and
        /// makes that object the current BusinessObject.
        /// </summary>
        protected void SetHeaderPropertyMaps(IB1BusinessObject businessObject, Type enumType)
        {
            BusinessObject = businessObject;
            var properties = B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(enumType);
            var maps = B1BusinessObjectController.GetPropertyMaps(BusinessObject.GetType(), properties, enumType, true);
            HeaderPropertyMaps = maps;
        }

        public abstract IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject);

    }
}
