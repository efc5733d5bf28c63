/*
 * Wraps a SAP Business One progress bar event, implementing ProgressBarEvent itself while holding
 * the raw one. ActionSuccess, BeforeAction and EventType are read from the raw event on first
 * access, cached in nullable fields and exposed read-only.
 */
using SAPbouiCOM;

namespace SBO.UI.Events
{
	public class B1ProgressBarEvent : ProgressBarEvent
	{
		#region Fields
		private bool? _actionSuccess;
		private bool? _beforeAction;
		private BoProgressBarEventTypes? _eventType;
		#endregion

		#region Constructors
		/// <summary>
		/// The cache fields start null so that the first getter call reaches RawEventInfo.
		/// </summary>
		public B1ProgressBarEvent(ProgressBarEvent eventInfo, bool bubbleEvent)
		{
			RawEventInfo = eventInfo;
			_actionSuccess = null;
			_beforeAction = null;
			_eventType = null;
			BubbleEvent = bubbleEvent;
		}

		#endregion

		#region Properties

		public ProgressBarEvent RawEventInfo { get; private set; }
		
		public bool ActionSuccess
		{
			get
			{
				if (!_actionSuccess.HasValue)
					_actionSuccess = RawEventInfo.ActionSuccess;
				return _actionSuccess.Value;
			}
		}
		
		public bool BeforeAction
		{
			get
			{
				if (!_beforeAction.HasValue)
					_beforeAction = RawEventInfo.BeforeAction;
				return _beforeAction.Value;
			}
		}
		
		public BoProgressBarEventTypes EventType
		{
			get
			{
				if (!_eventType.HasValue)
					_eventType = RawEventInfo.EventType;
				return _eventType.Value;
			}
		}

		public bool BubbleEvent { get; set; }
		#endregion
	}
}
