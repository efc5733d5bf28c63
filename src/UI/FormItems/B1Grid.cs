/*
 * Wraps a SAP Business One UI grid item so callers can style, size, sort, hide and focus cells by
 * column UID instead of by column number. The COM grid, its rows, its data table and its
 * common-setting object are fetched once and kept in fields. Each typed column collection is built
 * on first use over a new B1Grid for the same item and form. Cell-level calls first turn a column
 * UID into a number through one of two static caches, shared by every grid with the same form type
 * and grid UID. The one-based cache serves the styling calls and the zero-based one serves
 * SetCellFocus. A UID that cannot be resolved makes setters do nothing and getters return a fixed
 * default.
 */
using SAPbouiCOM;
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.UI.FormItemCollections;
using System.Xml.Linq;
using System.Drawing;

namespace SBO.UI.FormItems
{
    public class B1Grid : B1Item
    {
        public const string ROWS_HEADER_UID = "RowsHeader";

        /// <summary>
        /// Each column collection is created by its property below on first read and then reused
        /// for the life of this wrapper.
        /// </summary>
        private GridColumnCollection _columnCollection;
        private GridEditTextColumnCollection _editTextColumnCollection;
        private GridComboBoxColumnCollection _comboBoxColumnCollection;
        private GridCheckBoxColumnCollection _checkBoxColumnCollection;
        private GridPictureColumnCollection _pictureColumnCollection;

        /// <summary>
        /// The raw COM rows and data table are kept after the first read, but the public properties
        /// still hand out a new wrapper on each call.
        /// </summary>
        private SAPbouiCOM.GridRows _cachedRows;
        private SAPbouiCOM.DataTable _cachedDataTable;

        private Grid _cachedInnerSpecific;
        public B1Grid(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }

        /// <summary>
        /// Casts the item's Specific object to Grid once and reuses the result, so the item must be
        /// a grid or the first read throws InvalidCastException.
        /// </summary>
        public SAPbouiCOM.Grid InnerGrid => _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.Grid)InnerItem.Specific);

        public B1GridRows Rows
        {
            get
            {
                if (_cachedRows == null)
                {
                    _cachedRows = InnerGrid.Rows;
                }
                // Each read returns a new B1GridRows around the same cached COM rows object.
                return new B1GridRows(this, _cachedRows);
            }
        }
        public SAPbouiCOM.RowHeaders RowHeaders => InnerGrid.RowHeaders;

        public SAPbouiCOM.BoMatrixSelect SelectionMode
        {
            get => InnerGrid.SelectionMode; set => InnerGrid.SelectionMode = value;
        }

        public B1DataTable DataTable
        {
            get
            {
                if (_cachedDataTable == null)
                {
                    _cachedDataTable = InnerGrid.DataTable;
                }
                return new B1DataTable(_cachedDataTable);
            }
            set
            {
                InnerGrid.DataTable = value.InnerDataTable;
                // Clearing the cache after assignment makes the next get read the grid's new table
                // rather than the one bound before.
                _cachedDataTable = null;
            }
        }

        public int CollapseLevel
        {
            get => InnerGrid.CollapseLevel; set => InnerGrid.CollapseLevel = value;
        }

        public void AutoResizeColumns()
        {
            InnerGrid.AutoResizeColumns();
        }

        /// <summary>
        /// The collection gets a fresh B1Grid for the same item and form, not this instance, so it
        /// sees none of this wrapper's cached rows, data table or setting objects; the other four
        /// collections are built the same way.
        /// </summary>
        public GridColumnCollection Columns => _columnCollection ?? (_columnCollection = new GridColumnCollection(new B1Grid(InnerItem, InnerForm)));

        public GridEditTextColumnCollection EditTextColumns => _editTextColumnCollection ?? (_editTextColumnCollection = new GridEditTextColumnCollection(new B1Grid(InnerItem, InnerForm)));

        public GridComboBoxColumnCollection ComboBoxColumns => _comboBoxColumnCollection ?? (_comboBoxColumnCollection = new GridComboBoxColumnCollection(new B1Grid(InnerItem, InnerForm)));

        public GridCheckBoxColumnCollection CheckBoxColumns => _checkBoxColumnCollection ?? (_checkBoxColumnCollection = new GridCheckBoxColumnCollection(new B1Grid(InnerItem, InnerForm)));

        public GridPictureColumnCollection PictureColumns => _pictureColumnCollection ?? (_pictureColumnCollection = new GridPictureColumnCollection(new B1Grid(InnerItem, InnerForm)));

        public int GetDataTableRowIndex(int rowIndex)
        {
            return InnerGrid.GetDataTableRowIndex(rowIndex);
        }

        /// <summary>
        /// Stacks the buttons in a column to the right of the grid. The first is placed right of
        /// the grid and moved 20 down, and each later one is placed below its predecessor in array
        /// order. An empty array leaves everything unchanged.
        /// </summary>
        public void PlaceRelatedButtons(params B1Button[] buttons)
        {
            var first = true;
            for (var i = 0; i < buttons.Length; i++)
            {
                B1Button item = buttons[i];
                if (first)
                {
                    item.PlaceRightTo(this);
                    item.Move(0, 20);
                    first = false;
                }
                else
                {
                    item.PlaceBelow(buttons[i - 1]);
                }
            }
        }

        /// <summary>
        /// Same layout with the items looked up by UID on the form; each later item is placed below
        /// the previous UID rather than the previous item object.
        /// </summary>
        public void PlaceRelatedButtons(params string[] buttonUids)
        {
            var first = true;
            for (var i = 0; i < buttonUids.Length; i++)
            {
                string UID = buttonUids[i];
                B1Item item = InnerForm.Items[UID];
                if (first)
                {
                    item.PlaceRightTo(this);
                    item.Move(0, 20);
                    first = false;
                }
                else
                {
                    item.PlaceBelow(buttonUids[i - 1]);
                }
            }
        }

        /// <summary>
        /// Same as the first overload, but spacing is passed to every PlaceBelow call; the first
        /// button still gets the fixed 20 offset.
        /// </summary>
        public void PlaceRelatedButtons(int spacing, params B1Button[] buttons)
        {
            var first = true;
            for (var i = 0; i < buttons.Length; i++)
            {
                B1Button item = buttons[i];
                if (first)
                {
                    item.PlaceRightTo(this);
                    item.Move(0, 20);
                    first = false;
                }
                else
                {
                    item.PlaceBelow(buttons[i - 1], spacing);
                }
            }
        }

        /// <summary>
        /// UID-based form of the spacing overload: items come from InnerForm.Items and each is
        /// placed below the previous UID with the given spacing.
        /// </summary>
        public void PlaceRelatedButtons(int spacing, params string[] buttonUids)
        {
            var first = true;
            for (var i = 0; i < buttonUids.Length; i++)
            {
                string UID = buttonUids[i];
                B1Item item = InnerForm.Items[UID];
                if (first)
                {
                    item.PlaceRightTo(this);
                    item.Move(0, 20);
                    first = false;
                }
                else
                {
                    item.PlaceBelow(buttonUids[i - 1], spacing);
                }
            }
        }

        /// <summary>
        /// Aligns the title's left edge with the grid and puts its top 15 above the grid's top, so
        /// for a grid at Top 100 the title goes to Top 85; the title's height is not considered.
        /// </summary>
        public void PlaceTitleAbove(B1Item titleItem)
        {
            titleItem.Left = InnerItem.Left;
            titleItem.Top = InnerItem.Top - 15;
        }

        /// <summary>
        /// The column is resolved with the one-based cache; if the UID is not found, the call does
        /// nothing. The color is converted to the OLE integer that the COM setting takes.
        /// </summary>
        public void SetCellBackColor(int rowIndex, string columnUid, Color color)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column != null)
            {
                GetInnerGridCommonSetting.SetCellBackColor(rowIndex, column.Value, ColorTranslator.ToOle(color));
            }
        }

        public void SetCellFontColor(int rowIndex, string columnUid, Color color)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column != null)
            {
                GetInnerGridCommonSetting.SetCellFontColor(rowIndex, column.Value, ColorTranslator.ToOle(color));
            }
        }

        public void SetCellFontSize(int rowIndex, string columnUid, int fontSize)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column != null)
            {
                GetInnerGridCommonSetting.SetCellFontSize(rowIndex, column.Value, fontSize);
            }
        }

        /// <summary>
        /// For unresolved UIDs the getters return White here, Black for font color, the client's
        /// configured font size, false for editable and plain for font style. A caller therefore
        /// cannot tell a missing column from a cell with default styling.
        /// </summary>
        public Color GetCellBackColor(int rowIndex, string columnUid)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            return column != null
                ? ColorTranslator.FromOle(InnerGrid.CommonSetting.GetCellBackColor(rowIndex, column.Value))
                : Color.White;
        }

        public Color GetCellFontColor(int rowIndex, string columnUid)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            return column != null
                ? ColorTranslator.FromOle(InnerGrid.CommonSetting.GetCellFontColor(rowIndex, column.Value))
                : Color.Black;
        }

        public int GetCellFontSize(int rowIndex, string columnUid)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            return column != null ? GetInnerGridCommonSetting.GetCellFontSize(rowIndex, column.Value) : SBO.Enviroment.ClientConfiguration.CurrentConfiguration.FontSize;
        }

        public void SetCellEditable(int rowIndex, string columnUid, bool editable)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column != null)
            {
                GetInnerGridCommonSetting.SetCellEditable(rowIndex, column.Value, editable);
            }
        }
        /// <summary>
        /// Fetched from the grid on first use and reused by the cell, row and fixed-column calls;
        /// GetCellBackColor and GetCellFontColor read InnerGrid.CommonSetting directly instead.
        /// </summary>
        private SAPbouiCOM.CommonSetting _commonSetting;
        private SAPbouiCOM.CommonSetting GetInnerGridCommonSetting => _commonSetting ?? (_commonSetting = InnerGrid.CommonSetting); 

        public void SeparateLine(int rowIndex, Color color, BoSeparateLineType separateLineType, bool draw)
        {
            GetInnerGridCommonSetting.SeparateLine(rowIndex, ColorTranslator.ToOle(color), separateLineType, draw);

            // Update is called right after the separator is drawn; the other styling methods here
            // do not call it.
            InnerItem.Update();
        }

        public bool GetCellEditable(int rowIndex, string columnUid)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            return column != null && GetInnerGridCommonSetting.GetCellEditable(rowIndex, column.Value);
        }

        public void SetCellFontStyle(int rowIndex, string columnUid, BoFontStyle fontStyle)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column != null)
            {
                GetInnerGridCommonSetting.SetCellFontStyle(rowIndex, column.Value, fontStyle);
            }
        }

        public BoFontStyle GetCellFontStyle(int rowIndex, string columnUid)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(columnUid, this);
            if (column != null)
            {
                return GetInnerGridCommonSetting.GetCellFontStyle(rowIndex, column.Value);
            }

            return BoFontStyle.fs_Plain;
        }

        /// <summary>
        /// The row index and the resolved start column are passed on; with merge false the same
        /// cell is sent with false.
        /// </summary>
        public void MergeCell(int rowIndex, string startColUid, bool merge = true)
        {
            int? column = GridXmlCache.GetColumnNumberFromColumnUid(startColUid, this);
            if (column != null)
            {
                GetInnerGridCommonSetting.MergeCell(rowIndex, column.Value, merge);
            }
        }

        /// <summary>
        /// Row-level calls take the index as given and need no column lookup, so they never touch
        /// the caches.
        /// </summary>
        public void SetRowBackColor(int rowIndex, Color color)
        {
            GetInnerGridCommonSetting.SetRowBackColor(rowIndex, ColorTranslator.ToOle(color));
        }

        public void SetRowFontColor(int rowIndex, Color color)
        {
            GetInnerGridCommonSetting.SetRowFontColor(rowIndex, ColorTranslator.ToOle(color));
        }

        public void SetRowEditable(int rowIndex, bool editable)
        {
            GetInnerGridCommonSetting.SetRowEditable(rowIndex, editable);
        }

        public void SetRowFontSize(int rowIndex, int fontSize)
        {
            GetInnerGridCommonSetting.SetRowFontSize(rowIndex, fontSize);
        }

        public void SetRowFontStyle(int rowIndex, BoFontStyle fontStyle)
        {
            GetInnerGridCommonSetting.SetRowFontStyle(rowIndex, fontStyle);
        }

        public int FixedColumnsCount
        {
            get => GetInnerGridCommonSetting.FixedColumnsCount; set => GetInnerGridCommonSetting.FixedColumnsCount = value;
        }

        public bool EnableArrowKey
        {
            get => GetInnerGridCommonSetting.EnableArrowKey; set => GetInnerGridCommonSetting.EnableArrowKey = value;
        }

        /// <summary>
        /// Returns null when no cell has focus; otherwise the position is wrapped together with
        /// this grid so that its column can be read through the typed collections.
        /// </summary>
        public B1GridColumnCellPosition GetCellFocus()
        {
            CellPosition cell = InnerGrid.GetCellFocus();
            if (cell == null)
            {
                return null;
            }
            return new B1GridColumnCellPosition(cell, this);
        }

        public void SetCellFocus(int rowIndex, string columnUid)
        {
            // Unlike the styling calls, the column number here comes from the zero-based cache; an
            // unknown UID leaves the focus unchanged.
            int? column = GridXmlCacheZeroBased.GetColumnNumberFromColumnUid(columnUid, this);
            if (column != null)
            {
                InnerGrid.SetCellFocus(rowIndex, column.Value);
            }
        }


        /// <summary>
        /// Makes every column sortable except those whose UniqueID exactly matches an entry in the
        /// list (a case-sensitive match). Listed columns are left as they are, not made unsortable.
        /// With 5 columns and ("DocNum") given, four titles become sortable.
        /// </summary>
        public void SetSortableForAllColumns(params string[] columnUidsThatShouldNotBeSortable)
        {
            var count = Columns.Count;
            for (var i = 0; i < count; i++)
            {
                B1GridColumn column = Columns[i];
                if (columnUidsThatShouldNotBeSortable.Length == 0 || !columnUidsThatShouldNotBeSortable.Contains(column.UniqueID))
                {
                    column.TitleObject.Sortable = true;
                }
            }
        }

        public void SetHiddenColumns(params string[] columnUidsToHide)
        {
            // All columns are hidden inside one Freeze scope, which is disposed when the loop ends
            // or when any step throws.
            using (InnerForm.Freeze())
            {
                foreach (var uid in columnUidsToHide)
                {
                    Columns[uid].Visible = false;
                }
            }
        }
        /// <summary>
        /// Make sure the column specified has type double!
        /// </summary>
        public void SetAutoSumColumns(params string[] columnUidsToAutoSum)
        {
            // Each listed edit-text column gets automatic summing, all inside a single form
            // freeze.
            using (InnerForm.Freeze())
            {
                foreach (string uid in columnUidsToAutoSum)
                {
                    EditTextColumns[uid].SumType = BoColumnSumType.bst_Auto;
                }
            }
        }

        /// <summary>
        /// Process-wide cache of grid metadata XML, keyed by form type and upper-cased grid UID, so
        /// all forms of the same type share column numbers. Each entry holds the parsed XML and a
        /// map from upper-cased column UID to the column's one-based position among the Column
        /// elements.
        /// </summary>
        internal static class GridXmlCache
        {
            private class GridXml
            {
                public string FormType { get; }
                public string GridUid { get; }
                public XElement XElement { get; }

                /// <summary>
                /// Filled lazily by GetColumnNumberFromGridXml; the keys are upper-cased so that
                /// lookups ignore case.
                /// </summary>
                public readonly Dictionary<string, int> ColumnNumbers = new Dictionary<string, int>();

                public GridXml(string formType, string gridUid, XElement xml)
                {
                    FormType = formType;
                    GridUid = gridUid;
                    XElement = xml;
                }
            }

            /// <summary>
            /// An entry is replaced rather than added alongside an old one, which keeps at most one
            /// entry per key; SingleOrDefault depends on this and would throw on a second match.
            /// </summary>
            private static readonly List<GridXml> CachedXml = new List<GridXml>();

            /// <summary>
            /// Example: with metadata columns DocEntry, CardCode and Total, a lookup of cardcode
            /// scans to index 1, stores CARDCODE as 2 and returns 2 after checking that
            /// grid.Columns[1] is CardCode. Returns null when the column is absent even from
            /// freshly read metadata.
            /// </summary>
            internal static int? GetColumnNumberFromColumnUid(string columnUid, B1Grid grid)
            {
                var formType = grid.InnerForm.TypeEx;
                var gridUniqueUid = grid.UniqueID.ToUpperInvariant();
                GridXml oldGrid = CachedXml.SingleOrDefault(u => u.FormType == formType && u.GridUid.ToUpperInvariant() == gridUniqueUid);
                if (oldGrid != null)
                {
                    // A miss on the cached XML means the column may have been added since then. In
                    // that case the metadata is serialised again and the old entry is replaced. A
                    // number is used only while the grid still has this id there.
                    int cached;
                    int? column = oldGrid.ColumnNumbers.TryGetValue(columnUid.ToUpperInvariant(), out cached)
                        ? cached
                        : GetColumnNumberFromGridXml(columnUid, oldGrid);
                    // For number 3, the grid must have more than 2 columns and Columns[2] must
                    // carry the UID; otherwise control falls through to a reread.
                    if (column != null && column.Value - 1 < grid.Columns.Count
                        && string.Equals(grid.Columns[column.Value - 1].UniqueID, columnUid, StringComparison.OrdinalIgnoreCase))
                    {
                        return column;
                    }
                }
                // Reads the current metadata of the grid's data table. This is the costly path,
                // taken on a first lookup, a miss or a changed layout.
                var newGrid = new GridXml(formType, gridUniqueUid, XElement.Parse(grid.DataTable.SerializeAsXml(BoDataTableXmlSelect.dxs_MetaData)));

                // The old entry is dropped before the new one is added, so only one entry exists
                // per key.
                if (oldGrid != null)
                {
                    CachedXml.Remove(oldGrid);
                }
                CachedXml.Add(newGrid);

                // The new entry's map starts empty, so this scan always reads the fresh XML and
                // records what it finds.
                return GetColumnNumberFromGridXml(columnUid, newGrid);
            }

            private static int? GetColumnNumberFromGridXml(string columnUid, GridXml gridXml)
            {
                // Takes Column elements anywhere under the root's direct Columns children, in
                // document order; that order defines the numbers.
                var columns = gridXml.XElement.Elements("Columns").Descendants("Column").Select(c => c).ToList();

                for (var i = 0; i < columns.Count; i++)
                {
                    XElement column = columns[i];
                    if (column.Attribute("Uid").Value.ToUpperInvariant() == columnUid.ToUpperInvariant())
                    {
                        // Add throws on a key that is already present; callers reach this only
                        // after a map miss or with a new entry, so the key is new.
                        gridXml.ColumnNumbers.Add(columnUid.ToUpperInvariant(), i + 1);
                        return i + 1;
                    }
                }

                // Nothing is cached for a missing UID, so a later lookup of the same UID scans
                // again.
                return null;
            }
        }
        /// <summary>
        /// Same cache with zero-based numbers, for example the third column gives 2.
        /// </summary>
        internal static class GridXmlCacheZeroBased
        {
            private class GridXml
            {
                public string FormType { get; }
                public string GridUid { get; }
                public XElement XElement { get; }

                public readonly Dictionary<string, int> ColumnNumbers = new Dictionary<string, int>();

                public GridXml(string formType, string gridUid, XElement xml)
                {
                    FormType = formType;
                    GridUid = gridUid;
                    XElement = xml;
                }
            }

            /// <summary>
            /// Separate from the one-based list, so neither cache sees the other's entries and each
            /// reads the metadata on its own first lookup.
            /// </summary>
            private static readonly List<GridXml> CachedXml = new List<GridXml>();

            internal static int? GetColumnNumberFromColumnUid(string columnUid, B1Grid grid)
            {
                var formType = grid.InnerForm.TypeEx;
                var gridUniqueUid = grid.UniqueID.ToUpperInvariant();
                GridXml oldGrid = CachedXml.SingleOrDefault(u => u.FormType == formType && u.GridUid.ToUpperInvariant() == gridUniqueUid);
                if (oldGrid != null)
                {
                    // A number is used only while the grid still has this id there; else the
                    // metadata is serialised again and the old entry is replaced.
                    int cached;
                    int? column = oldGrid.ColumnNumbers.TryGetValue(columnUid.ToUpperInvariant(), out cached)
                        ? cached
                        : GetColumnNumberFromGridXml(columnUid, oldGrid);
                    // Zero-based form of the same check: number 2 needs at least 3 grid columns,
                    // and Columns[2] must carry the UID.
                    if (column != null && column.Value < grid.Columns.Count
                        && string.Equals(grid.Columns[column.Value].UniqueID, columnUid, StringComparison.OrdinalIgnoreCase))
                    {
                        return column;
                    }

                    // Unlike the one-based cache, the stale entry is removed here, before the
                    // reread.
                    CachedXml.Remove(oldGrid);
                }
                var newGrid = new GridXml(formType, gridUniqueUid, XElement.Parse(grid.DataTable.SerializeAsXml(BoDataTableXmlSelect.dxs_MetaData)));
                CachedXml.Add(newGrid);

                return GetColumnNumberFromGridXml(columnUid, newGrid);
            }

            private static int? GetColumnNumberFromGridXml(string columnUid, GridXml gridXml)
            {
                var columns = gridXml.XElement.Elements("Columns").Descendants("Column").Select(c => c).ToList();

                for (var i = 0; i < columns.Count; i++)
                {
                    XElement column = columns[i];
                    if (column.Attribute("Uid").Value.ToUpperInvariant() == columnUid.ToUpperInvariant())
                    {
                        // Stores i itself, so the first Column element maps to 0.
                        gridXml.ColumnNumbers.Add(columnUid.ToUpperInvariant(), i);
                        return i;
                    }
                }

                return null;
            }
        }
    }
}
