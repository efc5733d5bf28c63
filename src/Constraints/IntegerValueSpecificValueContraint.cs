/*
 * Accepts an integer only if ValidValues contains it; a null list and an empty list both reject
 * every value. The list is kept by reference, so later changes to it change the result.
 */
namespace SBO.Constraints
{
    using System.Collections.Generic;

    /// <summary>
    /// Specific value typed value contraint.
    /// </summary>
    public class IntegerValueSpecificValueContraint : IConstraint
    {
        #region Properties

        public List<int> ValidValues
        {
            get; 
            set;
        }

        #endregion

        public IntegerValueSpecificValueContraint(List<int> validValues)
        {
            ValidValues = validValues;
        }

        public bool IsValid(int value)
        {
            if (ValidValues == null)
            {
                return false;
            }
            return ValidValues.Contains(value);
        }
    }
}
