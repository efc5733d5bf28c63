using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes
{
    /// <summary>
    /// Header properties of a business partner. Address and Person mark the list properties that
    /// hold the addresses and the contact persons; Addresses and ContactPersons are the same values.
    /// </summary>
    public enum B1BusinessPartnerPropertyType
    {
        UserDefinedField,
        Address,
        Person,
        Addresses = Address,
        ContactPersons = Person,
        [B1BusinessObjectPropertyInformation("CardCode", "CardCode", B1BusinessObjectPropertyValueType.String, 15)]
        CardCode,
        [B1BusinessObjectPropertyInformation("CardName", "CardName", B1BusinessObjectPropertyValueType.String, 100)]
        CardName,
        [B1BusinessObjectPropertyInformation("CardType", "CardType", B1BusinessObjectPropertyValueType.BoCardTypes, 1)]
        CardType,
        [B1BusinessObjectPropertyInformation("FatherCard", "FatherCard", B1BusinessObjectPropertyValueType.String, 15, linkedTable: "OCRD", linkedField: "CardCode")]
        FatherCard,
        [B1BusinessObjectPropertyInformation("ChannelBP", "ChannlBP", B1BusinessObjectPropertyValueType.String, 15, linkedTable: "OCRD", linkedField: "CardCode")]
        ChannelBp
    }

    public enum B1BusinessPartnerPropertyTypeAddress
    {
        UserDefinedField
    }

    public enum B1BusinessPartnerPropertyTypeContactPerson
    {
        UserDefinedField
    }
}
