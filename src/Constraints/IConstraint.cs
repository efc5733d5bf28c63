namespace SBO.Constraints
{
    /// <summary>
    /// A rule that an integer value must meet.
    /// </summary>
    public interface IConstraint
    {
        bool IsValid(int value);
    }
}
