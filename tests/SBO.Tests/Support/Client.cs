/*
 * Drives the add-on's UI connection the way a user would: opening menus, pressing items, typing
 * into edit texts and grid cells, and finding the last form opened of a type. Every member looks
 * its item up by uid on the given form.
 */
using System.Linq;
using SAPbouiCOM;

namespace SBO.Tests.Support
{
    /// <summary>The client's user: clicks and typing on the stand-in client, which raises the client's events.</summary>
    internal static class Client
    {
        /// <summary>
        /// Read on every use, so it always refers to the current Connection.SboApplication.
        /// </summary>
        private static Application App => SBO.UI.Connection.SboApplication;

        /// <summary>The last opened form of a type, or null.</summary>
        public static Form LastForm(string formType) => App.Forms.All.LastOrDefault(f => f.TypeEx == formType);

        public static void Menu(string menuUid) => Driver.ClickMenu(menuUid);

        /// <summary>
        /// Looks the item up by uid and hands both the form and the item to Driver.
        /// </summary>
        public static void Press(Form form, string itemUid) => Driver.Press(form, form.Items.Item(itemUid));

        /// <summary>
        /// Type sets the EditText value directly. Type and Text cast Specific to EditText, so any
        /// other item kind throws InvalidCastException.
        /// </summary>
        public static void Type(Form form, string itemUid, string value) => ((EditText)form.Items.Item(itemUid).Specific).Value = value;

        public static string Text(Form form, string itemUid) => ((EditText)form.Items.Item(itemUid).Specific).Value;

        public static void TypeIntoCell(Form form, string itemUid, string columnUid, int row, string value) => Driver.TypeIntoCell(form.Items.Item(itemUid), columnUid, row, value);

        public static void ClickCell(Form form, string itemUid, string columnUid, int row) => Driver.ClickCell(form.Items.Item(itemUid), columnUid, row);

        public static void PressLink(Form form, string itemUid, string columnUid, int row) => Driver.PressLink(form.Items.Item(itemUid), columnUid, row);
    }
}
