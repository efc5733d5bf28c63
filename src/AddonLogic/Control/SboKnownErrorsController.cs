/*
 * Builds a fixed catalogue of known-error records and exposes a versioned JSON file name and path
 * under a caller-supplied directory. Each record pairs one or more cause strings with exactly one
 * solution for DatabaseType.All. CreateKnownErrors calls every private factory once and returns a
 * new list, so each call yields new objects and no state is shared between calls. Every factory
 * follows the same steps: it constructs a KnownError from a hard-coded GUID string, adds its cause
 * texts, then adds a single Solution built from text constants.
 */
using SBO.KnownError;
using SBO.KnownError.Model;
using System.Collections.Generic;
using System.IO;

namespace SBO.AddonLogic.Control
{
    /// <summary>
    /// Holds no state beyond the three get-only strings set in the constructor. Every known error
    /// is rebuilt from constants on each CreateKnownErrors call, so nothing here is cached or
    /// shared between callers.
    /// </summary>
    public class SboKnownErrorsController : IKnownErrorController
    {
        /// <summary>
        /// Fixed to "V1" in the constructor and built into FileName. A different value changes
        /// which file FilePath points at.
        /// </summary>
        public string Version { get; }

        public string FileName { get; }

        /// <summary>
        /// Combines the constructor's directory with FileName. For a directoryPath of C:\Data this
        /// is C:\Data\V1_SboFunctionsErrors.json.
        /// </summary>
        public string FilePath { get; }

        public SboKnownErrorsController(string directoryPath)
        {
            // Version is assigned first because the next line builds FileName from it. With the
            // order reversed, the null Version would concatenate as empty and FileName would be
            // just "_SboFunctionsErrors.json".
            Version = "V1";
            FileName = Version + "_SboFunctionsErrors.json";
            // Path.Combine throws ArgumentNullException when directoryPath is null, so
            // construction fails instead of producing a path. An empty directoryPath yields just
            // the bare file name.
            FilePath = Path.Combine(directoryPath, FileName);
        }

        /// <summary>
        /// Returns 32 entries, one per private factory, each freshly constructed. Callers may
        /// change the returned list or its items without affecting later calls. Nothing is read
        /// from or written to FilePath here.
        /// </summary>
        public List<KnownError.Model.KnownError> CreateKnownErrors()
        {
            // The initializer order decides the list order, not the order in which the factories
            // are declared. The -304 and metadata entries are declared first but come last.
            var knownErrorList = new List<KnownError.Model.KnownError>
            {
                CreateKnownError4008DiConnect(),
                CreateKnownErrorClassNotRegistrated(),
                CreateKnownErrorCouldNotCommitTransaction(),
                CreateKnownErrorDatabaseserverTypeNotSupported(),
                CreateKnownErrorENoInterface(),
                CreateKnownErrorErrorExtractingDllFromCab(),
                CreateKnownErrorFormCacheDataIssues(),
                CreateKnownErrorInvalidForm(),
                CreateKnownErrorLoggedInUserDoNotHavePermission(),
                CreateKnownErrorMenuAlreadyExist(),
                CreateKnownErrorModalForm(),
                CreateKnownErrorNoEula(),
                CreateKnownErrorNoMoreThreads(),
                CreateKnownErrorNoSapLicense(),
                CreateKnownErrorPasswordExpired(),
                CreateKnownErrorProtectedMemory(),
                CreateKnownErrorRefCountForThisObjectIsHigherThenZero(),
                CreateKnownErrorResourceError(),
                CreateKnownErrorRpcServerUnavailable(),
                CreateKnownErrorSapLicenseError(),
                CreateKnownErrorServerThrewAnException(),
                CreateKnownErrorSldDiConnect(),
                CreateKnownErrorSubMenuNull(),
                CreateKnownErrorTheTypeInitializerThrewAnException(),
                CreateKnownErrorTheTypeInitializerThrewAnExceptionNotFound(),
                CreateKnownErrorCouldNotCreateUdo(),
                CreateKnownErrorUnableToConnectWithTheSpecifiedUsernameAndOrPassword(),
                CreateKnownErrorUnableToSetPermission(),
                CreateKnownErrorUiServerIsDown(),
                CreateKnownErrorUserBlank(),
                CreateKnownError304(),
                CreateKnownMissingMetadata()
            };

            return knownErrorList;
        }

        /// <summary>
        /// Unlike the other factories, this one and CreateKnownMissingMetadata are instance
        /// methods. Neither reads any instance member, so the result does not depend on the
        /// constructor's directory.
        /// </summary>
        private KnownError.Model.KnownError CreateKnownError304()
        {
            // Each factory passes a hard-coded GUID string to the KnownError constructor, so a
            // record keeps the same identifier on every call. Editing a GUID gives the record a
            // new identity.
            const string defaultGuid = "220295f7-48b9-41fc-8e43-35cc1573bf2f";
            // The cause keeps the trailing " - " after the code. The -304, -5002, -4008, -8037 and
            // -131 causes all use this form, whereas -1116 and -4009 are listed bare.
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("-304 - ");

            //Solutions 
            const string title = "After upgrade from SBO9.2 PL10 or Lower add-on does not start due to a SAP BUG (SAP Note: 2702008)";
            const string message = "Please restart SAP Business One or Upgrade SAP Business One";

            // The arguments are title, an empty reason, message, link and an empty final argument.
            // Other factories hold the third argument in a constant named reason, which shows it
            // is the reason slot.
            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, message,
               "https://www.addon-vendor.example/Link/DI304", string.Empty));
            return ke;
        }

        /// <summary>
        /// Same shape as CreateKnownError304: one coded cause with trailing separator and one
        /// solution whose reason and final argument are both empty.
        /// </summary>
        private KnownError.Model.KnownError CreateKnownMissingMetadata()
        {
            const string defaultGuid = "220295f7-57b9-41fc-8e43-35cc1573bf2f";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("-5002 - ");

            //Solutions 
            const string title = "A Potential Metadata corruption was detected (This can happen if a Table/Fields/UDO exist in database but in SAP Metadata, or vice versa)";
            const string message = "Follow SAP Note 1076082 and if any results from Queries contact SAP Support";

            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, message,
               "https://launchpad.support.sap.com/#/notes/1076082", string.Empty));
            return ke;
        }

        /// <summary>
        /// Unlike the coded entries, the cause here is a full English sentence, including its
        /// closing period, rather than a code or fragment.
        /// </summary>
        private KnownError.Model.KnownError CreateKnownErrorUserBlank()
        {
            const string defaultGuid = "2b294cdb-a81a-469f-9dde-ca080f85d354";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Currently logged in user was blank.");

            //Solutions 
            const string title = "Due to a SAP bug where user-information is lost.";
            const string message = "Please restart SAP Business One";

            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, message,
               "https://www.addon-vendor.example/Link/UserEmpty", string.Empty));

            return ke;
        }

        /// <summary>
        /// A static factory, like every factory after it. It pairs the -4008 code with a restart
        /// solution that has a link but no final keyword.
        /// </summary>
        private static KnownError.Model.KnownError CreateKnownError4008DiConnect()
        {
            const string defaultGuid = "2b294cdb-a81a-469f-9dde-ca080f85d130";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("-4008 - ");

            //Solutions 
            const string title = "This normally happen if you have just created this database";
            const string message = "Restart SAP Business One client and check if error persists";

            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, message,
               "https://www.addon-vendor.example/Link/Error4008", string.Empty));
            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorClassNotRegistrated()
        {
            const string defaultGuid = "c4492dc7-b1c1-4b0d-a071-16052c717302";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("HRESULT: 0x80040154 (REGDB_E_CLASSNOTREG)");
            // The same HRESULT text is added three times, with different spacing around the colon,
            // so each spacing appears as its own cause entry. The E_NOINTERFACE and
            // RPC_E_SERVERFAULT entries repeat this pattern.
            ke.AddCause("HRESULT : 0x80040154 (REGDB_E_CLASSNOTREG)");
            ke.AddCause("HRESULT:0x80040154 (REGDB_E_CLASSNOTREG)");

            //Solutions 
            const string title = "DI-API is not installed/corrupt or wrong add-on-version vs SAP version (Install a SBO10 Add-on on 9.x or vice versa)";
            const string message = "Install/reinstall DI-API and try again or install correct Add-on version";

            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, message,
               "https://www.addon-vendor.example/Link/REGDB_E_CLASSNOTREG", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorCouldNotCommitTransaction()
        {
            const string defaultGuid = "c9804c4a-42cc-45ca-ae95-10f6e2ea3ecb";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("-1116");

            //Solutions 
            const string title = "Stored Procedure misconfiguration or HANA Object_type variable in StoredProcedure too short";
            const string message = "Correct misconfiguration in the SBO_SP_TransactionNotification";

            // The final argument carries the keyword HANA_SP_AUTOFIX, the only solution here with
            // both a link and a keyword. It is still filed under DatabaseType.All like every other
            // solution.
            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, message,
               "https://www.addon-vendor.example/Link/SboSpTransactionNotificationProblem", "HANA_SP_AUTOFIX"));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorDatabaseserverTypeNotSupported()
        {
            const string defaultGuid = "41f651ea-406b-4f39-8877-9b4346f9afaa";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Database server type not supported");

            //Solutions 
            const string title = "SAP is currently unable to accept new add-on connections.";
            const string message = "Please start the add-on again manually";

            // Both trailing arguments are empty, so this solution has neither a link nor a
            // keyword; the license-server entry has the same shape.
            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, message, string.Empty, string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorENoInterface()
        {
            const string defaultGuid = "c7bd3333-e4ee-4999-aeea-e769850113f8";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("HRESULT: 0x80004002 (E_NOINTERFACE)");
            ke.AddCause("HRESULT : 0x80004002 (E_NOINTERFACE)");
            ke.AddCause("HRESULT:0x80004002 (E_NOINTERFACE)");

            //Solutions 
            const string title = "DI-API not installed or corrupt";
            const string message = "Please try to install/reinstall DI-API and try again";

            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, message,
               "https://www.addon-vendor.example/Link/DI_NOINTERFACE", string.Empty));
            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorErrorExtractingDllFromCab()
        {
            const string defaultGuid = "ef02dfea-df76-4eaf-abc5-83cd9fef5d95";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("-112 - Error extracting from cab");
            // Three differently worded causes, one carrying the -112 code and two without any
            // code, all share the single solution below.
            ke.AddCause("Error extracting dll from cab");
            ke.AddCause("Failed to Extract OBServer.dll from CAB File");

            //Solutions 
            const string title = "'Out of disk-space' or 'SBO-COMMON Database Corruption' or 'The temp-path definition is wrong'";
            // The constant is named notes but is passed in the fourth position, where the other
            // factories pass their message constant.
            const string notes = "See more info link on how to resolve the 3 issues";

            ke.AddSolution(new Solution(DatabaseType.All, title, string.Empty, notes,
               "https://www.addon-vendor.example/Link/FailedToExtractFromCab", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorFormCacheDataIssues()
        {
            const string defaultGuid = "ec846666-ec32-4f7c-b4c4-29ebacd12c74";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Could not find Item with UID");
            ke.AddCause("Error working with userdatasource");

            //Solutions 
            ke.AddSolution(new Solution(DatabaseType.All, string.Empty, string.Empty, string.Empty, string.Empty, "RESET_XML_AUTOFIX"));
            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorInvalidForm()
        {
            const string defaultGuid = "8f0eb44d-cd7e-47da-8013-42b1ffcd06e1";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Form - Invalid Form");

            //Solutions 
            const string title = "A Windows that was closed was referenced";
            // The reason repeats the cause text verbatim. The keyword IGNORE is also used by the
            // sub-menu entry, and no link is supplied.
            const string reason = "Form - Invalid Form";
            const string message = "If found during development this could indicate a coding error";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message, string.Empty, "IGNORE"));

            return ke;
        }

        /// <summary>
        /// One of the few entries with a non-empty reason, passed between title and message as in
        /// the six-argument layout used throughout.
        /// </summary>
        private static KnownError.Model.KnownError CreateKnownErrorLoggedInUserDoNotHavePermission()
        {
            const string defaultGuid = "6bef9a4d-de16-4aa6-abf5-f5c9f33ffd33";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("The logged-on user does not have permission to use this object");

            //Solutions 
            const string title = "Missing Permissions";
            const string reason = "The Currently logged in user do not have permission to do this operation";
            const string message = "Please log in with a super-user and try again";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/USER_NO_PERMISSION", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorMenuAlreadyExist()
        {
            const string defaultGuid = "17a4a344-f0fe-4edc-8867-be5a7ace9de7";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Menu – Already exists [66000-68]");
            // The two causes differ in dash and spacing. The first uses an en dash with one space
            // before the bracket; the second uses a hyphen with two spaces. Both renderings are
            // therefore listed.
            ke.AddCause("Menu - Already exists  [66000-68]");

            //Solutions
            const string title = "Menu – Already exists (Known SAP Bug). Please Retry what you tried to do";
            const string reason = "Menu – Already exists";
            const string message = "Retry what you tried to do";

            // Has no link, and the final argument is STATUSBARWARNING, the only use of that
            // keyword in this catalogue.
            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message, string.Empty, "STATUSBARWARNING"));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorModalForm()
        {
            const string defaultGuid = "17a15784-cd23-4cb7-8055-bc5316c8a7ef";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Form - Modal form is currently active  [66000-92]");

            //Solutions 
            const string title = "Modal Form blocking another screen from being created";
            // An empty literal here is the same value as the string.Empty that other factories
            // pass for the reason.
            const string reason = "";
            const string message = "Please close any modal forms and try again";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/MODAL_FORM_ERROR", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorNoEula()
        {
            const string defaultGuid = "e776f8c5-aa00-4326-91e1-2ed77cb27448";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("(EULA)");
            // A non-English wording is listed as a second cause beside the short "(EULA)"
            // fragment, and both lead to the same solution.
            ke.AddCause("signez le contrat de licence");

            //Solutions 
            const string title = "Missing sign of EULA";
            const string reason = "";
            const string message = "Please log on to SAP Business One with a super-user and sign the end-user license agreement";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/MISSING_EULA", string.Empty));

            return ke;
        }

        /// <summary>
        /// The cause is a bare hexadecimal HRESULT value, without the "HRESULT:" prefix or a
        /// symbolic name in parentheses.
        /// </summary>
        private static KnownError.Model.KnownError CreateKnownErrorNoMoreThreads()
        {
            const string defaultGuid = "8611b279-9a92-4801-b389-e0ae71d8caf8";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("0x800700A4");

            //Solutions 
            const string title = "Our of memory / No More Threads (This is most likely caused by the SAP Client running out of memory.)";
            const string reason = "";
            const string message = "Please restart the SAP Business One Client";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
                "https://support.addon-vendor.example/hc/en-us/articles/360004567357", string.Empty));

            return ke;
        }

        /// <summary>
        /// The cause is only the bracketed code, with no message text. As in the database-type
        /// entry, the solution supplies neither a link nor a keyword.
        /// </summary>
        private static KnownError.Model.KnownError CreateKnownErrorNoSapLicense()
        {
            const string defaultGuid = "b58556f0-aaa6-4c22-95a7-aaa2cce3b442";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("[66000-84]");

            //Solutions 
            const string title = "SAP License server could not be reached (Connection string is not valid)";
            const string reason = "";
            const string message = "Please verify that you have a valid SAP Business One License installed and that the SAP License Server is running";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message, string.Empty, string.Empty));

            return ke;
        }

        /// <summary>
        /// The cause is plain text, while the title also quotes the -8025 code; only the text is
        /// listed as a cause.
        /// </summary>
        private static KnownError.Model.KnownError CreateKnownErrorPasswordExpired()
        {
            const string defaultGuid = "0a1e8396-c8f8-425e-870a-8f54d5b2c46f";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Password has expired");

            //Solutions 
            const string title = "SAP reported that your password has expired. [Error: -8025 - Password has expired]";
            const string reason = "";
            const string message = "If you are using windows domain login please have your administrator renew or change your SAP Business One password";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/PW_EXPIRED", string.Empty));

            return ke;
        }

        /// <summary>
        /// The cause is the full runtime exception message, including its second sentence, rather
        /// than a fragment of it.
        /// </summary>
        private static KnownError.Model.KnownError CreateKnownErrorProtectedMemory()
        {
            const string defaultGuid = "2022acc6-08b3-492a-be72-f20febd41d10";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Attempted to read or write protected memory. This is often an indication that other memory is corrupt.");

            //Solutions 
            const string title = "DI-API is Corrupt (Attempted to read or write protected memory)";
            const string reason = "";
            const string message = "Try resintalling the DI-API";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/AttemptedToReadOrWriteProtectedMemory", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorRefCountForThisObjectIsHigherThenZero()
        {
            const string defaultGuid = "c579fa9e-2eba-4f0c-bb0d-459edf835d5c";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Ref count for this object is higher then 0");

            //Solutions 
            const string title = "Too many connections during the creation of metadata";
            const string reason = "";
            const string message = "Restart the add-on and the problem should disappear (on very slow machines this error can happen 3-4 times in a row). In some cases, other add-ons running at the same time can be the cause of this. If a restart does not help, then stop all other addons, start Add-on and let it create its metadata. Once complete you can run the other add-ons as before.";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/REF_COUNT_ERROR", string.Empty));

            return ke;
        }

        /// <summary>
        /// The cause keeps both the -8006 code and its text, unlike the bare-code causes that end
        /// in " - ".
        /// </summary>
        private static KnownError.Model.KnownError CreateKnownErrorResourceError()
        {
            const string defaultGuid = "62bcb691-184d-40fa-9f19-7bab710fbe41";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("-8006 - Resource Error");

            //Solutions 
            const string title = "DI-API Corrupt (-8006 - Resource Error)";
            const string reason = "";
            const string message = "Reinstall DI-API";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/ResourceError", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorRpcServerUnavailable()
        {
            const string defaultGuid = "4d4285d7-981a-4523-aec3-a93586d125ab";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("The RPC server is unavailable");

            //Solutions 
            const string title = "The RPC server is unavailable. This can happen in rare cases and normally a restart of the B1 Client fixes this.";
            const string reason = "";
            const string message = "Restart the B1 Client";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/RPC_UNAVAILABLE", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorSapLicenseError()
        {
            const string defaultGuid = "e68dd093-e8c4-43f4-a43d-42413373aea9";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("-131 - ");
            // Nine causes map to one solution. They are the -131 and -4009 codes, partial
            // naming-service and unknown-user texts in several client languages (some cut to a
            // short prefix, such as "Usu"), and the full -126 message.
            ke.AddCause("TAO NT Naming parou");
            ke.AddCause("TAO NT Naming Service");
            ke.AddCause("TAO NT naamservice");
            ke.AddCause("100000003 - Unknown user");
            ke.AddCause("100000003 - Usu");
            ke.AddCause("100000003 - Onbekende gebruiker");
            ke.AddCause("-4009");
            ke.AddCause("-126 - Invalid license server address; make sure the DI configuration file (b1-local-machine.xml) exists and is valid");

            //Solutions 
            const string title = "'Issue with b1-local-machine.xml file' or 'Firewall issue'";
            const string reason = "";
            const string message = "See more Info Link for solutions";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/SAP_LICENSE_ISSUES", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorServerThrewAnException()
        {
            const string defaultGuid = "9a81186e-330f-46af-b298-0c8b6c1ac254";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("HRESULT: 0X80010105 (RPC_E_SERVERFAULT)");
            ke.AddCause("HRESULT : 0X80010105 (RPC_E_SERVERFAULT)");
            ke.AddCause("HRESULT:0X80010105 (RPC_E_SERVERFAULT)");

            //Solutions 
            const string title = "Generic Known SAP Bug (The server threw an exception) or Crystal Report that use a wrong data-provider";
            const string reason = "This is a known generic error message from the SAP SDK when SAP is not 100% sure what went wrong";
            const string message = "Reinstall B1 Client if repeat / Replace the Crystal Report datasource with a supported provider";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/ServerThrewAnException", string.Empty));

            return ke;
        }

        /// <summary>
        /// A -8037 cause with the trailing separator. The message quotes a note number as text
        /// while the link argument still supplies a page.
        /// </summary>
        private static KnownError.Model.KnownError CreateKnownErrorSldDiConnect()
        {
            const string defaultGuid = "517a30cd-3467-470f-ae8f-a768913344f4";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("-8037 - ");

            //Solutions 
            const string title = "Mis-configuration of the Apache Tomcat Server";
            const string reason = "";
            const string message = "Please see SAP note: 2526992";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/SLD8037", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorSubMenuNull()
        {
            const string defaultGuid = "2f5bcdbd-bd96-43f5-88d5-12f8dc27f66e";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("SubMenu returned value null");
            // The second cause is a method path rather than a message, so a stack-trace line is
            // listed as a cause. The solution has no link and uses IGNORE.
            ke.AddCause("SBO.UI.B1MenuItem.GetInnerSubMenus()");

            //Solutions 
            const string title = "There was some issues displaying Elderix right-click menuitems. ";
            const string reason = "";
            const string message = "Please take a screenshot of the entire B1 Client and send it to support@addon-vendor.example for further study";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message, string.Empty,
               "IGNORE"));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorTheTypeInitializerThrewAnException()
        {
            const string defaultGuid = "d55ae3f8-e336-484e-999e-4c1b4280f24b";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("The type initializer for 'SBO.DI.Connection' threw an exception");
            // The second cause extends the first with the inner COMException text, and the third
            // is a non-English wording of the same message.
            ke.AddCause("The type initializer for 'SBO.DI.Connection' threw an exception. ---> System.Runtime.InteropServices.COMException");
            ke.AddCause("De type-initialisatiefunctie voor SBO.DI.Connection heeft een utzondering veroorzaakt");

            //Solutions 
            const string title = "The DI-API is in a corrupt state that prevent the add-on from making a connection to SAP";
            const string message = "Please try to reinstall the DI-API on the machine";

            // Passes DatabaseType plus four strings instead of five, with no reason constant
            // declared. It therefore uses a different Solution constructor overload from the other
            // factories.
            ke.AddSolution(new Solution(DatabaseType.All, title, message,
               "https://www.addon-vendor.example/Link/TheTypeInitializerError", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorTheTypeInitializerThrewAnExceptionNotFound()
        {
            const string defaultGuid = "3e476329-a5f4-4577-bb28-ce015673f329";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("The type initializer for 'SBO.DI.Connection' threw an exception. ---> System.IO.FileNotFoundException");
            // Shares its link with the previous factory but has its own GUID. The
            // FileNotFoundException variant of the type-initializer message is listed here, not in
            // the previous entry.
            ke.AddCause("Unable to cast COM object to type 'SAPbobsCOM.CompanyClass' to interface type 'SAPbobsCOM.ICompany'");

            //Solutions 
            const string title = "DI-API is missing or is corrupt";
            const string reason = "";
            const string message = "Please try to install/reinstall DI-API and try again";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/TheTypeInitializerError", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorUnableToConnectWithTheSpecifiedUsernameAndOrPassword()
        {
            const string defaultGuid = "6a646ef7-bc85-4842-9939-cd16dee76a11";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Unable to connect with the specified username and or password");

            //Solutions 
            const string title = "Newly created Database";
            const string reason = "";
            const string message = "Please try to restart the B1 Client";

            // Same restart message as the set-permission entry; only the title, cause, GUID and
            // link differ.
            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/USER_PW_FIRST_ERROR", string.Empty));
            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorUnableToSetPermission()
        {
            const string defaultGuid = "e80f05e1-eeab-469e-a8f4-10903c936cc3";

            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Unable to set permission (0 - )");

            //Solutions 
            const string title = "Newly installed System";
            const string reason = "";
            const string message = "Please try to restart the B1 Client";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/UNABLE_TO_SET_PERMISSION", string.Empty));

            return ke;
        }

        private static KnownError.Model.KnownError CreateKnownErrorCouldNotCreateUdo()
        {
            // This GUID differs from those of the set-permission and UI-server entries only in the
            // last character, so the three are still distinct identifiers.
            const string defaultGuid = "e80f05e1-eeab-469e-a8f4-10903c936cc4";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("Error creating UDO");

            //Solutions 
            const string title = "SAP Database Corruption (The structure of the OUDO, OUDT and/or CUFD Tables are corrupt)";
            const string reason = "";
            const string message = "Try and create an SAP generated GUI for the UDO using the B1 Client Wizard. If that also fails contact SAP Support to get it fixed ";

            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/ERROR_CREATING_UDO", string.Empty));

            return ke;
        }



        private static KnownError.Model.KnownError CreateKnownErrorUiServerIsDown()
        {
            const string defaultGuid = "e80f05e1-eeab-469e-a8f4-10903c936cc5";
            var ke = new KnownError.Model.KnownError(defaultGuid);

            //Causes
            ke.AddCause("UI API Server - Server is Down");

            //Solutions 
            const string title = "SAP Component not running due to a SAP Bug (UI-API Server is Down)";
            const string reason = "";
            const string message = "So far the only solution is to restart the all B1 Clients";

            // This is the last factory declared, yet the list adds it before the user-blank, -304
            // and metadata entries.
            ke.AddSolution(new Solution(DatabaseType.All, title, reason, message,
               "https://www.addon-vendor.example/Link/UiServerDown", string.Empty));
            return ke;
        }
    }
}
