/*
 * Gives access to grid columns as combo box columns. Each read by UID or by index sets the column
 * type to combo box, fetches the column again and wraps it as B1GridColumnComboBox with the grid.
 * Errors are rethrown with context, and the UID message also says to check that the data table is
 * a compatible type.
 */
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	public class GridComboBoxColumnCollection : GridColumnCollection
	{
		public GridComboBoxColumnCollection(B1Grid innerGrid)
			: base(innerGrid)
		{
		}

		/// <summary>
		/// A read converts the column to a combo box, so the column's type changes even on lookup.
		/// </summary>
		public new B1GridColumnComboBox this[string colUid]
		{
			get
			{
				try
				{
					((GridColumn)(InnerColumns.Item(colUid))).Type = BoGridColumnType.gct_ComboBox;
					return new B1GridColumnComboBox(((ComboBoxColumn)(InnerColumns.Item(colUid))), Grid);
				}
				catch (Exception e)
				{
					throw new Exception("Error getting ComboBoxColumn with UID: " + colUid + " (" + e.Message + ") - Please check that your datatable is a compatible type.");
				}
			}
		}

		public new B1GridColumnComboBox this[int index]
		{
			get
			{
				try
				{
					((GridColumn)(InnerColumns.Item(index))).Type = BoGridColumnType.gct_ComboBox;
					return new B1GridColumnComboBox(((ComboBoxColumn)(InnerColumns.Item(index))), Grid);
				}
				catch (Exception e)
				{
					throw new Exception(string.Format("Error getting ComboBoxColumn with Index: {0} ({1})", index, e.Message));
				}
			}
		}
	}
}
