/*
 * Maps one row of the @BOY_SBO_PARTNER user table to a code, name and e-mail. The properties can
 * only be set through the constructor, and the parameterless constructor leaves all three null.
 */
namespace SBO.AddonLogic.Model
{
    [B1Table("@BOY_SBO_PARTNER")]
    public class PartnerInformation : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_EMAIL")]
        public string Email { get; private set; }

        public PartnerInformation()
        {

        }

        public PartnerInformation(string code, string name, string email)
        {
            Code = code;
            Name = name;
            Email = email;
        }
    }
}
