/*
 * Accepts an integer when it is at most Max, inclusive: with Max 10, 10 passes and 11 fails. Max
 * is public and may be changed after construction.
 */
namespace SBO.Constraints
{
    /// <summary>
    /// Maximum typed value contraint.
    /// </summary>
    public class IntegerValueMaxContraint : IConstraint
    {
        #region Properties

        public int Max
        {
            get; 
            set;
        }

        #endregion

        public IntegerValueMaxContraint(int max)
        {
            Max = max;
        }

        public bool IsValid(int value)
        {
            return value <= Max;
        }
    }
}
