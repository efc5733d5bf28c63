/*
 * Loads and caches special price data from three levels: special prices per card code or price
 * list and item (OSPP), date-period discounts under them (SPP1), and quantity tiers under those
 * (SPP2). Each level's price is derived from the level above: a period line discounts its parent
 * special price, and a tier discounts its period line. The Get methods query one row on a cache
 * miss and store the result, storing null when nothing matches so a miss also hits the database
 * only once. FillCache instead preloads all rows, filling the caches in parent-to-child order.
 * ClearCache drops all three dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SBO.DataAccess;
using SBO.Businesslogic.ItemPriceHelper.Model;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public static class SpecialPriceController
    {
        /// <summary>
        /// Special prices keyed "cardCode|itemCode", where the card code can also be "*" plus a
        /// price list number; a null value records that no row exists.
        /// </summary>
        private static Dictionary<string, SpecialPrice> _cachedSpecialPrices;
        /// <summary>
        /// Period discounts. Entries from the bulk fill are keyed
        /// "cardCode|itemCode|fromDate|toDate", while single lookups are keyed
        /// "cardCode|itemCode|date|".
        /// </summary>
        private static Dictionary<string, SpecialPricePeriodDiscount> _cachedSpecialPricePeriodDiscount;
        /// <summary>
        /// Quantity tiers keyed "cardCode|itemCode|periodLineNum|quantity". A null value records
        /// that no tier applies.
        /// </summary>
        private static Dictionary<string, SpecialPriceVolumenDiscount> _cachedSpecialPriceVolumenDiscount;

        /// <summary>
        /// Setting the dictionaries to null makes every later lookup or fill create fresh ones.
        /// </summary>
        public static void ClearCache()
        {
            _cachedSpecialPrices = null;
            _cachedSpecialPricePeriodDiscount = null;
            _cachedSpecialPriceVolumenDiscount = null;
        }

        /// <summary>
        /// The order matters because each step reads the cache filled by the one before it. Rows
        /// read again overwrite their entries, so this can be called twice without ClearCache.
        /// </summary>
        public static void FillCache()
        {
            FillSpecialPricesCache();
            FillSpecialPricePeriodDiscountCache();
            FillSpecialPriceVolumeDiscountCache();
        }

        /// <summary>
        /// Reads every OSPP row into the special price cache, computing for each the price before
        /// discount in the same way as GetSpecialPriceData.
        /// </summary>
        private static void FillSpecialPricesCache()
        {
            if (_cachedSpecialPrices == null)
            {
                // The dictionary is only created when absent, so entries added earlier by single
                // lookups stay and are overwritten by the rows read here.
                _cachedSpecialPrices = new Dictionary<string, SpecialPrice>();
            }

            var sql = "SELECT ItemCode, CardCode, Price, Currency, Discount, ListNum, AutoUpdt, EXPAND FROM OSPP";

            using (var query = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.None))
            {
                foreach (var row in query.Rows)
                {
                    var itemCode = row.GetValueAsString("ItemCode");
                    var cardCode = row.GetValueAsString("CardCode");
                    var pricelist = row.GetValueAsInteger("ListNum");
                    var discount = row.GetValueAsDouble("Discount");
                    var price = row.GetValueAsDouble("Price");
                    var currency = row.GetValueAsString("Currency");
                    var autoUpdates = row.GetValueAsString("AutoUpdt") == "Y";
                    var expand = row.GetValueAsString("EXPAND") == "Y";

                    // Same key format as GetSpecialPriceData, so the Get methods find preloaded
                    // rows without querying.
                    var key = cardCode + "|" + itemCode;
                    double priceBeforeDiscount;

                    // List 0 has no base list to read, so the price before discount is worked back
                    // from the percentage: price 90 with discount 10 gives 90 / 0.9 = 100.
                    if (pricelist == 0)
                    {
                        priceBeforeDiscount = price / ((100 - discount) / 100);
                    }
                    else
                    {
                        // Otherwise the item's current price in that list is used. This needs the
                        // item to have a price for the list, and it can load the item through
                        // ItemController.
                        priceBeforeDiscount = ItemController.GetItem(itemCode).ItemPrices[pricelist].Price;
                    }

                    var specialPrice = new SpecialPrice(cardCode, pricelist, discount, price, priceBeforeDiscount, currency, autoUpdates, expand);
                    _cachedSpecialPrices[key] = specialPrice;
                }
            }

            // Memory optimization
            GC.Collect();
        }

        /// <summary>
        /// Reads every period line joined to its OSPP parent and stores it under its card code,
        /// item and date range.
        /// </summary>
        private static void FillSpecialPricePeriodDiscountCache()
        {
            if (_cachedSpecialPricePeriodDiscount == null)
            {
                _cachedSpecialPricePeriodDiscount = new Dictionary<string, SpecialPricePeriodDiscount>();
            }

            var sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("T0.ItemCode, ");
            sql.Append("T0.CardCode, ");
            sql.Append("T0.LINENUM, ");
            sql.Append("T1.Price, ");
            sql.Append("T0.Currency, ");
            sql.Append("T0.Discount, ");
            sql.Append("T0.ListNum, ");
            sql.Append("T0.FromDate, ");
            sql.Append("T0.ToDate, ");
            sql.Append("T0.AutoUpdt, ");
            sql.Append("T0.EXPAND ");
            sql.AppendFormat("FROM {0} T0 ", "SPP1");
            sql.AppendFormat("JOIN {0} T1 ON T1.ItemCode = T0.ItemCode ", "OSPP");
            sql.Append("AND T1.CardCode = T0.CardCode");

            using (var query = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString(), QueryParsingOptions.None))
            {
                foreach (var row in query.Rows)
                {
                    var itemCode = row.GetValueAsString("ItemCode");
                    var cardCode = row.GetValueAsString("CardCode");
                    var lineNumber = row.GetValueAsInteger("LINENUM");
                    var currency = row.GetValueAsString("Currency");
                    var discount = row.GetValueAsDouble("Discount");
                    var pricelist = row.GetValueAsInteger("ListNum");
                    var fromDate = row.GetValueAsDateTime("FromDate");
                    var toDate = row.GetValueAsDateTime("ToDate");
                    var autoUpdates = row.GetValueAsString("AutoUpdt") == "Y";
                    var expand = row.GetValueAsString("EXPAND") == "Y";

                    // DateTime values are concatenated with their default string form, so this key
                    // depends on the current culture's date format.
                    var key = cardCode + "|" + itemCode + "|" + fromDate + "|" + toDate;

                    // The parent must already be in the special price cache, which is why
                    // FillSpecialPricesCache runs first; the join limits rows to lines that have
                    // an OSPP parent.
                    var parent = _cachedSpecialPrices[cardCode + "|" + itemCode];
                    // The period percentage applies to the parent special price: parent price 200
                    // with discount 10 gives 180.
                    var priceWithDiscount = parent.Price - ((parent.Price * discount) / 100);
                    double priceBeforeDiscount;

                    if (pricelist == 0)
                    {
                        priceBeforeDiscount = priceWithDiscount / ((100 - discount) / 100);
                    }
                    else
                    {
                        priceBeforeDiscount = ItemController.GetItem(itemCode).ItemPrices[pricelist].Price;
                    }

                    // The line number is kept so quantity tiers can be matched to this period
                    // line.
                    var specialPrice = new SpecialPricePeriodDiscount(cardCode, pricelist, discount, priceWithDiscount, priceBeforeDiscount, currency, autoUpdates, expand, lineNumber);
                    _cachedSpecialPricePeriodDiscount[key] = specialPrice;
                }
            }

            // Memory optimization
            GC.Collect();
        }

        /// <summary>
        /// Reads every quantity tier joined to its period line through SPP1LNum. Each tier is
        /// priced from the cached period line, so FillSpecialPricePeriodDiscountCache must have run
        /// first.
        /// </summary>
        private static void FillSpecialPriceVolumeDiscountCache()
        {
            if (_cachedSpecialPriceVolumenDiscount == null)
            {
                _cachedSpecialPriceVolumenDiscount = new Dictionary<string, SpecialPriceVolumenDiscount>();
            }

            var sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("T0.ItemCode, ");
            sql.Append("T0.CardCode, ");
            sql.Append("T0.Amount, ");
            sql.Append("T0.Discount, ");
            sql.Append("T1.FromDate, ");
            sql.Append("T1.ToDate ");
            sql.AppendFormat("FROM {0} T0 ", "SPP2");
            sql.Append("JOIN SPP1 T1 ON T1.ItemCode = T0.ItemCode ");
            sql.Append("AND T1.CardCode = T0.CardCode ");
            sql.Append("AND T0.SPP1LNum = T1.LINENUM");

            using (var query = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString(), QueryParsingOptions.None))
            {
                foreach (var row in query.Rows)
                {
                    var itemCode = row.GetValueAsString("ItemCode");
                    var cardCode = row.GetValueAsString("CardCode");
                    var amount = row.GetValueAsDouble("Amount");
                    var discount = row.GetValueAsDouble("Discount");
                    var fromDate = row.GetValueAsDateTime("FromDate");
                    var toDate = row.GetValueAsDateTime("ToDate");

                    // Finds the period line by the same card code, item and date-range key that
                    // the period fill built.
                    var parent = _cachedSpecialPricePeriodDiscount[cardCode + "|" + itemCode + "|" + fromDate + "|" + toDate];
                    // Tier percentage applied to the period line's discounted price: 180 with 5
                    // percent gives 171.
                    var priceAfterDiscount = parent.Price - (parent.Price * (discount / 100));
                    // Keyed by the tier's minimum amount. A later lookup uses the requested
                    // quantity in this position, so preloaded tiers are found only when the
                    // quantity equals the amount exactly.
                    var key = parent.BpCardCode + "|" + itemCode + "|" + parent.LineNum + "|" + amount;

                    var specialPriceVolumenDiscount = new SpecialPriceVolumenDiscount(discount, priceAfterDiscount);
                    _cachedSpecialPriceVolumenDiscount[key] = specialPriceVolumenDiscount;
                }
            }

            // Memory optimization
            GC.Collect();
        }

        /// <summary>
        /// Special price for a partner's own card code.
        /// </summary>
        public static SpecialPrice GetSpecialPrice(string bpCardCode, string itemCode)
        {
            return GetSpecialPriceData(bpCardCode, itemCode);
        }

        public static SpecialPrice GetSpecialPrice(int pricelist, string itemCode)
        {
            // Price list special prices are stored with "*" and the list number in the card code
            // column, so list 3 becomes "*3".
            var codeForCardCodeField = string.Format("*{0}", pricelist);
            return GetSpecialPriceData(codeForCardCodeField, itemCode);
        }

        /// <summary>
        /// Returns the SPP1 line for the special price's card code and item whose date range
        /// contains the date. The result, or null, is cached per card code, item and date.
        /// </summary>
        public static SpecialPricePeriodDiscount GetSpecialPricePeriodDiscount(SpecialPrice specialPrice, Item item, DateTime date)
        {
            if (_cachedSpecialPricePeriodDiscount == null)
            {
                _cachedSpecialPricePeriodDiscount = new Dictionary<string, SpecialPricePeriodDiscount>();
            }

            // The trailing "|" separates this key format from the bulk fill's "from|to" keys.
            var key = specialPrice.BpCardCode + "|" + item.ItemCode + "|" + date + "|";

            if (_cachedSpecialPricePeriodDiscount.ContainsKey(key))
            {
                return _cachedSpecialPricePeriodDiscount[key];
            }

            var sql = new StringBuilder();
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T0.LINENUM, ");
            sql.AppendFormat("T0.AutoUpdt, ");
            sql.AppendFormat("T0.ListNum, ");
            sql.AppendFormat("T0.Currency, ");
            sql.AppendFormat("T0.Discount, ");
            sql.AppendFormat("T0.Expand, ");
            sql.AppendFormat("T0.FromDate ");
            sql.AppendFormat("FROM SPP1 T0 ");
            sql.AppendFormat("WHERE T0.CardCode = @cardCode ");
            sql.AppendFormat("AND T0.ItemCode = @itemCode ");
            // A line applies when the date falls inside its range, including both ends, or when
            // the line has a start date but no end date.
            sql.AppendFormat("AND (@date BETWEEN T0.FromDate AND T0.ToDate OR (@date >= T0.FromDate AND T0.ToDate IS NULL)) ");

            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@itemCode", item.ItemCode);
            command.AddParameter("@cardCode", specialPrice.BpCardCode);
            // The date is passed as invariant yyyyMMdd text, which does not depend on the current
            // culture.
            command.AddParameter("@date", date.ToString("yyyyMMdd", CultureInfo.InvariantCulture));

            string bpCardCode;
            int pricelist;
            double discount;
            double priceAfterDiscount;
            double priceBeforeDiscount;
            string currency;
            bool autoUpdates;
            bool expand;
            int lineNumber;

            using (var dbrecord = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command, QueryParsingOptions.None))
            {
                if (!dbrecord.HasRow)
                {
                    // Memory optimization
                    GC.Collect();

                    // Caching null means later calls for the same key return null without another
                    // query.
                    _cachedSpecialPricePeriodDiscount.Add(key, null);

                    return null;
                }

                bpCardCode = specialPrice.BpCardCode;
                pricelist = dbrecord.GetValueAsInteger("ListNum");
                discount = dbrecord.GetValueAsDouble("Discount");
                // As in the bulk fill, the period percentage discounts the parent special price
                // rather than a list price.
                priceAfterDiscount = specialPrice.Price - ((specialPrice.Price * discount) / 100);
                currency = dbrecord.GetValueAsString("Currency");
                autoUpdates = dbrecord.GetValueAsString("AutoUpdt") == "Y";
                expand = dbrecord.GetValueAsString("Expand") == "Y";
                lineNumber = dbrecord.GetValueAsInteger("LINENUM");
            }

            // Same back-calculation as for special prices: 180 with discount 10 gives 180 / 0.9 =
            // 200.
            if (pricelist == 0)
            {
                priceBeforeDiscount = priceAfterDiscount / ((100 - discount) / 100); //DiscountBefore
            }
            else
            {
                // Reads the list price from the item passed in; the special price fill and single
                // lookup load the item through ItemController instead.
                priceBeforeDiscount  = item.ItemPrices[pricelist].Price;
            }
            
            var specialPricePeriodDiscount = new SpecialPricePeriodDiscount(bpCardCode, pricelist, discount, priceAfterDiscount, priceBeforeDiscount, currency, autoUpdates, expand, lineNumber);
            _cachedSpecialPricePeriodDiscount.Add(key, specialPricePeriodDiscount);

            return specialPricePeriodDiscount;
        }

        /// <summary>
        /// Returns the quantity tier of a period line that fits the quantity. The result, or null,
        /// is cached per card code, item, line number and exact quantity.
        /// </summary>
        public static SpecialPriceVolumenDiscount GetSpecialPriceVolumeDiscount(SpecialPricePeriodDiscount specialPricePeriodDiscount, Item item, double quantity)
        {
            if (_cachedSpecialPriceVolumenDiscount == null)
            {
                _cachedSpecialPriceVolumenDiscount = new Dictionary<string, SpecialPriceVolumenDiscount>();
            }
            
            var key = specialPricePeriodDiscount.BpCardCode + "|" + item.ItemCode + "|" + specialPricePeriodDiscount.LineNum + "|" + quantity;

            if (_cachedSpecialPriceVolumenDiscount.ContainsKey(key))
            {
                return _cachedSpecialPriceVolumenDiscount[key];
            }

            var sql = new StringBuilder();
            // Selects the tier with the largest amount not above the quantity: with tiers at 10
            // and 50, quantity 30 gets the 10 tier, and quantity 5 gets no row.
            sql.AppendFormat("SELECT TOP 1 ");
            sql.AppendFormat("T0.Discount ");
            sql.AppendFormat("FROM SPP2 T0 ");
            sql.AppendFormat("WHERE T0.ItemCode = @itemCode ");
            sql.AppendFormat("AND T0.CardCode = @cardCode ");
            sql.AppendFormat("AND T0.SPP1LNum = @ssp1LineNum ");
            sql.AppendFormat("AND T0.Amount <= @quantity ");
            sql.AppendFormat("ORDER BY T0.Amount DESC ");

            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@itemCode", item.ItemCode);
            command.AddParameter("@cardCode", specialPricePeriodDiscount.BpCardCode);
            // Passed as invariant text so the decimal separator is always a point.
            command.AddParameter("@quantity", quantity.ToString(CultureInfo.InvariantCulture));
            command.AddParameter("@ssp1LineNum", specialPricePeriodDiscount.LineNum);

            double discount;
            double priceAfterDiscount;

            using (var dbrecord = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command, QueryParsingOptions.None))
            {
                if (!dbrecord.HasRow)
                {
                    // Memory optimization
                    GC.Collect();

                    // Records the miss so the same quantity does not query again until ClearCache.
                    _cachedSpecialPriceVolumenDiscount.Add(key, null);

                    return null;
                }

                discount = dbrecord.GetValueAsDouble("Discount");
            }

            // The tier percentage applies to the period line's already discounted price, matching
            // the bulk fill.
            priceAfterDiscount = specialPricePeriodDiscount.Price - ((specialPricePeriodDiscount.Price * (discount / 100)));
            
            var specialPriceVolumenDiscount = new SpecialPriceVolumenDiscount(discount, priceAfterDiscount);
            _cachedSpecialPriceVolumenDiscount.Add(key, specialPriceVolumenDiscount);

            return specialPriceVolumenDiscount;
        } 

        /// <summary>
        /// Fetches one OSPP row by card code and item, and derives the price before discount from
        /// list 0 or the item's list price. Hits, and null for misses, are cached under
        /// "cardCode|itemCode".
        /// </summary>
        private static SpecialPrice GetSpecialPriceData(string codeForCardCodeField, string itemCode)
        {
            if (_cachedSpecialPrices == null)
            {
                _cachedSpecialPrices = new Dictionary<string, SpecialPrice>();
            }

            var key = codeForCardCodeField + "|" + itemCode;

            // A key stored with null also counts as found, so a known miss returns null here.
            if (_cachedSpecialPrices.ContainsKey(key))
            {
                return _cachedSpecialPrices[key];
            }

            var sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append("T0.Price, ");
            sql.Append("T0.Currency, ");
            sql.Append("T0.Discount, ");
            sql.Append("T0.ListNum, ");
            sql.Append("T0.AutoUpdt, ");
            sql.Append("T0.EXPAND ");
            sql.AppendFormat("FROM {0} T0 ", "OSPP");
            sql.Append("WHERE T0.CardCode = @cardCode ");
            sql.Append("AND T0.ItemCode = @itemCode");

            var command = new DataLayerCommand(sql.ToString());
            command.AddParameter("@itemCode", itemCode);
            command.AddParameter("@cardCode", codeForCardCodeField);

            int pricelist;
            double discount;
            double price;
            double priceBeforeDiscount;
            string currency;
            bool autoUpdates;
            bool expand;

            using (var dbrecord = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command, QueryParsingOptions.None))
            {
                if (!dbrecord.HasRow)
                {
                    // Memory optimization
                    GC.Collect();

                    _cachedSpecialPrices.Add(key, null);

                    return null;
                }

                pricelist = dbrecord.GetValueAsInteger("ListNum");
                discount = dbrecord.GetValueAsDouble("Discount");
                price = dbrecord.GetValueAsDouble("Price");
                currency = dbrecord.GetValueAsString("Currency");
                autoUpdates = dbrecord.GetValueAsString("AutoUpdt") == "Y";
                expand = dbrecord.GetValueAsString("EXPAND") == "Y";
            }

            // For list 0 there is no list price to read, so the price before discount is worked
            // back: price 45 with discount 25 gives 45 / 0.75 = 60.
            if (pricelist == 0)
            {
                priceBeforeDiscount = price / ((100 - discount) / 100);
            }
            else
            {
                priceBeforeDiscount = ItemController.GetItem(itemCode).ItemPrices[pricelist].Price;
            }

            // Memory optimization
            GC.Collect();

            var specialPrice = new SpecialPrice(codeForCardCodeField, pricelist, discount, price, priceBeforeDiscount, currency, autoUpdates, expand);
            // Add is used because the key was checked as absent above.
            _cachedSpecialPrices.Add(key, specialPrice);

            return specialPrice;
        }
    }
}
