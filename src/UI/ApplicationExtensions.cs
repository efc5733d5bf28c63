/*
 * Adds OpenForm overloads to the UI Application. They take an object type string and a key, open
 * the form, and wrap the result in B1Form.
 */
namespace SBO.UI
{
    using System.Globalization;

    using SAPbouiCOM;

    public static class ApplicationExtensions
    {
        public static B1Form OpenForm(this Application application, string objectType, string primaryKey)
        {
            // The object type string is mapped to the enum that Application.OpenForm expects.
            var eObjectType = ID.ObjectType.GetAsBoFormObjectEnum(objectType);
            // An empty string is passed as the middle argument. A null result stays null instead
            // of being wrapped.
            var form = application.OpenForm(eObjectType, string.Empty, primaryKey);
            return form == null ? null : new B1Form(form);
        }

        public static B1Form OpenForm(this Application application, string objectType, int primaryKey)
        {
            // The key is formatted with the invariant culture, so 1234 becomes "1234" with no
            // group separators.
            return application.OpenForm(objectType, primaryKey.ToString(CultureInfo.InvariantCulture));
        }
    }
}
