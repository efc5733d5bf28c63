using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Item.PropertyTypes
{
    /// <summary>
    /// Header properties of an item. PriceListCollection and WarehouseCollection mark the list
    /// properties that hold the price rows and the warehouse rows; Prices and Warehouses are the
    /// same values.
    /// </summary>
    public enum B1ItemPropertyType
    {
        UserDefinedField,
        PriceListCollection,
        WarehouseCollection,
        Prices = PriceListCollection,
        Warehouses = WarehouseCollection,
        [B1BusinessObjectPropertyInformation("ItemCode", "ItemCode", B1BusinessObjectPropertyValueType.String, 50)]
        ItemCode,
        [B1BusinessObjectPropertyInformation("ItemName", "ItemName", B1BusinessObjectPropertyValueType.String, 100)]
        ItemName,
        [B1BusinessObjectPropertyInformation("Mainsupplier", "CardCode", B1BusinessObjectPropertyValueType.String, 15, linkedTable: "OCRD", linkedField: "CardCode")]
        Supplier
    }

    public enum B1ItemPropertyTypePricelist
    {
        UserDefinedField,
        [B1BusinessObjectPropertyInformation("PriceList", "PriceList", B1BusinessObjectPropertyValueType.Integer)]
        PriceList,
        [B1BusinessObjectPropertyInformation("Price", "Price", B1BusinessObjectPropertyValueType.Double)]
        Price
    }

    public enum B1ItemPropertyTypeWarehouse
    {
        UserDefinedField
    }
}
