/*
 * One step of a cash discount rule: the Discount percentage applies until NumberOfDays after the
 * base date, or, for by-date rules, until Month months plus Day days after the first of the base
 * month.
 */
namespace SBO.Businesslogic.CashDiscount
{
    public class CashDiscountLine
    {
        public int NumberOfDays { get; }
        public decimal Discount { get; }
        public int Day { get; }
        public int Month { get; }

        public CashDiscountLine(int numberOfDays, decimal discount, int day, int month)
        {
            NumberOfDays = numberOfDays;
            Discount = discount;
            Day = day;
            Month = month;
        }
    }
}
