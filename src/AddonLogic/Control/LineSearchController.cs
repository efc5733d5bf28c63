/*
 * Finds the next row in a matrix or grid whose search columns contain the text typed into a search
 * field, and adds that search field, a label and a button above a matrix on a form. DoLineSearch
 * dispatches by item type: grids go to DoLineSearchOnGrid, matrices with up to 500 visual rows go
 * to DoLineSearchOnMatrix, and larger ones go to DoLineSearchOnMatrixWithManyRecords. That last
 * method reads one XML snapshot through ConvertXmlToData and falls back to the cell-by-cell search
 * if anything throws. Each search starts after the current selection, wraps round to the top and
 * stops when it comes back to the selection, skipping rows where an exclude column holds a listed
 * value. DesignLineSearch lays out the controls either directly on the form or through an XML
 * generator that is applied at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SAPbouiCOM;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;

namespace SBO.AddonLogic.Control
{
    /// <summary>
    /// Lets the user do a search on a unspecified line to be bought forward
    /// </summary>
    public class LineSearchController
    {
        #region Public Methods

        /// <summary>
        /// Performs the line search action
        /// </summary>
        /// <param name="eventForm"></param>
        /// <param name="model"></param>
        /// <param name="selectionType"></param>
        public void DoLineSearch(B1Form eventForm, LineSearchParameters model, LineSearchSelectionType selectionType = LineSearchSelectionType.RowSelection)
        {
            // model supplies every id used below, so a null is rejected before the form is
            // touched.
            if (model == null) throw new ArgumentNullException("model");

            // The term is lowercased once here, and every candidate value is lowercased before the
            // ordinal substring test, which makes the match case-insensitive; whitespace counts as
            // input, so only a truly empty field reaches the warning below.
            string searchTerm = eventForm.EditTexts[model.SearchField].ValueAsString.ToLowerInvariant();
            if (searchTerm != string.Empty)
            {
                B1Item item = eventForm.Items[model.ItemUid];

                // Clicking the folder item brings up that folder's pane before the search selects
                // or focuses a row.
                if (!string.IsNullOrWhiteSpace(model.FolderUid))
                {
                    eventForm.Items[model.FolderUid].Click();
                }

                // Only matrices and grids are searched; any other item type falls through the
                // switch without a message.
                switch (item.Type)
                {
                    case BoFormItemTypes.it_MATRIX:
                        B1Matrix matrix = new B1Matrix(item.InnerItem, eventForm);

                        // Above 500 visual rows the matrix is read through a single XML
                        // serialisation of all rows instead of one UI API read per cell.
                        if (matrix.VisualRowCount > 500)
                        {
                            try
                            {
                                DoLineSearchOnMatrixWithManyRecords(model, matrix, searchTerm, selectionType);
                            }
                            catch (Exception e)
                            {
                                // Any exception from the XML path, such as a row index beyond the
                                // parsed list or a Column element without ID or Value, is logged
                                // and shown, and the same search is then rerun cell by cell.
                                Log.WriteDefaultLogEntry("DoLineSearchOnMatrixWithManyRecords failed so reverting to older search mechanism: " + e, LogEntryType.Warning);
                                Notification.StatusbarWarning("DoLineSearchOnMatrixWithManyRecords failed so reverting to older search mechanism: " + e.Message);

                                DoLineSearchOnMatrix(model, matrix, searchTerm, selectionType);
                            }
                        }
                        else
                        {
                            DoLineSearchOnMatrix(model, matrix, searchTerm, selectionType);
                        }

                        break;

                    case BoFormItemTypes.it_GRID:
                        // Grids never take the XML path; the grid search reads values from the
                        // grid's data table.
                        DoLineSearchOnGrid(model, new B1Grid(item.InnerItem, eventForm), searchTerm);
                        break;
                }
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NothingWasEnteredInTheSearchField);
            }
        }

        /// <summary>
        /// Performs the line search on grid.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="grid">The grid.</param>
        /// <param name="searchTerm">The search term.</param>
        private void DoLineSearchOnGrid(LineSearchParameters model, B1Grid grid, string searchTerm)
        {
            // Grid positions are 0-based; focusPositionDataTable stays -1 when no row is selected,
            // which makes the search start at row 0 and run to the end without wrapping.
            bool found = false;
            int searchPosition = 0;
            int focusPositionDataTable = -1;

            // Only the first selected row is used as the starting point.
            B1GridRow selRow = grid.Rows.SelectedRows.FirstOrDefault();

            if (selRow != null)
            {
                focusPositionDataTable = selRow.GridRowIndex;
                // The search begins on the row after the selected one, so repeated searches step
                // on to the next hit.
                searchPosition = selRow.GridRowIndex + 1;
            }

            int matrixRows = grid.Rows.Count;

            // A selected last row has no row after it, so the search starts over at the top: with
            // 5 rows and row 4 selected, searchPosition would be 5 and is reset to 0.
            if (focusPositionDataTable == matrixRows - 1)
            {
                searchPosition = 0;
            }

            B1DataTable datatable = grid.DataTable;
            // Maps each data-table column name to its field type, so each value is read with the
            // matching typed getter and formatted the same way every time.
            Dictionary<string, SAPbouiCOM.BoFieldsType> columnDictionary = new Dictionary<string, BoFieldsType>();

            // The cast exposes Count and Item(i) of the UI API data-columns collection.
            var dataColumns = (DataColumns) datatable.Columns;
            for (int i = 0; i < dataColumns.Count; i++)
            {
                DataColumn sboColumn = dataColumns.Item(i);
                columnDictionary.Add(sboColumn.Name, sboColumn.Type);
            }


            // Keyed by grid column UniqueID, and a search column not found here is skipped; the
            // type lookup below uses the same id in columnDictionary, so a search column's
            // UniqueID must also be a data-table column name or a KeyNotFoundException is thrown.
            Dictionary<string, LineSearchGridColumn> colDictionary = new Dictionary<string, LineSearchGridColumn>();

            for (int i = 0; i < grid.Columns.Count; i++)
            {
                B1GridColumn col = grid.Columns[i];
                colDictionary.Add(col.UniqueID, new LineSearchGridColumn(col, col.Visible));
            }

            // Stops on a hit, on running past the last row, or on coming back to the selected row
            // after wrapping; with 5 rows and row 2 selected, rows 3 and 4 are checked, the step
            // after 4 wraps to 0, then 0 and 1 are checked and the loop ends at 2.
            while (found == false && searchPosition < matrixRows && searchPosition != focusPositionDataTable)
            {
                // The data table is read at the index the grid maps this visible position to, not
                // at the position itself.
                int dataTableRowIndex = grid.GetDataTableRowIndex(searchPosition);
                bool exclude = false;

                // Progress is posted on every 100th row above 1000 rows, on every 10th row above
                // 100 rows, and on every row otherwise.
                if (matrixRows > 1000)
                {
                    if (searchPosition % 100 == 0)
                    {
                        Notification.StatusbarWarning(SboTranslation.SearchingLine + " " + searchPosition + "/" + matrixRows);
                    }
                }
                else if (matrixRows > 100)
                {
                    if (searchPosition % 10 == 0)
                    {
                        Notification.StatusbarWarning(SboTranslation.SearchingLine + " " + searchPosition + "/" + matrixRows);
                    }
                }
                else
                {
                    Notification.StatusbarWarning(SboTranslation.SearchingLine + " " + searchPosition + "/" + matrixRows);
                }

                //If any of the excluded columns fit within the ones stated then exclude
                if (model.ExcludeColumns != null)
                {
                    foreach (LineSearchExcludeParameters column in model.ExcludeColumns)
                    {
                        string value = string.Empty;
                        // Exclude columns are looked up only in the data-table map, so an exclude
                        // column id that is not a data-table column throws KeyNotFoundException.
                        SAPbouiCOM.BoFieldsType type = columnDictionary[column.ColumnUid];
                        // Exclude and search values are turned into text the same way: dates use
                        // the current culture's short date, numeric field types use the "N" format
                        // (1234.5 becomes "1,234.50" under an English culture), and everything
                        // else uses the raw string.
                        switch (type)
                        {
                            case BoFieldsType.ft_Date:
                                value = datatable.GetValueAsDateTime(column.ColumnUid, dataTableRowIndex).ToShortDateString().ToLowerInvariant();
                                break;

                            case BoFieldsType.ft_Float:
                            case BoFieldsType.ft_Measure:
                            case BoFieldsType.ft_Percent:
                            case BoFieldsType.ft_Price:
                            case BoFieldsType.ft_Quantity:
                            case BoFieldsType.ft_Rate:
                            case BoFieldsType.ft_Sum:
                                value = datatable.GetValueAsDouble(column.ColumnUid, dataTableRowIndex).ToString("N").ToLowerInvariant();
                                break;

                            default:
                                value = datatable.GetValueAsString(column.ColumnUid, dataTableRowIndex).ToLowerInvariant();
                                break;
                        }

                        // Values are compared as whole strings, so the exclude list must hold the
                        // lowercased, formatted text; one matching exclude column is enough to
                        // skip the row.
                        if (column.Excludevalues.Contains(value))
                        {
                            exclude = true;
                            break;
                        }
                    }
                }

                if (exclude == false)
                {
                    // The loop does not stop at a hit, so a second matching column on the same row
                    // clears and selects that same row again.
                    foreach (var searchColumnUid in model.SearchColumns)
                    {
                        if (colDictionary.ContainsKey(searchColumnUid))
                        {
                            BoFieldsType type = columnDictionary[searchColumnUid];
                            string value;
                            switch (type)
                            {
                                case BoFieldsType.ft_Date:
                                    value = datatable.GetValueAsDateTime(searchColumnUid, dataTableRowIndex).ToShortDateString().ToLowerInvariant();
                                    break;

                                case BoFieldsType.ft_Float:
                                case BoFieldsType.ft_Measure:
                                case BoFieldsType.ft_Percent:
                                case BoFieldsType.ft_Price:
                                case BoFieldsType.ft_Quantity:
                                case BoFieldsType.ft_Rate:
                                case BoFieldsType.ft_Sum:
                                    value = datatable.GetValueAsDouble(searchColumnUid, dataTableRowIndex).ToString("N").ToLowerInvariant();
                                    break;

                                default:
                                    value = datatable.GetValueAsString(searchColumnUid, dataTableRowIndex).ToLowerInvariant();
                                    break;
                            }

                            // This is an ordinal test on two lowercased strings, so a term such as
                            // "50" also matches a formatted number like "1,250.00".
                            if (value.IndexOf(searchTerm, StringComparison.Ordinal) != -1)
                            {
                                found = true;
                               
                                // Clearing first leaves the found row as the only selection.
                                grid.Rows.SelectedRows.Clear();
                                try
                                {
                                    grid.Rows.SelectedRows.Add(searchPosition);
                                }
                                catch(Exception ex)
                                {
                                    // The search still counts as found when the row cannot be
                                    // selected; the message gives the 1-based position.
                                    Notification.StatusbarError(SboTranslation.CouldNotMarkFoundSearchLineMostLikelyItIsHiddenByTheGridFilterFunctionality, searchPosition + 1, ex.Message);
                                }
                            }
                        }
                    }
                }

                // The search wraps only when there is a start row, this is the last row and the
                // selection lies at or before it; without a selection the loop simply runs off the
                // end.
                if (focusPositionDataTable != -1 && searchPosition == matrixRows - 1 && searchPosition >= focusPositionDataTable)
                {
                    searchPosition = 0;
                }
                else
                {
                    searchPosition++;
                }
            }

            if (found)
            {
                // searchPosition has already been stepped past the hit, so a hit on 0-based row 3
                // is reported as 4, its 1-based position.
                Notification.StatusbarSuccess("{0}: {1}", SboTranslation.LineFoundOnPosition, searchPosition);
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NoLineContainingFound, searchTerm);
            }
        }

        /// <summary>
        /// Performs the line search on matrix.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="matrix">The matrix.</param>
        /// <param name="searchTerm">The search term.</param>
        /// <param name="selectionType">Type of the selection.</param>
        private void DoLineSearchOnMatrix(LineSearchParameters model, B1Matrix matrix, string searchTerm, LineSearchSelectionType selectionType)
        {
            // Matrix rows are 1-based, so the default start is row 1, and a -1 from
            // GetSelectedRowOnMatrix means nothing is selected.
            List<B1Column> searchColumns = new List<B1Column>();
            bool found = false;
            int searchPosition = 1;
            int previousSelection = GetSelectedRowOnMatrix(matrix, selectionType);
            // The focus column is resolved once; it receives the clicks that rework the selection
            // and the final Focus call.
            B1Column columnToFocus = matrix.Columns[model.FocusColumn];

            if (previousSelection != -1)
            {
                searchPosition = previousSelection + 1;
            }

            int matrixRows = matrix.VisualRowCount;

            // When the last row is selected the search starts at row 1 and ends just before
            // returning to it, so with 5 rows and row 5 selected it checks rows 1 to 4.
            if (previousSelection == matrixRows)
            {
                searchPosition = 1;
            }

            // Search columns are resolved once before the loop, while exclude columns are looked
            // up by id on every row.
            searchColumns.AddRange(model.SearchColumns.Select(searchColumnUid => matrix.Columns[searchColumnUid]));

            // With 5 rows and row 3 selected, rows 4 and 5 are checked, the wrap sends the search
            // to row 1, then row 2 is checked, and the loop stops on reaching row 3.
            while (found == false && searchPosition <= matrixRows && searchPosition != previousSelection)
            {
                bool exclude = false;

                if (matrixRows > 1000)
                {
                    if (searchPosition % 100 == 0)
                    {
                        Notification.StatusbarWarning(SboTranslation.SearchingLine + " " + searchPosition + "/" + matrixRows);
                    }
                }
                else if (matrixRows > 100)
                {
                    if (searchPosition % 10 == 0)
                    {
                        Notification.StatusbarWarning(SboTranslation.SearchingLine + " " + searchPosition + "/" + matrixRows);
                    }
                }
                else
                {
                    Notification.StatusbarWarning(SboTranslation.SearchingLine + " " + searchPosition + "/" + matrixRows);
                }

                //If any of the excluded columns fit within the ones stated then exclude
                if (model.ExcludeColumns != null)
                {
                    foreach (LineSearchExcludeParameters column in model.ExcludeColumns)
                    {
                        // The exclude value is lowercased before comparing, as on the grid and XML
                        // paths, so exclude lists hold lowercase text whichever path runs.
                        string value = matrix.Columns[column.ColumnUid].GetValueAsString(searchPosition).ToLowerInvariant();

                        if (column.Excludevalues.Contains(value))
                        {
                            exclude = true;
                            break;
                        }
                    }
                }

                // if the line should not be excluded check distinct search columns
                if (exclude == false)
                {
                    foreach (B1Column searchColumn in searchColumns)
                    {
                        // Cell text comes straight from the matrix as a string, without the date
                        // and number formatting that the grid search applies.
                        if (searchColumn.GetValueAsString(searchPosition).ToLowerInvariant().IndexOf(searchTerm, StringComparison.Ordinal) != -1)
                        {
                            // The guard keeps a second matching column on the same row from
                            // repeating the selection work.
                            if (found == false)
                            {
                                found = true;

                                // A hidden focus column only clears the selections; otherwise the
                                // focus column is clicked on each row that GetNextSelectedRow
                                // reports.
                                if (!columnToFocus.Visible)
                                {
                                    matrix.ClearSelections();
                                }
                                else
                                {
                                    int selectedRow = matrix.GetNextSelectedRow();

                                    while (selectedRow != -1)
                                    {
                                        columnToFocus.Click(selectedRow);

                                        // Stopping when the same row is reported twice in a row
                                        // keeps the loop from spinning when a click leaves that
                                        // row selected.
                                        int test = matrix.GetNextSelectedRow();

                                        if (test != selectedRow)
                                        {
                                            selectedRow = test;
                                        }
                                        else
                                        {
                                            selectedRow = -1;
                                        }
                                    }
                                }

                                // Focus moves to the focus column in the found row.
                                columnToFocus.Focus(searchPosition);
                            }
                        }
                    }
                }

                // Same wrap rule as on the grid, but 1-based and strict, so the selected row
                // itself is never reached through the wrap.
                if (previousSelection != -1 && searchPosition == matrixRows && searchPosition > previousSelection)
                {
                    searchPosition = 1;
                }
                else
                {
                    searchPosition++;
                }
            }

            if (found)
            {
                // The loop stepped past the hit, so one is taken back; if the hit was on the last
                // row and the step wrapped to 1, this gives 0, which is mapped to matrixRows, so a
                // hit on row 5 of 5 is reported as 5.
                searchPosition--;

                int result = searchPosition;

                if (result == 0)
                {
                    result = matrixRows;
                }

                Notification.StatusbarSuccess(string.Format("{0}: {1}", SboTranslation.LineFoundOnPosition, result));
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NoLineContainingFound, searchTerm);
            }
        }

        /// <summary>
        /// Performs the line search on matrix with many records.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="matrix">The matrix.</param>
        /// <param name="searchTerm">The search term.</param>
        /// <param name="selectionType">Type of the selection.</param>
        private void DoLineSearchOnMatrixWithManyRecords(LineSearchParameters model, B1Matrix matrix, string searchTerm, LineSearchSelectionType selectionType)
        {
            // This path posts progress only before and after gathering the data; its row loop
            // posts no per-row messages, unlike the other two searches.
            Notification.StatusbarWarning(SboTranslation.GatheringSearchData);

            // mxs_All serialises every row of the matrix in one call, and rows are then read by
            // position instead of through the UI API per cell.
            string searchDataXml = matrix.InnerMatrix.SerializeAsXML(BoMatrixXmlSelect.mxs_All);

            // ConvertXmlToData keeps values exactly as they appear in the XML; lowercasing happens
            // at comparison time.
            List<XmlRow> matrixData = ConvertXmlToData(searchDataXml);

            Notification.StatusbarWarning(SboTranslation.StartingSearch);

            bool found = false;
            int searchPosition = 1;
            // The start, stop and wrap rules match DoLineSearchOnMatrix exactly, so both paths
            // continue from the same selection.
            int previousSelection = GetSelectedRowOnMatrix(matrix, selectionType);
            B1Column columnToFocus = matrix.Columns[model.FocusColumn];

            if (previousSelection != -1)
            {
                searchPosition = previousSelection + 1;
            }

            int matrixRows = matrix.VisualRowCount;

            if (previousSelection == matrixRows)
            {
                searchPosition = 1;
            }

            while (found == false && searchPosition <= matrixRows && searchPosition != previousSelection)
            {
                bool exclude = false;

                //If any of the excluded columns fit within the ones stated then exclude
                if (model.ExcludeColumns != null)
                {
                    foreach (LineSearchExcludeParameters column in model.ExcludeColumns)
                    {
                        // Matrix row n is taken as entry n-1 of the parsed list, which assumes the
                        // XML rows follow the visual order; an index beyond the list throws, and
                        // the caller then runs the fallback search.
                        XmlColumn xmlColumn = matrixData[searchPosition - 1].Columns.FirstOrDefault(x => x.Id == column.ColumnUid);
                        string value = xmlColumn?.Value.ToLowerInvariant();

                        if (column.Excludevalues.Contains(value))
                        {
                            exclude = true;
                            break;
                        }
                    }
                }

                // if the line should not be excluded check distinct search columns
                if (exclude == false)
                {
                    foreach (string searchColumn in model.SearchColumns)
                    {
                        // Column ids are matched exactly and case-sensitively against the XML ID
                        // text.
                        XmlColumn xmlColumn = matrixData[searchPosition - 1].Columns.FirstOrDefault(x => x.Id == searchColumn);
                        string value = xmlColumn?.Value.ToLowerInvariant();

                        // A search column that is absent from this row's XML is skipped rather
                        // than treated as empty.
                        if (value != null && value.IndexOf(searchTerm, StringComparison.Ordinal) != -1)
                        {
                            if (found == false)
                            {
                                found = true;

                                // Selection handling from here on is the same as in
                                // DoLineSearchOnMatrix.
                                if (!columnToFocus.Visible)
                                {
                                    matrix.ClearSelections();
                                }
                                else
                                {
                                    int selectedRow = matrix.GetNextSelectedRow();

                                    while (selectedRow != -1)
                                    {
                                        columnToFocus.Click(selectedRow);

                                        int test = matrix.GetNextSelectedRow();

                                        if (test != selectedRow)
                                        {
                                            selectedRow = test;
                                        }
                                        else
                                        {
                                            selectedRow = -1;
                                        }
                                    }
                                }

                                columnToFocus.Focus(searchPosition);
                            }
                        }
                    }
                }

                if (previousSelection != -1 && searchPosition == matrixRows && searchPosition > previousSelection)
                {
                    searchPosition = 1;
                }
                else
                {
                    searchPosition++;
                }
            }

            if (found)
            {
                // This undoes the final step and maps 0 to the last row, as in
                // DoLineSearchOnMatrix.
                searchPosition--;

                int result = searchPosition;

                if (result == 0)
                {
                    result = matrixRows;
                }

                Notification.StatusbarSuccess($"{SboTranslation.LineFoundOnPosition}: {result}");
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NoLineContainingFound, searchTerm);
            }
        }

        /// <summary>
        /// Helper method to convert the form xml to simple data structure
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
        private List<XmlRow> ConvertXmlToData(string xml)
        {
            // Parse throws on malformed XML, and the exception reaches DoLineSearch, which falls
            // back to the cell-by-cell search.
            XElement doc = XElement.Parse(xml);

            List<XmlRow> result = new List<XmlRow>();

            // Every Row element anywhere in the document becomes one XmlRow, in document order.
            foreach (XElement row in doc.Descendants("Row"))
            {
                XmlRow xmlRow = new XmlRow();

                foreach (XElement value in row.Descendants("Column"))
                {
                    // First throws when a Column has no ID or Value element, which also ends in
                    // the fallback search.
                    string id = value.Descendants("ID").First().Value;
                    string propertyValue = value.Descendants("Value").First().Value;

                    XmlColumn xmlColumn = new XmlColumn(id, propertyValue);
                    xmlRow.Columns.Add(xmlColumn);
                }

                result.Add(xmlRow);
            }

            return result;
        }

        /// <summary>
        /// Describes a row
        /// </summary>
        internal class XmlRow
        {
            /// <summary>
            /// The constructor sets this to an empty list, so a row with no Column elements still
            /// has a usable list.
            /// </summary>
            public List<XmlColumn> Columns { get; set; }

            public XmlRow()
            {
                Columns = new List<XmlColumn>();
            }
        }

        /// <summary>
        /// Describes a column with its id and value
        /// </summary>
        internal class XmlColumn
        {
            /// <summary>
            /// Id holds the text of the XML ID element and Value the unmodified text of the Value
            /// element.
            /// </summary>
            public string Id { get; set; }
            public string Value { get; set; }

            public XmlColumn(string id, string value)
            {
                Id = id;
                Value = value;
            }
        }

        /// <summary>
        /// Gets the index of the selected row on the matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="selectionType">Type of the selection.</param>
        private static int GetSelectedRowOnMatrix(B1Matrix matrix, LineSearchSelectionType selectionType)
        {
            // Both modes return a 1-based matrix row, or -1 when nothing is selected or no cell
            // has focus; any other enum value throws.
            switch (selectionType)
            {
                case LineSearchSelectionType.RowSelection:
                    // Returns the first selected row, counting from the start of the matrix in row
                    // order.
                    return matrix.GetNextSelectedRow(0, BoOrderType.ot_RowOrder);

                case LineSearchSelectionType.CellSelection:
                    // Uses the row of the cell that has focus, or -1 when GetCellFocus returns
                    // null.
                    return matrix.GetCellFocus()?.RowIndex ?? -1;

                default:
                    throw new ArgumentOutOfRangeException(nameof(selectionType), selectionType, null);
            }
        }

        #endregion Public Methods

        #region Designer

        /// <summary>
        /// Designs the line search on the form.
        /// Either via the XML mode or code mode
        /// Note when adding new stuff please move any existing layout adjustment to the bottom
        /// </summary>
        /// <remarks>Will be expanded as the default layout is expanded</remarks>
        /// <param name="eventForm">The event form.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="verticalAdjustment">The vertical adjustment.</param>
        /// <param name="horizontalAdjustment">The horizontal adjustment.</param>
        public void DesignLineSearch(B1Form eventForm, LineSearchFields fields, int verticalAdjustment = 0, int horizontalAdjustment = 0, bool forceCodeMode = false)
        {
            // && binds tighter than ||, so forceCodeMode alone selects code mode; otherwise code
            // mode needs both FontSizeFixer.ShouldFixStuff() and a non-system form.
            if (forceCodeMode || FontSizeFixer.ShouldFixStuff() && eventForm.IsSystem == false)
            {
                DesignViaCode(eventForm, fields, verticalAdjustment, horizontalAdjustment);
            }
            else
            {
                // XML mode runs for system forms, and for any form when ShouldFixStuff returns
                // false and code mode is not forced.
                DesignViaXml(eventForm, fields, verticalAdjustment, horizontalAdjustment);
            }
        }

        /// <summary>
        /// Designs the line search by code.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="verticalAdjustment">The vertical adjustment.</param>
        /// <param name="horizontalAdjustment">The horizontal adjustment.</param>
        private static void DesignViaCode(B1Form eventForm, LineSearchFields fields, int verticalAdjustment, int horizontalAdjustment)
        {
            int staticTextWidth = fields.StaticTextWidth;
            int staticTextHeight = 14;
            int editTextWidth = fields.EditTextWidth;
            int editTextHeight = 14;
            int buttonWidth = 50;
            int buttonHeight = 14;

            // The edit text binds to this long-text user data source of size 100, so the data
            // source must exist before the edit text is added.
            eventForm.UserDatasources.Add(fields.UserDataSourceId, BoDataType.dt_LONG_TEXT, 100);

            B1EditText newLineEditText = eventForm.EditTexts.Add(fields.EditTextId, SboTranslation.SearchField, fields.UserDataSourceId, editTextWidth);
            newLineEditText.Height = editTextHeight;
            newLineEditText.TabOrder = 9999;
            // With AffectsFormMode false, typing a search term does not change the form's mode.
            newLineEditText.AffectsFormMode = false;
            // Setting FromPane and ToPane both to PaneLevel shows the three controls only on that
            // pane.
            newLineEditText.FromPane = fields.PaneLevel;
            newLineEditText.ToPane = fields.PaneLevel;

            B1StaticText newLineStaticText = eventForm.StaticTexts.Add(fields.StaticTextId, SboTranslation.SearchLine, staticTextWidth);
            newLineStaticText.Height = staticTextHeight;
            newLineStaticText.LinkTo(fields.EditTextId);
            newLineStaticText.FromPane = fields.PaneLevel;
            newLineStaticText.ToPane = fields.PaneLevel;

            // In code mode the button is fixed at 50x14; only the two text widths come from
            // fields.
            B1Button newLineButton = eventForm.Buttons.Add(fields.ButtonId, SboTranslation.Search);
            newLineButton.Width = buttonWidth;
            newLineButton.Height = buttonHeight;
            newLineButton.FromPane = fields.PaneLevel;
            newLineButton.ToPane = fields.PaneLevel;

            // Placement is computed from this matrix's position and size, so the id must name a
            // matrix on the form.
            B1Matrix matrix = eventForm.Matrixes[fields.MaxtrixGridUid];

            // Only system forms running in Hebrew get the mirrored layout, with the field and
            // label to the right of the button and the label right-justified; every other case
            // right-aligns the button to the matrix and puts the field and label to its left.
            if (eventForm.IsSystem)
            {
                if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                {
                    newLineButton.PlaceAboveEx(fields.MaxtrixGridUid);
                    // With a matrix at Left 10 and Width 400, a 50-wide button gets Left 360, so
                    // its right edge lines up with the matrix.
                    newLineButton.Left = matrix.Left + matrix.Width - newLineButton.Width;
                    // A 2-unit gap separates the field from the button.
                    newLineEditText.PlaceLeftTo(newLineButton, 2);
                    newLineStaticText.PlaceLeftTo(newLineEditText);
                }
                else
                {
                    newLineButton.PlaceAboveEx(fields.MaxtrixGridUid);
                    newLineEditText.PlaceRightTo(newLineButton, 2);
                    newLineStaticText.PlaceRightTo(newLineEditText);
                    newLineStaticText.RightJustified = true;
                }
            }
            else
            {
                newLineButton.PlaceAboveEx(fields.MaxtrixGridUid);
                newLineButton.Left = matrix.Left + matrix.Width - newLineButton.Width;
                newLineEditText.PlaceLeftTo(newLineButton, 2);
                newLineStaticText.PlaceLeftTo(newLineEditText);
            }

            //Adjustments

            double fontSizeAdjust = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;

            // Offsets are scaled by the configured font-size factor and rounded by
            // Convert.ToInt32, so a vertical adjustment of 10 with a factor of 1.2 moves each
            // control down by 12.
            if (verticalAdjustment != 0)
            {
                newLineButton.Top += Convert.ToInt32(verticalAdjustment * fontSizeAdjust);
                newLineEditText.Top += Convert.ToInt32(verticalAdjustment * fontSizeAdjust);
                newLineStaticText.Top += Convert.ToInt32(verticalAdjustment * fontSizeAdjust);
            }

            if (horizontalAdjustment != 0)
            {
                // In Hebrew the horizontal offset is subtracted to mirror its direction; this
                // happens on any form, unlike the mirrored placement above, which is limited to
                // system forms.
                if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                {
                    newLineButton.Left += Convert.ToInt32(horizontalAdjustment * fontSizeAdjust);
                    newLineEditText.Left += Convert.ToInt32(horizontalAdjustment * fontSizeAdjust);
                    newLineStaticText.Left += Convert.ToInt32(horizontalAdjustment * fontSizeAdjust);
                }
                else
                {
                    newLineButton.Left -= Convert.ToInt32(horizontalAdjustment * fontSizeAdjust);
                    newLineEditText.Left -= Convert.ToInt32(horizontalAdjustment * fontSizeAdjust);
                    newLineStaticText.Left -= Convert.ToInt32(horizontalAdjustment * fontSizeAdjust);
                }
            }
        }

        /// <summary>
        /// Designs the line search via XML 
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="verticalAdjustment">The vertical adjustment.</param>
        /// <param name="horizontalAdjustment">The horizontal adjustment.</param>
        private static void DesignViaXml(B1Form eventForm, LineSearchFields fields, int verticalAdjustment, int horizontalAdjustment)
        {
            // Sizes start from the same base values as in code mode and are then scaled to the
            // client font size, with 10 as the base.
            int staticTextWidth = fields.StaticTextWidth;
            int staticTextHeight = 14;
            int editTextWidth = fields.EditTextWidth;
            int editTextHeight = 14;
            int buttonWidth = 50;
            int buttonHeight = 14;

            int currentFontSize = ClientConfiguration.CurrentConfiguration.FontSize;

            if (10 != currentFontSize)
            {
                // With font size 12 the factor is 1.2: the 50x14 button becomes 60x17 (16.8
                // rounded), and both text heights also become 17.
                double fontSizeAdjust = Convert.ToDouble(currentFontSize) / Convert.ToDouble(10);

                //Text is fontsize sensitive
                staticTextWidth = Convert.ToInt32(fontSizeAdjust * staticTextWidth);
                staticTextHeight = Convert.ToInt32(fontSizeAdjust * staticTextHeight);
                editTextWidth = Convert.ToInt32(fontSizeAdjust * editTextWidth);
                editTextHeight = Convert.ToInt32(fontSizeAdjust * editTextHeight);
                buttonWidth = Convert.ToInt32(fontSizeAdjust * buttonWidth);
                buttonHeight = Convert.ToInt32(fontSizeAdjust * buttonHeight);
            }

            // The items are only described here and reach the form at Apply, so every size and
            // position change must be made before that call.
            XmlUserDatasource newLineUserDataSource = new XmlUserDatasource(fields.UserDataSourceId, BoDataType.dt_LONG_TEXT, 100);

            XmlEditText newLineEditText = new XmlEditText(fields.EditTextId)
            {
                Description = SboTranslation.SearchField,
                DataBindTable = string.Empty,
                DatabindAlias = fields.UserDataSourceId,
                Width = editTextWidth,
                Height = editTextHeight,
                TabOrder = 9999,
                AffectsFormMode = false,
                FromPane = fields.PaneLevel,
                ToPane = fields.PaneLevel
            };

            XmlStaticText newLineStaticText = new XmlStaticText(fields.StaticTextId, SboTranslation.SearchLine)
            {
                Width = staticTextWidth,
                Height = staticTextHeight,
                LinkTo = fields.EditTextId,
                FromPane = fields.PaneLevel,
                ToPane = fields.PaneLevel
            };

            XmlButton newLineButton = new XmlButton(fields.ButtonId, SboTranslation.Search)
            {
                Width = buttonWidth,
                Height = buttonHeight,
                FromPane = fields.PaneLevel,
                ToPane = fields.PaneLevel
            };

            // The data source is registered with the same generator as the items, so the edit
            // text's DatabindAlias points to something created in the same apply.
            XmlGuiGenerator xmlControlGenerator = new XmlGuiGenerator();
            xmlControlGenerator.AddUserDatasource(newLineUserDataSource);
            xmlControlGenerator.AddItem(newLineEditText);
            xmlControlGenerator.AddItem(newLineStaticText);
            xmlControlGenerator.AddItem(newLineButton);

            B1Matrix matrix = eventForm.Matrixes[fields.MaxtrixGridUid];

            if (eventForm.IsSystem)
            {
                if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                {
                    // PlaceAbove takes the live form to read the matrix position, because the XML
                    // items are not on the form yet.
                    newLineButton.PlaceAbove(eventForm, fields.MaxtrixGridUid);
                    newLineButton.Left = matrix.Left + matrix.Width - newLineButton.Width;
                    newLineEditText.PlaceLeftTo(newLineButton, 2);
                    newLineStaticText.PlaceLeftTo(newLineEditText);
                }
                else
                {
                    newLineButton.PlaceAbove(eventForm, fields.MaxtrixGridUid);
                    newLineEditText.PlaceRightTo(newLineButton, 2);
                    newLineStaticText.PlaceRightTo(newLineEditText);
                    newLineStaticText.RightJustified = true;
                }
            }
            else
            {
                newLineButton.PlaceAbove(eventForm, fields.MaxtrixGridUid);
                newLineButton.Left = matrix.Left + matrix.Width - newLineButton.Width;
                newLineEditText.PlaceLeftTo(newLineButton, 2);
                newLineStaticText.PlaceLeftTo(newLineEditText);
            }

            //Adjustments

            double fontSizeAdjust1 = ClientConfiguration.CurrentConfiguration.FontSizeFactorFromFontSizeDefault;

            // Offsets use the configured factor, which is separate from the font-size/10 factor
            // applied to the control sizes above.
            if (verticalAdjustment != 0)
            {
                newLineButton.Top += Convert.ToInt32(verticalAdjustment * fontSizeAdjust1);
                newLineEditText.Top += Convert.ToInt32(verticalAdjustment * fontSizeAdjust1);
                newLineStaticText.Top += Convert.ToInt32(verticalAdjustment * fontSizeAdjust1);
            }

            if (horizontalAdjustment != 0)
            {
                if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                {
                    newLineButton.Left += Convert.ToInt32(horizontalAdjustment * fontSizeAdjust1);
                    newLineEditText.Left += Convert.ToInt32(horizontalAdjustment * fontSizeAdjust1);
                    newLineStaticText.Left += Convert.ToInt32(horizontalAdjustment * fontSizeAdjust1);
                }
                else
                {
                    newLineButton.Left -= Convert.ToInt32(horizontalAdjustment * fontSizeAdjust1);
                    newLineEditText.Left -= Convert.ToInt32(horizontalAdjustment * fontSizeAdjust1);
                    newLineStaticText.Left -= Convert.ToInt32(horizontalAdjustment * fontSizeAdjust1);
                }
            }

            // Pushes the data source and all three items to the form identified by its UniqueID in
            // one step.
            xmlControlGenerator.Apply(eventForm.UniqueID);
        }

        #endregion Designer
    }
}
