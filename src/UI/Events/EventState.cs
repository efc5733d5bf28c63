/*
 * Four event states valued 1 to 4: before action or not, and action success or not.
 */
namespace SBO.UI.Events
{
    public enum EventState
    {
        BeforeAction = 1,
        NotBeforeAction = 2,
        ActionSuccess = 3,
        NotActionSuccess = 4
    }
}
