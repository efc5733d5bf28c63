/*
 * Chooses how a known error is matched, either as text or as a regex; Text is zero and so is the
 * default.
 */
namespace SBO.KnownError.Model
{
    public enum CompareType
    {
        Text = 0,

        Regex = 1
    }
}
