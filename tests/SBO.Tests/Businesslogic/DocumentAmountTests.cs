/*
 * Tests document-amount helpers against rows inserted straight into the company tables with
 * PriceTests' Insert helper: cash discounts from payment terms, VAT groups and missing exchange
 * rates. Each test inserts its own codes (CD10, CD20, S25, USD, payment groups 71 and 72), so
 * tests in the shared collection do not collide.
 */
using System;
using System.Linq;
using SBO.Businesslogic;
using SBO.Businesslogic.CashDiscount;
using SBO.Businesslogic.VatHelper.Control;
using SBO.DataAccess;
using SBO.DI;
using SBO.Tests.Support;
using Xunit;
using static SBO.Tests.Businesslogic.PriceTests;

namespace SBO.Tests.Businesslogic
{
    [Collection(AddonCollection.Name)]
    public class DocumentAmountTests
    {
        /// <summary>
        /// The fixture parameter only makes xUnit set up the shared add-on before these tests;
        /// nothing is kept from it.
        /// </summary>
        public DocumentAmountTests(AddonFixture addon)
        {
        }

        [Fact]
        public void CashDiscountFromPaymentTermsOnADocument()
        {
            // CD10 has two steps: 3 % up to 10 days and 1 % up to 20 days. Payment group 71 refers
            // to it and freight is not discounted.
            Insert("INSERT INTO OCDC (Code, Freight, ByDate, BaseDate) VALUES (@p0, 'N', 'N', 'P')", "CD10");
            Insert("INSERT INTO CDC1 (CdcCode, LineNum, NumOfDays, Discount, [Day], [Month]) VALUES (@p0, 0, 10, @p1, 0, 0)", "CD10", 3.0);
            Insert("INSERT INTO CDC1 (CdcCode, LineNum, NumOfDays, Discount, [Day], [Month]) VALUES (@p0, 1, 20, @p1, 0, 0)", "CD10", 1.0);
            Insert("INSERT INTO OCTG (GroupNum, PymntGroup, DiscCode) VALUES (71, @p0, @p1)", "Net 30, 3% 10 days", "CD10");

            var discounts = CashDiscountController.GetCashDiscounts();
            var posted = DateTime.Today;
            // The document is due 30 days after posting, its other three dates fall on the posting
            // day, and it uses payment group 71.
            var document = new CashDiscountDocumentData(posted.AddDays(30), posted, posted, posted, 71);
            var early = CashDiscountController.CalculateCashDiscount(discounts, posted.AddDays(10), document);
            var late = CashDiscountController.CalculateCashDiscount(discounts, posted.AddDays(15), document);
            var tooLate = CashDiscountController.CalculateCashDiscount(discounts, posted.AddDays(21), document);
            // Paying on day 10 gives the 3 % step and day 15 falls in the 20-day step for 1 %. Day
            // 21 is past both steps and gives 0.
            Assert.Equal(new[] { 3m, 1m, 0m }, new[] { early.Discount, late.Discount, tooLate.Discount });
            // Freight 'N' in OCDC appears as IncludeFreight false, which is why freight is
            // subtracted in the total below.
            Assert.False(early.IncludeFreight);
            // Balance 1250 incl. freight 50 and VAT 250: 3 % of (1250 - 50 - 250) = 28.5.
            Assert.Equal(1221.5m, CashDiscountController.GetTotalPaymentApplyingCashDiscount(early, 1250m, 50m, 250m));
        }

        [Fact]
        public void VatLinesAreReadFromVatGroups()
        {
            Insert("INSERT INTO OVTG (Code, Name, Category, Rate) VALUES (@p0, @p1, 'O', @p2)", "S25", "Output VAT 25%", 25.0);
            // VatController holds a cache, so Refresh is needed before it can see the newly
            // inserted S25 group.
            VatController.Refresh();
            var line = VatController.GetVat("S25");
            Assert.Equal(new object[] { "Output VAT 25%", 25.0, "O" }, new object[] { line.Name, line.Rate, line.Category });
            Assert.Contains("S25", VatController.GetAllVat().Keys);
        }

        [Fact]
        public void ExchangeRateCheckFindsMissingRatesAndTheSetRatesClearThem()
        {
            var day = new DateTime(2024, 3, 1);
            Insert("INSERT INTO OCRN (CurrCode, CurrName, DocCurrCod) VALUES (@p0, 'US dollar', @p0)", "USD");
            var controller = new ExchangeRateController(new BestPossibleConnectionContext(), "DKK");
            // DKK is the controller's local currency and is never reported as missing; XXX has no
            // OCRN row, so it is reported as invalid.
            var entries = new[] { new CurrencyRateCheckEntry("USD", day), new CurrencyRateCheckEntry("DKK", day), new CurrencyRateCheckEntry("XXX", day) };

            var missing = controller.GetMissingRates(entries);
            Assert.Equal(new[] { "USD" }, missing.MissingRates.Select(x => x.Currency));
            Assert.Equal(new[] { "XXX" }, missing.InvalidCurrencies);
            // The static checks also report the missing rate for that day.
            Assert.False(ExchangeRateCheck.CurrencyRateCheck(day, "USD"));
            Assert.False(ExchangeRateCheck.SystemCurrencyRateCheck(day));

            foreach (var rate in missing.MissingRates)
            {
                // Setting each missing rate clears the report. The later check at 15:00 on the
                // same day still passes, so the time of day does not matter.
                new B1BOB().SetCurrencyRate(rate.Currency, rate.Date, 6.85, true);
            }
            Assert.Empty(controller.GetMissingRates(entries).MissingRates);
            Assert.True(ExchangeRateCheck.CurrencyRateCheck(day.AddHours(15), "USD"));
        }

        [Fact]
        public void CashDiscountLinesEnteredOutOfOrderStillGiveTheEarlyDiscount()
        {
            // The lines are stored with the 20-day step first. The calculation still gives 3 % on
            // day 5 and 1 % on day 15, so it does not depend on line order.
            Insert("INSERT INTO OCDC (Code, Freight, ByDate, BaseDate) VALUES (@p0, 'N', 'N', 'P')", "CD20");
            Insert("INSERT INTO CDC1 (CdcCode, LineNum, NumOfDays, Discount, [Day], [Month]) VALUES (@p0, 0, 20, @p1, 0, 0)", "CD20", 1.0);
            Insert("INSERT INTO CDC1 (CdcCode, LineNum, NumOfDays, Discount, [Day], [Month]) VALUES (@p0, 1, 10, @p1, 0, 0)", "CD20", 3.0);
            Insert("INSERT INTO OCTG (GroupNum, PymntGroup, DiscCode) VALUES (72, @p0, @p1)", "Net 30, 3% 10 days, 1% 20 days", "CD20");

            var discounts = CashDiscountController.GetCashDiscounts();
            var posted = DateTime.Today;
            var document = new CashDiscountDocumentData(posted.AddDays(30), posted, posted, posted, 72);

            Assert.Equal(3m, CashDiscountController.CalculateCashDiscount(discounts, posted.AddDays(5), document).Discount);
            Assert.Equal(1m, CashDiscountController.CalculateCashDiscount(discounts, posted.AddDays(15), document).Discount);
        }

        [Fact]
        public void ExchangeRateCheckReportsInvalidInputWhenNothingIsLeftToCheck()
        {
            var controller = new ExchangeRateController(new BestPossibleConnectionContext(), "DKK");
            // No valid entry remains: XXX is an unknown currency and DateTime.MinValue is reported
            // as an invalid date, so HasIssues is true even though no rate is missing.
            var result = controller.GetMissingRates(new[] { new CurrencyRateCheckEntry("XXX", new DateTime(2024, 3, 1)), new CurrencyRateCheckEntry("DKK", DateTime.MinValue) });

            Assert.Equal(new[] { "XXX" }, result.InvalidCurrencies);
            Assert.Equal(new[] { DateTime.MinValue }, result.InvalidDates);
            Assert.True(result.HasIssues);
        }
    }
}
