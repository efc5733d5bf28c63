/*
 * Copies text to the Windows clipboard on a new thread set to the single-threaded apartment state
 * that Windows Forms clipboard calls require. The caller does not wait for it, and failures are
 * logged and shown in the status bar.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using SBO.Logging;
using SBO.UI;

namespace SBO.AddonLogic.Control.CopySystemInformation
{
    public class ClipboardTextController
    {
        public void SetClipboardText(string @string)
        {
            Thread workingThread = new Thread(() =>
            {
                try
                {
                    Clipboard.SetText(@string);
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Could not copy to clipboard: " + ex);
                    Notification.StatusbarError(ex.Message);
                }
            });

            // Must come before Start, because a running thread's apartment state cannot be
            // changed.
            workingThread.SetApartmentState(ApartmentState.STA);
            workingThread.Start();
        }
    }
}
