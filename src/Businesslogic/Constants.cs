namespace SBO.Businesslogic
{
	/// <summary>
	/// Fixed names the valid-value helpers build their queries and checks from.
	/// </summary>
	public static class Constants
	{
		public static class Catalog
		{
			public const string OOCR = "OOCR";
		}

		/// <summary>
		/// The client's localization codes, as the company reports them.
		/// </summary>
		public static class LocalizationIds
		{
			public const string Us = "US";
			public const string Ca = "CA";
		}

		public static class Prefix
		{
			public const string UserDefinedField = "U_";
		}
	}
}
