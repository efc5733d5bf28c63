namespace SBO.Businesslogic
{
    /// <summary>
    /// Chooses what serves as the key of a user list entry.
    /// </summary>
    public enum UserValidValueKeyOption
    {
        InternalKey,   // eg. 1..n
        Username // eg. "Bob"
    }
}
