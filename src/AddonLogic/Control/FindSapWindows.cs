using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using SBO.Logging;

namespace SBO.AddonLogic.Control
{
    /// <summary>
    /// Finds the native window of a client form by its title. The hosting code gives the form a
    /// unique temporary title (a GUID) so the window can be told apart from all others.
    /// </summary>
    public static class FindSapWindows
    {
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc enumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc enumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        private const int Attempts = 50;
        private const int MillisecondsBetweenAttempts = 100;

        /// <summary>
        /// Searches the top-level windows and all their child windows, since the client's forms
        /// are child windows of its main window. The client may create the window only after the
        /// creating call has returned, so the search is repeated for a few seconds. Returns
        /// IntPtr.Zero when no window has the title or the Windows calls are not available.
        /// </summary>
        public static IntPtr FindWindow(string title)
        {
            try
            {
                for (var attempt = 0; attempt < Attempts; attempt++)
                {
                    var found = FindWindowOnce(title);
                    if (found != IntPtr.Zero)
                    {
                        return found;
                    }
                    Thread.Sleep(MillisecondsBetweenAttempts);
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Could not search for window '" + title + "': " + ex.Message, LogEntryType.Warning);
            }
            return IntPtr.Zero;
        }

        private static IntPtr FindWindowOnce(string title)
        {
            var found = IntPtr.Zero;
            EnumWindowsProc matchChild = (hWnd, lParam) =>
            {
                if (!HasTitle(hWnd, title))
                {
                    return true;
                }
                found = hWnd;
                return false;
            };
            EnumWindowsProc matchTopLevel = (hWnd, lParam) =>
            {
                if (HasTitle(hWnd, title))
                {
                    found = hWnd;
                    return false;
                }
                EnumChildWindows(hWnd, matchChild, IntPtr.Zero);
                return found == IntPtr.Zero;
            };

            EnumWindows(matchTopLevel, IntPtr.Zero);
            // Keeps the callbacks alive until the native enumeration has finished with them.
            GC.KeepAlive(matchChild);
            GC.KeepAlive(matchTopLevel);
            return found;
        }

        private static bool HasTitle(IntPtr hWnd, string title)
        {
            var length = GetWindowTextLength(hWnd);
            if (length != title.Length)
            {
                return false;
            }
            var text = new StringBuilder(length + 1);
            GetWindowText(hWnd, text, text.Capacity);
            return text.ToString() == title;
        }
    }
}
