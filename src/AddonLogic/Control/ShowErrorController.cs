using System;
using System.Text.RegularExpressions;
using SBO.AddonLogic.Model;
using SBO.AddonLogic.View;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;

namespace SBO.AddonLogic.Control
{
    internal static class ShowErrorController
    {
        /// <summary>
        /// Wide enough for any object type code the client passes to the procedure.
        /// </summary>
        private const int RequiredObjectTypeLength = 50;

        private static readonly Regex ObjectTypeDeclaration = new Regex(@"(\bobject_type\s+n?varchar\s*\()\s*\d+\s*\)", RegexOptions.IgnoreCase);

        /// <summary>
        /// Known errors are handled first and may log, show their own message or stop the form.
        /// Otherwise a SQL error opens the SQL error form and any other error the detailed error
        /// form, at once or after a short message with a Details button. Without a UI connection
        /// the desktop error dialog is used.
        /// </summary>
        internal static void ShowError(Exception exception, ErrorSource errorSource, bool showDetailedErrorDirectly)
        {
            if (exception == null)
            {
                return;
            }

            // The connection to the client is gone, so no form could be shown.
            if (Addon.ErrorWasSuppressed(exception))
            {
                Log.WriteDefaultLogEntry(errorSource + ": " + exception, LogEntryType.Warning);
                return;
            }

            var knownError = KnownErrorController.CheckForKnownErrors(exception, errorSource);
            if (knownError.ShouldLogToEventLog)
            {
                Log.WriteDefaultLogEntry(errorSource + ": " + exception, LogEntryType.Error);
            }

            if (!knownError.ShouldDisplayErrorForm)
            {
                return;
            }

            try
            {
                if (Addon.AddonData == null || !Addon.AddonData.ConnectedToUi)
                {
                    new ErrorForm(Addon.AddonData, exception, knownError.SolutionUrl) { TopMost = true }.ShowDialog();
                    return;
                }

                if (exception is SqlErrorException sqlErrorException)
                {
                    SqlErrorForm.OpenForm(sqlErrorException);
                    return;
                }

                // The first button closes the message, the second opens the details.
                if (showDetailedErrorDirectly || !Notification.Prompt("Add-on " + Addon.AddonData.AddonHumanName + " encountered an error: " + exception.Message, "OK", "Details"))
                {
                    InternalErrorForm.OpenForm(Addon.AddonData, exception);
                }
            }
            catch (Exception showException)
            {
                Log.WriteDefaultLogEntry("Could not show error: " + showException, LogEntryType.Error);
            }
        }

        /// <summary>
        /// Checks whether the object type parameter of SBO_SP_TransactionNotification in the company
        /// schema is too short and, after the user agrees (or directly when fixWithoutAsking),
        /// recreates the procedure with the parameter widened. True only when it was fixed.
        /// </summary>
        internal static bool IsErrorDueToHanaStoredProcedureThenFix(bool fixWithoutAsking)
        {
            string definition;
            try
            {
                var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
                var length = dataLayerInstance.GetValueAsInteger("SELECT \"LENGTH\" FROM \"SYS\".\"PROCEDURE_PARAMETERS\" WHERE \"SCHEMA_NAME\" = CURRENT_SCHEMA AND \"PROCEDURE_NAME\" = 'SBO_SP_TRANSACTIONNOTIFICATION' AND \"PARAMETER_NAME\" = 'OBJECT_TYPE'", QueryParsingOptions.NoParsing);
                if (length <= 0 || length >= RequiredObjectTypeLength)
                {
                    return false;
                }

                definition = dataLayerInstance.GetValueAsString("SELECT \"DEFINITION\" FROM \"SYS\".\"PROCEDURES\" WHERE \"SCHEMA_NAME\" = CURRENT_SCHEMA AND \"PROCEDURE_NAME\" = 'SBO_SP_TRANSACTIONNOTIFICATION'", QueryParsingOptions.NoParsing);
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Could not check SBO_SP_TransactionNotification: " + ex, LogEntryType.Warning);
                return false;
            }

            var fixedDefinition = ObjectTypeDeclaration.Replace(definition ?? string.Empty, "${1}" + RequiredObjectTypeLength + ")", 1);
            if (fixedDefinition == definition || string.IsNullOrEmpty(definition))
            {
                return false;
            }

            if (!fixWithoutAsking && !Notification.Prompt("Add-on " + Addon.AddonData.AddonHumanName + " found that the object_type parameter of SBO_SP_TransactionNotification is too short. Attempt an autofix?"))
            {
                return false;
            }

            var instance = DataLayerHelper.GetBestPossibleDataLayerInstance();
            try
            {
                instance.ExecuteCommand("DROP PROCEDURE SBO_SP_TransactionNotification", QueryParsingOptions.NoParsing);
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Could not autofix SBO_SP_TransactionNotification: " + ex, LogEntryType.Error);
                Notification.MessageBox("Auto-fix failed: " + ex.Message);
                return false;
            }

            try
            {
                instance.ExecuteCommand(fixedDefinition, QueryParsingOptions.NoParsing);
            }
            catch (Exception ex)
            {
                // The procedure was dropped, so the original one is put back.
                Log.WriteDefaultLogEntry("Could not autofix SBO_SP_TransactionNotification: " + ex, LogEntryType.Error);
                instance.ExecuteCommand(definition, QueryParsingOptions.NoParsing);
                Notification.MessageBox("Auto-fix failed: " + ex.Message);
                return false;
            }

            Log.WriteDefaultLogEntry("SBO_SP_TransactionNotification object_type widened to " + RequiredObjectTypeLength + " by autofix", LogEntryType.Information);
            Notification.MessageBox("Auto-fix applied. Please retry what you where doing");
            return true;
        }
    }
}
