/*
 * Wraps a SAP Business One ReportDataInfo event. Properties read the raw event on every call, and
 * the report methods pass their arguments straight through, so paging and registration behave as
 * the raw object defines. BubbleEvent is stored separately for the handler to set.
 */
using SAPbouiCOM;

namespace SBO.UI.Events
{
	public class B1ReportDataEvent
	{
		#region Constructors

		public B1ReportDataEvent(ReportDataInfo eventInfo, bool bubbleEvent)
		{
			RawEventInfo = eventInfo;
			BubbleEvent = bubbleEvent;
		}

		#endregion

		#region Properties

		public ReportDataInfo RawEventInfo { get; }

		public bool ActionSuccess { get { return RawEventInfo.ActionSuccess; } }
		public bool BeforeAction { get { return RawEventInfo.BeforeAction; } }
		public string ColUid { get { return RawEventInfo.ColUID; } }
		public BoEventTypes EventType { get { return RawEventInfo.EventType; } }
		public string FormUid { get { return RawEventInfo.FormUID; } }
		public string ItemUid { get { return RawEventInfo.ItemUID; } }

		public int GetPageCount()
		{
			return RawEventInfo.GetPageCount();
		}

		/// <summary>
		/// pageNum, numOfPages and withProperties are forwarded unchanged; nothing here checks them
		/// against GetPageCount.
		/// </summary>
		public string GetReportData(int pageNum, int numOfPages, bool withProperties)
		{
			return RawEventInfo.GetReportData(pageNum, numOfPages, withProperties);
		}

		public int GetReportSize()
		{
			return RawEventInfo.GetReportSize();
		}

		public void RegisterForReport(bool withProperties)
		{
			RawEventInfo.RegisterForReport(withProperties);
		}

		public string ReportCode { get { return RawEventInfo.ReportCode; } }
		public string ReportTemplate { get { return RawEventInfo.ReportTemplate; } }
		public int Row { get { return RawEventInfo.Row; } }
		public bool BubbleEvent { get; set; }
		#endregion
	}
}
