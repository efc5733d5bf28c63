/*
 * Pins the pure calculations of the business layer against fixed expected values: EAN-13 and FIK
 * check digits, Swedish OCR references, French zip code lookups, ISO 8601 weeks, integer
 * constraints, item validity dates and a few dynamic-syntax keywords. No fixture or database is
 * used. Each test calls a static method or a fresh object and compares the result.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic;
using SBO.Businesslogic.EAN;
using SBO.Businesslogic.PaymentReferenceGenerator;
using SBO.Businesslogic.ZipCodes;
using SBO.Constraints;
using Xunit;

namespace SBO.Tests.Businesslogic
{
    public class PureLogicTests
    {
        /// <summary>
        /// The expected digits follow EAN-13 weighting from the left, with weights 1 and 3
        /// alternating. The digits 5,9,0,1,2,3,4,1,2,3,4,5 sum to 83, and 10 − 3 = 7. With an empty
        /// number only the prefix counts: 1 + 2·3 = 7, which gives 3.
        /// </summary>
        [Theory]
        [InlineData("59", "0123412345", 7)]   // 5901234123457
        [InlineData("40", "0638133393", 1)]   // 4006381333931
        [InlineData("12", "", 3)]
        public void Ean13ControlDigit(string prefix, string number, int expected)
        {
            Assert.Equal(expected, Ean13.CalculateControleDigit(prefix, number));
        }

        [Fact]
        public void Ean13RejectsNonDigits()
        {
            // A letter inside the number makes the call throw FormatException rather than skip the
            // character.
            Assert.Throws<FormatException>(() => Ean13.CalculateControleDigit("57", "12A4"));
        }

        /// <summary>
        /// The expectations agree with weights 2 and 1 applied from the rightmost digit, two-digit
        /// products summed by their digits, then 10 minus the last digit of the sum. For 18, 8·2 =
        /// 16 gives 7, plus 1 makes 8, so the digit is 2. All zeros give 0, not 10.
        /// </summary>
        [Theory]
        [InlineData("000000000000001", 8)]
        [InlineData("000000000000018", 2)]
        [InlineData("000000000000000", 0)]
        public void FikCheckDigit(string reference, int expected)
        {
            Assert.Equal(expected, Fik.GetFik75KontrolCifre(reference));
        }

        [Fact]
        public void FikNeedsFifteenDigits()
        {
            // Assert.Throws demands exactly Exception, so a call that throws a derived exception
            // type for the short reference would fail this test.
            Assert.Throws<Exception>(() => Fik.GetFik75KontrolCifre("12345"));
        }

        /// <summary>
        /// The reference is the number, then a length digit, then a check digit. For 123 the whole
        /// reference has five digits, so 1235 is formed. From the right, 5·2 → 1, plus 3, plus 2·2
        /// = 4, plus 1 makes 9, so the check digit is 1. For 123456789 the length is 11, and only
        /// its last digit is appended.
        /// </summary>
        [Theory]
        [InlineData(123, "12351")]
        [InlineData(1, "133")]
        [InlineData(123456789, "12345678911")]
        public void SwedishOcrReference(int docNum, string expected)
        {
            Assert.Equal(expected, Sweden.GenerateReference(docNum));
        }

        [Fact]
        public void SwedishOcrReferenceRejectsNegativeNumbers()
        {
            // A negative document number throws FormatException instead of producing a reference.
            Assert.Throws<FormatException>(() => Sweden.GenerateReference(-5));
        }

        /// <summary>
        /// Spaces and an FR prefix, with a dash or in parentheses and in either case, are stripped
        /// before the lookup. An unknown code returns an empty string, not null.
        /// </summary>
        [Theory]
        [InlineData("6000", "Nice")]
        [InlineData(" fr-6000 ", "Nice")]
        [InlineData("(FR)6000", "Nice")]
        [InlineData("99999", "")]
        public void FrenchCityFromZipCode(string zip, string city)
        {
            Assert.Equal(city, France.GetCityFromZipcode(zip));
        }

        [Fact]
        public void FrenchZipCodeFromCity()
        {
            Assert.Equal("6000", France.GetZipCodeFromCity("Nice", false));
            // When the second argument is true, the code comes back with the FR prefix glued on.
            // An unknown city gives an empty string.
            Assert.Equal("FR6000", France.GetZipCodeFromCity("Nice", true));
            Assert.Equal(string.Empty, France.GetZipCodeFromCity("Nowhere", true));
            // A null zip code throws NullReferenceException rather than returning an empty string.
            Assert.Throws<NullReferenceException>(() => France.GetCityFromZipcode(null));
        }

        /// <summary>
        /// These are weeks at year edges. 31 Dec 2024 already belongs to week 1, and 3 Jan 2021
        /// still belongs to week 53.
        /// </summary>
        [Theory]
        [InlineData(2024, 12, 31, 1)]
        [InlineData(2021, 1, 3, 53)]
        [InlineData(2026, 12, 14, 51)]
        public void IsoWeekNumber(int year, int month, int day, int week)
        {
            Assert.Equal(week, DateFunctions.GetIso8601WeekFromDateTime(new DateTime(year, month, day)));
        }

        [Fact]
        public void IsoWeekBounds()
        {
            // Week 1 of 2025 starts on Monday 30 Dec 2024, and week 1 of 2021 ends on Sunday 10
            // Jan. GetDayNumberDK counts Monday as 1, so Sunday 13 Dec 2026 gives 7.
            Assert.Equal(new DateTime(2024, 12, 30), DateFunctions.GetFirstDayOfWeek(1, 2025));
            Assert.Equal(new DateTime(2021, 1, 10), DateFunctions.GetLastDayOfWeek(1, 2021));
            Assert.Equal(7, DateFunctions.GetDayNumberDK(new DateTime(2026, 12, 13)));
        }

        [Fact]
        public void Constraints()
        {
            // Each tuple holds a constraint, a value it must accept and a value it must reject.
            // Max and min accept their own bound, so both are inclusive. Not-negative accepts 0.
            var cases = new List<Tuple<IConstraint, int, int>>
            {
                Tuple.Create<IConstraint, int, int>(new IntegerValueMaxContraint(10), 10, 11),
                Tuple.Create<IConstraint, int, int>(new IntegerValueMinContraint(5), 5, 4),
                Tuple.Create<IConstraint, int, int>(new IntegerValueNotNegativeContraint(), 0, -1),
                Tuple.Create<IConstraint, int, int>(new IntegerValueRangeContraint(1, 3), 2, 4),
                Tuple.Create<IConstraint, int, int>(new IntegerValueSpecificValueContraint(new List<int> { 2, 7 }), 7, 3),
            };
            foreach (var c in cases)
            {
                Assert.True(c.Item1.IsValid(c.Item2));
                Assert.False(c.Item1.IsValid(c.Item3));
            }
            // A specific-value constraint built with a null list rejects the value instead of
            // throwing.
            Assert.False(new IntegerValueSpecificValueContraint(null).IsValid(7));
        }

        [Fact]
        public void ValidityWithOneDateIncludesThatDay()
        {
            // DateTime.MinValue marks a date as unset. The first date acts as a start and the
            // second as an end. With only one of them set, that very day is active, while the day
            // after the end or before the start is not.
            var none = DateTime.MinValue;
            var day = new DateTime(2024, 5, 10);

            Assert.True(MasterDataLogic.IsItemActive(true, none, day, false, none, none, day));
            Assert.True(MasterDataLogic.IsItemActive(true, day, none, false, none, none, day));
            Assert.False(MasterDataLogic.IsItemActive(true, none, day, false, none, none, day.AddDays(1)));
            Assert.False(MasterDataLogic.IsItemActive(true, day, none, false, none, none, day.AddDays(-1)));
        }

        [Fact]
        public void RowAndColumnKeywordsInLowerCase()
        {
            // The lower-case keyword spellings are recognised, and with a null form each call
            // yields "N".
            Assert.Equal("N", B1DynamicSyntax.SpecialKeywords.ReplaceIsColumnVisible(null, "$[is_column_visible(grid|col)]"));
            Assert.Equal("N", B1DynamicSyntax.SpecialKeywords.ReplaceIsColumnEditable(null, "$[is_column_editable(grid|col)]"));
            Assert.Equal("N", B1DynamicSyntax.SpecialKeywords.ReplaceIsRowSelected(null, -1, "$[is_row_selected(grid|2)]"));
        }
    }
}
