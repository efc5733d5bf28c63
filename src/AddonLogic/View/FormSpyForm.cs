/*
 * Implements the Form Spy window, which inspects another open form and shows its properties,
 * items, data sources, user data sources, choose-from-lists, data tables and matrixes on separate
 * folder panes. The constructor builds the layout through DesignForm and fills the form pickers
 * from the forms currently open. It then selects the active form and opens the Info pane.
 * EventItem routes each combo selection or button press to one Display or Compare method.
 * DisplayFormInfo fills every overview pane at once. The per-table value panes (DB datasource,
 * matrix, data table) are filled on demand, each into a data table whose columns are rebuilt on
 * every selection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.Model;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItemCollections;
using SAPbouiCOM;
using B1Form = SBO.UI.B1Form;
using BoUTBTableType = SAPbobsCOM.BoUTBTableType;
using Item = SBO.UI.FormItems.B1Item;

namespace SBO.AddonLogic.View
{
    /// <summary>
    /// The attribute registers the form type and the three event kinds this form receives: item
    /// presses, form resizes and combo selections. EventItem relies on nothing else arriving.
    /// </summary>
    [B1Form(FormType, B1EventTypes.ItemPressed, B1EventTypes.FormResize, B1EventTypes.ComboSelect)]
    internal class FormSpyForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Unique IDs of edit texts. Inside this class the nested struct names EditText, Button,
        /// Grid, Folder and DataTable hide same-named library types, so those library types are
        /// reached here only through their B1 wrappers or a full qualifier.
        /// </summary>
        private struct EditText
        {
            public const string LineSearch = "BOY_E1";
        }

        /// <summary>
        /// Pane levels of the seven folders. Each value is both the folder's pane level and the
        /// suffix of its folder UID, which is built as Folder.Prefix + "_" + level.
        /// </summary>
        private struct Panelevel
        {
            public const int Info = 1;
            public const int Items = 2;
            public const int DbDatasources = 3;
            public const int Userdatasources = 4;
            public const int DataTables = 5;
            public const int ChooseFromLists = 6;
            public const int Matrixes = 7;
        }

        /// <summary>
        /// UIDs of the labels. Every label except LineSearch sits beside the combo box of the same
        /// name in the Combobox struct.
        /// </summary>
        private struct StaticText
        {
            public const string Forms = "BOY_S1";
            public const string DbDatasources = "BOY_S2";
            public const string Matrixes = "BOY_S3";
            public const string DataTables = "BOY_S4";
            public const string UserdatasourcesCompareTo = "BOY_S5";
            public const string LineSearch = "BOY_S6";
        }

        /// <summary>
        /// UIDs of the selection combo boxes. Forms and UserdatasourcesCompareTo both list the open
        /// forms, and the other three list the parts of the form chosen in Forms.
        /// </summary>
        private struct Combobox
        {
            public const string Forms = "BOY_CB1";
            public const string DbDatasources = "BOY_CB2";
            public const string Matrixes = "BOY_CB3";
            public const string DataTables = "BOY_CB4";
            public const string UserdatasourcesCompareTo = "BOY_CB5";
        }

        /// <summary>
        /// UIDs of the buttons. The two Target buttons bring up the form chosen in the main picker
        /// and in the compare picker respectively.
        /// </summary>
        private struct Button
        {
            public const string Refresh = "BOY_B1";
            public const string TargetForm = "BOY_B2";
            public const string TargetFormUserdatasourceCompare = "BOY_B3";
            public const string LineSearch = "BOY_B4";
        }

        /// <summary>
        /// The folder group prefix. It is also passed literally as "BOY_F1" to
        /// HandleFolderPaneSwitch in EventItem, so a change here must be repeated there.
        /// </summary>
        private struct Folder
        {
            public const string Prefix = "BOY_F1";
        }

        /// <summary>
        /// UIDs of the grids. Each grid shows one data table from the DataTable struct.
        /// </summary>
        private struct Grid
        {
            public const string Info = "BOY_G1";
            public const string DbDataSourceValue = "BOY_G2";
            public const string DataTableValue = "BOY_G3";
            public const string MatrixValue = "BOY_G4";
            public const string Userdatasources = "BOY_G6";
            public const string Items = "BOY_G7";
            public const string ChooseFromLists = "BOY_G8";
        }

        /// <summary>
        /// UIDs of the user data sources bound to the combo boxes and the line search field. Grids
        /// is registered in DesignForm, but no shown control binds to it.
        /// </summary>
        private struct Userdatasource
        {
            public const string Forms = "BOY_U1";
            public const string DbDatasources = "BOY_U2";
            public const string Matrixes = "BOY_U3";
            public const string Grids = "BOY_U4";
            public const string DataTables = "BOY_U5";
            public const string UserdatasourcesCompareTo = "BOY_U6";
            public const string LineSearch = "BOY_U7";
        }

        /// <summary>
        /// UIDs of this form's own data tables and their columns. DbDatasourcesValue, MatrixesValue
        /// and DataTablesValue get no fixed columns, because their columns are rebuilt from
        /// whatever the inspected form holds.
        /// </summary>
        private struct DataTable
        {
            public struct Info
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    public const string Name = "BOY_DT1A";
                    public const string Value = "BOY_DT1B";
                }
            }

            public struct DbDatasourcesValue
            {
                public const string Uid = "BOY_DT2";
            }

            public struct MatrixesValue
            {
                public const string Uid = "BOY_DT3";
            }

            public struct DataTablesValue
            {
                public const string Uid = "BOY_DT5";
            }

            public struct Userdatasources
            {
                public const string Uid = "BOY_DT6";

                public struct Columns
                {
                    public const string UniqueId = "BOY_DT6A";
                    public const string Type = "BOY_DT6B";
                    public const string Value = "BOY_DT6C";
                }
            }

            public struct Items
            {
                public const string Uid = "BOY_DT7";

                public struct Columns
                {
                    public const string UniqueId = "BOY_DT7A";
                    public const string Type = "BOY_DT7B";
                    public const string Description = "BOY_DT7C";
                    public const string Left = "BOY_DT7D";
                    public const string Top = "BOY_DT7E";
                    public const string Width = "BOY_DT7F";
                    public const string Height = "BOY_DT7G";
                    public const string UniqueIdName = "BOY_DT7H";
                    public const string Datasource = "BOY_DT7I";
                    public const string Value = "BOY_DT7J";
                }
            }

            public struct ChooseFromLists
            {
                public const string Uid = "BOY_DT8";

                public struct Columns
                {
                    public const string UniqueId = "BOY_DT8A";
                    public const string Type = "BOY_DT8B";
                    public const string IsSystem = "BOY_DT8C";
                    public const string Condition = "BOY_DT8D";
                    public const string OpenedBy = "BOY_DT8E";
                }
            }
        }

        /// <summary>
        /// Form type used in the B1Form attribute. It identifies this window to the framework.
        /// </summary>
        public const string FormType = "BOY_SBO_FORMSPY";
        /// <summary>
        /// Backing field of FormInfoController. It stays null until first read.
        /// </summary>
        private FormInfoController _formInfoController;
        /// <summary>
        /// Created lazily on first read and then reused for this window's lifetime. DisplayItems
        /// and DisplayInfo both ask it for form-type information.
        /// </summary>
        private FormInfoController FormInfoController
        {
            get { return _formInfoController ?? (_formInfoController = new FormInfoController()); }
        }
        /// <summary>
        /// Cache of all user-defined table rows. GetAllUserDefinedTableInformation fills it on
        /// first use, and nothing here clears it, so tables created while this window is open are
        /// not seen until a new window is opened.
        /// </summary>
        private List<TableInformation> _cachedUserTableInformation;

        #region Controls
        /// <summary>
        /// The control properties below look items up by UID on each access. They only work once
        /// DesignForm has created or loaded those items.
        /// </summary>
        private SBO.UI.FormItems.B1ComboBox ComboboxForms
        {
            get { return ComboBoxes[Combobox.Forms]; }
        }
        private SBO.UI.FormItems.B1ComboBox ComboboxUserdatasourceCompareTo
        {
            get { return ComboBoxes[Combobox.UserdatasourcesCompareTo]; }
        }
        private SBO.UI.FormItems.B1ComboBox ComboboxDbDatasources
        {
            get { return ComboBoxes[Combobox.DbDatasources]; }
        }
        private SBO.UI.FormItems.B1ComboBox ComboboxMatrixes
        {
            get { return ComboBoxes[Combobox.Matrixes]; }
        }
        private SBO.UI.FormItems.B1ComboBox ComboboxDataTables
        {
            get { return ComboBoxes[Combobox.DataTables]; }
        }

        private SBO.UI.FormItems.B1DataTable DataTableInfo
        {
            get { return DataTables[DataTable.Info.Uid]; }
        }

        private SBO.UI.FormItems.B1DataTable DataTableItems
        {
            get { return DataTables[DataTable.Items.Uid]; }
        }
        private SBO.UI.FormItems.B1DataTable DataTableDbDatasourcesValue
        {
            get { return DataTables[DataTable.DbDatasourcesValue.Uid]; }
        }
        private SBO.UI.FormItems.B1DataTable DataTableMatrixesValue
        {
            get { return DataTables[DataTable.MatrixesValue.Uid]; }
        }
        private SBO.UI.FormItems.B1DataTable DataTableDataTablesValue
        {
            get { return DataTables[DataTable.DataTablesValue.Uid]; }
        }
        private SBO.UI.FormItems.B1DataTable DataTableChooseFromLists
        {
            get { return DataTables[DataTable.ChooseFromLists.Uid]; }
        }

        private SBO.UI.FormItems.B1DataTable DataTableUserdatasources
        {
            get { return DataTables[DataTable.Userdatasources.Uid]; }
        }

        private SBO.UI.FormItems.B1Grid GridInfo
        {
            get { return Grids[Grid.Info]; }
        }
        private SBO.UI.FormItems.B1Grid GridItems
        {
            get { return Grids[Grid.Items]; }
        }
        private SBO.UI.FormItems.B1Grid GridChooseFromLists
        {
            get { return Grids[Grid.ChooseFromLists]; }
        }
        private SBO.UI.FormItems.B1Grid GridDbDatasourcesValue
        {
            get { return Grids[Grid.DbDataSourceValue]; }
        }
        private SBO.UI.FormItems.B1Grid GridMatrixesValue
        {
            get { return Grids[Grid.MatrixValue]; }
        }
        private SBO.UI.FormItems.B1Grid GridDataTablesValue
        {
            get { return Grids[Grid.DataTableValue]; }
        }

        private SBO.UI.FormItems.B1Grid GridUserdatasources
        {
            get { return Grids[Grid.Userdatasources]; }
        }


        /// <summary>
        /// Builds the whole layout in code, registering data sources and data tables before the
        /// controls that bind to them. When LoadedFromXml reports true, the stored layout is
        /// already in place and nothing here runs. The final SaveToXML stores the result for that
        /// path.
        /// </summary>
        private void DesignForm()
        {
            if (LoadedFromXml())
            {
                return;
            }

            // These user data sources must exist before the combo boxes below are bound to them by
            // UID.
            UserDatasources.Add(Userdatasource.Forms);
            UserDatasources.Add(Userdatasource.UserdatasourcesCompareTo);
            UserDatasources.Add(Userdatasource.DbDatasources);
            UserDatasources.Add(Userdatasource.Matrixes);
            UserDatasources.Add(Userdatasource.Grids);
            UserDatasources.Add(Userdatasource.DataTables);

            // The Info table has two columns, Name and Value. AddStatsValue fills it one row per
            // property.
            B1DataTable dataTableInfo = DataTables.Add(DataTable.Info.Uid);
            dataTableInfo.Columns.Add(DataTable.Info.Columns.Name, BoFieldsType.ft_AlphaNumeric);
            dataTableInfo.Columns.Add(DataTable.Info.Columns.Value, BoFieldsType.ft_Text);

            B1DataTable dataTableUserdatasources = DataTables.Add(DataTable.Userdatasources.Uid);
            dataTableUserdatasources.Columns.Add(DataTable.Userdatasources.Columns.UniqueId, BoFieldsType.ft_AlphaNumeric);
            dataTableUserdatasources.Columns.Add(DataTable.Userdatasources.Columns.Type, BoFieldsType.ft_AlphaNumeric);
            dataTableUserdatasources.Columns.Add(DataTable.Userdatasources.Columns.Value, BoFieldsType.ft_Text);

            // The order in which columns are added sets the grid's column order. Type is added
            // first, which matters because DisplayItems collapses the items grid on its first
            // column.
            B1DataTable dataTableItems = DataTables.Add(DataTable.Items.Uid);
            dataTableItems.Columns.Add(DataTable.Items.Columns.Type, BoFieldsType.ft_AlphaNumeric);
            dataTableItems.Columns.Add(DataTable.Items.Columns.UniqueId, BoFieldsType.ft_AlphaNumeric);
            dataTableItems.Columns.Add(DataTable.Items.Columns.UniqueIdName, BoFieldsType.ft_Text);
            dataTableItems.Columns.Add(DataTable.Items.Columns.Left, BoFieldsType.ft_Integer);
            dataTableItems.Columns.Add(DataTable.Items.Columns.Top, BoFieldsType.ft_Integer);
            dataTableItems.Columns.Add(DataTable.Items.Columns.Width, BoFieldsType.ft_Integer);
            dataTableItems.Columns.Add(DataTable.Items.Columns.Height, BoFieldsType.ft_Integer);
            dataTableItems.Columns.Add(DataTable.Items.Columns.Description, BoFieldsType.ft_Text);
            dataTableItems.Columns.Add(DataTable.Items.Columns.Datasource, BoFieldsType.ft_Text);
            dataTableItems.Columns.Add(DataTable.Items.Columns.Value, BoFieldsType.ft_Text);

            B1DataTable dataTableChooseFromLists = DataTables.Add(DataTable.ChooseFromLists.Uid);
            dataTableChooseFromLists.Columns.Add(DataTable.ChooseFromLists.Columns.UniqueId, BoFieldsType.ft_AlphaNumeric);
            dataTableChooseFromLists.Columns.Add(DataTable.ChooseFromLists.Columns.Type, BoFieldsType.ft_AlphaNumeric);
            dataTableChooseFromLists.Columns.Add(DataTable.ChooseFromLists.Columns.IsSystem, BoFieldsType.ft_AlphaNumeric);
            dataTableChooseFromLists.Columns.Add(DataTable.ChooseFromLists.Columns.Condition, BoFieldsType.ft_Text);
            dataTableChooseFromLists.Columns.Add(DataTable.ChooseFromLists.Columns.OpenedBy, BoFieldsType.ft_Text);

            // These three tables start without columns. DisplayDbDatasourcesValues,
            // DisplayMatrixValues and DisplayDataTableValues add columns each time a value is
            // chosen.
            B1DataTable dataTableDbDatasources = DataTables.Add(DataTable.DbDatasourcesValue.Uid);
            B1DataTable dataTableMatrixes = DataTables.Add(DataTable.MatrixesValue.Uid);
            B1DataTable dataTableDataTables = DataTables.Add(DataTable.DataTablesValue.Uid);

            B1StaticText staticFormSelect = StaticTexts.Add(StaticText.Forms, "Select Form");
            B1StaticText staticUserdatasourceSelect = StaticTexts.AddToPane(Panelevel.Userdatasources, StaticText.UserdatasourcesCompareTo, "Compare to");
            B1StaticText staticDbDatasouceSelect = StaticTexts.AddToPane(Panelevel.DbDatasources, StaticText.DbDatasources, "Select DBDS");
            B1StaticText staticMatrixSelect = StaticTexts.AddToPane(Panelevel.Matrixes, StaticText.Matrixes, "Select Matrix");
            B1StaticText staticDataTableSelect = StaticTexts.AddToPane(Panelevel.DataTables, StaticText.DataTables, "Select DataTable");

            // The form picker is not placed on a pane, so it stays visible whichever folder is
            // open. The pane-bound combos below show only on their own folder.
            B1ComboBox comboboxForms = ComboBoxes.Add(Combobox.Forms, true, Userdatasource.Forms, 600);

            B1Button buttonRefresh = Buttons.Add(Button.Refresh, "Refresh", 60, 14);

            B1ComboBox comboboxDatasource = ComboBoxes.AddToPane(Panelevel.DbDatasources, Combobox.DbDatasources, true, Userdatasource.DbDatasources, 600);
            B1ComboBox comboboxMatrix = ComboBoxes.AddToPane(Panelevel.Matrixes, Combobox.Matrixes, true, Userdatasource.Matrixes, 600);
            B1ComboBox comboboxDataTable = ComboBoxes.AddToPane(Panelevel.DataTables, Combobox.DataTables, true, Userdatasource.DataTables, 600);
            B1ComboBox comboboxUserdatasources = ComboBoxes.AddToPane(Panelevel.Userdatasources, Combobox.UserdatasourcesCompareTo, true, Userdatasource.UserdatasourcesCompareTo, 600);


            // An image-only button with no caption. It is sized 14 by 14 to match the bitmap
            // loaded from the add-on resource folder.
            B1Button buttonNavigate = Buttons.Add(Button.TargetForm, "", 14, 14);

            buttonNavigate.Type = BoButtonTypes.bt_Image;
            buttonNavigate.Image = Addon.AddonData.GetAddonResourceFolder() + @"\target.bmp";
            buttonNavigate.Description = "Set focus on the target form";

            B1Button buttonNavigateUserdatasourceCompare = Buttons.AddToPane(Panelevel.Userdatasources, Button.TargetFormUserdatasourceCompare, "", 14, 14);

            buttonNavigateUserdatasourceCompare.Type = BoButtonTypes.bt_Image;
            buttonNavigateUserdatasourceCompare.Image = Addon.AddonData.GetAddonResourceFolder() + @"\target.bmp";
            buttonNavigateUserdatasourceCompare.Description = "Set focus on the compare to form";


            // Designer positions
            staticFormSelect.Move(5, 5);
            // Positions are relative. Each control is placed right of the previous one, so moving
            // the first label shifts the whole top row.
            comboboxForms.PlaceRightTo(staticFormSelect);
            staticFormSelect.LinkTo(comboboxForms);
            buttonNavigate.PlaceRightTo(comboboxForms, 1);
            buttonRefresh.PlaceRightTo(buttonNavigate, 1);

            Dictionary<int, string> folders = new Dictionary<int, string>
            {
                {Panelevel.Info, "Info"},
                {Panelevel.Items, "Items"},
                {Panelevel.Matrixes, "Matrixes"},
                {Panelevel.DbDatasources, "DB Datasources"},
                {Panelevel.Userdatasources, "Userdatasources"},
                {Panelevel.DataTables, "DataTables"},
                {Panelevel.ChooseFromLists, "Choose From Lists"},
            };

            // Creates one folder per dictionary entry under Folder.Prefix. The FolderX properties
            // later find each folder as Prefix + "_" + pane level, for example "BOY_F1_5" for
            // DataTables.
            Folders.AddRangeEx(Folder.Prefix, folders, 770, 425, 5, 45);

            // The three select labels share coordinates (10, 80). This works because each sits on
            // a different pane and only one pane is shown at a time.
            staticDbDatasouceSelect.Move(10, 80);
            comboboxDatasource.PlaceRightTo(staticDbDatasouceSelect);

            staticMatrixSelect.Move(10, 80);
            comboboxMatrix.PlaceRightTo(staticMatrixSelect);

            staticDataTableSelect.Move(10, 80);
            comboboxDataTable.PlaceRightTo(staticDataTableSelect);

            // The Info and Items grids start at y 80 on panes that have no combo box. The value
            // grids further down start at y 95, below their combo row.
            B1Grid gridInfo = Grids.AddToPane(Panelevel.Info, Grid.Info, dataTableInfo, 750, 385, BoMatrixSelect.ms_None);
            gridInfo.Move(10, 80);
            B1GridColumn columnInfoName = gridInfo.Columns[DataTable.Info.Columns.Name];
            columnInfoName.Editable = false;
            columnInfoName.TitleObject.Caption = "Name";
            B1GridColumn columnInfoValue = gridInfo.Columns[DataTable.Info.Columns.Value];
            // TextStyle 1 is applied to the Value column of the Info grid and the Userdatasources
            // grid, and to no other column.
            columnInfoValue.TextStyle = 1;
            columnInfoValue.TitleObject.Caption = "Value";
            columnInfoValue.Editable = false;

            B1Grid gridItems = Grids.AddToPane(Panelevel.Items, Grid.Items, dataTableItems, 750, 385, BoMatrixSelect.ms_None);
            gridItems.Move(10, 80);
            B1GridColumn columnItemsUid = gridItems.Columns[DataTable.Items.Columns.UniqueId];
            columnItemsUid.Editable = false;
            columnItemsUid.TitleObject.Caption = "Item Uid";

            B1GridColumn columnItemsUidName = gridItems.Columns[DataTable.Items.Columns.UniqueIdName];
            columnItemsUidName.Editable = false;
            columnItemsUidName.TitleObject.Caption = "Item Uid Name";

            B1GridColumn columnItemsType = gridItems.Columns[DataTable.Items.Columns.Type];
            columnItemsType.TitleObject.Caption = "Type";
            columnItemsType.Editable = false;

            B1GridColumn columnItemsLeft = gridItems.Columns[DataTable.Items.Columns.Left];
            columnItemsLeft.TitleObject.Caption = "Left";
            columnItemsLeft.Editable = false;
            columnItemsLeft.Width = 40;

            B1GridColumn columnItemsTop = gridItems.Columns[DataTable.Items.Columns.Top];
            columnItemsTop.TitleObject.Caption = "Top";
            columnItemsTop.Editable = false;
            columnItemsTop.Width = 40;

            B1GridColumn columnItemsWidht = gridItems.Columns[DataTable.Items.Columns.Width];
            columnItemsWidht.TitleObject.Caption = "Width";
            columnItemsWidht.Editable = false;
            columnItemsWidht.Width = 40;

            B1GridColumn columnItemsHeight = gridItems.Columns[DataTable.Items.Columns.Height];
            columnItemsHeight.TitleObject.Caption = "Height";
            columnItemsHeight.Editable = false;
            columnItemsHeight.Width = 40;

            B1GridColumn columnItemsDescription = gridItems.Columns[DataTable.Items.Columns.Description];
            columnItemsDescription.TitleObject.Caption = "Description";
            columnItemsDescription.Editable = false;
            columnItemsDescription.Width = 100;

            B1GridColumn columnItemsDatasource = gridItems.Columns[DataTable.Items.Columns.Datasource];
            columnItemsDatasource.TitleObject.Caption = "Datasource";
            columnItemsDatasource.Editable = false;
            columnItemsDatasource.Width = 40;

            B1GridColumn columnItemsValue = gridItems.Columns[DataTable.Items.Columns.Value];
            columnItemsValue.TitleObject.Caption = "Value";
            columnItemsValue.Editable = false;
            columnItemsValue.Width = 40;

            // This grid is 365 high rather than 385, leaving room below it for the compare label,
            // combo box and button placed further down.
            B1Grid gridUserdatasources = Grids.AddToPane(Panelevel.Userdatasources, Grid.Userdatasources, dataTableUserdatasources, 750, 365, BoMatrixSelect.ms_Auto);
            gridUserdatasources.Move(10, 80);
            B1GridColumn columnUserdatasourceUid = gridUserdatasources.Columns[DataTable.Userdatasources.Columns.UniqueId];
            columnUserdatasourceUid.Editable = false;
            columnUserdatasourceUid.TitleObject.Caption = "Uid";

            B1GridColumn columnUserdatasourceType = gridUserdatasources.Columns[DataTable.Userdatasources.Columns.Type];
            columnUserdatasourceType.TitleObject.Caption = "Type";
            columnUserdatasourceType.Editable = false;

            B1GridColumn columnUserdatasourceValue = gridUserdatasources.Columns[DataTable.Userdatasources.Columns.Value];
            columnUserdatasourceValue.Editable = false;
            columnUserdatasourceValue.TitleObject.Caption = "Value";
            columnUserdatasourceValue.TextStyle = 1;

            B1Grid gridChooseFromLists = Grids.AddToPane(Panelevel.ChooseFromLists, Grid.ChooseFromLists, dataTableChooseFromLists, 750, 385, BoMatrixSelect.ms_Auto);
            gridChooseFromLists.Move(10, 80);
            
            B1GridColumn columnCFLUid = gridChooseFromLists.Columns[DataTable.ChooseFromLists.Columns.UniqueId];
            columnCFLUid.Editable = false;
            columnCFLUid.TitleObject.Caption = "Uid";

            B1GridColumn columnCFLType = gridChooseFromLists.Columns[DataTable.ChooseFromLists.Columns.Type];
            columnCFLType.Editable = false;
            columnCFLType.TitleObject.Caption = "Type";

            B1GridColumn columnCFLIsSystem = gridChooseFromLists.Columns[DataTable.ChooseFromLists.Columns.IsSystem];
            columnCFLIsSystem.Editable = false;
            columnCFLIsSystem.TitleObject.Caption = "Is System";

            B1GridColumn columnCFLCondition = gridChooseFromLists.Columns[DataTable.ChooseFromLists.Columns.Condition];
            columnCFLCondition.Editable = false;
            columnCFLCondition.TitleObject.Caption = "Condition";

            B1GridColumn columnCFLOpenedBy = gridChooseFromLists.Columns[DataTable.ChooseFromLists.Columns.OpenedBy];
            columnCFLOpenedBy.Editable = false;
            columnCFLOpenedBy.TitleObject.Caption = "Opened by";

            // Value grids for the three on-demand panes, each bound to a table that is still
            // column-less at this point.
            Grids.AddToPane(Panelevel.DbDatasources, Grid.DbDataSourceValue, dataTableDbDatasources, 750, 365, BoMatrixSelect.ms_Auto).Move(10, 95);
            Grids.AddToPane(Panelevel.Matrixes, Grid.MatrixValue, dataTableMatrixes, 750, 365, BoMatrixSelect.ms_Auto).Move(10, 95);
            Grids.AddToPane(Panelevel.DataTables, Grid.DataTableValue, dataTableDataTables, 750, 365, BoMatrixSelect.ms_Auto).Move(10, 95);

            // The compare controls are placed below the user data sources grid. That is why this
            // block runs after the grid exists.
            staticUserdatasourceSelect.PlaceBelow(gridUserdatasources);
            comboboxUserdatasources.PlaceRightTo(staticUserdatasourceSelect);
            staticUserdatasourceSelect.LinkTo(comboboxUserdatasources);

            buttonNavigateUserdatasourceCompare.PlaceRightTo(comboboxUserdatasources, 1);

            // The line search items are created by the controller. They are bound to user data
            // source LineSearch, with Grid.Info given as the grid at design time.
            LineSearchFields lineSearchFields = new LineSearchFields(StaticText.LineSearch, EditText.LineSearch, Button.LineSearch, Userdatasource.LineSearch, Grid.Info, 100, 150);
            _lineSearchController.DesignLineSearch(this, lineSearchFields);
            StaticTextLineSearch.Move(6, -35);
            EditTextLineSearch.Move(6, -35);
            ButtonLineSearch.Move(6, -35);
            ButtonLineSearch.Width = 60;

            // Runs only when the layout was built in code, after every item above exists.
            SaveToXML();
        }
        #endregion

        #region LineSearch
        /// <summary>
        /// Created in the constructor before DesignForm runs, because DesignForm calls
        /// DesignLineSearch on it.
        /// </summary>
        private readonly LineSearchController _lineSearchController;
        private SBO.UI.FormItems.B1StaticText StaticTextLineSearch
        {
            get { return StaticTexts[StaticText.LineSearch]; }
        }
        private SBO.UI.FormItems.B1EditText EditTextLineSearch
        {
            get { return EditTexts[EditText.LineSearch]; }
        }
        private SBO.UI.FormItems.B1Button ButtonLineSearch
        {
            get { return Buttons[Button.LineSearch]; }
        }
        #endregion

        /// <summary>
        /// Private. Instances are created only through OpenForm. The active form's UID becomes the
        /// initial selection of the form picker.
        /// </summary>
        private FormSpyForm(SBO.UI.B1Form activeForm)
            : base("Form Spy", BoFormBorderStyle.fbs_Fixed, 800, 530)
        {
            // Must be assigned before DesignForm, which uses it.
            _lineSearchController = new LineSearchController();
            // ReSharper disable once ArrangeThisQualifier
            this.DesignForm();

            // Freeze keeps the form from repainting while valid values, anchors and sizes change.
            // It is released when the using block ends.
            using (Freeze())
            {
                ComboboxDbDatasources.ExpandType = BoExpandType.et_ValueDescription;
                ComboboxMatrixes.ExpandType = BoExpandType.et_ValueDescription;
                ComboboxDataTables.ExpandType = BoExpandType.et_ValueDescription;

                // The same dictionary of open forms fills both pickers, so the compare picker
                // always offers the same forms as the main picker.
                Dictionary<string, string> validValues = GetOpenFormsAsValidValues();
                ComboboxForms.SetValidValues(validValues, true);
                ComboboxForms.ExpandType = BoExpandType.et_ValueDescription;
                ComboboxUserdatasourceCompareTo.SetValidValues(validValues, true);
                ComboboxUserdatasourceCompareTo.ExpandType = BoExpandType.et_ValueDescription;
                

                // Selects the form the spy was opened from.
                ComboboxForms.SelectByValue(activeForm.UniqueID);

                // Anchors record how each control moves with the window edges. Top-anchored
                // pickers stretch sideways, while the compare picker is bottom-anchored because it
                // sits below its grid.
                B1Anchors.Add(ComboboxForms, B1AnchorStyles.Top | B1AnchorStyles.Left | B1AnchorStyles.Right);
                B1Anchors.Add(ComboboxMatrixes, B1AnchorStyles.Top | B1AnchorStyles.Left | B1AnchorStyles.Right);
                B1Anchors.Add(ComboboxDataTables, B1AnchorStyles.Top | B1AnchorStyles.Left | B1AnchorStyles.Right);
                B1Anchors.Add(ComboboxDbDatasources, B1AnchorStyles.Top | B1AnchorStyles.Left | B1AnchorStyles.Right);
                B1Anchors.Add(ComboboxUserdatasourceCompareTo, B1AnchorStyles.Bottom | B1AnchorStyles.Left | B1AnchorStyles.Right);
                B1Anchors.Add(Buttons[Button.Refresh], B1AnchorStyles.Top | B1AnchorStyles.Right);
                B1Anchors.Add(Buttons[Button.TargetForm], B1AnchorStyles.Top | B1AnchorStyles.Right);
                B1Anchors.Add(Rectangles[Folder.Prefix], B1AnchorStyles.Top | B1AnchorStyles.Bottom | B1AnchorStyles.Left | B1AnchorStyles.Right);

                // Applies the anchors once for the current size.
                B1Anchors.Resize();

                // Opens the Info pane, so the window starts on the first folder.
                Folders[Folder.Prefix + "_" + Panelevel.Info].Click();
            }
        }

        /// <summary>
        /// The base handler runs first, then the folder switch. After that the else-if chain
        /// handles at most one action per event, because combo selections and presses carry
        /// different item UIDs.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            //Folder handling
            base.EventItem(pVal);
            pVal.HandleFolderPaneSwitch(this, "BOY_F1");
            // Event handling
            if (pVal.IsItemPressed(Button.Refresh))
            {
                // Refresh rebuilds the form lists but leaves the overview panes as they are.
                RefreshForms();
            }
            else if(pVal.IsComboSelect(Combobox.Forms))
            {
                // Selecting a form rebuilds all overview panes and the three drop-downs of parts.
                DisplayFormInfo(ComboboxForms.SelectedValue);
            }
            else if (pVal.IsComboSelect(Combobox.DbDatasources))
            {
                // The pane handlers always read the main picker's current value. They go to the
                // form chosen there, not to one remembered from an earlier selection.
                DisplayDbDatasourcesValues(ComboboxForms.SelectedValue, ComboboxDbDatasources.SelectedValue);
            }
            else if (pVal.IsComboSelect(Combobox.DataTables))
            {
                DisplayDataTableValues(ComboboxForms.SelectedValue, ComboboxDataTables.SelectedValue);
            }
            else if (pVal.IsComboSelect(Combobox.Matrixes))
            {
                DisplayMatrixValues(ComboboxForms.SelectedValue, ComboboxMatrixes.SelectedValue);
            }
            else if (pVal.IsComboSelect(Combobox.UserdatasourcesCompareTo))
            {
                // Compares the main form with the form chosen in the compare picker. When both are
                // the same form, CompareUserDatasources reports an error.
                CompareUserDatasources(ComboboxForms.SelectedValue, ComboboxUserdatasourceCompareTo.SelectedValue);
            }
            else if(pVal.IsItemPressed(Button.TargetForm))
            {
                LocateForm(ComboboxForms.SelectedValue);
            }
            else if (pVal.IsItemPressed(Button.TargetFormUserdatasourceCompare))
            {
                LocateForm(ComboboxUserdatasourceCompareTo.SelectedValue);
            }
            else if (pVal.IsFormResized(this))
            {
                // Resize events are also registered in the B1Form attribute, so the column widths
                // follow the window size.
                ResizeColumns();
            }
            else if (pVal.IsItemPressed(Button.LineSearch))
            {
                // A null result means the current pane has no searchable grid, and then nothing
                // happens.
                LineSearchParameters parameters = GetlineSearchParameter();
                if (parameters != null)
                {
                    _lineSearchController.DoLineSearch(this, parameters, LineSearchSelectionType.RowSelection);
                }
            }
        }

        #region LineSearch handling
        /// <summary>
        /// Maps the current pane level to the grid to search, that grid's column UIDs, and the
        /// shared search field. The Info pane has no case and falls to default, so no search runs
        /// there either.
        /// </summary>
        private LineSearchParameters GetlineSearchParameter()
        {
            switch (PaneLevel)
            {
                case Panelevel.Items:
                    // The items grid is collapsed on its Type column by DisplayItems, so it is
                    // refused here with a warning.
                    Notification.StatusbarWarning("Linesearch is not supported on items grid due to not working with collapsed level");
                    return null;
                case Panelevel.Matrixes:
                    // Columns are read when the search is started, because the value grids get new
                    // columns with every selection.
                    return new LineSearchParameters(Grid.MatrixValue, EditText.LineSearch, "RowsHeader", GetColumnUids(GridMatrixesValue));
                case Panelevel.DbDatasources:
                    return new LineSearchParameters(Grid.DbDataSourceValue, EditText.LineSearch, "RowsHeader", GetColumnUids(GridDbDatasourcesValue));
                case Panelevel.DataTables:
                    return new LineSearchParameters(Grid.DataTableValue, EditText.LineSearch, "RowsHeader", GetColumnUids(GridDataTablesValue));
                case Panelevel.Userdatasources:
                    return new LineSearchParameters(Grid.Userdatasources, EditText.LineSearch, "RowsHeader", GetColumnUids(GridUserdatasources));
                case Panelevel.ChooseFromLists:
                    return new LineSearchParameters(Grid.ChooseFromLists, EditText.LineSearch, "RowsHeader", GetColumnUids(GridChooseFromLists));
                default:
                    return null;
            }

        }

        /// <summary>
        /// Collects the column UIDs in display order. A null grid or null column collection gives
        /// an empty list rather than an exception.
        /// </summary>
        private List<string> GetColumnUids(SBO.UI.FormItems.B1Grid grid)
        {
            List<string> result = new List<string>();
            GridColumnCollection columns = grid?.Columns;
            if (columns != null)
            {
                for (int i = 0; i < columns.Count; i++)
                {
                    result.Add(columns[i].UniqueID);
                }
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Auto-sizes only the grids that have columns. The value grids have none until a value has
        /// been chosen on their pane.
        /// </summary>
        private void ResizeColumns()
        {
            if (GridMatrixesValue.Columns.Count > 0)
            { GridMatrixesValue.AutoResizeColumns(); }

            if (GridDbDatasourcesValue.Columns.Count > 0)
            { GridDbDatasourcesValue.AutoResizeColumns(); }

            if (GridDataTablesValue.Columns.Count > 0)
            { GridDataTablesValue.AutoResizeColumns(); }

            if (GridChooseFromLists.Columns.Count > 0)
            { GridChooseFromLists.AutoResizeColumns(); }

            if (GridItems.Columns.Count > 0)
            { GridItems.AutoResizeColumns(); }

            if (GridInfo.Columns.Count > 0)
            { GridInfo.AutoResizeColumns(); }
        }

        /// <summary>
        /// Merges the user data sources of two forms into one row per Uid plus Type key. Form 1
        /// rows start with form 2 value "&lt;null&gt;". Each form 2 row either fills Form2Value on
        /// a matching key or adds a row whose form 1 value is "&lt;null&gt;". Example: form 1 has
        /// A/"x" and B/"y", form 2 has B/"z" and C/"w" (all of the same type). The result is A
        /// "x"/"&lt;null&gt;", B "y"/"z", C "&lt;null&gt;"/"w", ordered by Uid.
        /// </summary>
        private void CompareUserDatasources(string form1Uid, string form2Uid)
        {
            // Plain string equality of the two UIDs.
            if (form1Uid == form2Uid)
            {
                Notification.StatusbarError("Can't compare to itself");
                return;
            }

            B1Form form1 = B1Form.GetForm(form1Uid);
            B1Form form2 = B1Form.GetForm(form2Uid);

            List<UserDatasourceInfo> form1Infos = GetUserdatasourceInfo(form1);
            List<UserDatasourceInfo> form2Infos = GetUserdatasourceInfo(form2);

            Dictionary<string, UserDatasoureCompareObject> combineInfoObjects = new Dictionary<string, UserDatasoureCompareObject>();

            foreach (UserDatasourceInfo form1Info in form1Infos)
            {
                // The key joins Uid and Type with "_". The same Uid with a different type or
                // length therefore gives two separate rows.
                string key = form1Info.Uid + "_" + form1Info.Type;
                // When a key repeats inside form 1, the first value is kept.
                if (!combineInfoObjects.ContainsKey(key))
                {
                    UserDatasoureCompareObject combine = new UserDatasoureCompareObject(form1Info.Uid, form1Info.Type, form1Info.Value, "<null>");
                    combineInfoObjects.Add(key, combine);
                }
            }

            foreach (UserDatasourceInfo form2Info in form2Infos)
            {
                string key = form2Info.Uid + "_" + form2Info.Type;
                if (!combineInfoObjects.ContainsKey(key))
                {
                    UserDatasoureCompareObject combine = new UserDatasoureCompareObject(form2Info.Uid, form2Info.Type, "<null>", form2Info.Value);
                    combineInfoObjects.Add(key, combine);
                }
                else
                {
                    // When a key repeats inside form 2, the later value overwrites the earlier
                    // one.
                    combineInfoObjects[key].Form2Value = form2Info.Value;
                }
            }

            // The descriptions use the same "Title (UID)" layout as the form pickers.
            string form1Desc = form1.Title + " (" + form1.UniqueID + ")";
            string form2Desc = form2.Title + " (" + form2.UniqueID + ")";

            // Results are passed sorted by Uid. Rows with the same Uid keep their order from the
            // dictionary.
            FormSpyUserdatasourceComparerForm.OpenForm(form1Desc, form2Desc, combineInfoObjects.Values.OrderBy(x => x.Uid).ToList());
        }

        /// <summary>
        /// One row of the comparison result. Form2Value has an internal setter so that
        /// CompareUserDatasources can fill it after the row was created from form 1.
        /// </summary>
        public class UserDatasoureCompareObject
        {
            public string Uid { get; }

            public string Type { get; private set; }

            public string Form1Value { get; private set; }

            public string Form2Value { get; internal set; }

            public UserDatasoureCompareObject(string uid, string type, string form1Value, string form2Value)
            {
                Uid = uid;
                Type = type;
                Form1Value = form1Value;
                Form2Value = form2Value;
            }
        }

        /// <summary>
        /// Copies every visible row of one matrix of the inspected form into the matrix value
        /// table. It adds one text column per matrix column, then writes cell values row by row.
        /// The data table is cleared first, because its column set depends on the matrix chosen.
        /// </summary>
        private void DisplayMatrixValues(string formUid, string matrixUid)
        {
            using (Freeze())
            {
                B1Form eventForm;
                // The form may have closed since the picker was filled. In that case the user is
                // told to refresh, and nothing is cleared.
                if (!B1Form.IsFormOpen(formUid, false, out eventForm))
                {
                    Notification.StatusbarError("This form is no longer open. Please refresh");
                    return;
                }

                DataTableMatrixesValue.Clear();

                B1Matrix matrix = eventForm.Matrixes[matrixUid];
                MatrixColumnCollection columns = matrix.Columns;

                List<string> columnUids = new List<string>();

                DataColumns rsColumns = DataTableMatrixesValue.Columns;
                int columnCount = columns.Count;
                GridColumnCollection gridColumns = GridMatrixesValue.Columns;

                // Progress is shown every tenth column, at j = 0, 10, 20 and so on, and the
                // message is cleared after the loop.
                for (int j = 0; j < columnCount; j++)
                {
                    if (j % 10 == 0)
                    {
                        Notification.StatusbarWarning("Adding columns ({0}/{1})", j, columnCount);
                    }
                    B1Column col = columns[j];
                    string uid = col.UniqueID;

                    columnUids.Add(uid);

                    // Every column is added as text, whatever the matrix column holds, because
                    // values are copied as strings.
                    rsColumns.Add(uid, BoFieldsType.ft_Text);

                    // The grid is bound to this data table, so the column just added already
                    // exists in the grid and can get a caption. The caption joins the matrix title
                    // and UID, for example "Qty (C_5)".
                    gridColumns[uid].TitleObject.Caption = col.TitleObject.Caption + " (" + col.UniqueID + ")";
                }

                Notification.StatusbarClear();

                // Adds all rows in one call before filling them, so the SetValue calls below only
                // write into existing rows.
                DataTableMatrixesValue.Rows.Add(matrix.VisualRowCount);

                RowHeaders rowHeaders = GridMatrixesValue.RowHeaders;
                int rowCounter = 0;

                int matrixRowCount = matrix.VisualRowCount;
                // Matrix rows are read from 1 to VisualRowCount, while table rows start at 0, so
                // matrix row j lands in table row j - 1 through rowCounter.
                for (int j = 1; j <= matrixRowCount; j++)
                {
                    if (j % 10 == 0)
                    {
                        Notification.StatusbarWarning("Adding rows ({0}/{1})", j, matrixRowCount);
                    }
                    foreach (string columnUid in columnUids)
                    {
                        // Reads each cell through the column UID, giving the string form of the
                        // cell in row j.
                        string value = matrix.Columns[columnUid].GetValueAsString(j);
                        if (!string.IsNullOrEmpty(value))
                        {
                            //Only Set Value if it is important to speed up
                            DataTableMatrixesValue.SetValue(columnUid, rowCounter, value);
                        }
                    }

                    // The row header shows rowCounter + 1, which equals the matrix row number j.
                    rowHeaders.SetText(rowCounter, (rowCounter + 1).ToString(CultureInfo.CurrentCulture));
                    rowCounter++;
                }

                // Disabling the grid makes the copied values read-only.
                GridMatrixesValue.Enabled = false;
                GridMatrixesValue.RowHeaders.TitleObject.Caption = "#";

                GridMatrixesValue.AutoResizeColumns();

                Notification.StatusbarClear();
            }
        }

        /// <summary>
        /// Recreates the validvalues as well as holding the control at the same location
        /// </summary>
        private void RefreshForms()
        {
            // Left and Top are saved before the valid values are rebuilt and set back afterwards,
            // so the window keeps its place on screen.
            int top = Top;
            int left = Left;
            string selectedValue = ComboboxForms.SelectedValue;

            Dictionary<string, string> validvalues = GetOpenFormsAsValidValues();
            ComboboxForms.SetValidValues(validvalues, true);
            ComboboxUserdatasourceCompareTo.SetValidValues(validvalues, true);

            // The previous selection is set again only if that form is still open.
            if (B1Form.IsFormOpen(selectedValue, false))
            {
                ComboboxForms.SelectByValue(selectedValue);
            }

            // Clears the three value tables, since their content belonged to the earlier
            // selection. The overview panes are not rebuilt here.
            DataTableDbDatasourcesValue.Clear();
            DataTableMatrixesValue.Clear();
            DataTableDataTablesValue.Clear();

            Left = left;
            Top = top;
        }

        /// <summary>
        /// Shows the contents of one DB data source of the inspected form. With exactly one record,
        /// it lists one field per row in Name/Value columns. With any other size, it builds one
        /// column per field, with the field's own type and size, and one row per record. A size of
        /// 0 takes the second path and gives columns with no rows.
        /// </summary>
        private void DisplayDbDatasourcesValues(string formUid, string tableName)
        {
            using (Freeze())
            {
                B1Form eventForm;
                if (!B1Form.IsFormOpen(formUid, false, out eventForm))
                {
                    Notification.StatusbarError("This form is no longer open. Please refresh");
                    return;
                }

                DataTableDbDatasourcesValue.Clear();

                B1DBDatasource dbDS = eventForm.DBDatasources[tableName];

                RowHeaders rowHeaders = GridDbDatasourcesValue.RowHeaders;

                // Single-record layout. Fields are shown vertically, since one record spread over
                // many columns is hard to read.
                if (dbDS.Size == 1)
                {
                    //Repeat for columns:
                    const string colUid = "Column";
                    const string colValue = "Value";

                    Fields fields = dbDS.Fields;

                    DataColumns rsColumns = DataTableDbDatasourcesValue.Columns;
                    rsColumns.Add(colUid, BoFieldsType.ft_AlphaNumeric);
                    rsColumns.Add(colValue, BoFieldsType.ft_Text);

                    int fieldCount = fields.Count;
                    // Reserves one header row per record plus one row per field. For example, Size
                    // 1 and 3 fields gives 4 rows: row 0 gets header "Row 0", and rows 1 to 3 get
                    // headers "0", "1" and "2".
                    DataTableDbDatasourcesValue.Rows.Add((fieldCount + 1) * dbDS.Size);

                    int rowCounter = 0;
                    // Runs exactly once in this branch, since Size is 1.
                    for (int i = 0; i < dbDS.Size; i++)
                    {
                        rowHeaders.SetText(rowCounter, "Row " + i);
                        rowCounter++;
                        for (int j = 0; j < fieldCount; j++)
                        {
                            Field field = fields.Item(j);
                            string fieldName = field.Name;
                            string fieldValue = dbDS.GetValueAsString(fieldName, i);

                            DataTableDbDatasourcesValue.SetValue(colUid, rowCounter, fieldName);
                            DataTableDbDatasourcesValue.SetValue(colValue, rowCounter, fieldValue);
                            // The header of a field row shows the field's 0-based index, not the
                            // table row.
                            rowHeaders.SetText(rowCounter, j.ToString(CultureInfo.CurrentCulture));
                            rowCounter++;
                        }
                    }
                    GridDbDatasourcesValue.Enabled = false;
                    GridDbDatasourcesValue.RowHeaders.TitleObject.Caption = "#";
                    GridDbDatasourcesValue.AutoResizeColumns();
                    // Sets the row header width and then takes 30 off the second grid column. This
                    // runs after AutoResizeColumns, so the change is not overridden by it.
                    rowHeaders.Width = 50;
                    GridDbDatasourcesValue.Columns[1].Width -= 30;
                }
                else
                {
                    Fields fields = dbDS.Fields;

                    List<string> fieldNames = new List<string>();
                    DataColumns rsColumns = DataTableDbDatasourcesValue.Columns;
                    for (int j = 0; j < fields.Count; j++)
                    {
                        Field field = fields.Item(j);
                        string fieldName = field.Name;
                        fieldNames.Add(fieldName);

                        // Columns copy each field's type and size, so values keep their type
                        // rather than becoming text as in the single-record branch.
                        rsColumns.Add(fieldName, field.Type, field.Size);
                    }

                    DataTableDbDatasourcesValue.Rows.Add(dbDS.Size);

                    int rowCounter = 0;
                    for (int i = 0; i < dbDS.Size; i++)
                    {
                        foreach (string fieldName in fieldNames)
                        {
                            //Cant use direct columns, due to bodatasource will throw error regardless if it is ready or not.
                            string value = dbDS.GetValueAsString(fieldName, rowCounter);
                            // Empty values are skipped and the cell keeps its default.
                            if (!string.IsNullOrEmpty(value))
                            {
                                DataTableDbDatasourcesValue.SetValue(fieldName, rowCounter, value);
                            }
                        }

                        // In this branch the row headers show the 0-based record index.
                        rowHeaders.SetText(rowCounter, rowCounter.ToString(CultureInfo.CurrentCulture));
                        rowCounter++;
                    }
                    GridDbDatasourcesValue.Enabled = false;
                    GridDbDatasourcesValue.RowHeaders.TitleObject.Caption = "#";
                    GridDbDatasourcesValue.AutoResizeColumns();
                }

            }
        }

        /// <summary>
        /// Copies a data table of the inspected form by serializing it to XML with dxs_All, which
        /// carries columns and rows, and loading that XML into this form's table. Clearing first
        /// removes the columns from the previous selection.
        /// </summary>
        private void DisplayDataTableValues(string formUid, string dataTableUid)
        {
            using (Freeze())
            {
                B1Form eventForm;
                if (!B1Form.IsFormOpen(formUid, false, out eventForm))
                {
                    Notification.StatusbarError("This form is no longer open. Please refresh");
                    return;
                }

                DataTableDataTablesValue.Clear();

                string xml = eventForm.DataTables[dataTableUid].SerializeAsXml(BoDataTableXmlSelect.dxs_All);

                DataTableDataTablesValue.LoadSerializedXml(BoDataTableXmlSelect.dxs_All, xml);

                GridDataTablesValue.Enabled = false;
                GridDataTablesValue.AutoResizeColumns();
            }
        }

        /// <summary>
        /// Rebuilds every overview pane for the chosen form in a fixed order, with a status message
        /// per step. DisplayItems also fills the matrix drop-down, because it gathers the matrixes
        /// while scanning the items.
        /// </summary>
        private void DisplayFormInfo(string formUid)
        {
            using (Freeze())
            {
                B1Form form;
                if (!B1Form.IsFormOpen(formUid, false, out form))
                {
                    Notification.StatusbarError("This form is no longer open. Please refresh");
                    return;
                }
                Notification.StatusbarWarning("1/6: Collecting basic info...");
                DisplayInfo(form);

                Notification.StatusbarWarning("2/6: Collecting Item info...");
                DisplayItems(form);

                Notification.StatusbarWarning("3/6: Collecting DB Datasource info...");
                DisplayDbDatasources(form);

                Notification.StatusbarWarning("4/6: Collecting Userdatasoure info...");
                DisplayUserdatasources(form);

                Notification.StatusbarWarning("5/6: Collecting Choose From List info...");
                DisplayChooseFromList(form);

                Notification.StatusbarWarning("6/6: Collecting DataTable info...");
                DisplayDataTables(form);

                Notification.StatusbarClear();
            }
        }

        /// <summary>
        /// Lists the inspected form's data tables in the DataTables drop-down as "UID (n rows - m
        /// columns)" and shows their count in the folder caption.
        /// </summary>
        private void DisplayDataTables(B1Form eventForm)
        {
            Dictionary<string, string> dropDown = new Dictionary<string, string>();

            for (int j = 0; j < eventForm.DataTables.Count; j++)
            {
                B1DataTable dt = eventForm.DataTables[j];
                string key = dt.UniqueId;
                dropDown.Add(key, string.Format("{0} ({1} rows - {2} columns)", key, dt.Rows.Count, dt.Columns.Count));
            }
            FolderDataTables.Caption = string.Format("DataTables ({0})", dropDown.Count);
            ComboboxDataTables.SetValidValues(dropDown, true);
        }

        private SBO.UI.FormItems.B1Folder FolderDataTables
        {
            get{ return Folders[Folder.Prefix + "_" + Panelevel.DataTables]; }
        }

        /// <summary>
        /// Reads the choose-from-list UID of an edit text and returns null if the read throws, so
        /// scanning goes on past items that do not support it. The attribute keeps the debugger
        /// from stepping into this method.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private string SafeGetChooseFromListUid(SBO.UI.FormItems.B1EditText editText)
        {
            try
            {
                // ReSharper disable once PossibleNullReferenceException
                return editText.InnerEditText.ChooseFromListUID;
            }
            catch (Exception)
            {
                //Some can't. And since we are unsure we really don't care.
            }

            return null;
        }

        /// <summary>
        /// The same as the edit text overload, but for buttons.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        private string SafeGetChooseFromListUid(SBO.UI.FormItems.B1Button button)
        {
            try
            {
                // ReSharper disable once PossibleNullReferenceException
                return button.InnerButton.ChooseFromListUID;
            }
            catch (Exception)
            {
                //Some can't. And since we are unsure we really don't care.
            }

            return null;
        }

        /// <summary>
        /// Fills the choose-from-list pane. It first scans buttons and edit texts to find which
        /// items use each list, then writes one row per list with its type, system flag, conditions
        /// as XML and the items that open it.
        /// </summary>
        private void DisplayChooseFromList(B1Form eventForm)
        {
            List<B1ChooseFormList> chooseFormLists = new List<B1ChooseFormList>();
            for (int j = 0; j < eventForm.ChooseFromLists.Count; j++)
            {
                chooseFormLists.Add(eventForm.ChooseFromLists[j]);
            }
            FolderChooseFromLists.Caption = string.Format("Choose From Lists ({0})", chooseFormLists.Count);

            Dictionary<string, string> usedBy = new Dictionary<string, string>();

            // Only buttons and edit texts are checked for a linked list. Other item types are
            // ignored by the switch.
            for (int j = 0; j < eventForm.Items.Count; j++)
            {
                B1Item item = eventForm.Items[j];
                BoFormItemTypes itemType = item.Type;
                switch (itemType)
                {
                    case BoFormItemTypes.it_BUTTON:
                        B1Button button = new B1Button(item.InnerItem, eventForm);
                        string chooseFromListUid = SafeGetChooseFromListUid(button);
                        if (!string.IsNullOrWhiteSpace(chooseFromListUid))
                        {
                            string existing;
                            // Users of one list are joined in item order with a prefix per kind.
                            // For example, button "1" followed by edit "5" on the same list gives
                            // "B:1, E:5".
                            if (usedBy.TryGetValue(chooseFromListUid, out existing))
                            {
                                usedBy[chooseFromListUid] += ", B:" + button.UniqueID;
                            }
                            else
                            {
                                usedBy.Add(chooseFromListUid, "B:" + button.UniqueID);
                            }
                        }
                        break;
                    case BoFormItemTypes.it_EDIT:
                        B1EditText editText = new B1EditText(item.InnerItem, eventForm);
                        chooseFromListUid = SafeGetChooseFromListUid(editText);
                        if (!string.IsNullOrWhiteSpace(chooseFromListUid))
                        {
                            string existing;
                            if (usedBy.TryGetValue(chooseFromListUid, out existing))
                            {
                                usedBy[chooseFromListUid] += ", E:" + editText.UniqueID;
                            }
                            else
                            {
                                usedBy.Add(chooseFromListUid, "E:" + editText.UniqueID);
                            }
                        }
                        break;
                }
            }


            B1DataTable chooseFormListTable = DataTableChooseFromLists;
            // Clears all rows and then adds exactly one per list, so rowCounter indexes match.
            chooseFormListTable.Rows.Clear();
            chooseFormListTable.Rows.Add(chooseFormLists.Count);
            int rowCounter = 0;
            foreach (B1ChooseFormList lst in chooseFormLists)
            {
                chooseFormListTable.SetValue(DataTable.ChooseFromLists.Columns.UniqueId, rowCounter, lst.UniqueID);
                string typeEx = lst.ObjectType;
                string objectName = GetObjectNameFromType(typeEx);
                string type = typeEx;

                // When the object type maps to a known name, the type column shows "Name (type)".
                // Otherwise it shows the raw type.
                if (objectName != typeEx)
                {
                    type = objectName + " (" + typeEx + ")";
                }
                chooseFormListTable.SetValue(DataTable.ChooseFromLists.Columns.Type, rowCounter, type);

                chooseFormListTable.SetValue(DataTable.ChooseFromLists.Columns.IsSystem, rowCounter, lst.IsSystem);
                chooseFormListTable.SetValue(DataTable.ChooseFromLists.Columns.Condition, rowCounter, lst.GetConditions().GetAsXml());
                string openedBy;
                // Lists no item opens get an empty Opened-by cell.
                usedBy.TryGetValue(lst.UniqueID, out openedBy);
                chooseFormListTable.SetValue(DataTable.ChooseFromLists.Columns.OpenedBy, rowCounter, openedBy ?? string.Empty);

                rowCounter++;
            }
            GridChooseFromLists.AutoResizeColumns();
        }

        private SBO.UI.FormItems.B1Folder FolderChooseFromLists
        {
            get { return Folders[Folder.Prefix + "_" + Panelevel.ChooseFromLists]; }
        }

        /// <summary>
        /// Writes one row per user data source of the inspected form and shows the count in the
        /// folder caption. It uses the same data as the comparison.
        /// </summary>
        private void DisplayUserdatasources(B1Form eventForm)
        {
            int rowCounter = 0;
            List<UserDatasourceInfo> userDatasources = GetUserdatasourceInfo(eventForm);
            DataTableUserdatasources.Rows.Clear();
            DataTableUserdatasources.Rows.Add(userDatasources.Count);
            foreach (UserDatasourceInfo userDatasource in userDatasources)
            {
                DataTableUserdatasources.SetValue(DataTable.Userdatasources.Columns.UniqueId, rowCounter, userDatasource.Uid);
                DataTableUserdatasources.SetValue(DataTable.Userdatasources.Columns.Type, rowCounter, userDatasource.Type);
                DataTableUserdatasources.SetValue(DataTable.Userdatasources.Columns.Value, rowCounter, userDatasource.Value);
                rowCounter++;
            }

            FolderUserdatasources.Caption = string.Format("Userdatasources ({0})", userDatasources.Count);
        }

        /// <summary>
        /// Reads every user data source as Uid, type text and string value. The type text joins
        /// data type and length, for example "dt_SHORT_TEXT (20)".
        /// </summary>
        private List<UserDatasourceInfo> GetUserdatasourceInfo(B1Form eventForm)
        {
            List<UserDatasourceInfo> returnValue = new List<UserDatasourceInfo>();
            for (int j = 0; j < eventForm.UserDatasources.Count; j++)
            {
                B1UserDatasource userDS = eventForm.UserDatasources[j];
                string uid = userDS.Uid;
                string type = userDS.DataType + " (" + userDS.Length + ")";
                string value = userDS.ValueAsString;

                returnValue.Add(new UserDatasourceInfo(uid, type, value));
            }
            return returnValue;
        }

        /// <summary>
        /// Read-only snapshot of one user data source. Display and comparison both consume it.
        /// </summary>
        internal class UserDatasourceInfo
        {
            public string Uid { get; }

            public string Type { get; }

            public string Value { get; }

            public UserDatasourceInfo(string uid, string type, string value)
            {
                Uid = uid;
                Type = type;
                Value = value;
            }
        }

        private SBO.UI.FormItems.B1Folder FolderUserdatasources
        {
            get { return Folders[Folder.Prefix + "_" + Panelevel.Userdatasources]; }
        }

        /// <summary>
        /// Fills the items pane with one row per item: UID, field name, type, position, size, a
        /// description, the bound data source and the current value. Matrix items are also gathered
        /// to fill the matrix drop-down at the end.
        /// </summary>
        private void DisplayItems(B1Form eventForm)
        {
            List<Item> items = new List<Item>();
            List<B1Matrix> matrixes = new List<B1Matrix>();
            for (int j = 0; j < eventForm.Items.Count; j++)
            {
                Item item = eventForm.Items[j];
                if (item.Type == BoFormItemTypes.it_MATRIX)
                {
                    matrixes.Add(new B1Matrix(item.InnerItem, eventForm));
                }

                items.Add(item);
            }


            // Groups the items by the UID they link to. FindLinkFromDescription can then find the
            // items that link to a given item.
            ILookup<string, Item> linkTooLookup = items.ToLookup(i => i.InnerItem.LinkTo);

            // Form type information for the inspected form's type. It may be null, and then no
            // field names are written.
            TypeExInfo typeExInfo = FormInfoController.GetFormInfos(eventForm.TypeEx);

            B1DataTable itemTable = DataTableItems;
            itemTable.Rows.Clear();
            itemTable.Rows.Add(items.Count);
            int rowCounter = 0;
            foreach (Item item in items)
            {
                BoFormItemTypes type = item.Type;
                string desc = "";
                string dataBionding = "";
                string value = "";
                DataBind dataBind = null;
                // Each case wraps the raw item in its typed wrapper to read what that type offers.
                // ActiveX, extended edit and matrix items leave every field empty, while types not
                // listed get "?" as their description.
                switch (type)
                {
                    case BoFormItemTypes.it_BUTTON:
                        B1Button button = new B1Button(item.InnerItem, eventForm);
                        // Buttons with an empty or blank caption fall back to their description.
                        desc = (string.IsNullOrWhiteSpace(button.Caption))
                            ? button.Description
                            : button.Caption;
                        break;
                    case BoFormItemTypes.it_STATIC:
                        B1StaticText label = new B1StaticText(item.InnerItem, eventForm);
                        desc = label.Caption;
                        break;
                    case BoFormItemTypes.it_EDIT:
                        B1EditText editText = new B1EditText(item.InnerItem, eventForm);
                        desc = editText.Description;

                        // An edit text without a description takes one from the items linked to
                        // it. The same applies to combo boxes.
                        if (string.IsNullOrWhiteSpace(desc))
                        {
                            desc = FindLinkFromDescription(eventForm, linkTooLookup, item);
                        }
                        dataBind = editText.InnerEditText.DataBind;
                        value = editText.Value;
                        break;
                    case BoFormItemTypes.it_FOLDER:
                        B1Folder folder = new B1Folder(item.InnerItem, eventForm);
                        desc = folder.Caption;
                        dataBind = folder.InnerFolder.DataBind;
                        break;
                    case BoFormItemTypes.it_RECTANGLE:
                        desc = String.Format("Left: {0} - Top: {1} - Width: {2} - Height: {3}",
                           item.Left, item.Top, item.Width, item.Height);
                        break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        B1ComboBox cmb = new B1ComboBox(item.InnerItem, eventForm);
                        desc = cmb.Description;
                        if (string.IsNullOrWhiteSpace(desc))
                        {
                            desc = FindLinkFromDescription(eventForm, linkTooLookup, item);
                        }

                        dataBind = cmb.InnerComboBox.DataBind;

                        value = cmb.Value;
                        break;
                    case BoFormItemTypes.it_LINKED_BUTTON:
                        B1LinkedButton linkedButton = new B1LinkedButton(item.InnerItem, eventForm);
                        string linkedObjectType = linkedButton.LinkedObjectType;
                        string linkedName = GetObjectNameFromType(linkedObjectType);
                        desc = linkedObjectType + " > " + linkedName;
                        break;
                    case BoFormItemTypes.it_PICTURE:
                        B1PictureBox pictureBox = new B1PictureBox(item.InnerItem, eventForm);
                        dataBind = pictureBox.InnerPictureBox.DataBind;
                        break;
                    case BoFormItemTypes.it_CHECK_BOX:
                        B1CheckBox chk = new B1CheckBox(item.InnerItem, eventForm);
                        desc = chk.Caption;
                        dataBind = chk.InnerCheckBox.DataBind;
                        value = chk.Checked ? "Checked" : "Unchecked";
                        break;
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        B1OptionBtn optionButton = new B1OptionBtn(item.InnerItem, eventForm);
                        desc = optionButton.Caption;
                        dataBind = optionButton.InnerOptionBtn.DataBind;
                        value = optionButton.Selected ? "Selected" : "Unselected";
                        break;
                    case BoFormItemTypes.it_GRID:
                        B1Grid grid = new B1Grid(item.InnerItem, eventForm);
                        // A grid shows the UID of its data table in the datasource column. This is
                        // overwritten only if dataBind is set, which grids never do.
                        dataBionding = grid.DataTable.UniqueId;
                        break;
                    case BoFormItemTypes.it_PANE_COMBO_BOX:
                        B1PaneComboBox paneComboBox = new B1PaneComboBox(item.InnerItem, eventForm);
                        dataBind = paneComboBox.InnerPaneComboBox.DataBind;
                        break;
                    case BoFormItemTypes.it_BUTTON_COMBO:
                        B1ButtonCombobox buttonCombobox = new B1ButtonCombobox(item.InnerItem, eventForm);
                        desc = buttonCombobox.Caption;
                        dataBind = buttonCombobox.InnerButtonCombo.DataBind;
                        value = buttonCombobox.SelectedValue;
                        break;
                    case BoFormItemTypes.it_ACTIVE_X:
                    case BoFormItemTypes.it_EXTEDIT:
                    case BoFormItemTypes.it_MATRIX:
                        break;
                    default:
                        desc = "?";
                        break;
                }

                itemTable.SetValue(DataTable.Items.Columns.UniqueId, rowCounter, item.UniqueID);
                // Field names are written only for forms that are not system forms and that have
                // type information.
                if (typeExInfo != null && !eventForm.IsSystem)
                {
                    itemTable.SetValue(DataTable.Items.Columns.UniqueIdName, rowCounter, typeExInfo.GetFieldNames(item.UniqueID, type));
                }

                string technicalItemTypeDesc = type.ToString();

                itemTable.SetValue(DataTable.Items.Columns.Type, rowCounter, GetItemTypeDescription(technicalItemTypeDesc));
                itemTable.SetValue(DataTable.Items.Columns.Left, rowCounter, item.Left);
                itemTable.SetValue(DataTable.Items.Columns.Top, rowCounter, item.Top);
                itemTable.SetValue(DataTable.Items.Columns.Width, rowCounter, item.Width);
                itemTable.SetValue(DataTable.Items.Columns.Height, rowCounter, item.Height);
                itemTable.SetValue(DataTable.Items.Columns.Description, rowCounter, desc);

                //its either datatable. or the datasource. value would then be based on datasource.
                if (dataBind != null && dataBind.DataBound)
                {
                    dataBionding = dataBind.TableName;
                    if (string.IsNullOrEmpty(dataBionding))
                    {
                        dataBionding = dataBind.Alias;
                    }
                }

                itemTable.SetValue(DataTable.Items.Columns.Datasource, rowCounter, dataBionding);
                itemTable.SetValue(DataTable.Items.Columns.Value, rowCounter, value);

                rowCounter++;
            }

            GridItems.AutoResizeColumns();
            // Collapse level 1 groups the rows by the first column, which DesignForm made the Type
            // column. All groups then start collapsed.
            GridItems.CollapseLevel = 1;
            GridItems.Rows.CollapseAll();

            FolderItems.Caption = string.Format("Items ({0})", items.Count);

            DisplayMatrixes(matrixes);
        }

        /// <summary>
        /// Returns a description for an item taken from the items that link to it. For each link,
        /// the caption of a static text is tried first, then the link's own description. The first
        /// non-blank result wins. With no links, or only blank ones, the result is empty.
        /// </summary>
        private static string FindLinkFromDescription(B1Form eventForm, ILookup<string, Item> linkTooLookup, Item item)
        {
            string desc = string.Empty;
            IEnumerable<Item> links = linkTooLookup[item.UniqueID];
            foreach (Item link in links)
            {
                if (link.Type == BoFormItemTypes.it_STATIC)
                {
                    B1StaticText label = new B1StaticText(link.InnerItem, eventForm);
                    desc = label.Caption;
                }

                // desc keeps its value from an earlier link only while blank, so this falls back
                // to the current link's description.
                if (string.IsNullOrWhiteSpace(desc))
                {
                    desc = link.Description;
                }

                if (!string.IsNullOrWhiteSpace(desc))
                {
                    break;
                }
            }
            return desc;
        }

        private SBO.UI.FormItems.B1Folder FolderItems
        {
            get { return Folders[Folder.Prefix + "_" + Panelevel.Items]; }
        }

        /// <summary>
        /// Fills the matrix drop-down as "UID (n rows - m columns)" and shows the matrix count in
        /// the folder caption. Row counts are VisualRowCount values, the same ones
        /// DisplayMatrixValues copies.
        /// </summary>
        private void DisplayMatrixes(List<B1Matrix> matrixes)
        {
            FolderMatrixes.Caption = string.Format("Matrixes ({0})", matrixes.Count);

            Dictionary<string, string> dropDownList = matrixes.ToDictionary(x => x.UniqueID, y => string.Format("{0} ({1} rows - {2} columns)", y.UniqueID, y.VisualRowCount, y.Columns.Count));
            ComboboxMatrixes.SetValidValues(dropDownList, true);
        }

        private SBO.UI.FormItems.B1Folder FolderMatrixes
        {
            get { return Folders[Folder.Prefix + "_" + Panelevel.Matrixes]; }
        }

        /// <summary>
        /// Fills the DB data source drop-down, keyed by table name, and shows the count in the
        /// folder caption.
        /// </summary>
        private void DisplayDbDatasources(B1Form eventForm)
        {
            Dictionary<string, string> dropDown = new Dictionary<string, string>();

            for (int j = 0; j < eventForm.DBDatasources.Count; j++)
            {
                B1DBDatasource dbDS = eventForm.DBDatasources[j];

                string key = dbDS.TableName;
                dropDown.Add(key, GetDbdsDescription(dbDS));
            }

            FolderDbDatasources.Caption = string.Format("DB Datasources ({0})", dropDown.Count);
            ComboboxDbDatasources.SetValidValues(dropDown, true);
        }

        private SBO.UI.FormItems.B1Folder FolderDbDatasources
        {
            get { return Folders[Folder.Prefix + "_" + Panelevel.DbDatasources]; }
        }

        private string GetDbdsDescription(B1DBDatasource dbds)
        {
            string userTableSuffix = string.Empty;
            string tableNameUnderScanner = dbds.TableName;
            TableInformation tableInformation = new TableInformation(tableNameUnderScanner, "?", default(BoUTBTableType));
            if (tableNameUnderScanner.StartsWith("@"))
            {
                TableInformation tableInfo = GetAllUserDefinedTableInformation().FirstOrDefault(
                    x => "@" + x.TablName.ToUpperInvariant() == tableNameUnderScanner.ToUpperInvariant());
                if (tableInfo != null)
                {
                    tableInformation = tableInfo;
                    userTableSuffix = "[" + tableInfo.Type + "]";
                }
            }
            else
            {
                string desc = Table.GetTableDescriptionEnglish(tableNameUnderScanner);
                if (desc != null)
                {
                    tableInformation = new TableInformation(tableNameUnderScanner, desc, default(BoUTBTableType));
                }
            }

            return string.Format("[{0}] {1} ({2} rows - {3} columns) {4}", tableNameUnderScanner, tableInformation.Description, dbds.Size, dbds.Fields.Count, userTableSuffix);
        }

        /// <summary>
        /// Name, description and type of one table. Built both from query rows and for system
        /// tables, where the type is left at its default.
        /// </summary>
        private class TableInformation
        {
            public string TablName { get; }

            public string Description { get; }

            public BoUTBTableType Type { get; }

            public TableInformation(string tablName, string description, BoUTBTableType type)
            {
                TablName = tablName;
                Description = description;
                Type = type;
            }
        }


        /// <summary>
        /// Runs the query on the first call only and returns the cached list after that. A table
        /// with no rows still gives an empty, non-null list that is cached.
        /// </summary>
        private List<TableInformation> GetAllUserDefinedTableInformation()
        {
            if (_cachedUserTableInformation == null)
            {
                List<TableInformation> returnValue = new List<TableInformation>();
                
                using (var recordSet = DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords("SELECT TableName, Descr, ObjectType FROM OUTB"))
                {
                    foreach (var row in recordSet.Rows)
                    {
                        // ObjectType is read as an integer and cast straight to the table type
                        // enum.
                        returnValue.Add(new TableInformation(row.GetValueAsString("TableName"), row.GetValueAsString("Descr"), (BoUTBTableType)row.GetValueAsInteger("ObjectType")));
                    }

                }
               

                _cachedUserTableInformation = returnValue;
            }

            return _cachedUserTableInformation;
        }

        /// <summary>
        /// Rebuilds the Info grid as name/value rows in a fixed order, ending with the form type
        /// information, which is null when none exists.
        /// </summary>
        private void DisplayInfo(B1Form eventForm)
        {

            DataTableInfo.Rows.Clear();

            int rowCounter = 0;
            // rowCounter starts at 0 and must match the row count of the table just cleared. Each
            // AddStatsValue call appends a row at that index and advances it.
            AddStatsValue(ref rowCounter, "FormType", eventForm.TypeEx);
            AddStatsValue(ref rowCounter, "BorderStyle", eventForm.BorderStyle.ToString());
            AddStatsValue(ref rowCounter, "AutoManaged", GetAutoManaged(eventForm));
            AddStatsValue(ref rowCounter, "Panelevel", eventForm.PaneLevel);
            AddStatsValue(ref rowCounter, "Width/Height", eventForm.Width + " x " + eventForm.Height + " Client (" + eventForm.ClientWidth + " x " + eventForm.ClientHeight + ")");
            AddStatsValue(ref rowCounter, "Left / Top", eventForm.Left + " / " + eventForm.Top);
            AddStatsValue(ref rowCounter, "Form Mode", eventForm.Mode.ToString());
            AddStatsValue(ref rowCounter, "Supported Modes", GetSupportedModes(eventForm));
            AddStatsValue(ref rowCounter, "State", eventForm.State.ToString());
            AddStatsValue(ref rowCounter, "Default button", GetDefButton(eventForm));
            AddStatsValue(ref rowCounter, "Visible", eventForm.Visible);
            AddStatsValue(ref rowCounter, "System Form", eventForm.IsSystem);
            AddStatsValue(ref rowCounter, "BrowseBy Item", eventForm.BrowseBy);
            AddStatsValue(ref rowCounter, "Widget Form", eventForm.IsWidgetForm);
            AddStatsValue(ref rowCounter, "UDF FormUid", eventForm.UdfFormUid);
            AddStatsValue(ref rowCounter, "UDO Type", eventForm.BusinessObject.Type);
            AddStatsValue(ref rowCounter, "UDO Key", eventForm.BusinessObject.Key);

            TypeExInfo typeExInfo = FormInfoController.GetFormInfos(eventForm.TypeEx);
            AddStatsValue(ref rowCounter, ".NET Type", typeExInfo?.FormTypes);
            AddStatsValue(ref rowCounter, "FormTypeName", typeExInfo?.FormTypeExs);

            GridInfo.AutoResizeColumns();
        }

        /// <summary>
        /// Turns the supported-modes number into text. The listed cases read as a sum of 1 for OK,
        /// 2 for Add, 4 for Find and 8 for View, so 13 = 1 + 4 + 8 gives "OK/Find/View". -1 means
        /// all modes, and any other number is shown raw as unknown.
        /// </summary>
        private static string GetSupportedModes(B1Form eventForm)
        {
            int mode = eventForm.InnerForm.SupportedModes;
            switch (mode)
            {
                case -1: return "<All modes>";
                case 15: return "OK/Add/Find/View";
                case 14: return "Add/Find/View";
                case 13: return "OK/Find/View";
                case 12: return "Find/View";
                case 11: return "OK/Add/View";
                case 10: return "Add/View";
                case 9: return "OK/View";
                case 8: return "View";
                case 7: return "OK/Add/Find";
                case 6: return "Add/Find";
                case 5: return "OK/Find";
                case 4: return "Find";
                case 3: return "OK/Add";
                case 2: return "Add";
                case 1: return "OK";
                default: return "<UNKNOWN> (" + mode + ")";
            }
        }

        /// <summary>
        /// Reading AutoManaged can throw. The error message is then shown as the value instead of
        /// stopping the whole Info pane.
        /// </summary>
        private static string GetAutoManaged(B1Form eventForm)
        {
            try
            {
                return eventForm.AutoManaged.ToString();
            }
            catch (Exception e)
            {
                return "<ERROR> [" + e.Message + "]";
            }
        }


        /// <summary>
        /// Returns an empty string when there is no default button. Otherwise it returns "UID
        /// (caption)", or the error text if the button cannot be read as a button.
        /// </summary>
        private string GetDefButton(B1Form eventForm)
        {
            string defButton = eventForm.DefButton;
            if (string.IsNullOrEmpty(defButton))
            {
                return "";
            }
            try
            {
                return defButton + " (" + eventForm.Buttons[defButton].Caption + ")";
            }
            catch (Exception e)
            {
                return "<ERROR> [" + e.Message + "]";
            }
        }

        /// <summary>
        /// The bool and int overloads format with the invariant culture and then reuse the string
        /// overload.
        /// </summary>
        private void AddStatsValue(ref int dataTableIndex, string name, bool value)
        {
            AddStatsValue(ref dataTableIndex, name, value.ToString(CultureInfo.InvariantCulture));
        }
        private void AddStatsValue(ref int dataTableIndex, string name, int value)
        {
            AddStatsValue(ref dataTableIndex, name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Appends one row and writes to dataTableIndex. This is correct only while the index
        /// equals the number of rows present before the call.
        /// </summary>
        private void AddStatsValue(ref int dataTableIndex, string name, string value)
        {
            DataTableInfo.Rows.Add(1);
            DataTableInfo.SetValue(DataTable.Info.Columns.Name, dataTableIndex, name);
            DataTableInfo.SetValue(DataTable.Info.Columns.Value, dataTableIndex, value);
            dataTableIndex++;
        }

        /// <summary>
        /// Lists the open forms as UID to "Title (UID)" for the pickers, leaving out form types in
        /// the hide list. It iterates the application's Forms collection, so the list is fixed at
        /// the time of the call.
        /// </summary>
        private Dictionary<string, string> GetOpenFormsAsValidValues()
        {
            List<string> formsToHide = new List<string> { "10000020L" };

            Dictionary<string, string> forms = new Dictionary<string, string>();
            Forms openedForms = Connection.SboApplication.Forms;
            for (int i = 0; i < openedForms.Count; i++)
            {
                Form form = openedForms.Item(i);
                if (!formsToHide.Contains(form.TypeEx))
                {
                    string uid = form.UniqueID;
                    forms.Add(uid, form.Title + " (" + uid + ")");
                }
            }

            return forms;
        }

        

        /// <summary>
        /// Maps an item type enum name to a short label and returns the name unchanged when it is
        /// not in the table. The table is rebuilt on every call.
        /// </summary>
        private string GetItemTypeDescription(string technical)
        {
            Dictionary<string, string> types = new Dictionary<string, string>
            {
                {"it_BUTTON", "Button"},
                {"it_STATIC", "StaticText"},
                {"it_EDIT", "EditText"},
                {"it_FOLDER", "Folder"},
                {"it_RECTANGLE", "Rectangle"},
                {"it_ACTIVE_X", "ActiveX"},
                {"it_PANE_COMBO_BOX", "PaneCombobox"},
                {"it_COMBO_BOX", "ComboBox"},
                {"it_LINKED_BUTTON", "LinkedButton"},
                {"it_PICTURE", "Picture"},
                {"it_EXTEDIT", "Textarea"},
                {"it_CHECK_BOX", "Checkbox"},
                {"it_OPTION_BUTTON", "OptionButton"},
                {"it_MATRIX", "Matrix"},
                {"it_GRID", "Grid"},
                {"it_BUTTON_COMBO", "ButtonCombo"},
                {"it_WEB_BROWSER", "WebBrowser"},
            };

            if (types.ContainsKey(technical))
            {
                return types[technical];
            }

            return technical;
        }

        /// <summary>
        /// Maps an object type code to its constant's name by reflecting over the constants of
        /// ObjectType, ObjectType.Sales and ObjectType.Purchase. When two constants share a value,
        /// the first found keeps it. Codes with no constant are returned unchanged, which the
        /// callers detect by comparing result and input.
        /// </summary>
        private string GetObjectNameFromType(string objectType)
        {
            Dictionary<string, string> typesToWork = new Dictionary<string, string>();

            foreach (System.Reflection.FieldInfo field in typeof(ObjectType).GetFields())
            {
                string value = field.GetRawConstantValue().ToString();
                if (!typesToWork.ContainsKey(value))
                {
                    typesToWork.Add(value, field.Name);
                }

            }

            foreach (System.Reflection.FieldInfo field in typeof(ObjectType.Sales).GetFields())
            {
                string value = field.GetRawConstantValue().ToString();
                if (!typesToWork.ContainsKey(value))
                {
                    typesToWork.Add(value, field.Name);
                }
            }

            foreach (System.Reflection.FieldInfo field in typeof(ObjectType.Purchase).GetFields())
            {
                string value = field.GetRawConstantValue().ToString();
                if (!typesToWork.ContainsKey(value))
                {
                    typesToWork.Add(value, field.Name);
                }
            }

            //Typeex is not a object
            if (typesToWork.ContainsKey(objectType))
            {
                return typesToWork[objectType];
            }
            return objectType;
        }

        /// <summary>
        /// Calls IsFormOpen with true, unlike the other checks here, which pass false. It only
        /// reports an error when the form is no longer open.
        /// </summary>
        private void LocateForm(string formUid)
        {
            if (!SBO.UI.B1Form.IsFormOpen(formUid, true))
            {
                SBO.UI.Notification.StatusbarError("Form was not located (Most likely closed)");
            }
        }

        /// <summary>
        /// The only way to create the window. The returned instance has already been designed and
        /// filled for the active form.
        /// </summary>
        public static FormSpyForm OpenForm(B1Form activeForm)
        {
            return new FormSpyForm(activeForm);
        }
    }
}
