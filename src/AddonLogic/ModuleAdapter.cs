/*
 * Base for add-on modules. Most setup, lifecycle and widget hooks are empty virtual methods or
 * return empty or null defaults. The UI event methods pass each event on to every form in
 * ModuleForms. For item, menu, right-click, external, form-data and widget events,
 * ModuleFormAdapterExFormController sees the event first. Most handlers set each form's
 * CurrentForm before calling it; right-click, progress-bar and status-bar events do not. Forms
 * reach ModuleForms through RegisterModuleFormsAutomatically, and subclasses must supply
 * SetupEventFilter.
 */
namespace SBO.AddonLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SAPbouiCOM;
    using SBO.Feedback.Control;
    using AddonLogic.Control;
    using Model;
    using DataAccess;
    using Logging;
    using UI;
    using UI.Events;
    using UI.XmlMenu;

    /// <summary>
    /// Adapter implementation of the IModule.
    /// This implementation contains empty implementation of all functions, aside from referencing all events to the modules IModuleForms.
    /// </summary>
    public abstract class ModuleAdapter : IModule
    {
        #region Implementing Abstract methods

        /// <summary>
        /// Each concrete module returns its filter here. The constructor only puts an empty default
        /// into EventFilter.
        /// </summary>
        public abstract AddonEventFilter SetupEventFilter();

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults: empty form collection and empty filter, license check off, empty product
        /// identifier.
        /// </summary>
        protected ModuleAdapter(AddonData addonData)
        {
            AddonData = addonData;

            EventFilter = new AddonEventFilter();
            ModuleForms = new ModuleFormCollection();
            ModuleLicenseCheck = false;
            ModuleProductIdentifier = string.Empty;
        }

        #endregion

        #region Properties
        #region Protected

        /// <summary>
        /// Referencing all ModuleForms in the current module. These forms are automatically catched from the ModuleAdapter.RegisterModuleFormsAutomatically call.
        /// </summary>
        protected ModuleFormCollection ModuleForms { get; }

        #endregion
        #region Public

        /// <summary>
        /// Separates the different AddOn modules from each other by specifing name, Software name, Required license etc.
        /// </summary>
        public AddonData AddonData { get; protected set; }

        /// <summary>
        /// Empty string until a subclass or caller sets it.
        /// </summary>
        public string ModuleProductIdentifier { get; set; }

        /// <summary>
        /// Determines what events your IModule would actually like to capture. This is here for performance by not adding data to the EventLog that will not be used.
        /// </summary>
        public AddonEventFilter EventFilter { get; protected set; }

        /// <summary>
        /// Determines whether there should be a license check for this IModule. Set this to true if you want a license... At the moment it's a global license depending of the product identifier.
        /// </summary>
        public bool ModuleLicenseCheck { get; set; }

        /// <summary>
        /// Null unless set.
        /// </summary>
        public string OverwrittenHelpFileName { get; set; }

        #endregion
        #endregion

        #region IModule Implementation

        #region UI

        /// <summary>
        /// The controller runs before any module form. CurrentForm is set again for each form, so
        /// every form sees the form that raised the event.
        /// </summary>
        public virtual void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            ModuleFormAdapterExFormController.EventItem(pVal, this);

            foreach (var form in ModuleForms)
            {
                form.CurrentForm = eventForm;
                form.EventItem(pVal, eventForm);
            }
        }

        /// <summary>
        /// Help processing for a form runs only while BubbleEvent is still true after that form's
        /// handler. pVal is shared, so a form that clears it also skips help for every later form,
        /// although those forms still get EventMenu. A form that is not a ModuleFormAdapter is
        /// passed as null.
        /// </summary>
        public virtual void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            ModuleFormAdapterExFormController.EventMenu(pVal, this, eventForm);

            foreach (var form in ModuleForms)
            {
                form.CurrentForm = eventForm;
                form.EventMenu(pVal, eventForm);

                if (!pVal.BubbleEvent)
                {
                    continue;
                }

                HelpController.ProcessHelpEventModuleFormAdapter(pVal, this, form as ModuleFormAdapter, eventForm);
            }
        }

        /// <summary>
        /// Print, report-data, progress-bar and status-bar events skip the controller and go
        /// straight to the forms.
        /// </summary>
        public virtual void EventPrint(B1PrintEvent pVal, B1Form eventForm)
        {
            foreach (var form in ModuleForms)
            {
                form.CurrentForm = eventForm;
                form.EventPrint(pVal, eventForm);
            }
        }

        public virtual void EventProgressBar(B1ProgressBarEvent pVal)
        {
            foreach (var form in ModuleForms)
            {
                form.EventProgressBar(pVal);
            }
        }

        public virtual void EventReportData(B1ReportDataEvent pVal, B1Form eventForm)
        {
            foreach (var form in ModuleForms)
            {
                form.CurrentForm = eventForm;
                form.EventReportData(pVal, eventForm);
            }
        }

        /// <summary>
        /// CurrentForm is not updated here; forms only receive eventForm as an argument.
        /// </summary>
        public virtual void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            ModuleFormAdapterExFormController.EventRightClick(pVal, this);

            foreach (var form in ModuleForms)
            {
                form.EventRightClick(pVal, eventForm);
            }
        }

        /// <summary>
        /// Status-bar events carry no form, so only the text and type are forwarded.
        /// </summary>
        public virtual void EventStatusBar(string text, BoStatusBarMessageType messageType)
        {
            foreach (var form in ModuleForms)
            {
                form.EventStatusBar(text, messageType);
            }
        }

        public virtual void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            ModuleFormAdapterExFormController.EventExternal(pVal, this);

            foreach (var form in ModuleForms)
            {
                form.CurrentForm = eventForm;
                form.EventExternal(pVal, eventForm);
            }
        }

        public virtual void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            ModuleFormAdapterExFormController.EventFormData(pVal, this);

            foreach (var form in ModuleForms)
            {
                form.CurrentForm = eventForm;
                form.EventFormData(pVal, eventForm);
            }
        }

        #endregion

        #region Setup

        public virtual void SetupData()
        {
        }

        public virtual void PostStartup()
        {
        }

        /// <summary>
        /// Overrides set metadataChanges to true to report changes. This default leaves it as it
        /// was.
        /// </summary>
        public virtual void SetupFields(ref bool metadataChanges)
        {
        }

        /// <summary>
        /// Not virtual. Languages are looked up through callingModule, so the concrete module, not
        /// this base type, is inspected.
        /// </summary>
        public void SetupLanguageAutomatically(IModule callingModule)
        {
            ModuleAdapterController.FindAndApplyLanguages(callingModule);
        }

        public virtual void SetupLanguage()
        {
        }

        /// <summary>
        /// By default the module adds no menu items.
        /// </summary>
        public virtual IEnumerable<B1MenuStructure> SetupMenuItems()
        {
            return Enumerable.Empty<B1MenuStructure>();
        }

        public virtual void SetupUDO(ref bool metadataChanges)
        {
        }

        public virtual void SetupTables(ref bool metadataChanges)
        {
        }

        public virtual void SetupKeys(ref bool metadataChanges)
        {
        }

        public virtual void RemoveMenuItems()
        {
        }

        /// <summary>
        /// Null by default.
        /// </summary>
        public virtual PermissionTree SetupUserPermissionTree()
        {
            return null;
        }

        public virtual List<HelpButtonEntry> SetupHelpButtons()
        {
            return new List<HelpButtonEntry>();
        }

        /// <summary>
        /// Implement this method to easily show a feedback form and send feedback to the module's owner
        /// </summary>
        /// <returns>A FeedbackModule containing the module's ProductIdentifier and CompleteModuleName. Or null</returns>
        public virtual FeedbackModule ReportFeedback()
        {
            return null;
        }

        /// <summary>
        /// Fills ModuleForms. The event forwarding above reaches only forms registered through this
        /// call.
        /// </summary>
        public virtual void RegisterModuleFormsAutomatically(IModule callingModule)
        {
            // Find and register all IModuleForms
            ModuleFormAdapterController.FindAndRegisterIModuleForms(callingModule, ModuleForms, AddonData);
        }

        public virtual void RegisterHostedB1FormsAutomatically(IModule callingModule)
        {
            HostedB1FormAdapterController.FindAndRegisterHostedB1Forms(callingModule, AddonData);
        }

        #endregion

        #region Application Events

        public virtual void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
        }

        public virtual void PostLicenseCheck(Status licenseStatus)
        {
        }

        public virtual void EventShutdown(bool fullShutdown)
        {
        }

        #endregion

        #region Widgets

        public virtual void SetupWidgets()
        {
        }

        /// <summary>
        /// The form comes from the widget event itself, not from a separate argument.
        /// </summary>
        public virtual void EventWidget(B1WidgetEvent pVal)
        {
            ModuleFormAdapterExFormController.EventWidget(pVal, this);

            foreach (var form in ModuleForms)
            {
                form.CurrentForm = pVal.B1Form;
                form.EventWidget(pVal);
            }
        }

        #endregion

        #region LastValueSupport

        /// <summary>
        /// Asks every registered form to declare its last-value items.
        /// </summary>
        public void SetupLastValueItems()
        {
            foreach (var form in ModuleForms)
            {
                form.SetupLastValueItems();
            }
        }

        #endregion

        #region Debugging

        /// <summary>
        /// Null by default.
        /// </summary>
        public virtual List<DeadFormAction> SetupDebugDeadFormActions()
        {
            return null;
        }

        #endregion

        #region LazyStart functions

        public virtual void PostLazyDiApiConnect()
        {
        }

        public virtual void PostEventHandlers()
        {
        }

        #endregion
        #endregion
    }
}
