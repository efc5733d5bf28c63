/*
 * Wraps the objects to validate so they can be passed as the single BackgroundWorker argument.
 */
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal class ValidatorParams
    {
        public IEnumerable<IB1BusinessObject> BusinessObjects { get; }

        public ValidatorParams(IEnumerable<IB1BusinessObject> businessObjects)
        {
            BusinessObjects = businessObjects;
        }
    }
}
