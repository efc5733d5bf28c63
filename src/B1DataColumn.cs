/*
 * Property identifier of the GenericObject kind, built from the given uid.
 */
namespace SBO
{
    public class B1DataColumn : B1PropertyIdentifier
    {
        public B1DataColumn(string uid)
            : base(B1PropertyIdentifierType.GenericObject, uid)
        {
        }
    }
}
