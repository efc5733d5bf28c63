/*
 * Pairs a factory for a Windows Forms user control with its placement. The collection reads
 * CreatedUserControl after host initiation to get the built instance.
 */
using System;
using System.Windows.Forms;

namespace SBO.AddonLogic
{
    internal class DotNetUserControl
    {
        public Func<UserControl> Control { get; private set; }
        public DotNetUserControlPlacement Placement { get; set; }
        internal UserControl CreatedUserControl { get; set; }

        public DotNetUserControl(Func<UserControl> control, DotNetUserControlPlacement placement)
        {
            Control = control;
            Placement = placement;
        }
    }
}
