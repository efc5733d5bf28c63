/*
 * Accepts an integer between Min and Max, both inclusive: with 1 and 10, both 1 and 10 pass, while
 * 0 and 11 fail. If Min is set above Max, no value passes.
 */
namespace SBO.Constraints
{
    /// <summary>
    /// Range typed value contraint.
    /// </summary>
    public class IntegerValueRangeContraint : IConstraint
    {
        #region Properties

        public int Min
        {
            get; 
            set;
        }

        public int Max
        {
            get; 
            set;
        }

        #endregion

        public IntegerValueRangeContraint(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public bool IsValid(int value)
        {
            return value >= Min && value <= Max;
        }
    }
}
