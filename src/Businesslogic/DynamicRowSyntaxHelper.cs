/*
 * Turns a row selector into a row index for a matrix or grid item. The selector can be empty, a
 * keyword such as FIRST, LAST, SELECTED±1 or FOCUSED±1, or a number. An empty or null selector
 * gives the event row. Keywords resolve against the item's rows, which are 1-based on a matrix and
 * 0-based on a grid, and fall back to the event row for other item types. A selector that matches
 * no rule, or a keyword with nothing selected or focused, yields -1.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;

namespace SBO.Businesslogic
{
	public static class DynamicRowSyntaxHelper
	{
		/// <summary>
		/// Evaluates dynamic matched row
		/// </summary>
		public static int GetRowToUse(string matchedRow, int eventRow, B1Item item)
		{
			// -1 means that no row could be resolved.
			int rowToUse = -1;
			switch (matchedRow)
			{
				case null:
				case "":
					{
						rowToUse = eventRow;
						break;
					}
				case "FIRST":
				case "LAST":
				case "LAST-1":
				case "SELECTED":
				case "SELECTED+1":
				case "SELECTED-1":
				case "FOCUSED":
				case "FOCUSED+1":
				case "FOCUSED-1":
					{
						switch (item.Type)
						{
							// Matrix rows are 1-based, so with 5 visual rows FIRST gives 1, LAST
							// gives 5 and LAST-1 gives 4. With 0 rows, LAST gives 0 and LAST-1
							// gives -1.
							case BoFormItemTypes.it_MATRIX:
								B1Matrix mat = new B1Matrix(item.InnerItem, item.InnerForm);
								int count = mat.VisualRowCount;
								switch (matchedRow)
								{
									case "FIRST":
										rowToUse = 1;
										break;
									case "LAST":
										rowToUse = count;
										break;
									case "LAST-1":
										rowToUse = count - 1;
										break;
									case "SELECTED":
										// A result of -1 means no row is selected, so rowToUse
										// stays -1.
										int cRow = MatrixGetSelectedRow(mat);
										if (cRow != -1)
										{
											rowToUse = cRow;
										}
										break;
									case "SELECTED+1":
										int sRow = MatrixGetSelectedRow(mat);
										if (sRow != -1)
										{
											// The offset is not clamped, so on the last row
											// SELECTED+1 points one past the end.
											rowToUse = sRow + 1;
										}
										break;
									case "SELECTED-1":
										int suRow = MatrixGetSelectedRow(mat);
										if (suRow != -1)
										{
											rowToUse = suRow - 1;
										}
										break;
									case "FOCUSED":
										B1ColumnCellPosition cpR = MatrixGetFocusedCell(mat);
										if (cpR != null)
										{
											rowToUse = cpR.RowIndex;
										}
										break;
									case "FOCUSED+1":
										B1ColumnCellPosition cpU = MatrixGetFocusedCell(mat);
										if (cpU != null)
										{
											rowToUse = cpU.RowIndex + 1;
										}
										break;
									case "FOCUSED-1":
										B1ColumnCellPosition cpD = MatrixGetFocusedCell(mat);
										if (cpD != null)
										{
											rowToUse = cpD.RowIndex - 1;
										}
										break;
								}
								break;
							// Grid rows are 0-based, so with 5 rows FIRST gives 0, LAST gives 4
							// and LAST-1 gives 3. An empty grid gives -1 for LAST.
							case BoFormItemTypes.it_GRID:
								B1Grid gr = new B1Grid(item.InnerItem, item.InnerForm);
								B1GridRows curRows = gr.Rows;
								int rowCount = curRows.Count;
								switch (matchedRow)
								{
									case "FIRST":
										rowToUse = 0;
										break;
									case "LAST":
										rowToUse = rowCount - 1;
										break;
									case "LAST-1":
										rowToUse = rowCount - 2;
										break;
									case "SELECTED":
										B1GridSelectedRows selRows1 = curRows.SelectedRows;
										if (selRows1.Count != 0)
										{
											// When several rows are selected, only the first
											// returned selection is used.
											B1GridRow row = selRows1.FirstOrDefault();
											rowToUse = row.GridRowIndex;
										}
										break;
									case "SELECTED+1":
										B1GridSelectedRows selRows2 = curRows.SelectedRows;
										if (selRows2.Count != 0)
										{
											B1GridRow row = selRows2.FirstOrDefault();
											rowToUse = row.GridRowIndex + 1;
										}
										break;
									case "SELECTED-1":
										B1GridSelectedRows selRows3 = curRows.SelectedRows;
										if (selRows3.Count != 0)
										{                                            
											B1GridRow row = selRows3.FirstOrDefault();
											rowToUse = row.GridRowIndex - 1;
										}
										break;
									case "FOCUSED":
										B1GridColumnCellPosition cpgR = gr.GetCellFocus();
										if (cpgR != null)
										{
											rowToUse = cpgR.RowIndex;
										}
										break;
									case "FOCUSED+1":
										B1GridColumnCellPosition cpgU = gr.GetCellFocus();
										if (cpgU != null)
										{
											rowToUse = cpgU.RowIndex + 1;
										}
										break;
									case "FOCUSED-1":
										B1GridColumnCellPosition cpgD = gr.GetCellFocus();
										if (cpgD != null)
										{
											rowToUse = cpgD.RowIndex - 1;
										}
										break;
								}
								break;
							// Keywords have no meaning for other item types, so the event row is
							// used instead.
							default:
								rowToUse = eventRow;
								break;
						}
						break;
					}
				default:
					{
						int newInt;
						// Any integer text is returned as it is, negative numbers included. Text
						// that is not a keyword or an integer leaves -1.
						if (int.TryParse(matchedRow, out newInt))
						{
							rowToUse = newInt;
						}
						break;
					}
			}
			return rowToUse;
		}

		private static B1ColumnCellPosition MatrixGetFocusedCell(B1Matrix matrix)
		{
			return matrix.GetCellFocus();
		}

		private static int MatrixGetSelectedRow(B1Matrix matrix)
		{
			// Asks for the next selected row after -1 in row order, which is the first selected
			// row. The callers treat -1 as "none selected".
			return matrix.GetNextSelectedRow(-1, BoOrderType.ot_RowOrder);
		}
	}
}
