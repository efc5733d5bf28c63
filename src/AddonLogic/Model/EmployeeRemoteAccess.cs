namespace SBO.AddonLogic.Model
{

    /// <summary>
    /// Data holder for employee remote access
    /// </summary>
    internal class EmployeeRemoteAccess
    {
        /// <summary>
        /// Initializes the data holder
        /// </summary>
        /// <param name="user">User name</param>
        /// <param name="pass">Password</param>
        /// <param name="role">Role as consultor or partner</param>
        public EmployeeRemoteAccess(string user, string pass, EmployeeRemoterAccessRole role)
        {
            // Credentials are kept as plain text in memory; setters are private.
            User = user;
            Pass = pass;
            Role = role;
        }

        /// <summary>
        /// The user
        /// </summary>
        public string User { get; private set; }


        /// <summary>
        /// The pass
        /// </summary>
        public string Pass { get; private set; }


        /// <summary>
        /// The role
        /// </summary>
        public EmployeeRemoterAccessRole Role { get; private set; }
    }
}
