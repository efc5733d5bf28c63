/*
 * Names the two ways a feedback value is written, overwrite or append, valued 1 and 2.
 */
namespace SBO.Feedback.Model
{
    public enum Operation
    {
        Overwrite = 1,
        Append = 2,
    }
}
