/*
 * Two ways to load a data table, from code or from XML; zero has no name.
 */
namespace SBO.UI.FormItems
{
    public enum B1DataTableLoadMethod
    {
        Code = 1, 

        Xml = 2
    }
}
