/*
 * Carries the batch Add arguments into BackgroundWorker.DoWork, which receives a single argument
 * object; the values cannot change once set.
 */
using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    internal class GeneratorParams
    {
        public GeneratorParams(IEnumerable<IB1BusinessObject> documents, bool useTransactions, bool tryAllIfFailing)
        {
            Documents = documents;
            UseTransactions = useTransactions;
            TryAllIfFailing = tryAllIfFailing;
        }

        public IEnumerable<IB1BusinessObject> Documents { get; private set; }
        public bool UseTransactions { get; private set; }
        public bool TryAllIfFailing { get; private set; }
    }
}
