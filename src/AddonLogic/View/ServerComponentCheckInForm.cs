/*
 * Lists the check-in log records of server components in a read-only grid and lets the user delete
 * one selected record. The constructor reads all ServerComponentsCheckInLogEntry records from the
 * data layer once, loads them into a form data table, and formats the grid bound to that table.
 * RemoveLogEntry rebuilds the record from the selected row, deletes it in the database, and then
 * removes the row from the data table. The column ids in the DataTable struct are shared by
 * DesignForm, FormatGrid and the row-to-record mapping.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.AddonLogic.View
{
    [B1Form(FormType, B1EventTypes.ItemPressed, B1EventTypes.Click, B1EventTypes.DoubleClick)]
    public class ServerComponentCheckInForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_SBO_SCAL";
        /// <summary>
        /// Filled once at construction and only used for the first load; it is not updated when a
        /// row is deleted.
        /// </summary>
        private readonly List<ServerComponentsCheckInLogEntry> _serverComponentsActivityLogEntries;

        public ServerComponentCheckInForm()
            : base(SboTranslation.ServerComponentCheckInLog, BoFormBorderStyle.fbs_FixedNoTitle, 700, 310)
        {
            InitializeComponents(DesignForm);
            using (Freeze())
            {
                // All records are read, with no filter, through a new connection context.
                _serverComponentsActivityLogEntries =
                    new BestPossibleConnectionContext().GetDataLayerInstance()
                        .ObjectGenerator<ServerComponentsCheckInLogEntry>().GetRecords().ToList();
                
                FillDataTable();
                FormatGrid();
            }
        }

        /// <summary>
        /// Every column is made read-only. Code is hidden but stays in the data table, so a
        /// selected row still carries it into the record rebuilt for deletion.
        /// </summary>
        private void FormatGrid()
        {
            var machineNameColumn = GridServerComponentLog.Columns[DataTable.Columns.MachineName];
            machineNameColumn.Editable = false;
            machineNameColumn.TitleObject.Caption = SboTranslation.MachineName;

            var lastCheckInTime = GridServerComponentLog.Columns[DataTable.Columns.LastCheckInTime];
            lastCheckInTime.Editable = false;
            lastCheckInTime.TitleObject.Caption = SboTranslation.LastCheckInTime;

            var ipAddressColumn = GridServerComponentLog.Columns[DataTable.Columns.IpAddress];
            ipAddressColumn.Editable = false;
            ipAddressColumn.TitleObject.Caption = SboTranslation.IPAddress;

            var serverComponentNameColumn = GridServerComponentLog.Columns[DataTable.Columns.ServerComponentName];
            serverComponentNameColumn.Editable = false;
            serverComponentNameColumn.TitleObject.Caption = SboTranslation.ServerComponentName;

            var version = GridServerComponentLog.Columns[DataTable.Columns.Version];
            version.Editable = false;
            version.TitleObject.Caption = SboTranslation.Version;

            var code = GridServerComponentLog.Columns[DataTable.Columns.Code];
            code.Editable = false;
            code.Visible = false;
            code.TitleObject.Caption = SboTranslation.Code;

            // Runs after the captions are set, so the column widths also fit the translated
            // titles.
            GridServerComponentLog.AutoResizeColumns();
        }

        private void FillDataTable()
        {
            using (Freeze())
            {
                DataTableServerComponentLog.LoadData(_serverComponentsActivityLogEntries, true, B1DataTableLoadMethod.Xml);
            }
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Called on every item event, before the button checks.
            pVal.DisableGridColumnSelect(FormType, "BOY_G1");

            // The two checks are independent ifs, but the ids differ, so one press triggers at
            // most one action.
            if (pVal.IsItemPressed("BOY_B1"))
            {
                RemoveLogEntry();
            }

            if (pVal.IsItemPressed("BOY_B2"))
            {
                Close();
            }
        }

        private void RemoveLogEntry()
        {
            var grid = GridServerComponentLog;
            // Only the first selected row is used, even if more are selected; with no selection
            // the method does nothing.
            var selectedRow = grid.Rows.SelectedRows.FirstOrDefault();

            if (selectedRow != null)
            {
                // Delete log entry from table
                if (!Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                    return;

                // The grid row is mapped to its data table row index, because the grid's row order
                // can differ from the table's.
                var serverComponentLogEntry = B1DataTable.ObjectGenerator<ServerComponentsCheckInLogEntry>.GetRecord(DataTableServerComponentLog, selectedRow.GetDataTableRowIndex());
                var dataTableRowIndex = selectedRow.GetDataTableRowIndex();
                
                // The database record is removed first, and the grid row only afterwards. If the
                // removal throws, the row stays visible.
                new BestPossibleConnectionContext().GetDataLayerInstance().UserTable.RemoveRecord(serverComponentLogEntry);
                DataTableServerComponentLog.Rows.Remove(dataTableRowIndex);
            }
        }

        private B1DataTable DataTableServerComponentLog => DataTables[DataTable.Uid];

        private B1Grid GridServerComponentLog => Grids[Grid.ServerComponents];

        public static ServerComponentCheckInForm OpenForm()
        {
            var form = new ServerComponentCheckInForm();
            return form;
        }

        /// <summary>
        /// The grid is positioned below the info text and the warning below the grid, so their
        /// order follows the PlaceBelow calls.
        /// </summary>
        private void DesignForm()
        {
            var oldRecords = StaticTexts.Add(StaticText.OldRecords,
                SboTranslation.RecordsFromServerComponentsThereAreOlderThanDaysIsAutomaticallyDeleteNextTimeAServerComponentReportIn, 650);

            var duplicateServerComponent = StaticTexts.Add(StaticText.DuplicateServerComponent,
                SboTranslation.WarningIfYouSeeMoreThanOneRecordFromTheSameServerComponentYouMightHaveMultipleServerComponentsRunning, 650);
            duplicateServerComponent.ForeColorEx = Color.Maroon;

            var dataTable = DataTables.Add(DataTable.Uid);
            dataTable.Columns.Add(DataTable.Columns.ServerComponentName, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(DataTable.Columns.MachineName, BoFieldsType.ft_AlphaNumeric, 254);
            // The check-in time is held as text, so it is displayed as the loaded string rather
            // than as a typed date.
            dataTable.Columns.Add(DataTable.Columns.LastCheckInTime, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(DataTable.Columns.Version, BoFieldsType.ft_AlphaNumeric, 254);
            dataTable.Columns.Add(DataTable.Columns.IpAddress, BoFieldsType.ft_Text, 254);
            dataTable.Columns.Add(DataTable.Columns.Code, BoFieldsType.ft_AlphaNumeric, 254);

            // ms_Auto selection is what lets RemoveLogEntry find a selected row.
            var serverComponents = Grids.Add(Grid.ServerComponents, dataTable, 0, 650, 200,
                BoMatrixSelect.ms_Auto);
            
            Buttons.AddBottomRight(Button.Remove, SboTranslation.RemoveSelected, 100);
            Buttons.AddOk(Button.Ok, SboTranslation.Ok);

            oldRecords.Move(10, 10);
            serverComponents.PlaceBelow(oldRecords);
            duplicateServerComponent.PlaceBelow(serverComponents);
        }

        private struct Button
        {
            public const string Remove = "BOY_B1";
            public const string Ok = "BOY_B2";
        }

        public struct DataTable
        {
            public const string Uid = "BOY_D1";
            public struct Columns
            {
                public const string ServerComponentName = "BOY_D1a";
                public const string MachineName = "BOY_D1b";
                public const string LastCheckInTime = "BOY_D1c";
                public const string Version = "BOY_D1d";
                public const string IpAddress = "BOY_D1e";
                public const string Code = "BOY_D1f";
            }
        }
        
        private struct Grid
        {
            public const string ServerComponents = "BOY_G1";
        }

        private struct StaticText
        {
            public const string OldRecords = "BOY_S1";
            public const string DuplicateServerComponent = "BOY_S2";
        }
    }
}
