/*
 * Wraps a SAP Business One WidgetData event, caching its edges, type and uid on first read and
 * exposing a B1Form wrapper over the widget's form. Width and Height are derived from the cached
 * edges. The IsWidget checks combine the event type with the widget type. The key-value methods
 * look the widget up by WidgetUid through Connection.SboApplication.Cockpits on each call.
 */
using SAPbouiCOM;

namespace SBO.UI.Events
{
	public class B1WidgetEvent
	{
		#region Fields
		private int? _bottom;
		private int? _left;
		private int? _right;
		private int? _top;
		private BoWidgetEventTypes? _eventType;
		private B1Form _form;
		private string _widgetType;
		private string _widgetUid;
		#endregion

		#region Constructors
		/// <summary>
		/// Cache fields are left at their default of null, so every property reads RawEventInfo on
		/// first access.
		/// </summary>
		public B1WidgetEvent(WidgetData pVal, bool bubbleEvent)
		{
			RawEventInfo = pVal;
			BubbleEvent = bubbleEvent;
		}
		#endregion

		#region Properties
		public bool BubbleEvent { get; set; }
		public WidgetData RawEventInfo { get; private set; }

		public int Bottom
		{
			get
			{
				if (!_bottom.HasValue)
					_bottom = RawEventInfo.Bottom;
				return _bottom.Value;
			}
		}

		public BoWidgetEventTypes EventType
		{
			get
			{
				if (!_eventType.HasValue)
					_eventType = RawEventInfo.EventType;
				return _eventType.Value;
			}
		}

		public B1Form B1Form
		{
			// Wraps the raw form once and reuses that wrapper. The setter replaces both the
			// wrapper and the raw event's form, so it dereferences value.
			get { return _form ?? (_form = new B1Form(RawEventInfo.Form)); }
			set
			{
				_form = value;
				RawEventInfo.Form = value.InnerForm;
			}
		}
		
		public int Left
		{
			get
			{
				if (!_left.HasValue)
					_left = RawEventInfo.Left;
				return _left.Value;
			}
		}

		public int Right
		{
			get
			{
				if (!_right.HasValue)
					_right = RawEventInfo.Right;
				return _right.Value;
			}
		}

		public int Top
		{
			get
			{
				if (!_top.HasValue)
					_top = RawEventInfo.Top;
				return _top.Value;
			}
		}

		public string WidgetType
		{
			get
			{
				return _widgetType ?? (_widgetType = RawEventInfo.WidgetType);
			}
		}

		public string WidgetUid
		{
			get
			{
				return _widgetUid ?? (_widgetUid = RawEventInfo.WidgetUID);
			}
		}

		public bool IsWidgetCreated(string widgetType)
		{
			return EventType == BoWidgetEventTypes.wet_WidgetCreated && WidgetType == widgetType;
		}

		public bool IsWidgetContentSaved(string widgetType)
		{
			var isValid = (EventType == BoWidgetEventTypes.wet_WidgetContentSaved && WidgetType == widgetType);
			if (isValid)
			{
				try
				{
					// Reading TypeEx acts as a probe: if the form cannot be reached, the event
					// counts as not matching instead of throwing.
					var test = this.B1Form.TypeEx;
				}
				catch
				{
					return false;
				}
			}
			return isValid;
		}

		#endregion

		#region Methods
		public int Width
		{
			// For example, Left 100 and Right 350 give 250; nothing checks that Right is at least
			// Left.
			get { return Right - Left; }
		}

		public int Height
		{
			get { return Bottom - Top; }
		}
		
		/// <summary>
		/// Looks the widget up afresh on each call; the result is not cached.
		/// </summary>
		public string GetWidgetKeyValue(string key)
		{
			return Connection.SboApplication.Cockpits.GetWidget(WidgetUid).GetValue(key);
		}

		public void SetWidgetKeyValue(string key, string value)
		{
			// Only warns with a message box; execution then continues to the SetValue call below.
			if (EventType == BoWidgetEventTypes.wet_WidgetCreated)
			{
				System.Windows.Forms.MessageBox.Show("You can't use the SetWidgetKeyValue method during a IsWidgetCreated event (Not allowed by the SDK so please remove the call)");
			}
			
			Connection.SboApplication.Cockpits.GetWidget(WidgetUid).SetValue(key, value);
		}
		#endregion
	}
}
