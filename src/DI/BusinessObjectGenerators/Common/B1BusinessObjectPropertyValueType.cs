namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// The type of a target property on the DI API object; the Bo* and *Enum members are enum
    /// properties that take the enumeration number.
    /// </summary>
    public enum B1BusinessObjectPropertyValueType
    {
        Unknown,
        String,
        Integer,
        Double,
        Decimal,
        DateTime,
        YesNoEnum,
        BoDocumentTypes,
        BoStatus,
        BoItemTreeTypes,
        BoDocSpecialLineType,
        BoCardTypes,
        BoFatherCardTypes,
        BoVatStatus,
        BoAddressType,
        BoGenderTypes,
        BoInventorySystem,
        BoGlMethods,
        BoIssueMethod,
        ItemTypeEnum
    }
}
