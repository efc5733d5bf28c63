/*
 * Loads the cash discount rules for each payment-terms group from the company database and applies
 * them to one document. GetCashDiscounts returns one CashDiscount per GroupNum, with its lines in
 * ascending order. CalculateCashDiscount takes the first line whose deadline has not passed on a
 * given date. GetTotalPaymentApplyingCashDiscount turns the resulting percentage into the amount
 * to pay.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic.Control;
using System.Linq;
using SBO.DataAccess;
using System.Text;
using SAPbobsCOM;
using SBO.UI;
using NLog;

namespace SBO.Businesslogic.CashDiscount
{
    public static class CashDiscountController
    {
        public static List<CashDiscount> GetCashDiscounts()
        {
            var sb = new StringBuilder();

            sb.AppendFormat(@" SELECT ");
            sb.AppendFormat(@" T1.GroupNum,");
            sb.AppendFormat(@" T3.Freight,");
            sb.AppendFormat(@" T2.NumOfDays,");
            sb.AppendFormat(@" T2.Discount,");
            sb.AppendFormat(@" T2.[Day],");
            sb.AppendFormat(@" T2.[Month],");
            sb.AppendFormat(@" T3.ByDate, ");
            sb.AppendFormat(@" T3.BaseDate ");
            sb.AppendFormat(@" FROM OCTG T1 ");
            sb.AppendFormat(@" JOIN CDC1 T2 ON T1.DiscCode = T2.CdcCode ");
            sb.AppendFormat(@" JOIN OCDC T3 ON T2.CdcCode = T3.Code ");
            // The ordering gives each group's lines in ascending days, month and day;
            // CalculateCashDiscount depends on this when it takes the first line that fits.
            sb.AppendFormat(@" ORDER BY T1.GroupNum, T2.NumOfDays, T2.[Month], T2.[Day] ");

            var returnValue = new List<CashDiscount>();
            using (var rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString()))
            {
                foreach (var dlRow in rs.Rows)
                {
                    var groupNum = dlRow.GetValueAsInteger("GroupNum");
                    var numOfDays = dlRow.GetValueAsInteger("NumOfDays");
                    var freight = dlRow.GetValueAsBoolean("Freight");
                    var discount = dlRow.GetValueAsDecimal("Discount");
                    var day = dlRow.GetValueAsInteger("Day");
                    var month = dlRow.GetValueAsInteger("Month");
                    var byDate = dlRow.GetValueAsBoolean("ByDate");
                    var baseDate = dlRow.GetValueAsString("BaseDate");

                    CashDiscountBasedOn cashDiscountBasedOn;
                    // Any BaseDate other than "P", "S" or "T" throws and stops the whole load.
                    switch (baseDate)
                    {
                        case "P":
                            cashDiscountBasedOn = CashDiscountBasedOn.PostingDate;
                            break;
                        case "S":
                            cashDiscountBasedOn = CashDiscountBasedOn.SystemDate;
                            break;
                        case "T":
                            cashDiscountBasedOn = CashDiscountBasedOn.DocumentDate;
                            break;
                        default:
                            throw new ArgumentException("baseDate");
                    }

                    // The first row of a group creates it with that row's ByDate, BaseDate and
                    // Freight; later rows of the same group only add lines.
                    if (returnValue.All(x => x.GroupNum != groupNum))
                    {
                        returnValue.Add(new CashDiscount(groupNum, byDate, cashDiscountBasedOn, freight));
                    }

                    returnValue.First(x => x.GroupNum == groupNum).Lines.Add(new CashDiscountLine(numOfDays, discount, day, month));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns zero percent with freight false when the due date is before today or no rule
        /// exists for the document's payment terms. Otherwise the rule's base date selects one of
        /// the document's three dates, and the first line whose deadline is not before the check
        /// date gives the percentage. When no line fits, the result is zero percent, with the
        /// rule's freight flag.
        /// </summary>
        public static CashDiscountResult CalculateCashDiscount(List<CashDiscount> cashDiscounts, DateTime dateToCheckCashDiscountFor, CashDiscountDocumentData documentData)
        {
            if (documentData.DocDueDate < DateTime.Today)
            {
                return new CashDiscountResult(decimal.Zero, false);
            }

            var cashDiscount = cashDiscounts.FirstOrDefault(x => x.GroupNum == documentData.PaymentTerms);
            if (cashDiscount == null)
            {
                return new CashDiscountResult(decimal.Zero, false);
            }

            var discount = new decimal();
            var includeFreight = cashDiscount.Freight;

            DateTime dateToUse;
            switch (cashDiscount.CashDiscountBasedOn)
            {
                case CashDiscountBasedOn.PostingDate:
                    dateToUse = documentData.PostingDate;
                    break;
                case CashDiscountBasedOn.DocumentDate:
                    dateToUse = documentData.DocumentDate;
                    break;
                case CashDiscountBasedOn.SystemDate:
                    dateToUse = documentData.SystemDate;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("discountBasedOn");
            }

            // Deadline is the first day of the base date's month, plus Month months, plus Day
            // days. Example: Month 1 and Day 10 give the 11th of the following month, so a check
            // date on the 5th of that month qualifies.
            if (cashDiscount.ByDate)
            {
                foreach (var line in cashDiscount.Lines)
                {
                    var firstOfMonth = new DateTime(dateToUse.Year, dateToUse.Month, 1);
                    if (firstOfMonth.AddMonths(line.Month).AddDays(line.Day) >= dateToCheckCashDiscountFor)
                    {
                        discount = line.Discount;
                        break;
                    }
                }
            }
            else
            {
                // Deadline is the base date plus NumberOfDays. Example: a 10-day line covers a
                // check date 8 days after the base date; at 12 days the next, longer line is
                // tried.
                foreach (var line in cashDiscount.Lines)
                {
                    if (dateToUse.AddDays(line.NumberOfDays) >= dateToCheckCashDiscountFor)
                    {
                        discount = line.Discount;
                        break;
                    }
                }
            }

            return new CashDiscountResult(discount, includeFreight);
        }

        /// <summary>
        /// The discount base is the balance less VAT, and also less freight unless freight is
        /// discounted. For a negative balance, freight is added instead, which moves the base
        /// toward zero. The result is the full balance minus the discount. Example: balance 1,250,
        /// freight 50, VAT 250 and 2% without freight give a base of 950, a discount of 19 and a
        /// payment of 1,231.
        /// </summary>
        public static decimal GetTotalPaymentApplyingCashDiscount(CashDiscountResult cashDiscount, decimal documentBalanceDue, decimal documentFreight, decimal documentVatSum)
        {
            // Keeps the original balance, because documentBalanceDue is changed below to form the
            // discount base.
            var totalPayment = documentBalanceDue;
            if (!cashDiscount.IncludeFreight)
            {
                if (documentBalanceDue < decimal.Zero)
                {
                    documentBalanceDue = documentBalanceDue + documentFreight;
                }
                else
                {
                    documentBalanceDue = documentBalanceDue - documentFreight;
                }
            }

            var discountAmount = (documentBalanceDue - documentVatSum) * (cashDiscount.Discount / 100m);
            return totalPayment - discountAmount;
        }
    }
}
