/*
 * Wraps one menu event as an unchanging argument object.
 */
namespace SBO.AddonLogic
{
    using UI.Events;

    internal class MenuDebugEventArgs
    {
        public B1MenuEvent EventDetails { get; }

        public MenuDebugEventArgs(B1MenuEvent eventDetails)
        {
            EventDetails = eventDetails;
        }
    }
}
