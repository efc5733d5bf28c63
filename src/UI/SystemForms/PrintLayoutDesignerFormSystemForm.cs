/*
 * Abstract base that binds derived forms to form type "60213" through the base constructor.
 */
namespace SBO.UI.SystemForms
{
    public abstract class PrintLayoutDesignerFormSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60213";

        protected PrintLayoutDesignerFormSystemForm()
            : base(FormType)
        {
        }
    }
}
