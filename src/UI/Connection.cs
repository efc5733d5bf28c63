/*
 * Attaches this process to a running client application through the SAPbouiCOM UI API and exposes
 * the resulting Application object to the rest of the code. Connect chooses a connection string,
 * connects the shared SboGuiApi instance, optionally reads an application id from the command
 * line, and then stores the application in SboApplication. Any failure along the way is rethrown
 * as UiConnectionException, with the connection string in its message.
 */
using System;
using SAPbobsCOM;

namespace SBO.UI
{
    public static class Connection
    {
        public const string DeveloperConnectionString = "0030002C0030002C00530041005000420044005F00440061007400650076002C0050004C006F006D0056004900490056";
        /// <summary>
        /// Assigned only on the command-line path. The developer-string path leaves it unchanged,
        /// so an error message then shows whatever an earlier call stored, or nothing.
        /// </summary>
        internal static string ConnectionString;

        /// <summary>
        /// Same as Connect(false): the command-line argument is used first, with the constant as
        /// the fallback.
        /// </summary>
        public static void Connect()
        {
            Connect(false);
        }

        public static void Connect(bool useDeveloperConnectionString)
        {
            try
            {
                if (useDeveloperConnectionString == false)
                {
                    // Element 0 of GetCommandLineArgs is the executable path, so element 1 is the
                    // first real argument. For example, "app.exe X" connects with X, and "app.exe"
                    // alone falls back to the constant.
                    ConnectionString = Environment.GetCommandLineArgs().Length > 1 ? Environment.GetCommandLineArgs()[1] : DeveloperConnectionString;

                    SboGui.Connect(ConnectionString);
                }
                else
                    SboGui.Connect(DeveloperConnectionString);

                //Connect to an existing runningprocess eg. in another client
                int? applicationId = null;
                try
                {
                    // Expects "APPID:<number>" in the third element, with the prefix matched
                    // case-insensitively, so "appid:12" yields 12. Any parse error is swallowed
                    // and leaves applicationId null, so the default application is requested
                    // instead.
                    if (Environment.GetCommandLineArgs().Length > 2)
                    {
                        string arg = Environment.GetCommandLineArgs()[2];
                        if (arg.ToUpperInvariant().StartsWith("APPID:"))
                        {
                            arg = arg.Remove(0, "APPID:".Length);
                            applicationId = Convert.ToInt32(arg);
                        }
                    }
                }
                catch
                { }
            
                if (applicationId != null)
                    SboApplication = SboGui.GetApplication(applicationId.GetValueOrDefault());
                else
                    SboApplication = SboGui.GetApplication();

                // A null application is turned into NoApplicationException, so the outer catch
                // wraps it like any other failure.
                if (SboApplication == null)
                {
                    throw new NoApplicationException();
                }
            }
            catch (Exception e)
            {
                throw new UiConnectionException("Error connecting to UI (" + e.Message + ") [Connection string: " + ConnectionString + "]", e);
            }
        }

        public static SAPbouiCOM.Application SboApplication { get; set; }

        /// <summary>
        /// Created when the type is initialized. Connect and GetAppIdFromProcessId both go through
        /// this one instance.
        /// </summary>
        public static SAPbouiCOM.SboGuiApi SboGui = new SAPbouiCOM.SboGuiApiClass();

        public static int GetAppIdFromProcessId(int processId)
        {
            return SboGui.GetAppIdFromProcessId(processId);
        }
    }
}
