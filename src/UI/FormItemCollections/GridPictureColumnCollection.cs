/*
 * Each indexer read first sets the column's type to picture, then fetches the column again and
 * casts that fresh object to PictureColumn before wrapping it with the grid. A failure in the
 * lookup, the type change or the cast is rethrown as one Exception that carries the UID or index
 * and the original message.
 */
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	/// <summary>
	/// Column access that switches the column to the picture type, by UID or by index.
	/// </summary>
	public class GridPictureColumnCollection : GridColumnCollection
	{
		public GridPictureColumnCollection(B1Grid innerGrid)
			: base(innerGrid)
		{

		}

		/// <summary>
		/// Even a plain read converts the column, so callers change the grid just by indexing.
		/// </summary>
		public new B1GridColumnPicture this[string colUid]
		{
			get
			{
				try
				{
					((GridColumn)(InnerColumns.Item(colUid))).Type = BoGridColumnType.gct_Picture;
					return new B1GridColumnPicture(((PictureColumn)(InnerColumns.Item(colUid))), Grid);
				}
				catch (Exception e)
				{
					throw new Exception(string.Format("Error getting PictureColumn with UID: {0} ({1})", colUid, e.Message));
				}
			}
		}

		public new B1GridColumnPicture this[int index]
		{
			get
			{
				try
				{
					((GridColumn)(InnerColumns.Item(index))).Type = BoGridColumnType.gct_Picture;
					return new B1GridColumnPicture(((PictureColumn)(InnerColumns.Item(index))), Grid);
				}
				catch (Exception e)
				{
					throw new Exception(string.Format("Error getting PictureColumn with Index: {0} ({1})", index, e.Message));
				}
			}
		}
	}
}
