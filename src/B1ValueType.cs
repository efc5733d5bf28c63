namespace SBO
{
    /// <summary>
    /// How a mapped property's value is read and written. The names that mean the same type share a
    /// value, so each reader may use the name it prefers.
    /// </summary>
    public enum B1ValueType
    {
        Null,
        String,
        Standard = String,
        Integer,
        Int = Integer,
        Double,
        Decimal,
        Decimal2Precission = Decimal,
        DateTime,
        Datetime = DateTime,
        Date = DateTime,
        Time,
        B1Time = Time,
        Boolean,
        Bool = Boolean,
        Enum,
        Object,
        Custom = Object,
        NullableInteger,
        NullableInt = NullableInteger,
        NullableDouble,
        NullableDecimal,
        NullableDateTime,
        NullableDate = NullableDateTime,
        NullableBoolean,
        NullableBool = NullableBoolean,
        NullableString,
        B1Id,
        DataSource,
        EnumAssignedViaValue,
        IntegerAsString,
        Numeric,
        Quantity,
        SByte,
        ShortText,
        String2,
        StringId,
        Text,
        UoMDecimal,
        UoMDouble,
        UoMEntry,
        YesNo
    }
}
