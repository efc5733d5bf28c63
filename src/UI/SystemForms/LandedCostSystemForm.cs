/*
 * Ties the form type "992" to the module form base and exposes one edit text, read from EditTexts
 * by Uids.EditText.BpCode.
 */
using SBO.AddonLogic;
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class LandedCostSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "992";

        /// <summary>
        /// Reads key "3"; the same constant name in DocumentSystemForm holds "4", so the two are
        /// not interchangeable.
        /// </summary>
        public B1EditText EditTextBpCode { get { return EditTexts[Uids.EditText.BpCode]; } }

        protected LandedCostSystemForm() : base(FormType)
        {
        }

        public struct Uids
        {
            /// <summary>
            /// Fields: EditTextEx
            /// </summary>
            public struct EditText
            {
                //General folder
                public const string BpCode = "3";
            }
        }
    }
}
