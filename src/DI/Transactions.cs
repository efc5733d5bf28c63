using JetBrains.Annotations;

namespace SBO.DI
{
    /// <summary>
    /// Class containing methods for handling transactions via DI API
    /// </summary>
    [PublicAPI]
    [PublicCodeCoverage]
    public static class Transactions
    {
        /// <summary>
        /// Starts the transaction if nessecary
        /// </summary>
        public static void Start()
        {
            // Start, commit and rollback are all no-ops in the wrong state, so nesting calls never
            // starts a second transaction or ends one that isn't open.
            if (!InTransAction)
            {
                Connection.SboCompany.StartTransaction();
            }
        }

        /// <summary>
        /// End and Commit the current transaction.
        /// DI API calls will only become visible to other users when calling this function
        /// </summary>
        public static void EndAndCommit()
        {
            if (InTransAction)
            {
                Connection.SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
            }
        }

        /// <summary>
        /// End and Roll Back the current transaction
        /// Any DI API call made will not become visible to anyone,
        /// and any changes made to the database (through DI API) will be undone
        /// </summary>
        public static void EndAndRollback()
        {
            if (InTransAction)
            {
                Connection.SboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }
        }

        /// <summary>
        /// Returns if we are currently in a transaction
        /// </summary>
        public static bool InTransAction
        {
            get
            {
                // Checked first so that asking about a transaction never creates or connects the
                // company object before any connect has run.
                if (!Connection.Initialized)
                {
                    return false;
                }
                return Connection.SboCompany.InTransaction;
            }
        }

    }
}
