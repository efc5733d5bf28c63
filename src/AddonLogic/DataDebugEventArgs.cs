/*
 * Wraps one form data event as an unchanging argument object.
 */
namespace SBO.AddonLogic
{
    using UI.Events;

    internal class DataDebugEventArgs
    {
        public B1FormDataEvent EventDetails { get; }

        public DataDebugEventArgs(B1FormDataEvent eventDetails)
        {
            EventDetails = eventDetails;
        }
    }
}
