/*
 * Asks the SAPbobsCOM company service for the price and discount a business partner gets on an
 * item at a given quantity and date, and wraps the answer in SpecialPriceResult, which derives
 * per-unit figures from the returned total. The shorter overload uses the shared
 * SBO.DI.Connection.SboCompany; the other accepts any ICompany.
 */
using System;
using System.Runtime.InteropServices;
using SAPbobsCOM;

namespace SBO.Businesslogic
{
    public class SpecialPricesController
    {
        public SpecialPriceResult GetItemPrice(string cardCode, string itemCode, decimal quantity, DateTime date)
        {
            return GetItemPrice(SBO.DI.Connection.SboCompany, cardCode, itemCode, quantity, date);
        }

        public SpecialPriceResult GetItemPrice(ICompany company, string cardCode, string itemCode, decimal quantity, DateTime date)
        {
            CompanyService companyService = company.GetCompanyService();
            ItemPriceParams itemPriceParams = (ItemPriceParams)companyService.GetDataInterface(CompanyServiceDataInterfaces.csdiItemPriceParams);
            itemPriceParams.CardCode = cardCode;
            itemPriceParams.ItemCode = itemCode;
            
            itemPriceParams.Date = date;
            // The quantity goes in as InventoryQuantity, and the returned Price is stored below as
            // the total for that whole quantity.
            itemPriceParams.InventoryQuantity = Convert.ToDouble(quantity);

            ItemPriceReturnParams itemPriceAndDiscount = companyService.GetItemPrice(itemPriceParams);
         

            string currency = itemPriceAndDiscount.Currency;
            var discount = itemPriceAndDiscount.Discount;
            var price = itemPriceAndDiscount.Price;

            // Currency, discount and price are copied into locals first because these COM wrappers
            // are released here and must not be used afterwards.
            if (Marshal.IsComObject(companyService)) Marshal.ReleaseComObject(companyService);
            if (Marshal.IsComObject(itemPriceParams)) Marshal.ReleaseComObject(itemPriceParams);
            if (Marshal.IsComObject(itemPriceAndDiscount)) Marshal.ReleaseComObject(itemPriceAndDiscount);

            return new SpecialPriceResult(currency, Convert.ToDecimal(discount), Convert.ToDecimal(price), quantity);
        }
    }

    public class SpecialPriceResult
    {
        /// <summary>
        /// Used only to divide the total price into a unit price.
        /// </summary>
        private decimal Quantity { get; }
        public decimal FullPriceForAllQuantityWithoutDiscount { get; }

        public SpecialPriceResult(string currency, decimal discountPercentage, decimal fullPriceForAllQuantityWithoutDiscount, decimal quantity)
        {
            Currency = currency;
            DiscountPercentage = discountPercentage;
            FullPriceForAllQuantityWithoutDiscount = fullPriceForAllQuantityWithoutDiscount;
            Quantity = quantity;
        }

        public string Currency { get; }

        public decimal DiscountPercentage { get; }

        public decimal DiscountAmount => UnitPriceBeforeDiscount * DiscountPercentage / 100M;

        /// <summary>
        /// Example: a total of 50 for quantity 4 gives a unit price of 12.5; with
        /// DiscountPercentage 10, DiscountAmount is 1.25 and UnitPriceAfterDiscount is 11.25. A
        /// zero quantity yields 0 rather than a division by zero.
        /// </summary>
        public decimal UnitPriceBeforeDiscount => Quantity == 0 ? 0 : (FullPriceForAllQuantityWithoutDiscount / Quantity);

        public decimal UnitPriceAfterDiscount => UnitPriceBeforeDiscount - DiscountAmount;

    }
}
