/*
 * Adds grid items to a form and returns them as B1Grid. Each overload creates the item, sets its
 * width, height and selection mode, and attaches the inner table of the given B1DataTable. The
 * collapsLevel overloads then also set CollapseLevel. The AddToPane overloads pass the pane level
 * on to CreateItem.
 */
using SAPbouiCOM;

using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	public class GridCollection : ItemCollection
	{
		public GridCollection(B1Form innerB1Form)
			: base(innerB1Form) { }

		public B1Grid Add(string itemUid, B1DataTable dataTable, int collapsLevel, int width, int height, BoMatrixSelect selectionMode)
		{
			var gridItem = CreateItem(itemUid, BoFormItemTypes.it_GRID);

			gridItem.Width = width;
			gridItem.Height = height;

			var grid = (Grid)(gridItem.Specific); 
			grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;
			// CollapseLevel is set only after the data table has been attached.
			grid.CollapseLevel = collapsLevel;
			return new B1Grid(gridItem, InnerB1Form);

		}

		/// <summary>
		/// Without a collapsLevel argument the grid keeps its own CollapseLevel.
		/// </summary>
		public B1Grid Add(string itemUid, B1DataTable dataTable, int width, int height, BoMatrixSelect selectionMode)
		{
			var gridItem = CreateItem(itemUid, BoFormItemTypes.it_GRID);

			gridItem.Width = width;
			gridItem.Height = height;

			var grid = (Grid)(gridItem.Specific); 
			grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;
			return new B1Grid(gridItem, InnerB1Form);
		}

		public B1Grid AddToPane(int panelevel, string itemUid, B1DataTable dataTable, int collapsLevel, int width, int height, BoMatrixSelect selectionMode)
		{
			var gridItem = CreateItem(itemUid, BoFormItemTypes.it_GRID, panelevel);
			
			gridItem.Width = width;
			gridItem.Height = height;

			var grid = (Grid)(gridItem.Specific); 
			grid.SelectionMode = selectionMode;
			grid.DataTable = dataTable.InnerDataTable;
			grid.CollapseLevel = collapsLevel;

			return new B1Grid(gridItem, InnerB1Form);
		}

		public B1Grid AddToPane(int panelevel, string itemUid, B1DataTable dataTable, int width, int height, BoMatrixSelect selectionMode)
		{
			var gridItem = CreateItem(itemUid, BoFormItemTypes.it_GRID, panelevel);

			gridItem.Width = width;
			gridItem.Height = height;

			var grid = (Grid)(gridItem.Specific); 
			grid.SelectionMode = selectionMode;
			grid.DataTable = dataTable.InnerDataTable;

			return new B1Grid(gridItem, InnerB1Form);
		}

		/// <summary>
		/// Wraps an existing item by uid, and its type is not checked here.
		/// </summary>
		public B1Grid this[string itemUid]
		{
			get { return new B1Grid(GetItem(itemUid), InnerB1Form); }
		}
	}
}
