/*
 * Element and attribute names for an XML event log. An Events root carries a LogName attribute and
 * holds Event elements, and each Event has date, time, type, source, event id, category, user and
 * database attributes plus a Message child.
 */
namespace SBO.Logging
{
    public struct LogXmlStructure
    {
		public struct Events
		{
			public const string Uid = "Events";
			public const string AttLogName = "LogName";

			public struct Event
			{
				public const string Uid = "Event";
				public const string AttDate = "Date";
				public const string AttTime = "Time";
				public const string AttType = "Type";
				public const string AttSource = "Source";
				public const string AttEventId = "EventId";
				public const string AttCategory = "Category";
				public const string AttUser = "User"; 
				public const string AttDatabase = "Database";

				public struct Message 
				{
					public const string Uid = "Message";
				}
			}
		}
    }
}
