/*
 * Loads an item's pricing data by item code and caches it in a static dictionary. It first reads
 * the 64 property flags, the manufacturer, the item group and the last purchase and evaluated
 * prices from OITM, then one price per price list from ITM1. The company's main currency is read
 * once from OADM and attached to the evaluated price. The resulting Item maps price list numbers
 * to ItemPrice, with two negative keys reserved for the OITM prices. ClearCache empties the item
 * cache but keeps the cached currency.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using DataAccess;
    using Model;

    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public static class ItemController
    {
        private static Dictionary<string, Item> _cachedItems;
        /// <summary>
        /// Filled on the first GetItem call and read again only while it is null or empty;
        /// ClearCache leaves it untouched.
        /// </summary>
        private static string _cachedLocalCurrency;

        public static void ClearCache()
        {
            _cachedItems = null;
        }

        public static Item GetItem(string itemCode)
        {
            if (string.IsNullOrEmpty(itemCode))
                throw new ArgumentException("itemCode was null or empty string");

            if (_cachedItems == null)
                _cachedItems = new Dictionary<string, Item>();

            // Runs before the item cache check, so it also executes for an already cached item
            // whenever the currency is still empty.
            if (string.IsNullOrEmpty(_cachedLocalCurrency))
                _cachedLocalCurrency = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString("SELECT MainCurncy FROM OADM");


            if (_cachedItems.ContainsKey(itemCode))
                return _cachedItems[itemCode];

            //Item
            var sb = new StringBuilder();
            sb.Append("SELECT TOP 1 ");
            // Selects QryGroup1 through QryGroup64; the ", " after the last one is followed by
            // FirmCode, so the column list stays valid.
            for (var i = 1; i <= 64; i++)
            {
                sb.AppendFormat("T0.QryGroup{0}, ", i);
            }
            sb.Append("T0.FirmCode, ");
            sb.Append("T0.ItmsGrpCod, ");
            sb.Append("T0.LastPurPrc, ");
            sb.Append("T0.LastPurCur, ");
            sb.Append("T0.LstEvlPric ");
            sb.Append("FROM OITM T0 ");
            sb.Append("WHERE T0.ItemCode = @itemCode ");

            int itemGroup;
            int manufacturer;
            var properties = new Dictionary<int, bool>();
            double lastPurchasePrice;
            string lastPurchasePriceCurrency;
            double lastPric;


            var cmdItem = new DataLayerCommand(sb.ToString());
            cmdItem.AddParameter("@itemCode", itemCode);
            using (var itemRecordReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(cmdItem))
            {
                // A missing item throws before anything is cached, so the next call queries again.
                if (!itemRecordReader.HasRow)
                {
                    GC.Collect();
                    throw new ArgumentException(string.Format("Item with ItemCode: {0} was not found", itemCode));
                }
                for (var i = 1; i <= 64; i++)
                {
                    // A column counts as set only when its text is exactly "Y"; any other value
                    // gives false.
                    properties.Add(i, itemRecordReader.GetValueAsString(string.Format("QryGroup{0}", i)) == "Y");
                }

                itemGroup = itemRecordReader.GetValueAsInteger("ItmsGrpCod");
                manufacturer = itemRecordReader.GetValueAsInteger("FirmCode");
                lastPurchasePrice = itemRecordReader.GetValueAsDouble("LastPurPrc");
                lastPurchasePriceCurrency = itemRecordReader.GetValueAsString("LastPurCur");
                lastPric = itemRecordReader.GetValueAsDouble("LstEvlPric");
            }

            GC.Collect();
            // Key -2 holds the last evaluated price in local currency and key -1 holds the last
            // purchase price in its own currency, so both can be looked up like price lists.
            var itemPrices = new Dictionary<int, ItemPrice>
            {
                {-2, new ItemPrice(lastPric, _cachedLocalCurrency)},
                {-1, new ItemPrice(lastPurchasePrice, lastPurchasePriceCurrency)}
            };


            //Itemprice
            var sbItemPrice = new StringBuilder();
            sbItemPrice.Append("SELECT ");
            sbItemPrice.Append("T0.Price, ");
            sbItemPrice.Append("T0.Currency, ");
            sbItemPrice.Append("T0.PriceList ");
            sbItemPrice.Append("FROM ITM1 T0 ");
            sbItemPrice.Append("WHERE T0.ItemCode = @itemCode ");

            var cmdItemPrice = new DataLayerCommand(sbItemPrice.ToString());
            cmdItemPrice.AddParameter("@itemCode", itemCode);
            using (var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmdItemPrice))
            {
                foreach (var row in reader.Rows)
                {
                    var pirceListNum = row.GetValueAsInteger("PriceList");
                    // The first entry per key wins, so an ITM1 row whose PriceList is -1 or -2
                    // cannot replace the OITM prices, and a repeated price list number keeps the
                    // first row read.
                    if (!itemPrices.ContainsKey(pirceListNum))
                        itemPrices.Add(pirceListNum, new ItemPrice(row.GetValueAsDouble("Price"), row.GetValueAsString("Currency")));
                }
            }

            GC.Collect();
            var item = new Item(itemCode, itemGroup, manufacturer, properties, itemPrices);
            _cachedItems.Add(itemCode, item);

            return item;
        }
    }
}
