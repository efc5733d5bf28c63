/*
 * Gives access to grid columns as edit text columns. Each read by UID or by index first sets the
 * column type to edit text, then fetches the column again, casts it to EditTextColumn and wraps it
 * with the grid. Failures are rethrown with the UID or index.
 */
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	public class GridEditTextColumnCollection : GridColumnCollection
	{
		public GridEditTextColumnCollection(B1Grid innerGrid)
			: base(innerGrid)
		{
		}

		/// <summary>
		/// A read changes the column's type as a side effect.
		/// </summary>
		public new B1GridColumnEditText this[string colUid]
		{
			get
			{
				try
				{
					((GridColumn)(InnerColumns.Item(colUid))).Type = BoGridColumnType.gct_EditText;
					return new B1GridColumnEditText(((EditTextColumn)(InnerColumns.Item(colUid))), Grid);
				}
				catch (Exception e)
				{
					throw new Exception("Error getting EditTextColumn with UID: " + colUid + " (" + e.Message + ")");
				}
			}
		}

		public new B1GridColumnEditText this[int index]
		{
			get
			{
				try
				{
					((GridColumn)(InnerColumns.Item(index))).Type = BoGridColumnType.gct_EditText;
					return new B1GridColumnEditText(((EditTextColumn)(InnerColumns.Item(index))), Grid);
				}
				catch (Exception e)
				{
					throw new Exception(string.Format("Error getting EditTextColumn with Index: {0} ({1})", index, e.Message));
				}
			}
		}
	}
}
