using SAPbouiCOM;
using System;
using SBO.Businesslogic.FormInfo;

namespace SBO.UI.Events
{
	/// <summary>
	/// Wraps an item event; each value is read from the raw event on first access and then kept.
	/// The Is... helpers combine event type, item and before/after state.
	/// </summary>
	public class B1ItemEvent
	{
		#region Fields
		private bool? _actionSuccess;
		private bool? _beforeAction;
		private BoEventTypes? _eventType;
		private string _colUid;
		private string _formTypeEx;
		private string _formUid;
		private string _itemUid;
		private int? _row;
		#endregion

		#region Constructors
		public B1ItemEvent(ItemEvent eventInfo, bool bubbleEvent)
		{
			RawEventInfo = eventInfo;
			BubbleEvent = bubbleEvent;
		}
		#endregion

		#region Properties
		public ItemEvent RawEventInfo { get; private set; }

		public bool BubbleEvent { get; set; }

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

		public BoEventTypes EventType
		{
			get
			{
				if (!_eventType.HasValue)
					_eventType = RawEventInfo.EventType;
				return _eventType.Value;
			}
		}

		public B1EventTypes EventTypeEx { get { return (B1EventTypes)Convert.ToInt32(EventType); } }

		public string ColUID
		{
			get
			{
				if (_colUid == null)
					_colUid = RawEventInfo.ColUID;
				return _colUid;
			}
		}

		public string FormTypeEx
		{
			get
			{
				if (_formTypeEx == null)
					_formTypeEx = RawEventInfo.FormTypeEx;
				return _formTypeEx;
			}
		}

		public string FormUID
		{
			get
			{
				if (_formUid == null)
					_formUid = RawEventInfo.FormUID;
				return _formUid;
			}
		}

		public string ItemUID
		{
			get
			{
				if (_itemUid == null)
					_itemUid = RawEventInfo.ItemUID;
				return _itemUid;
			}
		}

		public int Row
		{
			get
			{
				if (!_row.HasValue)
					_row = RawEventInfo.Row;
				return _row.Value;
			}
		}

		public int CharPressed { get { return RawEventInfo.CharPressed; } }

		public BoFormMode FormMode { get { return (BoFormMode)RawEventInfo.FormMode; } }

		public bool IsFormModeOK { get { return FormMode == BoFormMode.fm_OK_MODE; } }

		public bool IsFormModeUpdate { get { return FormMode == BoFormMode.fm_UPDATE_MODE; } }

		public bool IsFormTypeSalesDocument { get { return TypeAndDescription.IsFormTypeSalesDocument(FormTypeEx); } }

		public bool IsFormTypePurchaseDocument { get { return TypeAndDescription.IsFormTypePurchaseDocument(FormTypeEx); } }
		#endregion

		#region Event helpers
		/// <summary>
		/// Without a state the helpers answer for the successful after-action event.
		/// </summary>
		private bool IsState(EventState state)
		{
			switch (state)
			{
				case EventState.BeforeAction:
					return BeforeAction;
				case EventState.NotBeforeAction:
					return !BeforeAction;
				case EventState.ActionSuccess:
					return !BeforeAction && ActionSuccess;
				default:
					return !BeforeAction && !ActionSuccess;
			}
		}

		private bool IsItemEvent(BoEventTypes eventType, string itemUid, EventState state)
		{
			return EventType == eventType && ItemUID == itemUid && IsState(state);
		}

		public bool IsItemPressed(string itemUid)
		{
			return IsItemPressed(itemUid, EventState.ActionSuccess);
		}

		public bool IsItemPressed(string itemUid, EventState state)
		{
			return IsItemEvent(BoEventTypes.et_ITEM_PRESSED, itemUid, state);
		}

		public bool IsItemPressed(string itemUid, BoFormMode formMode, EventState state)
		{
			return IsItemPressed(itemUid, state) && FormMode == formMode;
		}

		public bool IsComboSelect(string itemUid)
		{
			return IsItemEvent(BoEventTypes.et_COMBO_SELECT, itemUid, EventState.ActionSuccess);
		}

		public bool IsClick(string itemUid, EventState state)
		{
			return IsItemEvent(BoEventTypes.et_CLICK, itemUid, state);
		}

		public bool IsDoubleClick(string itemUid, EventState state)
		{
			return IsItemEvent(BoEventTypes.et_DOUBLE_CLICK, itemUid, state);
		}

		/// <summary>
		/// Before action, so the handler can stop the client's own link handling.
		/// </summary>
		public bool IsColumnLinkedButtonPressed(string itemUid, string colUid)
		{
			return IsItemEvent(BoEventTypes.et_MATRIX_LINK_PRESSED, itemUid, EventState.BeforeAction) && ColUID == colUid;
		}

		/// <summary>
		/// Resizes while the form is being designed in code are not reported.
		/// </summary>
		public bool IsFormResized(B1Form form)
		{
			return EventType == BoEventTypes.et_FORM_RESIZE && !BeforeAction && !form.CurrentlyInDesignNotificationMode;
		}

		public bool IsFormLoading()
		{
			return IsFormLoading(EventState.NotBeforeAction);
		}

		public bool IsFormLoading(EventState state)
		{
			return EventType == BoEventTypes.et_FORM_LOAD && IsState(state);
		}

		public bool IsFormClosing()
		{
			return EventType == BoEventTypes.et_FORM_CLOSE && BeforeAction;
		}

		public bool IsFormClosed()
		{
			return EventType == BoEventTypes.et_FORM_UNLOAD && !BeforeAction;
		}

		public bool IsFormActivated()
		{
			return EventType == BoEventTypes.et_FORM_ACTIVATE && !BeforeAction;
		}

		/// <summary>
		/// A click on a column title (row -1) of the grid is stopped, so it does not select the
		/// column.
		/// </summary>
		public void DisableGridColumnSelect(string formType, string gridUid)
		{
			if (FormTypeEx == formType && IsClick(gridUid, EventState.BeforeAction) && Row == -1)
				BubbleEvent = false;
		}

		/// <summary>
		/// Folders added by FolderCollection.AddRangeEx are named prefix_panelevel; pressing one
		/// shows its pane.
		/// </summary>
		public void HandleFolderPaneSwitch(B1Form form, string folderPrefix)
		{
			if (EventType != BoEventTypes.et_ITEM_PRESSED || BeforeAction || ItemUID == null || !ItemUID.StartsWith(folderPrefix + "_"))
				return;

			int paneLevel;
			if (int.TryParse(ItemUID.Substring(folderPrefix.Length + 1), out paneLevel))
				form.PaneLevel = paneLevel;
		}
		#endregion
	}
}
