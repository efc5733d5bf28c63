/*
 * Base for module forms. Every event handler is an empty virtual method, and a set of getters
 * gives cached access to parts of the form held in CurrentForm. Items, choose-from lists, data
 * tables, DB datasources and user datasources each have a dictionary keyed by uid. Each dictionary
 * is filled on first lookup and emptied whenever CurrentForm is set, so CurrentForm must be
 * assigned before any getter runs. Last-used field values are loaded and saved through one
 * LastValueController using the LastValueItems collection, and an empty SetupLastValueItems hook
 * is provided.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.AddonLogic.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.AddonLogic
{
    public class ModuleFormAdapter : IModuleForm
    {
        #region Variables

        /// <summary>
        /// Only the CurrentForm setter clears these caches, so an entry belongs to the form that
        /// was current when it was stored.
        /// </summary>
        private readonly Dictionary<string, B1Item> _cachedItems = new Dictionary<string, B1Item>();
        private readonly Dictionary<string, B1ChooseFormList> _cachedChooseFromLists = new Dictionary<string, B1ChooseFormList>();
        private readonly Dictionary<string, B1DBDatasource> _cachedDbDatasources = new Dictionary<string, B1DBDatasource>();
        private readonly Dictionary<string, B1UserDatasource> _cachedUserDatasource = new Dictionary<string, B1UserDatasource>();
        private readonly Dictionary<string, B1DataTable> _cachedDataTables = new Dictionary<string, B1DataTable>();

        /// <summary>
        /// A single controller is shared by LoadLastValues and SaveLastValues for the life of the
        /// adapter.
        /// </summary>
        private readonly LastValueController _lastValueController = new LastValueController();

        private B1Form _currentForm;

        /// <summary>
        /// the Items field markers
        /// </summary>
        protected LastValueItemCollection LastValueItems { get; }

        #endregion

        public ModuleFormAdapter(AddonData addonData)
        {
            AddonData = addonData;
            // LastValueItems starts empty and nothing here adds to it. The same collection is
            // passed to every load and save.
            LastValueItems = new LastValueItemCollection();
        }


        #region Events

        /// <summary>
        /// These default handlers do nothing, so a subclass reacts only to the events it overrides.
        /// </summary>
        public virtual void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
        }

        public virtual void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
        }

        public virtual void EventPrint(B1PrintEvent pVal, B1Form eventForm)
        {
        }

        public virtual void EventProgressBar(B1ProgressBarEvent pVal)
        {
        }

        public virtual void EventReportData(B1ReportDataEvent pVal, B1Form eventForm)
        {
        }

        public virtual void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
        }

        public virtual void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
        }

        public virtual void EventStatusBar(string text, BoStatusBarMessageType messageType)
        {
        }

        public virtual void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
        }

        public virtual void EventWidget(B1WidgetEvent pVal)
        {
        }

        public virtual void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
        }

        #endregion

        #region Cache Methods

        /// <summary>
        /// Throws when no form is current. The first lookup of a uid reads CurrentForm.Items and
        /// stores the result. Later calls return that same B1Item until CurrentForm is set again.
        /// </summary>
        public B1Item GetItemOnCurrentForm(string itemUid)
        {
            if (CurrentForm == null)
            {
                throw new Exception("Current Form was null");
            }

            if (_cachedItems.ContainsKey(itemUid))
            {
                return _cachedItems[itemUid];
            }

            var item = CurrentForm.Items[itemUid];
            _cachedItems.Add(itemUid, item);
            return item;
        }

        public B1StaticText GetStaticTextOnCurrentForm(string itemUid)
        {
            // Each typed getter wraps the cached item's InnerItem in a new wrapper on every call.
            // Only the B1Item is cached, and the null-form check happens inside
            // GetItemOnCurrentForm.
            return new B1StaticText(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1EditText GetEditTextOnCurrentForm(string itemUid)
        {
            return new B1EditText(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1ComboBox GetComboBoxOnCurrentForm(string itemUid)
        {
            return new B1ComboBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1Grid GetGridOnCurrentForm(string itemUid)
        {
            return new B1Grid(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1Matrix GetMatrixOnCurrentForm(string itemUid)
        {
            return new B1Matrix(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1CheckBox GetCheckboxOnCurrentForm(string itemUid)
        {
            return new B1CheckBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1Button GetButtonOnCurrentForm(string itemUid)
        {
            return new B1Button(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1ButtonCombobox GetButtonComboboxOnCurrentForm(string itemUid)
        {
            return new B1ButtonCombobox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        /// <summary>
        /// This uses the same fill-on-first-lookup cache as items, over CurrentForm.ChooseFromLists
        /// and its own dictionary.
        /// </summary>
        public B1ChooseFormList GetChooseFromListOnCurrentForm(string chooseFromListUid)
        {
            if (CurrentForm == null)
            {
                throw new Exception("Current Form was null");
            }

            if (_cachedChooseFromLists.ContainsKey(chooseFromListUid))
            {
                return _cachedChooseFromLists[chooseFromListUid];
            }

            var chooseFormList = CurrentForm.ChooseFromLists[chooseFromListUid];
            _cachedChooseFromLists.Add(chooseFromListUid, chooseFormList);
            return chooseFormList;
        }

        /// <summary>
        /// Data tables are cached the same way, keyed by data table uid.
        /// </summary>
        public B1DataTable GetDataTableOnCurrentForm(string dataTableUid)
        {
            if (CurrentForm == null)
            {
                throw new Exception("Current Form was null");
            }

            if (_cachedDataTables.ContainsKey(dataTableUid))
            {
                return _cachedDataTables[dataTableUid];
            }

            var dbDatasource = CurrentForm.DataTables[dataTableUid];
            _cachedDataTables.Add(dataTableUid, dbDatasource);
            return dbDatasource;
        }

        /// <summary>
        /// The key is the table name exactly as passed, so names that differ only in case are
        /// cached as separate entries.
        /// </summary>
        public B1DBDatasource GetDbDatasourceOnCurrentForm(string table)
        {
            if (CurrentForm == null)
            {
                throw new Exception("Current Form was null");
            }

            if (_cachedDbDatasources.ContainsKey(table))
            {
                return _cachedDbDatasources[table];
            }

            var dbDatasource = CurrentForm.DBDatasources[table];
            _cachedDbDatasources.Add(table, dbDatasource);
            return dbDatasource;
        }

        public B1Folder GetFolderOnCurrentForm(string itemUid)
        {
            return new B1Folder(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1LinkedButton GetLinkedButtonOnCurrentForm(string itemUid)
        {
            return new B1LinkedButton(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1OptionBtn GetOptionBtnOnCurrentForm(string itemUid)
        {
            return new B1OptionBtn(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1PictureBox GetPictureBoxOnCurrentForm(string itemUid)
        {
            return new B1PictureBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1Rectangle GetRectangleOnCurrentForm(string itemUid)
        {
            return new B1Rectangle(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

        public B1UserDatasource GetUserdatasourceOnCurrentForm(string udsUid)
        {
            if (CurrentForm == null)
            {
                throw new Exception("Current Form was null");
            }

            if (_cachedUserDatasource.ContainsKey(udsUid))
            {
                return _cachedUserDatasource[udsUid];
            }

            var userDatasource = CurrentForm.UserDatasources[udsUid];
            _cachedUserDatasource.Add(udsUid, userDatasource);
            return userDatasource;
        }
        #endregion

        #region Last Value Methods

        /// <summary>
        /// Setups the logic for the LastValueItem Collection
        /// </summary>
        public virtual void SetupLastValueItems()
        {
            
        }

        /// <summary>
        /// Loads the last saved values on the current window
        /// </summary>
        /// <param name="eventForm">the eventform</param>
        public void LoadLastValues(B1Form eventForm)
        {
            try
            {
                // A load failure does not stop the caller. Its message is shown as a status-bar
                // warning instead.
                _lastValueController.LoadLastValues(eventForm, LastValueItems);
            }
            catch (Exception ex)
            {
                Notification.StatusbarWarning("Could not load last saved values: "+ex.Message);
            }
        }

        /// <summary>
        /// Saves the last values of the current window
        /// </summary>
        public void SaveLastValues(B1Form eventForm)
        {
            // Unlike LoadLastValues, errors from saving are not caught here and reach the caller.
            _lastValueController.SaveLastValues(eventForm, LastValueItems);
        }
        #endregion

        public string DefinedFormType { get; set; }

        /// <summary>
        /// Gets or Sets the current form
        /// </summary>
        public B1Form CurrentForm
        {
            get { return _currentForm; }
            set
            {
                // Assigning any value, even the same form or null, empties all five caches, so
                // later lookups read fresh from the new form.
                _currentForm = value;

                // Reset Cache
                _cachedItems.Clear();
                _cachedChooseFromLists.Clear();
                _cachedDataTables.Clear();
                _cachedDbDatasources.Clear();
                _cachedUserDatasource.Clear();
            }
        }

        public AddonData AddonData { get; }
    }
}
