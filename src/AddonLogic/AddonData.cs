/*
 * Holds the per-add-on settings that Addon.Start receives, plus the filter that tells the client
 * which events to send. AddonData carries the product id and display name and the startup
 * switches. It also holds the UI and DI connection flags, which only Addon sets, and folder
 * lookups that each build a new FolderController. AddonModules is the ordered module list that
 * Addon walks for every setup step and event. AddonEventFilter keeps one entry per event type and
 * writes them to the client as filter XML, while its two static helpers edit the filter the client
 * currently holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.AddonLogic.Control;
using SBO.UI;
using Application = System.Windows.Forms.Application;


namespace SBO.AddonLogic
{
    public class AddonData
    {
        /// <summary>
        /// Prefix shared by the framework's menu, form and table uids; RalroNixNamespace returns
        /// it.
        /// </summary>
        public const string BoyumNamespace = "BOY";

        private readonly string _productIdentifier;
        private bool _connectedToUi;
        private bool _connectedToDi;
        private B1MenuItem _addonMenuItemHeader;

        /// <summary>
        /// Both connection flags start false and become true only through Addon's connect methods;
        /// the help file defaults to "Manual.chm".
        /// </summary>
        public AddonData(string productIdentifier, string addonHumanName, bool doValidSystemCheck, bool singleSignon, string helpFileName = "Manual.chm")
        {
            this._productIdentifier = productIdentifier;
            this.AddonHumanName = addonHumanName;
            this.DoValidSystemCheck = doValidSystemCheck;
            this.SingleSignOn = singleSignon;
            HelpFileName = helpFileName;

            _connectedToDi = false;
            _connectedToUi = false;
            LicenseComponentProductIdentifiers = new List<string>();
        }

        public string HelpFileName { get; }

        public string AddonHumanName { get; }
        public string ProductIdentifier { get { return this._productIdentifier; } }
        public bool DoValidSystemCheck { get; }
        public bool SingleSignOn { get; }
        public int SortingPriority { get; set; }
        public bool ConnectedToUi
        {
            get { return _connectedToUi; }
            internal set { this._connectedToUi = value; }
        }
        public bool ConnectedToDi { get { return this._connectedToDi; } internal set { this._connectedToDi = value; } }
        /// <summary>
        /// Folder of the running executable, as reported by Application.StartupPath.
        /// </summary>
        public string AddonPath { get { return Application.StartupPath; } }
        /// <summary>
        /// Reading it before a UI connection throws NotConnectedToUiException; the setter has no
        /// such check.
        /// </summary>
        public SBO.UI.B1MenuItem AddonMenuItemHeader
        {
            get
            {
                if (ConnectedToUi == false)
                {
                    throw new NotConnectedToUiException();
                }
                return this._addonMenuItemHeader;
            }
            set
            {
                this._addonMenuItemHeader = value;
            }
        }

        /// <summary>
        /// Returns a new helper object on each read and throws NotConnectedToDiException when no DI
        /// connection exists.
        /// </summary>
        public SBO.DI.GetLastError LastError
        {
            get
            {
                if (this.ConnectedToDi == false)
                {
                    throw new NotConnectedToDiException();
                }

                return new SBO.DI.GetLastError();
            }
        }

        public SBO.DI.GetNewObjectKey NewObjectKey
        {
            get
            {
                if (ConnectedToDi == false)
                {
                    throw new NotConnectedToDiException();
                }

                return new SBO.DI.GetNewObjectKey();
            }
        }

        /// <summary>
        /// Static, so it applies to the whole process; the XML mode menu item and its handler
        /// switch it.
        /// </summary>
        public static bool IsXmlMode { get; set; }

        /// <summary>
        /// True only when the UI connection string equals this one fixed value;
        /// Addon.SetDevelopmentMode reads it.
        /// </summary>
        public static bool IsDevelopmentMode
        {
            get
            {
                return Connection.ConnectionString == "0030002C0030002C00530041005000420044005F00440061007400650076002C0050004C006F006D0056004900490056";
            }
        }

        #region -RalroNix

        /// <summary>
        /// Fixed installation numbers that IsBoyumInstallNo accepts.
        /// </summary>
        public string RalroNixInstallNoDenmark => "0020162055";

        public string RalroNixInstallNoSolutions => "0090288900";

        public string RalroNixInstallNoDenmarkHana => "0020732393";

        public string RalroNixInstallNoNorway => "0020160236";

        public string RalroNixInstallNoNorway2 => "0020617834";

        public string RalroNixInstallNoNorway3 => "0020617967";

        public string RalroNixInstallNoNorway4 => "0020617970";

        public string RalroNixInstallNoFensanix => "0090060753";

        public string RalroNixSolutionsInstallNoHana => "0020304139";

        public string RalroNixNamespace => BoyumNamespace;

        public string RalroNixCompanyName => "Northwind Software A/S";
        
        /// <summary>
        /// True when the current installation id equals one of the nine properties above or the one
        /// extra literal. The id comes from Addon.CurrentInstallationId, so a UI connection is
        /// needed. Addon uses the answer to decide whether to add the developer menu items.
        /// </summary>
        public bool IsBoyumInstallNo()
        {
            var id = Addon.CurrentInstallationId;

            return 
                id == RalroNixInstallNoDenmark 
                || id == RalroNixInstallNoNorway 
                || id == RalroNixInstallNoNorway2 
                || id == RalroNixInstallNoNorway3 
                || id == RalroNixInstallNoNorway4 
                || id == RalroNixInstallNoDenmarkHana 
                || id == RalroNixInstallNoFensanix 
                || id == RalroNixSolutionsInstallNoHana 
                || id == RalroNixInstallNoSolutions 
                || id == "0020133224";
        }

        public string AddOnVersion { get { return AssemblyVersion.ToString(); } }

        public string AddOnVersionHuman { get
            {
                var ver = AssemblyVersion;
                return ver.Major + "." + ver.Minor.ToString().PadLeft(2, '0');
            } }

        
        #endregion

        /// <summary>
        /// Maps "BOY_E0_MODIFICATIONS" to "BOY_IPAYMENT" and returns every other id unchanged.
        /// </summary>
        private string GetCorrectProductIdentifier(string productIdentifier)
        {
            switch (productIdentifier)
            {
                case "BOY_E0_MODIFICATIONS":
                    return "BOY_IPAYMENT";
                default:
                    return productIdentifier;
            }
        }

        public int AddOnIdInSboCommon
        {
            get
            {
                if (this.ConnectedToDi == false)
                {
                    return -1;
                }

                try
                {
                    return -1;
                }
                catch
                {
                    return -1;
                }

            }
        }

        /// <summary>
        /// Version of the entry assembly, meaning the executable that hosts the add-on, not of this
        /// library; Addon compares it with the version stored in the database to decide on
        /// upgrades.
        /// </summary>
        public Version AssemblyVersion
        {
            get
            {
                return Assembly.GetEntryAssembly().GetName().Version;
            }
        }

        /// <summary>
        /// Each folder getter builds a new FolderController from this instance, so no path is
        /// cached here, and the hosted-mode overrides apply if FolderController keeps them.
        /// </summary>
        public string GetAddonResourceFolder()
        {
            return new FolderController(this).GetAddonResourceFolder();
        }

        public string GetAddonDocumentationFolder()
        {
            return new FolderController(this).GetAddonDocumentationFolder();
        }

        public string GetAddonFolder()
        {
            return new FolderController(this).GetAddonFolder();
        }

        public string GetUserEventlogFolder() {
            return new FolderController(this).GetUserEventlogFolder();
        }

        public string GetUserCachedDataFolder() {
            return new FolderController(this).GetUserCachedDataFolder();
        }

        public string GetCrystalEditsDataFolder() {
            return new FolderController(this).GetCrystalEditsDataFolder();
        }

        public string GetUserLastKnownDataFolder() {
            return new FolderController(this).GetUserLastKnownDataFolder();
        }

        public string GetUserFolder()
        {
            return new FolderController(this).GetUserFolder();
        }

        /// <summary>
        /// Starts as an empty list, created in the constructor.
        /// </summary>
        public List<string> LicenseComponentProductIdentifiers { get; set; }

        public string GetProgramDataFolder()
        {
            return new FolderController(this).GetProgramDataFolder();
        }
    }

    /// <summary>
    /// Its order is the dispatch order: Addon calls modules by index, so earlier modules handle
    /// events first.
    /// </summary>
    public class AddonModules : List<IModule>
    {
        public AddonModules() { }
    }

    /// <summary>
    /// Keeps one AddonFilterEntry per event type. The CatchStatusbarEvent and CatchProgressbarEvent
    /// flags are not part of the XML; SetupEventFilter reads them when it merges the filters.
    /// </summary>
    public class AddonEventFilter
    {
        private readonly List<AddonFilterEntry> _entries;

        public AddonEventFilter()
        {
            _entries = new List<AddonFilterEntry>();
            CatchProgressbarEvent = false;
            CatchStatusbarEvent = false;
        }

        /// <summary>
        /// Add an AddonFilterEntry. This allows for setting the
        /// form and item type to both include and exclude and state which event type they are restricted to.
        /// </summary>
        /// <param name="entry"></param>
        public void Add(AddonFilterEntry entry)
        {
            var forms = new B1EventFilterForm[entry.Forms.Count];
            for (var i = 0; i < entry.Forms.Count; i++)
            {
                var form = entry.Forms[i];

                forms[i] = form;
            }

            Add((B1EventTypes)entry.EventType, forms);
        }

        /// <summary>
        /// Looks for an existing entry by a linear search on event type, casting B1EventTypes to
        /// BoEventTypes, which relies on the two enums sharing numeric values. Adding forms A and
        /// then B for the same type leaves a single entry for that type.
        /// </summary>
        public void Add(B1EventTypes eventType, params B1EventFilterForm[] forms)
        {
            AddonFilterEntry entry = null;
            var count = 0;
            var found = false;
            while (!found && count < _entries.Count)
            {
                entry = _entries[count];
                if (entry.EventType == (BoEventTypes)eventType)
                {
                    found = true;
                }
                else
                {
                    count++;
                }
            }

            if (found)
            {
                // add form to list of managed form types
                entry.Add(forms);
            }
            else
            {
                _entries.Add(new AddonFilterEntry(eventType, forms));
            }
        }

        /// <summary>
        /// Add form types of the B1 application to an event, so that only
        /// the specified forms respond to event messages of the event type
        /// Use only in exceptional circumstances for very specific filters, if the forms related to the event types are unknown. Otherwise rather use the overload Add(B1EventTypes eventType, List<(int) B1EventFilterForm> forms)
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="formTypes"></param>
        /// <remarks></remarks>
        public void Add(BoEventTypes eventType, params string[] formTypes)
        {
            // Each form type becomes a B1EventFilterForm without items, so the whole form is
            // matched.
            Add((B1EventTypes)eventType, formTypes.Select(x => new B1EventFilterForm(x)).ToArray());
        }

        /// <summary>
        /// The number of filter entries
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public int Count
        {
            get { return _entries.Count; }
        }

        /// <summary>
        /// Retrieve event filter entry in the list
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public AddonFilterEntry this[int index]
        {
            get { return _entries[index]; }
        }

        /// <summary>
        /// Clear all filter entries
        /// </summary>
        /// <remarks></remarks>
        public void Reset()
        {
            _entries.Clear();
        }

        /// <summary>
        /// If set to <c>true</c> this add-on will receive all StatusBar Events.
        /// </summary>
        /// <remarks></remarks>
        public bool CatchStatusbarEvent { get; set; }

        /// <summary>
        /// If set to <c>true</c> this add-on will receive all Progress Events.
        /// </summary>
        /// <remarks></remarks>
        public bool CatchProgressbarEvent { get; set; }

        /// <summary>
        /// Creates XML and sets the event filter in the SAP B1 application.
        /// </summary>
        /// <remarks></remarks>
        public void ApplyToSap()
        {
            // using StringBuilder rather than string concatination speeds up building the XML
            var sb = new StringBuilder();
            sb.AppendFormat("<?xml version=\"1.0\" encoding=\"utf-16\"?><filter><events>");

            foreach (var entry in _entries)
            {
                sb.AppendFormat("<event type=\"{0}\">", Convert.ToInt32(entry.EventType));
                sb.AppendFormat("<forms>");
                if (entry.Forms.Count > 0)
                {
                    foreach (var form in entry.Forms)
                    {
                        if (form.Items.Count > 0)
                        {
                            sb.AppendFormat("<form form_id=\"{0}\">", TransformIllegalXmlChars(form.FormType));
                            sb.Append("<items>");
                            foreach (var item in form.Items)
                            {
                                sb.AppendFormat("<item item_id=\"{0}\"/>", TransformIllegalXmlChars(item.ItemUid));
                            }
                            sb.Append("</items>");
                            sb.Append("</form>");
                        }
                        else
                        {
                            sb.AppendFormat("<form form_id=\"{0}\"/>", TransformIllegalXmlChars(form.FormType));
                        }
                    }

                }
                else
                {
                    sb.AppendFormat("<form form_id=\"ALL_FORMS\"/>");
                }
                sb.AppendFormat("</forms>");
                sb.AppendFormat("</event>");
            }

            sb.AppendFormat("</events></filter>");
            var filters = new EventFiltersClass();
            var filter = sb.ToString();
            filters.LoadFromXML(filter);
            Connection.SboApplication.SetFilter(filters);
        }

        /// <summary>
        /// Replaces illegal XML characters with "&lt;" -> "$AND$lt;" etc. while retaining the correct formatting after XML loading
        /// </summary>
        /// <param name="data">The <see cref="string"/> which should not contain illegal XML characters.</param>
        /// <returns>A <see cref="string"/> where illegal XML characters are replaced with legal XML characters.</returns>
        private static string TransformIllegalXmlChars(string data)
        {
            // Escapes markup in two passes so the ampersands it adds are not escaped again. The
            // "&" step must stay between the other replacements and the final "$AND$" replacement.
            // Example: "a<b" becomes "a&lt;b".
            return (data.Replace("<", "$AND$lt;").Replace(">", "$AND$gt;").Replace("'", "$AND$apos;").Replace("\"", "$AND$quot;").Replace("&", "$AND$amp;").Replace("$AND$", "&"));
        }

        /// <summary>
        /// Edits the client's current filter instead of rebuilding it. It finds or creates the
        /// entry for the event type, adds only form types not yet listed, and calls SetFilter only
        /// when something was added. If every given type is already present, nothing is sent, even
        /// when the entry was just created.
        /// </summary>
        public static void AddToCurrentEventFilter(BoEventTypes eventType, params string[] formTypes)
        {
            var filters = Connection.SboApplication.GetFilter();
            EventFilter filter = null;

            for (var count = 0; count < filters.Count; count++)
            {
                var element = filters.Item(count);
                if (element.EventType == eventType)
                {
                    filter = element;
                    break;
                }
            }

            // a filter for this event type is missing -> add filter
            if (filter == null)
            {
                filter = filters.Add(eventType);
            }

            var existingFilters = new List<string>();
            for (var count = 0; count < filter.Count; count++)
            {
                existingFilters.Add(filter.Item(count).StringValue);
            }

            var changed = false;
            foreach (var formType in formTypes)
            {
                // check if the filter already exists, if not, add it
                if (!existingFilters.Contains(formType))
                {
                    filter.AddEx(formType);
                    changed = true;
                }
            }

            // set the updated filter
            if (changed)
            {
                Connection.SboApplication.SetFilter(filters);
            }
        }

        /// <summary>
        /// Removes only listed form types that are present. When the last one goes, the whole event
        /// type is removed, and SetFilter is called only when something changed; an event type with
        /// no filter returns at once.
        /// </summary>
        public static void RemoveFromCurrentEventFilter(BoEventTypes eventType, params string[] formTypes)
        {
            var filters = Connection.SboApplication.GetFilter();
            EventFilter filter = null;

            for (var count = 0; count < filters.Count; count++)
            {
                var element = filters.Item(count);
                if (element.EventType == eventType)
                {
                    filter = element;
                    break;
                }
            }

            // a filter for this event type is missing -> nothing to remove - return
            if (filter == null)
                return;

            var existingFilters = new List<string>();
            for (var count = 0; count < filter.Count; count++)
            {
                existingFilters.Add(filter.Item(count).StringValue);
            }

            var changed = false;
            foreach (var formType in formTypes)
            {
                // check if the filter already exists, if so, remove it
                if (existingFilters.Contains(formType))
                {

                    filter.RemoveEx(formType);                    

                    // cannot be empty -> remove the filter
                    if (filter.Count == 0)
                    {
                        filters.Remove(eventType);
                    }

                    changed = true;
                }
            }

            // set the updated filter
            if (changed)
            {                
                Connection.SboApplication.SetFilter(filters);
            }
        }

        /// <summary>
        /// Returns information about the event filter.
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public override string ToString()
        {
            try
            {
                var buffer = new StringBuilder();
                foreach (var entry in _entries)
                {

                    buffer.AppendLine("Event: " + entry.EventType);
                    if (entry.Forms.Count == 0)
                    {
                        buffer.AppendLine("Formtypes: All forms");
                    }
                    else
                    {
                        var forms = entry.Forms.ToArray();
                        buffer.AppendLine("- Formtypes: " + string.Join(", ", forms.Select(x => x.FormType)));
                        buffer.AppendLine("- Formtypes: " + string.Join(", ", forms.Select(x => x.FormType)));
                    }

                    buffer.AppendLine("-----------------------------------------------------------------------");
                }

                return buffer.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
