/*
 * Hosts a WinForms UserControl inside an SAP Business One form window. OpenForm stores the
 * settings, loads the B1Form from XML or creates it, labels it with a fresh GUID, hides it and
 * starts an STA background thread running ShowForm. ShowForm finds the native window by that GUID,
 * gives the form its real title, shows it and makes this control its child through SetParent. It
 * then sizes the control, records it in the static Forms list and raises FormLoaded. Finally it
 * runs a message loop on that thread until Dispose exits the ApplicationContext. FormClosed
 * removes a control by its parent form's UniqueID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SBO.UI;
using SAPbouiCOM;
using System.Drawing;
using System.Runtime.InteropServices;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.DI;
using SBO.Logging;
using SBO.UI.FormItems;
using Application = System.Windows.Forms.Application;
using DataTable = System.Data.DataTable;
using Environment = System.Environment;

namespace SBO.AddonLogic.View
{
    /// <summary>
    /// Subclasses put their controls in InitComponents and their cleanup in FormClosing.
    /// </summary>
    public class DotNetForm : UserControl
    {
        /// <summary>
        /// This list holds the controls that completed ShowForm's setup. The lookups below search
        /// it, and FormClosed and CloseSelf remove entries from it.
        /// </summary>
        private readonly static System.Collections.Generic.List<DotNetForm> Forms = new System.Collections.Generic.List<DotNetForm>();
        [DllImport("user32.dll", EntryPoint = "SetParent")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern UInt32 GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern UInt32 SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
        public delegate void FormLoadedEventHandler(DotNetForm sender, EventArgs e);
        public event FormLoadedEventHandler FormLoaded;
        private string _formType;
        private string _formName;
        private IntPtr _parentForm;
        private int _width;
        private int _height;
        private BoFormBorderStyle _formBorderStyle;
        private DefaultWindowPosition _defaultWindowPosition;
        private BoFormStateEnum _formState;
        /// <summary>
        /// Only the two overloads that take Point arguments clear this flag; the base overload
        /// leaves the control docked to fill the parent.
        /// </summary>
        private bool _docked = true;
        private Point _location;
        public B1Form ParentB1Form { get; set; }
        /// <summary>
        /// This GUID is the temporary title ShowForm uses to find the native SAP window.
        /// </summary>
        private string _guid;
        private Point _size;
        /// <summary>
        /// When not docked, HandeResized subtracts X from the parent's client width and Y from its
        /// client height.
        /// </summary>
        private Point? _widhtFromSideAndHeightFromBottom;
        private Action<B1Form> _additionalDesign;
        public object AdditionalParamatersForOnFormLoad { get; set; }
        public bool WasLoadedFromXml { get; set; }
        private System.ComponentModel.IContainer components;


        public static DotNetForm GetFormsByUniqueId(string uniqueId)
        {
            // Returns null when no registered control has a parent form with this UniqueID.
            return Forms.FirstOrDefault(dotNetForm => dotNetForm.ParentB1Form.UniqueID == uniqueId);
        }

        public static List<DotNetForm> GetFromsByType(Type baseType)
        {
            // The type must match exactly. For example, GetFromsByType(typeof(DotNetForm)) returns
            // no instance of any subclass.
            return Forms.Where(dotNetForm => dotNetForm.GetType() == baseType).ToList();
        }

        /// <summary>
        /// An unknown id does nothing. Otherwise the FormClosing hook runs first, and Dispose ends
        /// the control's message loop through its ApplicationContext before the control leaves the
        /// list.
        /// </summary>
        public static void FormClosed(string uniqueId)
        {
            var form = GetFormsByUniqueId(uniqueId);
            if (form != null)
            {
                form.FormClosing();
                form.Dispose();

                Forms.Remove(form);
            }
        }

        /// <summary>
        /// ShowForm calls this when setup or the message loop fails. Exceptions here are ignored so
        /// that the error report which follows still runs. Removing a control that was never added
        /// changes nothing.
        /// </summary>
        private void CloseSelf()
        {
            try
            {
                FormClosing();
                Dispose();

                Forms.Remove(this);
            }
            catch
            {
            }
        }

        public virtual void FormClosing()
        {

        }

        protected virtual void InitComponents()
        {

        }



        protected DotNetForm()
        {
            InitializeComponent();
            CheckForIllegalCrossThreadCalls = false;
        }


        /// <summary>Opens the form</summary>
        /// <returns>B1Form created on the fly, should used as Parent for docking purpose </returns>
        public B1Form OpenForm(string formType, string formName, int width, int height, BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition, BoFormStateEnum formState, Point location, Point size,
           Action<B1Form> additionalDesign = null, object additionalParamatersForOnFormLoad = null, bool loadFromXml = true)
        {
            // This overload does not dock the control: it is given a fixed size and location and
            // is not resized with the parent.
            _docked = false;
            _size = size;
            _location = location;

            return OpenForm(formType, formName, width, height, boFormBorderStyle, defaultWindowPosition, formState,
                additionalDesign, additionalParamatersForOnFormLoad, loadFromXml);

        }

        /// <summary>
        /// Like the overload above, but HandeResized keeps the control's size equal to the parent's
        /// client size minus this offset.
        /// </summary>
        public B1Form OpenForm(string formType, string formName, int width, int height, BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition, BoFormStateEnum formState, Point location, Point size, Point widthFromSideAndHeightFromBottom,
           Action<B1Form> additionalDesign = null, object additionalParamatersForOnFormLoad = null, bool loadFromXml = true)
        {
            _docked = false;
            _size = size;
            _widhtFromSideAndHeightFromBottom = widthFromSideAndHeightFromBottom;
            _location = location;

            return OpenForm(formType, formName, width, height, boFormBorderStyle, defaultWindowPosition, formState,
                additionalDesign, additionalParamatersForOnFormLoad, loadFromXml);
        }



        /// <summary>
        /// This overload returns before the control is attached, because the attaching happens on
        /// the new thread. Code that needs the control ready should handle FormLoaded.
        /// </summary>
        public B1Form OpenForm(string formType, string formName, int width, int height, BoFormBorderStyle boFormBorderStyle, DefaultWindowPosition defaultWindowPosition, BoFormStateEnum formState,
           Action<B1Form> additionalDesign = null, object additionalParamatersForOnFormLoad = null, bool loadFromXml = true)
        {
            _additionalDesign = additionalDesign;
            _formState = formState;
            _defaultWindowPosition = defaultWindowPosition;
            _formBorderStyle = boFormBorderStyle;
            _formType = formType;
            _formName = formName;
            _height = height;
            _width = width;
            AdditionalParamatersForOnFormLoad = additionalParamatersForOnFormLoad;
            _guid = Guid.NewGuid().ToString();
            // This UID is used only when a new B1Form has to be created.
            var uniqueFormUid = B1Form.GenerateUniqueFormUid();

            if (loadFromXml)
            {
                ParentB1Form = B1Form.GetFromXml(_formType);
            }

            // GetFromXml can return null, or loadFromXml can be false, and in both cases a new
            // form is built. In both branches the GUID labels the form so ShowForm can find its
            // window.
            if (ParentB1Form == null)
            {
                ParentB1Form = new B1Form(uniqueFormUid, _guid, _formType, _formBorderStyle, _width, _height) { SupportedModes = BoAutoFormMode.afm_All };
            }
            else
            {
                WasLoadedFromXml = true;
                ParentB1Form.Title = _guid;
            }

            // The form stays hidden until ShowForm has found it and replaced the GUID title.
            ParentB1Form.Visible = false;
            var thread = new Thread(ShowForm);
            thread.SetApartmentState(ApartmentState.STA);
            // WinForms needs an STA thread. As a background thread it does not keep the process
            // alive after the foreground threads end.
            thread.IsBackground = true;
            thread.Start();


            return ParentB1Form;
        }



        public void OnFormLoaded(EventArgs e)
        {
            // Raised on ShowForm's thread, not on the thread that called OpenForm.
            FormLoaded?.Invoke(this, e);
        }

        
        /// <summary>
        /// Does the actual creation, so should run in a thread
        /// </summary>
        private void ShowForm()
        {
            try
            {
                // The window is found by the GUID title, so this must run before the title is
                // changed below. A zero handle throws into the catch, which closes the control and
                // reports the error.
                _parentForm = FindSapWindows.FindWindow(_guid);
                if (_parentForm == IntPtr.Zero)
                {
                    throw new Exception("Could not find the form created");
                }

                // Change the window title
                ParentB1Form.Title = _formName;

                // Make form visible
                ParentB1Form.Visible = true;

                // Window position
                if (_defaultWindowPosition == DefaultWindowPosition.Centered)
                    ParentB1Form.Centrer();

                ParentB1Form.State = _formState;

                // Set the control parent to be the SAP form
                SetParent(Handle, _parentForm);
                // Change the style to a child window
                ChangeStyle(_parentForm);
                // Display this form as filling the SAP form canvas
                InitComponents();
                if (_docked)
                {
                    Dock = DockStyle.Fill;
                }
                else
                {
                    Size = new Size(_size);
                    Location = _location;
                    
                }
                // For a docked control Resized resets the size to the parent's client area. For a
                // control with a side and bottom offset it recomputes the size from that offset.
                Resized();
                Show();
                // The control is registered only after setup succeeds, so the lookups cannot find
                // a half-built control.
                Forms.Add(this);

                // The additional design runs only for a form loaded from XML or one in design
                // notification mode, and its result is saved back to XML. A new form outside
                // design notification mode never runs it.
                if (ParentB1Form.CurrentlyInDesignNotificationMode || WasLoadedFromXml == true)
                {
                    if (_additionalDesign != null)
                    {
                        try
                        {
                            ParentB1Form.Freeze();
                            _additionalDesign(ParentB1Form);
                            ParentB1Form.SaveToXML();
                        }
                        finally
                        {
                            ParentB1Form.UnFreeze();
                        }
                    }
                }

                // FormLoaded is raised only after a successful setup. An exception thrown by a
                // handler goes to the catch and closes the control.
                OnFormLoaded(new EventArgs());
            }
            catch (Exception e)
            {
                CloseSelf();
                Addon.ShowError(e);
                return;
            }

            try
            {
                // Unhandled exceptions on this UI thread are logged instead of ending the thread.
                // The handler is added again on each ShowForm run.
                Application.ThreadException += ApplicationThreadException;
                _applicationContext = new ApplicationContext();

                // The flag is set before Application.Run so that WndProc starts reacting to paint
                // messages. Run blocks until Dispose calls ExitThread.
                _formIsLoaded = true;
                Application.Run(_applicationContext);
            }
            catch (Exception e)
            {
                // For some reason this Exception is coming when closing forms.
                var exceptionString = e.StackTrace;
                // Exceptions whose stack trace contains one of these three frames are only logged
                // and the control stays open. Any other exception closes the control and shows the
                // error.
                if (exceptionString.Contains("DevExpress.XtraScheduler.Native.WinFormsSchedulerMouseHandler.CalculateHitInfo(Point pt)"))
                {
                    Log.WriteDefaultLogEntry(e.ToString());
                }
                else if (exceptionString.Contains("DevExpress.XtraBars.Controls.CustomLinksControl.InternalControlLinks.DestroyLinks()"))
                {
                    Log.WriteDefaultLogEntry(e.ToString());
                }
                else if (exceptionString.Contains("DevExpress.XtraBars.BarDockControl.Dispose(Boolean disposing)"))
                {
                    Log.WriteDefaultLogEntry(e.ToString());
                }
                else
                {
                    CloseSelf();
                    Addon.ShowError(e);
                }
            }
        }

        private bool _formIsLoaded;
        private ApplicationContext _applicationContext;
        private const int WM_PAINT = 15;

        //Override the message-processing handler
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            //Catch only window activation messages dispatched with WM_PAINT
            if (_formIsLoaded)
            {
                if (m.HWnd == _parentForm || m.HWnd == Handle)
                {
                    if (m.Msg == WM_PAINT)
                        Active();
                }
            }
        }

        private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Log.WriteDefaultLogEntry(string.Format("An unhandled ThreadException happened in the hosted .Net Form: {0}", e));
        }


        /// <summary>
        /// BeginInvoke queues Refresh on the control's own thread when the call comes from another
        /// thread, and it does not wait for the refresh to finish.
        /// </summary>
        public void Active()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Refresh));
                return;
            }
            Refresh();
        }

        /// <summary>
        /// Can be called from any thread. The call is marshalled the same way as in Active.
        /// </summary>
        public void Resized()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(HandeResized));
                return;

            }
            HandeResized();
        }

        /// <summary>
        /// A docked control takes the parent's full client size. An undocked control with an offset
        /// shrinks by it: a client of 800 by 600 with offset (20, 50) gives 780 by 550. An undocked
        /// control without an offset keeps its size.
        /// </summary>
        private void HandeResized()
        {
            if (_docked)
            {
                Size = new Size(ParentB1Form.ClientWidth, ParentB1Form.ClientHeight);
            }
            else
            {
                if (_widhtFromSideAndHeightFromBottom.HasValue)
                {
                    Size = new Size(ParentB1Form.ClientWidth - _widhtFromSideAndHeightFromBottom.Value.X, ParentB1Form.ClientHeight - _widhtFromSideAndHeightFromBottom.Value.Y);
                }
            }
            Refresh();
        }



        /// <summary>
        /// Reads the window's style with index -16 and returns early if the bit is already set.
        /// Otherwise it writes the style back with the bit added, so calling it twice changes
        /// nothing.
        /// </summary>
        private void ChangeStyle(IntPtr window)
        {
            const int GwlStyle = -16;
            const uint DoNotKnowWhat = 0x02000000;
            uint style = GetWindowLong(window, GwlStyle);
            // Check if the style contains "0x02000000"
            if ((style & DoNotKnowWhat) != 0)
                return;
            SetWindowLong(window, GwlStyle, new IntPtr(style | DoNotKnowWhat));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                // ExitThread makes Application.Run return in ShowForm, which ends the hosting
                // thread.
                _applicationContext?.ExitThread();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
