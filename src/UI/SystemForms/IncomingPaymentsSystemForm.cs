/*
 * Ties the form type "170" to the module form base, adding no item accessors.
 */
using SBO.AddonLogic;

namespace SBO.UI.SystemForms
{
    public abstract class IncomingPaymentsSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "170";

        protected IncomingPaymentsSystemForm()
            : base(FormType)
        {
        }
    }
}
