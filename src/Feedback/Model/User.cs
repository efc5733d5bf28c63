/*
 * Holds one user's environment snapshot: user code, .NET and OS version strings, resolution,
 * language, plus cockpit and super-user flags, all fixed once the constructor runs.
 */
namespace SBO.Feedback.Model
{
    internal class User
    {
        internal string UserCode { get; }
        internal string DotNetVersionNumber { get; }
        internal string OsVersionNumber { get; }
        internal bool CockPit { get; }
        internal string Resolution { get; }
        internal string Language { get; }
        internal bool SuperUser { get; }

        /// <summary>
        /// Parameters map one-to-one onto the properties in declaration order.
        /// </summary>
        public User(string userCode, string dotNetVersionNumber, string osVersionNumber, bool cockPit, string resolution, string language, bool superUser)
        {
            UserCode = userCode;
            DotNetVersionNumber = dotNetVersionNumber;
            OsVersionNumber = osVersionNumber;
            CockPit = cockPit;
            Resolution = resolution;
            Language = language;
            SuperUser = superUser;
        }
    }
}
