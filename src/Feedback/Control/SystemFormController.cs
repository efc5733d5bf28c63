/*
 * A form type counts as system only when it is bare digits that fit an int.
 */
using System.Globalization;

namespace SBO.Feedback.Control
{
    public static class SystemFormController
    {
        public static bool IsSystemForm(string formType)
        {
            return int.TryParse(formType, NumberStyles.None, CultureInfo.InvariantCulture, out int formTypeNumber);
        }
    }
}
