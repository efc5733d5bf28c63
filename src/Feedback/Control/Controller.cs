/*
 * Gathers usage statistics and error reports about the running add-on, turns each into an XML
 * document, encrypts it to a hex string and hands it to an external SendFeedback.exe through a
 * temporary file. CacheData must run first: it snapshots the installation number and builds the
 * customer, user and database controllers, and SendData silently returns while any of them is
 * missing. SendData adds the modules reported by each add-on module through a fresh
 * ModuleController, whereas SendErrorData builds a flat error element from cached startup
 * information. Error reports depend on a marker file that CreateOrRemoveErrorFeedbackOption
 * creates or deletes according to the feedback configuration.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using Customer = SBO.Feedback.Model.Customer;
using Database = SBO.Feedback.Model.Database;

namespace SBO.Feedback.Control
{
    public static class Controller
    {
        /// <summary>
        /// Marker file in the user cached data folder; its presence is the switch that lets
        /// SendErrorData send anything.
        /// </summary>
        private const string SendErrorFeedbackTxtFile = "SendErrorFeedback.txt";

        #region -- Constants

        /// <summary>
        /// Element names of the statistics document; the root is feedback and the values below
        /// become its direct children.
        /// </summary>
        private const string FeedbackRoot = "feedback";

        private const string InstallationNumber = "installationNumber";

        // AddonData
        private const string ProductId = "productId";
        private const string ProductName = "productName";
        private const string AddonVersion = "addonVersion";

        /// <summary>
        /// Both duration elements carry seconds as text; the collection duration is written as the
        /// last child.
        /// </summary>
        private const string LastStartupDurationSecs = "lastStartupDurationSecs";
        private const string StatsCollectionDurationSecs = "statsCollectionDurationSecs";
        /// <summary>
        /// Holds the module list of the latest SendData call; each call replaces it with a new,
        /// empty instance, so modules added through AddFeedbackModule land in the instance that
        /// call created.
        /// </summary>
        private static ModuleController _moduleController;

        #endregion

        #region -- Caching

        // cache data of DB and UI that must not change during a session
        // could be stored as static fields since wo do not have to store
        // a special status for the actual company connection

        private static string _installationNumber;
        /// <summary>
        /// Set by CacheData; each controller reads its data once in its constructor, so the XML
        /// reflects the state at caching time, not at sending time.
        /// </summary>
        private static CustomerController _customerController;
        private static UserController _userController;
        private static DatabaseController _databaseController;

        #endregion

        #region -- Datacollection

        /// <summary>
        /// Send anonymous statistic data about the usage of the addon to a webservice
        /// </summary>
        internal static void SendData(string lastStartupDurationSecs, AddonModules addonModules)
        {
            // Every failure, including one from encryption, temp file creation or the process
            // start, is logged by the catch below and nothing is sent.
            try
            {
                // if the product has not asked the user for usage of statistics
                // the statistic
                if (!FeedbackController.GetConfiguration().UseFeedbackSystem)
                    return;

                // if the basic parameters of the client company could not be gathered
                // abort any further execution because the minimum data set is not available
                if (string.IsNullOrWhiteSpace(_installationNumber)
                    || _customerController == null || _userController == null || _databaseController == null)
                    return;

                // Started after the early returns, so it times the building of the XML including
                // module collection, but not encryption or sending.
                var statsCollectionDurationSecs = Stopwatch.StartNew();

                var doc = new XDocument();
                var root = new XElement(FeedbackRoot);

                root.Add(new XElement(InstallationNumber, _installationNumber));

                // Product identification
                root.Add(new XElement(ProductId, Addon.AddonData.ProductIdentifier));
                root.Add(new XElement(ProductName, Addon.AddonData.AddonHumanName));
                root.Add(new XElement(AddonVersion, Addon.CachedStartupInformation.AddonVersion));
                
                // Written exactly as received; the caller decides its format.
                root.Add(new XElement(LastStartupDurationSecs, lastStartupDurationSecs));

                // Resulting child order: installation number, product data, startup duration,
                // customer, user, database, modules and finally the collection duration.
                root.Add(_customerController.GetAsXElement());
                root.Add(_userController.GetAsXElement());
                root.Add(_databaseController.GetAsXElement());

                _moduleController = new ModuleController();

                // add all custom modules of the hosting application
                for (var i = 0; i < addonModules.Count; i++)
                {
                    var addonModule = addonModules[i];
                    // Each module's report is taken in its own try so that one failing module is
                    // logged and the rest are still collected; a null report is skipped.
                    try
                    {
                        var feedbackModule = addonModule.ReportFeedback();
                        if (feedbackModule != null)
                            _moduleController.AddModule(feedbackModule);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteDefaultLogEntry($"Error collecting feedback from module: {addonModule.ModuleProductIdentifier} : {ex}");
                    }
                }

                root.Add(_moduleController.GetAsXElement());

                // Format N with the invariant culture gives two decimals and group separators,
                // e.g. 1.5 seconds becomes 1.50 and 1234.5 becomes 1,234.50.
                var statsCollectionDurationSecsString =
                    statsCollectionDurationSecs.Elapsed.TotalSeconds.ToString("N", CultureInfo.InvariantCulture);

                // finally as the last information add the time that is needed to collect
                // all statistic information (for development purpose)
                root.Add(new XElement(StatsCollectionDurationSecs, statsCollectionDurationSecsString));

                doc.Add(root);

                // encrypt data
                var encrypted = Encryption.Encrypt(doc.ToString());

                // generate temp file
                var tempFileName = Path.GetTempFileName();

                // Path.GetTempFileName has already created an empty file at this path;
                // SendFeedback overwrites it with the encrypted text.
                SendFeedback(encrypted, tempFileName);
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry($"Error sending feedback {ex}");
            }
        }

        /// <summary>
        /// send error to webservice
        /// </summary>
        public static void SendErrorData(Exception ex)
        {
            // Any failure here, a null ex included, is swallowed so that reporting an error never
            // raises another exception.
            try
            {
                // Error reports are opt-in through the marker file maintained by
                // CreateOrRemoveErrorFeedbackOption.
                if (!File.Exists(Addon.AddonData.GetUserCachedDataFolder() + "\\" + SendErrorFeedbackTxtFile))
                    return;

                // While any sender process is still running, this error is dropped rather than
                // queued.
                if (ProcessController.GetNumberofProcessesRunning("SENDFEEDBACK.EXE") > 0)
                    return;

                var errorRoot = new XElement(ErrorRoot);
                
                // Local time, which XElement writes in xs:dateTime form.
                errorRoot.Add(new XElement(ErrorDatetime, DateTime.Now));
                errorRoot.Add(new XElement(ErrorMessage, ex.Message));
                errorRoot.Add(new XElement(ErrorStacktrace, ex.StackTrace));
                errorRoot.Add(new XElement(ErrorAddon, Addon.AddonData.ProductIdentifier));
                errorRoot.Add(new XElement(ErrorConnectedtodi, Addon.AddonData.ConnectedToDi ? "Y": "N"));
                errorRoot.Add(new XElement(ErrorConnectedtoui, Addon.AddonData.ConnectedToUi ? "Y" : "N"));
                errorRoot.Add(new XElement(ErrorAddonversion, Addon.CachedStartupInformation.AddonVersion));
                errorRoot.Add(new XElement(ErrorDatabasename, Addon.CachedStartupInformation.Database));
                errorRoot.Add(new XElement(ErrorInstallationnumber, Addon.CachedStartupInformation.InstallationId));
                errorRoot.Add(new XElement(ErrorLocalization, Addon.CachedStartupInformation.Localization));
                errorRoot.Add(new XElement(ErrorSapversionmajor, Addon.CachedStartupInformation.SapVersionMajor.ToString()));
                errorRoot.Add(new XElement(ErrorSapversionraw, Addon.CachedStartupInformation.SapVersionRaw.ToString()));
                errorRoot.Add(new XElement(ErrorUser, Addon.CachedStartupInformation.UserName));
                // The category is always Unknown for reports built here.
                errorRoot.Add(new XElement(ErrorCategory, "Unknown"));

                var doc = new XDocument();
                doc.Add(errorRoot);

                // encrypt data
                var encrypted = Encryption.Encrypt(doc.ToString());

                // generate temp file
                var tempFileName = Path.GetTempFileName();

                SendFeedback(encrypted, tempFileName);
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Element names of the error document; unlike the statistics document these sit directly
        /// under a single error root with no nested groups.
        /// </summary>
        private const string ErrorRoot = "error";
        private const string ErrorDatetime = "dateTime";
        private const string ErrorMessage = "message";
        private const string ErrorStacktrace = "stackTrace";
        private const string ErrorAddon = "addon";
        private const string ErrorConnectedtodi = "connectedToDi";
        private const string ErrorConnectedtoui = "connectedToUi";
        private const string ErrorAddonversion = "addonVersion";
        private const string ErrorDatabasename = "databaseName";
        private const string ErrorLocalization = "localization";
        private const string ErrorInstallationnumber = "installationNumber";
        private const string ErrorSapversionmajor = "sapVersionMajor";
        private const string ErrorSapversionraw = "sapVersionRaw";
        private const string ErrorUser = "user";
        private const string ErrorCategory = "category";

        /// <summary>
        /// Passes four quoted arguments in this order: the temp file path, the UseProxy flag, the
        /// proxy address or NO_PROXY_SET when it is null or empty, and the proxy port.
        /// </summary>
        private static void SendFeedback(string encrypted, string tempFileNameAndPath)
        {
            var parameter = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\"",
              tempFileNameAndPath, 
              Enviroment.ClientConfiguration.CurrentConfiguration.UseProxy,
              string.IsNullOrEmpty(Enviroment.ClientConfiguration.CurrentConfiguration.ProxyAddress)
                  ? "NO_PROXY_SET"
                  : Enviroment.ClientConfiguration.CurrentConfiguration.ProxyAddress,
              Enviroment.ClientConfiguration.CurrentConfiguration.ProxyPort);

            // The file is written and closed before the process starts, since the sender gets only
            // the path; WriteLine adds a line break after the hex text.
            var writer = new StreamWriter(tempFileNameAndPath);
            writer.WriteLine(encrypted);
            writer.Close();

            // Process.Start returns without waiting, so the caller never learns whether sending
            // succeeded.
            Process.Start(Addon.AddonData.GetAddonResourceFolder() + "\\" + "SendFeedback.exe", parameter);
        }

        #endregion

        #region -- Cache Data

        /// <summary>
        /// Must run before SendData. Controllers are built in the order database, customer, user;
        /// if one constructor throws, the later fields keep their previous value (null on the first
        /// call) and the error is only logged.
        /// </summary>
        internal static void CacheData()
        {
            try
            {
                _installationNumber = Addon.CachedStartupInformation.InstallationId;

                _databaseController = new DatabaseController();
                _customerController = new CustomerController();
                _userController = new UserController();
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry($"Error collecting cached data {ex}");
            }
        }

        #endregion

        #region -- ModulesController

        /// <summary>
        /// Adds to the ModuleController created by the most recent SendData call.
        /// </summary>
        public static void AddFeedbackModule(SBO.Feedback.Control.FeedbackModule feedbackModule)
        {
            _moduleController.AddModule(feedbackModule);
        }

        #endregion
        /// <summary>
        /// Keeps the marker file in step with the feedback configuration: creates an empty file
        /// when feedback is enabled and deletes it otherwise; File.Delete does nothing when the
        /// file is absent, and any other failure is ignored.
        /// </summary>
        internal static void CreateOrRemoveErrorFeedbackOption(AddonData addonData)
        {
            try
            {
                var file = addonData.GetUserCachedDataFolder() + "\\" + SendErrorFeedbackTxtFile;

                if (FeedbackController.GetConfiguration().UseFeedbackSystem)
                {
                    if (!File.Exists(file))
                    {
                        // File.Create returns an open stream; closing it at once releases the file
                        // so later existence checks and deletes are not blocked by this handle.
                        var fstream = File.Create(file);
                        fstream.Close();
                        fstream.Dispose();
                    }
                }
                else
                {
                    File.Delete(file);
                }

               
            }
            catch
            {
                
            }
        }
    }
}
