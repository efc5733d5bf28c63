/*
 * Abstract base bound to form type "60072" that exposes the opening and closing remarks edit
 * texts, their static texts, and the Ok, Cancel and insert-predefined-texts buttons. Item uids are
 * grouped by item kind in Uids. Each property reads its item by uid from the matching inherited
 * collection (StaticTexts, EditTexts or Buttons) on every access, so nothing is cached here.
 */
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    public abstract class OpeningAndClosingRemarksForm : ModuleFormSystemForm
    {
        public const string FormType = "60072";

        protected OpeningAndClosingRemarksForm()
            : base(FormType)
        {
        }

        /// <summary>
        /// Item kinds are separate nested structs, so one name such as OpeningRemarks can denote
        /// both an edit text and its static text.
        /// </summary>
        public struct Uids
        {
            public struct Button
            {
                public const string Ok = "2";
                public const string Cancel = "3";
                public const string InsertPredefinedTexts = "11";
            }
            public struct EditText
            {
                public const string OpeningRemarks = "7";
                public const string ClosingRemarks = "10";
            }
            public struct StaticText
            {
                public const string OpeningRemarks = "6";
                public const string ClosingRemarks = "9";
            }
        }

        public B1StaticText StaticTextOpeningRemarks
        {
            get { return StaticTexts[Uids.StaticText.OpeningRemarks]; }
        }

        public B1StaticText StaticTextClosingRemarks
        {
            get { return StaticTexts[Uids.StaticText.ClosingRemarks]; }
        }

        public B1EditText EditTextClosingRemarks
        {
            get { return EditTexts[Uids.EditText.ClosingRemarks]; }
        }

        public B1EditText EditTextOpeningRemarks
        {
            get { return EditTexts[Uids.EditText.OpeningRemarks]; }
        }

        public B1Button ButtonCancel
        {
            get { return Buttons[Uids.Button.Cancel]; }
        }

        public B1Button ButtonOk
        {
            get { return Buttons[Uids.Button.Ok]; }
        }

        public B1Button ButtonInsertPredefinedtTexts
        {
            get { return Buttons[Uids.Button.InsertPredefinedTexts]; }
        }
    }
}
