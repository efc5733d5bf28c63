/*
 * Enumerations that name the properties a document generator can set on a header, on lines and on
 * additional expenses, plus whether a normal document or a draft is produced. Members carrying
 * B1BusinessObjectPropertyInformation map an enum value to a property name, a value type and, for
 * strings, a size. CardCode and ItemCode also name a linked table and field. Members without the
 * attribute, such as UserDefinedField and the list markers, carry no such mapping.
 */
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes
{
    /// <summary>
    /// Header properties of a document. Lines, SpecialLines and AdditionExpenses mark the list
    /// properties that hold the lines; the Document* names are the same values.
    /// </summary>
    public enum B1DocumentPropertyType
    {
        UserDefinedField,
        Lines,
        SpecialLines,
        AdditionExpenses,
        /// <summary>
        /// Aliases share the numeric value of the member they name, so ToString on 1 may return
        /// either Lines or DocumentLines; compare values, not names.
        /// </summary>
        DocumentLines = Lines,
        DocumentSpecialLines = SpecialLines,
        DocumentAdditionalExpenses = AdditionExpenses,
        [B1BusinessObjectPropertyInformation("CardCode", "CardCode", B1BusinessObjectPropertyValueType.String, 15, linkedTable: "OCRD", linkedField: "CardCode")]
        CardCode,
        /// <summary>
        /// Member name and attribute name differ here: BillToCode against PayToCode.
        /// </summary>
        [B1BusinessObjectPropertyInformation("PayToCode", "PayToCode", B1BusinessObjectPropertyValueType.String, 50)]
        BillToCode,
        [B1BusinessObjectPropertyInformation("ShipToCode", "ShipToCode", B1BusinessObjectPropertyValueType.String, 50)]
        ShipToCode,
        [B1BusinessObjectPropertyInformation("BillToAddressType", "BillToAddressType", B1BusinessObjectPropertyValueType.String, 100)]
        BillToAddressType,
        [B1BusinessObjectPropertyInformation("BillToBlock", "BillToBlock", B1BusinessObjectPropertyValueType.String, 100)]
        BillToBlock,
        [B1BusinessObjectPropertyInformation("BillToBuilding", "BillToBuilding", B1BusinessObjectPropertyValueType.String, 100)]
        BillToBuilding,
        [B1BusinessObjectPropertyInformation("BillToCity", "BillToCity", B1BusinessObjectPropertyValueType.String, 100)]
        BillToCity,
        /// <summary>
        /// Country and state take a size of 3, unlike the 100 of the other address parts.
        /// </summary>
        [B1BusinessObjectPropertyInformation("BillToCountry", "BillToCountry", B1BusinessObjectPropertyValueType.String, 3)]
        BillToCountry,
        [B1BusinessObjectPropertyInformation("BillToCounty", "BillToCounty", B1BusinessObjectPropertyValueType.String, 100)]
        BillToCounty,
        [B1BusinessObjectPropertyInformation("BillToState", "BillToState", B1BusinessObjectPropertyValueType.String, 3)]
        BillToState,
        [B1BusinessObjectPropertyInformation("BillToStreet", "BillToStreet", B1BusinessObjectPropertyValueType.String, 100)]
        BillToStreet,
        [B1BusinessObjectPropertyInformation("BillToStreetNo", "BillToStreetNo", B1BusinessObjectPropertyValueType.String, 100)]
        BillToStreetNo,
        [B1BusinessObjectPropertyInformation("BillToZipCode", "BillToZipCode", B1BusinessObjectPropertyValueType.String, 20)]
        BillToZipCode,
        [B1BusinessObjectPropertyInformation("ShipToAddressType", "ShipToAddressType", B1BusinessObjectPropertyValueType.String, 100)]
        ShipToAddressType,
        [B1BusinessObjectPropertyInformation("ShipToBlock", "ShipToBlock", B1BusinessObjectPropertyValueType.String, 100)]
        ShipToBlock,
        [B1BusinessObjectPropertyInformation("ShipToBuilding", "ShipToBuilding", B1BusinessObjectPropertyValueType.String, 100)]
        ShipToBuilding,
        [B1BusinessObjectPropertyInformation("ShipToCity", "ShipToCity", B1BusinessObjectPropertyValueType.String, 100)]
        ShipToCity,
        [B1BusinessObjectPropertyInformation("ShipToCountry", "ShipToCountry", B1BusinessObjectPropertyValueType.String, 3)]
        ShipToCountry,
        [B1BusinessObjectPropertyInformation("ShipToCounty", "ShipToCounty", B1BusinessObjectPropertyValueType.String, 100)]
        ShipToCounty,
        [B1BusinessObjectPropertyInformation("ShipToState", "ShipToState", B1BusinessObjectPropertyValueType.String, 3)]
        ShipToState,
        [B1BusinessObjectPropertyInformation("ShipToStreet", "ShipToStreet", B1BusinessObjectPropertyValueType.String, 100)]
        ShipToStreet,
        [B1BusinessObjectPropertyInformation("ShipToStreetNo", "ShipToStreetNo", B1BusinessObjectPropertyValueType.String, 100)]
        ShipToStreetNo,
        [B1BusinessObjectPropertyInformation("ShipToZipCode", "ShipToZipCode", B1BusinessObjectPropertyValueType.String, 20)]
        ShipToZipCode
    }

    public enum B1DocumentPropertyTypeLines
    {
        UserDefinedField,
        /// <summary>
        /// Like CardCode, ItemCode names a linked table and field, OITM and ItemCode.
        /// </summary>
        [B1BusinessObjectPropertyInformation("ItemCode", "ItemCode", B1BusinessObjectPropertyValueType.String, 50, linkedTable: "OITM", linkedField: "ItemCode")]
        ItemCode,
        /// <summary>
        /// A Double property, given no size.
        /// </summary>
        [B1BusinessObjectPropertyInformation("Quantity", "Quantity", B1BusinessObjectPropertyValueType.Double)]
        Quantity
    }

    /// <summary>
    /// Has no members; its only value is the default 0.
    /// </summary>
    public enum B1DocumentPropertyTypeSpecialLines
    {
    }

    public enum B1DocumentPropertyTypeAdditionalExpenses
    {
        UserDefinedField
    }

    /// <summary>
    /// Normal is 0, so a default-initialised field selects a normal document.
    /// </summary>
    public enum B1DocumentGenerationType
    {
        Normal,
        Draft
    }
}
