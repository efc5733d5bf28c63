namespace SBO.Constraints
{
    /// <summary>
    /// Not negative typed value contraint.
    /// </summary>
    public class IntegerValueNotNegativeContraint : IConstraint
    {
        /// <summary>
        /// Zero is valid; only values below zero fail.
        /// </summary>
        public bool IsValid(int value)
        {
            return value >= 0;
        }
    }
}
