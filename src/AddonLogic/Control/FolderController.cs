/*
 * Resolves the add-on's folders and creates each one the first time it is asked for. These are the
 * add-on folder, a per-user folder with its subfolders, and a shared program data folder that gets
 * Modify rights for authenticated users when it is created. The user base is the
 * hosted-environment override or the roaming application data folder, and an override file in the
 * add-on folder can replace it. The two static override fields are shared by every instance.
 * ValidateCachedData compares version identifier files in the add-on and user folders and, when
 * they differ, deletes the cached data folder and raises the static CachedPurged event.
 */
using System;
using System.IO;
using System.Windows.Forms;
using SBO.Enviroment;

namespace SBO.AddonLogic.Control
{
    public class FolderController
    {
        public delegate void CachedPurgedDelegate(object sender, EventArgs e);

        private const string TimestampFileName = "VersionIdentifier.ini";

        private static string _overwrittenUserFolderByCloudControlCenter;
        private static string _overwrittenProgramDataFolderByCloudControlCenter;

        /// <summary>
        /// Static, so a handler added through any instance is called for purges made by every
        /// instance; the sender passed is the instance that purged.
        /// </summary>
        public static event CachedPurgedDelegate CachedPurged;

        private void InvokeCachedPurged()
        {
            CachedPurged?.Invoke(this, new EventArgs());
        }

        public AddonData AddonData { get; set; }

        public FolderController(AddonData addonData)
        {
            AddonData = addonData;
        }

        public string GetAddonResourceFolder()
        {
            // Only the add-on folder is created here; the ResourceFolder path is returned whether
            // or not it exists.
            return GetAddonFolder() + Path.DirectorySeparatorChar + "ResourceFolder";
        }

        public string GetAddonDocumentationFolder()
        {
            // As with the resource path, DocumentationFolder itself is not created.
            return GetAddonFolder() + Path.DirectorySeparatorChar + "DocumentationFolder";
        }

        public string GetAddonFolder()
        {
            return CreatePathIfNotExist(AddonData.AddonPath);
        }

        public string GetUserEventlogFolder()
        {
            // Each user subfolder getter creates, on demand, both the user folder (through
            // GetUserFolder) and the subfolder.
            return CreatePathIfNotExist(GetUserFolder() + Path.DirectorySeparatorChar + "Eventlogs");
        }

        public string GetUserLastKnownDataFolder()
        {
            return CreatePathIfNotExist(GetUserFolder() + Path.DirectorySeparatorChar + "LastKnownData");
        }

        public string GetUserCachedDataFolder()
        {
            return CreatePathIfNotExist(GetUserFolder() + Path.DirectorySeparatorChar + "CachedData");
        }

        public string GetCrystalEditsDataFolder()
        {
            return CreatePathIfNotExist(GetUserFolder() + Path.DirectorySeparatorChar + "CrystalEdits");
        }

        /// <summary>
        /// Builds base, then a fixed vendor folder, then ProductIdentifier, appending _X64 in a
        /// 64-bit process so 32-bit and 64-bit processes get separate folders. For example,
        /// ProductIdentifier ABC in a 64-bit process ends in ABC_X64.
        /// </summary>
        public string GetUserFolder()
        {
            var folderPath = GetAppDataFolderPath();

            // The override file is applied after the hosted-environment base, so when the file is
            // present it wins over that base.
            folderPath = GetOverriddenUserFolderPath(folderPath);

            var x64Ending = string.Empty;

            if (AddonProcess.Is64BitProcess)
            {
                x64Ending = "_X64";
            }

            return CreatePathIfNotExist(folderPath + Path.DirectorySeparatorChar + "Elderix IT" +
                                        Path.DirectorySeparatorChar + AddonData.ProductIdentifier + x64Ending);
        }

        /// <summary>
        /// Same layout as GetUserFolder but rooted at the hosted program data override or
        /// CommonApplicationData, with no override file and with full access requested on creation.
        /// </summary>
        public string GetProgramDataFolder()
        {
            var folderPath = GetProgramDataFolderPath();

            var x64Ending = string.Empty;

            if (AddonProcess.Is64BitProcess)
            {
                x64Ending = "_X64";
            }

            // Passing true grants Modify rights only when the folder is newly created; an existing
            // folder keeps its current permissions.
            return CreatePathIfNotExist(folderPath + Path.DirectorySeparatorChar + "Elderix IT" +
                                        Path.DirectorySeparatorChar + AddonData.ProductIdentifier + x64Ending, true);
        }

        /// <summary>
        /// Returns path unchanged when OVERRIDE_USERFOLDER_LOCATION.txt is absent from the add-on
        /// folder. Otherwise the file's text, with placeholders such as &lt;TEMP&gt; replaced by
        /// the matching special folder, replaces the given path wholly instead of being appended to
        /// it.
        /// </summary>
        private string GetOverriddenUserFolderPath(string path)
        {
            var overriddenUserFolderPath =
                GetAddonFolder() + Path.DirectorySeparatorChar + "OVERRIDE_USERFOLDER_LOCATION.txt";

            if (File.Exists(overriddenUserFolderPath))
            {
                using (var sr = new StreamReader(overriddenUserFolderPath))
                {
                    // Every Replace is preceded by ToUpperInvariant, so the whole override text
                    // and every substituted folder path come out upper-cased. Placeholders
                    // therefore match in any case, and the result relies on Windows paths being
                    // case-insensitive. Surrounding whitespace and line breaks in the file are
                    // trimmed.
                    path = sr.ReadToEnd().Trim().ToUpperInvariant().Replace(
                            "<COMMONAPPLICATIONDATA>",
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData))
                        .ToUpperInvariant().Replace(
                            "<COMMONPROGRAMFILES>",
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles))
                        .ToUpperInvariant().Replace(
                            "<LOCALAPPLICATIONDATA>",
                            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData))
                        .ToUpperInvariant().Replace("<MYDOCUMENTS>",
                            Environment.GetFolderPath(Environment.SpecialFolder.Personal))
                        .ToUpperInvariant().Replace("<PERSONAL>",
                            Environment.GetFolderPath(Environment.SpecialFolder.Personal))
                        .ToUpperInvariant().Replace(
                            "<PROGRAMFILES>",
                            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles))
                        .ToUpperInvariant().Replace(
                            "<PROGRAMS>",
                            Environment.GetFolderPath(Environment.SpecialFolder.Programs))
                        .ToUpperInvariant().Replace(
                            "<APPLICATIONDATA>",
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData))
                        .ToUpperInvariant().Replace(
                            "<TEMPLATES>",
                            Environment.GetFolderPath(Environment.SpecialFolder.Templates))
                        .ToUpperInvariant().Replace(
                            "<STARTUP>",
                            Environment.GetFolderPath(Environment.SpecialFolder.Startup))
                        .ToUpperInvariant().Replace(
                            "<TEMP>",
                            Path.GetTempPath());
                }
            }

            return path;
        }

        /// <summary>
        /// Returns true when a purge happened. valueInDatabase holds the identifier read from the
        /// add-on folder and valueInUserFolder the one from the user folder, and either file is
        /// created with a fresh GUID when missing. So a user folder with no identifier file always
        /// differs from an existing add-on file, and its first check purges and copies the add-on
        /// value.
        /// </summary>
        public bool ValidateCachedData()
        {
            var valueInDatabase = GetVersionIdentifer(GetAddonFolder(), true);

            var valueInUserFolder = GetVersionIdentifer(GetUserFolder(), false);

            var hasPurged = false;

            if (valueInDatabase != valueInUserFolder)
            {
                // GetUserCachedDataFolder creates the folder first, so the recursive delete always
                // has a folder to remove; the folder then stays absent until a later getter call
                // recreates it.
                Directory.Delete(GetUserCachedDataFolder(), true);

                // Writing the add-on value into the user folder makes the next call find equal
                // values and skip the purge.
                CreateVersionIdentifier(GetUserFolder(), valueInDatabase, false);

                hasPurged = true;

                // Raised after the identifier is rewritten, so a handler that calls
                // ValidateCachedData again sees no mismatch.
                InvokeCachedPurged();
            }

            return hasPurged;
        }

        /// <summary>
        /// Reads the trimmed text of VersionIdentifier.ini in path. When the file is missing it
        /// writes a new GUID string there and returns it, with elevated rights when asked. Any
        /// failure is reported in a message box and yields null.
        /// </summary>
        private static string GetVersionIdentifer(string path, bool needElevatedRights)
        {
            try
            {
                var messageGuid = Guid.NewGuid();

                var hasInitiatedMessage = messageGuid.ToString();

                var timestampPath = path + Path.DirectorySeparatorChar + TimestampFileName;
                if (!File.Exists(timestampPath))
                {
                    return CreateVersionIdentifier(path, hasInitiatedMessage, needElevatedRights);
                }

                using (var sr = new StreamReader(timestampPath))
                {
                    // Trim removes the line break that CreateVersionIdentifier writes after the
                    // value.
                    return sr.ReadToEnd().Trim();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("The system was unable to read the add-on versionIdentifier in folder: " + path +
                                ". Please ensure that the versionIdentifier file is not in use and try again" + " (" +
                                ex.Message + ").");
            }

            return null;
        }

        /// <summary>
        /// Writes versionIdentifier to VersionIdentifier.ini in path and returns it, or shows a
        /// message box and returns null when writing fails.
        /// </summary>
        private static string CreateVersionIdentifier(string path, string versionIdentifier, bool needElevatedRights)
        {
            try
            {
                var timestampPath = path + Path.DirectorySeparatorChar + TimestampFileName;
                if (needElevatedRights)
                {
                    // The elevated route hands the write to UserAccountControlFileController
                    // instead of writing the file directly.
                    var controller = new UserAccountControlFileController();

                    controller.CreateFile(timestampPath, versionIdentifier);

                    return versionIdentifier;
                }

                // false overwrites any existing file instead of appending to it.
                using (var sr = new StreamWriter(timestampPath, false))
                {
                    sr.WriteLine(versionIdentifier);
                }

                return versionIdentifier;
            }
            catch (Exception ex)
            {
                MessageBox.Show("The system was unable to add a versionIdentifier to folder: " + path + ". " +
                                "Please log into SAP Business One as a windows administrator at least once in order " +
                                "to create this versionIdentifier file" + " (" + ex.Message + ").");
            }

            return null;
        }

        /// <summary>
        /// Directory.CreateDirectory also creates any missing parent folders. Permissions are
        /// applied only on the branch that just created the folder.
        /// </summary>
        private static string CreatePathIfNotExist(string path, bool giveFullAcces = false)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);

                if (giveFullAcces)
                {
                    GivePermissionsToToFolder(path,
                        System.Security.Principal.WellKnownSidType.AuthenticatedUserSid);
                }
            }

            return path;
        }

        /// <summary>
        /// Adds, rather than replaces, an Allow rule granting Modify to the given well-known
        /// account. ContainerInherit with ObjectInherit and PropagationFlags.None makes the rule
        /// cover the folder itself and be inherited by all its subfolders and files.
        /// </summary>
        private static void GivePermissionsToToFolder(string settingFolder,
            System.Security.Principal.WellKnownSidType wellKnownSidType)
        {
            var fsAccessRule = new System.Security.AccessControl.FileSystemAccessRule(
                new System.Security.Principal.SecurityIdentifier(wellKnownSidType, null),
                System.Security.AccessControl.FileSystemRights.Modify,
                System.Security.AccessControl.InheritanceFlags.ContainerInherit |
                System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                System.Security.AccessControl.PropagationFlags.None,
                System.Security.AccessControl.AccessControlType.Allow);

            // Reads the current ACL, appends the rule and writes it back; until SetAccessControl
            // runs, the change exists only in memory.
            var settingDInfo = Directory.GetAccessControl(settingFolder);
            settingDInfo.AddAccessRule(fsAccessRule);
            Directory.SetAccessControl(settingFolder, settingDInfo);
        }

        /// <summary>
        /// Called only for its side effect of creating the program data folder and setting its
        /// rights.
        /// </summary>
        internal void CreateProgramDataFolder()
        {
            GetProgramDataFolder();
        }

        /// <summary>
        /// Stores the hosted-environment roots in static fields, so every FolderController in the
        /// process uses them from then on. Null or empty restores the default base for that folder.
        /// For the user folder, the override file still takes precedence over userFolder.
        /// </summary>
        internal void OverwriteUserAndProgramDataFoldersWithHostedEnviromentRootFolders(string userFolder,
            string programDataFolder)
        {
            _overwrittenUserFolderByCloudControlCenter = userFolder;

            _overwrittenProgramDataFolderByCloudControlCenter = programDataFolder;
        }

        private string GetAppDataFolderPath()
        {
            if (!string.IsNullOrEmpty(_overwrittenUserFolderByCloudControlCenter))
            {
                return _overwrittenUserFolderByCloudControlCenter;
            }

            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        private string GetProgramDataFolderPath()
        {
            if (!string.IsNullOrEmpty(_overwrittenProgramDataFolderByCloudControlCenter))
            {
                return _overwrittenProgramDataFolderByCloudControlCenter;
            }

            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }
    }
}
