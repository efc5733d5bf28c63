/*
 * Says where a user control is placed relative to another item; zero has no name.
 */
namespace SBO.UI
{
    public enum B1UserControlPlacementRule
    {
        Below = 1,
        Above = 2,
        LeftTo = 3,
        RightTo = 4
    }
}
