using System;

namespace SBO.DataAccess
{
    /// <summary>
    /// Two records read for the same key, so their lines could not be told apart.
    /// </summary>
    public class SboDataAccessDuplicateKeyException : Exception
    {
        public SboDataAccessDuplicateKeyException(string message)
            : base(message)
        {
        }
    }
}
