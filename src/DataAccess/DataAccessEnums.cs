namespace SBO.DataAccess
{
    /// <summary>
    /// How a date parameter is passed: GeneralConverter passes the date only, MsSqlDriverConverter
    /// the date and the time as text.
    /// </summary>
    public enum DateTimeParameterOptions
    {
        GeneralConverter,
        DateOnly = GeneralConverter,
        TimeIsIgnored = GeneralConverter,
        IgnoreTimePartWhenBuildingQuery = GeneralConverter,
        MsSqlDriverConverter
    }

    /// <summary>
    /// How a user-table record is added. The three names that add the record under its own code and
    /// fail when the code is taken share InsertAndUseSboSeries's value.
    /// </summary>
    public enum UserTableAddOption
    {
        InsertAndUseSboSeries,
        ThrowErrorIfCodeIsTaken = InsertAndUseSboSeries,
        CheckForDuplicateKeysBeforeAdd = InsertAndUseSboSeries,
        DoNotReloadTableInformation,
        InsertWithGuid,
        InsertIfNotExists,
        IgnoreOnDuplicateKey,
        AutoIncrementCode
    }

    public enum DataLayerColumnType
    {
        DataLayerString,
        DataLayerInteger,
        DataLayerDouble,
        DataLayerDateTime
    }

    public enum DataLayerProviderType
    {
        DiApi,
        Hana,
        AdoNet
    }

    public enum DatabaseVersion
    {
        NotApplicable,
        MSSQL2005,
        MSSQL2008,
        MSSQL2012,
        MSSQL2014,
        MSSQL2016,
        MSSQL2017,
        MSSQL2019,
        MSSQL2022
    }

    public enum SqlToExecuteEventProvider
    {
        Diapi,
        UiApi,
        Ado,
        Hana,
        B1RecordSet,
        B1DataTable
    }
}
