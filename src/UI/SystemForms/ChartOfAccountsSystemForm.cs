/*
 * Abstract base bound to form type "804" that exposes the currency combo box and its static text.
 * Uids holds the item uids, and each property reads its item by uid from the matching inherited
 * collection on every access.
 */
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class ChartOfAccountsSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "804";

        protected ChartOfAccountsSystemForm()
            : base(FormType)
        {
        }

        public struct Uids
        {
            public struct ComboBox
            {
                public const string Currency = "26";
            }
            public struct StaticText
            {
                public const string Currency = "27";
            }
        }

        public B1StaticText StaticTextCurrency
        {
            get { return StaticTexts[Uids.StaticText.Currency]; }
        }

        public B1ComboBox ComboBoxCurrency
        {
            get { return ComboBoxes[Uids.ComboBox.Currency]; }
        }
    }
}
