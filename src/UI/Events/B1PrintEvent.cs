/*
 * Wraps a SAP Business One PrintEventInfo for print handlers. Each property reads the raw event
 * directly on every access, with no caching, and MarkAsPrinted passes straight through to it.
 * BubbleEvent is a plain settable flag carried with the event.
 */
using SAPbouiCOM;

namespace SBO.UI.Events
{
	public class B1PrintEvent
	{
		#region Constructors

		public B1PrintEvent(PrintEventInfo eventInfo, bool bubbleEvent)
		{
			RawEventInfo = eventInfo;
			BubbleEvent = bubbleEvent;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Get-only, so it is fixed at construction.
		/// </summary>
		public PrintEventInfo RawEventInfo { get; }
		public bool ActionSuccess { get { return RawEventInfo.ActionSuccess; } }
		public bool BeforeAction { get { return RawEventInfo.BeforeAction; } }
		public string ColUid { get { return RawEventInfo.ColUID; } }
		public bool DraftDoc { get { return RawEventInfo.DraftDoc; } }
		public BoEventTypes EventType { get { return RawEventInfo.EventType; } }
		public string FormUid { get { return RawEventInfo.FormUID; } }
		public string ItemUid { get { return RawEventInfo.ItemUID; } }

		/// <summary>
		/// Forwards to the raw event and keeps no printed state of its own, so Printed reports
		/// whatever the raw event holds.
		/// </summary>
		public void MarkAsPrinted()
		{
			RawEventInfo.MarkAsPrinted();
		}

		public int NumberOfCopies { get { return RawEventInfo.NumberOfCopies; } }
		public BoPrintEventTypes PrintEventType { get { return RawEventInfo.PrintEventType; } }
		public bool Printed { get { return RawEventInfo.Printed; } }
		public string ReportCode { get { return RawEventInfo.ReportCode; } }
		public string ReportTemplate { get { return RawEventInfo.ReportTemplate; } }
		public int Row { get { return RawEventInfo.Row; } }
		public bool WithPrinterPreferences { get { return RawEventInfo.WithPrinterPreferences; } }
		public bool BubbleEvent { get; set; }
		#endregion
	}
}
