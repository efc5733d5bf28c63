/*
 * Keeps log folders small by moving their files into an Archive subfolder once a folder holds more
 * than 500 files. The first call sets a static flag and starts a background task that checks two
 * locations: folders under a fixed machine-wide path, and one per-user folder whose path contains
 * an environment variable. Errors inside the task are caught and ignored, so a folder or file that
 * cannot be read or moved is skipped.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace SBO.DI {
    /// <summary>
    /// Due to a bug in SAP Business One (DI-API) the log-files can become large enough to affect performance significantly.
    /// This code will archive files if they exceed a specified file count. We always archive if a new instance of our code have been  loaded.
    /// </summary>
    internal static class SapLogArchiveController {
        /// <summary>
        /// Set before the task starts, so later calls return at once even if that archiving failed
        /// or is still running.
        /// </summary>
        private static bool _didArchive;
        private static string FileLocation92 = @"C:\ProgramData\SAP\SAP Business One\Log\SAP Business One";
        private static string FileLocation91 = @"%USERPROFILE%\AppData\Local\SAP\SAP Business One\Log\DIAPI";

        /// <summary>
        /// See: https://launchpad.support.sap.com/#/notes/2113913
        /// Will move files around if we have to many of them.
        /// </summary>
        internal static void ArchiveSapDiApiLogs() {
            if (_didArchive)
                return;
            _didArchive = true;
            // Each location has its own try, so a failure in the first still lets the second be
            // checked.
            Task.Factory.StartNew(() => {
                try { Archive92Files(); }
                catch (Exception) { }
                try { Archive91Files(); }
                catch (Exception) { }
            });
        }

        private static void Archive92Files() {
            if (Directory.Exists(FileLocation92)) {
                foreach (var sapB1Folder in Directory.GetDirectories(FileLocation92)) {
                    try {
                        // Searches the whole tree under each subfolder for folders with these two
                        // names and checks each match separately.
                        var diapi = Directory.GetDirectories(sapB1Folder, "DIAPI", SearchOption.AllDirectories);
                        var businessOne = Directory.GetDirectories(sapB1Folder, "BusinessOne", SearchOption.AllDirectories);
                        foreach (var folderToArchive in diapi) {
                            ArchiveFilesIfWeHaveToMany(folderToArchive);
                        }
                        foreach (var folderToArchive in businessOne) {
                            ArchiveFilesIfWeHaveToMany(folderToArchive);
                        }
                    }
                    catch (Exception) { }
                }
            }
        }
        
        private static void Archive91Files() {
            var expandEnvironmentVariables = Environment.ExpandEnvironmentVariables(SapLogArchiveController.FileLocation91);
            if (Directory.Exists(expandEnvironmentVariables)) {
                ArchiveFilesIfWeHaveToMany(expandEnvironmentVariables);
            }
        }

        private static void ArchiveFilesIfWeHaveToMany(string folderPath) {
            // Counts only files directly in the folder, so files already moved into Archive are
            // not counted again.
            var files = Directory.GetFiles(folderPath,"*");
            // 501 files cause all of them to be moved, and 500 leave the folder unchanged.
            if (files.Length > 500) {
                var newFolder = folderPath + @"\Archive";
                if (!Directory.Exists(newFolder)) {
                    Directory.CreateDirectory(newFolder);
                    // The note is written only when the Archive folder is first created.
                    File.WriteAllText(newFolder + @"\_WHY_ARCHIVE.txt", "This archive folder was created by a Elderix add-on/server component to decrease the connection time of the DI-API. See: https://launchpad.support.sap.com/#/notes/2113913");
                }

                foreach (var file in files) {
                    // A file that cannot be moved, such as one in use or one whose name already
                    // exists in Archive, stays where it is, and the loop continues.
                    try {
                        var newFileLocation = Path.Combine(newFolder, Path.GetFileName(file));
                        File.Move(file, newFileLocation);
                    }
                    catch (Exception) { }
                }
            }
        }
    }
}
