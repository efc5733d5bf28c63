/*
 * Routes a menu event with UID 275 from an add-on form to that form's help handler, then opens a
 * help file with hh.exe unless the handler cleared BubbleEvent. Browser-access sessions and system
 * forms are ignored. Only the before-action phase is handled, so a launched file can cancel the
 * event. The file name is the module's override or the add-on default, tried as given and then in
 * the add-on documentation folder.
 */
using System;
using System.IO;
using SBO.AddonLogic.Model;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;

namespace SBO.AddonLogic.Control
{
    public static class HelpController
    {
        #region Private Members

        private const string ChmHelpExecuteable = "hh.exe";
        private const string ChmPageSeperator = "::/";
        private const string PageEndingConst = ".html";

        #endregion

        #region Internal Methods

        /// <summary>
        /// For ModuleFormAdapterEx forms, the active form itself supplies both the form type and
        /// the help handler.
        /// </summary>
        internal static void ProcessHelpEventModuleFormAdapterEx(B1MenuEvent pVal,
            ModuleAdapter moduleAdapter, ModuleFormAdapterEx activeForm)
        {
            if (Addon.IsBrowserAccess())
                return;

            switch (pVal.MenuUID)
            {
                case "275":
                    {
                        if (activeForm.IsSystem)
                            return;

                        if (pVal.BeforeAction) // fire only before action
                        {
                            var helpEventArgs = new HelpEventArgs(true, activeForm.FormType);

                            activeForm.ShowHelp(helpEventArgs);

                            ActivateContextSensitiveHelp(pVal, moduleAdapter, helpEventArgs);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Help goes to expectedForm only when its DefinedFormType equals the event form's TypeEx;
        /// otherwise nothing happens.
        /// </summary>
        internal static void ProcessHelpEventModuleFormAdapter(B1MenuEvent pVal,
            ModuleAdapter moduleAdapter, ModuleFormAdapter expectedForm,
            B1Form eventForm)
        {
            if (Addon.IsBrowserAccess())
                return;

            switch (pVal.MenuUID)
            {
                case "275":
                    {
                        if (eventForm.IsSystem)
                            return;

                        if (pVal.BeforeAction)
                            // Fire only before action because we will decide if the action should be fired or not
                        {
                            if (expectedForm != null &&
                                expectedForm.DefinedFormType == eventForm.TypeEx)
                            {
                                var helpEventArgs = new HelpEventArgs(true, eventForm.TypeEx);

                                expectedForm.ShowHelp(eventForm, helpEventArgs);

                                ActivateContextSensitiveHelp(pVal, moduleAdapter, helpEventArgs);
                            }
                        }
                    }
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets pVal.BubbleEvent to false only when the handler left BubbleEvent true and a help
        /// file was launched. Any exception is logged and shown on the status bar instead of
        /// propagating into the event.
        /// </summary>
        private static void ActivateContextSensitiveHelp(B1MenuEvent pVal, ModuleAdapter moduleAdapter,
            HelpEventArgs helpEventArgs)
        {
            try
            {
                if (helpEventArgs.BubbleEvent && LaunchHelpFileIfRequired(moduleAdapter, helpEventArgs))
                {
                    pVal.BubbleEvent = false;
                }
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry("Error during help activation: " + e);

                Notification.StatusbarError("Could not show F1 help: " + e.Message);
            }
        }

        #endregion

        #region Helper Methods

        internal static bool LaunchHelpFileIfRequired(IModule moduleAdapter,
            HelpEventArgs helpEventArgs)
        {
            var helpFileName = Addon.AddonData.HelpFileName;

            // A non-blank module override replaces the add-on's help file name.
            if (!string.IsNullOrWhiteSpace(moduleAdapter.OverwrittenHelpFileName))
            {
                helpFileName = moduleAdapter.OverwrittenHelpFileName;
            }

            return LaunchManually(helpEventArgs, helpFileName);
        }

        /// <summary>
        /// Returns true only when a help file was found and launched; blank names and missing files
        /// give false. Example: name Guide.chm with TopicId Orders runs hh.exe with the
        /// documentation folder path, then Guide.chm::/Orders.html.
        /// </summary>
        public static bool LaunchManually(HelpEventArgs helpEventArgs, string helpFileName)
        {
            if (!string.IsNullOrWhiteSpace(helpFileName))
            {
                string fullName;

                // An existing path, absolute or relative to the working directory, is used as it
                // is; otherwise the name is taken as relative to the documentation folder.
                if (File.Exists(helpFileName))
                {
                    fullName = helpFileName;
                }
                else
                {
                    fullName = Addon.AddonData.GetAddonDocumentationFolder() + "\\" + helpFileName;
                }

                if (File.Exists(fullName))
                {
                    if (!string.IsNullOrWhiteSpace(helpEventArgs.TopicId))
                    {
                        ExternalLauncher.Run(ChmHelpExecuteable,
                            fullName + ChmPageSeperator + helpEventArgs.TopicId + PageEndingConst);
                    }
                    else
                    {
                        ExternalLauncher.Run(ChmHelpExecuteable, fullName);
                    }
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
