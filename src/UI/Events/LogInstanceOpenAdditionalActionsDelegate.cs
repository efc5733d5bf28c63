/*
 * Callback that receives a form and the event arguments for opening a log instance, and returns
 * nothing.
 */
namespace SBO.UI.Events
{
    public delegate void LogInstanceOpenAdditionalActionsDelegate(B1Form eventForm, SBO.AddonLogic.ModuleFormAdapterEx.LogInstanceOpenEventArgs e);
}
