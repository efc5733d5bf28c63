/*
 * Abstract base bound to form type "60059" that exposes the form's start and stop buttons. Each
 * property looks its button up by item uid in the inherited Buttons collection on every access.
 */
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class AddonManagerSystemForm : ModuleFormSystemForm
    {
        public const string FormType = "60059";

        protected AddonManagerSystemForm()
            : base(FormType)
        {
        }

        public B1Button ButtonStart
        {
            get { return Buttons[Uids.Button.Start]; }
        }

        public B1Button ButtonStop
        {
            get { return Buttons[Uids.Button.Stop]; }
        }

        public struct Uids
        {
            public struct Button
            {
                public const string Start = "10";
                public const string Stop = "11";
            }
        }
    }
}
