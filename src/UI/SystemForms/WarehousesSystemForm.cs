/*
 * Base for add-on logic on the built-in Warehouses form, binding subclasses to form type 62
 * through the base constructor.
 */
using SBO.AddonLogic;
using SBO.UI;

namespace SBO.UI.SystemForms
{
    /// <summary>
    /// UI-API Form (62)
    /// </summary>
    public abstract class WarehousesSystemForm : ModuleFormSystemForm
    {
        /// <summary>
        /// 62: Warehouses
        /// </summary>
        public const string FormType = "62";

        protected WarehousesSystemForm() : base(FormType)
        {
        }
    }
}
