/*
 * Base UserControl for a .NET view embedded in the native window of a B1 form. LoadForm records
 * the parent form and finds its window by the GUID the caller has written to the form title. It
 * then becomes a child of that window and sets WS_CLIPCHILDREN on it. Subclasses implement
 * InitializeForm and may override the FormLoaded and FormClosing hooks. Activated, Resized and
 * Closed may be called from any thread and queue their work on the control's thread with
 * BeginInvoke.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SBO.AddonLogic.Control;

namespace SBO.UI.HostedForm.View
{
    /// <summary>
    /// This class is for hosting external forms.
    /// </summary>
    public abstract class AbstractHosterForm : UserControl
    {
        /// <summary>
        /// Static, so LoadForm calls on all hoster instances are serialized while the title-based
        /// window lookup runs.
        /// </summary>
        private static readonly object Locker = new object();

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set by LoadForm; HandelResized reads its client size, so it must be set before Resized
        /// runs.
        /// </summary>
        public B1Form ParentB1Form { get; set; }
        private string WindowGuid { get; set; }
        /// <summary>
        /// The host window found by LoadForm; HostedNotification passes it as the owner of its
        /// message boxes.
        /// </summary>
        public IntPtr ParentFormIntPtr { get; private set; }

        public abstract void InitializeForm();

        public void LoadForm(B1Form parentB1Form, string windowGuid)
        {
            lock (Locker)
            {
                ParentB1Form = parentB1Form;
                WindowGuid = windowGuid;
                // The caller has set the form title to windowGuid, so this finds the form's
                // window; zero means no window matched.
                ParentFormIntPtr = FindSapWindows.FindWindow(WindowGuid);
                

                if (ParentFormIntPtr == IntPtr.Zero)
                {
                    throw new Exception("Could not find the form created");
                }

                SetParent(Handle, ParentFormIntPtr);
                ChangeStyle(ParentFormIntPtr);
            }
        }

        public void CallInitializeComponents()
        {
            InitializeComponent();
        }

        public virtual void FormClosing()
        {
            
        }

        public virtual void FormLoaded()
        {
            
        }

        private void HandelResized()
        {
            Size = new System.Drawing.Size(ParentB1Form.ClientWidth, ParentB1Form.ClientHeight);
        }

        public void Activated()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Refresh));
            }
            else
            {
                Refresh();
            }
        }

        /// <summary>
        /// Virtual so that subclasses can size differently; FreePlacementHosterForm replaces this
        /// with margin-based sizing.
        /// </summary>
        public virtual void Resized()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(HandelResized));
            }
            else
            {
                HandelResized();
            }
        }

        public void Closed()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(DoClose));
            }
            else
            {
                DoClose();
            }
        }

        /// <summary>
        /// Runs the subclass hook before Dispose, while its controls still exist; exceptions from
        /// the hook, Dispose or the collection are caught and discarded.
        /// </summary>
        private void DoClose()
        {
            try
            {
                FormClosing();

                Dispose();

                GC.Collect();
            }
            catch
            {
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern uint SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        private void ChangeStyle(IntPtr window)
        {
            const int GwlStyle = -16;
            const uint WsClipChildren = 0x02000000;

            var style = GetWindowLong(window, GwlStyle);
            if ((style & WsClipChildren) != 0)
            {
                return;
            }

            SetWindowLong(window, GwlStyle, (IntPtr)(long)(style | WsClipChildren));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container that Dispose releases; subclasses reach this through
        /// CallInitializeComponents.
        /// </summary>
        public void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
