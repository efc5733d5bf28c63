/*
 * Holds an item's pricing inputs as built by ItemController.GetItem: code, item group,
 * manufacturer, property flags and prices by price list.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    using System;
    using System.Collections.Generic;

    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public class Item
    {
        private readonly string _itemCode;
        private readonly int _itemGroup;
        /// <summary>
        /// Keyed by price list number, plus -1 for the last purchase price and -2 for the last
        /// evaluated price when filled by ItemController.
        /// </summary>
        private readonly Dictionary<int, ItemPrice> _itemPrices;
        private readonly int _manufacturer;
        /// <summary>
        /// Maps property numbers 1 to 64 to whether each is set; both dictionaries are stored by
        /// reference, so a caller changing them alters this cached item.
        /// </summary>
        private readonly Dictionary<int, bool> _properties;

        public Item(string itemCode, int itemGroup, int manufacturer, Dictionary<int, bool> properties, Dictionary<int, ItemPrice> itemPrices)
        {
            _itemCode = itemCode;
            _itemGroup = itemGroup;
            _manufacturer = manufacturer;
            _properties = properties;
            _itemPrices = itemPrices;
        }

        public Dictionary<int, ItemPrice> ItemPrices
        {
            get { return _itemPrices; }
        }

        public string ItemCode
        {
            get { return _itemCode; }
        }

        public int ItemGroup
        {
            get { return _itemGroup; }
        }

        public int Manufacturer
        {
            get { return _manufacturer; }
        }

        public Dictionary<int, bool> Properties
        {
            get { return _properties; }
        }
    }
}
