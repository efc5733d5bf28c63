namespace SBO.Businesslogic
{
    /// <summary>
    /// Chooses the text shown for a user list entry. The last two combine user name and name in
    /// either order.
    /// </summary>
    public enum UserValidValueValueOption
    {
        InternalKey,   // eg. 1..n
        Username, // eg. "Bob"
        Name, //eg. "Smith"
        Email,
        UserNameAndName,
        NameAndUserName
    }
}
