/*
 * Wraps a SAP Business One ContextMenuInfo right-click event, caching each field from the raw
 * event on first access. It also carries menu structures a handler can fill. DataMenu and EditMenu
 * start empty with ids "1280" and "768", and AdditionalMenustructures starts as an empty list.
 * RemoveFromContent acts directly on the raw event.
 */
using SAPbouiCOM;
using SBO.UI.XmlMenu;
using System;
using System.Collections.Generic;

namespace SBO.UI.Events
{
	public class B1RightClickEvent
	{
		#region Fields

		private bool? _actionSuccess;

		private bool? _beforeAction;

		private string _colUid;

		private BoEventTypes? _eventType;

		private string _formUid;

		private string _itemUid;

		/// <summary>
		/// Row is a value type, so null in this nullable field marks it as not yet read; a row of 0
		/// or -1 is cached like any other value.
		/// </summary>
		private int? _row;

		#endregion

		#region Constructors

		public B1RightClickEvent(ContextMenuInfo eventInfo, bool bubbleEvent)
		{
			RawEventInfo = eventInfo;
			_actionSuccess = null;
			_beforeAction = null;
			_colUid = null;
			_eventType = null;
			_formUid = null;
			_itemUid = null;
			_row = null;
			// Built fresh for each event, so entries added while handling one event do not carry
			// over to the next.
			DataMenu = new B1MenuStructure("1280", new B1MenuEntry[] { });
			EditMenu = new B1MenuStructure("768", new B1MenuEntry[] { });
			AdditionalMenustructures = new List<B1MenuStructure>();
			BubbleEvent = bubbleEvent;
		}

		#endregion

		#region Properties

		public ContextMenuInfo RawEventInfo { get; private set; }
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

		public string ColUid
		{
			get
			{
				if (_colUid == null)
					_colUid = RawEventInfo.ColUID;
				return _colUid;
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


		public string FormUid
		{
			get
			{
				if (_formUid == null)
					_formUid = RawEventInfo.FormUID;
				return _formUid;
			}
		}
		
		public string ItemUid
		{
			get
			{
				if (_itemUid == null)
					_itemUid = RawEventInfo.ItemUID;
				return _itemUid;
			}
		}

		/// <summary>
		/// Passes menuUid straight to the raw event; nothing is cached or recorded here.
		/// </summary>
		public void RemoveFromContent(string menuUid)
		{
			RawEventInfo.RemoveFromContent(menuUid);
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

		public bool BubbleEvent { get; set; }

		public B1MenuStructure DataMenu { get; }

		public B1MenuStructure EditMenu { get; }

		/// <summary>
		/// Get-only, but the list itself is mutable, so handlers can add structures to it.
		/// </summary>
		public List<B1MenuStructure> AdditionalMenustructures { get; }
		#endregion
	}
}
