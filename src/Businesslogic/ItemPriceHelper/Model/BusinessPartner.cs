/*
 * Immutable snapshot of a business partner's pricing settings: card code, price list number, which
 * kind of discount group applies and how several property discounts are combined.
 */
namespace SBO.Businesslogic.ItemPriceHelper.Model
{
    using System;

    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public class BusinessPartner
    {
        /// <summary>
        /// Relation codes matched by DiscountGroupController.GetDiscount: average, highest, lowest
        /// and sum ("S") of the found discounts; any other value makes that method throw when
        /// discounts exist.
        /// </summary>
        public const string DiscountGroupRelationAvarage = "A";
        public const string DiscountGroupRelationHighest = "H";
        public const string DiscountGroupRelationLowest = "L";
        public const string DiscountGroupRelationTotal = "S";

        private readonly string _bpCardCode;
        private readonly DiscountGroupObject _discountGroupObject;
        private readonly string _discountGroupRelation;
        private readonly int _priceList;

        public BusinessPartner(string cardCode, int priceList, DiscountGroupObject discountGroupObject, string discountGroupRelation)
        {
            _bpCardCode = cardCode;
            _priceList = priceList;
            _discountGroupObject = discountGroupObject;
            _discountGroupRelation = discountGroupRelation;
        }

        public string BpCardCode
        {
            get { return _bpCardCode; }
        }

        public int PriceList
        {
            get { return _priceList; }
        }

        public DiscountGroupObject DiscountGroupObject
        {
            get { return _discountGroupObject; }
        }

        /// <summary>
        /// Holds the raw code read from OCRD; it is not checked against the constants above.
        /// </summary>
        public string DiscountGroupRelation
        {
            get { return _discountGroupRelation; }
        }
    }
}
