/*
 * Result record for a priced item: final price and currency, the discount, the price before
 * discount, and the original price with its currency. Currency, OriginalCurrency and Discount are
 * fixed at construction, while Price, PriceBeforeDicount and OriginalPrice have public setters and
 * can be changed later.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    using System;

    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public class ItemPriceObject
    {
        private readonly string _currency;
        private readonly double _discount;
        private readonly string _originalCurrency;

        /// <summary>
        /// Create a new ItemPriceObject with the desired values
        /// </summary>
        /// <param name="price">The price</param>
        /// <param name="currency">The price currency</param>
        public ItemPriceObject(double price, string currency, double discount, double priceBeforeDicount, double originalPrice, string originalCurrency)
        {
            Price = price;
            PriceBeforeDicount = priceBeforeDicount;
            _currency = currency;
            OriginalPrice = originalPrice;
            _originalCurrency = originalCurrency;
            _discount = discount;
        }

        public string OriginalCurrency
        {
            get { return _originalCurrency; }
        }

        public double Price { get; set; }

        public double PriceBeforeDicount { get; set; }

        public string Currency
        {
            get { return _currency; ; }
        }

        public double OriginalPrice { get; set; }

        public double Discount
        {
            get { return _discount; }
        }
    }
}
