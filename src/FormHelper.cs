/*
 * Reads a form's title for display. Any exception thrown while reading the title becomes a
 * placeholder text that includes the exception message.
 */
namespace SBO
{
    using System;
    using UI;
    using SAPbouiCOM;

    internal static class FormHelper
    {
        public static string GetFormTitle(B1Form form)
        {
            // Unwraps the B1Form and uses the IForm overload, so both overloads share the same
            // fallback.
            return GetFormTitle(form.InnerForm);
        }

        public static string GetFormTitle(IForm form)
        {
            try
            {
                return form.Title;
            }
            catch (Exception ex)
            {
                // The placeholder is returned instead of rethrowing, so callers always get a
                // string back.
                return "<UNKNOWN> (" + ex.Message + ")";
            }
        }
    }
}
