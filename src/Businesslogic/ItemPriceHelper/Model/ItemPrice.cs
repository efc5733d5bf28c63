/*
 * Pairs a price with its currency code. ItemController creates one per price list, and one each
 * for the last purchase and last evaluated prices.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    using System;

    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public class ItemPrice
    {
        private readonly string _currency;
        private readonly double _price;

        public ItemPrice(double price, string currency)
        {
            _price = price;
            _currency = currency;
        }

        public double Price
        {
            get { return _price; }
        }

        public string Currency
        {
            get { return _currency; }
        }
    }
}
