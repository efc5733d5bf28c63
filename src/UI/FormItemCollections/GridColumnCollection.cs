/*
 * Serves as the base for column access on a B1Grid. The native Columns object is fetched on first
 * use and cached. The indexers wrap columns in B1GridColumn and rethrow failures with the UID or
 * index, and Items walks the columns by index. Typed subclasses hide the indexers to switch the
 * column type first.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	public class GridColumnCollection
	{
		private readonly B1Grid _grid;
		private GridColumns _innerColumns;

		public GridColumnCollection(B1Grid grid)
		{
			_grid = grid;
		}

		protected GridColumns InnerColumns
		{
			// After the first read the same Columns object is reused for the life of this
			// collection instance.
			get { return _innerColumns ?? (_innerColumns = _grid.InnerGrid.Columns); }
		}

		public B1Grid Grid
		{
			get { return _grid; }
		}

		public Grid InnerGrid
		{
			get { return _grid.InnerGrid; }
		}

		public B1GridColumn this[string colUid]
		{
			get
			{
				try
				{
					 return new B1GridColumn(InnerColumns.Item(colUid));
				}
				catch (Exception e)
				{
					throw new Exception(string.Format("Error getting GridColumn with UID: {0} ({1})", colUid, e.Message));
				}
			}
		}

		public B1GridColumn this[int index]
		{
			get
			{
				try
				{
					return new B1GridColumn(InnerColumns.Item(index));
				}
				catch (Exception e)
				{
					throw new Exception(string.Format("Error getting GridColumn with Index: {0} ({1})", index, e.Message));
				}
			}
		}

		public int Count
		{
			get { return InnerColumns.Count; }
		}

		public IEnumerable<B1GridColumn> Items
		{
			get
			{
				// Count is read again on each pass, and the columns are wrapped lazily, one per
				// step of the enumeration.
				for (int i = 0; i < Count; i++)
				{
					yield return this[i];
				}
			}
		}
	}
}
