/*
 * Reads, writes and deletes small option files, with one fixed file name per FileType placed in
 * one of the folders supplied by Addon.AddonData. Readers walk the given locations in order. At
 * each location the file is checked first; if it is absent, a feature flag in that same folder,
 * named after the file without ".txt", is checked. The first hit wins. Writes to user and
 * program-data folders go straight to disk, while add-on folders are changed through
 * UserAccountControlFileController. Every public method returns early with false, "", null or
 * nothing when Addon.AddonData is null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SBO.Logging;

namespace SBO.AddonLogic.Control
{
    public class FileOptionController
    {
        /// <summary>
        /// The FileType fixes the single file name and flag name that every method of this instance
        /// works with.
        /// </summary>
        private readonly FileType _fileType;
        
        /// <summary>
        /// Constant file names; the feature flag names are these same names without the ".txt"
        /// suffix.
        /// </summary>
        private const string UseAdoNet = "USE_ADO.txt";
        private const string OverrideProcessMonitor = "OVERRIDE_PROCESS_MONITOR.txt";
        private const string DiApiConnectMethod = "DI_API_CONNECT_METHOD.txt";
        private const string EnableExtendedStartupLogging = "ENABLE_EXTENDED_STARTUP_LOGGING.txt";
        private const string EnableExtendedBusinessLogicLogging = "ENABLE_EXTENDED_BUSINESSLOGIC_LOGGING.txt";
        private const string DisableFontScaling = "DISABLE_FONT_SCALING.txt";
        private const string PerformanceProfileOnStartup = "PERFORMANCE_PROFILE_STARTUP.txt";
        private const string UseLegacySapCockpit = "USE_LEGACY_SAP_COCKPIT.txt";
        private const string DisableLazyDiApiConnection = "DISABLE_LAZY_DI_API_CONNECTION.txt";
        private const string LockDuringDashboardRefresh = "LOCK_DURING_DASHBOARD_REFRESH.txt";

        public FileOptionController(FileType fileType)
        {
            _fileType = fileType;
        }

        /// <summary>
        /// With no locations passed it returns false. Any exception, including one for an unmapped
        /// FileType, is logged and reported as false rather than thrown.
        /// </summary>
        public bool IsFilePresent(params FileLocation[] locations)
        {
            if (Addon.AddonData == null) return false;

            try
            {
                foreach (var location in locations)
                {
                    if (File.Exists(GetFilePath(location)))
                    {
                        return true;
                    }
                    
                    // The feature flag in the same folder is tried before moving on to the next
                    // location, so location order decides precedence over both sources.
                    string folder = GetLocationFolder(location);
                    FeatureFlagController featureFlagController = new FeatureFlagController();
                    if ( featureFlagController.IsFeatureFlagPresent(GetFeatureFlagNameFromFileType(), folder) )
                        return true;
                }
                return false;                
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Could not check file option present - Exception: " + ex);
                return false;
            }
        }

        /// <summary>
        /// Returns "" when AddonData is null, but null when no location has the file or the flag,
        /// or when reading fails.
        /// </summary>
        public string GetFileContentAsString(params FileLocation[] locations)
        {
            if (Addon.AddonData == null) return "";

            foreach (var location in locations)
            {
                // Declared per location so the logged path belongs to the location that failed; it
                // stays empty if GetFilePath itself threw.
                string filepath = string.Empty;
                try
                {
                    filepath = GetFilePath(location);
                    if (File.Exists(filepath))
                    {
                        // The whole file text is returned as is, including any trailing line
                        // break.
                        return File.ReadAllText(filepath, Encoding.UTF8);
                    }

                    string folder = GetLocationFolder(location);
                    FeatureFlagController featureFlagController = new FeatureFlagController();
                    FeatureFlag featureFlag = featureFlagController.GetFeatureFlag(GetFeatureFlagNameFromFileType(), folder);
                    // A present flag ends the search even when its Value is empty.
                    if ( featureFlag != null )
                        return featureFlag.Value;
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Could not get file content from file: '" + filepath + "' - Exception: " + ex);
                    // An error stops the search at once; later locations are not tried.
                    return null;
                }
            }

            return null;
        }

        public int? GetFileContentAsInteger(params FileLocation[] locations)
        {
            if (Addon.AddonData == null) return null;

            string filepath = string.Empty;

            foreach (var location in locations)
            {
                try
                {
                    filepath = GetFilePath(location);
                    if (File.Exists(filepath))
                    {
                        string content = File.ReadAllText(filepath, Encoding.UTF8);
                        // An existing file that is empty or not parseable returns null at once;
                        // neither the feature flag nor later locations are consulted.
                        if (String.IsNullOrEmpty(content)) return null;
                        int output;
                        // NumberStyles.None accepts digits only: "42" parses, while "-1", " 42",
                        // "1,000" or "42" followed by a line break give null.
                        if (int.TryParse(content, NumberStyles.None, CultureInfo.InvariantCulture, out output))
                            return output;

                        return null;
                    }

                    string folder = GetLocationFolder(location);
                    FeatureFlagController featureFlagController = new FeatureFlagController();
                    FeatureFlag featureFlag = featureFlagController.GetFeatureFlag(GetFeatureFlagNameFromFileType(), folder);
                    if ( featureFlag != null )
                    {
                        // A flag with an empty or non-numeric value also ends the search with
                        // null, just like the file branch.
                        if (String.IsNullOrEmpty(featureFlag.Value)) return null;
                        int output;
                        if (int.TryParse(featureFlag.Value, NumberStyles.None, CultureInfo.InvariantCulture, out output))
                            return output;

                        return null;
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Could not get file content from file: '" + filepath + "' - Exception: " + ex);
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Null content writes an empty file, and an existing file is overwritten. An unknown
        /// location throws from GetFilePath before the switch below is reached.
        /// </summary>
        public void CreateFile(FileLocation location, string content = null)
        {

            if (Addon.AddonData == null) return;
            
            if (content == null) content = string.Empty;

            string filepath = GetFilePath(location);

            switch (location)
            {
                case FileLocation.UserFolder:
                case FileLocation.UserEventlogFolder:
                case FileLocation.UserCachedDataFolder:
                case FileLocation.ProgramDataFolder:
                    // Encoding.UTF8 writes a byte-order mark, which File.ReadAllText with UTF-8
                    // strips again, so integer parsing in GetFileContentAsInteger is not affected.
                    using (StreamWriter outfile = new StreamWriter(filepath, false, Encoding.UTF8))
                    {
                        outfile.Write(content);
                    }                    
                    break;
                case FileLocation.AddOnFolder:
                case FileLocation.AddonDocumentationFolder:
                case FileLocation.AddonResourceFolder:
                    // Add-on folders are written by the external writer process, and this call
                    // waits until that process exits.
                    new UserAccountControlFileController().CreateFile(filepath, content);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("location");
            }
        }

        /// <summary>
        /// File.Delete raises no error when the file is absent but its folder exists. On the add-on
        /// folder path, a failure to start the writer process only shows a status bar warning.
        /// </summary>
        public void DeleteFile(FileLocation location)
        {
            if (Addon.AddonData == null) return;
            
            string filepath = GetFilePath(location);

            switch (location)
            {
                case FileLocation.UserFolder:
                case FileLocation.UserEventlogFolder:
                case FileLocation.UserCachedDataFolder:
                case FileLocation.ProgramDataFolder:
                    File.Delete(filepath);
                    break;
                case FileLocation.AddonDocumentationFolder:
                case FileLocation.AddOnFolder:
                case FileLocation.AddonResourceFolder:
                    new UserAccountControlFileController().RemoveFile(filepath);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("location");
            }
        }

        /// <summary>
        /// Joins the location folder and the type's file name with a backslash. Its FileType list
        /// must match GetFeatureFlagNameFromFileType, and a type missing here throws.
        /// </summary>
        private string GetFilePath(FileLocation location)
        {
            string folderlocation = GetLocationFolder(location);
            string filepath;

            switch (_fileType)
            {
                case FileType.UseAdoNet:
                    filepath = folderlocation + "\\" + UseAdoNet;
                    break;
                case FileType.DiApiConnectMethod:
                    filepath = folderlocation + "\\" + DiApiConnectMethod;
                    break;
                case FileType.OverrideProcessMonitor:
                    filepath = folderlocation + "\\" + OverrideProcessMonitor;
                    break;
                case FileType.ExtendedLogStartup:
                    filepath = folderlocation + "\\" + EnableExtendedStartupLogging;
                    break;
                case FileType.ExtendedLogBusinessLogic:
                    filepath = folderlocation + "\\" + EnableExtendedBusinessLogicLogging;
                    break;
                case FileType.DisableFontScaling:
                    filepath = folderlocation + "\\" + DisableFontScaling;
                    break;
                case FileType.DisableLazyDiApiConnection:
                    filepath = folderlocation + "\\" + DisableLazyDiApiConnection;
                    break;
                case FileType.PerformanceProfileOnStartup:
                    filepath = folderlocation + "\\" + PerformanceProfileOnStartup;
                    break;
                case FileType.UseLegacySapCockpit:
                    // This option is stored per database, with the database name as a prefix after
                    // invalid characters are replaced: database "A/B" gives
                    // "A_B_USE_LEGACY_SAP_COCKPIT.txt".
                    filepath = folderlocation + "\\" + MakeFileSafe(Addon.CurrentDatabaseName, "_") + "_" + UseLegacySapCockpit;
                    break;
                case FileType.LockDuringDashboardRefresh:
                    filepath = folderlocation + "\\" + LockDuringDashboardRefresh;
                    break;
                default:
                    throw new Exception("Unknown _fileType");
            }

            return filepath;
        }

        /// <summary>
        /// Derives the flag name from the file name, so "USE_ADO.txt" becomes "USE_ADO". The
        /// per-database option keeps its database prefix, e.g. "A_B_USE_LEGACY_SAP_COCKPIT".
        /// </summary>
        private string GetFeatureFlagNameFromFileType()
        {
            switch ( _fileType )
            {
                case FileType.UseAdoNet:
                    return UseAdoNet.Replace(".txt", "");
                case FileType.DiApiConnectMethod:
                    return DiApiConnectMethod.Replace(".txt", "");
                case FileType.OverrideProcessMonitor:
                    return OverrideProcessMonitor.Replace(".txt", "");
                case FileType.ExtendedLogStartup:
                    return EnableExtendedStartupLogging.Replace(".txt", "");
                case FileType.ExtendedLogBusinessLogic:
                    return EnableExtendedBusinessLogicLogging.Replace(".txt", "");
                case FileType.DisableFontScaling:
                    return DisableFontScaling.Replace(".txt", "");
                case FileType.DisableLazyDiApiConnection:
                    return DisableLazyDiApiConnection.Replace(".txt", "");
                case FileType.LockDuringDashboardRefresh:
                    return LockDuringDashboardRefresh.Replace(".txt", "");
                case FileType.PerformanceProfileOnStartup:
                    return PerformanceProfileOnStartup.Replace(".txt", "");
                case FileType.UseLegacySapCockpit:
                    return MakeFileSafe(Addon.CurrentDatabaseName, "_") + "_" + UseLegacySapCockpit.Replace(".txt", "");
                default:
                    throw new Exception("Unknown _fileType");
            }
        }

        /// <summary>
        /// Removes invalid symbols from a string - this is to ensure that it is a valid filename or folder name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="replaceChar"></param>
        /// <returns></returns>
        private static string MakeFileSafe(string name, string replaceChar)
        {
            // Folds over every invalid character, replacing each occurrence in turn, so several
            // different invalid characters each become replaceChar. A null name throws on the
            // first Replace.
            var invalidFileNameChars = Path.GetInvalidFileNameChars();
            return invalidFileNameChars.Aggregate(name, (current, invalidFilenameChar) => current.Replace(invalidFilenameChar.ToString(), replaceChar));
        }

        /// <summary>
        ///     Matches FileLocation enum to an AddonData function
        /// </summary>
        private string GetLocationFolder(FileLocation location)
        {
            string folder;

            // AddonData is read once, so the null check and the folder call below use the same
            // instance.
            var _addonData = Addon.AddonData;

            if ( _addonData == null ) return string.Empty;
                
            switch (location)
            {
                case FileLocation.UserFolder:
                    folder = _addonData.GetUserFolder();
                    break;
                case FileLocation.UserEventlogFolder:
                    folder = _addonData.GetUserEventlogFolder();
                    break;
                case FileLocation.UserCachedDataFolder:
                    folder = _addonData.GetUserCachedDataFolder();
                    break;
                case FileLocation.AddonDocumentationFolder:
                    folder = _addonData.GetAddonDocumentationFolder();
                    break;
                case FileLocation.AddonResourceFolder:
                    folder = _addonData.GetAddonResourceFolder();
                    break;
                case FileLocation.AddOnFolder:
                    folder = _addonData.GetAddonFolder();
                    break;
                case FileLocation.ProgramDataFolder:
                    folder = _addonData.GetProgramDataFolder();
                    break;
                default:
                    // An unknown location throws, and IsFilePresent and the readers turn that into
                    // false or null.
                    throw new ArgumentOutOfRangeException("location");
            }

            return folder;
        }
    }
}
