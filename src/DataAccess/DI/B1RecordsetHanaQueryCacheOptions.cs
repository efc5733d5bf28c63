namespace SBO.DataAccess.DI
{
    /// <summary>
    /// Where the recordset keeps the HANA translations of its T-SQL: in the add-on's query cache
    /// table (Database), in a file, or nowhere.
    /// </summary>
    public enum B1RecordsetHanaQueryCacheOptions
    {
        Database,
        None,
        File
    }
}
