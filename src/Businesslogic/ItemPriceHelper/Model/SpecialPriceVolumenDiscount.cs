/*
 * Immutable pair of a discount and a special price for a volume discount entry; both are set only
 * by the constructor and exposed read-only.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    using System;

    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public class SpecialPriceVolumenDiscount
    {
        private readonly double _discount;
        private readonly double _specialPrice;

        public SpecialPriceVolumenDiscount(double discount, double specialPrice)
        {
            _discount = discount;
            _specialPrice = specialPrice;
        }

        public double Discount
        {
            get { return _discount; }
        }

        public double SpecialPrice
        {
            get { return _specialPrice; }
        }
    }
}
