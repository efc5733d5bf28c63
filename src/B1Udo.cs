/*
 * Class identifier of the UserObject kind, built from the given uid.
 */
namespace SBO
{
    public class B1Udo : B1ClassIdentifier
    {
        public B1Udo(string uid) 
            : base (B1ClassIdentifierType.UserObject, uid)
        {
        }
    }
}
