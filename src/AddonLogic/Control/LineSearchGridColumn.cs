/*
 * Pairs a grid column with a visibility flag; the grid line search builds one per column, keyed by
 * UniqueID.
 */
using SBO.UI.FormItems;

namespace SBO.AddonLogic.Control
{
    internal class LineSearchGridColumn
    {
        public B1GridColumn Column { get; }
        public bool Visible { get; }

        public LineSearchGridColumn(B1GridColumn column, bool visible)
        {
            Column = column;
            Visible = visible;
        }
    }
}
