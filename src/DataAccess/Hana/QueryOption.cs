namespace SBO.DataAccess.Hana
{
    /// <summary>
    /// How the HANA provider treats the queries it runs.
    /// </summary>
    public class QueryOption
    {
        public QueryOption(QueryConversion queryConversion)
        {
            QueryConversion = queryConversion;
        }

        public QueryConversion QueryConversion { get; private set; }
    }
}
