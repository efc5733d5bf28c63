/*
 * Wraps one SAPbouiCOM form. A wrapper either adopts an existing form or creates one through
 * FormCreationParams or a stored XML layout, and every path ends in SetupFormItemCollections,
 * which builds the typed item and data-source collections around this wrapper. Almost every
 * property forwards straight to InnerForm, so the form must exist before use; only TypeEx can be
 * read and set earlier. Static helpers find open forms by uid or type, generate unused uids, and
 * keep layouts as XML files per form type and language. Further helpers lay items out in grids,
 * freeze the form through a disposable scope, and adjust layouts for Hebrew.
 */
namespace SBO.UI
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using SAPbouiCOM;
    using SBO.AddonLogic;
    using SBO.Businesslogic;
    using SBO.UI.FormItemCollections;
    using SBO.UI.FormItems;

    /// <summary>
    /// Wraps one form of the client: an existing form found by uid, or a new one created through
    /// the UI API, with typed collections for its items and data sources.
    /// </summary>
    public class B1Form
    {
        /// <summary>
        /// These are the gaps the PlaceItems overloads use when no spacing is passed.
        /// </summary>
        private const int DefaultHorizontalSpacing = 5;
        private const int DefaultVerticalSpacing = 1;
        /// <summary>
        /// This is the uid of the edit text that FocusOffScreenDummyField adds to the form.
        /// </summary>
        private const string OffScreenDummyFieldUid = "BOY_DUMMY";

        /// <summary>
        /// A single counter is shared by every wrapper and incremented with Interlocked, so
        /// concurrent calls still get distinct numbers.
        /// </summary>
        private static int _formUidCounter;
        /// <summary>
        /// This field is read only while InnerForm is null; see TypeEx.
        /// </summary>
        private string _typeEx;

        #region Constructors

        /// <summary>
        /// For subclasses that create or load their form later (CreateInnerForm, LoadFormFromXml).
        /// </summary>
        protected B1Form()
        {
        }

        /// <summary>
        /// The collections are built at once, so the wrapper is usable as soon as it is
        /// constructed.
        /// </summary>
        public B1Form(Form form)
        {
            InnerForm = form;
            SetupFormItemCollections();
        }

        /// <summary>
        /// Wraps the open form with this uid; the client throws when there is none.
        /// </summary>
        public B1Form(string formUid) : this(Connection.SboApplication.Forms.Item(formUid))
        {
        }

        public B1Form(string title, string formType, BoFormBorderStyle borderStyle, int width, int height, bool visible)
        {
            // The form gets a generated uid, no UDO type, and is never modal.
            CreateInnerForm(GenerateUniqueFormUid(), title, width, height, formType, borderStyle, null, visible, false);
            SetupFormItemCollections();
        }

        public B1Form(string formUid, string title, string formType, BoFormBorderStyle borderStyle, int width, int height)
        {
            // The caller chooses the uid here, and the form is always visible. If the uid is
            // already taken, creation fails with FormCreationException.
            CreateInnerForm(formUid, title, width, height, formType, borderStyle, null, true, false);
            SetupFormItemCollections();
        }

        #endregion

        #region Nested ids

        public struct Button
        {
            /// <summary>
            /// These are the standard OK and Cancel item ids from ID.FormItems.Common.
            /// </summary>
            public const string OK = ID.FormItems.Common.ButtonOk;
            public const string Cancel = ID.FormItems.Common.ButtonCancel;
        }

        public struct CheckBox
        {
            /// <summary>
            /// These are the values a check box's bound data source holds for the checked and
            /// unchecked states.
            /// </summary>
            public const string DataValueChecked = "Y";
            public const string DataValueUnchecked = "N";
        }

        #endregion

        #region Static helpers

        /// <summary>
        /// Product identifier + "___" + form type of every form that got a help button from this
        /// add-on.
        /// </summary>
        public static HashSet<string> OwnedHelpButtons { get; } = new HashSet<string>();

        public static B1Form ActiveForm
        {
            // Each read builds a new wrapper, with new collections, around the client's active
            // form.
            get { return new B1Form(Connection.SboApplication.Forms.ActiveForm); }
        }

        /// <summary>
        /// The open form with this uid, or null when no such form is open.
        /// </summary>
        public static B1Form GetForm(string formUid)
        {
            B1Form form;
            // The result depends on IsFormOpen leaving the out value null whenever no form is
            // found.
            IsFormOpen(formUid, false, out form);
            return form;
        }

        public static bool IsFormOpen(string formUid, bool selectIfOpen)
        {
            B1Form form;
            return IsFormOpen(formUid, selectIfOpen, out form);
        }

        /// <summary>
        /// With selectIfOpen the open form is brought to the front.
        /// </summary>
        public static bool IsFormOpen(string formUid, bool selectIfOpen, out B1Form form)
        {
            // The out value is cleared first, so every false return leaves it null.
            form = null;
            if (string.IsNullOrEmpty(formUid))
                return false;

            try
            {
                // Forms.Item throws for an unknown uid, and any exception here is taken to mean
                // the form is not open.
                form = new B1Form(Connection.SboApplication.Forms.Item(formUid));
            }
            catch
            {
                return false;
            }

            if (selectIfOpen)
                form.Select();
            return true;
        }

        public static List<B1Form> GetFormsOfType(string formType)
        {
            var forms = new List<B1Form>();
            var sboForms = Connection.SboApplication.Forms;
            // The loop walks the client's forms by index and compares TypeEx by exact,
            // case-sensitive equality.
            for (int i = 0; i < sboForms.Count; i++)
            {
                var form = sboForms.Item(i);
                if (form.TypeEx == formType)
                    forms.Add(new B1Form(form));
            }
            return forms;
        }

        public static B1Form GetFirstFormOfType(string formType)
        {
            return GetFormsOfType(formType).FirstOrDefault();
        }

        public static void CloseFormsOfType(string formType)
        {
            // The list is built completely before any form closes, so closing does not disturb the
            // walk over the client's Forms collection.
            foreach (var form in GetFormsOfType(formType))
                form.Close();
        }

        /// <summary>
        /// A uid no open form has; a counter keeps uids of one run apart.
        /// </summary>
        public static string GenerateUniqueFormUid()
        {
            string formUid;
            do
            {
                // Each try has the shape BOY, then the counter, then an underscore, then the first
                // 8 hex digits of a new Guid. The first call gives BOY1_ followed by 8 digits. The
                // loop repeats until no open form has that uid.
                formUid = "BOY" + System.Threading.Interlocked.Increment(ref _formUidCounter) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            } while (IsFormOpen(formUid, false));
            return formUid;
        }

        public static string GetAddOnVersion()
        {
            return Addon.AddonData.AddOnVersion;
        }

        /// <summary>
        /// Loads the layout that SaveToXML kept for this form type, or returns null when there is
        /// none.
        /// </summary>
        public static B1Form GetFromXml(string formType)
        {
            var formPath = GetXmlPath(formType);
            // In XML mode the method returns null even when a saved layout exists.
            if (!File.Exists(formPath) || AddonData.IsXmlMode)
                return null;

            var form = new B1Form();
            // The layout is loaded under a fresh uid, so several copies can be open at once. No
            // table replacements are applied.
            form.LoadFormFromXml(formPath, GenerateUniqueFormUid(), null);
            return form;
        }

        private static string GetXmlPath(string formType)
        {
            // The file name joins form type and language: form type FT with language identifier L
            // gives FT_L.xml in the user's cached data folder.
            return System.IO.Path.Combine(Addon.AddonData.GetUserCachedDataFolder(), formType + "_" + Addon.LanguageIdentifier + ".xml");
        }

        #endregion

        #region Form creation

        public void CreateInnerForm(string formUid, string title, int width, int height, string formType, BoFormBorderStyle borderStyle, string udoType, bool visible, bool modal)
        {
            var creationParams = (FormCreationParams)Connection.SboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
            creationParams.UniqueID = formUid;
            creationParams.FormType = formType;
            creationParams.BorderStyle = borderStyle;
            // ObjectType is set only for a non-empty udoType, so ordinary forms are created
            // without a business object.
            if (!string.IsNullOrEmpty(udoType))
                creationParams.ObjectType = udoType;

            try
            {
                InnerForm = Connection.SboApplication.Forms.AddEx(creationParams);
            }
            catch (Exception ex)
            {
                // Any failure of AddEx is rethrown as FormCreationException, carrying only the
                // original message.
                throw new FormCreationException("Form " + formType + " could not be created: " + ex.Message);
            }

            // Title, size, modality and visibility are applied after AddEx, because the creation
            // parameters here carry only uid, type, border style and object type.
            InnerForm.Title = title;
            InnerForm.Width = width;
            InnerForm.Height = height;
            InnerForm.Modal = modal;
            InnerForm.Visible = visible;
        }

        /// <summary>
        /// Opens the layout file under a new uid; each replacement swaps a table name, so a history
        /// window shows the log tables.
        /// </summary>
        public void LoadFormFromXml(string path, string formUid, List<LogInstanceTableReplace> replacements)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(File.ReadAllText(path));
            // The uid attribute of the form element is rewritten so the client creates the form
            // under formUid. The Item lookup after LoadBatchActions depends on that.
            var formNode = xmlDocument.SelectSingleNode("//form") as XmlElement;
            if (formNode != null)
                formNode.SetAttribute("uid", formUid);

            var xml = xmlDocument.InnerXml;
            if (replacements != null)
            {
                foreach (var replacement in replacements)
                    xml = xml.Replace("\"" + replacement.Source + "\"", "\"" + replacement.Target + "\"");
            }

            Connection.SboApplication.LoadBatchActions(ref xml);
            // The wrapper adopts the loaded form only after the batch has run. Its collections are
            // built afterwards.
            InnerForm = Connection.SboApplication.Forms.Item(formUid);
            SetupFormItemCollections();
        }

        public void SaveToXML()
        {
            // The file is written to the same path that GetFromXml reads, keyed by this form's
            // type and the current language.
            SaveToXML(GetXmlPath(TypeEx));
        }

        public void SaveToXML(string path)
        {
            var directory = Path.GetDirectoryName(path);
            // Path.GetDirectoryName gives an empty string for a bare file name, and then no
            // directory is created.
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            File.WriteAllText(path, InnerForm.GetAsXML());
        }

        public void SetupFormItemCollections()
        {
            // Each collection receives this wrapper rather than the inner form. Calling the method
            // again replaces every collection.
            Items = new ItemCollection(this);
            EditTexts = new EditTextCollection(this);
            StaticTexts = new StaticTextCollection(this);
            Buttons = new ButtonCollection(this);
            ButtonComboboxes = new ButtonComboboxCollection(this);
            ComboBoxes = new ComboBoxCollection(this);
            PaneComboBoxes = new PaneComboBoxCollection(this);
            CheckBoxes = new CheckBoxCollection(this);
            OptionBtns = new OptionBtnCollection(this);
            Folders = new FolderCollection(this);
            LinkedButtons = new LinkedButtonCollection(this);
            Grids = new GridCollection(this);
            Matrixes = new MatrixCollection(this);
            PictureBoxes = new PictureBoxCollection(this);
            Rectangles = new RectangleCollection(this);
            ActiveXs = new ActiveXCollection(this);
            WebBrowsers = new WebBrowserCollection(this);
            UserDatasources = new UserDatasourceCollection(this);
            DBDatasources = new DbDatasourceCollection(this);
            DataTables = new DataTableCollection(this);
        }

        #endregion

        #region Collections

        public ItemCollection Items { get; private set; }
        public EditTextCollection EditTexts { get; private set; }
        public StaticTextCollection StaticTexts { get; private set; }
        public ButtonCollection Buttons { get; private set; }
        public ButtonComboboxCollection ButtonComboboxes { get; private set; }
        public ComboBoxCollection ComboBoxes { get; private set; }
        public PaneComboBoxCollection PaneComboBoxes { get; private set; }
        public CheckBoxCollection CheckBoxes { get; private set; }
        public OptionBtnCollection OptionBtns { get; private set; }
        public FolderCollection Folders { get; private set; }
        public LinkedButtonCollection LinkedButtons { get; private set; }
        public GridCollection Grids { get; private set; }
        public MatrixCollection Matrixes { get; private set; }
        public PictureBoxCollection PictureBoxes { get; private set; }
        public RectangleCollection Rectangles { get; private set; }
        public ActiveXCollection ActiveXs { get; private set; }
        public WebBrowserCollection WebBrowsers { get; private set; }
        public UserDatasourceCollection UserDatasources { get; private set; }
        public DbDatasourceCollection DBDatasources { get; private set; }
        public DataTableCollection DataTables { get; private set; }

        /// <summary>
        /// Unlike the other collections, this one is built anew on every read.
        /// </summary>
        public FormItemCollections.ChooseFromListCollection ChooseFromLists { get { return new FormItemCollections.ChooseFromListCollection(this); } }

        #endregion

        #region Inner form

        /// <summary>
        /// Every member except TypeEx reads this without a null check.
        /// </summary>
        public Form InnerForm { get; set; }

        public SAPbouiCOM.Items InnerFormItems { get { return InnerForm.Items; } }

        public UserDataSources InnerFormUserDataSources { get { return InnerForm.DataSources.UserDataSources; } }

        public DBDataSources InnerFormDbDataSources { get { return InnerForm.DataSources.DBDataSources; } }

        public DataTables InnerFormDataTables { get { return InnerForm.DataSources.DataTables; } }

        public B1Item GetItem(string itemUid)
        {
            return Items[itemUid];
        }

        #endregion

        #region Form properties

        public string UniqueID { get { return InnerForm.UniqueID; } }

        /// <summary>
        /// Can be set before the form exists; it is then the type the form is created with.
        /// </summary>
        public string TypeEx
        {
            // Once the form exists its own TypeEx wins, so a value set through the setter
            // afterwards is never returned.
            get { return InnerForm != null ? InnerForm.TypeEx : _typeEx; }
            set { _typeEx = value; }
        }

        public string Title
        {
            get { return InnerForm.Title; }
            set { InnerForm.Title = value; }
        }

        public int Top
        {
            get { return InnerForm.Top; }
            set { InnerForm.Top = value; }
        }

        public int Left
        {
            get { return InnerForm.Left; }
            set { InnerForm.Left = value; }
        }

        public int Width
        {
            get { return InnerForm.Width; }
            set { InnerForm.Width = value; }
        }

        public int Height
        {
            get { return InnerForm.Height; }
            set { InnerForm.Height = value; }
        }

        public int ClientWidth
        {
            get { return InnerForm.ClientWidth; }
            set { InnerForm.ClientWidth = value; }
        }

        public int ClientHeight
        {
            get { return InnerForm.ClientHeight; }
            set { InnerForm.ClientHeight = value; }
        }

        public bool Visible
        {
            get { return InnerForm.Visible; }
            set { InnerForm.Visible = value; }
        }

        public int PaneLevel
        {
            get { return InnerForm.PaneLevel; }
            set { InnerForm.PaneLevel = value; }
        }

        public string DefButton
        {
            get { return InnerForm.DefButton; }
            set { InnerForm.DefButton = value; }
        }

        public BoFormMode Mode
        {
            get { return InnerForm.Mode; }
            set { InnerForm.Mode = value; }
        }

        public BoAutoFormMode SupportedModes
        {
            // SupportedModes is an int on the inner form and is cast to and from the
            // BoAutoFormMode flags.
            get { return (BoAutoFormMode)InnerForm.SupportedModes; }
            set { InnerForm.SupportedModes = (int)value; }
        }

        public BoFormStateEnum State
        {
            get { return InnerForm.State; }
            set { InnerForm.State = value; }
        }

        public BoFormBorderStyle BorderStyle { get { return InnerForm.BorderStyle; } }

        public bool AutoManaged
        {
            get { return InnerForm.AutoManaged; }
            set { InnerForm.AutoManaged = value; }
        }

        /// <summary>
        /// BrowseBy is read through the form's DataBrowser.
        /// </summary>
        public string BrowseBy { get { return InnerForm.DataBrowser.BrowseBy; } }

        public BusinessObject BusinessObject { get { return InnerForm.BusinessObject; } }

        public bool IsSystem { get { return InnerForm.IsSystem; } }

        public bool Modal { get { return InnerForm.Modal; } }

        public bool Selected { get { return InnerForm.Selected; } }

        public string ActiveItem { get { return InnerForm.ActiveItem; } }

        public bool IsWidgetForm { get { return InnerForm.IsWidgetForm; } }

        public string UdfFormUid { get { return InnerForm.UDFFormUID; } }

        #endregion

        #region Form actions

        /// <summary>
        /// Freezes the form until UnFreeze, or until the returned object is disposed.
        /// </summary>
        public IDisposable Freeze()
        {
            InnerForm.Freeze(true);
            // Typical use is using (form.Freeze()) { ... }: the form is frozen before the scope
            // exists, and disposing the scope unfreezes it.
            return new FreezeScope(this);
        }

        public void UnFreeze()
        {
            // A scope from Freeze calls this on its first Dispose, even if UnFreeze was already
            // called directly.
            InnerForm.Freeze(false);
        }

        public void Update()
        {
            InnerForm.Update();
        }

        public void Select()
        {
            InnerForm.Select();
        }

        public void SwitchToFind()
        {
            InnerForm.Mode = BoFormMode.fm_FIND_MODE;
        }

        public void Close()
        {
            InnerForm.Close();
        }

        public void SwitchToUpdate()
        {
            // Only OK mode moves to update mode. Add, find and view modes are left unchanged.
            if (Mode == BoFormMode.fm_OK_MODE)
                Mode = BoFormMode.fm_UPDATE_MODE;
        }

        /// <summary>
        /// A history window only shows data: the form is read-only and data navigation is off.
        /// </summary>
        public void SwitchToHistory()
        {
            // The mode is set before SupportedModes is limited to OK.
            Mode = BoFormMode.fm_VIEW_MODE;
            SupportedModes = BoAutoFormMode.afm_Ok;
        }

        public void EnableMenu(string menuUid, bool enable)
        {
            InnerForm.EnableMenu(menuUid, enable);
        }

        public void Centrer()
        {
            // With a desktop 1000 wide and a form 400 wide, Left becomes 300. A form wider than
            // the desktop is clamped to 0.
            Left = Math.Max(0, (Connection.SboApplication.Desktop.Width - Width) / 2);
            Top = Math.Max(0, (Connection.SboApplication.Desktop.Height - Height) / 2);
        }

        /// <summary>
        /// With keepMargin the form stays 10 pixels off the desktop edges.
        /// </summary>
        public void MoveFormToLowerRightCorner(bool keepMargin)
        {
            var margin = keepMargin ? 10 : 0;
            // With a desktop 1000 wide, a form 400 wide and a margin of 10, Left becomes 590.
            // There is no clamp, so a form larger than the desktop gets a negative position.
            Left = Connection.SboApplication.Desktop.Width - Width - margin;
            Top = Connection.SboApplication.Desktop.Height - Height - margin;
        }

        /// <summary>
        /// A form whose build stopped before its inner form was created keeps no title to add to.
        /// </summary>
        public void AddEnviromentInformationToTitle()
        {
            if (InnerForm != null)
                Title += FormTitleWithEnvironmentInformationGenerator.GetEnvironmentInformation();
        }

        /// <summary>
        /// The client mirrors forms in Hebrew, so linked buttons are placed again on the mirrored
        /// side of the item they link to.
        /// </summary>
        public void AddSupportForHebrewLanguage()
        {
            if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                return;

            // Every item is visited. Each linked button that has a LinkTo target asks that
            // target's wrapper to place it through LinkToLinkButton.
            for (int i = 0; i < InnerFormItems.Count; i++)
            {
                var item = InnerFormItems.Item(i);
                if (item.Type == BoFormItemTypes.it_LINKED_BUTTON && !string.IsNullOrEmpty(item.LinkTo))
                    GetItem(item.LinkTo).LinkToLinkButton(new B1Item(item, this));
            }
        }

        /// <summary>
        /// Moves the focus to an edit text far off screen, created on first use, so the active
        /// item can be hidden or disabled.
        /// </summary>
        public void FocusOffScreenDummyField()
        {
            // The existence check means the dummy is added only once per form, however often focus
            // is moved.
            if (!Items.ExistItem(OffScreenDummyFieldUid))
            {
                var dummy = InnerFormItems.Add(OffScreenDummyFieldUid, BoFormItemTypes.it_EDIT);
                // Coordinates of -5000 keep the field outside any visible area of the form.
                dummy.Left = -5000;
                dummy.Top = -5000;
            }
            InnerForm.ActiveItem = OffScreenDummyFieldUid;
        }

        public void SetTabOrder(params B1Item[] items)
        {
            // Tab order starts at 1 and follows the order of the arguments.
            for (int i = 0; i < items.Length; i++)
                items[i].InnerItem.TabOrder = i + 1;
        }

        #endregion

        #region Design notification

        /// <summary>
        /// True while the form is being built in code; resize events are then not reported.
        /// </summary>
        public bool CurrentlyInDesignNotificationMode { get; private set; }

        public void BeginDesignNotification()
        {
            // This is a plain flag with no nesting count: one End after two Begins clears it.
            CurrentlyInDesignNotificationMode = true;
        }

        public void EndDesignNotification()
        {
            CurrentlyInDesignNotificationMode = false;
        }

        #endregion

        #region Item placement

        public void PlaceItems(int numberOfColumns, bool addLinks, params string[] itemUids)
        {
            PlaceItems(numberOfColumns, addLinks, DefaultHorizontalSpacing, DefaultVerticalSpacing, itemUids);
        }

        public void PlaceItems(int numberOfColumns, bool addLinks, params B1Item[] items)
        {
            PlaceItems(numberOfColumns, addLinks, DefaultHorizontalSpacing, DefaultVerticalSpacing, items);
        }

        public void PlaceItems(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params string[] itemUids)
        {
            // Each uid is resolved through GetItem before placement.
            PlaceItems(numberOfColumns, addLinks, horizontalSpacing, verticalSpacing, itemUids.Select(GetItem).ToArray());
        }

        /// <summary>
        /// Lays the items out in rows of numberOfColumns from the first item's position, each row as
        /// high as the first item; each column as wide as its widest item.
        /// </summary>
        public void PlaceItems(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params B1Item[] items)
        {
            PlaceItemsInRows(numberOfColumns, addLinks, horizontalSpacing, verticalSpacing, false, items);
        }

        public void PlaceItemsTakingItemHeightIntoAccount(int numberOfColumns, bool addLinks, params string[] itemUids)
        {
            PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, DefaultHorizontalSpacing, DefaultVerticalSpacing, itemUids);
        }

        public void PlaceItemsTakingItemHeightIntoAccount(int numberOfColumns, bool addLinks, params B1Item[] items)
        {
            PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, DefaultHorizontalSpacing, DefaultVerticalSpacing, items);
        }

        public void PlaceItemsTakingItemHeightIntoAccount(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params string[] itemUids)
        {
            PlaceItemsTakingItemHeightIntoAccount(numberOfColumns, addLinks, horizontalSpacing, verticalSpacing, itemUids.Select(GetItem).ToArray());
        }

        /// <summary>
        /// As PlaceItems, but each row is as high as its highest item.
        /// </summary>
        public void PlaceItemsTakingItemHeightIntoAccount(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, params B1Item[] items)
        {
            PlaceItemsInRows(numberOfColumns, addLinks, horizontalSpacing, verticalSpacing, true, items);
        }

        /// <summary>
        /// With addLinks every item is linked to the item right of it (a caption to its field).
        /// </summary>
        private static void PlaceItemsInRows(int numberOfColumns, bool addLinks, int horizontalSpacing, int verticalSpacing, bool useItemHeight, B1Item[] items)
        {
            // An empty item list, or fewer than one column, leaves everything where it is.
            if (items.Length == 0 || numberOfColumns < 1)
                return;

            // Column 0 starts at the first item's Left. Each further column starts after the
            // widest item of the column before it, plus the horizontal spacing.
            var columnLefts = new int[numberOfColumns];
            columnLefts[0] = items[0].Left;
            for (int column = 1; column < numberOfColumns; column++)
            {
                var widest = 0;
                // Items of the column before sit at indices column-1, column-1+n, and so on. With
                // 2 columns and widths 60, 100, 80, 120, column 0 holds 60 and 80, so column 1
                // starts at left + 80 + 5.
                for (int i = column - 1; i < items.Length; i += numberOfColumns)
                    widest = Math.Max(widest, items[i].Width);
                columnLefts[column] = columnLefts[column - 1] + widest + horizontalSpacing;
            }

            var top = items[0].Top;
            for (int rowStart = 0; rowStart < items.Length; rowStart += numberOfColumns)
            {
                // Without useItemHeight every row takes the first item's height. With 5 items in 2
                // columns, a first height of 14 and spacing 1, the rows start at top, top+15 and
                // top+30.
                var rowHeight = useItemHeight ? 0 : items[0].Height;
                for (int column = 0; column < numberOfColumns && rowStart + column < items.Length; column++)
                {
                    var item = items[rowStart + column];
                    item.Left = columnLefts[column];
                    item.Top = top;
                    if (useItemHeight)
                        rowHeight = Math.Max(rowHeight, item.Height);
                    // Links stay within one row: the last column, and the last item of a short
                    // row, get none.
                    if (addLinks && column + 1 < numberOfColumns && rowStart + column + 1 < items.Length)
                        item.InnerItem.LinkTo = items[rowStart + column + 1].UniqueID;
                }
                top += rowHeight + verticalSpacing;
            }
        }

        #endregion

        /// <summary>
        /// Returned by Freeze; disposing it unfreezes the form once.
        /// </summary>
        private class FreezeScope : IDisposable
        {
            private readonly B1Form _form;
            private bool _disposed;

            public FreezeScope(B1Form form)
            {
                _form = form;
            }

            public void Dispose()
            {
                // Later Dispose calls do nothing, so the form is unfrozen only once per scope.
                if (_disposed)
                    return;
                _disposed = true;
                _form.UnFreeze();
            }
        }
    }
}
