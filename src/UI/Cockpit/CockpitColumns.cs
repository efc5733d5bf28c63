/*
 * Three members valued 1, 2 and 3; zero has no name.
 */
namespace SBO.UI.Cockpit
{
    public enum CockpitColumns
    {
        X1 = 1,
        X2 = 2,
        X3 = 3
    }
}
