/*
 * Declares the contracts between the add-on host and its parts. IModule takes every kind of SAP
 * Business One UI event, most of them with the B1Form they concern. It also supplies metadata
 * setup (fields, UDOs, tables, keys, menus, permissions, help buttons, widgets) and answers
 * lifecycle calls such as license check, upgrade and shutdown. IModuleForm repeats the event
 * methods for one form held in CurrentForm and adds typed lookups on that form. IModuleFormEx
 * receives events without a form argument and links back to its owning IModule.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.AddonLogic.Model;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.XmlMenu;

namespace SBO.AddonLogic
{
    /// <summary>
    /// A module is the unit that the event, metadata and lifecycle calls below are addressed to;
    /// IModuleFormEx.Owner points back to one.
    /// </summary>
    public interface IModule
    {
        #region Properties

        AddonData AddonData { get; }

        /// <summary>
        /// Licensing, etc.
        /// </summary>
        AddonEventFilter EventFilter { get; }

        /// <summary>
        /// Updated by Addon Configurator in setting "No License Check For Standard License Type = X or Enterprise License Type = X"
        /// </summary>
        bool ModuleLicenseCheck { get; set; }

        string ModuleProductIdentifier { get; set; }

        /// <summary>
        /// Is normally "ModuleProductIdentifier"-based
        /// </summary>
        string OverwrittenHelpFileName { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Receives the outcome as a Status value; in that enum Valid is one member among failure
        /// reasons such as LicenseExpired, Timeout or UserNotAssignedLicense.
        /// </summary>
        void PostLicenseCheck(Status licenseStatus);

        /// <summary>
        /// Do NOT implement outside of abstract class
        /// </summary>
        void EventItem(B1ItemEvent pVal, B1Form eventForm);

        void EventMenu(B1MenuEvent pVal, B1Form eventForm);

        void EventPrint(B1PrintEvent pVal, B1Form eventForm);

        void EventProgressBar(B1ProgressBarEvent pVal);

        void EventReportData(B1ReportDataEvent pVal, B1Form eventForm);

        void EventFormData(B1FormDataEvent pVal, B1Form eventForm);

        void EventRightClick(B1RightClickEvent pVal, B1Form eventForm);

        /// <summary>
        /// Unlike the other event methods, this one gets no event object and no form, only the
        /// message text and its SAP message type.
        /// </summary>
        void EventStatusBar(string text, BoStatusBarMessageType messageType);

        void EventExternal(ExternalEvent pVal, B1Form eventForm);

        /// <summary>
        /// This is the only method in the Events region that is not an event handler.
        /// </summary>
        void SetupData();

        #endregion

        #region Metadata

        void PostStartup();

        /// <summary>
        /// The ref flag is a variable owned by the caller, so changes made here are seen by the
        /// caller; SetupUDO, SetupTables, SetupKeys and EventUpgrade take the same kind of flag, so
        /// one variable can be passed through all of them.
        /// </summary>
        void SetupFields(ref bool metadataChanges);

        void SetupUDO(ref bool metadataChanges);

        /// <summary>
        /// Takes a module as an argument separate from this instance, as
        /// RegisterModuleFormsAutomatically and RegisterHostedB1FormsAutomatically also do, so the
        /// call can be made on behalf of another module.
        /// </summary>
        void SetupLanguageAutomatically(IModule callingModule);

        void SetupLanguage();

        IEnumerable<B1MenuStructure> SetupMenuItems();

        void SetupTables(ref bool metadataChanges);

        void SetupKeys(ref bool metadataChanges);

        void RemoveMenuItems();

        /// <summary>
        /// Returns an object of the same type that the EventFilter property exposes.
        /// </summary>
        AddonEventFilter SetupEventFilter();

        PermissionTree SetupUserPermissionTree();

        List<HelpButtonEntry> SetupHelpButtons();

        FeedbackModule ReportFeedback();

        void RegisterModuleFormsAutomatically(IModule callingModule);

        void RegisterHostedB1FormsAutomatically(IModule callingModule);

        /// <summary>
        /// Gets both versions so an implementation can compare them, for example previous 1.2
        /// against running 1.3, and report any schema work through the ref flag.
        /// </summary>
        void EventUpgrade(System.Version previousVersion, System.Version runningVersion, ref bool metadataChanges);

        /// <summary>
        /// The flag separates a full shutdown from any lighter one; ShutdownType in ModuleEntities
        /// lists client shutdown, stop in the add-on manager and change of company.
        /// </summary>
        void EventShutdown(bool fullShutdown);

        #region Widgets

        void SetupWidgets();

        void EventWidget(B1WidgetEvent pVal);

        #endregion

        #region LastValueSwap

        void SetupLastValueItems();

        #endregion

        /// <summary>
        /// The dead form service
        /// </summary>
        /// <remarks>Only Useful for dev builds</remarks>
        List<DeadFormAction> SetupDebugDeadFormActions();

        /// <summary>
        /// Executed on next thread handover after DiApi connect, before version check
        /// </summary>
        /// <remarks>Use this to change company defaults here "per license license type" - a good place if 1..n licensecheck on startup, show new startupform</remarks>
        void PostLazyDiApiConnect();

        /// <summary>
        /// Executed before thread handover after DiApi connect, after metadata synchronizing
        /// </summary>
        /// <remarks>Use this to switch in handlers after metadata synchronizing is done - good place if caught in tty loop</remarks>
        void PostEventHandlers();

        #endregion
    }

    /// <summary>
    /// Per-form counterpart of IModule: CurrentForm can be set, and that changes which form every
    /// Get...OnCurrentForm lookup reads from. Each lookup takes an item, choose-from-list, data
    /// table, user datasource uid or table name and returns the matching typed wrapper.
    /// </summary>
    public interface IModuleForm
    {
        B1Form CurrentForm { get; set; }
        AddonData AddonData { get; }
        void EventItem(B1ItemEvent pVal, B1Form eventForm);
        void EventMenu(B1MenuEvent pVal, B1Form eventForm);
        void EventPrint(B1PrintEvent pVal, B1Form eventForm);
        void EventProgressBar(B1ProgressBarEvent pVal);
        void EventReportData(B1ReportDataEvent pVal, B1Form eventForm);
        void EventFormData(B1FormDataEvent pVal, B1Form eventForm);
        void EventRightClick(B1RightClickEvent pVal, B1Form eventForm);
        void EventStatusBar(string text, BoStatusBarMessageType messageType);
        void EventExternal(ExternalEvent pVal, B1Form eventForm);
        void EventWidget(B1WidgetEvent pVal);

        #region Added on request by UI

        B1Item GetItemOnCurrentForm(string itemUid);
        B1StaticText GetStaticTextOnCurrentForm(string itemUid);
        B1EditText GetEditTextOnCurrentForm(string itemUid);
        B1ComboBox GetComboBoxOnCurrentForm(string itemUid);
        B1Grid GetGridOnCurrentForm(string itemUid);
        B1Matrix GetMatrixOnCurrentForm(string itemUid);
        B1CheckBox GetCheckboxOnCurrentForm(string itemUid);
        B1Button GetButtonOnCurrentForm(string itemUid);
        B1ButtonCombobox GetButtonComboboxOnCurrentForm(string itemUid);

        B1ChooseFormList GetChooseFromListOnCurrentForm(string chooseFromListUid);
        B1DataTable GetDataTableOnCurrentForm(string dataTableUid);
        B1DBDatasource GetDbDatasourceOnCurrentForm(string table);
        B1Folder GetFolderOnCurrentForm(string itemUid);
        B1LinkedButton GetLinkedButtonOnCurrentForm(string itemUid);
        B1OptionBtn GetOptionBtnOnCurrentForm(string itemUid);
        B1PictureBox GetPictureBoxOnCurrentForm(string itemUid);
        B1Rectangle GetRectangleOnCurrentForm(string itemUid);
        B1UserDatasource GetUserdatasourceOnCurrentForm(string udsUid);

        #endregion

        /// <summary>
        /// Load and Save take the form explicitly instead of relying on CurrentForm;
        /// SboFunctionTables.LastValueItems keeps stored values keyed by form type, user sign and
        /// item uid.
        /// </summary>
        void SetupLastValueItems();
        void LoadLastValues(B1Form eventForm);
        void SaveLastValues(B1Form eventForm);

        void ShowHelp(B1Form eventForm, HelpEventArgs e);
    }

    /// <summary>
    /// Form variant whose event methods take no B1Form, so each instance must already know its
    /// form. FormType names it, and Owner gives the IModule it belongs to.
    /// </summary>
    public interface IModuleFormEx
    {
        string FormType { get; }

        void EventItem(B1ItemEvent pVal);
        void EventMenu(B1MenuEvent pVal);
        void EventFormData(B1FormDataEvent pVal);
        void EventRightClick(B1RightClickEvent pVal);
        void EventExternal(ExternalEvent pVal);
        void EventWidget(B1WidgetEvent pVal);

        void SetupLastValueItems();
        void LoadLastValues();
        void SaveLastValues();

        void LogInstanceOpenAdditionalActions(ModuleFormAdapterEx.LogInstanceOpenEventArgs e);

        /// <summary>
        /// Read-only anchor collection used by this form.
        /// </summary>
        B1AnchorCollection B1Anchors { get; }

        void ShowHelp(HelpEventArgs e);
        IModule Owner { get; }
        /// <summary>
        /// The topic id is optional; a call without it passes null.
        /// </summary>
        void OpenHelpFile(string topicId = null);
    }

    /// <summary>
    /// Single-method contract returning a FeedbackModule, the same type IModule.ReportFeedback
    /// returns.
    /// </summary>
    public interface IReportFeedbackController
    {
        FeedbackModule CollectFeedback();
    }
}
