/*
 * Creates or removes a file by starting UacFileWriter.exe from the add-on resource folder in a
 * hidden window. The process gets a numeric action code followed by quoted arguments, and the
 * caller waits for it to exit. If the process cannot be started, a status bar warning is shown
 * instead of an exception being raised.
 */
using System;
using System.Diagnostics;
using System.Text;
using SBO.UI;

namespace SBO.AddonLogic.Control
{
    /// <summary>
    /// Helps create and remove files from folder paths that are protected by UAC. 
    /// Since this is a Winform executable, it has the correct permission to create
    /// files under Program files without having to run with administrator elevated permissions
    /// </summary>
    internal class UserAccountControlFileController
    {
        /// <summary>
        /// Built from Addon.AddonData when the controller is created; it supplies the resource
        /// folder that holds the writer executable.
        /// </summary>
        private readonly FolderController _folderController;
        
        public UserAccountControlFileController()
        {
            _folderController = new FolderController(Addon.AddonData);
        }

        public void CreateFile(string path, string content = null)
        {
            try
            {
                var fileExe = GetWriterPath();
                
                // The arguments are the action's integer value, the quoted path and the quoted
                // content; null content is passed as an empty quoted argument "".
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    Arguments = string.Format("{0} {1} {2}", Convert.ToInt32(UacFileWriterAction.CreateFile), QuoteArgument(path), QuoteArgument(content)),
                    FileName = fileExe,
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                Process process = Process.Start(startInfo);
                // Process.Start can return null, leaving nothing to wait for; otherwise this
                // blocks until the writer finishes, so the file exists when CreateFile returns.
                process?.WaitForExit();
            }
            catch (Exception e)
            {
                Notification.StatusbarWarning("User Account Control elevated process could not start: " + e.Message);                
            }
        }

        private string GetWriterPath()
        {
            return _folderController.GetAddonResourceFolder() + "\\UacFileWriter.exe";            
        }

        public void RemoveFile(string path)
        {
            try
            {
                var fileExe = GetWriterPath();
                
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    Arguments = string.Format("{0} {1}", Convert.ToInt32(UacFileWriterAction.RemoveFile), QuoteArgument(path)),
                    FileName = fileExe,
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                Process process = Process.Start(startInfo);
                // Blocks until removal finishes, so a check right after this call sees the result.
                process?.WaitForExit();
            }
            catch ( Exception e )
            {
                Notification.StatusbarWarning("User Account Control elevated process could not start: " + e.Message);                
            }
        }

        /// <summary>
        /// Quotes one argument using the Windows command-line splitting rules. Backslashes stay
        /// literal unless a quote follows them; in that case they are doubled and one more is added
        /// to escape the quote. Example: a"b becomes "a\"b", and C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char ch in value ?? string.Empty)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                sb.Append('\\', ch == '"' ? backslashes * 2 + 1 : backslashes);
                sb.Append(ch);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not read as escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
    }
}
