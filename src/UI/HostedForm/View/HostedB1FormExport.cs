/*
 * Adds Excel export to a hosted form. FormLoaded enables the Export to Excel menu. Choosing that
 * menu before its action, on the active form of this type, calls ExportToExcel on the view
 * registered for that form and clears BubbleEvent to cancel the default handling.
 */
using SBO.UI.HostedForm.Control;
using SBO.UI.Events;
using SBO.AddonLogic;

namespace SBO.UI.HostedForm.View
{
    public abstract class HostedB1FormExport : HostedB1Form
    {
        protected HostedB1FormExport(AddonData addonData) : base(addonData)
        {
        }

        public override void FormLoaded(B1Form eventForm)
        {
            base.FormLoaded(eventForm);
            // Excel
            eventForm.EnableMenu(SBO.ID.Topmenu.Files.ExportTo.ExportToExcel, true);
            
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (!pVal.BeforeAction) return;

            if (HostedFormType != eventForm.TypeEx) return;
            if (B1Form.ActiveForm.UniqueID != eventForm.UniqueID) return;

            if (pVal.MenuUID == SBO.ID.Topmenu.Files.ExportTo.ExportToExcel)
            {
                HandleExport(eventForm, true);
                pVal.BubbleEvent = false;
            }
        }

        private void HandleExport(B1Form eventForm, bool isExcel)
        {
            // The cast requires the view to implement IExportToFormat, as
            // FreePlacementHosterFormExport does; a form with no registered view gives null and is
            // skipped.
            var hostedForm = (IExportToFormat)HosterController.GetFormByUniqueId(eventForm.UniqueID);

            if (hostedForm != null && isExcel)
            {
                hostedForm.ExportToExcel();
            }

        }
    }
}
