using SAPbouiCOM;

namespace SBO.UI.Events
{
	/// <summary>
	/// Wraps a menu event; its values are read from the raw event on first access and then kept.
	/// </summary>
	public class B1MenuEvent
	{
		#region Fields
		private bool? _beforeAction;
		private bool? _innerEvent;
		private string _menuUid;
		#endregion

		#region Constructors
		public B1MenuEvent(MenuEvent eventInfo, bool bubbleEvent)
		{
			RawEventInfo = eventInfo;
			BubbleEvent = bubbleEvent;
		}
		#endregion

		#region Properties
		public MenuEvent RawEventInfo { get; private set; }

		public bool BeforeAction
		{
			get
			{
				if (!_beforeAction.HasValue)
					_beforeAction = RawEventInfo.BeforeAction;
				return _beforeAction.Value;
			}
		}

		public bool InnerEvent
		{
			get
			{
				if (!_innerEvent.HasValue)
					_innerEvent = RawEventInfo.InnerEvent;
				return _innerEvent.Value;
			}
		}

		public string MenuUID
		{
			get
			{
				if (_menuUid == null)
					_menuUid = RawEventInfo.MenuUID;
				return _menuUid;
			}
		}

		public bool BubbleEvent { get; set; }
		#endregion
	}
}
