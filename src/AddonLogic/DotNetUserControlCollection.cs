/*
 * Manages the Windows Forms controls hosted on one form. Add mirrors free placements for Hebrew,
 * has the host build the control, and starts a shared timer the first time it runs. Each second
 * the timer calls HandleActivated on every visible control. HandlePanelevelSwitch shows or hides
 * each control by comparing the new pane with the placement's pane range. ModuleFormAdapterEx
 * reads Controls to resize the controls and dispose of them.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Threading;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI.HostedForm.Control;

namespace SBO.AddonLogic
{
    public class DotNetUserControlCollection
    {
        private readonly ModuleFormAdapterEx _parent;
        /// <summary>
        /// Created lazily by the first Add and never replaced. It fires at once and then every
        /// second on a thread-pool thread.
        /// </summary>
        private System.Threading.Timer _timer;
        internal ConcurrentBag<DotNetUserControl> Controls;

        public DotNetUserControlCollection(ModuleFormAdapterEx parent)
        {
            _parent = parent;
            Controls = new ConcurrentBag<DotNetUserControl>();
        }

        public T Add<T>(Func<T> userControl, DotNetUserControlPlacement placement) where T : UserControl
        {
            // The swap changes the caller's FreePlacement object itself. Example: Left 10 and
            // Right 20 become Left 20 and Right 10.
            if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
            {
                // In Hebrew direction is changed so left and right should be be switched!"
                if (placement.PlacementType == DotNetUserControlPlacementType.FreePlacement)
                {
                    var freePlacement = (FreePlacement)placement;
                    var originalLeft = freePlacement.Left;
                    var originalRight = freePlacement.Right;

                    freePlacement.Left = originalRight;
                    freePlacement.Right = originalLeft;

                    placement = freePlacement;
                }
            }

            var dotNetUserControl = new DotNetUserControl(userControl, placement);
            // Initiation has to come before the return below, because CreatedUserControl is read
            // right after it. The 'as T' cast yields null if the built control is not a T.
            HosterController.MainHosterForm.InitiateDotNetUserControl(_parent, dotNetUserControl);

            if (_timer == null)
            {
                _timer = new System.Threading.Timer(RefreshWindowCallback, null, new TimeSpan(0), new System.TimeSpan(0, 0, 1));
            }

            Controls.Add(dotNetUserControl);

            return dotNetUserControl.CreatedUserControl as T;
        }

        private void RefreshWindowCallback(object state)
        {
            // Works, but not pretty :-(
            foreach (var control in Controls)
            {
                // Each control is guarded on its own, so one failing control is logged and the
                // others still refresh.
                try
                {
                    if (control.CreatedUserControl.Visible)
                    {
                        control.CreatedUserControl.HandleActivated();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Exception reloading Hosted Windows: " + ex);
                }
            }
        }

        internal void HandlePanelevelSwitch(int newPane)
        {
            foreach (var control in Controls)
            {
                SwitchPane(control, newPane);
            }
        }

        private void SwitchPane(DotNetUserControl dotNetUserControl, int newPane)
        {
            // A zero at either end of the range means the control shows on every pane. Otherwise
            // the range is inclusive. Example: panes 2 to 3 show on pane 3 and hide on pane 1.
            if (dotNetUserControl.Placement.FromPane == 0 || dotNetUserControl.Placement.ToPane == 0
                || newPane >= dotNetUserControl.Placement.FromPane && newPane <= dotNetUserControl.Placement.ToPane)
            {
                dotNetUserControl.CreatedUserControl.HandleShow();
            }
            else
            {
                dotNetUserControl.CreatedUserControl.HandleHide();
            }
        }

        public void Clear()
        {
            // Replaces the bag rather than emptying it, so code already enumerating the old bag
            // keeps its snapshot. The timer is not stopped.
            Controls = new ConcurrentBag<DotNetUserControl>();
        }
    }
}
