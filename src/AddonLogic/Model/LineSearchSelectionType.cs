/*
 * Lists how lines are selected when searching a matrix or grid.
 */
namespace SBO.AddonLogic.Model
{
    public enum LineSearchSelectionType
    {
        RowSelection = 1,
        CellSelection = 2,
        CheckEnableMatrixSelection = 3
    }
}
