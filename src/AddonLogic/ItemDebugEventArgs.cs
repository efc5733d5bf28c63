/*
 * Wraps one item event as an unchanging argument object.
 */
namespace SBO.AddonLogic
{
    using UI.Events;

    internal class ItemDebugEventArgs
    {
        public B1ItemEvent EventDetails { get; }

        public ItemDebugEventArgs(B1ItemEvent eventDetails)
        {
            EventDetails = eventDetails;
        }
    }
}
