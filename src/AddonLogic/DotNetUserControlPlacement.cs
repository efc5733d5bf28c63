/*
 * Base for hosted-control placements: a kind plus an inclusive pane range, where 0 at either end
 * means the control is visible on every pane.
 */
namespace SBO.AddonLogic
{
    public abstract class DotNetUserControlPlacement
    {
        internal DotNetUserControlPlacementType PlacementType;

        public int FromPane { get; set; }
        public int ToPane { get; set; }

        internal DotNetUserControlPlacement(DotNetUserControlPlacementType placementType, int fromPane, int toPane)
        {
            PlacementType = placementType;
            FromPane = fromPane;
            ToPane = toPane;
        }
    }
}
