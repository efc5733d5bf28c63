/*
 * Works out the selling price of one item for one business partner on a given date and quantity,
 * and rounds it to the company's price decimals. GetItemPrice first finds the base price in the
 * partner's price list, or in an override list, and then tries sources in a fixed order: a special
 * price for the card code, a special price for the price list, the partner's discount group, and
 * finally the base price itself. A special price can expand into a date-period discount, and that
 * in turn into a quantity-tier discount. If a deeper level finds nothing, the level above supplies
 * the result. Lookups go through BusinessPartnerController, ItemController and
 * SpecialPriceController, whose caches ClearCache resets together.
 */
using System;
using SBO.DataAccess;
using SBO.Businesslogic.ItemPriceHelper.Model;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public static class ItemPriceController
    {
        /// <summary>
        /// Number of price decimals, read from PriceDec in OADM on the first GetItemPrice call and
        /// then kept; ClearCache does not reset it, so it stays for the life of the process.
        /// </summary>
        private static int? _numberofPriceDecimals;

        /// <summary>
        /// Resets the partner, item and special price caches together so the next price lookup
        /// reads current data from the database.
        /// </summary>
        public static void ClearCache()
        {
            BusinessPartnerController.ClearCache();
            ItemController.ClearCache();
            SpecialPriceController.ClearCache();
        }

        /// <summary>
        /// Same as the overload below with no override, so the partner's own price list decides the
        /// base price.
        /// </summary>
        public static ItemPriceObject GetItemPrice(string bpCardCode, string itemCode, DateTime date, double quantity)
        {
            return GetItemPrice(bpCardCode, itemCode, date, quantity, null);
        }

        /// <summary>
        /// The first source that returns a non-null result wins, so the order of the steps below
        /// decides which price applies when several exist. When overWrittenPriceList is set, it
        /// replaces the partner's price list both for the base price and for the price-list special
        /// price lookup.
        /// </summary>
        public static ItemPriceObject GetItemPrice(string bpCardCode, string itemCode, DateTime date, double quantity, int? overWrittenPriceList)
        {
            // Loaded lazily with one query; every later call reuses the stored value.
            if (!_numberofPriceDecimals.HasValue)
            {
                _numberofPriceDecimals = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT PriceDec FROM OADM", QueryParsingOptions.None);
            }

            var businessPartner = BusinessPartnerController.GetBusinessPartner(bpCardCode);
            var item = ItemController.GetItem(itemCode);

            // Resolved before any special price is tried, so an item with no price in the chosen
            // list throws ArgumentException even when a card code special price exists. Its price
            // and currency appear in every result built below.
            var originalItemPrice = GetOriginalItemPrice(businessPartner, item, overWrittenPriceList);

            // Try get by carcode.
            var result = GetResultFromSpecialPriceViaCardCode(businessPartner, item, originalItemPrice, date, quantity);
            // Return if result is found.
            if (result != null)
            {
                // Only Price and OriginalPrice are rounded, and the other values are returned as
                // built; with 2 decimals, 12.3456 becomes 12.35. The same two roundings are
                // repeated for each source.
                result.Price = Math.Round(result.Price, _numberofPriceDecimals.Value);
                result.OriginalPrice = Math.Round(result.OriginalPrice, _numberofPriceDecimals.Value);
                return result;
            }

            // Try get by pricelist.
            result = GetResultFromSpecialPriceViaPricelist(businessPartner, item, overWrittenPriceList, originalItemPrice, date, quantity);
            // Return if result is found.
            if (result != null)
            {
                result.Price = Math.Round(result.Price, _numberofPriceDecimals.Value);
                result.OriginalPrice = Math.Round(result.OriginalPrice, _numberofPriceDecimals.Value);
                return result;
            }

            // If no result is found yet, maybe there was an discount-group for the businesspartner.
            result = GetResultFromDiscountGroup(businessPartner, item, originalItemPrice);
            if (result != null)
            {
                result.Price = Math.Round(result.Price, _numberofPriceDecimals.Value);
                result.OriginalPrice = Math.Round(result.OriginalPrice, _numberofPriceDecimals.Value);
                return result;
            }

            // If neither a special-price or a disountgroup was found, then the original bp pricelist & price shall be used.
            var priceTmp = Math.Round(originalItemPrice.Price, _numberofPriceDecimals.Value);
            // No special price and no discount group apply: the rounded base price fills the price
            // and both original-price slots, the discount is 0, and the base currency is used
            // twice.
            return new ItemPriceObject(priceTmp, originalItemPrice.Currency, 0, priceTmp, priceTmp, originalItemPrice.Currency);
        }

        /// <summary>
        /// Returns null when the partner has no discount group object. Otherwise the group's
        /// percentage is applied to the base price, and the base price and currency are kept as the
        /// undiscounted values.
        /// </summary>
        private static ItemPriceObject GetResultFromDiscountGroup(BusinessPartner businessPartner, Item item, ItemPrice originalItemPrice)
        {
            // No discountgroup
            if (businessPartner.DiscountGroupObject == DiscountGroupObject.NoObject)
            {
                return null;
            }

            // discountgroup found.
            var discount = DiscountGroupController.GetDiscountToApply(businessPartner, item);

            // Then create a result-object using the original currency and price, with the discountpercentage from the discountgroup.
            return new ItemPriceObject(
                GetDiscountedPrice(originalItemPrice.Price, discount),
                originalItemPrice.Currency,
                discount,
                originalItemPrice.Price,
                originalItemPrice.Price,
                originalItemPrice.Currency);
        }

        /// <summary>
        /// Special prices for a price list are stored under the card code "*" plus the list number,
        /// so list 3 is looked up as "*3". The override list takes precedence over the partner's
        /// list, matching GetOriginalItemPrice.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceViaPricelist(BusinessPartner businessPartner, Item item, int? overWrittenPriceList, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject result = null;

            // First try get specialprice via pricelist.
            var specialPrice = SpecialPriceController.GetSpecialPrice(
                overWrittenPriceList != null ? overWrittenPriceList.Value : businessPartner.PriceList,
                item.ItemCode);

            // If special-price is found via pricelist, then build and return result.
            if (specialPrice != null)
            {
                result = GetResultFromSpecialPrice(specialPrice, item, originalItemPrice, date, quantity);
            }
            
            return result;
        }

        /// <summary>
        /// Looks for a special price keyed by the partner's own card code; this is the first source
        /// GetItemPrice tries.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceViaCardCode(BusinessPartner businessPartner, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject result = null;

            // First try get specialprice via cardcode.
            var specialPrice = SpecialPriceController.GetSpecialPrice(businessPartner.BpCardCode, item.ItemCode);

            // If special-price is found via cardcode, then build and return result.
            if (specialPrice != null)
            {
                result = GetResultFromSpecialPrice(specialPrice, item, originalItemPrice, date, quantity);
            }

            return result;
        }

        /// <summary>
        /// Handles one special price row, descending to the period level when Expand is set. If
        /// that level gives nothing, the row itself decides: Auto rows discount the item's current
        /// list price, while other rows use their stored price and currency.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPrice(SpecialPrice specialPrice, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject result = null;

            if (specialPrice.Expand)
            {
                result = GetResultFromSpecialPriceLevel2(specialPrice, item, originalItemPrice, date, quantity);
            }

            // If an expand was found, use it instead, and return the result.
            if (result != null)
            {
                return result;
            }

            // Auto: the price comes from the item's price in the special price's own list, which
            // can differ from the partner's list, discounted by the special percentage and in that
            // list's currency.
            if (specialPrice.Auto)
            {
                var priceToUpdate = item.ItemPrices[specialPrice.PriceList];
                var discountedPrice = GetDiscountedPrice(priceToUpdate.Price, specialPrice.Discount);

                result = new ItemPriceObject(discountedPrice, priceToUpdate.Currency, specialPrice.Discount, specialPrice.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
            }
            else
            {
                // The fixed special price is used as stored, together with its own currency and
                // discount.
                result = new ItemPriceObject(specialPrice.Price, specialPrice.Currency, specialPrice.Discount, specialPrice.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
            }

            return result;
        }

        /// <summary>
        /// Subtracts a percentage; for example, 80 with a discount of 25 gives 80 - 20 = 60. A
        /// discount of 0 returns the price unchanged.
        /// </summary>
        private static double GetDiscountedPrice(double originalPrice, double discount)
        {
            return originalPrice - ((originalPrice * discount) / 100);
        }

        /// <summary>
        /// Looks up the period discount whose date range contains the date. It returns null when
        /// none matches, which makes the caller fall back to the special price row itself.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceLevel2(SpecialPrice specialPrice, Item item, ItemPrice originalItemPrice, DateTime date, double quantity)
        {
            ItemPriceObject result = null;

            var specialPricePeriodDiscount = SpecialPriceController.GetSpecialPricePeriodDiscount(specialPrice, item, date);

            // Something was found
            if (specialPricePeriodDiscount != null)
            {
                // Is a expand specified, then try to go level 3.
                if (specialPricePeriodDiscount.Expand)
                {
                    // Quantity tiers exist only under a period line with Expand set; if no tier
                    // matches, the period line's own values are used below.
                    result = GetResultFromSpecialPriceLevel3(specialPricePeriodDiscount, item, originalItemPrice, quantity);
                }

                // If an expand was found, use it instead, and return the result.
                if (result != null)
                {
                    return result;
                }

                // Same Auto/fixed split as for the special price row, but with the period line's
                // list, discount and precomputed price.
                if (specialPricePeriodDiscount.Auto)
                {
                    var priceToUpdate = item.ItemPrices[specialPricePeriodDiscount.PriceList];
                    var discountedPrice = GetDiscountedPrice(priceToUpdate.Price, specialPricePeriodDiscount.Discount);

                    result = new ItemPriceObject(discountedPrice, priceToUpdate.Currency, specialPricePeriodDiscount.Discount, specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
                }
                else
                {
                    result = new ItemPriceObject(specialPricePeriodDiscount.Price, specialPricePeriodDiscount.Currency, specialPricePeriodDiscount.Discount, specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
                }
            }

            return result;
        }

        /// <summary>
        /// Picks the quantity tier for the period line. The tier supplies the price and discount,
        /// while the currency and price before discount come from the period line.
        /// </summary>
        private static ItemPriceObject GetResultFromSpecialPriceLevel3(SpecialPricePeriodDiscount specialPricePeriodDiscount, Item item, ItemPrice originalItemPrice, double quantity)
        {
            ItemPriceObject result = null;

            var specialPriceVolumenDiscount = SpecialPriceController.GetSpecialPriceVolumeDiscount(specialPricePeriodDiscount, item, quantity);

            if (specialPriceVolumenDiscount != null)
            {
                result = new ItemPriceObject(specialPriceVolumenDiscount.SpecialPrice, specialPricePeriodDiscount.Currency, specialPriceVolumenDiscount.Discount, specialPricePeriodDiscount.PriceBeforeDiscount, originalItemPrice.Price, originalItemPrice.Currency);
            }

            return result;
        }

        /// <summary>
        /// Chooses the override list when given, otherwise the partner's list, and returns the
        /// item's price there.
        /// </summary>
        private static ItemPrice GetOriginalItemPrice(BusinessPartner businessPartner, Item item, int? overWrittenPriceList)
        {
            // Get the itemprice from the businesspartners pricelist.
            var priceListToUse = overWrittenPriceList != null ? overWrittenPriceList.Value : businessPartner.PriceList;
            if (!item.ItemPrices.ContainsKey(priceListToUse))
            {
                // A missing price for the chosen list stops the whole calculation instead of
                // falling through to another source.
                throw new ArgumentException("No price-data was found for item: " + item.ItemCode);
            }
            return item.ItemPrices[priceListToUse];
        }
    }
}
