/*
 * Drives the whole life of a SAP Business One add-on process. Start connects to the UI API and
 * then to the DI API, either at once or later on a background task. It creates the shared
 * user-defined tables and fields and those of every registered module, builds menus, event filters
 * and help buttons, and then runs the Windows Forms message loop unless ScriptingMode is set.
 * After startup, client events reach the Event* handlers. Each handler passes the event first to
 * the attribute-registered form adapters and then to each module in AddonModules order, and stops
 * calling modules once one clears BubbleEvent. When DoValidSystemCheck is set, modules are called
 * only while License is valid. License starts as a temporary placeholder that a background worker
 * and a five-minute timer replace. Shutdown, company change, a vanished parent process and
 * unhandled exceptions all end in Environment.Exit, and most connection facts sit in static fields
 * that are read lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Control.CopySystemInformation;
using SBO.AddonLogic.Function;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.AddonLogic.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DataAccess.DI;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.HostedForm.Control;
using SBO.UI.XmlMenu;
using SBO.UI.XmlMenu.Controller;
using SBOLicense;
using SBOLicense.Model;
using Task = System.Threading.Tasks.Task;
namespace SBO.AddonLogic
{
	public abstract partial class Addon
	{
		/// <summary>
		/// Placed between the installation id and the system id to build the customer identifier
		/// that LicenseSystemCheck sends to the license server, so "123" and "456" become
		/// "123_BOY_456".
		/// </summary>
		public const string LicenseKeySeperator = "_BOY_";

		/// <summary>
		/// Shared line-search helper; SetupEventFilter lets it add its filter entries, and
		/// EventItem hands it every item event after the modules have run.
		/// </summary>
		private static readonly LineSearch LineSearch = new LineSearch();
		/// <summary>
		/// Runs LicenseCheckDoWork off the UI thread. Its DoWork and RunWorkerCompleted handlers
		/// are attached only once, in Start, and DoASecondLicenseCheck reruns this same instance.
		/// RunWorkerAsync throws if the worker is still busy.
		/// </summary>
		private static readonly System.ComponentModel.BackgroundWorker LicenseBackgroundWorker = new System.ComponentModel.BackgroundWorker();
		/// <summary>
		/// Holds the syntax information found for the last right-clicked item in AddCopySystem, in
		/// its LastPressed property, for use when a copy entry is later chosen.
		/// </summary>
		private static readonly DynamicSyntaxInformationController DynamicSyntaxInformationController = new DynamicSyntaxInformationController();
		/// <summary>
		/// Keeps the DocEntry read from the last right-clicked form, which AddCopySystem stores in
		/// LastPressedDocEntry.
		/// </summary>
		private static readonly DocEntryController DocEntryController = new DocEntryController();
		/// <summary>
		/// The assembly that contains Addon; every ...ForSboFunctions dispatcher on
		/// ModuleFormAdapterExFormController receives it together with the event.
		/// </summary>
		private static readonly System.Reflection.Assembly SboFunctionAssembly = typeof(Addon).Assembly;
		/// <summary>
		/// Set once in Start. Every setup step, shutdown step and event handler walks this list by
		/// index in its stored order, so an earlier module sees each event first and can stop later
		/// modules by clearing BubbleEvent.
		/// </summary>
		internal static AddonModules AddonModules { get; set; }
		/// <summary>
		/// Set to true by the after-action of the "BOY_UI_TESTER_MODE_" + product id menu item in
		/// EventMenu; nothing here sets it back to false.
		/// </summary>
		public static bool IsInUiTesterMode { get; set; }
		/// <summary>
		/// When true, SetupTables, SetupFields and SetupMenuItemsHelp add the server-component
		/// check-in table, its fields and its log menu entry. It must be set before Start, because
		/// metadata and menus are built during Start.
		/// </summary>
		public static bool AddServerComponentCheckinFeature { get; set; }
		/// <summary>
		/// Set to true by LazyConnectDiApi when its task opens the DI connection itself rather than
		/// finding one already open.
		/// </summary>
		public static bool FeedbackUsedLazyDiApiConnection { get; set; }
		/// <summary>
		/// Counts how often each help button was opened, keyed as form type, "-", button uid. Start
		/// creates the dictionary and TriggerHelpButton fills it.
		/// </summary>
		public static Dictionary<string, int> MiniHelpCount { get; set; }
        /// <summary>
        /// When true at the end of Start, the feedback form is opened straight after the ready
        /// message.
        /// </summary>
        public static bool ShowPaticipateFeedbackForm { get; set; }

        /// <summary>
        /// Passing -1 for both sizes asks Windows to trim the process working set; only
        /// MemoryCleanerTimerElapsed calls it.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
		private static extern int SetProcessWorkingSetSize(IntPtr process,
			int minimumWorkingSetSize, int maximumWorkingSetSize);
		/// <summary>
		/// Records why the add-on is about to stop. The Exit menu, the OK button of the Choose
		/// Company form and the Stop button of the Add-on Manager each set it before the client
		/// sends its shutdown app event. ReactToShutdown reads it to decide whether to remove
		/// menus, what to pass to each module's EventShutdown and how to exit.
		/// </summary>
		private static ShutdownType _shutdownType;
		/// <summary>
		/// Keeps a reference to the thread that runs Finish, which ends the process shortly after a
		/// shutdown handler returns.
		/// </summary>
		private static System.Threading.Thread _shutdownThread;
		/// <summary>
		/// This and the later _current* string fields cache the matching Current* property. An
		/// empty string counts as not yet read, so an empty answer from the API is fetched again on
		/// every access.
		/// </summary>
		private static string _currentUsername;
		private static string _currentDatabaseName;
		private static SAPbobsCOM.BoDataServerTypes _currentDatabaseType;
		/// <summary>
		/// Null until IsBrowserAccess first runs; after that it holds the answer, including a false
		/// that came from a failure.
		/// </summary>
		private static bool? _isBrowserAccessCache;
		/// <summary>
		/// Created only by StartMemoryCleaner, and only when MemoryRefreshInterval is above zero.
		/// </summary>
		private static System.Timers.Timer _memoryCleanerTimer;
		/// <summary>
		/// Created by StartProcessMonitor; StopProcessMonitorTimer stops it before shutdown so it
		/// cannot exit the process part-way through the clean-up.
		/// </summary>
		private static System.Timers.Timer _processMonitorTimer;
		/// <summary>
		/// Startup duration in seconds, already formatted with two decimals; passed to the feedback
		/// sender on shutdown and on company change.
		/// </summary>
		private static string _startupTime;
		/// <summary>
		/// Set only by ConnectToUi's fourth attempt. Start then runs
		/// CheckIfUiDeveloperConnectionStringConnectAndKillProcessIfAddonIsMandatory when
		/// SingleSignOn is on.
		/// </summary>
		private static bool _uiConnectionWasMadeViaDeveloperConnectionString;
		/// <summary>
		/// True once _currentDatabaseType holds a real value. The CurrentDatabaseType setter sets
		/// it as well, which lets background metadata mode fix the type before any DI connection
		/// exists.
		/// </summary>
		internal static bool CurrentDatabaseTypeSet;
		private static string _currentCompanyName;
		private static string _currenctDatabaseLocalization;
		private static string _currentServerName;
		private static string _currentInstallationId;
		private static string _currentSystemId;
		/// <summary>
		/// Null until CurrentSkinStyle is first read; BoSkinStyle is an enum, so null is the only
		/// "not read" marker.
		/// </summary>
		private static BoSkinStyle? _currentSkinStyle;

		internal static DateTime AddonStartTime => _addonStartTime;

		/// <summary>
		/// Raised with a null argument only when the license worker ends without an exception.
		/// LicenseSystemCheck catches its own errors, so the event also fires after a failed check.
		/// </summary>
		public static event LicenseCheckCompleteDelegate LicenseCheckCompleted;
		private static void InvokeLicenseCheckCompleted()
		{
			LicenseCheckCompleted?.Invoke(null);
		}
		/// <summary>
		/// Set at the start of Start and required by almost every member below; reading it before
		/// Start gives null.
		/// </summary>
		public static AddonData AddonData { get; private set; }
		/// <summary>
		/// Set from metadataChanges once the startup metadata steps finish, so it is true when this
		/// start created or changed tables, fields, keys or UDOs.
		/// </summary>
		public static bool RequiresRestart { get; set; }
		private static bool CacheWasPurgedDuringStartup { get; set; }
		/// <summary>
		/// Short language code chosen by SetupLanguage, such as "DK" or "PT-BR"; an unlisted client
		/// language gives "UK".
		/// </summary>
		public static string LanguageIdentifier { get; private set; }
		/// <summary>
		/// Every event handler reads its Status to decide whether modules get the event. Start sets
		/// it to a temporary or a not-valid license, and LicenseSystemCheck,
		/// SecondaryCheckOfLicense and DoASecondLicenseCheck replace it later.
		/// </summary>
		public static SBOLicense.License License { get; private set; }
		/// <summary>
		/// Interval in seconds for the memory cleaner. Start sets it to 10 before any module setup
		/// runs, and StartMemoryCleaner reads it later; a value of zero or less starts no timer.
		/// </summary>
		public static int MemoryRefreshInterval { get; set; }
		/// <summary>
		/// Set to true in SetupEventFilter when any merged filter asks for progress bar events.
		/// Once true it stays true, because the merge only ever raises it.
		/// </summary>
		public static bool CatchProgressbarEvent { get; set; }
		/// <summary>
		/// Same merge rule as CatchProgressbarEvent, for status bar events.
		/// </summary>
		public static bool CatchStatusbarEvent { get; set; }
		/// <summary>
		/// Stays null when CacheStartupInformation throws. Each write in CacheDiStartupInformation
		/// sits in its own try block, so a null here does not stop startup.
		/// </summary>
		public static Model.CachedStartupInformation CachedStartupInformation { get; private set; }
		/// <summary>
		/// Id of the parent process; -1 when it could not be found, which turns the process monitor
		/// off.
		/// </summary>
		internal static int ParentProcessId { get; set; }
		/// <summary>
		/// English until SetupLanguage reads the client's language; if that read fails it stays
		/// English.
		/// </summary>
		public static BoLanguages CurrentRunningLanguage { get; set; }

        /// <summary>
        /// Prefers the UI API once AddonData is set and a UI application exists, and otherwise asks
        /// the DI connection. The value is cached only when it is non-empty, so an empty answer
        /// makes the next read ask again.
        /// </summary>
        public static string CurrentUsername
        {
            get
            {
                if (string.IsNullOrEmpty(_currentUsername))
                {
                    if (AddonData != null && UI.Connection.SboApplication != null)
                    {
                        // We can always get this value from UI API 
                        _currentUsername = UI.Connection.SboApplication.Company.UserName;
                    }
                    else
                    {
                        // No UI Api so try to get it from DI-API
                        _currentUsername = DI.Connection.GetUserName();
                    }


                }
                return _currentUsername;
            }
        }
		/// <summary>
		/// Read from the UI API's company on first use, so it needs a UI connection; an empty name
		/// is read again on each access.
		/// </summary>
		public static string CurrentDatabaseName => string.IsNullOrEmpty(_currentDatabaseName) ? _currentDatabaseName = UI.Connection.SboApplication.Company.DatabaseName : _currentDatabaseName;

        /// <summary>
        /// Works out the database server type in up to three stages and caches the first answer.
        /// First stage: a DI connection, also used when AddonData is still null. Second stage, in
        /// lazy DI mode: the login info last saved for this server and database. Last stage: the DI
        /// company anyway. Example: with lazy mode on and DI not yet connected, saved info answers
        /// without touching DI; with no saved info, the last stage reads DI.Connection.SboCompany.
        /// </summary>
        public static BoDataServerTypes CurrentDatabaseType
        {
            get
            {
                if (!CurrentDatabaseTypeSet)
                {
                    // Check if we have DI-API connection
                    if (AddonData == null || AddonData.ConnectedToDi)
                    {
                        // Yes we do have a DI-API connection so get it from that
                        _currentDatabaseType = DI.Connection.SboCompany.DbServerType;
                        CurrentDatabaseTypeSet = true;
                    }
                }

                if (LazyDiApiConnection && UI.Connection.SboApplication != null && !CurrentDatabaseTypeSet)
                {
                    // No we do not have DI-API connection yet. We have UI-API connection but we only allow to ask for data from UI-Api in this case!
                    SAPbouiCOM.Company sapCompany = UI.Connection.SboApplication.Company;
                    string serverName = sapCompany.ServerName;
                    string databaseName = sapCompany.DatabaseName;

                    // The saved login info is looked up by the server name and database name that
                    // the UI API reports for the current company.
                    var lastKnownDatabaseLoginInfoController = new LastKnownDatabaseLoginInfoController();
                    var lastKnownDatabaseLoginInfo = lastKnownDatabaseLoginInfoController.GetLastKnownDatabaseLoginInfo(serverName, databaseName);
                    if (lastKnownDatabaseLoginInfo != null)
                    {
                        _currentDatabaseType = lastKnownDatabaseLoginInfo.DataServerType;
                        CurrentDatabaseTypeSet = true;
                    }
                }

                if (!CurrentDatabaseTypeSet)
                {
                    // No - we still don't have it. Best we can do is get it from DI-API (even it is considered offline access)
                    _currentDatabaseType = DI.Connection.SboCompany.DbServerType;
                    CurrentDatabaseTypeSet = true;
                }

                return _currentDatabaseType;
            }
            // Marks the type as known, so the getter no longer contacts DI or the saved login
            // info. CreateMetadataInBackgroundIfRequired uses it to set the type from the
            // command-line parameters before it connects.
            internal set
            {
                CurrentDatabaseTypeSet = true;
                _currentDatabaseType = value;
            }
        }

        /// <summary>
        /// True when the database server type is HANA.
        /// </summary>
        public static bool IsHanaConnection => CurrentDatabaseType == BoDataServerTypes.dst_HANADB;

        /// <summary>
        /// Reads ClientType by reflection on the runtime type of the UI application object. A
        /// missing property or any exception counts as not a browser. The first answer is cached
        /// for the rest of the process. The attribute lets the catch receive corrupted-state
        /// exceptions from the COM call on .NET Framework.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		public static bool IsBrowserAccess()
		{
			if (_isBrowserAccessCache.HasValue)
			{
				return _isBrowserAccessCache.Value;
			}

			try
			{
				var clientTypeProperty = UI.Connection.SboApplication.GetType().GetProperty("ClientType");
				if (clientTypeProperty != null)
				{
					// The enum value is compared by its name, so only a ClientType whose text is
					// exactly "ct_Browser" counts as browser access.
					bool isBrowser = (clientTypeProperty.
						GetValue(UI.Connection.SboApplication, System.Reflection.BindingFlags.GetProperty, null, null, null).ToString() == "ct_Browser");
					_isBrowserAccessCache = isBrowser;
					return isBrowser;
				}
				// When the runtime type has no ClientType property at all, the client is treated
				// as not a browser.
				_isBrowserAccessCache = false;
				return false;
			}
			catch (Exception)
			{
				_isBrowserAccessCache = false;
				return false;
			}
		}

		/// <summary>
		/// Runs the whole startup on the calling thread. Unless ScriptingMode is set, it returns
		/// only after the message loop ends. In a normal install the data folders and the event log
		/// are set up before the UI connection; in a hosted one they come after it. The main menu
		/// is frozen while menus and metadata are built. Metadata comes before data and the upgrade
		/// step, and client event handlers are attached only after filters, help buttons and
		/// post-startup hooks exist. Any exception skips the remaining steps, goes to ShowError and
		/// turns metadata auto-refresh back on.
		/// </summary>
		public static void Start(AddonData addonData, AddonModules addonModules)
		{
			try
			{
                // Start time exposed through AddonStartTime; the separate stopwatch created below
                // measures the startup duration that is logged.
                _addonStartTime = DateTime.Now;

                MiniHelpCount = new Dictionary<string, int>();

				// Default language is English. When connected we get the actually language
				CurrentRunningLanguage = BoLanguages.ln_English;

				// In scripting mode no WinForms thread-exception handler is installed, and no
				// message loop is run at the end.
				if (!ScriptingMode)
				{
					// Register the Exception handler for sbogui events
					System.Windows.Forms.Application.ThreadException += ApplicationThreadException;
					// CatchException sends UI-thread exceptions to ApplicationThreadException
					// instead of the default dialog; that handler reports the error and exits.
					// Windows Forms accepts this call only before the first control is created.
					System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
				}

				// Register Exception handler for non sbogui events
				AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
				AssemblyRedirectForCrystalLoad.SetupResolver();
                // Catch odd exceptions with no where to go
                System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, args) =>
                {
                    try { Log.WriteDefaultLogEntry("Unhandled exception in task. Exception: " + args.Exception); }
                    catch { }
                };

                // 10 seconds; modules may change it during their setup calls, before
                // StartMemoryCleaner reads it.
                MemoryRefreshInterval = 10;
				RequiresRestart = false;

				AddonData = addonData;
				AddonModules = addonModules;

				// The elapsed time becomes the startup duration that is logged and later sent with
				// feedback.
				var addonStopwatch = System.Diagnostics.Stopwatch.StartNew();

				#region Setup Data Directories required, and check if upgrade requred (and make backup)

				// Built before any SAP connection. In hosted mode its user and ProgramData roots
				// are replaced once the UI API has provided the hosted folders.
				var folderController = new FolderController(addonData);

				var elderixPlatformController = new B1SapHostedController();

				// Chooses which of the two setup branches below runs. The hosted branch checks
				// this answer again against the UI API's IsHostedEnvironment and stops startup
				// when the two disagree.
				IsB1SapHostedEnvironment = elderixPlatformController.IsB1SapHostedEnvironment();

				// In the normal branch the event log and profiling start before the UI connection,
				// so problems while connecting already reach the log.
				if (!IsB1SapHostedEnvironment) // Normal access
				{
					InitializeDefaultEventlog(addonData);
					DetermineIfWeShouldStartProfiling();
					CacheWasPurgedDuringStartup = folderController.ValidateCachedData();

					CreateProgramDataFolder(folderController);
					// When the process was started for background metadata creation, this call
					// does the whole job and ends the process, so nothing after it runs in that
					// mode.
					CreateMetadataInBackgroundIfRequired();
					ConnectToUi();
				}
				else // Cloud Access
				{
					ConnectToUi(); // can't access any cointanret paths before we get UI API conencted!
					SAPbouiCOM.Application sapApplication = UI.Connection.SboApplication;
					// A hosted configuration that the UI API does not confirm is fatal; the
					// exception thrown below goes to Start's catch.
					if (sapApplication.IsHostedEnvironment)
					{
						SAPbouiCOM.Company sapCompany = sapApplication.Company;
						string userStorageFolder = sapCompany.GetUserStorage();
						string sharedFolder = sapCompany.GetExtensionSharedFolderPathEx(UI.Connection.ConnectionString);
						// After this, every folder lookup through FolderController resolves inside
						// the hosted user storage and shared extension folder instead of the local
						// defaults.
						folderController.OverwriteUserAndProgramDataFoldersWithHostedEnviromentRootFolders(userStorageFolder, sharedFolder);
						InitializeDefaultEventlog(addonData);
						// In this branch ConnectToUi skipped its own UI log entry because the log
						// did not exist yet, so it is written here once InitializeDefaultEventlog
						// has run.
						UpdateDefaultEventLogWithUiInfo();
						DetermineIfWeShouldStartProfiling();
						CacheWasPurgedDuringStartup = folderController.ValidateCachedData();
						CreateProgramDataFolder(folderController);
					}
					else
					{
						throw new Exception("Add-on " + addonData.AddonHumanName + " can't start since the system was configured with CCC Environment Variables but UI-API reported back it is not a hosted environment");
					}
				}
				#endregion Setup Data Directories required, and check if upgrade requred (and make backup)

				// Check if any user file options is active
				if (new FileOptionController(FileType.ExtendedLogStartup).IsFilePresent(FileLocation.AddOnFolder))
				{
					UI.Notification.StatusbarError("NB: Addon: " + AddonData.AddonHumanName + " have extended startup logging activated. While this is good for troubleshooting it is recommended that it is turned off again once issue have been resolved as extended logging degrade performance");
				}
				if (new FileOptionController(FileType.ExtendedLogBusinessLogic).IsFilePresent(FileLocation.AddOnFolder))
				{
					UI.Notification.StatusbarError("NB: Addon: " + AddonData.AddonHumanName + " have extended businesslogic logging activated. While this is good for troubleshooting it is recommended that it is turned off again once issue have been resolved as extended logging degrade performance");
				}



				#region Gather Information whaere document can be found as they could be on a remote UNC path not well suted for input caching (speed)

				// Check parent process ID
				try
				{
					Log.WriteExtendedDefaultLogEntry("Get ParentProcessId In Startup Logic", ExtendedLogCategory.Startup);
					// StartProcessMonitor uses this id later; when the lookup fails, -1 is stored
					// below and the monitor is not started.
					ParentProcessId = Control.ParentProcessController.ParentProcessUtilities.GetParentProcess();
				}
				catch (Exception ex)
				{

					Log.WriteExtendedDefaultLogEntry("Get ParentProcessId - Failed: " + ex, ExtendedLogCategory.Startup);
					ParentProcessId = -1;
				}

				// Cache info
				try
				{
					// Stored for later steps. On failure the property stays null, and the writes
					// in CacheDiStartupInformation are each guarded by their own try.
					CachedStartupInformation = CachedStartupInformationController.CacheStartupInformation();
				}
				catch (Exception ex)
				{
					Log.WriteExtendedDefaultLogEntry("CacheStartupInformation - Failed: " + ex, ExtendedLogCategory.Startup);
				}
				#endregion Gather Information whaere document can be found as they could be on a remote UNC path not well suted for input caching (speed)

				// Form registration runs before the language and menus are set up;
				// SetupEventFilter later asks these registered adapters for their filter entries.
				RegisterModuleForms();

				// Needs the UI connection. It sets the culture used by every SboTranslation string
				// from here on, including the progress texts below.
				SetupLanguage();

				// Collects the text of each finished step, so the status messages 1/5 to 5/5 each
				// show all steps done so far.
				var startupTextString = new StringBuilder();
				startupTextString.AppendFormat("{0} - {1} ", AddonData.AddonHumanName, SboTranslation.TestOfComponentsPleaseWait);

				// Passed by ref through every metadata step and through the upgrade step. Any
				// created or changed object sets it to true, and it then decides RequiresRestart
				// and the restart message.
				bool metadataChanges = false;

				try
				{
					#region Frost main menu (that is because addon might add items to it and that can take a while in hot-standby)

					// The finally below unfreezes the menu even when a later step in this block
					// throws.
					FreezeMainMenu();
					#endregion Frost main menu

					#region Setup Menu items + Validate license of menu items

					SetupMenuItems();

					SetDevelopmentMode();

					startupTextString.Append(SboTranslation.MenuItemsOk);
					UI.Notification.StatusbarWarning(string.Format("{0}/{1}: {2}", 1, 5, startupTextString), BoMessageTime.bmt_Long);
					#endregion Setup Menu items

					// Without SingleSignOn no DI work happens at startup: the metadata, data,
					// permission and upgrade steps, and their progress messages 2/5 to 5/5, are
					// all skipped.
					if (AddonData.SingleSignOn)
					{
						#region Setup Metadata

						// A value assigned to LazyDiApiConnection before Start takes precedence
						// over the marker files read here.
						if (!_lazyDiApiConnectionWasSet)
						{
							bool disableLazyConnectPresent = new FileOptionController(FileType.DisableLazyDiApiConnection).IsFilePresent(FileLocation.AddOnFolder, FileLocation.ProgramDataFolder, FileLocation.UserFolder);
							LazyDiApiLogController.LogEvent("DisableLazyConnectPresent File Present: " + disableLazyConnectPresent);
							bool useLegacyCockPit = new FileOptionController(FileType.UseLegacySapCockpit).IsFilePresent(FileLocation.ProgramDataFolder);
							LazyDiApiLogController.LogEvent("UseLegacyCockpit File Present: " + useLegacyCockPit);
							// Example: with neither marker file present, lazy mode is on; either
							// file present turns it off and forces an immediate DI connection on
							// the next line.
							LazyDiApiConnection = (!disableLazyConnectPresent) && (!useLegacyCockPit);
						}

						if (!LazyDiApiConnection)
						{
							LazyDiApiLogController.LogEvent("WARNING: Lazy DI-API Connection Disabled due to above settings");
							ConnectToDi(); //LazyDiApiConnection prevents us from connection with DI-API
						}

						// All recordset-based data access from here on goes through this provider,
						// which is why it is set before the metadata and data steps.
						DataLayer.Initialize(new B1RecordsetDataLayerProvider());

						if (_uiConnectionWasMadeViaDeveloperConnectionString)
						{
							CheckIfUiDeveloperConnectionStringConnectAndKillProcessIfAddonIsMandatory();
						}

						// Auto-refresh is off while metadata is created. It is turned on again
						// after the last step, or in Start's catch if a step throws.
						UI.Connection.SboApplication.MetadataAutoRefresh = false;

						// Stores the add-on and client versions in CachedStartupInformation now
						// that DI is, or soon will be, available.
						CacheDiStartupInformation(addonData);
						UpdateDefaultEventLogWithDiInfo();
						Log.WriteDefaultLogEntry("Is Hana: " + IsHanaConnection + " (" + (int)CurrentDatabaseType + ")");

						// Status bar progress handlers for metadata creation. They are attached
						// before SetupTables so the first object created is already reported.
						UserDefinedTables.TableAdded += UserDefinedTablesTableAdded;
						UserDefinedFields.FieldAdded += UserDefinedFieldsFieldAdded;
						UserDefinedFields.FieldUpdated += UserDefinedFieldsFieldUpdated;
						UserDefinedObjects.UdoAdded += UserDefinedObjectsUdoAdded;
						UserDefinedObjects.UdoUpdated += UserDefinedObjectsUdoUpdated;
						UserDefinedKeys.KeyAdded += UserDefinedKeysKeyAdded;

						// Tables come first because SetupFields adds fields to the tables that
						// SetupTables creates; keys and UDOs follow the fields.
						SetupTables(ref metadataChanges);
						SetupFields(ref metadataChanges);
						SetupKeys(ref metadataChanges);
						SetupUdo(ref metadataChanges);

						startupTextString.AppendFormat(" - {0}", (metadataChanges ? SboTranslation.MetadataNew : SboTranslation.MetadataOk));
						UI.Notification.StatusbarWarning(string.Format("{0}/{1}: {2}", 2, 5, startupTextString), BoMessageTime.bmt_Long);
						#endregion Setup Metadata

						#region Setup Data

						// Runs after metadata so the modules' data setup can use the new tables
						// and fields.
						SetupData();

						startupTextString.AppendFormat(" - {0}", SboTranslation.DataOk);
						UI.Notification.StatusbarWarning(string.Format("{0}/{1}: {2}", 3, 5, startupTextString), BoMessageTime.bmt_Long);
						#endregion Setup Data

						#region Setup Permissions

						// Only a superuser's session writes the permission tree; for other users
						// this step only reports progress.
						if (Enviroment.UserInformation.CurrentUser.IsSuperUser)
						{
							SetupUserPermissionTree();
						}

						startupTextString.AppendFormat(" - {0}", SboTranslation.PermissionsOk);
						UI.Notification.StatusbarWarning(string.Format("{0}/{1}: {2}", 4, 5, startupTextString), BoMessageTime.bmt_Long);
						#endregion Setup Permissions

						#region Check if there were any version upgrade since last checkVersion and deploy upgrade code
						// Runs after metadata and data so the modules' upgrade code finds both in
						// place; it can raise metadataChanges as well.
						CheckForUpgradeVersion(ref metadataChanges);
						#endregion Check if there were any version upgrade since last checkVersion

						RequiresRestart = metadataChanges;
						startupTextString.AppendFormat(" - {0}", SboTranslation.ValidSystemOk);
						UI.Notification.StatusbarWarning(string.Format("{0}/{1}: {2}", 5, 5, startupTextString), BoMessageTime.bmt_Long);

						// In scripting mode no restart dialog appears, but RequiresRestart is
						// still set.
						if (metadataChanges && !ScriptingMode)
						{
							UI.Notification.MessageBox(string.Format(SboTranslation.AddOnHaveCreatedNewDataAndNeedsARestartOfSapBusinessOne, AddonData.AddonHumanName));
							startupTextString.AppendFormat(" - {0}", SboTranslation.RestartRequiredForUseOfAddOn);
							UI.Notification.StatusbarWarning(startupTextString.ToString(), BoMessageTime.bmt_Long);
						}

						UI.Connection.SboApplication.MetadataAutoRefresh = true;
					}
				}
				finally
				{
					try
					{
						// A failure while unfreezing is ignored so that it cannot hide an
						// exception coming from the setup block.
						UnfreezeMainMenuAndUpdate();
					}
					catch
					{ }
				}

				// setup the host of c# forms (user and assembly forms)
				HosterController.StartFormHosting();

				#region Register event filter

				// Must follow form registration and module setup, because it asks each module and
				// each registered form adapter for its filter entries.
				SetupEventFilter();

				#endregion Register event filter

				#region Setup Help Buttons

				SetupHelpButtons();

				#endregion Setup Help Buttons

				#region Setup stuff after everything is initialized but before event forms
				PostStartup();
				#endregion Setup stuff after everything is initialized but before event forms

				#region Attach Data objects to windows

				SetupLastValueItems();

				#endregion Attach Data objects to windows
				// With DoValidSystemCheck, a temporary valid license lets events reach the modules
				// while the real check runs in the background. Without it, License is not valid,
				// but the handlers test DoValidSystemCheck first, so all modules still receive
				// events.
				License = AddonData.DoValidSystemCheck ? LicenseController.CreateTemporaryValidLicense() : LicenseController.CreateNotValidLicense("No License check");
				#region Auto start Memory Cleaner

				StartMemoryCleaner();

				#endregion Auto start Memory Cleaner

				#region Auto start process monitor

				StartProcessMonitor();

				#endregion Auto start process monitor

				#region Add event handlers

				// Client events are attached only now, so no event reaches a module before its
				// setup has finished and License holds a value.
				SetupEventHandlers();

				#endregion Add event handlers

				#region Setup Cockpit Widgets

                // In lazy DI mode ConnectedToDi is still false here, so widgets are not set up
                // during this start.
                if (AddonData.ConnectedToDi)
                {
                    if (UserInformation.CurrentUser.HasCockpitEnabled)
                    {
                        SetupWidgets();
                    }
                }

				#endregion Setup Cockpit Widgets

				#region No License handler

				if (AddonData.DoValidSystemCheck)
				{
					// Five minutes later, SecondaryCheckOfLicense times the license out if the
					// background check has not finished or left a temporary license.
					var licenseTimerCheckChecker = new System.Timers.Timer(TimeSpan.FromMinutes(5).TotalMilliseconds);
					licenseTimerCheckChecker.Elapsed += SecondaryCheckOfLicense;
					licenseTimerCheckChecker.Start();
					// The handlers are attached only here; DoASecondLicenseCheck reruns the worker
					// and relies on these same handlers.
					LicenseBackgroundWorker.DoWork += LicenseCheckDoWork;
					LicenseBackgroundWorker.RunWorkerCompleted += LicenseCheckWorkerComplete;
					LicenseBackgroundWorker.RunWorkerAsync();
				}
				#endregion No License handler

				// Aloow add-on eventhandlers
				SetupNamedPipesEventHandlers();

				#region Startup completed

				// Format "N" gives two decimals with invariant separators; for example 12.3456
				// seconds becomes "12.35" and 1234.5 becomes "1,234.50".
				var totalStartupTimeInSeconds =
					addonStopwatch.Elapsed.TotalSeconds.ToString("N", System.Globalization.CultureInfo.InvariantCulture);


				_startupTime = totalStartupTimeInSeconds;

				Log.WriteDefaultLogEntry($"Add-on started (Startup time: {totalStartupTimeInSeconds} seconds | Metadata during startup: {metadataChanges})");
				// After metadata changes the restart warning stays on the status bar, so no ready
				// message replaces it.
				if (!metadataChanges)
				{
					UI.Notification.StatusbarSuccess(AddonData.AddonHumanName + " - " + SboTranslation.ReadyToUse);
				}
				#endregion Startup completed

                // If participation betwa is configured open the form now
                if (ShowPaticipateFeedbackForm)
                {
                    FeedbackForm.OpenForm();
                }

                // Make the Participate premission manager menu item available in a hidden way. 
                // If we are not betaing then it will clean up old informationen in the database
                // - if it finds new information it will enable the Participate form button so the user have an option to participate
                Feedback.Control.Controller.CreateOrRemoveErrorFeedbackOption(addonData);

				if (addonData.SingleSignOn)
				{
					// Starts the deferred DI connection on a background task; it does nothing
					// unless LazyDiApiConnection is true.
					LazyConnectDiApi();
				}

				// If profiling during startup we is activated will stop it 

				try
				{
					// Ends a profiling run that DetermineIfWeShouldStartProfiling began at the
					// start of Start.
					if (ProfilingController.Instance.IsProfiling())
					{
						ProfilingController.Instance.StopProfiling();
						UI.Notification.MessageBox(SboTranslation
							.PerformanceProfilingDuringStartupHasBeenCompleted);
					}
				}
				catch (Exception ex)
				{
					Log.WriteDefaultLogEntry("Profiling end encountered an unexpected Exception: " + ex);
					UI.Notification.StatusbarError("Profiling end encountered an unexpected Exception: " + ex.Message);
				}


				PostEventHandlers();

				if (!ScriptingMode)
				{
					// Blocks until the message loop ends; in practice the shutdown paths end the
					// process with Environment.Exit instead.
					System.Windows.Forms.Application.Run();
				}
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.Startup);
				try
				{
					UI.Connection.SboApplication.MetadataAutoRefresh = true;
				}
				catch { }
			}
		}

		/// <summary>
		/// Failure to create the ProgramData folder is only logged as a warning, and startup
		/// continues.
		/// </summary>
		private static void CreateProgramDataFolder(FolderController folderController)
		{
			try
			{
				folderController.CreateProgramDataFolder();
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Could not create programData folder: " + ex, LogEntryType.Warning);
			}
		}

		/// <summary>
		/// Starts profiling only when the help-and-support option asks for it on start and the
		/// profiling files are ready; Start stops it again near its end.
		/// </summary>
		private static void DetermineIfWeShouldStartProfiling()
		{
			try
			{
				if (HelpAndSupportController.ShouldProfileOnStart() && ProfilingController.Instance.IsReadyForProfiling())
				{
					ProfilingController.Instance.StartProfiling();
				}
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Profiling encountered an unexpected Exception: " + ex);
				UI.Notification.StatusbarError("Profiling encountered an unexpected Exception: " + ex.Message);
			}
		}

		/// <summary>
		/// Patterns set through WarnMeIfDatabaseInDebugModeIsNotOneOfThese; null or empty turns the
		/// check off.
		/// </summary>
		private static string[] _databaseMatchesToWarnIfNotOneOfThese;

		/// <summary>
		/// Case-insensitive matching with % only at the ends: "%X%" means contains, "%X" ends with,
		/// "X%" starts with, otherwise the whole name must be equal. The first matching pattern
		/// wins. Example: the pattern "DEMO%" matches the database "demo_dk". When no pattern
		/// matches, the user is asked, and No, the default button, ends the process with -1.
		/// </summary>
		private static void WarnIfDatabaseInDebugModeIsNotOneOfThese()
		{
			// Return if there is not databasematches
			if (_databaseMatchesToWarnIfNotOneOfThese == null)
			{
				return;
			}

			// Return if databaseMatches length is zero (like TSQL addon does)
			if (_databaseMatchesToWarnIfNotOneOfThese.Length == 0)
			{
				return;
			}

			var currentDatabase = CurrentDatabaseName;
			var isMatch = false;
			foreach (var match in _databaseMatchesToWarnIfNotOneOfThese)
			{
				if (match.StartsWith("%") && match.EndsWith("%"))
				{
					isMatch = currentDatabase.ToUpperInvariant().Contains(match.ToUpperInvariant().Substring(1, match.Length - 2));
				}
				else if (match.StartsWith("%"))
				{
					isMatch = currentDatabase.EndsWith(match.Substring(1), StringComparison.InvariantCultureIgnoreCase);
				}
				else if (match.EndsWith("%"))
				{
					isMatch = currentDatabase.StartsWith(match.Substring(0, match.Length - 1), StringComparison.InvariantCultureIgnoreCase);
				}
				else
				{
					isMatch = match.Equals(currentDatabase, StringComparison.InvariantCultureIgnoreCase);
				}
				if (isMatch)
				{
					break;
				}
			}
			if (!isMatch)
			{
				if (System.Windows.Forms.MessageBox.Show("Database with name '" + currentDatabase + "' is not a valid configured name. Are you sure you want to run add-on: " + AddonData.AddonHumanName + " in this database anyway? (if this message is wrong then please correct your configuration in the Add-on main-class via method 'WarnMeIfDatabaseInDebugModeIsNotOneOfThese')", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					System.Environment.Exit(-1);
					return;
				}
			}
		}

		/// <summary>
		/// Acts only when the command line asks for background metadata. It then connects DI with
		/// the credentials from the arguments and runs the same table, field, key, UDO, data and
		/// upgrade steps as a normal start, ending the process with 0 on success and -1 on any
		/// failure. In every other case it returns without doing anything, and a failure while
		/// reading the arguments is logged and ignored.
		/// </summary>
		private static void CreateMetadataInBackgroundIfRequired()
		{
			#region Check if we are in background mode and if is setup mertadata in background
			try
			{
				var parametersAction = ArgumentsController.GetAction();
				if (parametersAction != ArgumentsController.ParametersAction.BackgroundMetadata)
				{
					return;
				}
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Error during CreateMetadataInBackgroundIfRequired in background: " + ex);
				return;
			}

			try
			{
				var actionParameter = ArgumentsController.GetBackgroundMetadataParameters();
				Log.WriteDefaultLogEntry("Setup metadata in background starting for database: " + actionParameter.DatabaseName);

				Log.WriteDefaultLogEntry("Setup metadata in background - connecting to the DI-API: " + actionParameter.DatabaseName);
                // Sets the server type before connecting, so IsHanaConnection inside SetupTables
                // and SetupFields uses the type from the parameters.
                CurrentDatabaseType = actionParameter.ServerTypes;
				DI.Connection.Connect(actionParameter.Server, actionParameter.Username, actionParameter.Password, actionParameter.DatabaseName, actionParameter.DatabaseUsername, actionParameter.DatabasePassword, actionParameter.UseTrusted, actionParameter.ServerTypes);

				bool metadataChanges = false;

				Log.WriteDefaultLogEntry("Setup metadata in background started: " + actionParameter.DatabaseName);
				SetupTables(ref metadataChanges);
				Log.WriteDefaultLogEntry("Setup tables background done: " + actionParameter.DatabaseName);
				SetupFields(ref metadataChanges);
				Log.WriteDefaultLogEntry("Setup fields background done: " + actionParameter.DatabaseName);
				SetupKeys(ref metadataChanges);
				Log.WriteDefaultLogEntry("Setup keys background done: " + actionParameter.DatabaseName);
				SetupUdo(ref metadataChanges);
				Log.WriteDefaultLogEntry("Setup udo background done: " + actionParameter.DatabaseName);
				SetupData();
				Log.WriteDefaultLogEntry("Setup data background done: " + actionParameter.DatabaseName);
				CheckForUpgradeVersion(ref metadataChanges);
				Log.WriteDefaultLogEntry("Check event upgrade background done: " + actionParameter.DatabaseName);
				Log.WriteDefaultLogEntry("Setup metadata in background all done: " + actionParameter.DatabaseName);
				Environment.Exit(0);
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Error during setup metadata in background: " + ex);
				Environment.Exit(-1);
			}
			#endregion Check if we are in background mode and if is setup mertadata in background
		}

		private static DateTime _addonStartTime;
		private static bool _lazyDiApiConnection;
		private static bool _lazyDiApiConnectionWasSet;
		/// <summary>
		/// The setter also records that the value was assigned, which makes Start keep it instead
		/// of deciding from the marker files.
		/// </summary>
		public static bool LazyDiApiConnection
		{
			get { return _lazyDiApiConnection; }
			set
			{
				_lazyDiApiConnection = value;
				_lazyDiApiConnectionWasSet = true;
			}
		}

		/// <summary>
		/// When true: Start installs no WinForms exception handler and runs no message loop,
		/// ConnectToUi connects with Connect(true), no restart dialog is shown, and
		/// EventApplication ignores shutdown and server-termination events.
		/// </summary>
		public static bool ScriptingMode { get; set; }

		/// <summary>
		/// Lets each module attach its remembered-value items, in list order, once all forms and
		/// filters exist.
		/// </summary>
		private static void SetupLastValueItems()
		{
			Log.WriteExtendedDefaultLogEntry("SetupLastValueItems - Begin", ExtendedLogCategory.Startup);
			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("SetupLastValueItems for module " + module, ExtendedLogCategory.Startup);
				module.SetupLastValueItems();
			}
			Log.WriteExtendedDefaultLogEntry("SetupLastValueItems - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Called from Start only when DI is connected and the current user has the cockpit
		/// enabled.
		/// </summary>
		private static void SetupWidgets()
		{
			Log.WriteExtendedDefaultLogEntry("SetupWidgets - Begin", ExtendedLogCategory.Startup);
			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("SetupWidgets for module " + module, ExtendedLogCategory.Startup);
				module.SetupWidgets();
			}
			Log.WriteExtendedDefaultLogEntry("SetupWidgets - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Null until SetupHelpButtons runs; TriggerHelpButton treats null as having no help to
		/// show.
		/// </summary>
		private static List<HelpButtonEntry> HelpButtonEntries { get; set; }

		/// <summary>
		/// Builds one entry for the license form with two help items, then appends whatever each
		/// module returns. TriggerHelpButton later looks entries up by form type and items by the
		/// uid the pressed button links to. A module must not return null here, because AddRange
		/// throws on null.
		/// </summary>
		private static void SetupHelpButtons()
		{
			Log.WriteExtendedDefaultLogEntry("SetupHelpButtons - Begin", ExtendedLogCategory.Startup);
			if (HelpButtonEntries == null)
			{
				HelpButtonEntries = new List<HelpButtonEntry>();
			}

			// Keyed by the license form type, which SetupEventFilter also registers for
			// item-pressed events.
			var licenseHelpButtonEntry = new HelpButtonEntry("BOY_SBO_LICENSEEX");

			var maxVersionHelpText = new StringBuilder();
			maxVersionHelpText.AppendLine("If you have a maintenance license this will show what is the highest add-on version you can currently run with your license.");
			maxVersionHelpText.AppendLine();
			maxVersionHelpText.AppendLine("NB: Should your system not have direct access to the add-on license server then this value might be out of date with your actual license. In such a case to update you license manually please go to https://license.vendor.example/licensekey");


			// The first argument is matched in TriggerHelpButton against the LinkTo of the pressed
			// help button, which ties this text to that field on the license form.
			licenseHelpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E05", "Max allowed version", maxVersionHelpText.ToString(), "https://license.vendor.example/licensekey"));
			

			// Setup valid to help button
			var validToHelpText = new StringBuilder();
			validToHelpText.AppendLine("If you have a demo license this is the date the demo will end. You will get a countdown to this date 15 days before it expire");
			validToHelpText.AppendLine();
			validToHelpText.AppendLine("If you have a maintenance license this is your 'maintenance to'. After this date you can still run the add-on but you are not able to run version released after this date (aka you can max run the version indicated in the 'Max allowed version' field below)");
            validToHelpText.AppendLine();
            validToHelpText.AppendLine("If you have a Subscription license you can see your license details on the Elderix Portal");
            validToHelpText.AppendLine();
            validToHelpText.AppendLine("NB: Should your system not have direct access to the add-on license server then this value might be out of date with your actual license. In such a case to update you license manually please go to https://license.vendor.example/licensekey");

            licenseHelpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E01", "Valid To", validToHelpText.ToString(), "https://license.vendor.example/licensekey"));
		
			HelpButtonEntries.Add(licenseHelpButtonEntry);


			foreach (var sboModule in AddonModules)
			{
				var moduleHelpButtons = sboModule.SetupHelpButtons();
				HelpButtonEntries.AddRange(moduleHelpButtons);
			}

			Log.WriteExtendedDefaultLogEntry("SetupHelpButtons - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Reads the add-on's EGroup from OARI using its id. A value of "C", compared after
		/// upper-casing, ends the process, and so do an id of -1 and any error. The main menu is
		/// unfrozen before each exit because Start still has it frozen at this point.
		/// </summary>
		private static void CheckIfUiDeveloperConnectionStringConnectAndKillProcessIfAddonIsMandatory()
		{
			try
			{
				int addonId = AddonData.AddOnIdInSboCommon;
				if (addonId != -1)
				{
					var sqlBuilder = new StringBuilder();
					sqlBuilder.AppendFormat("SELECT EGroup FROM OARI WHERE AddOnID = @AddOnID");
                    B1RecordsetCommand command = new B1RecordsetCommand(sqlBuilder);
					command.AddParameter("@AddOnID", addonId);
					string egroup = command.ExecuteAndGetStringValue();

					if (egroup.ToUpperInvariant() == "C")
					{
						Log.WriteDefaultLogEntry("Add-on connection was made via UI Developer Connection String but it was determined that Add-on was set to mandatory so this will not do and connection was terminated");
						UnfreezeMainMenuAndUpdate();
						Environment.Exit(-1);
					}
				}
				else
				{
					// Elderix Addons should always have a AddOnId - but should we somehow end here we kill the connection that was established since UI Developer Connection String is only supposed to be used by an AddonManager
					Log.WriteDefaultLogEntry("Add-on connection was made via UI Developer Connection String and Startup group could not be found so this will not do and connection was terminated");
					UnfreezeMainMenuAndUpdate();
					Environment.Exit(-1);
				}
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry(string.Format("Add-on connection was made via UI Developer Connection String but an unexpected error occured so this will not do and connection was terminated ({0})", ex));
				UnfreezeMainMenuAndUpdate();
				Environment.Exit(-1);
			}
		}

		/// <summary>
		/// Reports any exception that escapes a non-UI thread and then ends the process with exit
		/// code 0.
		/// </summary>
		private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			ShowError(e.ExceptionObject as Exception, ErrorSource.Unknown);
			Environment.Exit(0);
		}

		/// <summary>
		/// Same as CurrentDomainUnhandledException, for exceptions on the Windows Forms UI thread.
		/// </summary>
		private static void ApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			ShowError(e.Exception, ErrorSource.Unknown);
			Environment.Exit(0);
		}

		/// <summary>
		/// Restarts the license check: License becomes a temporary license again, a new five-minute
		/// timeout timer starts, and the shared worker runs once more. Without Start's
		/// DoValidSystemCheck branch the worker has no DoWork handler, and this call produces no
		/// result.
		/// </summary>
		internal static void DoASecondLicenseCheck()
		{
			License = LicenseController.CreateTemporaryValidLicense();
			var licenseTimerCheckChecker = new System.Timers.Timer(TimeSpan.FromMinutes(5).TotalMilliseconds);
			licenseTimerCheckChecker.Elapsed += SecondaryCheckOfLicense;
			licenseTimerCheckChecker.Start();
			LicenseBackgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Runs when DI is connected or lazy mode will connect it later. Each value is copied in
		/// its own try, so one failure does not stop the others. The version is stored only when
		/// AddOnVersion is not blank.
		/// </summary>
		private static void CacheDiStartupInformation(AddonData addonData)
		{
			Log.WriteExtendedDefaultLogEntry("CacheDiStartupInformation - Begin", ExtendedLogCategory.Startup);
			if (addonData.ConnectedToDi || LazyDiApiConnection)
			{
				try
				{
					if (!string.IsNullOrWhiteSpace(addonData.AddOnVersion))
					{
						CachedStartupInformation.SetAddOnVersion(addonData.AssemblyVersion);
					}
				}
				catch { }
				try
				{
					CachedStartupInformation.SapVersionRaw = SboVersion.Raw;
				}
				catch { }
				try
				{
					CachedStartupInformation.SapVersionMajor = SboVersion.Major;
				}
				catch { }
			}

			Log.WriteExtendedDefaultLogEntry("CacheDiStartupInformation - End", ExtendedLogCategory.Startup);
		}

		private static void CheckForUpgradeVersion(ref bool metadataChanges)
		{
			Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion - Begin", ExtendedLogCategory.Startup);
			// Check previous version
			var previousAddonVersion = AddonVersionController.GetAddonVersionFromDatabase(AddonData.ProductIdentifier);
			if (previousAddonVersion.Version < AddonData.AssemblyVersion)
			{
				Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion - Need Upgrade (Previous version was: " + previousAddonVersion.Version + ")", ExtendedLogCategory.Startup);
				for (int i = 0; i < AddonModules.Count; i++)
				{
					var module = AddonModules[i];
					Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion for module " + module, ExtendedLogCategory.Startup);
					module.EventUpgrade(previousAddonVersion.Version, AddonData.AssemblyVersion, ref metadataChanges);
				}
				Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion - Need Upgrade", ExtendedLogCategory.Startup);
				// Passes on the stored row's Code, so the existing version record is updated with
				// the new version.
				AddonVersionController.UpdateAddonVersion(new AddonVersion(previousAddonVersion.Code, AddonData.ProductIdentifier, AddonData.AssemblyVersion));
			}
			Log.WriteExtendedDefaultLogEntry("CheckForUpgradeVersion - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Registers this library's attributed forms first, then, for each module, its module
		/// forms, hosted B1 forms, attributed forms and debug dead-form actions.
		/// </summary>
		private static void RegisterModuleForms()
		{
			// Register forms that have attribute automatically
			Log.WriteExtendedDefaultLogEntry("RegisterSboFunctionModuleForms - Begin", ExtendedLogCategory.Startup);
			ModuleFormAdapterExFormController.RegisterSboFunctionFormsWithAttributeAutomatically(AddonData);
			Log.WriteExtendedDefaultLogEntry("RegisterSboFunctionModuleForms - End", ExtendedLogCategory.Startup);

			// Prepare pages
			Log.WriteExtendedDefaultLogEntry("RegisterAddonModuleForms - Begin", ExtendedLogCategory.Startup);
			foreach (var module in AddonModules)
			{
				Log.WriteExtendedDefaultLogEntry("RegisterModuleFormsAutomatically for module: " + module, ExtendedLogCategory.Startup);
				module.RegisterModuleFormsAutomatically(module);

				Log.WriteExtendedDefaultLogEntry("RegisterHostedB1FormsAutomatically for module: " + module, ExtendedLogCategory.Startup);
				module.RegisterHostedB1FormsAutomatically(module);

				Log.WriteExtendedDefaultLogEntry("RegisterFormsWithAttributeAutomatically for module: " + module, ExtendedLogCategory.Startup);
				ModuleFormAdapterExFormController.RegisterFormsWithAttributeAutomatically(module);
				// A module that returns null for its dead-form actions adds nothing to the list.
				ModuleFormAdapterExFormController.DeadFormActions.AddRange(module.SetupDebugDeadFormActions() ?? new List<DeadFormAction>());
			}

			// Forms of the add-on's types that an earlier run left open in the client are marked dead.
			ModuleFormAdapterExFormController.MarkCurrentOpenFormsAsDead();

			Log.WriteExtendedDefaultLogEntry("RegisterAddonModuleForms - End", ExtendedLogCategory.Startup);
		}
		
		/// <summary>
		/// Hands the client's application events to the add-on's handlers.
		/// </summary>
		private static void SetupEventHandlers()
		{
			// All ten client event types are attached to the single UI application object; each
			// handler guards its own work with try/catch.
			var application = UI.Connection.SboApplication;
			application.AppEvent += EventApplication;
			application.MenuEvent += EventMenu;
			application.ItemEvent += EventItem;
			application.FormDataEvent += EventFormData;
			application.ProgressBarEvent += EventProgressBar;
			application.StatusBarEvent += EventStatusBar;
			application.PrintEvent += EventPrint;
			application.ReportDataEvent += EventReportData;
			application.RightClickEvent += EventRightClick;
			application.WidgetEvent += EventWidget;
		}

		/// <summary>
		/// Only the product "BOY_USABILITY" listens for incoming pipe messages; the listener runs
		/// forever on its own background worker.
		/// </summary>
		private static void SetupNamedPipesEventHandlers()
		{
			// INCOMING from Add-on Controller 
			if (AddonData.ProductIdentifier == "BOY_USABILITY")
			{
				Log.WriteExtendedDefaultLogEntry("SetupNamesPipesEventHandlers - Begin", ExtendedLogCategory.Startup);
				var namedPipeBackgroundWorker = new System.ComponentModel.BackgroundWorker();
				namedPipeBackgroundWorker.DoWork += NamedPipeListenerDoWork;
				namedPipeBackgroundWorker.RunWorkerAsync();
				Log.WriteExtendedDefaultLogEntry("SetupNamesPipesEventHandlers - End", ExtendedLogCategory.Startup);
			}
		}

		/// <summary>
		/// Serves one inbound connection at a time on a pipe whose name joins the product id, the
		/// client AppId, the SAP user and the Windows user, so each session listens on its own
		/// name. It runs on the worker thread, not the UI thread. A message is read to end of
		/// stream, and only "ADDON_FORM_LOADED" followed by one separator character and a non-empty
		/// rest is acted on.
		/// </summary>
		private static void NamedPipeListenerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			string pipeString = string.Format("{0}_{1}_{2}_{3}_NAMED_PIPE", AddonData.ProductIdentifier, UI.Connection.SboApplication.AppId, CurrentUsername, Environment.UserName);
			while (true)
			{
				try
				{
					using (var pipeServer = new System.IO.Pipes.NamedPipeServerStream(pipeString, System.IO.Pipes.PipeDirection.In))
					{
						try
						{
							pipeServer.WaitForConnection();
							using (var streamReader = new System.IO.StreamReader(pipeServer))
							{
								var command = streamReader.ReadToEnd();
								// Example: "ADDON_FORM_LOADED F_123" passes the prefix check
								// case-insensitively; removing the prefix and one more character
								// leaves "F_123", which is passed to EventExternal as a form uid.
								if (command.ToUpperInvariant().StartsWith("ADDON_FORM_LOADED") && command.Length > "ADDON_FORM_LOADED".Length + 1)
								{
									string commandParameter = command.Remove(0, "ADDON_FORM_LOADED".Length + 1);
									EventExternal(commandParameter, new ExternalEvent(commandParameter, ExternalEventType.AddonFormLoaded));
								}
							}
						}
						catch (Exception ex)
						{
							// An error during one connection is logged and the loop moves straight
							// on to a new pipe.
							Log.WriteDefaultLogEntry(string.Format("Error in Named pipes: {0}", ex), LogEntryType.Warning);
						}

					}
				}
				catch
				{
					// whatever happens lets simple continue again in 10 seconds
					System.Threading.Thread.Sleep((int)TimeSpan.FromSeconds(10).TotalMilliseconds);
				}
			}
		}

		/// <summary>
		/// Example: the default interval of 10 gives a timer that fires every 10,000 ms on a
		/// thread-pool thread.
		/// </summary>
		private static void StartMemoryCleaner()
		{
			Log.WriteExtendedDefaultLogEntry("StartMemoryCleaner - Begin", ExtendedLogCategory.Startup);
			if (MemoryRefreshInterval > 0)
			{
				Log.WriteExtendedDefaultLogEntry("StartMemoryCleaner - Activate every " + MemoryRefreshInterval + " seconds", ExtendedLogCategory.Startup);
				_memoryCleanerTimer = new System.Timers.Timer(TimeSpan.FromSeconds(MemoryRefreshInterval).TotalMilliseconds);
				_memoryCleanerTimer.Elapsed += MemoryCleanerTimerElapsed;
				_memoryCleanerTimer.Start();
			}
			Log.WriteExtendedDefaultLogEntry("StartMemoryCleaner - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Polls the parent process every 30 seconds. There is no monitor when the parent id is -1,
		/// or when the OverrideProcessMonitor marker file is in the add-on folder or the
		/// ProgramData folder.
		/// </summary>
		private static void StartProcessMonitor()
		{
			Log.WriteExtendedDefaultLogEntry("StartProcessmoitor - Begin", ExtendedLogCategory.Startup);
			if (ParentProcessId != -1)
			{
				if (!new FileOptionController(FileType.OverrideProcessMonitor).IsFilePresent(FileLocation.AddOnFolder, FileLocation.ProgramDataFolder))
				{
					Log.WriteExtendedDefaultLogEntry("ProcessMonitor set to check every 30 sec", ExtendedLogCategory.Startup);
					_processMonitorTimer = new System.Timers.Timer(TimeSpan.FromSeconds(30).TotalMilliseconds);
					_processMonitorTimer.Elapsed += ProcessMonitorTimerElapsed;
					_processMonitorTimer.Start();
				}
				else
				{
					Log.WriteExtendedDefaultLogEntry("No process monitor because it's been disabled by FileOption", ExtendedLogCategory.Startup);
				}
			}
			else
			{
				Log.WriteExtendedDefaultLogEntry("No process monitor as ParentProcessId = -1", ExtendedLogCategory.Startup);
			}
			Log.WriteExtendedDefaultLogEntry("StartProcessmoitor - End", ExtendedLogCategory.Startup);
		}


		/// <summary>
		/// GetProcessById throws ArgumentException when no process has that id. That is taken to
		/// mean the client has ended, so the add-on exits with -1. Any other failure is ignored,
		/// and the check repeats on the next tick.
		/// </summary>
		private static void ProcessMonitorTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.GetProcessById(ParentProcessId);
			}
			catch (ArgumentException)
			{
				Log.WriteDefaultLogEntry("Stopping as SAP has died", LogEntryType.Warning);
				Environment.Exit(-1);
			}
			catch
			{ }
		}

		/// <summary>
		/// Forces a full collection and waits for pending finalizers. On Windows NT it then trims
		/// the working set through SetProcessWorkingSetSize(-1, -1).
		/// </summary>
		private static void MemoryCleanerTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
			}
		}

		/// <summary>
		/// Fires every five minutes after a license check starts. If the worker is still busy or
		/// License is still the temporary placeholder, the license is marked timed out, the error
		/// is shown and this timer stops. While the active form has type "0", it returns early and
		/// keeps the timer running, so the check repeats five minutes later. If the check has
		/// finished, the timer simply stops.
		/// </summary>
		private static void SecondaryCheckOfLicense(object sender, System.Timers.ElapsedEventArgs e)
		{

			// The sender is cast back to the timer that raised the event, so only that timer
			// instance is stopped.
			if (LicenseBackgroundWorker.IsBusy || License.IsLicenseTemporary)
			{
				// Detect if we are in modal mode
				if (UI.B1Form.ActiveForm.TypeEx == "0")
				{
					return;
				}
				LicenseBackgroundWorker.Dispose();
				LicenseController.SetLicenseAsTimedOut(License);
				((System.Timers.Timer)sender).Stop();
				ShowLicenseErrorMessage();
			}
			else
			{
				((System.Timers.Timer)sender).Stop();
			}

		}

		/// <summary>
		/// Asks each module for a filter. If any module returns null, the method returns at once
		/// and sends no filter to the client at all. Otherwise it merges the modules' entries with
		/// those of the form adapters, hosted forms and dead forms and with this class's own
		/// entries, grouped by event type. It then sends the result, retrying twice after 10 ms
		/// pauses, and a third failure reaches the caller.
		/// </summary>
		public static void SetupEventFilter()
		{
			Log.WriteExtendedDefaultLogEntry("SetupEventFiler - Begin", ExtendedLogCategory.Startup);
			var addonEventFilters = new AddonEventFilter[AddonModules.Count];
			for (int i = 0; i < AddonModules.Count; i++)
			{
				addonEventFilters[i] = AddonModules[i].SetupEventFilter();
				// Module don't want any events
				if (addonEventFilters[i] == null)
				{
					// Returning here also skips this class's own entries below and the call to
					// ApplyToSap.
					return;
				}
			}

			var allfilters = addonEventFilters.ToList();
			var filterForModulePages = ModuleFormAdapterExFormController.SetupEventFilter();
			// The adapters' filter is added only when it holds at least one entry.
			if (filterForModulePages.Count > 0)
			{
				allfilters.Add(filterForModulePages);
			}

			var mergeFilter = new AddonEventFilter();
			foreach (var module in allfilters)
			{
				// Works as an OR across all filters: once any filter asks for the event, the flag
				// stays true.
				if (!CatchProgressbarEvent)
				{
					CatchProgressbarEvent = module.CatchProgressbarEvent;
				}
				if (!CatchStatusbarEvent)
				{
					CatchStatusbarEvent = module.CatchStatusbarEvent;
				}
				if (module.Count > 0)
				{
					for (int j = 0; j < module.Count; j++)
					{
						// AddonEventFilter.Add merges entries of an event type that is already
						// present into the existing entry instead of adding a second one.
						mergeFilter.Add(module[j]);
					}
				}
			}

			HosterController.AddHostedFormsToEventFilter(mergeFilter);
			ModuleFormAdapterExFormController.SetupEventFilterForDeadForms(mergeFilter);

			// Added with no form types; if no other entry for this event type lists forms,
			// ApplyToSap writes ALL_FORMS for it.
			mergeFilter.Add(BoEventTypes.et_MENU_CLICK);
			mergeFilter.Add(BoEventTypes.et_FORM_LOAD, new string[] { "BOY_SBO_LICENSEEX" });
			mergeFilter.Add(BoEventTypes.et_CLICK, new string[] { "BOY_SBO_LICENSEEX" });
			mergeFilter.Add(BoEventTypes.et_COMBO_SELECT, new string[] { "BOY_SBO_LICENSEEX" });

			// Right-click events are requested only for superusers with DI connected now or later
			// in lazy mode.
			if (AddonData.ConnectedToDi || LazyDiApiConnection)
			{
				if (Enviroment.UserInformation.CurrentUser.IsSuperUser)
				{
					mergeFilter.Add(BoEventTypes.et_RIGHT_CLICK);
				}
			}
			
			// Item-pressed events for this class's own forms. The Add-on Manager and Choose
			// Company entries are limited to one item each, which EventItem uses to record the
			// shutdown reason.
			mergeFilter.Add(B1EventTypes.ItemPressed,
				new B1EventFilterForm("BOY_SBO_LICENSEEX"),
                new B1EventFilterForm("BOY_B1UP_PARTNER"),
                new B1EventFilterForm("BOY_SBO_FEEDBACK"),
                new B1EventFilterForm("BOY_SBO_CRYSTALE"),
                new B1EventFilterForm("BOY_SBO_SQLREPORT_E"),
				new B1EventFilterForm(SBO.ID.FormType.Administration.AddOns.AddOnManager, new B1EventFilterItem(SBO.ID.FormItems.AddonManager.Button.Stop)),
				new B1EventFilterForm(SBO.ID.FormType.Administration.ChooseCompany, new B1EventFilterItem("1")),
                new B1EventFilterForm("BOY_SBO_DBIFI"),
                new B1EventFilterForm("BOY_SBO_RASF"),
                new B1EventFilterForm("BOY_SBO_EULA"),
                new B1EventFilterForm("BOY_B1UP_HELP"));
             

            mergeFilter.Add(B1EventTypes.DoubleClick, new B1EventFilterForm("285", new B1EventFilterItem("3")));
			LineSearch.SetupEventFilter(mergeFilter);

            // Setup Webform events so we can control inputs on mobile devices (that doean't support correct control in addon browser
            mergeFilter.Add(BoEventTypes.et_FORM_RESIZE, new string[] { "BOY_SBO_WEBFORM" });
            mergeFilter.Add(BoEventTypes.et_FORM_ACTIVATE, new string[] { "BOY_SBO_WEBFORM" });
            mergeFilter.Add(BoEventTypes.et_FORM_CLOSE, new string[]
			{
				"BOY_SBO_WEBFORM",
				"BOY_SBO_FEEDBACK", "BOY_SBO_EULA"
			});

			try
			{
				// Sends the whole merged filter as XML; the two nested retries repeat the same
				// call after short pauses.
				mergeFilter.ApplyToSap();
			}
			catch
			{
				try
				{
					Task.Delay(10).Wait();
				    mergeFilter.ApplyToSap();
				}
				catch
				{
					Task.Delay(10).Wait();
				    mergeFilter.ApplyToSap();
				}
			}

			Log.WriteExtendedDefaultLogEntry("EventFilter was: " + Environment.NewLine + mergeFilter, ExtendedLogCategory.Startup);
			Log.WriteExtendedDefaultLogEntry("SetupEventFiler - End", ExtendedLogCategory.Startup);
		}


		private static void SetupUserPermissionTree()
		{
			PermissionTreeController.SetupPermissions(AddonModules);
		}

		/// <summary>
		/// Uses the same dispatch as the other handlers: the form adapters first, then each module
		/// in order while BubbleEvent stays true. A module with ModuleLicenseCheck off is called
		/// even when its component has no valid license.
		/// </summary>
		private static void EventWidget(ref WidgetData pwidgetdata, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				var widgetEvent = new B1WidgetEvent(pwidgetdata, bubbleEvent);
				ModuleFormAdapterExFormController.EventWidgetForSboFunctions(widgetEvent, SboFunctionAssembly);
				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Valid)
				{
					for (int i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck || LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventWidget(widgetEvent);
								bubbleEvent = widgetEvent.BubbleEvent;
							}
						}
					}
				}
				// Clears the caller's reference held through the ref parameter once dispatch has
				// finished.
				pwidgetdata = null;
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventWidget);
			}
		}

		#region Setup Metadata
		/// <summary>
		/// Shared by all six metadata progress handlers and never reset. A status bar message
		/// appears for the 1st, 5th, 10th, 15th change and so on.
		/// </summary>
		private static int _numberOAddedOrUpdatedMetadata = 0;

		private static void UserDefinedFieldsFieldAdded(FieldAddedEventArgs e)
		{

			_numberOAddedOrUpdatedMetadata++;
			if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
			{
				try
				{
					// The status bar call is wrapped so that a UI failure never interrupts the
					// creation of metadata.
					UI.Notification.StatusbarWarning(AddonData.AddonHumanName + " " + string.Format(SboTranslation.CreatingFieldInTable, e.Field, e.Description, e.Table));
				}
				catch { }
			}
		}
		private static void UserDefinedFieldsFieldUpdated(FieldUpdatedEventArgs e)
		{
			_numberOAddedOrUpdatedMetadata++;
			if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
			{
				try
				{
					UI.Notification.StatusbarWarning(AddonData.AddonHumanName + " Metadata Initialization (This can take several minutes) - Updating Field: " + e.Field + " (" + e.Description + ") in table '" + e.Table + "'.");
				}
				catch { }
			}
		}
		private static void UserDefinedTablesTableAdded(TableAddedEventArgs e)
		{

			_numberOAddedOrUpdatedMetadata++;
			if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
			{
				try
				{
					UI.Notification.StatusbarWarning(AddonData.AddonHumanName + " " + string.Format(SboTranslation.CreatingTable, e.Table, e.Description));
				}
				catch { }
			}
		}
		private static void UserDefinedObjectsUdoAdded(UdoAddedEventArgs e)
		{
			_numberOAddedOrUpdatedMetadata++;
			if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
			{
				try
				{
					UI.Notification.StatusbarWarning(AddonData.AddonHumanName + " " + string.Format(SboTranslation.CreatingUserObject, e.Udo, e.Description));
				}
				catch { }
			}
		}

		private static void UserDefinedObjectsUdoUpdated(UdoUpdatedEventArgs e)
		{
			_numberOAddedOrUpdatedMetadata++;
			if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
			{
				try
				{
					UI.Notification.StatusbarWarning(AddonData.AddonHumanName + " " + string.Format(SboTranslation.UpdatingUserObject, e.Udo, e.Description));
				}
				catch { }
			}
		}

		private static void UserDefinedKeysKeyAdded(KeyAddedEventArgs e)
		{
			_numberOAddedOrUpdatedMetadata++;
			if (_numberOAddedOrUpdatedMetadata % 5 == 0 || _numberOAddedOrUpdatedMetadata == 1)
			{
				try
				{
					UI.Notification.StatusbarWarning(AddonData.AddonHumanName + " " + string.Format(SboTranslation.CreatingUserKey, e.Key));
				}
				catch { }
			}
		}

		/// <summary>
		/// Creates this class's own fields, then each module's fields in list order, passing
		/// metadataChanges by ref to every call. The HANA query cache fields and the
		/// server-component log fields use the same conditions as their tables in SetupTables, so
		/// fields are added only where the table exists.
		/// </summary>
		private static void SetupFields(ref bool metadataChanges)
		{
			Log.WriteExtendedDefaultLogEntry("SetupFields - Begin", ExtendedLogCategory.Startup);
			#region License Metadata

			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICASSN", "BOY_ID", "Identifier", 100, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICASSN", "BOY_USR", "Username", 25, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICDATA", "BOY_ID", "Identifier", 100, ref metadataChanges);
			UserDefinedFields.AddDate("BOY_SBO_LICDATA", "BOY_LASTU", "Last Updated", ref metadataChanges);
			UserDefinedFields.AddText("BOY_SBO_LICDATA", "BOY_DAT", "Data", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICDATA", "BOY_INSTALNO", "InstallationNumber", 254, ref metadataChanges);

			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICCONF", "BOY_URL", "Url", 200, ref metadataChanges);



			#endregion License Metadata

			#region Database information

			UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_DB_USER", "DB Username", 50, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_DB_PASS", "DB Password", 254, ref metadataChanges);
			// A one-character field whose default is "N".
			UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_UIS", "Use Integrated Security", 1, "N", true, ref metadataChanges);
			#endregion Database information

			UserDefinedFields.AddAlphaRegular("BOY_SBO_PARTNER", "BOY_EMAIL", "Email", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_SBO_FEEDBACK", "BOY_USE_FEEDBACK", "Use Feedback", 1, "Y", true, ref metadataChanges);

			UserDefinedFields.AddAlphaRegular("BOY_SBO_AVERSIONS", "BOY_IDENTI", "Product Identifier", 100, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_MAJOR", "Major Version", 11, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_MINOR", "Minor Version", 11, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_BUILD", "Build Version", 11, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_REVISION", "Revision Version", 11, ref metadataChanges);

			UserDefinedFields.AddAlphaRegular("BOY_SBO_EULA", "BOY_IDENTI", "Product Identifier", 100, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_MAJOR", "Major Version", 11, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_MINOR", "Minor Version", 11, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_BUILD", "Build Version", 11, ref metadataChanges);
			UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_REVISION", "Revision Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_USER", "User", 11, ref metadataChanges);

			UserDefinedFields.AddAlphaRegular("BOY_SBO_EXTDATA", "BOY_KEY", "Key", 100, ref metadataChanges);
			// Ten text fields, named BOY_PART_0 to BOY_PART_9 and labelled Part0 to Part9.
			for (int i = 0; i < 10; i++)
			{
				string fieldName = "BOY_PART_" + i;
				string fieldText = "Part" + i;
				UserDefinedFields.AddText("BOY_SBO_EXTDATA", fieldName, fieldText, ref metadataChanges);
			}

			// Same condition as the query cache table in SetupTables; keep the two in step.
			if (IsHanaConnection)
			{
				UserDefinedFields.AddText("BOY_SBO_QUERYCACHE", "BOY_TSQL", "TSQL", ref metadataChanges);
				UserDefinedFields.AddText("BOY_SBO_QUERYCACHE", "BOY_HANA", "HANA", ref metadataChanges);
                UserDefinedFields.AddNumeric("BOY_SBO_QUERYCACHE", "BOY_VERSION", "Converter version", ref metadataChanges);
			}

			// These three fields go onto the system table OHEM rather than onto a user-defined
			// table.
			UserDefinedFields.AddAlphaRegular("OHEM", "BOY_SBO_USER", "Elderix remote user", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("OHEM", "BOY_SBO_PASS", "Elderix remote pass (Encrypted)", 254, ref metadataChanges);
			UserDefinedFields.AddNumeric("OHEM", "BOY_SBO_ROLE", "Elderix remote role id", ref metadataChanges);


		    UserDefinedFields.AddAlphaRegular("BOY_SBO_LASTVALUE", "BOY_FORM", "FormType", 254, ref metadataChanges);
		    UserDefinedFields.AddAlphaRegular("BOY_SBO_LASTVALUE", "BOY_ITEM", "Uid", 254, ref metadataChanges);
		    UserDefinedFields.AddNumeric("BOY_SBO_LASTVALUE", "BOY_USER", "UserSign", ref metadataChanges);
		    UserDefinedFields.AddNumeric("BOY_SBO_LASTVALUE", "BOY_TYPE", "Value Type", ref metadataChanges);
		    UserDefinedFields.AddAlphaRegular("BOY_SBO_LASTVALUE", "BOY_VALUE", "Value", 254, ref metadataChanges);

			if (AddServerComponentCheckinFeature)
			{
				UserDefinedFields.AddAlphaRegular("BOY_SBO_SCALOG", "BOY_LASTR", "Last Check-In Time", 254, ref metadataChanges);
				UserDefinedFields.AddAlphaRegular("BOY_SBO_SCALOG", "BOY_COMPONAME", "Server Component Name", 254, ref metadataChanges);
				UserDefinedFields.AddAlphaRegular("BOY_SBO_SCALOG", "BOY_VERS", "Server Component Name", 254, ref metadataChanges);
				UserDefinedFields.AddAlphaRegular("BOY_SBO_SCALOG", "BOY_MCNAME", "Machine Name", 254, ref metadataChanges);
				UserDefinedFields.AddText("BOY_SBO_SCALOG", "BOY_IP", "Machine Ip", ref metadataChanges);
			}

			// Fields in Addon Main Class
			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("SetupFields for module " + module, ExtendedLogCategory.Startup);
				module.SetupFields(ref metadataChanges);

				var autoMetadataHelper = new AutoMetadataHelper(module);
				autoMetadataHelper.SetupFields(ref metadataChanges);
			}

			Log.WriteExtendedDefaultLogEntry("SetupFields - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Keys come only from the modules, in list order; SetupUdo follows this step.
		/// </summary>
		private static void SetupKeys(ref bool metadataChanges)
		{
			Log.WriteExtendedDefaultLogEntry("SetupKeys - Begin", ExtendedLogCategory.Startup);
			// Keys in Addon Main Class
			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("SetupKeys for module " + module, ExtendedLogCategory.Startup);
				module.SetupKeys(ref metadataChanges);
			}
			Log.WriteExtendedDefaultLogEntry("SetupKeys - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Creates this class's own tables, then each module's explicit tables and those derived by
		/// AutoMetadataHelper. The server-component log table depends on
		/// AddServerComponentCheckinFeature and the query cache table on a HANA connection, which
		/// SetupFields mirrors.
		/// </summary>
		private static void SetupTables(ref bool metadataChanges)
		{
			Log.WriteExtendedDefaultLogEntry("SetupTables - Begin", ExtendedLogCategory.Startup);
			#region License tables

			UserDefinedTables.Add("BOY_SBO_LICASSN", "Elderix License Assn", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_SBO_LICDATA", "Elderix License Data", BoUTBTableType.bott_NoObject, ref metadataChanges, true, true);
			UserDefinedTables.Add("BOY_SBO_LICCONF", "Elderix License Conf", BoUTBTableType.bott_NoObject, ref metadataChanges, true, true);
			#endregion License tables
			UserDefinedTables.Add("BOY_SBO_DBINFO", "Elderix: DB Information", BoUTBTableType.bott_NoObject, ref metadataChanges);
			
			UserDefinedTables.Add("BOY_SBO_PARTNER", "Elderix: Partner Information", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_SBO_FEEDBACK", "Elderix: Feedback", BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_SBO_EULA", "Elderix: EULA", BoUTBTableType.bott_NoObject, ref metadataChanges);
            
            UserDefinedTables.Add("BOY_SBO_AVERSIONS", "Elderix: Addon Versions", BoUTBTableType.bott_NoObject, ref metadataChanges);
		    UserDefinedTables.Add("BOY_SBO_LASTVALUE", "Elderix: Last Value Items", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_SBO_EXTDATA", "Elderix: Extended Data", BoUTBTableType.bott_NoObject, ref metadataChanges);

			if (AddServerComponentCheckinFeature)
			{
				UserDefinedTables.Add("BOY_SBO_SCALOG", "Elderix: Server Component Log", BoUTBTableType.bott_NoObject, ref metadataChanges);
			}

			if (IsHanaConnection)
			{
				UserDefinedTables.Add("BOY_SBO_QUERYCACHE", "Elderix: Query converter", BoUTBTableType.bott_NoObject, ref metadataChanges, true, true);
			}

			// Tables in Main Addon Class
			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("SetupTables for module " + module, ExtendedLogCategory.Startup);
				module.SetupTables(ref metadataChanges);

				var autoMetadataHelper = new AutoMetadataHelper(module);
				autoMetadataHelper.SetupTables(ref metadataChanges);
			}

			Log.WriteExtendedDefaultLogEntry("SetupTables - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// UDOs come last among the metadata steps, so the tables, fields and keys the modules
		/// created already exist.
		/// </summary>
		private static void SetupUdo(ref bool metadataChanges)
		{
			Log.WriteExtendedDefaultLogEntry("SetupUdo - Begin", ExtendedLogCategory.Startup);
			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("SetupUdo for module " + module, ExtendedLogCategory.Startup);
				module.SetupUDO(ref metadataChanges);
			}
			Log.WriteExtendedDefaultLogEntry("SetupUdo - End", ExtendedLogCategory.Startup);
		}

		#endregion Setup Metadata
		#region Setup MenuItems

		/// <summary>
		/// Creates the add-on's header menu first, because SetupMenuItemsLicense reads its uid. It
		/// then collects each module's menu structures, skipping null results, and adds this
		/// class's debug, license and help items. All structures are added together at the end. A
		/// failure in this class's items is logged as a warning, and the module menus are still
		/// added.
		/// </summary>
		private static void SetupMenuItems()
		{
			Log.WriteExtendedDefaultLogEntry("SetupMenuItems - Begin", ExtendedLogCategory.Startup);
			// Create addon root
			AddonData.AddonMenuItemHeader = B1MenuItem.Favorits.Addons.AddMenuHeader(AddonData.ProductIdentifier, AddonData.AddonHumanName);

			// Create module roots
			var menuStructures = new List<B1MenuStructure>();
			foreach (var module in AddonModules)
			{
				Log.WriteExtendedDefaultLogEntry("SetupMenuItems for Module: " + module, ExtendedLogCategory.Startup);
				var structers = module.SetupMenuItems();
				if (structers != null)
				{
					menuStructures.AddRange(structers);
				}
			}

			// Setup elderix menu items
			try
			{
				ElderixMenuItemCreator();
				SetupMenuItemsLicense();
				SetupMenuItemsHelp(menuStructures);
            }
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Error adding menuitem for license-system (" + ex.Message + ")", LogEntryType.Warning);
			}

			if (menuStructures.Count > 0)
			{
				// Add menu structers
				menuStructures.AddMenuStructures();
			}

			Log.WriteExtendedDefaultLogEntry("SetupMenuItems - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Failures are only logged, so startup and shutdown go on; callers pair it with
		/// UnfreezeMainMenuAndUpdate in a finally block.
		/// </summary>
		public static void FreezeMainMenu()
		{
			Log.WriteExtendedDefaultLogEntry("FreezeMainMenu - Begin", ExtendedLogCategory.Startup);
			try
			{
				UI.Connection.SboApplication.Forms.GetForm("169", 1).Freeze(true);
			}
			catch (Exception ex)
			{
				Log.WriteExtendedDefaultLogEntry("FreezeMainMenu - Failed: " + ex, ExtendedLogCategory.Startup);
			}

			Log.WriteExtendedDefaultLogEntry("FreezeMainMenu - End", ExtendedLogCategory.Startup);
		}
		/// <summary>
		/// Builds the help-and-support submenu under a support entry placed in menu "43564". The
		/// check-in log entry and the clear-cache entry are appended after the fixed children given
		/// in the constructor.
		/// </summary>
		private static void SetupMenuItemsHelp(List<B1MenuStructure> structures)
		{
			var helpMenuRoot = new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupport, AddonData.AddonHumanName, 1,
				new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportEventLog, SboTranslation.OpenEventlog, 1, B1MenuEntryDisplayOptions.Desktop),
				new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportResetXml, SboTranslation.ResetXML, 2),
				new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportPerformanceProfiling, SboTranslation.PerformanceProfiling, 4, B1MenuEntryDisplayOptions.Desktop),
				new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportExtendedStartupLoggingOption, SboTranslation.ExtendedStartupLoggingOptions, 5),
				new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportExtendedBusinessLogicLoggingOption, SboTranslation.ExtendedBusinessLogicLoggingOptions, 6),
				new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportAddonDebugging, SboTranslation.DebugConsole, 7),
				new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportLazyDiApiStatus, "Lazy DI-API Status", 8),
				new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportLicenseStatus, "License Status", 9)
				);
			if (AddServerComponentCheckinFeature)
			{
				helpMenuRoot.Children.Add(new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportServerComponentCheckInLog, SboTranslation.ServerComponentCheckInLog, 8));
			}

            helpMenuRoot.Children.Add(new B1MenuEntry(SboFunctionMenuItems.AddonHelpAndSupportClearQueryCache, SboTranslation.ClearQueryCache, 3));

            var menuStructer = new B1MenuStructure("43564",
				new B1MenuEntry("BOY_SBO_SUPPORT", SboTranslation.ElderixSupport, 5, helpMenuRoot));

			structures.Add(menuStructer);
		}

		private static void ElderixMenuItemCreator()
		{
			// Developer menu items are added only for installations that IsElderixInstallNo
			// accepts.
			if (!AddonData.IsBoyumInstallNo())
			{
				return;
			}

			try
			{
				// If the XML mode item comes back already checked, XML mode is switched on to
				// match it. Each group of items is added in its own try so one failure does not
				// stop the rest.
				var xmlMenuItem = B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_XMLMODE", "Elderix IT: &XML Mode", 4);
				if (xmlMenuItem.Checked)
				{
					AddonLogic.AddonData.IsXmlMode = true;
				}
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Error adding XML Mode: " + ex, LogEntryType.Error);
				AddonLogic.AddonData.IsXmlMode = false;
			}

			try
			{
				B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_LOCAL_KNOWN_ERRORS", "Elderix IT: &Use local known errors", 4).Checked = false;
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Error adding XML Mode: " + ex, LogEntryType.Error);
			}

			try
			{
				B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_FORMSPY", "Elderix IT: Form Spy", 5);
				B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_UNFREEZE_CURRENT", "Elderix IT: U&nfreeze current window", 6);
				B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_CURRENT_WINDOW_XML", "Elderix IT: S&how current window as XML", 6);
				B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_CLEARSTA", "Elderix IT: Clear current statusbar message", 6);
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Error adding Current Window Debug options: " + ex, LogEntryType.Error);
			}
		}

		private static void SetupMenuItemsLicense()
		{
			//Store the current header uid before creation of license menu as otherwise it will get buggy in some languages
			var headerUid = AddonData.AddonMenuItemHeader.Uid;

			// Add License Administration to all valid systems
			if (AddonData.DoValidSystemCheck)
			{
				// The license item goes under the product's own header. The header is then fetched
				// again by the uid saved above, so AddonMenuItemHeader refers to the current menu
				// item.
				var licenseMenuItem = B1MenuItem.GetMenuItem(AddonData.ProductIdentifier);
				if (licenseMenuItem != null)
				{
					licenseMenuItem.AddMenuItem(AddonData.ProductIdentifier + "_LICENSE", SboTranslation.LicenseAdministration, 2);
					AddonData.AddonMenuItemHeader = B1MenuItem.GetMenuItem(headerUid);
				}
			}
		}

		public static void UnfreezeMainMenuAndUpdate()
		{
			Log.WriteExtendedDefaultLogEntry("UnfreezeMainMenuAndUpdate - Begin", ExtendedLogCategory.Startup);
			try
			{
				// Update is called after unfreezing so that menu changes made while frozen are
				// redrawn.
				var form = UI.Connection.SboApplication.Forms.GetForm("169", 1);
				form.Freeze(false);
				form.Update();
			}
			catch (Exception ex)
			{
				Log.WriteExtendedDefaultLogEntry("UnfreezeMainMenuAndUpdate - Failed: " + ex, ExtendedLogCategory.Startup);
			}
			Log.WriteExtendedDefaultLogEntry("UnfreezeMainMenuAndUpdate - End", ExtendedLogCategory.Startup);
		}
		/// <summary>
		/// Toggles the check mark and IsXmlMode together, and stops the client from handling the
		/// click in either case.
		/// </summary>
		private static void XmlModeMenuItemHandler(B1MenuEvent pVal)
		{
			var xmMenuItem = B1MenuItem.GetMenuItem(pVal.MenuUID);
			if (xmMenuItem.Checked)
			{
				xmMenuItem.Checked = false;
				AddonData.IsXmlMode = false;
				pVal.BubbleEvent = false;
			}
			else
			{
				xmMenuItem.Checked = true;
				AddonData.IsXmlMode = true;
				pVal.BubbleEvent = false;
			}
		}
		/// <summary>
		/// Toggles only the check mark; the check state is the setting itself.
		/// </summary>
		private static void UseLocalKnwonErrorsMenuItemHandler(B1MenuEvent pVal)
		{
			var xmMenuItem = B1MenuItem.GetMenuItem(pVal.MenuUID);
			if (xmMenuItem.Checked)
			{
				xmMenuItem.Checked = false;
				pVal.BubbleEvent = false;
			}
			else
			{
				xmMenuItem.Checked = true;
				pVal.BubbleEvent = false;
			}
		}

		#endregion Setup MenuItems

		/// <summary>
		/// Uses the status bar when a UI connection exists and a WinForms message box otherwise.
		/// The detailed text always goes to the extended log, but is shown to the user only when
		/// the extended business-logic marker file is present.
		/// </summary>
		private static void ShowPermissionError(FormCreationException ex)
		{
			if (AddonData.ConnectedToUi)
			{
				UI.Notification.StatusbarWarning("No permission");
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("No permission");
			}
			string message = "No Permission error: " + ex;
			Log.WriteExtendedDefaultLogEntry(message, ExtendedLogCategory.BusinessLogic);

			if (new FileOptionController(FileType.ExtendedLogBusinessLogic).IsFilePresent(FileLocation.AddOnFolder))
			{
				if (AddonData.ConnectedToUi)
				{
					UI.Notification.StatusbarWarning(message);
				}
				else
				{
					System.Windows.Forms.MessageBox.Show(message);
				}
			}
		}

		/// <summary>
		/// A language change rebuilds the menus and a font change refreshes the client
		/// configuration cache. Shutdown and server termination both lead to ReactToShutdown except
		/// in scripting mode, and other app events are ignored.
		/// </summary>
		private static void EventApplication(BoAppEventTypes eventType)
		{
			switch (eventType)
			{
				case BoAppEventTypes.aet_CompanyChanged:
					ReactToCompanyChange();
					break;
				case BoAppEventTypes.aet_LanguageChanged:
					ReinitializeMenuitems();
					break;
                case BoAppEventTypes.aet_FontChanged:
                    ReactToFontChange();
					break;
				case BoAppEventTypes.aet_ShutDown:
				case BoAppEventTypes.aet_ServerTerminition:
					if (!ScriptingMode)
					{
						ReactToShutdown();
					}
					break;
			}
		}

        private static void ReactToFontChange()
        {
            ClientConfiguration.RefreshCache();
        }

		/// <summary>
		/// Reads the active form first and drops the event silently if it cannot be read. This
		/// class's own menu uids are handled on BeforeAction whatever the license state; then come
		/// the form adapters and, with a valid license, each module in turn. Without a valid
		/// license, any other uid starting with "BOY" only shows a license error.
		/// </summary>
		private static void EventMenu(ref MenuEvent eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				B1Form formInstance;
				try
				{
					formInstance = B1Form.ActiveForm;
				}
				catch
				{
					return;
				}
				// if active mod-dialogue is hide. Hide it
				try
				{
					// After such a form is hidden, the active form is read again so that the event
					// is tied to the form underneath.
					if ((formInstance.TypeEx == "-9875") || (formInstance.TypeEx == "-9876"))
					{
						formInstance.Visible = false;
						try
						{
							formInstance = B1Form.ActiveForm;
						}
						catch
						{
							return;
						}
					}
				}
				catch
				{
					return;
				}

				var menuEvent = new B1MenuEvent(eventInfo, bubbleEvent);

				// The debug arguments are passed as a factory, so they are built only when
				// something is subscribed to MenuDebugEvent.
				LogDebugMenuEvent(() => new MenuDebugEventArgs(menuEvent));

				if (menuEvent.MenuUID == "BOY_SBO_XMLMODE" && menuEvent.BeforeAction)
				{
					XmlModeMenuItemHandler(menuEvent);
				}
				else if (menuEvent.MenuUID == "BOY_SBO_LOCAL_KNOWN_ERRORS" && menuEvent.BeforeAction)
				{
					UseLocalKnwonErrorsMenuItemHandler(menuEvent);
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportEventLog && menuEvent.BeforeAction)
				{
					HelpAndSupportController.OpenEventLog();
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportResetXml && menuEvent.BeforeAction)
				{
					HelpAndSupportController.PromptResetXml();
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportClearQueryCache && menuEvent.BeforeAction)
				{
					HelpAndSupportController.PromptClearQueryCache();
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportExtendedStartupLoggingOption && menuEvent.BeforeAction)
				{
					HelpAndSupportController.PromptExtendedStartupLoggingOption();
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportExtendedBusinessLogicLoggingOption && menuEvent.BeforeAction)
				{
					HelpAndSupportController.PromptExtendedBusinessLogicLoggingOption();
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportServerComponentCheckInLog && menuEvent.BeforeAction)
				{
					ServerComponentCheckInForm.OpenForm();
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportAddonDebugging && menuEvent.BeforeAction)
				{
					AddOnDebuggerForm.OpenForm();
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportLazyDiApiStatus && menuEvent.BeforeAction)
				{
					var validationResult = new ValidationResult();
					foreach (var logEvent in LazyDiApiLogController.Messages)
					{
						validationResult.Add(new ValidationResultEntry(logEvent));
					}
					ValidationResultHelper.DisplaySimpleForm(validationResult, "Lazy DI-API Status");
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportLicenseStatus && menuEvent.BeforeAction)
				{
					var validationResult = new ValidationResult();
					foreach (var logEvent in LicenseLogController.Messages)
					{
						validationResult.Add(new ValidationResultEntry(logEvent));
					}
					ValidationResultHelper.DisplaySimpleForm(validationResult, "License Check Status");
				}
				else if (menuEvent.MenuUID == SboFunctionMenuItems.AddonHelpAndSupportPerformanceProfiling && menuEvent.BeforeAction)
				{
					if (ProfilingController.Instance.IsReadyForProfiling())
					{
						PerformanceProfilingForm.OpenForm();
					}
					else if (IsBrowserAccess())
					{
						UI.Notification.MessageBox(SboTranslation
							.TheFilesRequiredForProfilingIsNotPresentOnThisSystemPleaseGoToNormalClientToDownloadThem);
					}
					else
					{
						if (UI.Notification.Prompt(SboTranslation
							.TheFilesRequiredToPerformProfilingWasNotFoundDownloadNow))
						{
							ProfilingController.Instance.DownloadFiles();
						}
					}
				}
				else if (menuEvent.MenuUID == "BOY_SBO_CLEARSTA" && menuEvent.BeforeAction)
				{
					UI.Notification.StatusbarClear();
				}
				else if (menuEvent.MenuUID == "BOY_SBO_UNFREEZE_CURRENT" && menuEvent.BeforeAction)
				{
					UnfreezeCurrentMenuItemHandler(menuEvent);
				}
				else if (menuEvent.MenuUID == "BOY_SBO_FORMSPY" && menuEvent.BeforeAction)
				{
					ShowFormSpy(menuEvent);
				}
				else if (menuEvent.MenuUID == "BOY_SBO_CURRENT_WINDOW_XML" && menuEvent.BeforeAction)
				{
					ShowCurrentWindowAsXmlMenuItemHandler(menuEvent);
				}
				else if (menuEvent.MenuUID == "BOY_SBO_RESET_CHOOSE_SESSION" && menuEvent.BeforeAction)
				{
					if (UI.Notification.Prompt("Are you sure you want to reset you Choose Debug Session Selection for add-on: " + AddonData.AddonHumanName))
					{
						ChooseSapBusinessOneController.Reset();
					}
				}
				else if (menuEvent.MenuUID == "BOY_SBO_SHUTDOWN" && menuEvent.BeforeAction)
				{
					if (UI.Notification.Prompt("Are you sure you want to shutdown all Elderix addons?"))
					{
						// Setting the type before ReactToShutdown makes it remove the menus and
						// end through Finish instead of exiting at once.
						_shutdownType = ShutdownType.StopInAddonManger;
						ReactToShutdown();
					}
				}
				else if (menuEvent.MenuUID == SBO.ID.Topmenu.Files.Exit && menuEvent.BeforeAction)
				{
					// Only records the reason; the client's shutdown app event then calls
					// ReactToShutdown, which passes true to each module's EventShutdown.
					_shutdownType = ShutdownType.ShutdownClient;
				}
				else if (menuEvent.MenuUID == (AddonData.ProductIdentifier + "_LICENSE") && menuEvent.BeforeAction)
				{
					// The license form opens for Valid, TimeOut and NoUserLicense. Any other
					// status shows an error, stops the client's handling of the click and opens
					// the offline license import form.
					if (License.Status == SboLicenseStatus.Valid || License.Status == SboLicenseStatus.TimeOut || License.Status == SboLicenseStatus.NoUserLicense)
					{
						LicenseForm.OpenForm();
					}
					else
					{
						UI.Notification.StatusbarError(SboTranslation.LicenseIsInvalid + " [" + CurrentInstallationId + "_" + CurrentSystemId + "]: " + License.InvalidReasonText);
						menuEvent.BubbleEvent = false;
						ImportOfflineLicenseForm.OpenForm(AddonData.ProductIdentifier);
					}
				}

				ModuleFormAdapterExFormController.EventMenuForSboFunctions(menuEvent, formInstance, SboFunctionAssembly);

				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Valid)
				{
					for (int i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck ||
							LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventMenu(menuEvent, formInstance);
								bubbleEvent = menuEvent.BubbleEvent;
							}
						}
					}
				}
				else if (menuEvent.MenuUID.StartsWith("BOY") && menuEvent.MenuUID != (AddonData.ProductIdentifier + "_LICENSE"))
				{
					UI.Notification.StatusbarError(SboTranslation.YouDoNotHaveAValidLicenseToPerformThisFunction + " [" + CurrentInstallationId + "_" + CurrentSystemId + "]");
				}

				// Acts on the after-action, once the client has processed the tester-mode menu
				// click.
				if (menuEvent.MenuUID == "BOY_UI_TESTER_MODE_" + AddonData.ProductIdentifier && !menuEvent.BeforeAction)
				{
					UI.Notification.StatusbarWarning("Add-on '" + AddonData.AddonHumanName + "' is now in UI Tester Mode");
					IsInUiTesterMode = true;
				}
				// Clears the caller's reference to the event object through the ref parameter at
				// the end of a normal run.
				eventInfo = null;
			}
			catch (FormCreationException ex)
			{
				ShowPermissionError(ex);
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventMenu);
			}
		}

		private static void CopytoClipboard(string @string)
		{
			new Control.CopySystemInformation.ClipboardTextController().SetClipboardText(@string);
			UI.Notification.StatusbarWarning(@string + " copied to clipboard. Press CTRL + V to paste it");
		}

		private static void ShowCurrentWindowAsXmlMenuItemHandler(B1MenuEvent pVal)
		{
			pVal.BubbleEvent = false;

			var currentWindowForm = B1Form.ActiveForm;

			var xmlPath = System.IO.Path.GetTempPath() + "\\" + System.IO.Path.GetRandomFileName() + ".xml";

			UI.Notification.StatusbarWarning("Saving XML. Please wait...");

			currentWindowForm.SaveToXML(xmlPath);

			UI.Notification.StatusbarWarning("Opening XML, Please wait...");

			ExternalLauncher.Run(xmlPath);

			UI.Notification.StatusbarClear();
		}

		private static void ShowFormSpy(B1MenuEvent pVal)
		{
			FormSpyForm.OpenForm(B1Form.ActiveForm);
			pVal.BubbleEvent = false;
		}

		/// <summary>
		///  Try to set the current active form to be unfrozen.
		/// </summary>
		private static void UnfreezeCurrentMenuItemHandler(B1MenuEvent pVal)
		{
			var currentActiveForm = B1Form.ActiveForm;
			currentActiveForm.UnFreeze();
			currentActiveForm.Update();
			pVal.BubbleEvent = false;
		}
		/// <summary>
		/// The event wrapper is built before the try, so both catch blocks can still return its
		/// BubbleEvent and a veto made before a failure is kept. After a successful unload the
		/// active form is used instead of the unloaded form's uid, and a form that cannot be
		/// resolved is logged and the event dropped.
		/// </summary>
		private static void EventItem(string formUid, ref ItemEvent eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			var itemEvent = new B1ItemEvent(eventInfo, bubbleEvent);
			try
			{
				B1Form formInstance;
				if (itemEvent.EventType == BoEventTypes.et_FORM_UNLOAD && itemEvent.ActionSuccess)
				{
					try
					{
						formInstance = B1Form.ActiveForm;
					}
					catch
					{
						return;
					}
				}
				else
				{
					try
					{
						formInstance = new B1Form(formUid);
					}
					catch (Exception ex)
					{
						Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Error);
						return;
					}
				}


				LogDebugItemEvent(() => new ItemDebugEventArgs(itemEvent));


				// Forward event to module furms
				ModuleFormAdapterExFormController.EventItemForSboFunctions(itemEvent, SboFunctionAssembly);

				// Takes up a veto from the form adapters before any module runs, so a vetoed event
				// never reaches a module.
				bubbleEvent = itemEvent.BubbleEvent;
				// Forward event to modules
				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Valid)
				{
					for (int i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck ||
							LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventItem(itemEvent, formInstance);
								bubbleEvent = itemEvent.BubbleEvent;
							}
						}
					}
				}

				// Records the shutdown reason on the BeforeAction of item "1" on the Choose
				// Company form and of the Stop button in the Add-on Manager, ahead of the client's
				// shutdown event.
				if (itemEvent.FormTypeEx == SBO.ID.FormType.Administration.ChooseCompany &&
					itemEvent.IsItemPressed("1", EventState.BeforeAction))
				{
					_shutdownType = ShutdownType.ChangeInCompany;
				}
				else if (itemEvent.FormTypeEx == SBO.ID.FormType.Administration.AddOns.AddOnManager &&
				itemEvent.IsItemPressed(SBO.ID.FormItems.AddonManager.Button.Stop, EventState.BeforeAction))
				{
					_shutdownType = ShutdownType.StopInAddonManger;
				}
				else if (itemEvent.EventType == BoEventTypes.et_ITEM_PRESSED && itemEvent.ItemUID.StartsWith("BOY_HE_") && !itemEvent.BeforeAction && itemEvent.BubbleEvent)
				{
					TriggerHelpButton(itemEvent, formInstance);
				}
				else if (itemEvent.IsItemPressed(ModuleFormAdapterExFormController.DeadFormReloadButtonItemUid, EventState.ActionSuccess))
				{
					DeadFormHelper.ReloadDeadFormInstance(itemEvent, formInstance);
				}
				else if (itemEvent.EventTypeEx == B1EventTypes.ItemPressed && itemEvent.BeforeAction && itemEvent.ItemUID.StartsWith("BOYSBOH"))
				{
					// Example: product "BOY_X" and form type "150" give the key "BOY_X___150";
					// when that key is owned, menu "275" is activated and the client's handling is
					// stopped.
					string formKey = AddonData.ProductIdentifier + "___" + itemEvent.FormTypeEx;
					if (B1Form.OwnedHelpButtons.Contains(formKey))
					{
						B1MenuItem.ActivateMenuItem("275");
						itemEvent.BubbleEvent = false;
					}
				}

				// Line search runs for every item event after the modules, whatever the license
				// state.
				LineSearch.HandleItemEvent(itemEvent, formInstance);

				eventInfo = null;
			}
			catch (FormCreationException ex)
			{
				bubbleEvent = itemEvent.BubbleEvent;
				ShowPermissionError(ex);
			}
			catch (Exception ex)
			{
				bubbleEvent = itemEvent.BubbleEvent;
				ShowError(ex, ErrorSource.EventItem);
			}
		}

		/// <summary>
		/// Finds the help entry for the form type, then the help item whose ItemUid equals the
		/// LinkTo of the pressed button. The help form opens at the form's right edge (Left +
		/// Width), level with the linked item's Top + 2. Example: a second press of "BOY_HE_1" on
		/// form "BOY_SBO_LICENSEEX" sets MiniHelpCount["BOY_SBO_LICENSEEX-BOY_HE_1"] to 2.
		/// </summary>
		private static void TriggerHelpButton(B1ItemEvent pVal, B1Form eventForm)
		{
			var helpFormsForModule = HelpButtonEntries?.FirstOrDefault(x => x.FormType == eventForm.TypeEx);
			if (helpFormsForModule != null)
			{
				var linkItem = eventForm.Items[pVal.ItemUID];
				var helpButtonItem = helpFormsForModule.HelpButtonItems.FirstOrDefault(x => x.ItemUid == linkItem.InnerItem.LinkTo);
				if (helpButtonItem != null)
				{
					var helpKey = helpFormsForModule.FormType + "-" + pVal.ItemUID;
					if (!MiniHelpCount.ContainsKey(helpKey))
					{
						MiniHelpCount.Add(helpKey, 1);
					}
					else
					{
						MiniHelpCount[helpKey] = MiniHelpCount[helpKey] + 1;
					}

					HelpButtonForm.OpenForm(eventForm.UniqueID, helpButtonItem.Header, helpButtonItem.Message, helpButtonItem.MoreInformationLink, helpButtonItem.AdditionalSource, eventForm.Top, eventForm.Left + eventForm.Width, eventForm.Height, linkItem.Top + 2);
				}
			}
		}

		/// <summary>
		/// Same dispatch as the other handlers. Here a form that cannot be resolved goes to
		/// ShowError through the catch, whereas EventItem only logs it.
		/// </summary>
		private static void EventFormData(ref BusinessObjectInfo eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				var formEvent = new B1FormDataEvent(eventInfo, bubbleEvent);

				B1Form formInstance;
				if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD && eventInfo.ActionSuccess)
				{
					try
					{
						formInstance = B1Form.ActiveForm;
					}
					catch
					{
						return;
					}
				}
				else
				{
					formInstance = new B1Form(eventInfo.FormUID);
				}

				LogDebugDataEvent(() => new DataDebugEventArgs(formEvent));
				ModuleFormAdapterExFormController.EventFormDataForSboFunctions(formEvent, SboFunctionAssembly);

				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Valid)
				{
					for (int i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck ||
							LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventFormData(formEvent, formInstance);
								bubbleEvent = formEvent.BubbleEvent;
							}
						}
					}
				}
				eventInfo = null;
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventFormData);
			}
		}

		/// <summary>
		/// Every module receives progress bar events, in order, until one clears BubbleEvent; there
		/// is no license check and no form adapter dispatch.
		/// </summary>
		private static void EventProgressBar(ref ProgressBarEvent eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				var formEvent = new B1ProgressBarEvent(eventInfo, bubbleEvent);

				// Forward to modules
				for (int i = 0; i < AddonModules.Count; i++)
				{
					if (bubbleEvent)
					{
						AddonModules[i].EventProgressBar(formEvent);
						bubbleEvent = formEvent.BubbleEvent;
					}
				}
				eventInfo = null;
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventProgressBar);
			}
		}

		/// <summary>
		/// Has no bubble flag, so every module receives the status bar text and type; there is no
		/// license check.
		/// </summary>
		private static void EventStatusBar(string text, BoStatusBarMessageType messageType)
		{
			try
			{
				// Forward to modules
				for (int i = 0; i < AddonModules.Count; i++)
				{
					AddonModules[i].EventStatusBar(text, messageType);
				}
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventStatusBar);
			}
		}

		/// <summary>
		/// Print events go only to the licensed modules; no form adapter dispatch happens here.
		/// </summary>
		private static void EventPrint(ref PrintEventInfo eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				var formEvent = new B1PrintEvent(eventInfo, bubbleEvent);

				B1Form formInstance;
				if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD && eventInfo.ActionSuccess)
				{
					try
					{
						formInstance = B1Form.ActiveForm;
					}
					catch
					{
						return;
					}
				}
				else
				{
					formInstance = new B1Form(eventInfo.FormUID);
				}

				// Forward to modules
				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Valid)
				{
					for (int i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck ||
							LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventPrint(formEvent, formInstance);
								bubbleEvent = formEvent.BubbleEvent;
							}
						}
					}
				}

				eventInfo = null;
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventPrint);
			}
		}

		/// <summary>
		/// Report data events go only to the licensed modules, in order, until one clears
		/// BubbleEvent.
		/// </summary>
		private static void EventReportData(ref ReportDataInfo eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				var reportDataEvent = new B1ReportDataEvent(eventInfo, bubbleEvent);

				B1Form formInstance;
				if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD && eventInfo.ActionSuccess)
				{
					try
					{
						formInstance = B1Form.ActiveForm;
					}
					catch
					{
						return;
					}
				}
				else
				{
					formInstance = new B1Form(eventInfo.FormUID);
				}

				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Valid)
				{
					for (int i = 0; i < AddonModules.Count; i++)
					{
						if (!AddonModules[i].ModuleLicenseCheck ||
							LicenseController.IsComponentValid(AddonModules[i].ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								AddonModules[i].EventReportData(reportDataEvent, formInstance);
								bubbleEvent = reportDataEvent.BubbleEvent;
							}
						}
					}
				}
				eventInfo = null;
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventReportData);
			}
		}

		/// <summary>
		/// Forms whose type starts with "BEAS" in any case are skipped entirely. On BeforeAction,
		/// the data and edit menus and any extra structures that handlers filled with children are
		/// merged and added to the context menu, and empty ones are left out.
		/// </summary>
		private static void EventRightClick(ref ContextMenuInfo eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				B1Form eventForm;
				if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD && eventInfo.ActionSuccess)
				{
					try
					{
						eventForm = B1Form.ActiveForm;
					}
					catch
					{
						return;
					}
				}
				else
				{
					eventForm = new B1Form(eventInfo.FormUID);
				}

				// Never adapt form called beas because it is control and cannot be handled correctly!
				if (eventForm.TypeEx.ToUpperInvariant().StartsWith("BEAS"))
				{
					return;
				}

				var rightClickEvent = new B1RightClickEvent(eventInfo, bubbleEvent);

				//Forward to module forms
				ModuleFormAdapterExFormController.EventRightClickForSboFunctions(rightClickEvent, SboFunctionAssembly);

				// Forward to modules
				if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Valid)
				{
					for (int i = 0; i < AddonModules.Count; i++)
					{
						var module = AddonModules[i];
						if (!module.ModuleLicenseCheck ||
							LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							if (bubbleEvent)
							{
								module.EventRightClick(rightClickEvent, eventForm);
								bubbleEvent = rightClickEvent.BubbleEvent;
							}
						}
					}
				}

				// Detect if any of the adpapters tied to this form added anything to the menu - if so add the menustructures here
				if (rightClickEvent.BeforeAction)
				{
					if (rightClickEvent.DataMenu.Children.Any() ||
						rightClickEvent.EditMenu.Children.Any() ||
						rightClickEvent.AdditionalMenustructures.Count > 0)
					{
						var sboMenuStrucuturesToAdd = new List<B1MenuStructure>();
						if (rightClickEvent.DataMenu.Children.Count > 0)
						{
							sboMenuStrucuturesToAdd.Add(rightClickEvent.DataMenu);
						}
						if (rightClickEvent.EditMenu.Children.Count > 0)
						{
							sboMenuStrucuturesToAdd.Add(rightClickEvent.EditMenu);
						}

						foreach (var sboMenuStructure in rightClickEvent.AdditionalMenustructures)
						{
							if (sboMenuStructure.Children.Count > 0)
							{
								sboMenuStrucuturesToAdd.Add(sboMenuStructure);
							}
						}
						// Structures that share a parent are merged before they are added, so each
						// context menu entry is created once.
						new B1MenuStructureController().MergeAndCollectStuctures(sboMenuStrucuturesToAdd).AddMenuStructures();
					}
				}

				eventInfo = null;
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventRightClick);
			}
		}

		/// <summary>
		/// Adds a copy-system-information entry to the edit menu, with one child for each fact
		/// found about the clicked item. Nothing is added for the form types "BOY_41_SQLCHART" and
		/// "beas". The found syntax and DocEntry are kept in their controllers for when a child
		/// entry is chosen, and any failure while reading them becomes a status bar warning.
		/// </summary>
		private static void AddCopySystem(B1RightClickEvent pVal, B1Form eventForm)
		{
			try
			{
				string formType = eventForm.TypeEx;
				if (formType == "BOY_41_SQLCHART" || formType == "beas")
				{
					return;
				}
			}
			catch { }

			var copySystemMenuEntry = new B1MenuEntry("BOY_SBO_RCCOPY", "Elderix IT: " + SboTranslation.CopySystemInformation, 5, SBO.ID.Icon.Information);
			pVal.EditMenu.Children.Add(copySystemMenuEntry);

			try
			{
				string tableName = null;
				if (!string.IsNullOrEmpty(pVal.ItemUid))
				{
					var syntaxInformation = DynamicSyntaxInformationController.GetInformation(eventForm, pVal.ItemUid, pVal.ColUid);
					DynamicSyntaxInformationController.LastPressed = syntaxInformation;
					if (!string.IsNullOrEmpty(syntaxInformation.ItemSyntax))
					{
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCITEMSYN", string.Format(SboTranslation.CopyItemSyntax, syntaxInformation.ItemSyntax)));
					}
					if (!string.IsNullOrEmpty(syntaxInformation.TableSyntax))
					{
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCTABLESYN", string.Format(SboTranslation.CopyTableSyntax, syntaxInformation.TableSyntax)));
					}
					if (!string.IsNullOrEmpty(syntaxInformation.ItemUid))
					{
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCITEMUID", string.Format(SboTranslation.CopyItemUid, syntaxInformation.ItemUid)));
					}
					if (!string.IsNullOrEmpty(syntaxInformation.ColUid))
					{
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCCOLUID", string.Format(SboTranslation.CopyColumnUid, syntaxInformation.ColUid)));
					}
					if (!string.IsNullOrEmpty(syntaxInformation.TableName))
					{
						tableName = syntaxInformation.TableName;
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCTABLE", string.Format(SboTranslation.CopyTableName, syntaxInformation.TableName)));
					}
					if (!string.IsNullOrEmpty(syntaxInformation.TableField))
					{
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCFIELD", string.Format(SboTranslation.CopyTableFieldname, syntaxInformation.TableField)));
					}
					if (!string.IsNullOrEmpty(syntaxInformation.Value))
					{
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCVALUE", string.Format(SboTranslation.CopyValue, syntaxInformation.Value)));
					}
					if (!string.IsNullOrEmpty(syntaxInformation.GetSql()))
					{
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCSQL", "Copy SQL"));
					}
				}

				copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCFORMTYPE", string.Format(SboTranslation.CopyFormtype, eventForm.TypeEx)));

				DocEntryController.LastPressedDocEntry = DocEntryController.GetDocEntryFromForm(eventForm);
				// The DocEntry child appears only when a non-zero DocEntry was read from the form.
				if (DocEntryController.LastPressedDocEntry.HasValue && DocEntryController.LastPressedDocEntry.Value != 0)
				{
					copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCDOCENTRY", string.Format(SboTranslation.CopyDocEntry, DocEntryController.LastPressedDocEntry)));
				}

				if (tableName != null)
				{
					// The object type child appears only when a table name was found and maps to a
					// known object type.
					string objectType = SBO.ID.ObjectType.GetFromTable(tableName);
					if (objectType != null)
					{
						copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RCOBJTYPE", string.Format(SboTranslation.CopyObjectType, objectType)));
					}
				}

				copySystemMenuEntry.Children.Add(new B1MenuEntry("BOY_SBO_RC_TITLE", "Copy form title"));
			}
			catch (Exception ex)
			{
				string message = SboTranslation.CouldNotShowSystemInformationProperly;
				UI.Notification.StatusbarWarning(message + ": " + ex.Message);
				Log.WriteDefaultLogEntry(message + ": " + ex, LogEntryType.Warning);
			}
		}

		/// <summary>
		/// Does nothing unless the form with this uid is open. For an open form it calls the form
		/// adapters and then every licensed module; there is no bubbling, so each licensed module
		/// is called. When the extended business-logic marker file exists, each module call is
		/// followed by a status bar line describing the form. NamedPipeListenerDoWork calls this on
		/// its worker thread.
		/// </summary>
		private static void EventExternal(string formUid, ExternalEvent pVal)
		{
			try
			{
				bool formIsOpen;
				try
				{
					formIsOpen = B1Form.IsFormOpen(formUid, false);
				}
				catch (Exception ex)
				{
					Log.WriteDefaultLogEntry("Error in EventExternal getting form: " + ex, LogEntryType.Error);
					return;
				}

				if (formIsOpen)
				{
					var formInstance = new B1Form(formUid);
					ModuleFormAdapterExFormController.EventExternalForSboFunctions(pVal, SboFunctionAssembly);

					if (!AddonData.DoValidSystemCheck || License.Status == SboLicenseStatus.Valid)
					{
						for (int i = 0; i < AddonModules.Count; i++)
						{
							var module = AddonModules[i];
							if (!module.ModuleLicenseCheck ||
								LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
							{
								module.EventExternal(pVal, formInstance);
								try
								{
									if (new FileOptionController(FileType.ExtendedLogBusinessLogic).IsFilePresent(FileLocation.AddOnFolder))
									{
										string formType = "UNKNOWN";
										string formTitle = "UNKNOWN";
										string numberOfItems = "UNKNOWN";
										try
										{
											var externalForm = B1Form.GetForm(pVal.FormUid);
											formType = externalForm.TypeEx;
											formTitle = externalForm.Title;
											numberOfItems = externalForm.Items.Count.ToString();
										}
										catch { }
										UI.Notification.StatusbarWarning("External event happened: FormUID: " + pVal.FormUid + " - FormType: " + formType + " - NumberOfItemsOnForm " + numberOfItems + " - FormTitle: " + formTitle);
									}
								}
								catch { }
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				ShowError(ex, ErrorSource.EventExternal);
			}
		}


		#region Shutdown and Startup

		/// <summary>
		/// Stops the process monitor, sends feedback, and removes the menus between freeze and
		/// unfreeze unless the company is changing. Each module then gets EventShutdown, with true
		/// only for a client exit. A company change ends the process at once with -1; any other
		/// type starts Finish on a new thread, so this handler can return to the client before the
		/// exit.
		/// </summary>
		private static void ReactToShutdown()
		{
			_ = DI.Connection.SboCompany;
			StopProcessMonitorTimer();
			// Post feedback if any and if connected to DI
			Feedback.Control.Controller.SendData(_startupTime, AddonModules);

			try
			{
				if (_shutdownType != ShutdownType.ChangeInCompany)
				{
					UI.Notification.StatusbarWarning("1/2: " + AddonData.AddonHumanName + " - " + SboTranslation.GettingReadyToStop + "...");
					try
					{
						FreezeMainMenu();
						RemoveMenuItems();
					}
					finally
					{
						UnfreezeMainMenuAndUpdate();
					}

					UI.Notification.StatusbarSuccess("2/2: " + AddonData.AddonHumanName + " - " + SboTranslation.Stopped);
					UI.Notification.StatusbarClear();
				}

			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry(string.Format("Error during shutdown - {0}", ex), LogEntryType.Error);
			}
			finally
			{
				try
				{
					// Dispose things in the addon modules
					for (int i = 0; i < AddonModules.Count; i++)
					{
						AddonModules[i].EventShutdown(_shutdownType == ShutdownType.ShutdownClient);
					}
				}
				catch { }

				try
				{
					if (_shutdownType == ShutdownType.ChangeInCompany)
					{
						Environment.Exit(-1);
					}
					else
					{
						// Close assemblu and eventlog etc
						_shutdownThread = new System.Threading.Thread(Finish);
						_shutdownThread.Start();
					}
				}
				catch (Exception ex)
				{
					Log.WriteDefaultLogEntry(string.Format("Error during shutdown - {0}", ex), LogEntryType.Error);
				}
			}
		}

		/// <summary>
		/// Like ReactToShutdown, but it always removes the menus, passes true to every module's
		/// EventShutdown and always ends through Finish, even after an error.
		/// </summary>
		private static void ReactToCompanyChange()
		{
			StopProcessMonitorTimer();
			try
			{
				// Post feedback if any and if connected to DI
				Feedback.Control.Controller.SendData(_startupTime, AddonModules);

				UI.Notification.StatusbarWarning("1/2: " + AddonData.AddonHumanName + " - " + SboTranslation.GettingReadyToStop + "...");

				try
				{
					FreezeMainMenu();
					RemoveMenuItems();
				}
				finally
				{
					UnfreezeMainMenuAndUpdate();
				}


				// Dispose things in the addon modules
				for (int i = 0; i < AddonModules.Count; i++)
				{
					AddonModules[i].EventShutdown(true);
				}

				UI.Notification.StatusbarSuccess("2/2: " + AddonData.AddonHumanName + " - " + SboTranslation.Stopped);
				UI.Notification.StatusbarClear();
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry(string.Format("Error during com" + "pany change - {0}", ex), LogEntryType.Error);
			}
			finally
			{
				// Close assemblu and eventlog etc
				_shutdownThread = new System.Threading.Thread(Finish);
				_shutdownThread.Start();
			}
		}

		private static void StopProcessMonitorTimer()
		{
			try
			{
				_processMonitorTimer?.Stop();
			}
			catch { }
		}

		/// <summary>
		/// Runs on a language change. SetupLanguage comes before SetupMenuItems so the rebuilt menu
		/// texts use the new culture, and SetupData runs again after the menus.
		/// </summary>
		private static void ReinitializeMenuitems()
		{
			UI.Notification.StatusbarWarning("1/2: " + AddonData.AddonHumanName + " - " + SboTranslation.ReinitializingMenu + "...");
			try
			{
				FreezeMainMenu();
				RemoveMenuItems();

				// Update in case of language change
				SetupLanguage();

				SetupMenuItems();
				SetupData();
			}
			finally
			{
				UnfreezeMainMenuAndUpdate();
			}


			UI.Notification.StatusbarSuccess("2/2: " + AddonData.AddonHumanName + " - " + SboTranslation.ReadyToUse);
		}

		/// <summary>
		/// Removes the add-on header, the XML mode and clear-status items and the help root, then
		/// lets each module remove its own items.
		/// </summary>
		private static void RemoveMenuItems()
		{
			B1MenuItem.RemoveMenuItem(AddonData.ProductIdentifier);
			B1MenuItem.RemoveMenuItem("BOY_SBO_XMLMODE");
			B1MenuItem.RemoveMenuItem("BOY_SBO_CLEARSTA");
			B1MenuItem.RemoveMenuItem(SboFunctionMenuItems.AddonHelpAndSupport);

			// Main Class
			for (int i = 0; i < AddonModules.Count; i++)
			{
				AddonModules[i].RemoveMenuItems();
			}
		}

		/// <summary>
		/// Waits 500 ms so the calling handler can finish, then ends the process with -1.
		/// </summary>
		private static void Finish()
		{
			System.Threading.Thread.Sleep(500);
			Environment.Exit(-1);
		}

		public static bool IsB1SapHostedEnvironment { get; private set; }

		#endregion Shutdown and Startup

		public static bool ShowDetailedErrorDirectly { get; set; }

		public static void ShowError(Exception ex)
		{
			ShowError(ex, ErrorSource.Unknown);
		}

		/// <summary>
		/// Does the work of showing the error form or displaying the few known errors
		/// </summary>
		public static void ShowError(Exception ex, ErrorSource errorSource)
		{
			// Checked first so that a faulty HANA query cache entry is reported on the status bar
			// next to the error.
			DetectCorruptHanaQueryCache();
			ShowErrorController.ShowError(ex, errorSource, ShowDetailedErrorDirectly);
		}

		/// <summary>
		/// True when the message contains any of five HRESULT codes written in any of three
		/// spacings: "HRESULT: ", "HRESULT : " or "HRESULT:". The message is upper-cased first, so
		/// the case of the hex digits does not matter.
		/// </summary>
		public static bool ErrorWasSuppressed(Exception exception)
		{
			string errorToUpper = exception.Message.ToUpperInvariant();
			if (errorToUpper.Contains("HRESULT: 0X800706BA") || errorToUpper.Contains("HRESULT: 0X80010100 (RPC_E_SYS_CALL_FAILED)") || errorToUpper.Contains("HRESULT: 0X80028019 (TYPE_E_UNSUPFORMAT)") || errorToUpper.Contains("HRESULT: 0X800706BE") || errorToUpper.Contains("HRESULT: 0X80010108 (RPC_E_DISCONNECTED)") || errorToUpper.Contains("HRESULT : 0X800706BA") || errorToUpper.Contains("HRESULT : 0X80010100 (RPC_E_SYS_CALL_FAILED)") || errorToUpper.Contains("HRESULT : 0X80028019 (TYPE_E_UNSUPFORMAT)") || errorToUpper.Contains("HRESULT : 0X800706BE") || errorToUpper.Contains("HRESULT : 0X80010108 (RPC_E_DISCONNECTED)") || errorToUpper.Contains("HRESULT:0X800706BA") || errorToUpper.Contains("HRESULT:0X80010100 (RPC_E_SYS_CALL_FAILED)") || errorToUpper.Contains("HRESULT:0X80028019 (TYPE_E_UNSUPFORMAT)") || errorToUpper.Contains("HRESULT:0X800706BE") || errorToUpper.Contains("HRESULT:0X80010108 (RPC_E_DISCONNECTED)"))
			{
				return true;
			}
			return false;
		}

		public static void WarnMeIfDatabaseInDebugModeIsNotOneOfThese(params string[] databaseMatches)
		{
			// Calling it with no arguments stores an empty array, which turns the database name
			// check off.
			_databaseMatchesToWarnIfNotOneOfThese = databaseMatches;
		}

		internal static event AddOnDebugDelegate AddOnDebugEvent;
		internal static event MenuEventDelegate MenuDebugEvent;
		internal static event ItemEventDelegate ItemDebugEvent;
		internal static event DataEventDelegate DataDebugEvent;
		internal static event DynamicSyntaxReplaceEventDelegate DynamicSyntaxReplaceDebugEvent;

		public static void LogDebugAddonEvent(Func<AddOnDebugEventArgs> args)
		{
			AddOnDebugEvent?.Invoke(null, args());
		}

		/// <summary>
		/// With the null-conditional call, the factory runs only when something is subscribed, so
		/// the debug arguments cost nothing otherwise; the other LogDebug methods work the same
		/// way.
		/// </summary>
		private static void LogDebugMenuEvent(Func<MenuDebugEventArgs> args)
		{
			MenuDebugEvent?.Invoke(null, args());
		}

		private static void LogDebugItemEvent(Func<ItemDebugEventArgs> args)
		{
			ItemDebugEvent?.Invoke(null, args());
		}

		private static void LogDebugDataEvent(Func<DataDebugEventArgs> args)
		{
			DataDebugEvent?.Invoke(null, args());
		}

		internal static void LogDynamicSyntaxReplaceEvent(Func<DynamicSyntaxReplaceEventArgs> args)
		{
			DynamicSyntaxReplaceDebugEvent?.Invoke(null, args());
		}

		#region Setup initial connections

		private static void InitializeDefaultEventlog(AddonData addonData)
		{
			// Builds the log path from the user event log folder, the platform's directory
			// separator and "Eventlog.txt"; each call replaces Log.DefaultLog.
			Log.DefaultLog = new Log(string.Format("{0}{1}Eventlog.txt", addonData.GetUserEventlogFolder(), System.IO.Path.DirectorySeparatorChar));
		}

		/// <summary>
		/// Tries up to four times. First a normal connect, or Connect(true) in scripting mode. Then
		/// a fresh SboGuiApiClass and a connect, and the same again after a one-second pause.
		/// Finally, only when exactly one client is running and
		/// CanConnectUsingDeveloperConnection.txt is in the add-on folder, a developer-string
		/// connect, which Start checks later. Nothing is logged in hosted mode, because the event
		/// log does not exist yet at this point there.
		/// </summary>
		private static void ConnectToUi()
		{
			if (!IsB1SapHostedEnvironment)
			{
				Log.WriteExtendedDefaultLogEntry("ConnectToUi - Begin", ExtendedLogCategory.Startup); 
			}

			try
			{
				if (ScriptingMode)
				{
					UI.Connection.Connect(true);
				}
				else
				{
					UI.Connection.Connect();
				}
			}
			catch (Exception ex)
			{
				try
				{
					UI.Connection.SboGui = new SboGuiApiClass();
					UI.Connection.Connect();
					if (!IsB1SapHostedEnvironment)
					{
						Log.WriteDefaultLogEntry(string.Format("Made a 2nd chance UI-connection: {0}", ex), LogEntryType.Warning); 
					}
				}
				catch (Exception ex1)
				{
					try
					{
						System.Threading.Thread.Sleep(1000);
						UI.Connection.SboGui = new SboGuiApiClass();
						UI.Connection.Connect();
						if (!IsB1SapHostedEnvironment) 
						{
							Log.WriteDefaultLogEntry(string.Format("Made a 3nd chance UI-connection: {0}", ex1), LogEntryType.Warning); 
						}
					}
					catch (Exception ex2)
					{
						if (ProcessController.GetNumberOfB1ClientsRunning() == 1 && System.IO.File.Exists(AddonData.GetAddonFolder() + System.IO.Path.DirectorySeparatorChar + "CanConnectUsingDeveloperConnection.txt"))
						{
							if (!IsB1SapHostedEnvironment) 
							{
								Log.WriteDefaultLogEntry(string.Format("Made a 4th chance UI-connection (Using Developer Connection string): {0}", ex2), LogEntryType.Warning); 
							}
							UI.Connection.Connect(true);
							_uiConnectionWasMadeViaDeveloperConnectionString = true;
						}
						else
						{
							// Rethrows the third failure to Start's catch when the
							// developer-string fallback is not allowed.
							throw;
						}
					}
				}
			}

			// Set only after a successful attempt; AddonMenuItemHeader and the UI log entry both
			// check this flag.
			AddonData.ConnectedToUi = true;

			if (!IsB1SapHostedEnvironment)
			{
				UpdateDefaultEventLogWithUiInfo(); 
				Log.WriteExtendedDefaultLogEntry("ConnectToUi - End", ExtendedLogCategory.Startup); 
			}
		}

		private static void UpdateDefaultEventLogWithUiInfo()
		{

			if (AddonData.ConnectedToUi)
			{
				try
				{
					Log.WriteDefaultLogEntry(string.Format("Connected to UI API | Database: {0} | Username: {1}", CurrentDatabaseName, CurrentUsername));
				}
				catch { }
			}
		}

		/// <summary>
		/// These properties read the company facts from the UI API once and then serve the cached
		/// value; they all need a UI connection on first read.
		/// </summary>
		public static string CurrentCompanyName => string.IsNullOrEmpty(_currentCompanyName) ? _currentCompanyName = UI.Connection.SboApplication.Company.Name : _currentCompanyName;
		public static string CurrentDatabaseLocalization => string.IsNullOrEmpty(_currenctDatabaseLocalization) ? _currenctDatabaseLocalization = UI.Connection.SboApplication.Company.Localization : _currenctDatabaseLocalization;
		public static string CurrentServerName => string.IsNullOrEmpty(_currentServerName) ? _currentServerName = UI.Connection.SboApplication.Company.ServerName : _currentServerName;
		public static string CurrentInstallationId => string.IsNullOrEmpty(_currentInstallationId) ? _currentInstallationId = UI.Connection.SboApplication.Company.InstallationId : _currentInstallationId;
		public static string CurrentSystemId => string.IsNullOrEmpty(_currentSystemId) ? _currentSystemId = UI.Connection.SboApplication.Company.SystemId : _currentSystemId;
		public static BoSkinStyle CurrentSkinStyle => _currentSkinStyle == null ? (_currentSkinStyle = UI.Connection.SboApplication.SkinStyle).Value : _currentSkinStyle.Value;

		#region Setup External connections

		public static AddonVersionCheckStrategyEnum AddonVersionCheckStrategy { get; set; }

		/// <summary>
		/// Setup translation and Language information for the Addon and any modules
		/// </summary>
		private static void SetupLanguage()
		{
			Log.WriteExtendedDefaultLogEntry("SetupLanguage - Begin", ExtendedLogCategory.Startup);
			try
			{
				CurrentRunningLanguage = UI.Connection.SboApplication.Language;
			}
			catch (Exception ex)
			{
				CurrentRunningLanguage = BoLanguages.ln_English;
				Log.WriteDefaultLogEntry("Could not get SAP language so using English: " + ex, LogEntryType.Warning);
			}

			switch (CurrentRunningLanguage)
			{
				case BoLanguages.ln_Danish:
					SboTranslation.Culture = new System.Globalization.CultureInfo("da");
					LanguageIdentifier = "DK";
					break;
				case BoLanguages.ln_Norwegian:
					SboTranslation.Culture = new System.Globalization.CultureInfo("no");
					LanguageIdentifier = "NO";
					break;
				case BoLanguages.ln_German:
					SboTranslation.Culture = new System.Globalization.CultureInfo("de");
					LanguageIdentifier = "DE";
					break;
				case BoLanguages.ln_Dutch:
					SboTranslation.Culture = new System.Globalization.CultureInfo("nl");
					LanguageIdentifier = "NL";
					break;
				case BoLanguages.ln_French:
					SboTranslation.Culture = new System.Globalization.CultureInfo("fr");
					LanguageIdentifier = "FR";
					break;
				case BoLanguages.ln_Finnish:
					SboTranslation.Culture = new System.Globalization.CultureInfo("fi");
					LanguageIdentifier = "FI";
					break;
				case BoLanguages.ln_Czech_Cz:
				case BoLanguages.ln_Slovak_Sk:
					SboTranslation.Culture = new System.Globalization.CultureInfo("cs");
					LanguageIdentifier = "CZ";
					break;
				case BoLanguages.ln_Spanish_Ar:
				case BoLanguages.ln_Spanish_Pa:
				case BoLanguages.ln_Spanish:
				case BoLanguages.ln_Spanish_La:
					SboTranslation.Culture = new System.Globalization.CultureInfo("es");
					LanguageIdentifier = "ES";
					break;
				case BoLanguages.ln_Portuguese:
					SboTranslation.Culture = new System.Globalization.CultureInfo("pt");
					LanguageIdentifier = "PT";
					break;
				case BoLanguages.ln_Portuguese_Br:
					SboTranslation.Culture = new System.Globalization.CultureInfo("pt-BR");
					LanguageIdentifier = "PT-BR";
					break;
				case BoLanguages.ln_Hebrew:
					SboTranslation.Culture = new System.Globalization.CultureInfo("he");
					LanguageIdentifier = "HE";
					break;
				case BoLanguages.ln_Italian:
					SboTranslation.Culture = new System.Globalization.CultureInfo("it");
					LanguageIdentifier = "IT";
					break;
				case BoLanguages.ln_Russian:
					SboTranslation.Culture = new System.Globalization.CultureInfo("ru");
					LanguageIdentifier = "RU";
					break;
				case BoLanguages.ln_Swedish:
					SboTranslation.Culture = new System.Globalization.CultureInfo("sv");
					LanguageIdentifier = "SV";
					break;
				case BoLanguages.ln_Polish:
					SboTranslation.Culture = new System.Globalization.CultureInfo("pl");
					LanguageIdentifier = "PL";
					break;
				case BoLanguages.ln_Chinese:
					SboTranslation.Culture = new System.Globalization.CultureInfo("zh-CHS");
					LanguageIdentifier = "ZH-CHS";
					break;
				case BoLanguages.ln_TrdtnlChinese_Hk:
					SboTranslation.Culture = new System.Globalization.CultureInfo("zh-CHT");
					LanguageIdentifier = "ZH-CHT";
					break;
				case BoLanguages.ln_Japanese_Jp:
					SboTranslation.Culture = new System.Globalization.CultureInfo("ja");
					LanguageIdentifier = "ja";
					break;
				case BoLanguages.ln_Turkish_Tr:
					SboTranslation.Culture = new System.Globalization.CultureInfo("tr");
					LanguageIdentifier = "TR";
					break;
				default:
					SboTranslation.Culture = new System.Globalization.CultureInfo("en");
					LanguageIdentifier = "UK";
					break;
			}

			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];

				Log.WriteExtendedDefaultLogEntry("SetupLanguageAutomatically for module: " + module, ExtendedLogCategory.Startup);
				module.SetupLanguageAutomatically(module);

				Log.WriteExtendedDefaultLogEntry("SetupLanguageAutomatically for module: " + module, ExtendedLogCategory.Startup);
				module.SetupLanguage();

			}
			Log.WriteExtendedDefaultLogEntry("SetupLanguage - End (Was: " + LanguageIdentifier + ")", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// Does something only when IsDevelopmentMode is true and no menu "beas_0" exists. Menu
		/// "15874" is activated only when it is enabled and unchecked, so repeated starts leave it
		/// switched on instead of toggling it off.
		/// </summary>
		private static void SetDevelopmentMode()
		{
			if (!AddonData.IsDevelopmentMode)
			{
				return;
			}

			if (B1MenuItem.ExistMenuItem("beas_0"))
			{
				return;
			}
			var developmentMenuItem = B1MenuItem.GetMenuItem("15874");
			if (developmentMenuItem.Enabled && !developmentMenuItem.Checked)
			{
				developmentMenuItem.Activate();
			}
		}

		/// <summary>
		/// On failure with last error -131, it compares the LicenseServer value in the local DI API
		/// configuration file with the server that the UI's DI company reports. If they differ and
		/// the user agrees, the fixer tool runs and the connect is retried with attemptFix false,
		/// which reports success or failure in a message box. Any path then tries a second and, if
		/// needed, a third connect, and only the third failure reaches the caller.
		/// </summary>
		internal static void ConnectToDi(bool attemptFix = true)
		{
			Log.WriteExtendedDefaultLogEntry("ConnectToDi - Begin", ExtendedLogCategory.Startup);
			try
			{
				DI.Connection.Connect(UI.Connection.SboApplication);
				if (!attemptFix)
				{
					UI.Notification.MessageBox(SboTranslation
						.AutoFixWasSuccessfulPressOkToContinueWorking);
				}

			}
			catch (Exception)
			{
				// Try to fix where possible
				try
				{
					if (GetLastError.ErrorNumber == -131) // -131 = IDispatchError
					{
						if (!attemptFix)
						{
							UI.Notification.MessageBox(SboTranslation
								.AutoFixWasNotSuccessfulContactSapPartner);
							throw;
						}
						// Possiblllllll wrong reg entry -maybe automatically fixable
						string suspectedLicenseServer =
							((SAPbobsCOM.Company)UI.Connection.SboApplication.Company.GetDICompany()).LicenseServer;


						string localMachineFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
													  @"\SAP\SAP Business One DI API\Conf" +
													  @"\b1-local-machine.xml";

						if (System.IO.File.Exists(localMachineFilePath))
						{
							// Find the set in the xml
							var element =
								System.Xml.Linq.XElement.Load(localMachineFilePath)
									.Descendants()
									.Where(x => x.Name == "leaf" && x.HasAttributes)
									.ToList()
									.Where(
										x =>
											x.Attributes()
												.Any(
													y => y.Name == "name" && y.Value == "LicenseServer"))
									.FirstOrDefault();
							if (element == null)
							{
								// This rethrow stays inside the outer catch, so it leads to the
								// third connect attempt rather than out of the method.
								throw;
							}
							// Get the current value from the xml
							var currentXmlLicenseServerValue = element.Element("value");
							if (currentXmlLicenseServerValue == null)
							{
								throw;
							}
							// If target value is not set then it is not the right error - an simpler error is in place
							if (currentXmlLicenseServerValue.Value != suspectedLicenseServer)
							{
								// Prompt user to auto-fix
								if (UI.Notification.Prompt(string.Format(SboTranslation
									.AddonDetectedAnIncorrectConfigurationOnThisMachineThatPreventsItFromRunningCorrectlyAttemptToAutoFix,
									AddonData.AddonHumanName)))
								{
									UI.Notification.StatusbarWarning(SboTranslation
										.PerformingAutoFixPleaseWait);
									var pathToAutoFixFile = AddonData.GetAddonResourceFolder() + @"\" +
															"B1LocalMachineFileFixer.exe";

									var startInfo = new System.Diagnostics.ProcessStartInfo
									{
										Arguments = "\"" + localMachineFilePath + "\" \"" + suspectedLicenseServer + "\"",
										FileName = pathToAutoFixFile,
										WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
									};
									// Process.Start can return null, hence the null-conditional
									// call; otherwise the fixer is allowed to finish before the
									// company object is reset.
									System.Diagnostics.Process.Start(startInfo)?.WaitForExit();
									DI.Connection.ResetCompanyObject();
									ConnectToDi(attemptFix: false);
								}
							}
						}
					}
					DI.Connection.Connect(UI.Connection.SboApplication);
					Log.WriteDefaultLogEntry("Made a 2nd chance DI-connection", LogEntryType.Warning);
				}
				catch
				{
					DI.Connection.Connect(UI.Connection.SboApplication);
					Log.WriteDefaultLogEntry("Made a 3rd chance DI-connection", LogEntryType.Warning);
				}
			}


			// Set only after some attempt has succeeded; lazy mode leaves it false until
			// LazyConnectDiApi's task runs.
			AddonData.ConnectedToDi = true;
			Log.WriteExtendedDefaultLogEntry("ConnectToDi - End", ExtendedLogCategory.Startup);
		}

		private static void UpdateDefaultEventLogWithDiInfo()
		{
			if (AddonData.ConnectedToDi)
			{
				try
				{
					Log.WriteDefaultLogEntry(string.Format("Connected to DI-API | Addon version: {0} | SAP version: {1}", AddonData.AddOnVersionHuman, SboVersion.Raw));
				}
				catch { }
			}
		}

		#endregion Setup External connections		

		/// <summary>
		/// Clears the beas menu correction cache and loads the partner information. The feedback
		/// cache is loaded only with a UI connection. Each module's SetupData follows, in list
		/// order.
		/// </summary>
		private static void SetupData()
		{
			Log.WriteExtendedDefaultLogEntry("SetupData - Begin", ExtendedLogCategory.Startup);
			// Setup beas menu correction
			BeasMenuItemCorrectionHelper.ClearCache();

            PartnerInformationController.GetPartnerInformation();
            if (AddonData.ConnectedToUi)
            {
                Feedback.Control.Controller.CacheData();
            }

			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("SetupData for module " + module, ExtendedLogCategory.Startup);
				module.SetupData();
			}

            Log.WriteExtendedDefaultLogEntry("SetupData - End", ExtendedLogCategory.Startup);
		}
		
		/// <summary>
		/// Runs on the license worker and returns at most one action for RunWorkerCompleted to run,
		/// or null. It downloads and saves the license for "installation_BOY_system" and falls back
		/// to the copy saved in the database when the download fails. The license is then
		/// decrypted, validated and, for NoUserLicense, a slot is assigned. An invalid result
		/// queues the error message; a valid one queues expiry, payment or maintenance warnings and
		/// checks each component. Any exception becomes either a known-error form or a not-valid
		/// license with a queued failure form.
		/// </summary>
		public static Action LicenseSystemCheck()
		{
			Action result = null;
			string customerIdentifier = String.Empty;
			try
			{
				customerIdentifier = CurrentInstallationId + LicenseKeySeperator + CurrentSystemId;
				LicenseLogController.LogEvent("Starting License Check for: " + customerIdentifier);

				string encryptedLicense;
				bool wasConnected = true;
				try
				{
					encryptedLicense = LicenseChecker.DownloadEncryptedLicense(customerIdentifier, AddonData);
					LicenseLogController.LogEvent("Saving encrypted license to database");
					LicenseChecker.SaveEncryptedLicenseToDatabase(encryptedLicense, AddonData.ProductIdentifier, true);

					// An empty download means the server has no license. When an installation id
					// exists, the user has just been offered the trial page, so wasConnected
					// becomes false and no second error prompt is queued.
					if (encryptedLicense == string.Empty)
					{
						LicenseLogController.LogEvent("WARNING: Encrypted License was Empty");
						License = LicenseController.CreateLicenseDoesNotExistLicense(SboTranslation.LicenseDoesNotExist);
						Log.WriteDefaultLogEntry("License check: Got empty result from license server -> License does not exist", LogEntryType.Warning);

						if (!string.IsNullOrWhiteSpace(CurrentInstallationId) && CurrentInstallationId != "-1")
						{
							if (UI.Notification.Prompt(string.Format(SboTranslation.CouldNotFindAValidLicenseForWouldYouLikeToGoToTheElderixPortalToRegisterForAFreeTrialOfTheProduct, AddonData.AddonHumanName)))
							{
								if (AddonData.ProductIdentifier == "BOY_INTERCOMPANY")
								{
									ExternalLauncher.Run("https://portal.vendor.example/TryB1InterCompanyPartnerNewCustomerTrial");
								}
								else
								{
									ExternalLauncher.Run("https://www.vendor.example/Link/TryB1UP");	
								}
							}
							wasConnected = false;
						}
					}
				}
				catch (Exception ex)
				{
					LicenseLogController.LogEvent("WARNING: Error downloading and saving License - Trying last known license instead: " + ex.Message);
					Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Warning);
					encryptedLicense = LicenseChecker.GetEncryptedLicenseFromDatabase(AddonData.ProductIdentifier);
					if (encryptedLicense == string.Empty)
					{
						LicenseLogController.LogEvent("WARNING: Last known license was empty");
						// A timeout license is set only when the database holds no saved license
						// either.
						License = LicenseController.CreateTimeoutLicense(string.Format(SboTranslation.CouldNotRetreiveALicense, "https://license.vendor.example/") + " (Reason: " + ex.Message + ")");

						Log.WriteDefaultLogEntry("License check: Error contacting license server (" + ex.Message + "). Could not retrieve license from local cache database either -> License timeout", LogEntryType.Warning);
					}
					else
					{
						LicenseLogController.LogEvent("INFO: Last known license was used");
						Log.WriteDefaultLogEntry("License check: Error contacting license server (" + ex.Message + ") -> Retrieved license from local cache database instead");
					}
				}

				// When no license text was obtained, License already holds the does-not-exist or
				// timeout license set above, and the status checks below use that.
				if (encryptedLicense != string.Empty)
				{
					LicenseLogController.LogEvent("Decrypting License data");

					List<string> warnings;
					License = LicenseController.DecryptLicenseData(encryptedLicense, out warnings, SboTranslation.InternalErrorLicenseWasEmpty, SboTranslation.DataWasCorruptMalformedXml, SboTranslation
						.DataWasCorruptNotCorrectSchema, SboTranslation.DataWasCorruptParseError);


					foreach (var warning in warnings)
					{
						LicenseLogController.LogEvent("Warning in license data: " + warning);
						Log.WriteDefaultLogEntry(warning, LogEntryType.Warning);
					}

					// Validation runs only on a license that decrypted cleanly; any other status
					// passes on unchanged.
					if (License.Status == SboLicenseStatus.Decrypted)
					{
						LicenseLogController.LogEvent("Validating License");
						LicenseChecker.ValidateLicense(AddonData, License);
					}
				}

				if (License.Status == SboLicenseStatus.NoUserLicense)
				{
					LicenseLogController.LogEvent("User not assigned license >> Trying to Auto-assign user to free slot");
					LicenseChecker.AutoAssignLicenseToUserAndRevalidateLicense(AddonData, License);
				}

                if (License.Status != SboLicenseStatus.Valid)
				{
					LicenseLogController.LogEvent("ERROR: License is not valid - Reason: " + License.InvalidReasonText);
					// A false here means the user has just seen the trial prompt, so no error
					// message is queued; the modules are still told about the invalid status.
					if (wasConnected)
					{
						result = ShowLicenseErrorMessage;
					}
					PostLicenseCheck();
				}
				else // Valid license
				{
					LicenseLogController.LogEvent("SUCCESS: License is valid");
					LicenseLogController.LogEvent("-- Customer Identifier: '" + License.CustomerIdentifier + "'");
					LicenseLogController.LogEvent("-- Product Name: '" + License.ProductName + "'");
					LicenseLogController.LogEvent("-- Users: '" + License.NumberOfUsers + "'");
					LicenseLogController.LogEvent("-- State: '" + License.State + "'");
					LicenseLogController.LogEvent("-- Status: '" + License.Status + "'");
					LicenseLogController.LogEvent("-- ValidFrom: '" + License.ValidFrom + "'");
					LicenseLogController.LogEvent("-- ValidTo: '" + License.ValidTo + "'");
					LicenseLogController.LogEvent("-- Max Version: '" + License.Version + "'");
					LicenseLogController.LogEvent("-- DB Valid: '" + License.DbValid + "'");
					LicenseLogController.LogEvent("-- Is Temporary: '" + License.IsLicenseTemporary + "'");
					LicenseLogController.LogEvent("-- License Type: '" + License.LicenseType + "'");
					LicenseLogController.LogEvent("-- Maintenance Warning: '" + License.MaintenanceWarning + "'");
					LicenseLogController.LogEvent("-- Price Model Identifier: '" + License.PriceModelIdentifier + "'");
					LicenseLogController.LogEvent("-- Maintenance From: '" + License.AdditionalData?.MaintenanceFrom.ToShortDateString() + "'");
					LicenseLogController.LogEvent("-- Maintenance To: '" + License.AdditionalData?.MaintenanceTo.ToShortDateString() + "'");
					LicenseLogController.LogEvent("-- Edition: '" + License.Edition + "'");

					foreach (var component in License.Components)
					{
						var licenseComponent = component.Value;
						LicenseLogController.LogEvent(string.Format("-- Component: {0} - {1} users - From/To: '{2}'-'{3}' - License Type: {4}",
							licenseComponent.ProductName, licenseComponent.NumberOfUsers,
							licenseComponent.ValidFrom.ToShortDateString(), licenseComponent.ValidTo.ToShortDateString(),licenseComponent.LicenseType));
					}


					LicenseLogController.LogEvent("-- Generated Date: " + License.GeneratedDate.ToLongDateString() + " @ " + License.GeneratedDate.ToShortTimeString());

					
					
					// Days counts whole days only. Example: ValidTo ten days away gives 10, which
					// is at most 15, so an expiry message is queued; a ValidTo already passed
					// gives a negative count and takes the same branch.
					var validToSpan = License.ValidTo - DateTime.Today;
					var maintenanceToSpan = License.AdditionalData.MaintenanceTo - DateTime.Today;
					if (validToSpan.Days <= 15)
					{
						LicenseLogController.LogEvent("License is valid but in expire mode (less than 15 days left)");
						result = () =>
						{
							string expireWarningMessage = string.Format(SboTranslation

							.LicenseWillExpire, AddonData.AddonHumanName, validToSpan.Days, customerIdentifier);
							if (License.State == "AWAITING_PAYMENT")
							{
								expireWarningMessage += " \n\r\n\r" + SboTranslation.DemoDueToMissingPayment;
							}
							UI.Notification.MessageBox(expireWarningMessage);
						};
					}
					else if (maintenanceToSpan.Days > 0 && maintenanceToSpan.Days <= 15)
					{
						LicenseLogController.LogEvent("License is in await payment mode (less than 15 days left)");
						if (License.State == "AWAITING_PAYMENT")
						{
							result = () =>
							{
								UI.Notification.MessageBox(string.Format(SboTranslation
									.LicenseReversalWarning, AddonData.AddonHumanName, maintenanceToSpan.Days, customerIdentifier));
							};
						}
					}

					foreach (var component in License.Components)
					{
						SetValidityOfComponent(component.Value);
					}

					PostLicenseCheck();
					if (License.Version != null)
					{
						var maintenanceTo = License.AdditionalData.MaintenanceTo;
						if (maintenanceTo != DateTime.MaxValue)
						{
							// The result holds a single action, so this maintenance warning
							// replaces any expiry or payment warning queued above.
							if (maintenanceTo < DateTime.Today && License.MaintenanceWarning)
							{
								LicenseLogController.LogEvent("License has Maintenance Warning Active");
								var maintenanceYear = maintenanceTo.Year;
								result = () =>
								{
									try
									{
										if (!UI.Notification.Prompt(string.Format(SboTranslation.MaintenanceWarning,
											AddonData.AddonHumanName, maintenanceYear),
											SboTranslation.Continue, SboTranslation.MoreInfo))
										{
											ExternalLauncher.Run("https://www.vendor.example/MaintenanceWarning");
										}
									}
									catch (Exception ex)
									{
										Log.WriteDefaultLogEntry("Error in non blocking Prompt: " + ex);
									}
								};
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				// Runs before the known-error check so that a faulty HANA query cache is reported
				// even when this error is recognised.
				DetectCorruptHanaQueryCache();
				KnownErrorResult knownError;
				try
				{
					knownError = KnownErrorController.CheckForKnownErrors(ex, ErrorSource.Startup);
				}
				catch
				{
					knownError = new KnownErrorResult(false, false, string.Empty, true);
				}

				// Because we are checking for license we need to check if we have a known error in th DI-API or elsewhere
				if (knownError.WasKnownError)
				{
					if (knownError.ShouldDisplayErrorForm)
					{
						new ErrorForm(AddonData, ex, knownError.SolutionUrl) { TopMost = true }.ShowDialog();	
					}
				}
				else
				{
					License = LicenseController.CreateNotValidLicense(ex.Message);

					Log.WriteDefaultLogEntry("License check: failed to pass license check - " + License.InvalidReasonText, LogEntryType.Warning);
					Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Warning);

					result = () =>
					{
						try
						{
							LicenseCheckFailedForm.OpenForm();
						}
						catch (Exception)
						{
							// Should the detailed licens error fail - we have a problem and can't open a form so we use standard confirm window instead

							UI.Notification.MessageBox("SAP error during startup check. Error was: " + ex.Message + Environment.NewLine + " Please contact support and include the eventlog from the machine." + Environment.NewLine + AddonData.ProductIdentifier + " (" + customerIdentifier + ")");
						}
					};
				}
			}

			return result;
		}

		/// <summary>
		/// Acts only on HANA connections and swallows its own failures, since it runs from inside
		/// error handling.
		/// </summary>
		private static void DetectCorruptHanaQueryCache()
		{
			try
			{
				if (IsHanaConnection && !QueryCacheDatabaseController.WasLastQueryCacheCorrect())
				{
					UI.Notification.StatusbarError("System detected an incorrect HANA SQL in Elderix Query Cache System. They issue have now been tried to be auto-fixed. Please try to restart '" + AddonData.AddonHumanName + "'. If not resolved after a restart then please contact your SAP Partner");
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// A module without its own license check receives the overall status. A module with one
		/// receives its component's status, or ExpiredOrWrongProduct when the license has no
		/// component for its product identifier.
		/// </summary>
		private static void PostLicenseCheck()
		{
			foreach (var module in AddonModules)
			{
				var licenseComponentStatus = License.Status;
				if (module.ModuleLicenseCheck)
				{
					licenseComponentStatus = License.Components.ContainsKey(module.ModuleProductIdentifier) ? License.Components[module.ModuleProductIdentifier].Status : SboLicenseStatus.ExpiredOrWrongProduct;
				}
				
				module.PostLicenseCheck(LicenseChecker.ConvertSboLicenseStatus(licenseComponentStatus));
			}
		}

		/// <summary>
		/// A modal active form is moved up by its own height. With a non-modal active form the
		/// detailed failure form opens, and if that fails a prompt chosen by license status is
		/// shown instead. With a modal active form only a status bar error is shown.
		/// </summary>
		private static void ShowLicenseErrorMessage()
		{
			try
			{
				var activeForm = UI.B1Form.ActiveForm;
				if (activeForm.Modal)
				{
					activeForm.Top -= activeForm.Height;
				}
			}
			catch { }

			Log.WriteDefaultLogEntry("License check: failed to pass license check - " + License.InvalidReasonText, LogEntryType.Warning);
			var message = String.Format(SboTranslation.FailedToPassLicenseCheck, AddonData.AddonHumanName + " (" + AddonData.ProductIdentifier + ")", License.InvalidReasonText, CurrentInstallationId + " (ID: " + CurrentSystemId + ")");
			if (!UI.B1Form.ActiveForm.Modal)
			{
				try
				{
					LicenseCheckFailedForm.OpenForm();
				}
				catch (Exception)
				{
					// Should the detailed licens error fail - we have a problem and can't open a form so we use standard confirm window instead
					switch (License.Status)
					{
						case SboLicenseStatus.NoUserLicense:
						case SboLicenseStatus.TimeOut:
						case SboLicenseStatus.NotExists:
							if (UI.Notification.Prompt(message + Environment.NewLine + SboTranslation.OpenLicenseAdministration))
							{
								LicenseForm.OpenForm();
							}
							break;
						default:
							if (UI.Notification.Prompt(message + Environment.NewLine + "Go to online license administration now?"))
							{
								ExternalLauncher.Run("https://license.vendor.example");
							}
							break;

					}
				}
			}
			else
			{
				UI.Notification.StatusbarError(message);
			}
		}

		/// <summary>
		/// Inside ValidFrom to ValidTo, an assigned user who is not a different support user is
		/// warned when 15 days or fewer remain. If more users are assigned than the component
		/// allows and the current user is one of them, the component is marked invalid. Outside
		/// that range the component is marked expired. Example: NumberOfUsers 5 with 6 assignments
		/// marks it invalid for an assigned user, while an unassigned user reaches
		/// ValidateComponent.
		/// </summary>
		private static void SetValidityOfComponent(LicenseComponent licenseComponent)
		{
			var now = DateTime.Today;
			var currentUsername = CurrentUsername;
			var userAssignments = UserAssignmentController.GetUserAssignments(licenseComponent.ProductIdentifier);
			var userIsInAssignmentList = (userAssignments.HasUserALicense(currentUsername));

			if (licenseComponent.ValidFrom <= now && now <= licenseComponent.ValidTo)
			{
				TimeSpan validToSpan = licenseComponent.ValidTo - now;
				if (validToSpan.Days <= 15 && (userIsInAssignmentList) &&
					!userAssignments.UserIsDifferentSupportUser(currentUsername))
				{
					var warningText = string.Format("License component {0} will expire in {1} days. After this time you will not be able to run the component and you need to contact your partner regarding purchase.", licenseComponent.ProductName, validToSpan.Days);
					LicenseLogController.LogEvent(warningText);
					if (licenseComponent.State == "AWAITING_PAYMENT")
					{
						warningText += " \n\r\n\rReason: There are pending payments tied to your license. As soon as payment is processed this message will not appear again";
					}
					ShowExpireMessageBoxWithMoreInfoButton(warningText);
				}

				if (userAssignments.GetAssigmentCount() > licenseComponent.NumberOfUsers && userIsInAssignmentList)
				{
					if (!userAssignments.UserIsDifferentSupportUser(currentUsername))
					{
						LicenseController.SetComponentAsInvalidumberOfAssigedUsers(licenseComponent);
						string message = string.Format("License component {0} has {1} users assigned but license only allow {2}. Please reduce license-count in license-administration.",
							licenseComponent.ProductName, userAssignments.GetAssigmentCount(), licenseComponent.NumberOfUsers);
						LicenseLogController.LogEvent(message);
						UI.Notification.MessageBox(message);
					}
				}
				else
				{
					LicenseController.ValidateComponent(licenseComponent, userIsInAssignmentList);
				}
			}
			else
			{
				LicenseController.SetComponentAsExpired(licenseComponent);
				if (userIsInAssignmentList && !userAssignments.UserIsDifferentSupportUser(currentUsername))
				{
					var warningText = "License component " + licenseComponent.ProductName +
											" has expired. Please contact your partner for purchase";
					LicenseLogController.LogEvent(warningText);
					ShowExpireMessageBoxWithMoreInfoButton(warningText);
				}
			}
		}

		/// <summary>
		/// Button 1 is the default; only a press of the second, more-information button opens the
		/// link.
		/// </summary>
		private static void ShowExpireMessageBoxWithMoreInfoButton(string message)
		{
			if (UI.Notification.Prompt(message, SboTranslation.Ok, SboTranslation.MoreInfo, string.Empty, UI.MessageBoxButton.Button1) == UI.MessageBoxButton.Button2)
			{
				ExternalLauncher.Run("https://www.vendor.example/Link/B1UPCOMPONENTEXPIRE");
			}
		}

		/// <summary>
		/// A worker exception marks License as failed and shows the error; otherwise
		/// LicenseCheckCompleted is raised. After that, any action that LicenseSystemCheck returned
		/// is run.
		/// </summary>
		private static void LicenseCheckWorkerComplete(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				LicenseController.SetLicenseAsFailedByException(e.Error, License);
				Log.WriteDefaultLogEntry("License check: failed to pass license check (end of worker) - " + e.Error, LogEntryType.Error);
				ShowLicenseErrorMessage();
			}
			else
			{
				InvokeLicenseCheckCompleted();
			}
			var errorMessageFunction = e.Result as Action;
			errorMessageFunction?.Invoke();
		}

		private static void LicenseCheckDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// The returned action travels in e.Result to LicenseCheckWorkerComplete, which runs
			// it.
			e.Result = LicenseSystemCheck();
		}
		#endregion Setup External connections

		#region Post Startup
		/// <summary>
		/// Runs after the event filter and help buttons exist, but before last-value items and
		/// client event handlers are attached.
		/// </summary>
		private static void PostStartup()
		{
			Log.WriteExtendedDefaultLogEntry("PostStartup - Begin", ExtendedLogCategory.Startup);
			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("PostStartup for module " + module, ExtendedLogCategory.Startup);
				module.PostStartup();
			}
			Log.WriteExtendedDefaultLogEntry("PostStartup - End", ExtendedLogCategory.Startup);
		}

		/// <summary>
		/// The last module hook in Start, called after handlers, the license check, the pipe
		/// listener and lazy DI have all been started.
		/// </summary>
		private static void PostEventHandlers()
		{
			Log.WriteExtendedDefaultLogEntry("PostEventHandlers - Begin", ExtendedLogCategory.Startup);
			for (int i = 0; i < AddonModules.Count; i++)
			{
				var module = AddonModules[i];
				Log.WriteExtendedDefaultLogEntry("PostEventHandlers for module " + module, ExtendedLogCategory.Startup);
				module.PostEventHandlers();
			}
			Log.WriteExtendedDefaultLogEntry("PostEventHandlers - End", ExtendedLogCategory.Startup);
		}


		/// <summary>
		/// Runs on a thread-pool task. It connects DI if the connection is not yet initialized,
		/// recording that lazy mode did the connecting, and then calls each module's
		/// PostLazyDiApiConnect even when DI was already connected. Errors go to ShowError from
		/// that task's thread.
		/// </summary>
		private static void LazyConnectDiApi()
		{
			if (LazyDiApiConnection)
			{
				Task.Factory.StartNew(() =>
				{
					try
					{
						Log.WriteExtendedDefaultLogEntry("LazyConnectDiApi - Begin", ExtendedLogCategory.Startup);

						if (!DI.Connection.Initialized)
						{
							FeedbackUsedLazyDiApiConnection = true;
							ConnectToDi();
						}
						for (int i = 0; i < AddonModules.Count; i++)
						{
							var module = AddonModules[i];
							Log.WriteExtendedDefaultLogEntry("LazyConnectDiApi for module " + module, ExtendedLogCategory.Startup);
							module.PostLazyDiApiConnect();
						}
						Log.WriteExtendedDefaultLogEntry("LazyConnectDiApi - End", ExtendedLogCategory.Startup);
					}
					catch (Exception ex)
					{
						Addon.ShowError(ex, ErrorSource.Startup);
					}
				});

			}
		}
		#endregion Post Startup

		public delegate void LicenseCheckCompleteDelegate(EventArgs e);
	}
}
