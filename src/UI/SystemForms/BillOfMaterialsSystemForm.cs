/*
 * Abstract base that binds derived forms to form type "672" through the base constructor.
 */
namespace SBO.UI.SystemForms
{
    public abstract class BillOfMaterialsSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "672";

        protected BillOfMaterialsSystemForm()
            : base(FormType)
        {
        }
    }
}
