/*
 * Valid-value sets a field can carry: none, or yes and no.
 */
namespace SBO
{
    public enum B1FieldValidValues
    {
        None,
        YesNo
    }
}
