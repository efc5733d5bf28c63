/*
 * A debug console window that runs on its own STA thread and lists debug events from the add-on
 * and its data layer in a grid. Checkbox handlers attach or detach the form's handlers on the
 * Addon, DataLayerInstance and B1DataTable events. Each handler turns its event arguments into an
 * AddonDebuggerEntryViewModel and hands it to AddDataViaInvoke, which runs AddData on the form's
 * thread. Entries gather in _data, which a BindingSource feeds to the grid, and selecting a row
 * shows its Description in the details box. Closing the form detaches every handler, and the list
 * can be cleared, paused or exported as semicolon-separated text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.FormCommands.Attributes;
using SBO.UI.FormItems;

namespace SBO.AddonLogic.View
{
    public class AddOnDebuggerForm : Form
    {
        /// <summary>
        /// Backing list for the grid. It is only changed in AddData and ButtonClear_Click, both of
        /// which run on the form's thread.
        /// </summary>
        private readonly List<AddonDebuggerEntryViewModel> _data;

        private IContainer components;
        private DataGridView dataGridViewEvents;
        private CheckBox checkBoxSqlExecuted;
        private CheckBox checkBoxSapMenuEvents;
        private CheckBox checkBoxSapItemEvents;
        private CheckBox checkBoxAddonLogic;
        private CheckBox checkBoxDynamicSyntaxReplacement;
        private GroupBox groupBox1;
        private TextBox textBoxDetails;
        private Button buttonClear;
        private Label label1;
        private Button buttonExportData;
        private CheckBox checkBoxSapDataEvents;
        private Button buttonPauseResume;

        /// <summary>
        /// Opens the console without blocking the caller. The new thread is STA because Windows
        /// Forms dialogs, including the SaveFileDialog used for export, need that apartment. It is
        /// a foreground thread, so it keeps the process alive until the window closes.
        /// </summary>
        [Command("AddonDebugFormOpen")]
        public static void OpenForm()
        {
            var thread = new Thread(ThreadClass.OpenWindow);
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public AddOnDebuggerForm()
        {
            InitializeComponent();
            _data = new List<AddonDebuggerEntryViewModel>();
        }

        /// <summary>
        /// Wraps _data for the grid. A List&lt;T&gt; raises no change notifications, so every
        /// change to _data is followed by ResetBindings.
        /// </summary>
        private readonly BindingSource _source = new BindingSource();
        private DateTime _lastTimeSinceDataAdd = DateTime.MinValue;


        /// <summary>
        /// Subscribes according to the checkbox states set in InitializeComponent, then binds the
        /// list to the grid.
        /// </summary>
        private void AddOnFlowDebuggerForm_Load(object sender, EventArgs e)
        {
            ManageAddonLogicEvents();
            ManageSapMenuEvents();
            ManageSapItemEvents();
            ManageDynamicSyntaxEvents();
            ManageSqlEvents();
            _source.DataSource = _data;
            this.dataGridViewEvents.DataSource = _source;
        }

        private void ManageSqlEvents()
        {
            if (this.checkBoxSqlExecuted.Checked)
            {
                // Detaching before attaching keeps repeated calls from subscribing the handler
                // twice. Detaching a handler that is not attached does nothing. The SQL entries
                // come from two separate sources, DataLayerInstance and B1DataTable.
                DataLayerInstance.SqlToBeExecutedEvent -= SqlToBeExecutedEvent;
                DataLayerInstance.SqlToBeExecutedEvent += SqlToBeExecutedEvent;
                B1DataTable.SqlToBeExecutedEvent -= SqlToBeExecutedEvent;
                B1DataTable.SqlToBeExecutedEvent += SqlToBeExecutedEvent;
            }
            else
            {
                DataLayerInstance.SqlToBeExecutedEvent -= SqlToBeExecutedEvent;
                B1DataTable.SqlToBeExecutedEvent -= SqlToBeExecutedEvent;
            }
        }

        private void ManageDynamicSyntaxEvents()
        {
            if (this.checkBoxDynamicSyntaxReplacement.Checked)
            {
                Addon.DynamicSyntaxReplaceDebugEvent -= DynamicSyntaxReplaceDebugEvent;
                Addon.DynamicSyntaxReplaceDebugEvent += DynamicSyntaxReplaceDebugEvent;
            }
            else
            {
                Addon.DynamicSyntaxReplaceDebugEvent -= DynamicSyntaxReplaceDebugEvent;
            }
        }

        private void ManageSapItemEvents()
        {
            if (this.checkBoxSapItemEvents.Checked)
            {
                Addon.ItemDebugEvent -= ItemDebugEvent;
                Addon.ItemDebugEvent += ItemDebugEvent;
            }
            else
            {
                Addon.ItemDebugEvent -= ItemDebugEvent;
            }
        }
        private void ManageSapDataEvents()
        {
            if (this.checkBoxSapDataEvents.Checked)
            {
                Addon.DataDebugEvent -= DataDebugEvent;
                Addon.DataDebugEvent += DataDebugEvent;
            }
            else
            {
                Addon.DataDebugEvent -= DataDebugEvent;
            }
        }

        private void ManageSapMenuEvents()
        {
            if (this.checkBoxSapMenuEvents.Checked)
            {
                Addon.MenuDebugEvent -= MenuDebugEvent;
                Addon.MenuDebugEvent += MenuDebugEvent;
            }
            else
            {
                Addon.MenuDebugEvent -= MenuDebugEvent;
            }
        }

        private void ManageAddonLogicEvents()
        {
            if (this.checkBoxAddonLogic.Checked)
            {
                Addon.AddOnDebugEvent -= AddOnDebugEvent;
                Addon.AddOnDebugEvent += AddOnDebugEvent;
            }
            else
            {
                Addon.AddOnDebugEvent -= AddOnDebugEvent;
            }
        }

        /// <summary>
        /// Each handler builds an entry with the factory that matches its event kind and sends it
        /// through the same path as the others.
        /// </summary>
        private void DynamicSyntaxReplaceDebugEvent(object sender, DynamicSyntaxReplaceEventArgs args)
        {
            AddDataViaInvoke(AddonDebuggerEntryViewModel.CreateDynamicSyntaxEventEntry(args));
        }

        private void MenuDebugEvent(object sender, MenuDebugEventArgs args)
        {
            AddDataViaInvoke(AddonDebuggerEntryViewModel.CreateMenuEventEntry(args));
        }

        private void ItemDebugEvent(object sender, ItemDebugEventArgs args)
        {
            AddDataViaInvoke(AddonDebuggerEntryViewModel.CreateItemEventEntry(args));
        }

        private void DataDebugEvent(object sender, DataDebugEventArgs args)
        {
            AddDataViaInvoke(AddonDebuggerEntryViewModel.CreateDataEventEntry(args));
        }

        /// <summary>
        /// Unlike the others, this handler takes only the arguments and no sender, matching the
        /// delegate of the two SQL events.
        /// </summary>
        private void SqlToBeExecutedEvent(SqlToExecuteEventArgs args)
        {
            AddDataViaInvoke(AddonDebuggerEntryViewModel.CreateSqlEventEntry(args));
        }

        private bool _isPaused = false;

        /// <summary>
        /// Events may be raised on a thread other than the form's. Invoke is synchronous, so the
        /// raising thread waits until the entry has been added to the grid.
        /// </summary>
        private void AddDataViaInvoke(AddonDebuggerEntryViewModel entry)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { AddData(entry); }));
            }
            else
            {
                AddData(entry);
            }
        }

        private void AddData(AddonDebuggerEntryViewModel entry)
        {
            // Entries that arrive while paused are dropped, not buffered, and never appear after
            // resuming.
            if (_isPaused)
            {
                return;
            }

            _data.Add(entry);

            // Passing false tells the grid that the items changed but the list's shape did not, so
            // it refreshes rows without rebuilding columns.
            _source.ResetBindings(false);

            // AllowUserToAddRows is false, so there is no trailing new-row placeholder and the
            // last row is the entry just added. For example, with 5 entries the rows are 0 to 4
            // and lastRow is 4.
            var lastRow = dataGridViewEvents.RowCount - 1;
            dataGridViewEvents.FirstDisplayedScrollingRowIndex = lastRow;
            dataGridViewEvents.ClearSelection();
            dataGridViewEvents.Rows[lastRow].Selected = true;
            // Only the first two columns are sized to their content; the remaining columns share
            // the leftover width through AutoSizeColumnsMode.Fill.
            dataGridViewEvents.AutoResizeColumn(0);
            dataGridViewEvents.AutoResizeColumn(1);
        }

        private void AddOnDebugEvent(object sender, AddOnDebugEventArgs args)
        {
            AddDataViaInvoke(AddonDebuggerEntryViewModel.CreateAddonEventEntry(args));
        }

        private void CheckBoxSqlExecuted_CheckedChanged(object sender, EventArgs e)
        {
            ManageSqlEvents();
        }

        /// <summary>
        /// Without this, the event sources would keep references to the closed form and keep
        /// calling its handlers.
        /// </summary>
        private void AddOnFlowDebuggerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Addon.AddOnDebugEvent -= AddOnDebugEvent;
            Addon.MenuDebugEvent -= MenuDebugEvent;
            Addon.ItemDebugEvent -= ItemDebugEvent;
            Addon.DataDebugEvent -= DataDebugEvent;
            Addon.DynamicSyntaxReplaceDebugEvent -= DynamicSyntaxReplaceDebugEvent;
            DataLayerInstance.SqlToBeExecutedEvent -= SqlToBeExecutedEvent;
            B1DataTable.SqlToBeExecutedEvent -= SqlToBeExecutedEvent;
        }

        /// <summary>
        /// Clearing leaves the pause state and the subscriptions unchanged.
        /// </summary>
        private void ButtonClear_Click(object sender, EventArgs e)
        {
            _data.Clear();
            _source.ResetBindings(false);
        }

        private void CheckBoxSapMenuEvents_CheckedChanged(object sender, EventArgs e)
        {
            ManageSapMenuEvents();
        }

        private void CheckBoxSapItemEvents_CheckedChanged(object sender, EventArgs e)
        {
            ManageSapItemEvents();
        }

        private void CheckBoxAddonLogic_CheckedChanged(object sender, EventArgs e)
        {
            ManageAddonLogicEvents();
        }

        private void CheckBoxDynamicSyntaxReplacement_CheckedChanged(object sender, EventArgs e)
        {
            ManageDynamicSyntaxEvents();
        }

        private void DataGridViewEvents_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 is skipped. The cell is looked up by the column named after the bound
            // Description property, and a null value leaves the box empty.
            if (e.RowIndex != -1)
            {
                var value = dataGridViewEvents.Rows[e.RowIndex];
                textBoxDetails.Text = value.Cells["Description"].Value?.ToString();
            }
        }

        private void ButtonExportData_Click(object sender, EventArgs e)
        {
            if (_data.Count == 0)
            {
                MessageBox.Show("Nothing to Export");
                return;
            }

            var saveFileDialog = new SaveFileDialog
            {
                Filter = "CSV file (*.csv)|*.csv| All Files (*.*)|*.*"
            };
            var saveFile = saveFileDialog.ShowDialog();

            if (saveFile == DialogResult.OK) // Test result.
            {
                var sb = new StringBuilder();
                // Header for the three columns: TimeStamp, Type and Description.
                sb.AppendLine("TimeStamp;Type;Description");
                foreach (var data in _data)
                {
                    // Each entry takes one line, but a multi-line description continues on extra
                    // lines that begin with two empty fields so the text stays in the third
                    // column. For example, "a\r\nb" first loses the \n to become "a\rb". The \r
                    // then becomes a line break plus ";;", giving the line "a" followed by the
                    // line ";;b".
                    sb.AppendLine(data.Timestamp + ";" + data.Type + ";" +
                                  data.Description
                                      .Replace("\n", "").Replace("\r", Environment.NewLine + ";;"));
                }

                // Any existing file at the chosen path is overwritten.
                System.IO.File.WriteAllText(saveFileDialog.FileName, sb.ToString());
            }
        }

        private void checkBoxSapDataEvents_CheckedChanged(object sender, EventArgs e)
        {
            ManageSapDataEvents();
        }

        private void buttonPauseResume_Click(object sender, EventArgs e)
        {
            // The label is chosen from the state before toggling. When the console is running, the
            // button switches to "Resume event processing" and processing stops.
            buttonPauseResume.Text = _isPaused ? "Pause event processing" : "Resume event processing";
            _isPaused = !_isPaused;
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
        /// Only Add-on Logic, Dynamic Syntax Replacement and SQL Executed start checked, which
        /// decides what Load subscribes to. The grid is read-only with full-row selection, so
        /// RowEnter fires per row.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingRowStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddOnDebuggerForm));
            this.dataGridViewEvents = new DataGridView();
            this.checkBoxSqlExecuted = new CheckBox();
            this.checkBoxSapMenuEvents = new CheckBox();
            this.checkBoxSapItemEvents = new CheckBox();
            this.checkBoxAddonLogic = new CheckBox();
            this.checkBoxDynamicSyntaxReplacement = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.textBoxDetails = new TextBox();
            this.buttonClear = new Button();
            this.label1 = new Label();
            this.buttonExportData = new Button();
            this.checkBoxSapDataEvents = new CheckBox();
            this.buttonPauseResume = new Button();
            ((ISupportInitialize)(this.dataGridViewEvents)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewEvents
            // 
            this.dataGridViewEvents.AllowUserToAddRows = false;
            this.dataGridViewEvents.AllowUserToDeleteRows = false;
            this.dataGridViewEvents.AllowUserToResizeRows = false;
            alternatingRowStyle.BackColor = Color.Gainsboro;
            this.dataGridViewEvents.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
            this.dataGridViewEvents.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewEvents.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewEvents.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridViewEvents.DefaultCellStyle = defaultCellStyle;
            this.dataGridViewEvents.Location = new Point(12, 44);
            this.dataGridViewEvents.Name = "dataGridViewEvents";
            this.dataGridViewEvents.ReadOnly = true;
            this.dataGridViewEvents.RowHeadersVisible = false;
            this.dataGridViewEvents.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewEvents.Size = new Size(835, 592);
            this.dataGridViewEvents.TabIndex = 0;
            this.dataGridViewEvents.RowEnter += new DataGridViewCellEventHandler(this.DataGridViewEvents_RowEnter);
            // 
            // checkBoxSqlExecuted
            // 
            this.checkBoxSqlExecuted.AutoSize = true;
            this.checkBoxSqlExecuted.Checked = true;
            this.checkBoxSqlExecuted.CheckState = CheckState.Checked;
            this.checkBoxSqlExecuted.Location = new Point(281, 12);
            this.checkBoxSqlExecuted.Name = "checkBoxSqlExecuted";
            this.checkBoxSqlExecuted.Size = new Size(95, 17);
            this.checkBoxSqlExecuted.TabIndex = 1;
            this.checkBoxSqlExecuted.Text = "SQL Executed";
            this.checkBoxSqlExecuted.UseVisualStyleBackColor = true;
            this.checkBoxSqlExecuted.CheckedChanged += new EventHandler(this.CheckBoxSqlExecuted_CheckedChanged);
            // 
            // checkBoxSapMenuEvents
            // 
            this.checkBoxSapMenuEvents.AutoSize = true;
            this.checkBoxSapMenuEvents.Location = new Point(382, 12);
            this.checkBoxSapMenuEvents.Name = "checkBoxSapMenuEvents";
            this.checkBoxSapMenuEvents.Size = new Size(116, 17);
            this.checkBoxSapMenuEvents.TabIndex = 1;
            this.checkBoxSapMenuEvents.Text = "SAP: Menu Events";
            this.checkBoxSapMenuEvents.UseVisualStyleBackColor = true;
            this.checkBoxSapMenuEvents.CheckedChanged += new EventHandler(this.CheckBoxSapMenuEvents_CheckedChanged);
            // 
            // checkBoxSapItemEvents
            // 
            this.checkBoxSapItemEvents.AutoSize = true;
            this.checkBoxSapItemEvents.Location = new Point(504, 12);
            this.checkBoxSapItemEvents.Name = "checkBoxSapItemEvents";
            this.checkBoxSapItemEvents.Size = new Size(109, 17);
            this.checkBoxSapItemEvents.TabIndex = 1;
            this.checkBoxSapItemEvents.Text = "SAP: Item Events";
            this.checkBoxSapItemEvents.UseVisualStyleBackColor = true;
            this.checkBoxSapItemEvents.CheckedChanged += new EventHandler(this.CheckBoxSapItemEvents_CheckedChanged);
            // 
            // checkBoxAddonLogic
            // 
            this.checkBoxAddonLogic.AutoSize = true;
            this.checkBoxAddonLogic.Checked = true;
            this.checkBoxAddonLogic.CheckState = CheckState.Checked;
            this.checkBoxAddonLogic.Location = new Point(12, 12);
            this.checkBoxAddonLogic.Name = "checkBoxAddonLogic";
            this.checkBoxAddonLogic.Size = new Size(89, 17);
            this.checkBoxAddonLogic.TabIndex = 1;
            this.checkBoxAddonLogic.Text = "Add-on Logic";
            this.checkBoxAddonLogic.UseVisualStyleBackColor = true;
            this.checkBoxAddonLogic.CheckedChanged += new EventHandler(this.CheckBoxAddonLogic_CheckedChanged);
            // 
            // checkBoxDynamicSyntaxReplacement
            // 
            this.checkBoxDynamicSyntaxReplacement.AutoSize = true;
            this.checkBoxDynamicSyntaxReplacement.Checked = true;
            this.checkBoxDynamicSyntaxReplacement.CheckState = CheckState.Checked;
            this.checkBoxDynamicSyntaxReplacement.Location = new Point(107, 12);
            this.checkBoxDynamicSyntaxReplacement.Name = "checkBoxDynamicSyntaxReplacement";
            this.checkBoxDynamicSyntaxReplacement.Size = new Size(168, 17);
            this.checkBoxDynamicSyntaxReplacement.TabIndex = 1;
            this.checkBoxDynamicSyntaxReplacement.Text = "Dynamic Syntax Replacement";
            this.checkBoxDynamicSyntaxReplacement.UseVisualStyleBackColor = true;
            this.checkBoxDynamicSyntaxReplacement.CheckedChanged += new EventHandler(this.CheckBoxDynamicSyntaxReplacement_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.textBoxDetails);
            this.groupBox1.Location = new Point(853, 44);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(291, 595);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Details";
            // 
            // textBoxDetails
            // 
            this.textBoxDetails.Dock = DockStyle.Fill;
            this.textBoxDetails.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDetails.Location = new Point(3, 16);
            this.textBoxDetails.Multiline = true;
            this.textBoxDetails.Name = "textBoxDetails";
            this.textBoxDetails.ReadOnly = true;
            this.textBoxDetails.ScrollBars = ScrollBars.Vertical;
            this.textBoxDetails.Size = new Size(285, 576);
            this.textBoxDetails.TabIndex = 0;
            // 
            // buttonClear
            // 
            this.buttonClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClear.Location = new Point(856, 640);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new Size(142, 23);
            this.buttonClear.TabIndex = 3;
            this.buttonClear.Text = "Clear all data";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new EventHandler(this.ButtonClear_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(9, 645);
            this.label1.Name = "label1";
            this.label1.Size = new Size(408, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Warning: Add-on performance is heavily impacted while this Debug Console is active.";
            // 
            // buttonExportData
            // 
            this.buttonExportData.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonExportData.Location = new Point(1004, 640);
            this.buttonExportData.Name = "buttonExportData";
            this.buttonExportData.Size = new Size(140, 23);
            this.buttonExportData.TabIndex = 3;
            this.buttonExportData.Text = "Export Data";
            this.buttonExportData.UseVisualStyleBackColor = true;
            this.buttonExportData.Click += new EventHandler(this.ButtonExportData_Click);
            // 
            // checkBoxSapDataEvents
            // 
            this.checkBoxSapDataEvents.AutoSize = true;
            this.checkBoxSapDataEvents.Location = new Point(619, 12);
            this.checkBoxSapDataEvents.Name = "checkBoxSapDataEvents";
            this.checkBoxSapDataEvents.Size = new Size(112, 17);
            this.checkBoxSapDataEvents.TabIndex = 1;
            this.checkBoxSapDataEvents.Text = "SAP: Data Events";
            this.checkBoxSapDataEvents.UseVisualStyleBackColor = true;
            this.checkBoxSapDataEvents.CheckedChanged += new EventHandler(this.checkBoxSapDataEvents_CheckedChanged);
            // 
            // buttonPauseResume
            // 
            this.buttonPauseResume.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonPauseResume.Location = new Point(695, 640);
            this.buttonPauseResume.Name = "buttonPauseResume";
            this.buttonPauseResume.Size = new Size(152, 23);
            this.buttonPauseResume.TabIndex = 5;
            this.buttonPauseResume.Text = "Pause event processing";
            this.buttonPauseResume.UseVisualStyleBackColor = true;
            this.buttonPauseResume.Click += new EventHandler(this.buttonPauseResume_Click);
            // 
            // AddOnDebuggerForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1156, 672);
            this.Controls.Add(this.buttonPauseResume);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonExportData);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBoxDynamicSyntaxReplacement);
            this.Controls.Add(this.checkBoxAddonLogic);
            this.Controls.Add(this.checkBoxSapDataEvents);
            this.Controls.Add(this.checkBoxSapItemEvents);
            this.Controls.Add(this.checkBoxSapMenuEvents);
            this.Controls.Add(this.checkBoxSqlExecuted);
            this.Controls.Add(this.dataGridViewEvents);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AddOnDebuggerForm";
            this.Text = "Add-On Debug Console";
            this.FormClosing += new FormClosingEventHandler(this.AddOnFlowDebuggerForm_FormClosing);
            this.Load += new EventHandler(this.AddOnFlowDebuggerForm_Load);
            ((ISupportInitialize)(this.dataGridViewEvents)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static class ThreadClass
        {
            /// <summary>
            /// Runs on the thread started by OpenForm. ShowDialog runs a modal message loop on this
            /// thread until the window closes, and then the thread ends.
            /// </summary>
            public static void OpenWindow()
            {
                try
                {
                    // The title names the running add-on and the window stays above other windows.
                    // Visible must be false because ShowDialog throws on a form that is already
                    // visible.
                    var window = new AddOnDebuggerForm
                    {
                        Visible = false,
                        ShowInTaskbar = true,
                        TopMost = true,
                        Text = "Add-On Debug Console - " +
                               Addon.AddonData.AddonHumanName
                    };


                    window.ShowDialog();
                }
                catch (Exception exception)
                {
                    // Any failure while building or showing the window is reported to the user
                    // instead of ending the thread with an unhandled exception.
                    Notification.MessageBox("Error Showing Add-On Flow Debugger: " + exception.Message);
                }
            }
        }
    }
}
