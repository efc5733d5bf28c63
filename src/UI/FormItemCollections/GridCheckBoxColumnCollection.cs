/*
 * Gives access to grid columns as checkbox columns. Each read by UID or by index first sets the
 * column's type to checkbox, then fetches the column again, casts it and wraps it with the grid.
 * Any failure is rethrown with the UID or index in the message.
 */
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	public class GridCheckBoxColumnCollection : GridColumnCollection
	{
		public GridCheckBoxColumnCollection(B1Grid innerGrid)
			: base(innerGrid)
		{
		}

		/// <summary>
		/// Reading this indexer converts the column as a side effect, so even a lookup changes the
		/// grid.
		/// </summary>
		public new B1GridColumnCheckBox this[string colUid]
		{
			get
			{
				try
				{
					((GridColumn)(InnerColumns.Item(colUid))).Type = BoGridColumnType.gct_CheckBox;
					return new B1GridColumnCheckBox(((CheckBoxColumn)(InnerColumns.Item(colUid))), Grid);
				}
				catch (Exception e)
				{
					throw new Exception("Error getting CheckBoxColumn with UID: " + colUid + " (" + e.Message + ")");
				}
			}
		}

		public new B1GridColumnCheckBox this[int index]
		{
			get
			{
				try
				{
					((GridColumn)(InnerColumns.Item(index))).Type = BoGridColumnType.gct_CheckBox;
					return new B1GridColumnCheckBox(((CheckBoxColumn)(InnerColumns.Item(index))), Grid);
				}
				catch (Exception e)
				{
					throw new Exception("Error getting CheckBoxColumn with Index: " + index + " (" + e.Message + ")");
				}
			}
		}
	}
}
