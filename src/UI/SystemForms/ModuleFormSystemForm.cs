using SBO.AddonLogic;

namespace SBO.UI.SystemForms
{
    /// <summary>
    /// Base for wrappers of standard screens, which the add-on binds to instead of creating.
    /// </summary>
    public abstract class ModuleFormSystemForm : ModuleFormAdapterEx
    {
        /// <summary>
        ///     When called this gives the ability to easily fix the ui if necessary
        /// </summary>
        public abstract void SystemFormLoading();

        protected ModuleFormSystemForm(string formType)
            : base(formType)
        {
        }

        /// <summary>
        /// Rebinds this wrapper to a screen that is already open. The type and inner form must be
        /// set before SetupFormItemCollections, so that the collections resolve against the new
        /// screen; SystemFormLoading runs last, after the items can be reached.
        /// </summary>
        internal void ReinflateFromExistingForm(B1Form existingForm)
        {
            TypeEx = existingForm.TypeEx;
            InnerForm = existingForm.InnerForm;
            SetupFormItemCollections();

            SystemFormLoading();
        }
    }
}
