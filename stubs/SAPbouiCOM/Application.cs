// Stand-in for the client's UI API: the connection, the application and its company, status bar and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SAPbouiCOM
{
    public interface SboGuiApi
    {
        void Connect(string connectionString);
        Application GetApplication(int appId = -1);
        int GetAppIdFromProcessId(int processId);
    }

    /// <summary>Takes the connection string as it is given; there is one client, so one application.</summary>
    public class SboGuiApiClass : SboGuiApi
    {
        private string _connectionString;

        public void Connect(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new COMException("No connection string given");
            _connectionString = connectionString;
        }

        public Application GetApplication(int appId = -1)
        {
            if (_connectionString == null)
                throw new COMException("Not connected");
            Driver.Start();
            return Application.Current;
        }

        /// <summary>
        /// The processId argument is ignored and the single application's id, 1, is returned for
        /// any process, whereas the real client looks up the application that belongs to the given
        /// process.
        /// </summary>
        public int GetAppIdFromProcessId(int processId) => Application.Current.AppId;
    }

    public class Application
    {
        internal static readonly Application Current = new Application();
        private EventFilters _filters;
        private string _lastBatchResults = "<result/>";

        private Application()
        {
            Company = new Company();
            Forms = new Forms();
            Menus = new Menus(null);
            StatusBar = new StatusBar();
            ResourceData = new ResourceData();
            Cockpits = new Cockpits();
            Desktop = new Desktop();
        }

        public event _IApplicationEvents_AppEventEventHandler AppEvent;
        public event _IApplicationEvents_MenuEventEventHandler MenuEvent;
        public event _IApplicationEvents_ItemEventEventHandler ItemEvent;
        public event _IApplicationEvents_FormDataEventEventHandler FormDataEvent;
        public event _IApplicationEvents_RightClickEventEventHandler RightClickEvent;
        public event _IApplicationEvents_PrintEventEventHandler PrintEvent;
        public event _IApplicationEvents_ReportDataEventEventHandler ReportDataEvent;
        public event _IApplicationEvents_ProgressBarEventEventHandler ProgressBarEvent;
        public event _IApplicationEvents_StatusBarEventEventHandler StatusBarEvent;
        public event _IApplicationEvents_WidgetEventEventHandler WidgetEvent;

        public int AppId => 1;
        public Company Company { get; }
        public Forms Forms { get; }
        public Menus Menus { get; }
        public StatusBar StatusBar { get; }
        public ResourceData ResourceData { get; }
        public Cockpits Cockpits { get; }
        public Desktop Desktop { get; }
        public BoLanguages Language { get; set; } = BoLanguages.ln_English;
        public BoSkinStyle SkinStyle { get; set; }
        public bool IsHostedEnvironment { get; set; }
        public bool MetadataAutoRefresh { get; set; } = true;
        public int FontHeight { get; set; } = 12;

        /// <summary>
        /// Only menu and form creation parameters can be created in this stub, and every other type
        /// throws. The real client also creates other types here, such as conditions and
        /// choose-from-list creation parameters.
        /// </summary>
        public object CreateObject(BoCreatableObjectType type)
        {
            switch (type)
            {
                case BoCreatableObjectType.cot_MenuCreationParams: return new MenuCreationParams();
                case BoCreatableObjectType.cot_FormCreationParams: return new FormCreationParams();
            }
            throw new COMException("Cannot create object " + type);
        }

        public void SetFilter(EventFilters filters) => _filters = filters;

        public EventFilters GetFilter() => _filters ?? (_filters = new EventFiltersClass());

        /// <summary>Menus and forms described in XML; the result of each action goes to GetLastBatchResults.</summary>
        public void LoadBatchActions(ref string xml)
        {
            _lastBatchResults = BatchLoader.Load(xml);
        }

        public string GetLastBatchResults() => _lastBatchResults;

        public int MessageBox(string text, int defaultButton = 1, string button1 = "Ok", string button2 = "", string button3 = "")
        {
            return Driver.AskMessageBox(text, defaultButton, button1, button2, button3);
        }

        public void ActivateMenuItem(string menuUid)
        {
            if (!Menus.Exists(menuUid))
                throw new COMException("Menu " + menuUid + " not found");
            Driver.ClickMenu(menuUid);
        }

        public void ActivateToolbar(string menuUid) => ActivateMenuItem(menuUid);

        /// <summary>
        /// This creates and shows a new empty form whose title is the object type and key. It loads
        /// no business object record, unlike the real client, which opens the system form of that
        /// object at the given key.
        /// </summary>
        public Form OpenForm(BoFormObjectEnum objectType, string objectKey, string key)
        {
            var form = Forms.Create(null, objectKey, objectType + " " + key, BoFormBorderStyle.fbs_Sizable);
            form.Visible = true;
            return form;
        }

        #region Raising events (the driver and the client's own actions)
        internal bool Passes(BoEventTypes type, string formType)
        {
            if (_filters == null) return true;
            for (int i = 0; i < _filters.Count; i++)
            {
                EventFilter filter = _filters.Item(i);
                if (filter.EventType != type && filter.EventType != BoEventTypes.et_ALL_EVENTS) continue;
                if (formType == null || filter.Count == 0) return true;
                for (int j = 0; j < filter.Count; j++)
                {
                    string allowed = filter.Item(j).StringValue;
                    if (allowed == "ALL_FORMS" || allowed == formType) return true;
                }
            }
            return false;
        }

        internal void RaiseAppEvent(BoAppEventTypes type) => AppEvent?.Invoke(type);

        internal bool RaiseMenuEvent(MenuEvent info)
        {
            bool bubble = true;
            if (MenuEvent != null && Passes(BoEventTypes.et_MENU_CLICK, null))
                MenuEvent(ref info, out bubble);
            return bubble;
        }

        internal bool RaiseItemEvent(ItemEvent info)
        {
            bool bubble = true;
            if (ItemEvent != null && Passes(info.EventType, info.FormTypeEx))
                ItemEvent(info.FormUID, ref info, out bubble);
            return bubble;
        }

        internal bool RaiseFormDataEvent(BusinessObjectInfo info)
        {
            bool bubble = true;
            if (FormDataEvent != null && Passes(info.EventType, info.FormTypeEx))
                FormDataEvent(ref info, out bubble);
            return bubble;
        }

        internal bool RaiseRightClickEvent(ContextMenuInfo info)
        {
            bool bubble = true;
            if (RightClickEvent != null && Passes(BoEventTypes.et_RIGHT_CLICK, null))
                RightClickEvent(ref info, out bubble);
            return bubble;
        }

        internal bool RaisePrintEvent(PrintEventInfo info)
        {
            bool bubble = true;
            PrintEvent?.Invoke(ref info, out bubble);
            return bubble;
        }

        internal bool RaiseReportDataEvent(ReportDataInfo info)
        {
            bool bubble = true;
            ReportDataEvent?.Invoke(ref info, out bubble);
            return bubble;
        }

        internal bool RaiseWidgetEvent(WidgetData info)
        {
            bool bubble = true;
            WidgetEvent?.Invoke(ref info, out bubble);
            return bubble;
        }

        internal void RaiseProgressBarEvent(BoProgressBarEventTypes type)
        {
            bool bubble = true;
            ProgressBarEvent info = new ProgressBarEventInfo { BeforeAction = false, ActionSuccess = true, EventType = type };
            ProgressBarEvent?.Invoke(ref info, out bubble);
        }

        internal void RaiseStatusBarEvent(string text, BoStatusBarMessageType type) => StatusBarEvent?.Invoke(text, type);
        #endregion
    }

    /// <summary>The session: user, company database and server, from the environment.</summary>
    public class Company
    {
        internal static string Env(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public string UserName => Env("SBO_USER", "manager");
        public string DatabaseName => Env("SBO_COMPANY_DB", "SBODEMO");
        public string ServerName => Env("SBO_SERVER", "localhost");
        public string Name => Env("SBO_COMPANY_NAME", DatabaseName);
        public string Localization => Env("SBO_LOCALIZATION", "");
        /// <summary>The stand-in company's own installation number, fixed like a real installation's.</summary>
        public string InstallationId => "0000012345";
        public string SystemId => Env("SBO_SYSTEM_ID", "");
        public int CurrentPeriod => DateTime.Today.Month;
        /// <summary>
        /// ServerDate and ServerTime are taken from the local machine's clock, whereas the real
        /// client reports the database server's date and time.
        /// </summary>
        public string ServerDate => DateTime.Now.ToString("d", CultureInfo.CurrentCulture);
        public string ServerTime => DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture);

        /// <summary>The folder of the company database file (SBO_COMPANY_DIR, default the working folder).</summary>
        internal static string Folder => Env("SBO_COMPANY_DIR", Environment.CurrentDirectory);

        public string GetUserStorage() => System.IO.Path.Combine(Folder, "users", UserName);

        public string GetExtensionSharedFolderPathEx(string connectionString) => System.IO.Path.Combine(Folder, "shared");

        /// <summary>What the data API needs to log in to the same company as this session.</summary>
        public string GetConnectionContext(string cookie)
        {
            return "Cookie=" + cookie + ";Server=" + ServerName + ";CompanyDB=" + DatabaseName + ";UserName=" + UserName;
        }

        /// <summary>A data API company logged in through this session (the data API stand-in, found at run time).</summary>
        public object GetDICompany()
        {
            Type type = Type.GetType("SAPbobsCOM.CompanyClass, SAPbobsCOM");
            if (type == null)
                throw new COMException("The data API is not available");
            dynamic company = Activator.CreateInstance(type);
            company.SetSboLoginContext(GetConnectionContext(company.GetContextCookie()));
            company.Connect();
            return company;
        }
    }

    public class StatusBar
    {
        public void SetText(string text, BoMessageTime seconds = BoMessageTime.bmt_Short, BoStatusBarMessageType type = BoStatusBarMessageType.smt_Error)
        {
            Driver.Show("status [" + type.ToString().Replace("smt_", "") + "] " + text);
            Application.Current.RaiseStatusBarEvent(text, type);
        }

        public ProgressBar CreateProgressBar(string text, int maximum, bool stoppable)
        {
            Driver.Show("progress started: " + text);
            var bar = new ProgressBar { Text = text, Maximum = maximum };
            Application.Current.RaiseProgressBarEvent(BoProgressBarEventTypes.pbet_ProgressBarCreated);
            return bar;
        }
    }

    public class ProgressBar
    {
        public string Text { get; set; }
        public int Maximum { get; set; }
        public int Value { get; set; }

        public void Stop()
        {
            Driver.Show("progress stopped: " + Text);
            Application.Current.RaiseProgressBarEvent(BoProgressBarEventTypes.pbet_ProgressBarStopped);
        }
    }

    /// <summary>What the client knows of forms: here the forms the add-on opened, by type.</summary>
    public class ResourceData
    {
        public FormInfo GetFormInfo(string formType) => new FormInfo(formType);
    }

    public class FormInfo
    {
        internal FormInfo(string formType) { Type = formType; }

        public string Type { get; }

        public string Title
        {
            get
            {
                Form form = Application.Current.Forms.FirstOfType(Type);
                return form != null ? form.Title : Type;
            }
        }

        public ItemInfo GetItemInfo(string itemUid, string columnUid = "")
        {
            Form form = Application.Current.Forms.FirstOfType(Type);
            DataBind bind = null;
            if (form != null && form.Items.Exists(itemUid))
            {
                Item item = form.Items.Item(itemUid);
                bind = string.IsNullOrEmpty(columnUid) ? (item.Specific as ItemSpecific)?.DataBind : ((Matrix)item.Specific).Columns.Item(columnUid).DataBind;
            }
            return new ItemInfo { Alias = bind?.Alias ?? "" };
        }
    }

    public class ItemInfo
    {
        public string Alias { get; internal set; }
    }

    public class Cockpits
    {
        private readonly Dictionary<string, Widget> _widgets = new Dictionary<string, Widget>();

        public Widget GetWidget(string widgetUid)
        {
            if (!_widgets.TryGetValue(widgetUid, out Widget widget))
                _widgets[widgetUid] = widget = new Widget();
            return widget;
        }
    }

    public class Widget
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public string GetValue(string key) => _values.TryGetValue(key, out string value) ? value : "";

        public void SetValue(string key, string value) => _values[key] = value;
    }

    /// <summary>
    /// Width and Height are plain settable values that start at 1280 by 1024, not the measured size
    /// of the client's desktop.
    /// </summary>
    public class Desktop
    {
        public int Width { get; set; } = 1280;
        public int Height { get; set; } = 1024;
    }
}
