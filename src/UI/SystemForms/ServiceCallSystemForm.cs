using SBO.AddonLogic;
using SBO.UI;

namespace SBO.UI.SystemForms
{
    /// <summary>
    /// UI-API Form (60110)
    /// </summary>
    public abstract class ServiceCallSystemForm : ModuleFormSystemForm
    {
        /// <summary>
        /// 60110: Service Call
        /// </summary>
        public const string FormType = "60110";

        /// <summary>
        /// Binds subclasses to the Service Call window through its form type string.
        /// </summary>
        protected ServiceCallSystemForm() : base(FormType)
        {
        }
    }
}
