/*
 * Says whether a condition includes or excludes; IncludeCondition is zero and so is the default.
 */
using SAPbouiCOM;

namespace SBO.UI
{
    public enum B1ConditionExcludeInclude
    {
        IncludeCondition = 0,
        ExcludeCondition = 1
    }
}
