/*
 * Ties the form type "150" to the module form base and exposes three edit texts (item code, item
 * name and bar code), looked up in EditTexts by the keys in Uids.EditText.
 */
using SBO.AddonLogic;
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class ItemMasterDataSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "150";

        protected ItemMasterDataSystemForm()
            : base(FormType)
        {
        }

        public B1EditText EditTextItemCode { get { return EditTexts[Uids.EditText.ItemCode]; } }
        public B1EditText EditTextItemName { get { return EditTexts[Uids.EditText.ItemName]; } }
        public B1EditText EditTextBarCode { get { return EditTexts[Uids.EditText.BarCode]; } }

        public struct Uids
        {
            /// <summary>
            ///     Fields: EditTextEx
            /// </summary>
            public struct EditText
            {
                /// <summary>
                /// ItemCode and ItemName hold "5" and "7", the same values as BusinessPartner Code
                /// and Name, but they apply to a different form type.
                /// </summary>
                public const string ItemCode = "5";
                public const string ItemName = "7";
                public const string BarCode = "107";
            }
        }
    }
}
