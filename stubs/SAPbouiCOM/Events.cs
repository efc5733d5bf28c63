// Stand-in for the client's UI API: the events the client raises, their payloads and the event filter.
using System.Collections.Generic;
using System.Xml;

namespace SAPbouiCOM
{
    /// <summary>
    /// Declares a delegate for each application event the client raises, and the payload classes
    /// those events carry. The payload setters are internal, so only code in this assembly fills
    /// them, and a few payload methods record the add-on's replies: removed context menu entries,
    /// the printed mark and report registration. The event filters are a list keyed by event type,
    /// each holding a list of form types; Add and AddEx merge duplicates, and LoadFromXML replaces
    /// the whole set.
    /// </summary>
    public delegate void _IApplicationEvents_AppEventEventHandler(BoAppEventTypes eventType);
    public delegate void _IApplicationEvents_MenuEventEventHandler(ref MenuEvent pVal, out bool bubbleEvent);
    public delegate void _IApplicationEvents_ItemEventEventHandler(string formUid, ref ItemEvent pVal, out bool bubbleEvent);
    public delegate void _IApplicationEvents_FormDataEventEventHandler(ref BusinessObjectInfo businessObjectInfo, out bool bubbleEvent);
    public delegate void _IApplicationEvents_RightClickEventEventHandler(ref ContextMenuInfo eventInfo, out bool bubbleEvent);
    public delegate void _IApplicationEvents_PrintEventEventHandler(ref PrintEventInfo eventInfo, out bool bubbleEvent);
    public delegate void _IApplicationEvents_ReportDataEventEventHandler(ref ReportDataInfo eventInfo, out bool bubbleEvent);
    public delegate void _IApplicationEvents_ProgressBarEventEventHandler(ref ProgressBarEvent pVal, out bool bubbleEvent);
    public delegate void _IApplicationEvents_StatusBarEventEventHandler(string text, BoStatusBarMessageType messageType);
    public delegate void _IApplicationEvents_WidgetEventEventHandler(ref WidgetData pWidgetData, out bool bubbleEvent);

    public class MenuEvent
    {
        public string MenuUID { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public bool InnerEvent { get; internal set; }
    }

    public class ItemEvent
    {
        public BoEventTypes EventType { get; internal set; }
        public string FormUID { get; internal set; }
        public string FormTypeEx { get; internal set; }
        public int FormTypeCount { get; internal set; }
        public int FormMode { get; internal set; }
        public string ItemUID { get; internal set; } = "";
        public string ColUID { get; internal set; } = "";
        public int Row { get; internal set; } = -1;
        public bool BeforeAction { get; internal set; }
        public bool ActionSuccess { get; internal set; }
        public bool InnerEvent { get; internal set; }
        public bool ItemChanged { get; internal set; }
        public int CharPressed { get; internal set; }
        public BoModifiersEnum Modifiers { get; internal set; }
    }

    public class BusinessObjectInfo
    {
        public BoEventTypes EventType { get; internal set; }
        public string FormUID { get; internal set; }
        public string FormTypeEx { get; internal set; }
        public string Type { get; internal set; }
        public string ObjectKey { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public bool ActionSuccess { get; internal set; }
    }

    public class ContextMenuInfo
    {
        internal readonly List<string> Removed = new List<string>();
        public BoEventTypes EventType { get; internal set; } = BoEventTypes.et_RIGHT_CLICK;
        public string FormUID { get; internal set; }
        public string ItemUID { get; internal set; }
        public string ColUID { get; internal set; }
        public int Row { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public bool ActionSuccess { get; internal set; }
        public void RemoveFromContent(string menuUid) => Removed.Add(menuUid);
    }

    public class PrintEventInfo
    {
        public BoEventTypes EventType { get; internal set; }
        public BoPrintEventTypes PrintEventType { get; internal set; }
        public string FormUID { get; internal set; }
        public string ItemUID { get; internal set; }
        public string ColUID { get; internal set; }
        public int Row { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public bool ActionSuccess { get; internal set; }
        public bool DraftDoc { get; internal set; }
        public bool Printed { get; internal set; }
        public int NumberOfCopies { get; internal set; } = 1;
        public string ReportCode { get; internal set; }
        public string ReportTemplate { get; internal set; }
        public bool WithPrinterPreferences { get; internal set; }
        public void MarkAsPrinted() => Printed = true;
    }

    public class ReportDataInfo
    {
        internal string Data = "";
        internal bool Registered;
        public BoEventTypes EventType { get; internal set; }
        public string FormUID { get; internal set; }
        public string ItemUID { get; internal set; }
        public string ColUID { get; internal set; }
        public int Row { get; internal set; }
        public bool BeforeAction { get; internal set; }
        public bool ActionSuccess { get; internal set; }
        public string ReportCode { get; internal set; }
        public string ReportTemplate { get; internal set; }
        public void RegisterForReport(bool register) => Registered = register;
        /// <summary>
        /// This stub always reports one page, where the client gives the report's real page count.
        /// </summary>
        public int GetPageCount() => 1;
        public int GetReportSize() => Data.Length;
        public string GetReportData(int start, int length, bool base64) =>
            start >= Data.Length ? "" : Data.Substring(start, System.Math.Min(length, Data.Length - start));
    }

    /// <summary>The add-on implements this one itself (UI/Events/B1ProgressBarEvent.cs).</summary>
    public interface ProgressBarEvent
    {
        bool ActionSuccess { get; }
        bool BeforeAction { get; }
        BoProgressBarEventTypes EventType { get; }
    }

    internal class ProgressBarEventInfo : ProgressBarEvent
    {
        public bool ActionSuccess { get; set; }
        public bool BeforeAction { get; set; }
        public BoProgressBarEventTypes EventType { get; set; }
    }

    public class WidgetData
    {
        public BoWidgetEventTypes EventType { get; internal set; }
        public string WidgetUID { get; internal set; }
        public string WidgetType { get; internal set; }
        public Form Form { get; set; }
        public int Left { get; internal set; }
        public int Top { get; internal set; }
        public int Right { get; internal set; }
        public int Bottom { get; internal set; }
    }

    public interface EventFilters
    {
        int Count { get; }
        EventFilter Item(object index);
        EventFilter Add(BoEventTypes eventType);
        void Remove(BoEventTypes eventType);
        void LoadFromXML(string xml);
    }

    /// <summary>Which events the client sends, by event type and form type.</summary>
    public class EventFiltersClass : EventFilters
    {
        private readonly List<EventFilter> _filters = new List<EventFilter>();

        public int Count => _filters.Count;

        public EventFilter Item(object index)
        {
            if (index is BoEventTypes type) return _filters.Find(f => f.EventType == type);
            return _filters[System.Convert.ToInt32(index)];
        }

        public EventFilter Add(BoEventTypes eventType)
        {
            EventFilter filter = _filters.Find(f => f.EventType == eventType);
            if (filter == null) _filters.Add(filter = new EventFilter(eventType));
            return filter;
        }

        public void Remove(BoEventTypes eventType) => _filters.RemoveAll(f => f.EventType == eventType);

        /// <summary>Reads &lt;filter&gt;&lt;events&gt;&lt;event type="n"&gt;&lt;forms&gt;&lt;form form_id="..."/&gt;...</summary>
        public void LoadFromXML(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            _filters.Clear();
            foreach (XmlElement ev in doc.GetElementsByTagName("event"))
            {
                EventFilter filter = Add((BoEventTypes)int.Parse(ev.GetAttribute("type")));
                foreach (XmlElement form in ev.GetElementsByTagName("form"))
                    filter.AddEx(form.GetAttribute("form_id"));
            }
        }
    }

    public class EventFilter
    {
        private readonly List<EventForm> _forms = new List<EventForm>();

        internal EventFilter(BoEventTypes eventType) { EventType = eventType; }

        public BoEventTypes EventType { get; }
        public int Count => _forms.Count;
        public EventForm Item(object index) => _forms[System.Convert.ToInt32(index)];

        public void AddEx(string formType)
        {
            if (!_forms.Exists(f => f.StringValue == formType)) _forms.Add(new EventForm(formType));
        }

        public void RemoveEx(string formType) => _forms.RemoveAll(f => f.StringValue == formType);
    }

    public class EventForm
    {
        internal EventForm(string formType) { StringValue = formType; }
        public string StringValue { get; }
    }
}
