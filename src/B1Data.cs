/*
 * Class identifier of the GenericObject kind, built from the given uid.
 */
namespace SBO
{
    public class B1Data : B1ClassIdentifier
    {
        public B1Data(string uid)
            : base(B1ClassIdentifierType.GenericObject, uid)
        {
        }
    }
}
