/*
 * Checks an exception against known-error solutions read from the user's cached data folder and
 * acts on the first match, returning flags that tell the caller whether to show the error form and
 * log to the event log. The action depends on the solution's action value: ignore the error, show
 * a status bar message, offer an XML cache reset, run the HANA stored procedure fix, or show a
 * prompt. Any failure while checking is swallowed, and the caller then gets the result as it stood
 * at that point.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using SBO.AddonLogic.Model;
using SBO.Businesslogic;
using SBO.KnownError.Control;
using SBO.KnownError.Model;
using SBO.UI;

namespace SBO.AddonLogic.Control
{
    internal static class KnownErrorController
    {
        internal static KnownErrorResult CheckForKnownErrors(Exception exception, ErrorSource errorSource)
        {
            // This is the result returned when nothing matches, when the folder is unavailable, or
            // when checking fails before any flag is changed.
            var result = new KnownErrorResult(false, true, null, true);
            try
            {
                DatabaseType dbType;

                // Reading IsHanaConnection can throw, for example when no connection exists. In
                // that case DatabaseType.All is used so solutions for any database still apply.
                try
                {
                    dbType = Addon.IsHanaConnection ? DatabaseType.Hana : DatabaseType.MsSql;
                }
                catch
                {
                    dbType = DatabaseType.All;
                }


                if (Addon.AddonData != null)
                {
                    string cachedFolder = null;
                    // A failed folder lookup leaves cachedFolder null, which skips the whole
                    // known-error check.
                    try
                    {
                        cachedFolder = Addon.AddonData.GetUserCachedDataFolder();
                    }
                    catch
                    {
                    }
                    if (!string.IsNullOrWhiteSpace(cachedFolder))
                    {
                        var knownErrorSolutionController = new KnownErrorSolutionController();

                        SboKnownErrorsController sboKnownErrorsController;
                        sboKnownErrorsController = new SboKnownErrorsController(cachedFolder);

                        var knownErrorSolutions = knownErrorSolutionController.GetSolutionsForError(exception, dbType, sboKnownErrorsController);

                        if (knownErrorSolutions.Count == 0)
                            return result;

                        // Only the first solution is acted on. An exception thrown inside it is
                        // caught below, so the result can be left partly updated, with
                        // WasKnownError already set.
                        ShowFirstknownError(exception, result, knownErrorSolutions.First());
                    }
                }

            }
            catch
            {
                /*It does not matter if this fails, it's just known errors*/
            }
            return result;
        }

        private static void ShowFirstknownError(Exception exception, KnownErrorResult result, Solution solution)
        {
            // This is set before any action, so the caller sees a known error even if the action
            // later throws.
            result.WasKnownError = true;
            bool hasMoreInfo = !String.IsNullOrWhiteSpace(solution.MoreInfo);

            // The switch compares in upper case, so "ignore" and "Ignore" match too. A null
            // ActionGuid throws here and ends in the outer catch of CheckForKnownErrors.
            switch (solution.ActionGuid.ToUpperInvariant())
            {
                // This is the only branch that also turns off event logging.
                case "IGNORE":
                    result.ShouldDisplayErrorForm = false;
                    result.ShouldLogToEventLog = false;
                    return;
                // With MoreInfo present, the status bar text is "<Reason>: More Info: <MoreInfo>".
                case "STATUSBARWARNING":
                    if (hasMoreInfo)
                        Notification.StatusbarWarning(solution.Reason + ": More Info: " + solution.MoreInfo);
                    else
                        Notification.StatusbarWarning(solution.Reason);

                    result.ShouldDisplayErrorForm = false;
                    return;
                case "STATUSBARERROR":
                    if (hasMoreInfo)
                        Notification.StatusbarError(solution.Reason + ": More Info: " + solution.MoreInfo);
                    else
                        Notification.StatusbarError(solution.Reason);

                    result.ShouldDisplayErrorForm = false;
                    return;

                case "RESET_XML_AUTOFIX":
                    var sbAutofix = new StringBuilder();
                    sbAutofix.AppendLine("Add-on " + Addon.AddonData.AddonHumanName + " encountered an issue with the XML-Cache. Attempt an autofix?");
                    // If the user declines, the result's display flags keep their initial values.
                    if (!Notification.Prompt(sbAutofix.ToString()))
                        return;

                    try
                    {
                        if (Addon.AddonData.ConnectedToUi)
                        {
                            //Delete all cache files
                            var userCachedDataFolder = Addon.AddonData.GetUserCachedDataFolder();
                            // Only files directly in the folder are deleted, not subfolders. If a
                            // delete fails, the loop stops and the catch reports the failure,
                            // while files already deleted stay deleted.
                            var allFiles = Directory.GetFiles(userCachedDataFolder);
                            foreach (var file in allFiles)
                                File.Delete(file);

                            Logging.Log.WriteDefaultLogEntry("XML reset executed by user", Logging.LogEntryType.Information);
                            Notification.MessageBox("Auto-fix applied. Please retry what you where doing");
                            result.ShouldDisplayErrorForm = false;
                        }
                        else
                        {
                            Logging.Log.WriteDefaultLogEntry("Could not autofix known issue (No UI-API Connection)", Logging.LogEntryType.Error);
                            Notification.MessageBox("Auto-fix failed. Please do a manual XML reset (https://support.example/Link/RESET_XML)");
                        }
                    }
                    catch (Exception autoFixException)
                    {
                        Logging.Log.WriteDefaultLogEntry($"Could not autofix known issue: CouldNotFindItem: {autoFixException}", Logging.LogEntryType.Error);
                        Notification.MessageBox("Auto-fix failed. Please do a manual XML reset (https://support.example/Link/RESET_XML)");
                    }
                    return;
            }

            // This is reached only for actions the switch did not handle. The fix call runs only
            // on a HANA connection, and the error form is suppressed only if the call returns
            // true; otherwise the generic prompt below is shown.
            if (solution.ActionGuid == "HANA_SP_AUTOFIX" && Addon.IsHanaConnection && ShowErrorController.IsErrorDueToHanaStoredProcedureThenFix(false))
            {
                result.ShouldDisplayErrorForm = false;
                return;
            }

            var sb = new StringBuilder();
            sb.AppendLine("Add-on " + Addon.AddonData.AddonHumanName + " encountered a known error.");
            // Each separator line is 100 dashes.
            int sLength = 100;

            sb.AppendLine("".PadLeft(sLength, '-'));
            sb.AppendLine("Error: " + exception.Message);
            sb.AppendLine("".PadLeft(sLength, '-'));
            sb.AppendLine("Possible Reason: " + solution.Reason);
            sb.AppendLine("".PadLeft(sLength, '-'));
            sb.AppendLine("Possible Solution: " + solution.PossibleSolution);

            if (hasMoreInfo)
            {
                // Button1 ("OK") is the default. "Details" (Button2) keeps the error form, "More
                // Info" (Button3) opens MoreInfo externally, and any other answer hides the form.
                var answer = Notification.Prompt(sb.ToString(), "OK", "Details", "More Info", MessageBoxButton.Button1);
                switch (answer)
                {
                    case MessageBoxButton.Button2:
                        result.ShouldDisplayErrorForm = true;
                        break;
                    case MessageBoxButton.Button3:
                        result.ShouldDisplayErrorForm = false;
                        ExternalLauncher.Run(solution.MoreInfo);
                        break;
                    default:
                        result.ShouldDisplayErrorForm = false;
                        break;
                }
                return;
            }

            // The answer is not used here, so ShouldDisplayErrorForm keeps the value it was given
            // at construction.
            Notification.Prompt(sb.ToString(), "OK", "Details");
        }
    }
}
