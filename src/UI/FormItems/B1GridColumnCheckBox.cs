/*
 * Wraps one check-box column of a grid so callers can read and change its display settings and
 * per-row check state, and can read or write that state for many rows at once. Nearly every
 * property forwards straight to the SAPbouiCOM column object; the ColumnSetting members and the
 * title caption are reached one level deeper. The bulk methods go through the owning B1Grid
 * instead. CheckRows writes a value into the data-table rows, and GetCheckedRows reads those
 * values back to build typed objects. Both address the data table by this column's UniqueID, so
 * they rely on the grid column and its data-table column sharing that ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.Businesslogic;


namespace SBO.UI.FormItems
{
    public class B1GridColumnCheckBox
    {
        // <summary>
        // Access to the inner CheckBoxColumn object.
        // </summary>
        private readonly SAPbouiCOM.CheckBoxColumn _innerColumn;

        // <summary>
        // Unique ID cache.
        // </summary>
        private string _cachedUniqueId;

        // <summary>
        // The grid holding this column.
        // </summary>
        private readonly B1Grid _grid;

        #region Constructors

        /// <summary>
        /// The grid reference is needed only by the bulk row methods; every other member talks to
        /// the column object alone.
        /// </summary>
        public B1GridColumnCheckBox(SAPbouiCOM.CheckBoxColumn innerColumn, B1Grid grid)
        {
            _innerColumn = innerColumn;
            _grid = grid;
        }

        #endregion

        #region Properties

        #region From IFormItem

        public int FontSize
        {
            get { return _innerColumn.FontSize; }
            set { _innerColumn.FontSize = value; }
        }

        #endregion

        #region From IBoGridItem

        public SAPbouiCOM.BoColumnDisplayType DisplayType
        {
            get { return _innerColumn.ColumnSetting.DisplayType; }
            set { _innerColumn.ColumnSetting.DisplayType = value; }
        }

        public SAPbouiCOM.BoColumnSumType SumType
        {
            get { return _innerColumn.ColumnSetting.SumType; }
            set { _innerColumn.ColumnSetting.SumType = value; }
        }

        public string SumValueAsString
        {
            get { return _innerColumn.ColumnSetting.SumValue; }
            set { _innerColumn.ColumnSetting.SumValue = value; }
        }

        #endregion

        #region From IGridColumn

        public string UniqueID
        {
            // The first read fetches the ID from the COM column and stores it, and later reads
            // return the stored string without another call. A null ID would not be stored, so it
            // would be fetched again on every read.
            get { return _cachedUniqueId ?? (_cachedUniqueId = _innerColumn.UniqueID); }
        }

        #endregion

        #region From ICheckBoxColumn

        public int Width
        {
            get { return _innerColumn.Width; }
            set { _innerColumn.Width = value; }
        }

        public int BackColor
        {
            get { return _innerColumn.BackColor; }
            set { _innerColumn.BackColor = value; }
        }

        public int ForeColor
        {
            get { return _innerColumn.ForeColor; }
            set { _innerColumn.ForeColor = value; }
        }

        /// <summary>
        /// Converts between the OLE color integer the column stores and System.Drawing.Color. For
        /// example, Color.Red is written as 255 (0x0000FF, red in the low byte), and a stored 255
        /// reads back as red.
        /// </summary>
        public System.Drawing.Color BackColorEx
        {
            get { return System.Drawing.ColorTranslator.FromOle(_innerColumn.BackColor); }
            set { _innerColumn.BackColor = System.Drawing.ColorTranslator.ToOle(value); }
        }

        public System.Drawing.Color ForeColorEx
        {
            get { return System.Drawing.ColorTranslator.FromOle(_innerColumn.ForeColor); }
            set { _innerColumn.ForeColor = System.Drawing.ColorTranslator.ToOle(value); }
        }

        public string Description
        {
            get { return _innerColumn.Description; }
            set { _innerColumn.Description = value; }
        }

        public bool Visible
        {
            get { return _innerColumn.Visible; }
            set { _innerColumn.Visible = value; }
        }

        public bool Editable
        {
            get { return _innerColumn.Editable; }
            set { _innerColumn.Editable = value; }
        }

        public bool RightJustified
        {
            get { return _innerColumn.RightJustified; }
            set { _innerColumn.RightJustified = value; }
        }

        public int TextStyle
        {
            get { return _innerColumn.TextStyle; }
            set { _innerColumn.TextStyle = value; }
        }

        public void Click(int rowIndex, bool doubleClick, int modifiersMask)
        {
            _innerColumn.Click(rowIndex, doubleClick, modifiersMask);
        }

        public string Title
        {
            get { return _innerColumn.TitleObject.Caption; }
            set { _innerColumn.TitleObject.Caption = value; }
        }

        public ColumnTitle TitleObject
        {
            get { return _innerColumn.TitleObject; }
        }

        public SAPbouiCOM.BoGridColumnType Type
        {
            get { return _innerColumn.Type; }
            set { _innerColumn.Type = value; }
        }

        public bool AffectsFormMode
        {
            get { return _innerColumn.AffectsFormMode; }
            set { _innerColumn.AffectsFormMode = value; }
        }

        #endregion

        #endregion

        #region Methods

        public bool IsChecked(int rowIndex)
        {
            return _innerColumn.IsChecked(rowIndex);
        }

        public void Check(int rowIndex)
        {
            // Check and Uncheck make the same call to the column and differ only in the state flag
            // they pass.
            _innerColumn.Check(rowIndex, true);
        }

        public void Uncheck(int rowIndex)
        {
            _innerColumn.Check(rowIndex, false);
        }

        /// <summary>
        /// Sets basic B1GridColumnCheckBox info.
        /// </summary>
        /// <param name="width">Column's width.</param>
        /// <param name="title">Column's Title caption.</param>
        public void SetInfo(int width, string title)
        {
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Sets basic B1GridColumnCheckBox info.
        /// </summary>
        /// <param name="editable">Is the column editable?</param>
        /// <param name="width">Column's width.</param>
        /// <param name="title">Column's Title caption.</param>
        public void SetInfo(bool editable, int width, string title)
        {
            Editable = editable;
            Width = width;
            Title = title;
        }

        /// <summary>
        /// Sets the column value to check in every row, or only in the rows for which condition
        /// returns true. Rows the condition rejects keep their current value; they are not set to
        /// the opposite. For example, with 5 rows, check false and a condition matching rows 1 and
        /// 3, only those two are cleared.
        /// </summary>
        public void CheckRows(bool check, Func<B1DataRow, bool> condition = null)
        {
            // The form stays frozen for the whole loop. The using block releases the freeze even
            // if a row update throws.
            using (_grid.InnerForm.Freeze())
            {
                foreach (B1DataRow dataRow in _grid.DataTable.Rows)
                {
                    if (condition != null)
                    {
                        if (condition(dataRow))
                            dataRow.SetValue(UniqueID, check);
                    }
                    else
                    {
                        dataRow.SetValue(UniqueID, check);
                    }
                }
            }
        }


        /// <summary>
        /// Returns a List of <typeparamref name="T"/> with the set checked rows values.
        /// </summary>
        /// <typeparam name="T">The IB1Object bound type.</typeparam>
        /// <returns>A List of <typeparamref name="T"/> with the set checked rows values.</returns>
        public List<T> GetCheckedRows<T>() where T : IB1Object, new()
        {
            B1DataTable b1DataTable = _grid.DataTable;
            var results = new List<T>();
            // The property map is built once per call and reused for every checked row.
            var propertyMaps = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(typeof(T));

            // The row count is read once into i, and j walks from 0 to count-1. An empty table
            // gives an empty list, and results keep the table's row order.
            for (int i = b1DataTable.Rows.Count, j = 0; j < i; j++)
            {
                // Only rows whose value in this column reads as true produce an object.
                if (b1DataTable.GetValueAsBoolean(UniqueID, j))
                {
                    var newInstance = new T();
                    // Fills the fresh instance from row j, using the property map built above.
                    B1DataTable.ObjectGenerator<T>.GetValues(b1DataTable, j, newInstance, propertyMaps);
                    results.Add(newInstance);
                }
            }

            return results;
        }
        #endregion
    }
}
