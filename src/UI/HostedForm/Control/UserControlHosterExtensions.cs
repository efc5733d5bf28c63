/*
 * Extension methods that embed a WinForms UserControl in a native window of a B1 form and keep it
 * in step with that form. LoadForm finds the host window, either from a handle passed in or by
 * looking up the form's unique ID with FindSapWindows.FindWindow. It then makes the control a
 * child of that window and sets WS_CLIPCHILDREN on the host. Show, hide and activate calls from
 * other threads are queued on the control's thread with BeginInvoke, while resize and CallMethod
 * wait for it through Invoke. DoResize either fills the form's client area or applies margins,
 * scaled by the client font factor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;

namespace SBO.UI.HostedForm.Control
{
    public static class UserControlHosterExtensions
    {
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern uint SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Scans the DotNetUserControls of every registered module form and returns the first form
        /// holding this control; returns null when none does, so callers must check.
        /// </summary>
        public static ModuleFormAdapterEx GetParentB1Form(this UserControl userControl)
        {
            foreach (var moduleForm in ModuleFormAdapterExFormController.ModuleForms)
            {
                if (moduleForm.Form.DotNetUserControls.Controls.Any(x => x.Control.Equals(userControl)))
                {
                    return moduleForm.Form;
                }
            }

            return null;
        }

        #region Show & Hide

        /// <summary>
        /// Off the control's thread, BeginInvoke queues DoShow and returns at once, so the control
        /// may still be hidden when this returns.
        /// </summary>
        internal static void HandleShow(this UserControl userControl)
        {
            if (userControl.InvokeRequired)
            {
                userControl.BeginInvoke(new MethodInvoker(userControl.DoShow));
            }
            else
            {
                userControl.DoShow();
            }
        }

        internal static void HandleHide(this UserControl userControl)
        {
            if (userControl.InvokeRequired)
            {
                userControl.BeginInvoke(new MethodInvoker(userControl.DoHide));
            }
            else
            {
                userControl.DoHide();
            }
        }

        private static void DoShow(this UserControl userControl)
        {
            userControl.Show();
        }

        private static void DoHide(this UserControl userControl)
        {
            userControl.Hide();
        }

        #endregion

        /// <summary>
        /// Static and used only by LoadForm, so one control at a time looks up and reparents into a
        /// host window.
        /// </summary>
        private static readonly object Locker = new object();

        /// <summary>
        /// Attaches the user control to the window of the given form.
        /// </summary>
        public static IntPtr LoadForm(this UserControl userControl, string formUniqueId, IntPtr windowsHandle)
        {
            lock (Locker)
            {
                // A zero handle means the caller has none cached; the window is then found by
                // formUniqueId, which InitiateDotNetUserControl has written to the form title
                // beforehand.
                if (windowsHandle == IntPtr.Zero)
                {
                    windowsHandle = FindSapWindows.FindWindow(formUniqueId);
                }
                
                

                // If the lookup also fails there is nothing to attach to, so this throws before
                // any window is changed.
                if (windowsHandle == IntPtr.Zero)
                {
                    throw new Exception("Could not find the form created");
                }

                // The control's handle becomes a child of the host window; ChangeStyle then stops
                // the host from painting over it.
                SetParent(userControl.Handle, windowsHandle);
                ChangeStyle(windowsHandle);

                // Returned so the caller can cache it and skip the title lookup for later controls
                // on the same form.
                return windowsHandle;
            }
        }

        // ReSharper disable once InconsistentNaming
        private static void ChangeStyle(IntPtr window)
        {
            // Reads the window style and returns without writing if WS_CLIPCHILDREN is already
            // set; otherwise it ORs the bit in, e.g. style 0x10000000 becomes 0x12000000.
            const int GWL_STYLE = -16;
            const uint WS_CLIPCHILDREN = 0x02000000;

            var style = GetWindowLong(window, GWL_STYLE);
            if ((style & WS_CLIPCHILDREN) != 0)
            {
                return;
            }

            SetWindowLong(window, GWL_STYLE, (IntPtr)(long)(style | WS_CLIPCHILDREN));
        }

        /// <summary>
        /// Runs the action through Invoke and waits for it, even when already on the control's
        /// thread; a null action does nothing.
        /// </summary>
        public static void CallMethod(this UserControl userControl, Action action)
        {
            if (action != null)
            {
                userControl.Invoke((MethodInvoker)action.Invoke);
            }
        }

        public static void HandleResize(this UserControl userControl, DotNetUserControlPlacement placement, ModuleFormAdapterEx form)
        {
            // Before the handle exists, no owning thread can be found to marshal to, so the resize
            // is skipped; InitiateDotNetUserControl calls this only after LoadForm has read
            // Handle, which creates it.
            if (!userControl.IsHandleCreated)
            {
                return;
            }

            if (userControl.InvokeRequired)
            {
                userControl.Invoke(
                    new MethodInvoker(() => DoResize(userControl, placement, form)));
            }
            else
            {
                DoResize(userControl, placement, form);
            }
        }

        private static void DoResize(this UserControl userControl, DotNetUserControlPlacement placement,
                                     ModuleFormAdapterEx form)
        {
            // Docked fills the form's client area; FreePlacement treats its four values as margins
            // from the left, top, right and bottom edges.
            switch (placement.PlacementType)
            {
                case DotNetUserControlPlacementType.Docked:

                    userControl.Size = new System.Drawing.Size(form.ClientWidth, form.ClientHeight);
                    break;
                case DotNetUserControlPlacementType.FreePlacement:
                    var freePlacement = (FreePlacement)placement;
                    var left = freePlacement.Left;
                    var top = freePlacement.Top;
                    var right = freePlacement.Right;
                    var bottom = freePlacement.Bottom;
                    // When form scaling is supported and the form is not in design-notification
                    // mode, each margin is multiplied by the font size factor and truncated, e.g.
                    // Left 10 with factor 1.25 gives 12.
                    if (Enviroment.SboVersion.IsFormScalingSupported() && !form.CurrentlyInDesignNotificationMode)
                    {
                        left =
                            (int)(freePlacement.Left * Enviroment.ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
                        top =
                            (int)(freePlacement.Top * Enviroment.ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
                        right =
                            (int)(freePlacement.Right * Enviroment.ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
                        bottom =
                            (int)(freePlacement.Bottom * Enviroment.ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault);
                    }
                    userControl.Location = new System.Drawing.Point(left,
                                                                top);

                    // The size is whatever remains of the client area after the margins: a client
                    // area 800 wide with left 12 and right 20 gives a width of 768.
                    var width = form.ClientWidth - left - right;
                    var height = form.ClientHeight - top - bottom;


                    userControl.Size = new System.Drawing.Size(width, height);

                    break;
                default:
                    // Any other placement type is rejected with an exception.
                    throw new ArgumentOutOfRangeException("placementType");
            }
        }

        /// <summary>
        /// Repaints the control, queued with BeginInvoke when called off its thread.
        /// </summary>
        public static void HandleActivated(this UserControl userControl)
        {
            if (userControl.InvokeRequired)
            {
                userControl.BeginInvoke(new MethodInvoker(userControl.Refresh));
            }
            else
            {
                userControl.Refresh();
            }
        }
    }
}
