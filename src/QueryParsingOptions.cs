namespace SBO
{
    /// <summary>
    /// How a query is treated before it runs. Only None (translated and cached on HANA) and
    /// NoParsing (run as written) are told apart by the recordset; the other names share their
    /// values or are carried along for the providers that read them.
    /// </summary>
    public enum QueryParsingOptions
    {
        None = 0,
        Default = None,
        DefaultValue = None,
        _configDefault = None,
        NoParsing = 1,
        NoTranslation = NoParsing,
        DoNotTouchQuery = NoParsing,
        Skip = NoParsing,
        DoNotUseHanaQueryCache = 2,
        ExpectMultiLine = 3,
        ReplaceSelectStarActionWithSelectTop500 = 4,
        ParseToHana = 5
    }
}
