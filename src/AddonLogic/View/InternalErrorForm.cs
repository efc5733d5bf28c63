/*
 * Builds and fills a fixed-size, borderless form that shows an exception together with add-on and
 * environment details. The private constructor first lays out the controls with DesignForm, then
 * fills the user datasources and the bottom status caption inside a frozen block. Each group of
 * environment lookups (license, cached startup data, UI and DI connection, database size) sits in
 * its own try block, so a failing lookup only leaves its own values at their defaults. OpenForm is
 * the only way to create the form.
 */
using System;
using System.Globalization;
using SBO.UI;
using SBO.UI.FormItems;

namespace SBO.AddonLogic.View {

    /// <summary>
    /// This is a form for fairly detailed error messages.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    internal class InternalErrorForm : ModuleFormAdapterEx {
        /// <summary>
        /// Form type ID passed to the B1Form attribute above.
        /// </summary>
        internal const string FormType = "BOY_SBO_INTERROR";
        /// <summary>
        /// All of these are assigned only in the constructor; any branch that is skipped leaves
        /// them null.
        /// </summary>
        private readonly string _subject;
        private readonly string _addonDetails;
        private readonly string _addonMessage;
        private readonly string _stackTrace;
        private readonly string _addOnVersion;
        private readonly int? _sapVersionRaw;
        private readonly string _installationId;
        private readonly string _localization;
        private readonly string _databaseType;
        private readonly string _userName;
        private readonly string _addonHumanName;
        private readonly string _platform;

        /// <summary>
        /// Status markers for the bottom caption: OK for a live connection, "-" for one that is not
        /// set, "?" for a value that could not be read.
        /// </summary>
        private const string Ok = "OK";
        private const string NotSet = "-";
        private const string Unknown = "?";

        /// <summary>
        /// IDs of the long-text user datasources; each one is bound in DesignForm to the edit text
        /// with the same number.
        /// </summary>
        private struct Userdatasource {
            public const string Addon = "U01";
            public const string Details = "U02";
            public const string Message = "U03";
            public const string Source = "U04";
            public const string InstallNo = "U05";
        }

        private struct EditText {
            public const string Addon = "E01";
            public const string Details = "E02";
            public const string Message = "E03";
            public const string Source = "E04";
            public const string InstallNo = "E05";
        }

        /// <summary>
        /// Label IDs; S06 is the only label without a matching edit text and holds the one-line
        /// environment summary.
        /// </summary>
        private struct StaticText {
            public const string Addon = "S01";
            public const string Details = "S02";
            public const string Message = "S03";
            public const string Source = "S04";
            public const string InstallNo = "S05";            
            public const string Additional = "S06";            
        }

        #region Constructors
        /// <summary>
        /// DesignForm must run before the datasources below are written, because it creates them
        /// when the layout was not loaded from XML.
        /// </summary>
        private InternalErrorForm(AddonData addonData, Exception ex)
            : base("Detailed Error", SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 810, 410, null, false) {
            DesignForm();

            using (Freeze()) {
                Centrer();

                if (addonData != null) {
                    try {
                        // Reading the process bitness may throw; the platform then shows as "?".
                        _platform = Enviroment.AddonProcess.Is64BitProcess ? "x64" : "x86";
                    } catch (Exception) {
                        _platform = Unknown;
                    }
                    _addonHumanName = addonData.AddonHumanName;
                    // For example, a name of MyAddon with product ID 7 in a 64-bit process gives
                    // "MyAddon [ID: 7 (x64)]". When addonData is null, this and _addonHumanName
                    // stay null.
                    _addonDetails = _addonHumanName + " [ID: " + addonData.ProductIdentifier + " (" + _platform + ")]";                    
                }
                _subject = "Error from SAP Business One Addon - " + _addonHumanName;
                try {
                    // Marks the subject as out of maintenance only for a PerpetualCountback
                    // license whose maintenance end is before today; any exception here keeps the
                    // plain subject.
                    if ((Addon.License.Status == SBOLicense.SboLicenseStatus.PerpetualCountback) && (Addon.License.AdditionalData.MaintenanceTo < DateTime.Today)) {
                        _subject += " [Out of maintenance (" + Addon.CurrentInstallationId + ")]";
                    }
                } catch {
                    // Leave intentionally empty in case of any exception
                    // ignored
                }

                Title = _subject;
                if (ex != null) {
                    // Each NUL character becomes the two visible characters backslash and zero, so
                    // it shows up in the text instead of being passed on raw.
                    _stackTrace = ex.ToString().Replace("\0", @"\0");
                    UserDatasources[Userdatasource.Details].ValueAsString = _stackTrace;
                    // Source is written only when both the source and the failing method are
                    // known; otherwise the Source box stays empty.
                    if ((ex.Source != null) && (ex.TargetSite != null)) {
                        UserDatasources[Userdatasource.Source].ValueAsString = string.Format("{0} | Method failed: {1}", ex.Source.Replace("\0", @"\0"), ex.TargetSite.ToString().Replace("\0", @"\0"));
                    }


                    _addonMessage = ex.Message.Replace("\0", @"\0");
                    UserDatasources[Userdatasource.Message].ValueAsString = _addonMessage;
                }

                UserDatasources[Userdatasource.Addon].ValueAsString = _addonDetails;

                // Defaults for the summary caption, kept when a later lookup fails or is skipped.
                string dateTime = string.Empty;
                string companyName = string.Empty;
                string uiConnectionStatus;
                string diConnectionStatus;
                string databaseConnectionType = string.Empty;
                string locale = string.Empty;
                // Starts as "?" and is replaced only by a successful size query.
                string databaseSize = Unknown;
                string localUser = string.Empty;
                try {
                    Enviroment.SboVersionMajor? sapVersionMajor;
                    // Without cached startup information, the version, installation and user
                    // fields are blanked so the text below still builds.
                    if (Addon.CachedStartupInformation != null) {
                        _addOnVersion = Addon.CachedStartupInformation.AddonVersion;
                        _sapVersionRaw = Addon.CachedStartupInformation.SapVersionRaw;
                        sapVersionMajor = Addon.CachedStartupInformation.SapVersionMajor;

                        _installationId = Addon.CachedStartupInformation.InstallationId;
                        _localization = Addon.CachedStartupInformation.Localization;
                        _userName = Addon.CachedStartupInformation.UserName;
                    }
                    else {
                        _addOnVersion = string.Empty;
                        _sapVersionRaw = null;
                        sapVersionMajor = null;
                        _installationId = string.Empty;
                        _localization = string.Empty;
                        _userName = string.Empty;
                    }

                    // This appends to the value set just above, so the Addon box ends up reading
                    // details, then add-on version, then SAP version.
                    UserDatasources[Userdatasource.Addon].ValueAsString += " [Add-On Version: " + _addOnVersion + "]";                                        
                    if (_sapVersionRaw.HasValue) {
                        // Enum.GetName returns null when the raw number is not a defined member,
                        // and that case falls back to the major version.
                        string nameOfVersionRaw = Enum.GetName(typeof (Enviroment.SboVersionRaw), _sapVersionRaw);
                        if (!(string.IsNullOrWhiteSpace(nameOfVersionRaw))) {
                            // Rewrites the enum name into readable form. A name like SBO92PL10
                            // becomes SBO9.2PL10, then SBO 9.2PL10, and finally SBO 9.2 PL10.
                            string sapVersionFromVersionRawEnum = nameOfVersionRaw
                                .ToUpperInvariant()
                                .Replace("90", "9.0")
                                .Replace("91", "9.1")
                                .Replace("92", "9.2")
                                .Replace("93", "9.3")
                                .Replace("94", "9.4")
                                .Replace("95", "9.5")
                                .Replace("96", "9.6")
                                .Replace("97", "9.7")
                                .Replace("98", "9.8")
                                .Replace("99", "9.9")
                                .Replace("SBO", "SBO ")
                                .Replace("PL", " PL");
                            UserDatasources[Userdatasource.Addon].ValueAsString += string.Format(" [SAP Version: {0} ({1})]", sapVersionFromVersionRawEnum , _sapVersionRaw);
                        } else {
                            UserDatasources[Userdatasource.Addon].ValueAsString += string.Format(" [SAP Version: {0} ({1})]", sapVersionMajor, _sapVersionRaw);
                        }
                    } else {
                        UserDatasources[Userdatasource.Addon].ValueAsString += string.Format(" [SAP Version: {0} ({1})]", sapVersionMajor, _sapVersionRaw);
                    }
                    // Appends the installation ID to whatever the InstallNo datasource already
                    // holds.
                    UserDatasources[Userdatasource.InstallNo].ValueAsString += _installationId;

                    locale = _localization;
                    localUser = _userName;
                } catch {
                    // Leave intentionally empty in case of any exception
                    // ignored
                }
                
                try {
                    DateTime now = DateTime.Now;
                    TimeSpan addonRunningTime = now - Addon.AddonStartTime;
                    // For example, 90 minutes after add-on start this adds " (1.5 hours)", rounded
                    // to two decimals after the invariant-culture date.
                    dateTime = now.ToString(CultureInfo.InvariantCulture) + " (" + Math.Round(addonRunningTime.TotalHours, 2) + " hours)";
                    
                    // UI Connection
                    if (addonData.ConnectedToUi) {
                        try {
                            // A failure reading the company or database name shows "?" but still
                            // counts the UI connection as OK.
                            companyName = Addon.CurrentCompanyName + " (" + Addon.CurrentDatabaseName + ")";
                        } catch {
                            companyName = Unknown;
                        }
                        uiConnectionStatus = Ok;
                    }
                    else {
                        companyName = Unknown;
                        uiConnectionStatus = NotSet;
                    }

                    // DI Connection
                    if (addonData.ConnectedToDi) {
                        diConnectionStatus = Ok;
                        // Get different info from DI: SQL/HANA 
                        try {
                            // The database type is shown in brackets after the DI status, or "?"
                            // if it cannot be read.
                            _databaseType = Addon.CurrentDatabaseType.ToString();
                            databaseConnectionType = _databaseType;
                        }
                        catch  {
                            databaseConnectionType = Unknown;
                        }


                        try {
                            if (Addon.IsHanaConnection) {
                                var dataLayerInstance = DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance();
                                // Single quotes are doubled because the schema name goes into a
                                // string literal of the query.
                                string schemaName = (Addon.CurrentDatabaseName ?? string.Empty).Replace("'", "''");
                                // MEMORY_SIZE_IN_TOTAL is in bytes, so three divisions by 1024
                                // give GB; the result shows as, for example, " (12.3gb)".
                                decimal hanaDatabaseSize = dataLayerInstance.GetValueAsDecimal("SELECT sum(MEMORY_SIZE_IN_TOTAL) /1024.0/1024.0/1024.0 AS \"GB\" FROM M_CS_TABLES WHERE SCHEMA_NAME = '" + schemaName + "'", QueryParsingOptions.ParseToHana);
                                databaseSize = string.Format(" ({0}gb)", Math.Round(hanaDatabaseSize, 1));
                            } else {
                                var dataLayerInstance = DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance();
                                // sysfiles sizes count 8 KB pages, so dividing by 128 gives MB and
                                // then by 1024 gives GB. For example, 262144 pages become 2048 MB,
                                // which shows as " (2gb)".
                                decimal mssqlDatabaseSize = dataLayerInstance.GetValueAsDecimal("SELECT SUM(size)/128.0/1024 AS size FROM sysfiles", QueryParsingOptions.NoParsing);
                                databaseSize = string.Format(" ({0}gb)", Math.Round(mssqlDatabaseSize, 1));
                            }
                        } catch {
                            // ignored
                        }
                    } else {
                        diConnectionStatus = NotSet;
                        databaseConnectionType = Unknown;
                    }
                } catch  {
                    locale = Unknown;
                    uiConnectionStatus = NotSet;
                    diConnectionStatus = NotSet;
                }

                // Joins everything into one line; companyName is "?" when the UI is not connected.
                StaticTexts[StaticText.Additional].Caption = "Date: " + dateTime + 
                    " | Local: " + locale + 
                    " | UI: " + uiConnectionStatus + 
                    " | DI: " + diConnectionStatus + " [" + databaseConnectionType + "]" + 
                    " | DB: " + databaseSize + " " + companyName + 
                    " | User: " + localUser;
            }
        }

        /// <summary>
        /// When the layout was loaded from XML, the datasources and controls already exist and
        /// nothing is rebuilt; otherwise the layout is built and saved with SaveToXML at the end.
        /// </summary>
        private void DesignForm() {
            if (LoadedFromXml()) {
                return;
            }
            UserDatasources.Add(Userdatasource.Addon, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
            UserDatasources.Add("U02", SAPbouiCOM.BoDataType.dt_LONG_TEXT);
            UserDatasources.Add("U03", SAPbouiCOM.BoDataType.dt_LONG_TEXT);
            UserDatasources.Add("U04", SAPbouiCOM.BoDataType.dt_LONG_TEXT);
            UserDatasources.Add("U05", SAPbouiCOM.BoDataType.dt_LONG_TEXT);

            B1StaticText stcAddon = StaticTexts.Add(StaticText.Addon, "Addon:", 45);
            B1StaticText stcMessage = StaticTexts.Add(StaticText.Message, "Message:", 45);
            B1StaticText stcStackTrace = StaticTexts.Add(StaticText.Details, "Details:", 45);
            B1StaticText stcSource = StaticTexts.Add(StaticText.Source, "Source:", 45);
            B1StaticText stcInstall = StaticTexts.Add(StaticText.InstallNo, "Install No:", 54);
            B1StaticText stcAdditional = StaticTexts.Add(StaticText.Additional, "", 800);

            B1EditText txtAddon = EditTexts.Add(EditText.Addon, string.Empty, Userdatasource.Addon, 711);
            B1EditText txtMessage = EditTexts.Add(EditText.Message, string.Empty, Userdatasource.Message, 711);
            // The details text area is the large field, 711 by 273, meant for the full exception
            // text.
            B1EditText txtStackTrace = EditTexts.AddTextArea(EditText.Details, string.Empty, Userdatasource.Details, 711, 273, true);
            B1EditText txtSource = EditTexts.Add(EditText.Source, string.Empty, Userdatasource.Source, 489);
            B1EditText txtInstall = EditTexts.Add(EditText.InstallNo, string.Empty, Userdatasource.InstallNo, 138);

            // All fields are disabled, so the form is read-only and the user can only press OK.
            txtAddon.Enabled = false;
            txtMessage.Enabled = false;
            txtStackTrace.Enabled = false;
            txtSource.Enabled = false;
            txtInstall.Enabled = false;


            // Layout runs top to bottom, with each label at the left and its field to its right;
            // every placement depends on the controls placed before it.
            stcAddon.Move(5, 5);
            txtAddon.PlaceRightTo(stcAddon);

            stcMessage.PlaceBelow(stcAddon);
            txtMessage.PlaceRightTo(stcMessage);

            stcStackTrace.PlaceBelow(stcMessage);
            txtStackTrace.PlaceRightTo(stcStackTrace);

            // The Source row is anchored under the details area first; its label is then pulled
            // back to the left edge shared by the other labels.
            txtSource.PlaceBelow(txtStackTrace);
            stcSource.PlaceLeftTo(txtSource);
            stcSource.Left = stcStackTrace.Left;

            // The install number label and field sit on the same row, to the right of the Source
            // field.
            stcInstall.PlaceRightTo(txtSource);
            txtInstall.PlaceRightTo(stcInstall);

            stcAdditional.PlaceBelow(stcSource);

            Buttons.AddOk();

            AddEnviromentInformationToTitle();
            SaveToXML();
        }
        #endregion

        /// <summary>
        /// Creating the form also fills it, so the caller gets a form that is already populated.
        /// </summary>
        public static InternalErrorForm OpenForm(AddonData addonData, Exception exception) {
            return new InternalErrorForm(addonData, exception);
        }
    }
}
