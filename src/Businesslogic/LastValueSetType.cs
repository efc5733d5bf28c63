/*
 * Where a last value is applied: datasource, GUI, or both.
 */
namespace SBO.Businesslogic
{
    public enum LastValueSetType
    {
        UserdataSource = 1,
        Gui = 2,
        GuiDatasource = 3 
    }
}
