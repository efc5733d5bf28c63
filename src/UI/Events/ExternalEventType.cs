/*
 * Holds a single external event kind valued 1; zero has no name.
 */
namespace SBO.UI.Events
{
    public enum ExternalEventType
    {
        AddonFormLoaded = 1
    }
}
