namespace SBO.DataAccess.Hana
{
    /// <summary>
    /// How the HANA provider turns the add-on's T-SQL into HANA SQL.
    /// </summary>
    public enum QueryConversion
    {
        /// <summary>
        /// Plain queries are converted through the query cache, as the data API recordset
        /// converts them; only their parameter and quote style is converted otherwise.
        /// </summary>
        AutomaticConversion,

        /// <summary>
        /// Every query is converted, parameters included, without the query cache.
        /// </summary>
        ParameterSqlQueryConversion,

        /// <summary>
        /// Queries are taken as HANA SQL: only @name parameters become :name and [name] becomes
        /// "name".
        /// </summary>
        ConvertParameterStyleAndQuoteStyle
    }
}
