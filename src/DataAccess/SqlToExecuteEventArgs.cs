using System;

namespace SBO.DataAccess
{
    /// <summary>
    /// A query about to run: the text as written and the text after any conversion.
    /// </summary>
    public class SqlToExecuteEventArgs : EventArgs
    {
        public SqlToExecuteEventArgs(SqlToExecuteEventProvider provider, string sqlToBeExecuted, string sqlToBeExecutedConverted)
        {
            Provider = provider;
            SqlToBeExecuted = sqlToBeExecuted;
            SqlToBeExecutedConverted = sqlToBeExecutedConverted;
        }

        public SqlToExecuteEventProvider Provider { get; private set; }

        public string SqlToBeExecuted { get; private set; }

        public string SqlToBeExecutedConverted { get; private set; }
    }
}
