/*
 * Immutable pairing of a form uid with an ExternalEventType; the internal constructor limits
 * creation to code in the same assembly.
 */
namespace SBO.UI.Events
{
    public class ExternalEvent
    {
        public string FormUid { get;  }
        public ExternalEventType EventType { get; }

        internal ExternalEvent(string formUid, ExternalEventType eventType)
        {
            FormUid = formUid;
            EventType = eventType;
        }
    }
}
