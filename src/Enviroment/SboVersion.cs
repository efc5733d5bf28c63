/*
 * Reports the SAP Business One version of the connected company and answers, from it, whether
 * specific features are available. The version is read once with "SELECT Version FROM CINF"
 * through the best available data layer and kept in a static cache. Major maps that number to an
 * enum by its leading digits, and most feature checks compare it with a fixed number. The first
 * call to any of them therefore runs the query, and ClearCache makes the next call run it again.
 */
using System;
using System.Globalization;
using SBO.AddonLogic;

// ReSharper disable once CheckNamespace
namespace SBO.Enviroment
{
	public static class SboVersion
	{
        /// <summary>
        ///     Gets the SBO version as an enum.
        /// </summary>
        public static SboVersionMajor Major
	    {
	        // Takes the leading digits of the invariant decimal text: 930140 gives "930" and
	        // Sbo93, while 1000190 gives "100" and Sbo10. A value with fewer than three digits
	        // makes Substring throw, and unlisted prefixes yield Unknown.
	        get
	        {
	            int version = Raw;

	            switch (version.ToString(CultureInfo.InvariantCulture).Substring(0, 3))
	            {
	                case "670":
	                    return SboVersionMajor.Sbo2004A;
	                case "730":
	                    return SboVersionMajor.Sbo2004B;
	                case "770":
	                    return SboVersionMajor.Sbo2004C;
                    case "680":
                        switch (version.ToString(CultureInfo.InvariantCulture).Substring(0, 4))
                        {
                            case "6801":
                            case "6802":
                                return SboVersionMajor.Sbo2005ASp0;
                            default:
                                return SboVersionMajor.Sbo2005ASp1;
                        }
	                case "740":
	                    return SboVersionMajor.Sbo2005B;
                    case "800":
                        // The 800 line is split by its fourth digit: 800181 starts with "8001" and
                        // maps to Sbo2007A, while 800234 starts with "8002" and falls through to
                        // Sbo2007ASp1.
                        switch (version.ToString(CultureInfo.InvariantCulture).Substring(0, 4))
                        {
                            case "8001":
                                return SboVersionMajor.Sbo2007A;
                            default:
                                return SboVersionMajor.Sbo2007ASp1;
                        }
                    case "860":
                        return SboVersionMajor.Sbo2007B;
                    case "880":
                        return SboVersionMajor.Sbo88;
                    case "881":
                        return SboVersionMajor.Sbo881;
                    case "882":
                        return SboVersionMajor.Sbo882;
                    case "890":
                        return SboVersionMajor.Sbo882Hana;
                    case "900":
                        return SboVersionMajor.Sbo90;
                    case "901":
                        return SboVersionMajor.Sbo90Hana;
                    case "902":
                        return SboVersionMajor.Sbo90Unified;
                    case "910":
                        return SboVersionMajor.Sbo91Unified;
                    case "920":
                        return SboVersionMajor.Sbo92Unified;
                    case "930":
                        return SboVersionMajor.Sbo93;
                    case "100":
                        return SboVersionMajor.Sbo10;

                    default:
                        return SboVersionMajor.Unknown;

	            }
	        }
	    }

        /// <summary>
        /// -1 marks the cache as empty. A version read back as -1 would look the same as empty, so
        /// the query would run again on every access.
        /// </summary>
        private static int _rawCache = -1;

        /// <summary>
        ///     Gets the SBO version as 7-digit numeric value, in which
        ///     the first 5 digits represent the release and the last 2
        ///     digits represent the patch. This is the same as in "select Version from CINF
        ///     (="version" column)".
        /// </summary>
        public static int Raw
        {
            get
            {
                if (_rawCache != -1) return _rawCache;

                // Runs on the first read after startup or ClearCache. The value is stored before
                // it is returned, so later reads skip the database.
                _rawCache = DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT Version FROM CINF");

                return _rawCache;
            }
        }
        
        public static bool IsRefreshRecordSupport()
		{

            // Thresholds are plain integer comparisons against Raw, so a seven-digit value such as
            // 1000110 ranks above every six-digit one.
            return Raw >= 910150;
        }

        public static bool IsBrowserAccessSupported()
        {

            // 920003 is also used by the license administration, UDF link, supplier on service
            // call, item event filter and support user checks, so these all switch on together.
            return Raw >= 920003;
        }

        /// <summary>
        ///     Indicates if branches are supported (version depending).
        /// </summary>
        public static bool IsBranchesSupported()
        {

            return Raw >= 910000;
        }

        public static bool IsEnhancedLicenseAdministrationSupported()
        {

            return Raw >= 920003;
        }

        /// <summary>
        ///     Indicates if the multiple costing codes (version depending).
        /// </summary>
        public static bool IsMultipleCostingCodesSupported()
        {

            // Strict greater-than: at exactly 881305 this returns false.
            // IsCellAndRowColoringSupported, IsPurchaseQuotationSupported and
            // IsGridAndMatrixSumColumnSupported use >= with the same number, so they return true
            // there.
            return Raw > 881305;
        }

        /// <summary>
        ///     Indicates if Microsoft SQL Server 2008 is supported (version depending).
        /// </summary>
        public static bool IsMsSqlServer2008Supported()
        {

            return Raw >= 800181;
        }

        /// <summary>
        ///     Indicates if Microsoft SQL Server 2014 is supported (version depending).
        /// </summary>
        public static bool IsMsSqlServer2014Supported()
        {

            return Raw >= 910140;
        }

        /// <summary>
        ///     Indicated if UDO data access is supported (version depending).
        /// </summary>
        public static bool IsUdoDataAccessSupported()
        {

            return Raw >= 800181;
        }

        public static bool IsGridAndMatrixSortSupported()
        {

            return Raw >= 800234;
        }

        public static bool IsSapCockpitSupported()
        {

            return Raw >= 880230;
        }

        public static bool IsUiPasswordFieldSupported()
        {

            return Raw >= 880231;
        }

        public static bool IsCellAndRowColoringSupported()
        {

            return Raw >= 881305;
        }

        public static bool IsLinkButtonOpenFormSupported()
        {

            return Raw >= 880237;
        }

        public static bool IsEventFormVisibleSupported()
        {

            return Raw >= 882070;
        }

        public static bool IsApplicationIsHostedEnvironmentSupported()
        {

            return Raw >= 882070;
        }

        public static bool IsLightWeightDeploymentSupported()
        {

            return Raw >= 882072;
        }

        /// <summary>
        /// 882066 gates the largest group of checks, from UDO events through the app link process
        /// id, so all of them turn true at the same version.
        /// </summary>
        public static bool IsUdoEventSupported()
        {

            return Raw >= 882066;
        }

        public static bool IsServerInvokeEventSupported()
        {

            return Raw >= 882066;
        }

        public static bool IsFormattedSearchCompletedEventSupported()
        {

            return Raw >= 882066;
        }

        public static bool IsFolderAutoPaneSupported()
        {

            return Raw >= 882066;
        }

        /// <summary>
        ///     Indicates o control if auto arrow functionality is supported by the SDK.
        /// </summary>
        public static bool IsCommonSettingEnableArrowSupported()
        {

            return Raw >= 882066;
        }

        /// <summary>
        ///     Indicates if the SDK function Form.VisibleEx is supported.
        /// </summary>
        public static bool IsFormVisibleExSupported()
        {

            return Raw >= 882066;
        }

        /// <summary>
        ///     Indicates if the SDK property maxWidth is supported.
        /// </summary>
        public static bool IsFormMaxWidthSupported()
        {

            return Raw >= 882066;
        }

        /// <summary>
        ///     Indicates if the SDK property maxHeight is supported.
        /// </summary>
        public static bool IsFormMaxHeightSupported()
        {

            return Raw >= 882066;
        }

        public static bool IsFormEnableFormattedSearchSupported()
        {

            return Raw >= 882066;
        }

        public static bool IsLinkedButtonLinkedFormXmlPathSupported()
        {

            return Raw >= 882066;
        }

        public static bool IsRowHeadersTitleObjectSupported()
        {

            return Raw >= 900059;
        }

        public static bool IsSboGuiApiGetAppIdFromProcessIdSupported()
        {

            return Raw >= 882066;
        }

        public static bool IsSboAppLinkPidSupported()
        {

            return Raw >= 882066;
        }

        public static bool IsMatrixClearRowDataSupported()
        {

            return Raw >= 882068;
        }

        public static bool IsApplicationFocusRestoredSupported()
        {

            return Raw >= 882070;
        }

        public static bool IsUiCompanyGetExtensionSharedFolderExPathSupported()
        {

            return Raw >= 882072;
        }

        /// <summary>
        ///     Indicates if the dunning wizard has some automatic functionality.
        /// </summary>
        public static bool IsDunningWizardAutomaticPostingSupported()
        {

            // Compares against the integer value of an SboVersionRaw member rather than a literal,
            // so the threshold comes from that enum's definition.
            return Raw >= Convert.ToInt32(SboVersionRaw.Sbo882Sp00Pl00);
        }
        
        /// <summary>
        ///     Indicates if purchase quotation is supported (version depending).
        /// </summary>
        public static bool IsPurchaseQuotationSupported()
        {

            return Raw >= 881305;
        }

        public static bool IsApplicationActivateToolbarSupported()
        {

            return Raw >= 881321;
        }

        public static bool IsUdfLinkedToSystemObjectSupported()
        {

            return Raw >= 920003;
        }

        public static bool IsApplicationRemoveWindowsMessageSupported()
        {

            return Raw >= 881321;
        }

        public static bool IsStatusBarSetSystemMessageSupported()
        {

            return Raw >= 881321;
        }

        public static void ClearCache()
        {
            // The next read of Raw, Major or any feature check queries CINF again; Major is never
            // cached itself.
            _rawCache = -1;
        }

        public static bool IsGridAndMatrixSumColumnSupported()
        {
            return Raw >= 881305;
        }

        public static bool IsMatrixLoadFromDataSourceExSupported()
        {

            return Raw >= 881317;
        }

        public static bool IsUiCompanyGetUserStorageSupported()
        {
            return Raw >= 882073;
        }

        public static bool IsComboboxExpandTypeSupported()
        {
            // Sits one below the 881317 of IsMatrixLoadFromDataSourceExSupported, so at 881316 the
            // combobox expand type is reported as supported but LoadFromDataSourceEx is not.
            return Raw >= 881316;
        }

        public static bool IsSupplierOnOpportunitySupported()
        {

            return Raw >= 910150;
        }

        public static bool IsSupplierOnServiceCallSupported()
        {

            return Raw >= 920003;
        }

        public static bool SupportFormScaling()
        {
            // Unlike IsFormScalingSupported, this check looks only at the version and uses a lower
            // threshold, 902220 against 920180.
            return Raw >= 902220;
        }

        public static bool IsEmailDunningLetterSupported()
        {

            return Raw >= 910160;
        }

        public static bool IsModalFormsSupported()
        {

            return Raw >= 920001;
        }

        public static bool IsPaymentCancelByCurrentSystemDateSupported()
        {

            return Raw >= 902003;
        }

        public static bool IsItemLevelEventFilterSupported()
        {

            return Raw >= 920003;
        }

        public static bool IsSupportUserSupported()
        {

            return Raw >= 920003;
        }

        public static bool IsProjectManagementSupported()
        {

            // Project management at 920130 and recurring transactions at 920140 are ten apart, so
            // a version of 920135 enables only the first.
            return Raw >= 920130;
        }

        public static bool IsReccurringTransactionsSupported()
        {

            return Raw >= 920140;
        }

        /// <summary>
        ///     Indicates if form scaling is supported.
        /// </summary>
        public static bool IsFormScalingSupported()
        {
            // Check for disable scaling file in Profram Data folder and return false if existing
            var formOptionController = new AddonLogic.Control.FileOptionController(AddonLogic.Control.FileType.DisableFontScaling);
            // When the controller reports the DisableFontScaling file for the given locations,
            // false is returned before Raw is read, so no version query runs; the version is
            // compared only otherwise.
            if (formOptionController.IsFilePresent(AddonLogic.Control.FileLocation.AddOnFolder, AddonLogic.Control.FileLocation.ProgramDataFolder)) return false;

            return Raw >= 920180;
        }

        public static bool IsReturnRequestsSupported()
        {

            // Every six-digit value starting with 930 is at least 930000, so this holds for each
            // version that Major reports as Sbo93.
            return Raw >= 930000;
        }

        public static bool IsCopyTableOnGridSupported()
        {

            return Raw >= 930140;
        }

        public static bool IsSalesAndPurchaseAddButtonComboButton()
        {

            // Gates on a seven-digit version; Major maps such values to Sbo10 because their first
            // three digits are "100".
            return Raw >= 1000110;
        }

        /// <summary>
        ///     Indicates if tile client extensions are supported.
        /// </summary>
        public static bool IsTileClientExtensionSupported()
        {
            // Caused by incorrect version numbering, this has the exact same versions as #IsShowUdtInMenuSupported
            return Raw >= 1000190;
        }

        /// <summary>
        ///     Indicates if extension menu items are supported.
        /// </summary>
        public static bool IsShowUdtInMenuSupported()
        {
            return Raw >= 1000190;
        }
    }
}
