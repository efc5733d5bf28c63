/*
 * Abstract base that binds derived forms to form type "60100" through the base constructor.
 */
namespace SBO.UI.SystemForms
{
    public abstract class EmployeeMasterDataSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60100";

        protected EmployeeMasterDataSystemForm()
            : base(FormType)
        {
        }
    }
}
