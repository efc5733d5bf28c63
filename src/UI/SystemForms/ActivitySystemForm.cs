/*
 * Abstract base that binds derived forms to form type "651" through the base constructor.
 */
namespace SBO.UI.SystemForms
{
    public abstract class ActivitySystemForm : ModuleFormSystemForm
    {
        public const string FormType = "651";

        protected ActivitySystemForm()
            : base(FormType)
        {
        }
    }
}
