/*
 * Maps one row of the user table @BOY_SBO_LICASSN. Through B1Field attributes, the row links a
 * username to a license identifier, with code and name columns alongside.
 */
namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Contains the usernames assigned to a license
    /// </summary>
    [B1Table("@BOY_SBO_LICASSN")]
    internal class LicenseAssignment : IB1Object
    {
        /// <summary>
        /// Leaves every field null; the four-argument constructor is the one that fills them.
        /// </summary>
        public LicenseAssignment()
        {
        }

        public LicenseAssignment(string code, string name, string identifier, string username)
        {
            Code = code;
            Name = name;
            Identifier = identifier;
            Username = username;
        }


        [B1Field("Code")]
        public string Code { get; private set; }


        [B1Field("Name")]
        public string Name { get; private set; }


        /// <summary>
        ///     The unique identifier
        /// </summary>
        [B1Field("U_BOY_ID")]
        public string Identifier { get; private set; }


        /// <summary>
        /// Bound to column U_BOY_USR by its B1Field attribute.
        /// </summary>
        [B1Field("U_BOY_USR")]
        public string Username { get; private set; }
    }
}
