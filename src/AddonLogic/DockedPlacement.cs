/*
 * Docked placement shown on one pane level; 0 shows it on every pane.
 */
namespace SBO.AddonLogic
{
    public class DockedPlacement : DotNetUserControlPlacement
    {
        public DockedPlacement(int panelevel = 0) : base(DotNetUserControlPlacementType.Docked, panelevel, panelevel) { }
    }
}
