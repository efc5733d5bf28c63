/*
 * Placement given by explicit left, top, bottom and right values on a single pane level. The
 * form-based constructor adds to bottom and right the difference between fixed amounts and the
 * form's outer-minus-client size.
 */
using SBO.UI;

namespace SBO.AddonLogic
{
    public class FreePlacement : DotNetUserControlPlacement
    {
        public int Left { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
        public int Right { get; set; }

        public FreePlacement(int left, int top, int bottom, int right, int panelevel = 0) :
            base(
                DotNetUserControlPlacementType.FreePlacement,
                panelevel,
                panelevel
                )
        {
            Left = left;
            Top = top;
            Bottom = bottom;
            Right = right;
        }

        public FreePlacement(B1Form formToAddUserControlTo, int left, int top, int bottom, int right, int panelevel = 0)
            : base(
                DotNetUserControlPlacementType.FreePlacement,
                panelevel,
                panelevel
            )
        {
            // Example: Height 400 and ClientHeight 370 give 38 - 30 = 8, added to bottom. A width
            // gap of 16 adds nothing to right.
            var sboVirtualVerticalBarOffset = 38 - (formToAddUserControlTo.Height - formToAddUserControlTo.ClientHeight);
            var sboVirtualHorizontalBarOffset = 16 - (formToAddUserControlTo.Width - formToAddUserControlTo.ClientWidth);

            Left = left;
            Top = top;
            Bottom = bottom + sboVirtualVerticalBarOffset;
            Right = right + sboVirtualHorizontalBarOffset;
        }
    }
}
