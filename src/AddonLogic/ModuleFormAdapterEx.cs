/*
 * Base for add-on forms built on B1Form. The detailed constructor takes the form type from the
 * B1Form attribute, or from a const FormType field, and limits it to 20 characters.
 * InitializeComponents either loads a cached XML layout or runs a supplied build method and then
 * saves the result. Each form owns collections of B1 user controls, hosted .NET controls, anchors
 * and last-value items that its event methods drive. A static flag marks the next created instance
 * as a history view of a log-instance row; TriggerLogInstanceOpenAndReturnTrueIfFormWasOpened sets
 * it, and LoadedFromXml and SetupLogInstanceSupport read it.
 */
namespace SBO.AddonLogic
{
    using AddonLogic.Control;
    using Businesslogic;
    using Enviroment;
    using Logging;
    using Model;
    using SAPbouiCOM;
    using System;
    using System.Collections.Concurrent;
    using System.IO;
    using System.Linq;
    using LRF;
    using UI;
    using UI.Events;
    using Timer = System.Threading.Timer;
    using UI.HostedForm.Control;
    using System.Collections.Generic;
    using System.Reflection;

    public abstract class ModuleFormAdapterEx : B1Form, IModuleFormEx
    {
        private readonly string _title;
        private readonly BoFormBorderStyle _borderStyle;

        /// <summary>
        /// Baseline size read by B1AnchorCollection; it stays 0 when the type-only constructor is
        /// used.
        /// </summary>
        internal readonly int _designTimeWidth;
        internal readonly int _designTimeHeight;

        private readonly LastValueController _lastValueController = new LastValueController();
        private readonly string _udoType;
        private readonly bool _modal;
        /// <summary>
        /// Static, so it is shared by all forms. It is set just before a history instance is
        /// created and cleared in that instance's SetupLogInstanceSupport.
        /// </summary>
        private static bool _isNextFormAFormHistoryWindow;

        /// <summary>
        /// Cache for Owner, filled on first lookup.
        /// </summary>
        private IModule _owner;

        /// <summary>
        /// Takes the form type directly. The attribute checks, title and design size are skipped.
        /// </summary>
        protected ModuleFormAdapterEx(string formType)
        {
            TypeEx = formType;

            B1UserControls = new ConcurrentBag<IB1UserControl>();
            DotNetUserControls = new DotNetUserControlCollection(this);
            B1Anchors = new B1AnchorCollection(this);
            LastValueItems = new LastValueItemCollection();
        }

        protected ModuleFormAdapterEx(string title, BoFormBorderStyle borderStyle, int designTimeWidth, int designTimeHeight, string udoType = null, bool modal = false)
        {
            B1UserControls = new ConcurrentBag<IB1UserControl>();
            DotNetUserControls = new DotNetUserControlCollection(this);
            B1Anchors = new B1AnchorCollection(this);
            LastValueItems = new LastValueItemCollection();

            _udoType = udoType;

            _title = title;
            _modal = modal;
            _borderStyle = borderStyle;
            _designTimeWidth = designTimeWidth;
            _designTimeHeight = designTimeHeight;

            // A missing B1Form attribute throws at once, before any form is created.
            var b1Form = Attribute.GetCustomAttribute(GetType(), typeof(B1FormAttribute)) as B1FormAttribute;

            if (b1Form == null)
            {
                throw new Exception("Remember to add a B1Form attribute to your form instance before using it. Form title: " + title);
            }

            if (string.IsNullOrEmpty(b1Form.FormType))
            {
                // Falls back to a field named FormType. GetRawConstantValue works only on a const
                // field; a missing field gives null and reaches the throw below.
                var formTypeFieldInformation = GetType().GetField("FormType");
                var b1FormAttributeFormTypeFromConstant = formTypeFieldInformation?.GetRawConstantValue() as string;

                b1Form.FormType = b1FormAttributeFormTypeFromConstant
                                  ?? throw new Exception(
                    "Form type not provided in your B1Form Attribute, or no field labaled 'FormType' exists on the form.");
            }

            // Example: a 21-character type throws, and the message shows the type and its length.
            if (b1Form.FormType.Length > 20)
            {
                throw new Exception("Form type can max be 20 chars. Yours is: " + b1Form.FormType + " - " +
                                    b1Form.FormType.Length + "chars");
            }

            TypeEx = b1Form.FormType;
        }

        #region Protectec Helpers

        /// <summary>
        /// When a cached XML file exists the build method never runs, so changes to it have no
        /// effect until that cache file is gone. After a fresh build, SaveToXML creates the cache
        /// for the next open.
        /// </summary>
        protected void InitializeComponents(Action methodToRunIfNotLoadedFromXml)
        {
            if (LoadedFromXml())
            {
                return;
            }

            methodToRunIfNotLoadedFromXml.Invoke();

            SaveToXML();
        }

        public bool LoadedFromXml()
        {
            // Replacements are needed only when this instance is a history view.
            List<LogInstanceTableReplace> neededReplacements = null;
            if (_isNextFormAFormHistoryWindow)
            {
                neededReplacements = LogInstanceHelper.GetNeededReplacementsForUdo(_udoType);
            }

            // One cache file per form type and language inside the user's cached data folder.
            var formPath = GetPathFromXml(TypeEx);

            // XML mode always skips the cache and builds the form from scratch.
            if (File.Exists(formPath) && !AddonData.IsXmlMode)
            {
                try
                {
                    LoadFormFromXml(formPath, B1Form.GenerateUniqueFormUid(), neededReplacements);
                    ModuleFormAdapterExFormController.AddNewForm(this);

                    return true;
                }
                catch (System.Xml.XmlException ex)
                {
                    // Only XmlException is caught. The bad file is deleted and the form is rebuilt
                    // below; any other exception propagates.
                    File.Delete(formPath);
                    Log.WriteDefaultLogEntry("Issue loading from from XML. Recreating file: " + ex);
                }
            }

            // New form with a fresh unique uid. Item collections are set up before design
            // notification starts, and the false result tells InitializeComponents to run the
            // build method.
            CreateInnerForm(B1Form.GenerateUniqueFormUid(), _title, _designTimeWidth, _designTimeHeight, TypeEx, 
                _borderStyle, _udoType, true, _modal);
            SetupFormItemCollections();
            BeginDesignNotification();
            ModuleFormAdapterExFormController.AddNewForm(this);

            return false;
        }

        private static string GetPathFromXml(string formType)
        {
            return Addon.AddonData.GetUserCachedDataFolder() + @"\" + formType + "_" + Addon.LanguageIdentifier + ".xml";
        }

        #endregion

        public string FormType => TypeEx;

        /// <summary>
        /// Order: B1 user controls first, then on resize the hosted controls and the anchors, then
        /// on close the disposal of hosted controls.
        /// </summary>
        public virtual void EventItem(B1ItemEvent pVal)
        {
            foreach (var controller in B1UserControls)
            {
                controller.EventItem(pVal);
            }

            if (pVal.IsFormResized(this))
            {
                foreach (var item in DotNetUserControls.Controls)
                {
                    item.CreatedUserControl.HandleResize(item.Placement, this);
                }

                B1Anchors.Resize();
            }

            if (!pVal.IsFormClosed())
            {
                return;
            }

            foreach (var item in DotNetUserControls.Controls)
            {
                if (item.CreatedUserControl.IsHandleCreated && !item.CreatedUserControl.IsDisposed)
                {
                    // Dispose runs through Invoke on the control's own UI thread. Controls without
                    // a handle, or already disposed, are skipped.
                    item.CreatedUserControl.Invoke(new System.Windows.Forms.MethodInvoker(() => { item.CreatedUserControl.Dispose(); }));
                }
            }
        }

        public virtual void EventMenu(B1MenuEvent pVal)
        {
            foreach (var controller in B1UserControls)
            {
                controller.EventMenu(pVal);
            }
        }

        public virtual void EventFormData(B1FormDataEvent pVal)
        {
            foreach (var controller in B1UserControls)
            {
                controller.EventFormData(pVal);
            }
        }

        public virtual void EventRightClick(B1RightClickEvent pVal)
        {
            foreach (var controller in B1UserControls)
            {
                controller.EventRightClick(pVal);
            }
        }

        public virtual void EventExternal(ExternalEvent pVal)
        {
            foreach (var controller in B1UserControls)
            {
                controller.EventExternal(pVal);
            }
        }

        public virtual void EventWidget(B1WidgetEvent pVal)
        {
            foreach (var controller in B1UserControls)
            {
                controller.EventWidget(pVal);
            }
        }

        #region LastValueSupport

        public virtual void SetupLastValueItems()
        {
        }

        /// <summary>
        /// A failure here only shows a status-bar warning, whereas an exception from SaveLastValues
        /// propagates to the caller.
        /// </summary>
        public void LoadLastValues()
        {
            try
            {
                _lastValueController.LoadLastValues(this, LastValueItems);
            }
            catch (Exception ex)
            {
                // Not vital, better to show a warning than crash
                Notification.StatusbarWarning("Could not load last saved values: " + ex.Message);
            }
        }

        public void SaveLastValues()
        {
            _lastValueController.SaveLastValues(this, LastValueItems);
        }

        #endregion

        public virtual void ShowHelp(HelpEventArgs e)
        {
        }

        /// <summary>
        /// Takes the first non-abstract IModule type in this form's assembly, in GetTypes order,
        /// and matches it by exact type against Addon.AddonModules. First throws if no such type
        /// exists. The result is cached once found.
        /// </summary>
        public IModule Owner
        {
            get
            {
                if (_owner != null)
                {
                    return _owner;
                }

                var assembly = GetType().Assembly;

                Type assemlyType =
                    assembly.GetTypes()
                        .First(type => typeof(IModule).IsAssignableFrom(type) && !type.IsAbstract);

                for (int i = 0; i < Addon.AddonModules.Count; i++)
                {
                    var addonModule = Addon.AddonModules[i];

                    if (addonModule.GetType() != assemlyType)
                    {
                        continue;
                    }

                    _owner = addonModule;

                    return addonModule;
                }

                throw new Exception(
                    "Could not find the running module. If you get this exception you are doing something wrong :)");
            }
        }

        public void OpenHelpFile(string topicId = null)
        {
            HelpController.LaunchHelpFileIfRequired(Owner, new HelpEventArgs(true, topicId));
        }

        protected LastValueItemCollection LastValueItems { get; private set; }

        public ConcurrentBag<IB1UserControl> B1UserControls { get; }

        public DotNetUserControlCollection DotNetUserControls { get; }

        /// <summary>
        /// Normal forms subscribe to log-instance opening. A history instance skips subscribing and
        /// clears the flag, so the next form created is normal again.
        /// </summary>
        internal void SetupLogInstanceSupport()
        {
            if (!_isNextFormAFormHistoryWindow)
            {
                ModuleFormAdapterExFormController.SubscribeLogInstanceOpen(this);
            }
            else
            {
                _isNextFormAFormHistoryWindow = false;
            }
        }

        /// <summary>
        /// Acts only on form type "285", on a before-action double click in matrix "3" on a row
        /// other than 0, when the selected row's column "5" equals this form's UDO type. Every
        /// other event returns false untouched.
        /// </summary>
        internal bool TriggerLogInstanceOpenAndReturnTrueIfFormWasOpened(B1ItemEvent pVal)
        {
            if (pVal.FormTypeEx != "285")
            {
                return false;
            }

            if (!pVal.IsDoubleClick("3", EventState.BeforeAction) || pVal.Row == 0)
            {
                return false;
            }

            var clickedLogInstanceFormRow =
                GetForm(pVal.FormUID).Matrixes["3"].Rows.SelectedRows.FirstOrDefault();

            if (clickedLogInstanceFormRow == null || clickedLogInstanceFormRow.GetValueAsString("5") != _udoType)
            {
                return false;
            }

            // Stops default handling of the double click, since this form opens the history
            // instance itself.
            pVal.BubbleEvent = false;

            var instanceKey = clickedLogInstanceFormRow.GetValueAsString("6");
            var instanceNr = clickedLogInstanceFormRow.GetValueAsInteger("1");
            // Set before the instance is created, so that the new form's LoadedFromXml and
            // SetupLogInstanceSupport see it.
            _isNextFormAFormHistoryWindow = true;

            // The parameterless constructor is used, including a non-public one.
            var formInstance = Activator.CreateInstance(GetType(), true) as ModuleFormAdapterEx;

            if (formInstance == null)
            {
                Notification.StatusbarError(SboTranslation.FormNotReadyForHistoryModePleaseCloseAndReopenTheForm);
                return true;
            }

            // The form stays frozen while its data loads. Additional actions run only when loading
            // reports success.
            using (formInstance.Freeze())
            {
                var replacements = LogInstanceHelper.GetNeededReplacementsForUdo(_udoType);
                if (LogInstanceHelper.LoadLogInstanceDataAndDisableForm(formInstance, _udoType, instanceKey, instanceNr, replacements))
                {
                    formInstance.LogInstanceOpenAdditionalActions(new LogInstanceOpenEventArgs(_udoType, instanceKey, instanceNr));
                }
            }

            // True even if loading failed, because the event has already been consumed.
            return true;
        }

        public virtual void LogInstanceOpenAdditionalActions(LogInstanceOpenEventArgs e)
        {
        }

        /// <summary>
        /// Identifies the opened history entry: UDO code, record key and instance number.
        /// </summary>
        public class LogInstanceOpenEventArgs
        {
            public string UdoCode { get; set; }
            public string Key { get; private set; }
            public int Instance { get; set; }

            internal LogInstanceOpenEventArgs(string udoCode, string key, int instance)
            {
                UdoCode = udoCode;
                Key = key;
                Instance = instance;
            }
        }
        /// <summary>
        /// The inner form switches pane first, then hosted controls are shown or hidden to match
        /// the new pane.
        /// </summary>
        public int PaneLevel
        {
            get { return InnerForm.PaneLevel; }
            set
            {
                InnerForm.PaneLevel = value;
                DotNetUserControls.HandlePanelevelSwitch(value);
            }
        }

        #region AnchorSupport

        /// <summary>
        /// Anchors for this form, resized from EventItem when the form is resized.
        /// </summary>
        public B1AnchorCollection B1Anchors { get; set; }

        #endregion
    }
}
