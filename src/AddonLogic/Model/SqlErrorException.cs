/*
 * Exception that carries the SQL text that failed; the one-argument constructor sets an empty
 * message.
 */
using System;

namespace SBO.AddonLogic.Model
{
    [Serializable]
    public class SqlErrorException : Exception
    {
        public string SqlThatFailed { get; set; }

        public SqlErrorException(string sqlThatFailed)
            : base(string.Empty)
        {
            SqlThatFailed = sqlThatFailed;
        }

        public SqlErrorException(string message, string sqlThatFailed)
            : base(message)
        {
            SqlThatFailed = sqlThatFailed;
        }

        public SqlErrorException(string message, string sqlThatFailed, Exception inner)
            : base(message, inner)
        {
            SqlThatFailed = sqlThatFailed;
        }

        public override string ToString()
        {
            // Puts the failed SQL first, e.g. "SQL Failed: SELECT 1" on its own line, followed by
            // the standard exception text.
            return "SQL Failed: " + SqlThatFailed + Environment.NewLine + base.ToString();

        }
    }
}
