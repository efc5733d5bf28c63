/*
 * Typed access to the items of the built-in license administration form. Each property looks up an
 * item by its UID in the matching base collection (Rectangles, EditTexts, Matrixes, StaticTexts or
 * Buttons) and casts it to its wrapper type. The UIDs are kept as string constants in the nested
 * Uids structs, which callers can also use directly. Subclasses pass FormType to the base
 * constructor, which binds them to this form type.
 */
using SBO.UI;
using SBO.UI.FormItems;

namespace SBO.UI.SystemForms
{
    /// <summary>
    /// UI-API Form (60070)
    /// </summary>
    public abstract class LicenseAdministrationSystemForm : ModuleFormSystemForm
    {
        /// <summary>
        /// 60070: License Administration
        /// </summary>
        public const string FormType = "60070";

        /// <summary>
        /// Every subclass is bound to FormType through this constructor; it is protected, so only
        /// subclasses can call it.
        /// </summary>
        protected LicenseAdministrationSystemForm() : base(FormType)
        {
        }

        /// <summary>
        /// 22
        /// </summary>
        public B1Rectangle RectangleRight
        {
            // Each getter reads the item from the base collection on every access and stores
            // nothing in this class; a cast to the wrong wrapper type throws InvalidCastException.
            get { return (B1Rectangle)Rectangles[Uids.Rectangle.Right]; }
        }

        /// <summary>
        /// 21
        /// </summary>
        public B1Rectangle RectangleLeft
        {
            get { return (B1Rectangle)Rectangles[Uids.Rectangle.Left]; }
        }

        /// <summary>
        /// 24
        /// </summary>
        public B1Rectangle RectangleBottom
        {
            get { return (B1Rectangle)Rectangles[Uids.Rectangle.Bottom]; }
        }

        /// <summary>
        /// 25
        /// </summary>
        public B1Rectangle RectangleTop
        {
            get { return (B1Rectangle)Rectangles[Uids.Rectangle.Top]; }
        }

        /// <summary>
        /// 10000073
        /// </summary>
        public B1EditText EditTextCompany
        {
            // The edit text accessors index EditTexts with the constants from Uids.EditText, so a
            // change of UID is made only in that struct.
            get { return (B1EditText)EditTexts[Uids.EditText.Company]; }
        }

        /// <summary>
        /// 27
        /// </summary>
        public B1EditText EditTextLicenseServer
        {
            get { return (B1EditText)EditTexts[Uids.EditText.LicenseServer]; }
        }

        /// <summary>
        /// 10000075
        /// </summary>
        public B1EditText EditTextLicense
        {
            get { return (B1EditText)EditTexts[Uids.EditText.License]; }
        }
        /// <summary>
        /// 10000061
        /// </summary>
        public B1EditText EditTextPort
        {
            get { return (B1EditText)EditTexts[Uids.EditText.Port]; }
        }

        /// <summary>
        /// 4
        /// </summary>
        public B1Matrix MatrixUser
        {
            // The matrix accessors cast from Matrixes; each matrix has a constant in Uids.Matrix
            // and a typed property here.
            get { return (B1Matrix)Matrixes[Uids.Matrix.Users]; }
        }


        /// <summary>
        /// 10000071
        /// </summary>
        public B1Matrix MatrixExternalLicenses
        {
            get { return (B1Matrix)Matrixes[Uids.Matrix.ExternalLicenses]; }
        }

        /// <summary>
        /// 18
        /// </summary>
        public B1Matrix MatrixLicenses
        {
            get { return (B1Matrix)Matrixes[Uids.Matrix.Licenses]; }
        }

        /// <summary>
        /// 8
        /// </summary>
        public B1Matrix MatrixLicenseComponents
        {
            get { return (B1Matrix)Matrixes[Uids.Matrix.LicenseComponents]; }
        }

        /// <summary>
        /// 234000002
        /// </summary>
        public B1Matrix MatrixAssignment
        {
            get { return (B1Matrix)Matrixes[Uids.Matrix.Assignment]; }
        }
        /// <summary>
        /// 10000072
        /// </summary>
        public B1StaticText StaticTextCompany
        {
            get { return (B1StaticText)StaticTexts[Uids.StaticText.Company]; }
        }

        /// <summary>
        /// 10000074
        /// </summary>
        public B1StaticText StaticTextLicense
        {
            get { return (B1StaticText)StaticTexts[Uids.StaticText.License]; }
        }

        /// <summary>
        /// 10000062
        /// </summary>
        public B1StaticText StaticTextPort
        {
            get { return (B1StaticText)StaticTexts[Uids.StaticText.Port]; }
        }

        /// <summary>
        /// 29
        /// </summary>
        public B1Button ButtonLicenseServerLockedUnlocked
        {
            // The button accessors index Buttons with Uids.Button constants; Ok and Cancel carry
            // the UIDs "1" and "2".
            get { return (B1Button)Buttons[Uids.Button.LicenseServerLockedUnlocked]; }
        }

        /// <summary>
        /// 3
        /// </summary>
        public B1Button ButtonRefresh
        {
            get { return (B1Button)Buttons[Uids.Button.Refresh]; }
        }

        /// <summary>
        /// 5
        /// </summary>
        public B1Button ButtonImportLicenseFile
        {
            get { return (B1Button)Buttons[Uids.Button.ImportLicenseFile]; }
        }

        /// <summary>
        /// 2
        /// </summary>
        public B1Button ButtonCancel
        {
            get { return (B1Button)Buttons[Uids.Button.Cancel]; }
        }

        /// <summary>
        /// 1
        /// </summary>
        public B1Button ButtonOk
        {
            get { return (B1Button)Buttons[Uids.Button.Ok]; }
        }

        /// <summary>
        /// 10000076
        /// </summary>
        public B1Button ButtonChange
        {
            get { return (B1Button)Buttons[Uids.Button.Change]; }
        }

        /// <summary>
        /// 28
        /// </summary>
        public B1Button ButtonBrowse
        {
            get { return (B1Button)Buttons[Uids.Button.Browse]; }
        }

        /// <summary>
        /// Structs used only as holders for const strings; the values match the UIDs in the
        /// property doc comments.
        /// </summary>
        public struct Uids
        {
            /// <summary>
            /// UIDs are strings, so lookups match text, e.g. "1" and "10000076" are plain item
            /// keys, not numbers.
            /// </summary>
            public struct Button
            {
                public const string Ok = "1";
                public const string Cancel = "2";
                public const string Refresh = "3";
                public const string ImportLicenseFile = "5";
                public const string LicenseServerLockedUnlocked = "29";
                public const string Change = "10000076";
                public const string Browse = "28";
            }

            public struct EditText
            {
                public const string Company = "10000073";
                public const string License = "10000075";
                public const string LicenseServer = "27";
                public const string Port = "10000061";
            }

            /// <summary>
            /// The folder UIDs exist only as constants here, with no typed property.
            /// </summary>
            public struct Folder
            {
                public const string Allocation = "6";
                public const string Components = "7";
                public const string Assignment = "234000001";
            }

            public struct Matrix
            {
                public const string Users = "4";
                public const string Licenses = "18";
                public const string ExternalLicenses = "10000071";

                /// <summary>
                /// 8
                /// </summary>
                public const string LicenseComponents = "8";

                public const string Assignment = "234000002";
            }

            /// <summary>
            /// The rectangle UIDs are not in edge order: Top is "25" and Bottom is "24".
            /// </summary>
            public struct Rectangle
            {
                public const string Left = "21";
                public const string Right = "22";
                public const string Top = "25";
                public const string Bottom = "24";
            }

            /// <summary>
            /// The static texts use UIDs next to their edit texts, e.g. Company "10000072" beside
            /// the edit text "10000073".
            /// </summary>
            public struct StaticText
            {
                public const string Company = "10000072";
                public const string License = "10000074";
                public const string Port = "10000062";
            }
        }
    }
}
