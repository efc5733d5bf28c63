/*
 * A payment-terms group together with its cash discount rule: the date the deadline counts from,
 * whether it works by calendar date or by day count, whether freight is discounted, and its lines,
 * which CashDiscountController.GetCashDiscounts fills in query order.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SBO.Businesslogic.CashDiscount
{
    public class CashDiscount
    {
        public int GroupNum { get; private set; }
        public bool ByDate { get; private set; }
        public CashDiscountBasedOn CashDiscountBasedOn { get; private set; }
        public bool Freight { get; private set; }
        public List<CashDiscountLine> Lines { get; private set; } 

        public CashDiscount(int groupNum, bool byDate, CashDiscountBasedOn cashDiscountBasedOn, bool freight)
        {
            Lines = new List<CashDiscountLine>();
            GroupNum = groupNum;
            ByDate = byDate;
            CashDiscountBasedOn = cashDiscountBasedOn;
            Freight = freight;
        }
    }
}
