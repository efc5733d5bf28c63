/*
 * Accepts an integer when it is at least Min, inclusive: with Min 5, 5 passes and 4 fails. Min is
 * public and may be changed after construction.
 */
namespace SBO.Constraints
{
    /// <summary>
    /// Minimum typed value contraint.
    /// </summary>
    public class IntegerValueMinContraint : IConstraint
    {
        #region Properties

        public int Min
        {
            get; 
            set;
        }

        #endregion

        public IntegerValueMinContraint(int min)
        {
            Min = min;
        }

        public bool IsValid(int value)
        {
            return value >= Min;
        }
    }
}
