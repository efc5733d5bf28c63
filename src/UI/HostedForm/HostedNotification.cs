using System;
using System.Windows.Forms;
using SBO.UI.HostedForm.View;

namespace SBO.UI.HostedForm
{
    public class HostedNotification
    {
        /// <summary>
        /// Shows a Information messagebox with an OK-Button
        /// </summary>
        /// <param name="owner">The owner who's calling (is needed to get the requiered window-settings)</param>
        /// <param name="message">The message text which should be displayed in the messagebox</param>
        /// <example>
        /// in: System.Windows.Forms.UserControl
        /// HostedNotification.MessageBox(Parent as AbstractHosterForm, "Message Text");
        /// </example>
        public static void MessageBox(AbstractHosterForm owner, string message)
        {
            // The box is owned by the host window's handle, so it stays in front of that window
            // and is modal to it. The owner must already have been loaded, otherwise the handle is
            // zero.
            System.Windows.Forms.MessageBox.Show(new DummyWindowFormWinforms(owner.ParentFormIntPtr), message, string.Empty);
        }

        /// <summary>
        /// Shows a Information message box with yes and no button
        /// </summary>
        /// <param name="owner">The owner who's calling (is needed to get the requiered window-settings)</param>
        /// <param name="question">The message text which should be displayed in the message box</param>
        /// <returns>TRUE if Yes button clicked, FALSE otherwise.</returns>
        /// <example>
        /// in: System.Windows.Forms.UserControl
        /// HostedNotification.Prompt(Parent as AbstractHosterForm, "Message Text");
        /// </example>
        public static bool Prompt(AbstractHosterForm owner, string question)
        {
            // Closing the box, or any answer other than Yes, counts as false.
            return System.Windows.Forms.MessageBox.Show(new DummyWindowFormWinforms(owner.ParentFormIntPtr), question, string.Empty, MessageBoxButtons.YesNo) ==
                   DialogResult.Yes;
        }

        /// <summary>
        /// Wraps a raw window handle so MessageBox can accept it as an owner without a Form having
        /// to exist for that window.
        /// </summary>
        private class DummyWindowFormWinforms : IWin32Window
        {
            public DummyWindowFormWinforms(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; private set; }
        }
    }
}
