namespace SBO.UI.FormItems
{
    /// <summary>
    /// Wraps one picture column of a B1Grid, as the check-box, combo-box and edit-text column
    /// wrappers do for theirs.
    /// </summary>
    public class B1GridColumnPicture
    {
        private readonly B1Grid _grid;

        public B1GridColumnPicture(SAPbouiCOM.PictureColumn innerColumn, B1Grid grid)
        {
            InnerColumn = innerColumn;
            _grid = grid;
        }

        public SAPbouiCOM.PictureColumn InnerColumn { get; }
    }
}
