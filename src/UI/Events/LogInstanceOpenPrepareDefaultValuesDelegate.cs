/*
 * Callback that receives only the form, with no event arguments and no result.
 */
namespace SBO.UI.Events
{
    public delegate void LogInstanceOpenPrepareDefaultValuesDelegate(B1Form eventForm);
}
