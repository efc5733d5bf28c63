/*
 * Maps one row of @BOY_SBO_LICCONF holding a code, a name and a URL. Values come only from the
 * constructor or the private setters.
 */
namespace SBO.AddonLogic.Model
{
    /// <summary>
    ///     Represents a license configuration
    /// </summary>
    [B1Table("@BOY_SBO_LICCONF")]
    internal class LicenseConfig : IB1Object
    {
        public LicenseConfig(string code, string name, string url)
        {
            Code = code;
            Name = name;
            Url = url;
        }

        /// <summary>
        /// Leaves Code, Name and Url null.
        /// </summary>
        public LicenseConfig()
        {
        }

        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_URL")]
        public string Url { get; private set; }
    }
}
