/*
 * Reads and caches cost accounting settings. These are whether multiple cost dimensions are
 * enabled, taken from OADM.UseMltDims, and the active flag and description of dimensions 1 to 5,
 * taken from ODIM. Each DimensionN accessor triggers a one-time load that fills all five dimension
 * fields from a single query. A dimension code missing from ODIM leaves its field null. This class
 * never resets either cache.
 */
using SBO.DataAccess;
using SBO.DI;

namespace SBO.Businesslogic
{
	public static class CostAccountingHelper
	{
		/// <summary>
		/// Nullable so that "not loaded yet" can be told apart from a loaded value of false.
		/// </summary>
		private static bool? _cachedIsMultiCostingCodeEnabled;
		private static bool _dimensionsIsCached;
		private static CostAccountingDimension _dimension1;
		private static CostAccountingDimension _dimension2;
		private static CostAccountingDimension _dimension3;
        private static CostAccountingDimension _dimension4;
        private static CostAccountingDimension _dimension5;

		public static bool IsMultiDimensionCostAccountingEnabled()
		{
			if (!_cachedIsMultiCostingCodeEnabled.HasValue)
			{
				_cachedIsMultiCostingCodeEnabled = GetFromDatabaseIsMulitCostingCodesEnabled();
			}
			return _cachedIsMultiCostingCodeEnabled.Value;
		}

		public static CostAccountingDimension Dimension1()
		{
			CacheDimensions();
			return _dimension1;
		}

		public static CostAccountingDimension Dimension2()
		{
			CacheDimensions();
			return _dimension2;
		}

		public static CostAccountingDimension Dimension3()
		{
			CacheDimensions();
			return _dimension3;
		}

		public static CostAccountingDimension Dimension4()
		{
			CacheDimensions();
			return _dimension4;
		}

		public static CostAccountingDimension Dimension5()
		{
			CacheDimensions();
			return _dimension5;
		}

		private static void CacheDimensions()
		{
			if (_dimensionsIsCached)
			{
				return;
			}

			using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(string.Format("SELECT DimCode, DimActive, DimDesc FROM {0}", "ODIM")))
			{
				foreach (var row in reader.Rows)
				{
					bool isActive = row.GetValueAsBoolean("DimActive");
					string desc = row.GetValueAsString("DimDesc");
					switch (row.GetValueAsInteger("DimCode"))
					{
						case 1:
							_dimension1 = new CostAccountingDimension(isActive, desc);
							break;
						case 2:
							_dimension2 = new CostAccountingDimension(isActive, desc);
							break;
						case 3:
							_dimension3 = new CostAccountingDimension(isActive, desc);
							break;
						case 4:
							_dimension4 = new CostAccountingDimension(isActive, desc);
							break;
						case 5:
							_dimension5 = new CostAccountingDimension(isActive, desc);
							break;
                        // Dimension codes outside 1 to 5 are ignored.
                        default:
							break;
					}
				}
			}
			// Set only after the whole reader loop has finished, so an exception during the read
			// leaves it false and the next call retries the load.
			_dimensionsIsCached = true;
		}

		private static bool GetFromDatabaseIsMulitCostingCodesEnabled()
		{            
			// Only the exact value "Y" counts as enabled, and any other value gives false.
			return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(string.Format("SELECT UseMltDims FROM {0}", "OADM")) == "Y";
		}
	}

	/// <summary>
	/// Holds one ODIM row, and its properties are read-only after construction.
	/// </summary>
	public class CostAccountingDimension
	{
		public bool Active { get; }
	    public string Description { get; }

		public CostAccountingDimension(bool active, string description)
		{
			this.Active = active;
		    this.Description = description;
		}
	}
}
