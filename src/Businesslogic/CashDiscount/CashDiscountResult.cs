/*
 * The percentage CalculateCashDiscount found, and whether freight is discounted too; zero percent
 * means no discount applies.
 */
namespace SBO.Businesslogic.CashDiscount
{
    public class CashDiscountResult
    {
        public decimal Discount { get; private set; }
        public bool IncludeFreight { get; private set; }

        public CashDiscountResult(decimal discount, bool freight)
        {
            Discount = discount;
            IncludeFreight = freight;
        }
    }
}
