using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Represents a simple SAP B1 Matrix item
    /// </summary>
    public class B1Matrix : B1Item
    {
        private readonly MatrixColumnCollection _columnCollection;
        private readonly B1MatrixData _data;
        private Matrix _cachedInnerSpecific;
        private CommonSetting _commonSetting;

        /// <summary>
        /// Constructor used for creating Matrix Object
        /// </summary>
        /// <param name="innerItem">SAPbouiCOM.Item type inner item</param>
        /// <param name="innerB1Form">SBO.UI.Matrix.Item.B1Form type inner form</param>
        public B1Matrix(Item innerItem, B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        {
            _columnCollection = new MatrixColumnCollection(this);
            _data = new B1MatrixData(this, innerB1Form);
        }

        /// <summary>
        /// Gets the inner Cell Specific
        /// </summary>
        /// <param name="columnIndex">Column index</param>
        /// <param name="rowIndex">Row index</param>
        /// <returns></returns>
        public object GetCellSpecific(int columnIndex, int rowIndex)
        {
            return InnerMatrix.GetCellSpecific(columnIndex, rowIndex);
        }

        /// <summary>
        /// Gets the inner Cell Specific
        /// </summary>
        /// <param name="columnUid">Column Uid</param>
        /// <param name="rowIndex">Row index</param>
        /// <returns></returns>
        public object GetCellSpecific(string columnUid, int rowIndex)
        {
            return InnerMatrix.GetCellSpecific(columnUid, rowIndex);
        }

        /// <summary>
        /// Clear the Row data of passed in index
        /// </summary>
        /// <param name="rowIndex">The row index which the data to clear</param>
        public void ClearRowData(int rowIndex)
        {
            InnerMatrix.ClearRowData(rowIndex);
        }

        /// <summary>
        /// Gets the Matrix Column Collection
        /// </summary>
        public MatrixColumnCollection Columns
        {
            get { return _columnCollection; }
        }

        /// <summary>
        /// Gets access to the B1 specific Matrix Data
        /// </summary>
        public B1MatrixData Data
        {
            get { return _data; }
        }

        public Matrix InnerMatrix
        {
            // The COM Specific object is fetched once and cached; all later calls use the same
            // Matrix instance.
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (Matrix) InnerItem.Specific); }
        }

        private CommonSetting GetInnerMatrixCommonSetting
        {
            // CommonSetting is cached the same way, after the first access.
            get { return _commonSetting ?? (_commonSetting = InnerMatrix.CommonSetting); }
        }

        #region SAPbouiCOM.Matrix Wrappings
        /// <summary>
        /// See SAPbouiCOM.Matrix.SelectionMode Property
        /// </summary>
        public BoMatrixSelect SelectionMode
        {
            get { return InnerMatrix.SelectionMode; }
            set { InnerMatrix.SelectionMode = value; }
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.Layout Property
        /// </summary>
        public BoMatrixLayoutType Layout
        {
            get { return InnerMatrix.Layout; }
            set { InnerMatrix.Layout = value; }
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.RowCount Property
        /// </summary>
        public int RowCount
        {
            get { return InnerMatrix.RowCount; }
        }

        /// <summary>
        /// Gets a B1MatrixRow (A row in a matrix) from the internal matrix
        /// </summary>
        public B1MatrixRows Rows
        {
            get { return new B1MatrixRows(this); }
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.VisualRowCount Property
        /// </summary>
        public int VisualRowCount
        {
            get { return InnerMatrix.VisualRowCount; }
        }

        /// <summary>
        /// Adds a new row to the Matrix. Use the -1 value to add the row at the end of the rows collection
        /// </summary>
        public void AddRow()
        {
            InnerMatrix.AddRow(1, -1);
        }

        /// <summary>
        /// Adds the specifeid number of rows to the Matrix. Use the -1 value to add the row at the end of the rows collection
        /// </summary>
        /// <param name="rowsToAdd">Number of rows to add</param>
        public void AddRow(int rowsToAdd)
        {
            InnerMatrix.AddRow(rowsToAdd, -1);
        }

        /// <summary>
        /// Adds the specifeid number of rows to the Matrix. Use the -1 value to add the row at the end of the rows collection
        /// </summary>
        /// <param name="rowsToAdd">Number of rows to add</param>
        /// <param name="position">The position at which the new rows are to be added. Use -1 to add the rows to the end of the rows collection</param>
        public void AddRow(int rowsToAdd, int position)
        {
            InnerMatrix.AddRow(rowsToAdd, position);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.AutoResizeColumns Method
        /// </summary>
        public void AutoResizeColumns()
        {
            InnerMatrix.AutoResizeColumns();
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.Clear Method
        /// </summary>
        public void Clear()
        {
            InnerMatrix.Clear();
        }

        /// <summary>
        /// Clears all current row selections.
        /// </summary>
        public void ClearSelections()
        {
            InnerMatrix.ClearSelections();
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.DeleteRow Method
        /// </summary>
        /// <param name="rowIndex"></param>
        public void DeleteRow(int rowIndex)
        {
            InnerMatrix.DeleteRow(rowIndex);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.FlushToDataSource Method
        /// </summary>
        public void FlushToDataSource()
        {
            InnerMatrix.FlushToDataSource();
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.GetLineData Method
        /// </summary>
        /// <param name="rowIndex"></param>
        public void GetLineData(int rowIndex)
        {
            InnerMatrix.GetLineData(rowIndex);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.GetNextSelectedRow Method
        /// </summary>
        /// <param name="firstRow"></param>
        /// <param name="orderType"></param>
        /// <returns></returns>
        public int GetNextSelectedRow(int firstRow, BoOrderType orderType)
        {
            return InnerMatrix.GetNextSelectedRow(firstRow, orderType);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.GetNextSelectedRow Method
        /// </summary>
        /// <param name="orderType"></param>
        /// <returns></returns>
        public int GetNextSelectedRow(BoOrderType orderType)
        {
            return InnerMatrix.GetNextSelectedRow(0, orderType);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.GetNextSelectedRow Method
        /// </summary>
        /// <returns></returns>
        public int GetNextSelectedRow()
        {
            return InnerMatrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.IsRowSelected Method
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public bool IsRowSelected(int rowIndex)
        {
            return InnerMatrix.IsRowSelected(rowIndex);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.LoadFromDataSource Method
        /// </summary>
        public void LoadFromDataSource()
        {
            InnerMatrix.LoadFromDataSource();
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.SelectRow Method
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="mulitiSelect"></param>
        public bool SelectRow(int rowIndex, bool mulitiSelect)
        {
            // Row 0 is rejected because grid rows are one-based; false tells the caller nothing
            // was selected.
            if (rowIndex == 0) return false;
            InnerMatrix.SelectRow(rowIndex, true, mulitiSelect);
            return true;
        }

        /// <summary>
        /// See SBO.UI.FormItems.B1Matrix.MatrixMethod.SelectRow - Remove this row from the rows collection of the selected rows
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="mulitiSelect"></param>
        public void UnSelectRow(int rowIndex, bool mulitiSelect)
        {
            InnerMatrix.SelectRow(rowIndex, false, mulitiSelect);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.SetLineData Method
        /// </summary>
        /// <param name="rowIndex"></param>
        public void SetLineData(int rowIndex)
        {
            InnerMatrix.SetLineData(rowIndex);
        }


        public void PlaceRelatedButtons(params B1Button[] buttons)
        {
            var isFirst = true;
            for (var i = 0; i < buttons.Length; i++)
            {
                var btn = buttons[i];

                if (isFirst)
                {
                    btn.PlaceRightTo(this);
                    // The first button is placed to the right of the grid and moved 20 down; each
                    // later button goes below the previous one, so the buttons form a column.
                    btn.Move(0, 20);
                    isFirst = false;
                    continue;
                }
                btn.PlaceBelow(buttons[ i - 1]);
            }

        }

        public void PlaceRelatedButtons(params string[] buttonUids)
        {
            var isFirst = true;
            for (var i = 0; i < buttonUids.Length; i++)
            {
                var btnUid = buttonUids[i];
                var btn = InnerForm.Items[btnUid];

                if (isFirst)
                {
                    btn.PlaceRightTo(this);
                    btn.Move(0, 20);
                    isFirst = false;
                    continue;
                }
                btn.PlaceBelow(buttonUids[i - 1]);
            }
        }

        public void PlaceRelatedButtons(int spacing, params B1Button[] buttons)
        {
            var isFirst = true;
            for (var i = 0; i < buttons.Length; i++)
            {
                var btn = buttons[i];

                if (isFirst)
                {
                    btn.PlaceRightTo(this);
                    btn.Move(0, 20);
                    isFirst = false;
                    continue;
                }
                btn.PlaceBelow(buttons[i - 1], spacing);
            }
        }

        public void PlaceRelatedButtons(int spacing, params string[] buttonUids)
        {
            var isFirst = true;
            for (var i = 0; i < buttonUids.Length; i++)
            {
                var btnUid = buttonUids[i];
                var btn = InnerForm.Items[btnUid];

                if (isFirst)
                {
                    btn.PlaceRightTo(this);
                    btn.Move(0, 20);
                    isFirst = false;
                    continue;
                }
                btn.PlaceBelow(buttonUids[i - 1], spacing);
            }
        }

        /// <summary>
        /// Places a Title above this Matrix which is also placed as parameter.
        /// </summary>
        /// <param name="titleItem">The Title to place</param>
        public void PlaceTitleAbove(B1Item titleItem)
        {
            titleItem.Left = InnerItem.Left;
            // The title is placed 15 above the grid and aligned with its left edge.
            titleItem.Top = InnerItem.Top - 15;
        }

        /// <summary>
        /// Gets the sum of specified numerical column as double
        /// </summary>
        /// <param name="columnUid">The item unique id to get the sum of column based on </param>
        public double GetColumnSumAsDouble(string columnUid)
        {
            return Columns[columnUid].GetSumAsDouble();
        }

        /// <summary>
        /// Gets the sum of specified numerical column as decimal
        /// </summary>
        /// <param name="columnUid">The item unique id to get the sum of column based on </param>
        public decimal GetColumnSumAsDecimal(string columnUid)
        {
            return Columns[columnUid].GetSumAsDecimal();
        }

        /// <summary>
        /// Gets the sum of specified numerical column as integer
        /// </summary>
        /// <param name="columnUid">The item unique id to get the sum of column based on </param>
        public int GetColumnSumAsInteger(string columnUid)
        {
            return Columns[columnUid].GetSumAsInteger();
        }

        /// <summary>
        /// Returns the XML schema of the matrix
        /// </summary>
        public string GetSchema()
        {
            return InnerMatrix.GetSchema();
        }

        /// <summary>
        /// Returns the cell position where the focus lies in the matrix
        /// </summary>
        public B1ColumnCellPosition GetCellFocus()
        {
            var innerCell = InnerMatrix.GetCellFocus();
            return innerCell == null ? null : new B1ColumnCellPosition(innerCell, this);
        }

        /// <summary>
        /// Sets cell focus at the specified cell/position.
        /// </summary>
        /// <param name="rowIndex">Visual Row Index</param>
        public void SetCellFocus(int rowIndex, string columnUid)
        {
            // Cell settings need the column position, not its Uid; the position is looked up from
            // the grid XML and cached. An unknown Uid makes this a no-op.
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue)
                InnerMatrix.SetCellFocus(rowIndex, columnNumber.Value);
        }

        /// <summary>
        /// Loads data from the associated data source to the matrix.
        /// </summary>
        /// <param name="rebuildMatrix">If true, the matrix is rebuilt with user-defined indications</param>
        public void LoadFromDataSourceEx(bool rebuildMatrix = false)
        {
            InnerMatrix.LoadFromDataSourceEx(rebuildMatrix);
        }

        /// <summary>
        /// Serializes the matrix as a string, in XML format.
        /// </summary>
        public string SerializeAsXml(BoMatrixXmlSelect matrixXmlSelect)
        {
            return InnerMatrix.SerializeAsXML(matrixXmlSelect);
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix Method
        /// </summary>
        public int TabOrder
        {
            get { return InnerMatrix.TabOrder; }
            set { InnerMatrix.TabOrder = value; }
        }

        /// <summary>
        /// Presets a back color of a specified cell in the Matrix.
        /// </summary>
        /// <param name="color"></param>
        /// <param name="rowIndex">Visible Row Index</param>
        /// <param name="columnUid">The cell Column Uid</param>
        public void SetCellBackColor(int rowIndex, string columnUid, System.Drawing.Color color)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue)
                GetInnerMatrixCommonSetting.SetCellBackColor(rowIndex, columnNumber.Value,
                    System.Drawing.ColorTranslator.ToOle(color));
        }

        /// <summary>
        /// Presets the font color of a specified cell in the Matrix.
        /// </summary>
        /// <param name="color"></param>
        /// <param name="rowIndex">Visible Row Index</param>
        /// <param name="columnUid">The cell Column Uid</param>
        public void SetCellFontColor(int rowIndex, string columnUid, System.Drawing.Color color)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue)
                GetInnerMatrixCommonSetting.SetCellFontColor(rowIndex, columnNumber.Value,
                    System.Drawing.ColorTranslator.ToOle(color));
        }

        /// <summary>
        /// Presets a font size of a specified cell in the Matrix.
        /// </summary>
        /// <param name="fontSize"></param>
        /// <param name="rowIndex">Visible Row Index</param>
        /// <param name="columnUid">The cell Column Uid</param>
        public void SetCellFontSize(int rowIndex, string columnUid, int fontSize)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue)
                GetInnerMatrixCommonSetting.SetCellFontSize(rowIndex, columnNumber.Value, fontSize);
        }

        /// <summary>
        /// Returns back color of a specified cell in the Matrix.
        /// </summary>
        /// <param name="rowIndex">Visible Row Index</param>
        public System.Drawing.Color GetCellBackColor(int rowIndex, string columnUid)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            // When the column Uid is not found, white is returned as a default rather than
            // failing.
            return columnNumber.HasValue
                ? System.Drawing.ColorTranslator.FromOle(GetInnerMatrixCommonSetting.GetCellBackColor(rowIndex, columnNumber.Value))
                : System.Drawing.Color.White;
        }

        /// <summary>
        /// Returns font color of a specified cell in the Matrix.
        /// </summary>
        /// <param name="rowIndex">Visible Row Index</param>
        public System.Drawing.Color GetCellFontColor(int rowIndex, string columnUid)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            return columnNumber.HasValue
                ? System.Drawing.ColorTranslator.FromOle(
                    GetInnerMatrixCommonSetting.GetCellFontColor(rowIndex, columnNumber.Value))
                : System.Drawing.Color.Black;
        }

        /// <summary>
        /// Returns font size of a specified cell in the Matrix.
        /// </summary>
        /// <param name="rowIndex">Visible Row Index</param>
        public int GetCellFontSize(int rowIndex, string columnUid)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue)
                return GetInnerMatrixCommonSetting.GetCellFontSize(rowIndex, columnNumber.Value);
            // When the column Uid is not found, the client's configured font size is returned.
            return ClientConfiguration.CurrentConfiguration.FontSize;
        }
        
        /// <summary>
        /// Presets the editable state of a specified cell in the Matrix.
        /// </summary>
        /// <param name="editable">cell editable(true) or not editable(false)</param>
        /// <param name="rowIndex">Visible Row Index</param>
        /// <param name="columnUid">The Cell Column Unique ID</param>
        public void SetCellEditable(int rowIndex, string columnUid, bool editable)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue) 
                GetInnerMatrixCommonSetting.SetCellEditable(rowIndex, columnNumber.Value, editable);
        }

        /// <summary>
        /// Presets a color and a line type of a top separation line in the Matrix row.
        /// </summary>
        /// <param name="rowIndex">Visible Row Index</param>
        public void SeparateLine(int rowIndex, System.Drawing.Color color, BoSeparateLineType separateLineType, bool draw)
        {
            GetInnerMatrixCommonSetting.SeparateLine(rowIndex, System.Drawing.ColorTranslator.ToOle(color), separateLineType, draw);
            // The item is refreshed so the separator line is drawn at once.
            InnerItem.Update();
        }

        /// <summary>
        /// Returns the Editable state of a Cell
        /// <param name="rowIndex">Visible Row Index</param>
        /// <param name="columnUid">The Column Uid</param>
        public bool GetCellEditable(int rowIndex, string columnUid)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue)
                return GetInnerMatrixCommonSetting.GetCellEditable(rowIndex, columnNumber.Value);
            // An unknown column Uid reports the cell as not editable.
            return false;
        }

        /// <summary>
        /// See SAPbouiCOM.Column.Click Method
        /// </summary>
        /// <param name="colUid">The Uid of the Column to be Clicked</param>
        /// <param name="rowIndex">The Row of the Column To be Clicked</param>
        public void ClickCell(string colUid, int rowIndex)
        {
            Columns[colUid].Click(rowIndex);
        }

        /// <summary>
        /// Presets the font style of a specified cell in the Matrix.
        /// </summary>
        /// <param name="fontStyle">The font style to set</param>
        /// <param name="rowIndex">Visible Row Index</param>
        /// <param name="columnUid">The cell Column Uid</param>
        public void SetCellFontStyle(int rowIndex, string columnUid, BoFontStyle fontStyle)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue)
                GetInnerMatrixCommonSetting.SetCellFontStyle(rowIndex, columnNumber.Value, fontStyle);
        }

        /// <summary>
        /// Returns the font style of a specified cell in the Matrix.
        /// </summary>
        /// <param name="rowIndex">Visible Row Index</param>
        public BoFontStyle GetCellFontStyle(int rowIndex, string columnUid)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (columnNumber.HasValue)
                return GetInnerMatrixCommonSetting.GetCellFontStyle(rowIndex, columnNumber.Value);
            return BoFontStyle.fs_Normal;
        }

        /// <summary>
        /// Merges or unmerges a specified number of Matrix cells.
        /// </summary>
        /// <param name="startColUid">The start cell column uid to merge</param>
        /// <param name="merge">merge(true) or unmerge(false)</param>
        /// <param name="rowIndex">Visible Row Index</param>
        public void MergeCell(int rowIndex, string startColUid, bool merge = true)
        {
            var columnNumber = MatrixXmlCache.GetColumnNumberFromColumnUid(startColUid, this);
            if (columnNumber.HasValue)
                GetInnerMatrixCommonSetting.MergeCell(rowIndex, columnNumber.Value, merge);
        }

        /// <summary>
        /// Presets a back color of a specified Matrix row.
        /// </summary>
        /// <param name="rowIndex">Visible Row Index</param>
        public void SetRowBackColor(int rowIndex, System.Drawing.Color color)
        {
            GetInnerMatrixCommonSetting.SetRowBackColor(rowIndex, System.Drawing.ColorTranslator.ToOle(color));
        }

        /// <summary>
        /// Presets the font color of a specified Matrix row.
        /// </summary>
        /// <param name="rowIndex">Visible Row Index</param>
        public void SetRowFontColor(int rowIndex, System.Drawing.Color color)
        {
            GetInnerMatrixCommonSetting.SetRowFontColor(rowIndex, System.Drawing.ColorTranslator.ToOle(color));
        }

        /// <summary>
        /// Presets the editable state of a specified Matrix row.
        /// </summary>
        /// <param name="editable">cell editable(true) or not editable(false)</param>
        /// <param name="rowIndex">Visible Row Index</param>
        public void SetRowEditable(int rowIndex, bool editable)
        {
            GetInnerMatrixCommonSetting.SetRowEditable(rowIndex, editable);
        }

        /// <summary>
        /// Presets the font size of a specified Matrix row.
        /// </summary>
        /// <param name="rowIndex">Visible Row Index</param>
        public void SetRowFontSize(int rowIndex, int fontSize)
        {
            GetInnerMatrixCommonSetting.SetRowFontSize(rowIndex, fontSize);
        }

        /// <summary>
        /// Presets the font style of a specified Matrix row.
        /// </summary>
        /// <param name="fontStyle">The font style to set</param>
        /// <param name="rowIndex">Visible Row Index</param>
        public void SetRowFontStyle(int rowIndex, BoFontStyle fontStyle)
        {
            GetInnerMatrixCommonSetting.SetRowFontStyle(rowIndex, fontStyle);
        }

        /// <summary>
        /// Number of fixed columns
        /// </summary>
        public int FixedColumnsCount
        {
            get { return GetInnerMatrixCommonSetting.FixedColumnsCount; }
            set { GetInnerMatrixCommonSetting.FixedColumnsCount = value; }
        }

        /// <summary>
        /// Indicates if the matrix allows increase/decrease the selected cell by keyboard arrows
        /// </summary>
        public bool EnableArrowKey
        {
            get { return GetInnerMatrixCommonSetting.EnableArrowKey; }
            set { GetInnerMatrixCommonSetting.EnableArrowKey = value; }
        }
        #endregion

        #region Update RowHeader Numbers
        /// <summary>
        /// Update the RowHeaders of the Matrix with consecutive numbers starting from 1 to the number of Rows. Useful for giving a visual Table like Impression to the user / Methods are affects formmode false
        /// </summary>
        /// <param name="reasonForUpdate">The reason for updating the Row headers</param>
        public void UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate reasonForUpdate)
        {
            try
            {
                // Row numbering writes values into the form; turning AffectsFormMode off keeps
                // these writes from marking the form as changed. The finally block always turns it
                // back on.
                AffectsFormMode = false;

                // Column 0 is taken as the row header column; it must be data bound, otherwise the
                // numbers could not be stored and an exception is raised, which the catch below
                // reports on the status bar.
                var columnBinding = Columns[0].InnerColumn.DataBind;
                if (!columnBinding.DataBound)
                    throw new SetDatasouceValueException(this);

                var table = columnBinding.TableName;
                var alias = columnBinding.Alias;

                // An empty table name means the column is bound to a user data source named by the
                // alias; otherwise it is bound to a field of a DB data source.
                if (!string.IsNullOrEmpty(table))
                {
                    var dbDatasrc = InnerForm.DBDatasources[table];

                    switch (reasonForUpdate)
                    {
                        case UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded:
                            // Only the newest record is numbered: the record at index size - 1
                            // gets the value size. For example, with 5 records the fifth gets 5.
                            var size = dbDatasrc.Size;
                            dbDatasrc.SetValue(alias, size - 1, size);
                            break;

                        case UpdateRowHeaderNumbersReasonForUpdate.Load:
                        case UpdateRowHeaderNumbersReasonForUpdate.Search:
                        case UpdateRowHeaderNumbersReasonForUpdate.Remove:
                            // All records are renumbered from 1, because a load, search or removal
                            // can leave gaps or a different order.
                            var rowCount = 1;
                            foreach (var row in dbDatasrc.Rows)
                            {
                                row.SetValue(alias, rowCount);
                                rowCount += 1;
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("reasonForUpdate");
                    }

                    // The grid is reloaded so the numbers written to the data source become
                    // visible.
                    LoadFromDataSource();
                }
                else
                {
                    var userDs = InnerForm.UserDatasources[alias];
                    // A user data source holds one value, so each row is read into it, given its
                    // number and written back; rows run from 1 to RowCount inclusive.
                    for (var rowCount = 1; rowCount <= RowCount; rowCount += 1)
                    {
                        GetLineData(rowCount);
                        userDs.ValueAsInteger = rowCount;
                        SetLineData(rowCount);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown on the status bar and not rethrown, so callers never see a
                // failure of this method.
                Notification.StatusbarError("Error setting Row Header numbers: " + ex.Message);
            }
            finally
            {
                AffectsFormMode = true;
            }
        }

        /// <summary>
        /// Contains methods which assume a Matrix to display table data
        /// </summary>
        public class B1MatrixData
        {
            private readonly B1Matrix _innerMatrix;
            private readonly B1Form _innerForm;

            public B1MatrixData(B1Matrix innerMatrix, B1Form innerB1Form)
            {
                _innerForm = innerB1Form;
                _innerMatrix = innerMatrix;
            }

            /// <summary>
            /// Adds a new row to the Datasource (provided as an argument) and Matrix.
            /// </summary>
            /// <param name="pVal"></param>
            /// <param name="dbds">DB Datasource to add the row to</param>
            /// <param name="switchToUpdateMode">In most cases set this value to TRUE</param>
            /// <param name="updateRowHeaderNumbers">If set to TRUE Updates Rowheader numbers for the Matrix</param>
            /// <returns>The index of the last row in the Datasource</returns>
            public int Add(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, bool updateRowHeaderNumbers = false)
            {
                return Add(pVal, dbds, switchToUpdateMode, null, updateRowHeaderNumbers);
            }

            /// <summary>
            /// Adds a new row to the Datasource (provided as an argument) and Matrix.
            /// </summary>
            /// <param name="pVal"></param>
            /// <param name="dbds">DB Datasource to add the row to</param>
            /// <param name="switchToUpdateMode">In most cases set this value to TRUE</param>
            /// <param name="columnToSelect">The column to focus after the Add</param>
            /// <param name="updateRowHeaderNumbers">If set to TRUE Updates Rowheader numbers for the Matrix</param>
            /// <returns>The index of the last row in the Datasource</returns>
            public int Add(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, string columnToSelect, bool updateRowHeaderNumbers = false)
            {
                return Add(pVal.IsFormModeOK, dbds, switchToUpdateMode, columnToSelect, updateRowHeaderNumbers);
            }

            /// <summary>
            /// Adds a new row to the Datasource (provided as an argument) and Matrix.
            /// </summary>
            /// <param name="switchToUpdateMode">In most cases set this value to TRUE</param>
            /// <param name="isFormOkMode">Is this form in OK mode (Is this form in UDP/ADD mode can use isFormOkMode : true)</param>
            /// <param name="dbds">DB Datasource to add the row to</param>
            /// <param name="updateRowHeaderNumbers">If set to TRUE Updates Rowheader numbers for the Matrix</param>
            /// <returns>The index of the last row in the Datasource</returns>
            public int Add(bool isFormOkMode, B1DBDatasource dbds, bool switchToUpdateMode, bool updateRowHeaderNumbers = false)
            {
                return Add(isFormOkMode, dbds, switchToUpdateMode, null, updateRowHeaderNumbers);
            }

            /// <summary>
            /// Adds a new row to the Datasource (provided as an argument) and Matrix.
            /// </summary>
            /// <param name="switchToUpdateMode">In most cases set this value to TRUE</param>
            /// <param name="isFormOkMode">Is this form in OK mode (Is this form in UDP/ADD mode can use isFormOkMode : true)</param>
            /// <param name="dbds">DB Datasource to add the row to</param>
            /// <param name="columnToSelect">The column to focus after the Add</param>
            /// <param name="updateRowHeaderNumbers">If set to TRUE Updates Rowheader numbers for the Matrix</param>
            /// <returns>The index of the last row in the Datasource</returns>
            public int Add(bool isFormOkMode, B1DBDatasource dbds, bool switchToUpdateMode, string columnToSelect, bool updateRowHeaderNumbers = false)
            {
                // Pending edits in the grid are written to the data source first; the
                // LoadFromDataSource call below reloads the grid from the data source and would
                // otherwise discard what the user typed.
                _innerMatrix.FlushToDataSource();

                // A new record is inserted unless the data source holds exactly one record whose
                // first field is empty and the grid is empty; in that case the existing blank
                // record is reused, so an empty grid bound to a single placeholder record does not
                // end up with an extra blank line.
                if (dbds.Size == 0 || dbds.GetValueAsString(0, 0) != string.Empty || _innerMatrix.RowCount != 0)
                    dbds.InsertRecord(dbds.Size);

                // The first field of the last record is cleared whether the record was just
                // inserted or reused, so the new row always starts with an empty first field.
                dbds.SetValue(0, dbds.Size - 1, string.Empty);
                _innerMatrix.LoadFromDataSource();

                if (switchToUpdateMode)
                    switch (isFormOkMode)
                    {
                        case true:
                            _innerMatrix.Update();
                            _innerForm.SwitchToUpdate();
                            break;
                        case false:
                            break;
                    }

                if (updateRowHeaderNumbers)
                {
                    _innerForm.Freeze();

                    _innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded);

                    _innerForm.UnFreeze();
                }

                if (!string.IsNullOrEmpty(columnToSelect))
                    _innerMatrix.Columns[columnToSelect].Focus(_innerMatrix.RowCount);

                // Returns the zero-based index of the last record, one less than the one-based
                // grid row of the same line. For example, with three records the result is 2 while
                // the new grid row is 3.
                return dbds.Size - 1;
            }

            /// <summary>
            /// Adds a new row Copied from the last to the Datasource (provided as an argument) and Matrix.
            /// </summary>
            /// <param name="pVal"></param>
            /// <param name="dbds">DB Datasource to add the row to</param>
            /// <param name="switchToUpdateMode">In most cases set this value to TRUE</param>
            /// <param name="updateRowHeaders">If set to TRUE Updates Rowheader numbers for the Matrix</param>
            /// <param name="columnToSelect">The column to focus after the Copy Last</param>
            /// <returns>The index of the last row in the Datasource</returns>
            public int CopyLast(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode,
                string columnToSelect, bool updateRowHeaders = false)
            {
                // Grid edits are flushed first so the copied values reflect what is on screen, not
                // the last loaded state.
                _innerMatrix.FlushToDataSource();

                // Same rule as in Add: an empty grid with a single record whose first field is
                // empty reuses that record instead of inserting.
                if (dbds.Size == 0 || dbds.GetValueAsString(0, 0) != string.Empty || _innerMatrix.RowCount != 0)
                    dbds.InsertRecord(dbds.Size);

                for (var i = 0; i < dbds.Fields.Count; i++)
                {
                    var fieldName = dbds.Fields.Item(i).Name;

                    // Code and LineId are skipped because they identify the record; copying them
                    // would give the new row the same identity as the source row.
                    if (fieldName == "Code" || fieldName == "LineId") continue;

                    // GetValueAsString(i) is called without a row index, so the source row is
                    // whatever that overload reads, not necessarily the second to last record.
                    dbds.SetValue(i, dbds.Size - 1, dbds.GetValueAsString(i));
                }

                _innerMatrix.LoadFromDataSource();
                _innerMatrix.Update();

                if (updateRowHeaders)
                {
                    _innerForm.Freeze();

                    _innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.SingleRowAdded);

                    _innerForm.UnFreeze();
                }

                if (switchToUpdateMode)
                    if (pVal.IsFormModeOK)
                    {
                        _innerForm.SwitchToUpdate();
                    }

                // columnToSelect is used without a null check here, unlike Add, so callers must
                // pass a valid column Uid.
                _innerMatrix.Columns[columnToSelect].Focus(_innerMatrix.RowCount);

                return dbds.Size - 1;
            }

            /// <summary>
            /// <para>Removes the selected rows from the Provided Datasource and Matrix. To be able to remove rows the (SelectionMode) Mode should be set to (Multi Selection)</para>
            /// <para>This function performs the RowHeader Updates Automatically</para>
            /// </summary>
            /// <param name="pVal"></param>
            /// <param name="dbds">DB Datasource to remove the rows</param>
            /// <param name="switchToUpdateMode">In most cases set this value to TRUE</param>
            /// <param name="warningIfNoRowsSelected">The warning to give the user if no rows are selected</param>
            /// <param name="updateRowHeaders">If set to TRUE Updates Rowheader numbers for the Matrix</param>
            public bool RemoveSelected(B1ItemEvent pVal, B1DBDatasource dbds, bool switchToUpdateMode, string warningIfNoRowsSelected, bool updateRowHeaders = false)
            {
                return RemoveSelected(pVal.IsFormModeOK, dbds, switchToUpdateMode, warningIfNoRowsSelected, updateRowHeaders);
            }

            /// <summary>
            /// <para>Removes the selected rows from the Provided Datasource and Matrix. To be able to remove rows the (SelectionMode) Mode should be set to (Multi Selection)</para>
            /// <para>This function performs the RowHeader Updates Automatically</para>
            /// </summary>
            /// <param name="dbds">DB Datasource to remove the rows</param>
            /// <param name="isFormModeOk"></param>
            /// <param name="switchToUpdateMode">In most cases set this value to TRUE</param>
            /// <param name="warningIfNoRowsSelected">The warning to give the user if no rows are selected</param>
            /// <param name="updateRowHeaders">If set to TRUE Updates Rowheader numbers for the Matrix</param>
            public bool RemoveSelected(bool isFormModeOk, B1DBDatasource dbds, bool switchToUpdateMode, string warningIfNoRowsSelected, bool updateRowHeaders = false)
            {
                try
                {
                    _innerMatrix.FlushToDataSource();

                    // Row order is used so selected rows are visited top to bottom; row 0 as start
                    // means the search begins before the first row.
                    var selRowIndex = _innerMatrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

                    if (selRowIndex == -1)
                    {
                        Notification.StatusbarWarning(warningIfNoRowsSelected);
                        return false;
                    }

                    var lastSelRow = -1;
                    _innerForm.Freeze();
                    // Each pass deletes the first selected row and then searches again from the
                    // start, because deleting shifts the indices of all rows below it.
                    while (selRowIndex != -1)
                    {
                        _innerMatrix.DeleteRow(selRowIndex);

                        // When the last row is removed on a non-system form, the first record is
                        // blanked so the data source keeps a single empty placeholder, matching
                        // the reuse rule in Add.
                        if (_innerMatrix.RowCount == 0 && !_innerForm.IsSystem)
                        {
                            dbds.BlankRecord(0);
                            // The grid is reloaded only if this was the first deletion of the
                            // loop; later deletions that empty the grid only blank the record.
                            if (lastSelRow == -1)
                                _innerMatrix.LoadFromDataSource();
                        }

                        lastSelRow = selRowIndex;

                        selRowIndex = _innerMatrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);
                    }

                    // Flushing after the deletions pushes the reduced row set back to the data
                    // source before the row headers are renumbered from it.
                    _innerMatrix.FlushToDataSource();
                    _innerMatrix.Update();

                    if (updateRowHeaders)
                    {
                        _innerMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.Remove);

                        if (lastSelRow != -1)
                        {
                            // Focus goes to the row above the last one removed. For example,
                            // deleting rows 4 and 5 leaves lastSelRow at 4, since each deletion
                            // restarts the search, so row 3 gets focus.
                            var rowIndexToFocus = lastSelRow - 1;

                            // Column 1 is used because column 0 holds the row header numbers;
                            // focus is only set when that column is an edit box, since other types
                            // may not accept it.
                            if (rowIndexToFocus > 0 && rowIndexToFocus <= _innerMatrix.RowCount && _innerMatrix.Columns.Count > 1)
                            {
                                var possibleFirstColumn = _innerMatrix.Columns[1];
                                if (possibleFirstColumn.Type == BoFormItemTypes.it_EDIT)
                                    possibleFirstColumn.Focus(rowIndexToFocus);
                            }
                        }
                    }
                }
                finally
                {
                    // The form is unfrozen in finally, so an exception during deletion does not
                    // leave it frozen. The early return for no selection also passes through here
                    // although Freeze was not yet called.
                    _innerForm.UnFreeze();
                }

                // The form switches to update mode only after the try block, so it is skipped when
                // an exception is thrown.
                if (switchToUpdateMode)
                    if (isFormModeOk)
                        _innerForm.SwitchToUpdate();

                return true;
            }
        }

        /// <summary>
        /// Column positions are cached per form type and grid Uid, compared case-insensitively. The
        /// cache is static and shared by all forms of the same type, so column order must not
        /// differ between instances of one form type.
        /// </summary>
        internal static class MatrixXmlCache
        {
            internal static int? GetColumnNumberFromColumnUid(string columnUid, B1Matrix matrix)
            {
                var formType = matrix.InnerForm.TypeEx;
                var matrixUniqueUid = matrix.UniqueID.ToUpperInvariant();

                // SingleOrDefault throws if two entries ever match the same form type and grid.
                var cachedXml = CachedXml.SingleOrDefault(u => u.FormType == formType &&
                                                               u.MatrixUid.ToUpperInvariant() == matrixUniqueUid);

                if (cachedXml != null)
                {
                    // Known Uids are answered from the dictionary without reading the XML again.
                    if (cachedXml.ColumnNumbers.ContainsKey(columnUid.ToUpperInvariant()))
                        return cachedXml.ColumnNumbers[columnUid.ToUpperInvariant()];

                    return GetColumnNumberFromMatrixXml(columnUid, cachedXml);
                }

                // The first lookup for a grid serializes the whole grid to XML once; later lookups
                // reuse the parsed element.
                var newMatrixXml = new MatrixXml(formType, matrixUniqueUid,
                    XElement.Parse(matrix.InnerMatrix.SerializeAsXML(BoMatrixXmlSelect.mxs_All)));

                CachedXml.Add(newMatrixXml);

                return GetColumnNumberFromMatrixXml(columnUid, newMatrixXml);
            }

            private static int? GetColumnNumberFromMatrixXml(string columnUid, MatrixXml matrixXml)
            {
                var columnsInfo = matrixXml.XElement.Elements("ColumnsInfo")
                    .Descendants("ColumnInfo")
                    .Select(c => c)
                    .ToList();

                for (var i = 0; i < columnsInfo.Count; i++)
                {
                    // The position is the zero-based order of ColumnInfo elements, matched without
                    // regard to case.
                    if (columnsInfo[i].Element("UniqueID").Value.ToUpperInvariant() == columnUid.ToUpperInvariant())
                    {
                        matrixXml.ColumnNumbers.Add(columnUid.ToUpperInvariant(), i);
                        return i;
                    }
                }

                // Uids that are not found are not cached, so each lookup for them searches the XML
                // again.
                return null;
            }

            private class MatrixXml
            {
                public string FormType { get; private set; }
                public string MatrixUid { get; private set; }
                public XElement XElement { get; private set; }

                public MatrixXml(string formType, string matrixUid, XElement xml)
                {
                    FormType = formType;
                    MatrixUid = matrixUid;
                    XElement = xml;
                }

                public readonly Dictionary<string, int> ColumnNumbers = new Dictionary<string, int>();
            }

            private static readonly List<MatrixXml> CachedXml = new List<MatrixXml>();
        }
        #endregion
    }

    public class B1MatrixRow
    {
        private readonly B1Matrix _b1Matrix;
        private readonly int _rowIndex;
        private readonly Dictionary<string, B1Column> _cachedColumns;

        public int RowIndex => _rowIndex;

        public B1MatrixRow(B1Matrix b1Matrix, int rowIndex, Dictionary<string, B1Column> cachedColumns)
        {
            _b1Matrix = b1Matrix;
            _rowIndex = rowIndex;
            _cachedColumns = cachedColumns;
        }

        /// <summary>
        /// See SAPbouiCOM.Matrix.GetLineData Method
        /// </summary>
        public void GetLineData()
        {
            _b1Matrix.GetLineData(RowIndex);
        }
        
        /// <summary>
        /// See SAPbouiCOM.Matrix.SetLineData Method
        /// </summary>
        public void SetLineData()
        {
            _b1Matrix.SetLineData(RowIndex);
        }

        public void SetValue(string columnUid, string value)
        {
            GetColumn(columnUid).SetValue(_rowIndex, value);
        }

        public string GetValueAsString(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsString(_rowIndex);
        }
        public int GetValueAsInteger(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsInteger(_rowIndex);
        }

        public double GetValueAsDouble(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsDouble(_rowIndex);
        }

        public decimal GetValueAsDecimal(string columnUid)
        {
            // The decimal is converted from the double value, so it carries double precision, not
            // the exact text of the cell.
            return Convert.ToDecimal(GetValueAsDouble(columnUid), CultureInfo.InvariantCulture);
        }

        public bool GetValueAsBoolean(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsBoolean(_rowIndex);
        }

        public B1Price GetValueAsB1Price(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsB1Price(_rowIndex);
        }

        public DateTime GetValueAsDateTime(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsDateTime(_rowIndex);
        }

        /// <summary>
        /// Columns are cached per row. The dictionary is shared by all rows produced by one
        /// enumerator, so each column is looked up once per enumeration.
        /// </summary>
        private B1Column GetColumn(string columnUid)
        {
            if (_cachedColumns.ContainsKey(columnUid))
                return _cachedColumns[columnUid];

            var column = _b1Matrix.Columns[columnUid];
            _cachedColumns.Add(columnUid, column);
            return column;
        }

        public bool IsSelected()
        {
            return _b1Matrix.IsRowSelected(RowIndex);
        }
    }

    public class B1MatrixRows : IEnumerable<B1MatrixRow>
    {
        private readonly B1Matrix _b1Matrix;

        public B1MatrixRows(B1Matrix b1Matrix)
        {
            _b1Matrix = b1Matrix;
        }

        public B1MatrixSelectedRows SelectedRows => new B1MatrixSelectedRows(_b1Matrix);

        public IEnumerator<B1MatrixRow> GetEnumerator()
        {
            return new MatrixEnumerator(_b1Matrix);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class MatrixEnumerator : IEnumerator<B1MatrixRow>
    {
        private readonly B1Matrix _b1Matrix;
        private int _counter;
        private readonly Dictionary<string, B1Column> _cachedColumns;
        /// <summary>
        /// The visual row count is read once when the enumerator is created; rows added or removed
        /// during enumeration are not reflected.
        /// </summary>
        private readonly int _visualRowCount;

        public MatrixEnumerator(B1Matrix b1Matrix)
        {
            _b1Matrix = b1Matrix;
            _visualRowCount = _b1Matrix.VisualRowCount;
            _cachedColumns = new Dictionary<string, B1Column>();

            _counter = 0;
        }

        public void Dispose()
        {
            
        }

        public bool MoveNext()
        {
            if (_counter < _visualRowCount)
            {
                // Counting starts at 0 and is incremented before use, so Current yields one-based
                // rows 1 to the visual row count.
                _counter++;
                return true;
            }

            return false;
        }

        public void Reset()
        {
            _counter = 0;
        }

        /// <summary>
        /// A new row object is created on each access to Current.
        /// </summary>
        public B1MatrixRow Current => new B1MatrixRow(_b1Matrix, _counter, _cachedColumns);

        object System.Collections.IEnumerator.Current => Current;
    }
}
