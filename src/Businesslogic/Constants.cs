namespace SBO.Businesslogic
{
    /// <summary>
    /// Names that ValidValuesHelper compares against or builds its queries from.
    /// </summary>
    public static class Constants
    {
        public static class Catalog
        {
            public const string OOCR = "OOCR";
        }

        /// <summary>
        /// Database localizations as Addon.CurrentDatabaseLocalization gives them.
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
