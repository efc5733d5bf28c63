/*
 * Hidden Form whose thread creates and owns the hosted views and controls. It is kept out of
 * sight: placed off screen at 1 by 1, fully transparent, a tool window and not in the taskbar, and
 * SetVisibleCore creates its handle without showing it. CreateHostedWindow and
 * InitiateDotNetUserControl run their work on this thread with Invoke while holding a static lock.
 * _forms holds the attached views, found by parent form unique ID for resize, close and activate,
 * and a one-second timer repaints those whose form is visible. CachedWindowsHandles keeps the host
 * window for each form so later controls skip the title lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SBO.AddonLogic;
using System.Drawing;
using SBO.Logging;
using SBO.UI.HostedForm.Control;

namespace SBO.UI.HostedForm.View
{
    /// <summary>
    /// This class is for hosting external forms.
    /// </summary>
    internal class MainHosterForm : Form
    {
        /// <summary>
        /// Held while work is sent to this form's thread, so one hosted window or control is
        /// created at a time.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Views currently attached; DoCreateNewDashBoard adds them and HandleClose removes them.
        /// </summary>
        private readonly List<AbstractHosterForm> _forms = new List<AbstractHosterForm>();
        /// <summary>
        /// Host window handle per form unique ID, filled by InitiateDotNetUserControl, which also
        /// locks on this dictionary.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, IntPtr> CachedWindowsHandles = new Dictionary<string, IntPtr>();

        private System.ComponentModel.IContainer components;

        internal MainHosterForm()
        {
            Visible = false;
            // Off screen and 1 by 1, so the form is not seen even while it has a window.
            Location = new Point(-2000, -2000);
            Size = new Size(1, 1);

            InitializeComponent();

            Hide();
            ShowInTaskbar = false;
            Opacity = 0;
        }

        System.Threading.Timer _timerReloadWindow;

        protected override void OnLoad(EventArgs e)
        {
            Visible = false; // Hide form window.
            ShowInTaskbar = false; // Don't display the form in the taskbar
            base.OnLoad(e);
        }

        /// <summary>
        /// Performs all necessary operations when the Visible property is set.
        /// </summary>
        /// <param name="value">True if the form is visible; otherwise, false.</param>
        protected override void SetVisibleCore(bool value)
        {
            // The first request to show it creates the handle that Invoke and BeginInvoke need,
            // but visibility is forced to false so the form stays hidden.
            if (!IsHandleCreated)
            {
                CreateHandle();
                value = false;
            }
            base.SetVisibleCore(value);
        }

        /// <summary>
        /// sets the extended window style of this window when it's created (WS_EX_TOOLWINDOW, hides window from alt-tab list
        /// once Show() has been called)
        /// </summary> 
        protected override CreateParams CreateParams
        {
            get
            {
                var value = base.CreateParams;
                value.ExStyle |= 0x80; // = WS_EX_TOOLWINDOW
                return value;
            }
        }

        internal B1Form CreateHostedWindow(B1Form existingForm, HostedB1Form hostedB1Form)
        {
            lock (Lock)
            {
                // Invoke blocks until this form's thread has built the window, so the caller
                // receives the form, or null on error.
                return (B1Form) Invoke(new Func<B1Form>(() => DoCreateNewDashBoard(existingForm, hostedB1Form)));
            }
        }

        private B1Form DoCreateNewDashBoard(B1Form existingForm, HostedB1Form hostedB1Form)
        {
            try
            {
                var existingUidWasUsed = true;
                // The GUID is written to the form title so LoadForm can find the form's native
                // window by that unique title; the previous title is restored afterwards.
                var windowGuid = Guid.NewGuid().ToString();

                // With no existing form, the hoster's DesignForm is used, and only in that case
                // does FormLoaded run below.
                if (existingForm == null)
                {
                    existingUidWasUsed = false;
                    existingForm = hostedB1Form.DesignForm;
                }

                var previousTitle = existingForm.Title;
                existingForm.Title = windowGuid;
                var userControl = hostedB1Form.HostedUserControl;
                userControl.LoadForm(existingForm, windowGuid);
               
                
                // The form is shown and given its title back only after the view is attached,
                // because the lookup needs the GUID title in place.
                existingForm.EndDesignNotification();
                existingForm.State = SAPbouiCOM.BoFormStateEnum.fs_Visible;
                existingForm.Title = previousTitle;
                existingForm.Select();

                // Registering the view lets HandleResize, HandleClose, HandleActivate and the
                // refresh timer reach it by the form's unique ID.
                _forms.Add(userControl);

                userControl.InitializeForm();
                userControl.Show();
                // Fits the now visible view to the form's current client size.
                userControl.Resized();

                if (!existingUidWasUsed)
                {
                    hostedB1Form.FormLoaded(existingForm);
                }

                //Workaround if use Form is using Control, Activated Event can not be used
                if (_timerReloadWindow == null)
                {
                    // Created once, with the first hosted window, and reused after that; it fires
                    // at once and then every second.
                    TimeSpan interval = TimeSpan.FromSeconds(1);
                    _timerReloadWindow = new System.Threading.Timer(RefreshWindowCallback, null, TimeSpan.Zero, interval);
                }
                return existingForm;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, and the caller gets null instead of an exception.
                Addon.ShowError(ex);
            }

            return null;
        }

        internal bool IsUserControlAlreadyLoaded(string uniqueId)
        {
            // True if any attached view's parent form has this unique ID.
            return _forms.Any(x => x.ParentB1Form.UniqueID == uniqueId);
        }

        internal void HandleResize(string uniqueId)
        {
            var form = GetFormByUniqueId(uniqueId);
            if (form != null)
            {
                form.Resized();
            }
        }

        internal void HandleClose(string uniqueId)
        {
            var form = GetFormByUniqueId(uniqueId);
            if (form != null)
            {
                // Removed from the registry before Closed queues disposal, so later events and the
                // refresh timer no longer reach the view.
                _forms.Remove(form);
                form.Closed();
            }
        }

        internal void HandleActivate(string uniqueId)
        {
            var form = GetFormByUniqueId(uniqueId);

            if (form != null)
            {
                form.Activated();
            }
        }

        internal AbstractHosterForm GetFormByUniqueId(string uniqueId)
        {
            return _forms.FirstOrDefault(dotNetForm => dotNetForm.ParentB1Form.UniqueID == uniqueId);
        }

        internal int GetNumberOfOpenForms(string formType)
        {
            return _forms.Count(x => x.ParentB1Form.TypeEx == formType);
        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the registry.
        /// </summary>
        internal List<AbstractHosterForm> GetFormsByFormType(string formType)
        {
            return _forms.Where(x => x.ParentB1Form.TypeEx == formType).ToList();
        }

        private void RefreshWindowCallback(object state)
        {
            // The timer runs on a pool thread, so the work is passed to the hoster's thread, where
            // hosted windows are added to _forms. Without a handle there is no thread to pass it
            // to, and nothing is refreshed.
            if (!IsHandleCreated)
            {
                return;
            }

            if (InvokeRequired)
            {
                try
                {
                    // Re-enters this method on the hoster thread with the same state, and the pool
                    // thread returns at once.
                    BeginInvoke(new Action<object>(RefreshWindowCallback), state);
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Exception reloading Hosted Windows: " + ex);
                }
                return;
            }

            // It iterates over a copy so that changes to _forms during the loop do no harm.
            var copy = new List<AbstractHosterForm>();
            copy.AddRange(_forms);

            foreach (var abstractHosterForm in copy)
            {
                try
                {
                    // Only views on visible forms are repainted; an exception from one view is
                    // logged and the loop moves on to the next.
                    if(abstractHosterForm.ParentB1Form.Visible)
                    {
                        abstractHosterForm.Activated();
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Exception reloading Hosted Windows: " + ex);
                }
            }
        }

        /// <summary>
        /// Creates a DotNetUserControl on this form's thread and attaches it to the native window
        /// of the module form.
        /// </summary>
        internal void InitiateDotNetUserControl(ModuleFormAdapterEx form, DotNetUserControl dotNetUserControl)
        {
            lock (Lock)
            {
                Invoke(new Action(() =>
                {
                    lock (CachedWindowsHandles)
                    {
                        IntPtr windowsHandle = IntPtr.Zero;
                        string formUniqueId = form.UniqueID;

                        // With a cached handle no title change is needed; otherwise the title is
                        // set to the unique ID so LoadForm can find the window, and it is restored
                        // at the end.
                        if (CachedWindowsHandles.ContainsKey(formUniqueId))
                        {
                            windowsHandle = CachedWindowsHandles[formUniqueId];
                        }

                        string oldTitle = null;
                        if (windowsHandle == IntPtr.Zero)
                        {
                            oldTitle = form.Title;
                            form.Title = formUniqueId;
                        }

                        var userControl = CreateUsercontrolInstance(dotNetUserControl.Control);
                        dotNetUserControl.CreatedUserControl = userControl;

                        var newWindowsHandle = userControl.LoadForm(formUniqueId, windowsHandle);

                        // Only the first handle for a form is cached; later controls on that form
                        // reuse it.
                        if (!CachedWindowsHandles.ContainsKey(formUniqueId))
                        {
                            CachedWindowsHandles.Add(formUniqueId, newWindowsHandle);
                        }

                        // Sized according to its placement, docked or with margins, before it is
                        // shown.
                        userControl.HandleResize(dotNetUserControl.Placement, form);

                        // A FromPane or ToPane of 0 shows the control on every pane; otherwise it
                        // is shown only while PaneLevel lies in the range, e.g. FromPane 2 and
                        // ToPane 3 show it on panes 2 and 3 and hide it on pane 1.
                        if (dotNetUserControl.Placement.FromPane == 0 || dotNetUserControl.Placement.ToPane == 0 ||
                            form.PaneLevel >= dotNetUserControl.Placement.FromPane &&
                            form.PaneLevel <= dotNetUserControl.Placement.ToPane)
                        {
                            userControl.Show();
                        }
                        else
                        {
                            userControl.Hide();
                        }

                        if (windowsHandle == IntPtr.Zero)
                        {
                            form.Title = oldTitle;
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Runs the factory through Invoke, so the control is created on this form's thread, which
        /// then owns it.
        /// </summary>
        internal UserControl CreateUsercontrolInstance(Func<UserControl> createUserControl)
        {
            return (UserControl)Invoke(createUserControl);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MainHosterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Maroon;
            this.ClientSize = new System.Drawing.Size(254, 195);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MainHosterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ElderixHostedForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);
        }
    }
}
