/*
 * Abstract base that binds derived forms to form type "60150" through the base constructor.
 */
namespace SBO.UI.SystemForms
{
    public abstract class CustomerEquipmentCardSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60150";

        protected CustomerEquipmentCardSystemForm()
            : base(FormType)
        {
        }
    }
}
