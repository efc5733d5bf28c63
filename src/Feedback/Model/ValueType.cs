/*
 * Lists the five kinds of data a feedback value can hold, numbered 1 to 5, with no member at zero.
 */
namespace SBO.Feedback.Model
{
    public enum ValueType
    {
        String = 1,
        Integer = 2,
        Double = 3,
        DateTime = 4,
        Boolean = 5,
    }
}
