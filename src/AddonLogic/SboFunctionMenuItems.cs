
namespace SBO.AddonLogic
{
    /// <summary>
    /// Menu ids used by the module
    /// </summary>
    public struct SboFunctionMenuItems
    {
        /// <summary>
        /// The button id for enabling or disabling xml mode
        /// </summary>
        public const string XmlMode = "BOY_SBO_XMLMODE";

        /// <summary>
        /// The button id for enabling or disabling local cached known errors
        /// </summary>
        public const string UseLocalKnownErrors = "BOY_SBO_LOCAL_KNOWN_ERRORS";

        /// <summary>
        /// The button id for unfreezing the current window
        /// </summary>
        public const string UnfreezeCurrentWindow = "BOY_SBO_UNFREEZE_CURRENT";

        /// <summary>
        /// The button id for installing form spy
        /// </summary>
        public const string FormSpy = "BOY_SBO_FORMSPY";

        /// <summary>
        /// The button id for saving all items on the current window
        /// </summary>
        public const string SaveCurrentWindowAsXml = "BOY_SBO_CURRENT_WINDOW_XML";

        /// <summary>
        /// The button id for saving resetting the choosen SAP Sessions, so next time the user will be choosen
        /// </summary>
        public const string ResetChooseSapSessionFiles = "BOY_SBO_RESET_CHOOSE_SESSION";

        /// <summary>
        /// The button id for killing the addon
        /// </summary>
        public const string ShutdownAddon = "BOY_SBO_SHUTDOWN";

        /// <summary>
        /// the right click copy value for DocEntry
        /// </summary>
        public const string RightClickCopyDocEntry = "BOY_SBO_RCDOCENTRY";

        /// <summary>
        /// the right click copy value for the value
        /// </summary>
        public const string RightClickCopyValue = "BOY_SBO_RCVALUE";

        /// <summary>
        /// the right click copy value for the FormTypeEx
        /// </summary>
        public const string RightClickCopyFormType = "BOY_SBO_RCFORMTYPE";

        /// <summary>
        /// the right click copy value for the Advanced
        /// </summary>
        public const string CopyAdvanced = "BOY_SBO_RCCOPY";

        /// <summary>
        /// the right click copy value for the query
        /// </summary>
        public const string RightClickCopySql = "BOY_SBO_RCSQL";

        /// <summary>
        /// the right click copy value for table name
        /// </summary>
        public const string RightClickCopyTableName = "BOY_SBO_RCTABLE";

        /// <summary>
        /// the right click copy value for table syntax
        /// </summary>
        public const string RightClickCopyTableSyntax = "BOY_SBO_RCTABLESYN";

        /// <summary>
        /// the right click copy value for the object type
        /// </summary>
        public const string RightClickCopyObjectType = "BOY_SBO_RCOBJTYPE";

        /// <summary>
        /// the right click copy value for the table field
        /// </summary>
        public const string RightClickCopyTableField = "BOY_SBO_RCFIELD";

        /// <summary>
        /// the right click copy value for item syntax
        /// </summary>
        public const string RightClickCopyItemSyntax = "BOY_SBO_RCITEMSYN";

        /// <summary>
        /// the right click copy value for item uid
        /// </summary>
        public const string RightClickCopyItemUid = "BOY_SBO_RCITEMUID";

        /// <summary>
        /// the right click copy value for the column uid
        /// </summary>
        public const string RightClickCopyColUid = "BOY_SBO_RCCOLUID";

        /// <summary>
        /// Menu id for the title entry of the right-click copy menu.
        /// </summary>
        public const string RightClickCopyTitle = "BOY_SBO_RC_TITLE";

        /// <summary>
        /// Clear Status Bar
        /// </summary>
        public const string ClearStatusBar = "BOY_SBO_CLEARSTA";

        /// <summary>
        /// Help and support addon
        /// </summary>
        public const string HelpAndSupport = "BOY_SBO_SUPPORT";

        /// <summary>
        /// The help and support button for the current addon
        /// </summary>
        public static readonly string AddonHelpAndSupport = "SBO_" + Addon.AddonData.ProductIdentifier;

        /// <summary>
        /// The help and support button for viewing the event log
        /// </summary>
        public static readonly string AddonHelpAndSupportEventLog = "SBO_" + Addon.AddonData.ProductIdentifier +
                                                                    "_E";

        /// <summary>
        /// The help and support button for the resetting XML 
        /// </summary>
        public static readonly string AddonHelpAndSupportResetXml = "SBO_" + Addon.AddonData.ProductIdentifier +
                                                                    "_R";

        /// <summary>
        /// The help and support button for clearing the query cache
        /// </summary>
        public static readonly string AddonHelpAndSupportClearQueryCache = "SBO_" + Addon.AddonData.ProductIdentifier +
                                                                    "_C";

        /// <summary>
        /// The help and support button for profiling
        /// </summary>
        public static readonly string AddonHelpAndSupportPerformanceProfiling = "SBO_" +
                                                                                Addon.AddonData.ProductIdentifier +
                                                                                "_P";

        /// <summary>
        /// The help and support button for the extended startup logging option.
        /// </summary>
        public static readonly string AddonHelpAndSupportExtendedStartupLoggingOption = "SBO_" +
                                                                                        Addon.AddonData.ProductIdentifier
                                                                                        + "_ES";


        /// <summary>
        /// The help and support button for the extended business-logic logging option.
        /// </summary>
        public static readonly string AddonHelpAndSupportExtendedBusinessLogicLoggingOption = "SBO_" +
                                                                                              Addon.AddonData
                                                                                                  .ProductIdentifier +
                                                                                              "_EB";

        /// <summary>
        /// The button id for displaying the Server Component check in log
        /// </summary>
        public static readonly string AddonHelpAndSupportServerComponentCheckInLog = "SBO_" +
                                                                                     Addon.AddonData.ProductIdentifier +
                                                                                     "_SCCL";

        /// <summary>
        /// The help and support button for addon debugging
        /// </summary>
        public static readonly string AddonHelpAndSupportAddonDebugging = "SBO_" + Addon.AddonData.ProductIdentifier +
                                                                         "_EFD";

        /// <summary>
        /// The button id 'Lazy Di Api' == Performance versus Memory/Responsive
        /// </summary>
        public static readonly string AddonHelpAndSupportLazyDiApiStatus = "SBO_" + Addon.AddonData.ProductIdentifier +
                                                                           "_LAZYDISTAT";

        /// <summary>
        /// The button id 'License Check' == Every Date Change or Every Restart (local config)
        /// </summary>
        public static readonly string AddonHelpAndSupportLicenseStatus = "SBO_" + Addon.AddonData.ProductIdentifier +
                                                                          "_LAZYLICSTAT";
    }
}
