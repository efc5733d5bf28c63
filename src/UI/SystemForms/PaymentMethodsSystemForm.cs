/*
 * Abstract base that binds derived forms to form type "505" through the base constructor.
 */
namespace SBO.UI.SystemForms
{
    public abstract class PaymentMethodsSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "505";

        protected PaymentMethodsSystemForm()
            : base(FormType)
        {
        }
    }
}
