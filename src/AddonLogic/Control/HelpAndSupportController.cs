/*
 * Static handlers for support menu actions: opening the event log folder, clearing cached window
 * layouts, clearing the query cache table, and toggling options kept as marker files in the user
 * folder. Each Prompt method asks the user before acting. A marker file's presence is the setting
 * itself, so the logging toggles only create or delete the file, and the message tells the user
 * the change applies after a restart.
 */
using System.IO;
using SBO.AddonLogic.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;

namespace SBO.AddonLogic.Control
{
    public static class HelpAndSupportController
    {
        public static void OpenEventLog()
        {
            // Opens Explorer on the folder that holds the default log file.
            ExternalLauncher.Run("explorer.exe", Path.GetDirectoryName(Log.DefaultLog.Path));
        }

        public static void ResetXml()
        {
            // Deletes only the files directly inside the cached data folder; subfolders and their
            // contents are kept.
            var directoryInfo = new DirectoryInfo(Addon.AddonData.GetUserCachedDataFolder());
            var files = directoryInfo.GetFiles();
            foreach (var file in files)
            {
                File.Delete(file.FullName);
            }
            Log.WriteDefaultLogEntry("XML reset executed by user", LogEntryType.Information);
        }

        public static void ResetQueryCache()
        {
            // Removes every row from the query cache table; the SQL is sent as written because
            // parsing is skipped.
            DataLayerHelper.GetBestPossibleDataLayerInstance()
                .ExecuteCommand("DELETE FROM \"@BOY_SBO_QUERYCACHE\"", QueryParsingOptions.Skip);
        }

        #region Eventhandlers

        internal static void PromptClearQueryCache()
        {
            // Only HANA connections offer this; any other connection gets a notice and nothing is
            // deleted.
            if (!Addon.IsHanaConnection)
            {
                Notification.MessageBox(SboTranslation.ThisFeatureOnlyWorksOnSapHana);
                return;
            }

            if (Notification.Prompt(SboTranslation.ThisWillResetTheQueryCacheContinue))
            {
                ResetQueryCache();

                Notification.MessageBox(
                    SboTranslation.QueryCacheHasBeenResetPleaseRestartAllAddonClients);
            }
        }

        internal static void PromptResetXml()
        {
            if (Notification.Prompt(SboTranslation.ThisOptionAllowsYouToResetAllAddonWindowLayouts))
            {
                ResetXml();
            }
        }

        /// <summary>
        /// One-shot switch: the marker file is deleted when found, so profiling is requested for
        /// one start only and needs the file created again for the next.
        /// </summary>
        internal static bool ShouldProfileOnStart()
        {
            var performanceControlFileController =
                new FileOptionController(FileType.PerformanceProfileOnStartup);

            if (performanceControlFileController.IsFilePresent(FileLocation.UserFolder))
            {
                performanceControlFileController.DeleteFile(FileLocation.UserFolder);

                return true;
            }

            return false;
        }

        internal static void PromptExtendedStartupLoggingOption()
        {
            var extendedLoggingStartupControlFileController =
                new FileOptionController(FileType.ExtendedLogStartup);

            // The current state is read from the marker file and the prompt offers the opposite;
            // declining leaves the file as it is.
            var current = extendedLoggingStartupControlFileController.IsFilePresent(FileLocation.UserFolder);
            if (current)
            {
                var userAnswer = Notification.Prompt("Turn off extended startup logging?");
                if (userAnswer)
                {
                    extendedLoggingStartupControlFileController.DeleteFile(FileLocation.UserFolder);
                    Notification.StatusbarSuccess(
                        "Extended startup logging was disabled. Please restart add-on for this to take effect");
                }
            }
            else
            {
                var userAnswer = Notification.Prompt("Turn on extended startup logging?");
                if (userAnswer)
                {
                    // No content is passed, since only the file's presence is checked.
                    extendedLoggingStartupControlFileController.CreateFile(FileLocation.UserFolder, null);
                    Notification.StatusbarSuccess(
                        "Extended startup logging was enabled. Please restart add-on for this to take effect");
                }
            }
        }

        /// <summary>
        /// Same toggle as the startup logging option, but on the business logic marker file.
        /// </summary>
        internal static void PromptExtendedBusinessLogicLoggingOption()
        {
            var extendedLoggingStartupControlFileController =
                new FileOptionController(FileType.ExtendedLogBusinessLogic);

            var current = extendedLoggingStartupControlFileController.IsFilePresent(FileLocation.UserFolder);
            if (current)
            {
                var userAnswer = Notification.Prompt("Turn off extended business logic logging?");
                if (userAnswer)
                {
                    extendedLoggingStartupControlFileController.DeleteFile(FileLocation.UserFolder);
                    Notification.StatusbarSuccess(
                        "Extended business logic logging was disabled. Please restart add-on for this to take effect");
                }
            }
            else
            {
                var userAnswer = Notification.Prompt("Turn on extended business logic logging?");
                if (userAnswer)
                {
                    extendedLoggingStartupControlFileController.CreateFile(FileLocation.UserFolder, null);
                    Notification.StatusbarSuccess(
                        "Extended business logic logging was enabled. Please restart add-on for this to take effect");
                }
            }
        }

        #endregion
    }
}
