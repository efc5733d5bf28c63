/*
 * Tests the business-logic master-data helpers against the company database set up by the shared
 * add-on fixture. The areas covered are company info and currencies, fiscal years, posting periods
 * and holidays, user-defined fields, countries, address text and account segments, units and
 * languages, and when a business partner is active. Most tests first add rows to company tables
 * with the statically imported Insert, then call Refresh on helpers that offer it, then compare
 * what the helper returns with values traced from those rows. All classes in the add-on collection
 * share one started add-on and one database, so rows added here stay for the tests that run later.
 */
using System;
using System.Linq;
using BusinessPartners = SAPbobsCOM.BusinessPartners;
using BoObjectTypes = SAPbobsCOM.BoObjectTypes;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Tests.Support;
using Xunit;
using static SBO.Tests.Businesslogic.PriceTests;

namespace SBO.Tests.Businesslogic
{
    /// <summary>
    /// The collection attribute makes xUnit build AddonFixture once for every class in the
    /// collection, and it keeps tests of one collection from running in parallel with each other.
    /// </summary>
    [Collection(AddonCollection.Name)]
    public class MasterDataTests
    {
        /// <summary>
        /// The fixture is taken only so the add-on has started before any test runs. It is not
        /// stored, because every test reaches the company through static helpers or new helper
        /// instances.
        /// </summary>
        public MasterDataTests(AddonFixture addon)
        {
        }

        [Fact]
        public void CompanyInfoWithDateAndTimeFormatsAndCurrencies()
        {
            B1CompanyInfo.Refresh();
            var info = B1CompanyInfo.GetCompanyInfo();
            Assert.Equal("DKK", info.LocalCurrency);
            // The company's own formats come back as .NET patterns: the date as "MM.dd.yyyy" and
            // the time as "HH:mm".
            Assert.Equal("MM.dd.yyyy", info.DateAndTime.GetDotNetDateFormatString());
            Assert.Equal("HH:mm", info.DateAndTime.GetDotNetTimeFormatString());
            // For a settings object built directly, DD_MM_YY with the "/" separator gives
            // "dd/MM/yy". The 12-hour time format passed alongside does not change the date
            // pattern.
            Assert.Equal("dd/MM/yy", new B1CompanyInfo.CompanyInfoDateAndTime(CompanyInfoDateFormat.DD_MM_YY, "/", CompanyInfoTimeFormat.Format12H).GetDotNetDateFormatString());

            Currencies.Refresh();
            Assert.Contains("EUR", Currencies.GetCurrencies().Select(c => c.ToString()));
            // The local currency (DKK, the same as in the company info) and the system currency
            // (EUR) are separate settings and differ here.
            Assert.Equal("DKK", Currencies.GetLocalCurrency().ToString());
            Assert.Equal("EUR", Currencies.GetSystemCurrency().ToString());
        }

        [Fact]
        public void FiscalYearPostingPeriodsAndHolidays()
        {
            // Two fiscal-year categories are added, each starting on the first day of its year.
            Insert("INSERT INTO OACP (PeriodCat, FinancYear) VALUES (@p0, @p1)", "2023", new DateTime(2023, 1, 1));
            Insert("INSERT INTO OACP (PeriodCat, FinancYear) VALUES (@p0, @p1)", "2024", new DateTime(2024, 1, 1));
            // There are three posting periods. The whole of 2023 has status 'Y', and 2024 is split
            // into two halves with status 'N' and then 'S'. Period 3 is the second half of 2024.
            Insert("INSERT INTO OFPR (AbsEntry, Category, F_RefDate, T_RefDate, PeriodStat) VALUES (1, @p0, @p1, @p2, 'Y')", "2023", new DateTime(2023, 1, 1), new DateTime(2023, 12, 31));
            Insert("INSERT INTO OFPR (AbsEntry, Category, F_RefDate, T_RefDate, PeriodStat) VALUES (2, @p0, @p1, @p2, 'N')", "2024", new DateTime(2024, 1, 1), new DateTime(2024, 6, 30));
            Insert("INSERT INTO OFPR (AbsEntry, Category, F_RefDate, T_RefDate, PeriodStat) VALUES (3, @p0, @p1, @p2, 'S')", "2024", new DateTime(2024, 7, 1), new DateTime(2024, 12, 31));
            Insert("INSERT INTO HLD1 (HldCode, StrDate, EndDate) VALUES (@p0, @p1, @p2)", "DK", new DateTime(2024, 12, 24), new DateTime(2024, 12, 26));

            var fiscalYear = new FiscalYearHelper(new BestPossibleConnectionContext());
            // From these rows, the year's start is the start of the 2024 category and its end is
            // the end of that category's later period. The last fiscal year is the 2023 category.
            Assert.Equal(new DateTime(2024, 1, 1), fiscalYear.GetStartOfFiscalYear());
            Assert.Equal(new DateTime(2024, 12, 31), fiscalYear.GetEndOfFiscalYear());
            Assert.Equal(new DateTime(2023, 1, 1), fiscalYear.GetStartOfLastFiscalYear());

            // The 2023 period has status 'Y', which counts as locked. A time of day on a date
            // inside the range still matches it.
            Assert.True(PostingPeriodHelper.IsPostingPeriodLocked(new DateTime(2023, 5, 5, 17, 0, 0)));
            // 23:00 on the last day of the first 2024 period still falls in that period, so the
            // end date covers the whole day. Its status 'N' maps to Unlocked.
            Assert.Equal(PostingPeriodStatus.Unlocked, PostingPeriodHelper.GetPostingPeriodStatus(new DateTime(2024, 6, 30, 23, 0, 0)));
            Assert.Equal(PostingPeriodStatus.UnlockedExceptSales, PostingPeriodHelper.GetPostingPeriodStatus(new DateTime(2024, 7, 1)));
            // A date covered by no period gives Unknown, not an exception.
            Assert.Equal(PostingPeriodStatus.Unknown, PostingPeriodHelper.GetPostingPeriodStatus(new DateTime(2030, 1, 1)));
            // The number returned is the AbsEntry of the matching period: 3 for a date in the
            // second half of 2024.
            Assert.Equal(3, PostingPeriodHelper.GetPostingPeriodFromDate(new DateTime(2024, 8, 1)));

            // The holiday runs from the 24th to the 26th. The 25th is inside it; the 27th, one day
            // past the end, is not.
            Assert.True(Holidays.IsHoliday(new DateTime(2024, 12, 25)));
            Assert.False(Holidays.IsHoliday(new DateTime(2024, 12, 27)));
        }

        [Fact]
        public void UdfTypeAndValidValues()
        {
            // A user-defined field on OITM is added with FieldID 90, alias EXA_COL, type 'A', an
            // empty EditType and size 10. The two UFD1 rows below attach its valid values by the
            // same table and FieldID.
            Insert("INSERT INTO CUFD (TableID, FieldID, AliasID, Descr, TypeID, EditType, SizeID) VALUES (@p0, 90, @p1, 'Colour', 'A', '', 10)", "OITM", "EXA_COL");
            Insert("INSERT INTO UFD1 (TableID, FieldID, IndexID, FldValue, Descr) VALUES (@p0, 90, 0, @p1, @p2)", "OITM", "R", "Red");
            Insert("INSERT INTO UFD1 (TableID, FieldID, IndexID, FldValue, Descr) VALUES (@p0, 90, 1, @p1, @p2)", "OITM", "B", "Blue");

            // The field is asked for by its alias with the "U_" prefix. Type 'A' with an empty
            // EditType comes out as AlphaRegular, and an alias with no CUFD row gives Unknown.
            Assert.Equal(UdfType.AlphaRegular, UdfHelper.GetTypeOfUdf("OITM", "U_EXA_COL"));
            Assert.Equal(UdfType.Unknown, UdfHelper.GetTypeOfUdf("OITM", "U_NONE"));
            // The source is the field's fixed values when they are queried and when they come from the cache;
            // a field without values has none, also from the cache.
            UdfHelper.GetValidValuesFromUdf("OITM", "U_EXA_COL", out UdfValidValuesSource queried);
            UdfHelper.GetValidValuesFromUdf("OITM", "U_EXA_COL", out UdfValidValuesSource cached);
            UdfHelper.GetValidValuesFromUdf("OITM", "U_NONE", out UdfValidValuesSource noValues);
            UdfHelper.GetValidValuesFromUdf("OITM", "U_NONE", out UdfValidValuesSource noValuesCached);
            Assert.Equal(new[] { UdfValidValuesSource.FixedValidValues, UdfValidValuesSource.FixedValidValues, UdfValidValuesSource.None, UdfValidValuesSource.None },
                         new[] { queried, cached, noValues, noValuesCached });
            // Values come back as value and description pairs in IndexID order: 0 gives "R=Red",
            // then 1 gives "B=Blue".
            var values = UdfHelper.GetValidValuesFromUdf("OITM", "U_EXA_COL");
            Assert.Equal(new[] { "R=Red", "B=Blue" }, values.Select(v => v.Key + "=" + v.Value));
            Assert.Equal(2, UdfHelper.GetValidValuesCount("OITM", "U_EXA_COL"));
        }

        [Fact]
        public void AddressCountryAndAccountSegmentation()
        {
            // Address format 7 is the one the Danish country row points to through AddrFormat.
            Insert("INSERT INTO OADF (Code, Format) VALUES (7, @p0)", "$1 $T$N$3 $2[U]$N$6[UD]");
            Insert("INSERT INTO OCRY (Code, Name, IsEC, AddrFormat, TaxIdDigts) VALUES (@p0, @p1, 'Y', 7, 8)", "DK", "Denmark");
            // The partner is needed because GetAddressAsString takes a business partner object,
            // not just a country code.
            Insert("INSERT INTO OCRD (CardCode, CardName, Country) VALUES (@p0, 'Address customer', 'DK')", "AD-C1");
            // The refresh follows the inserts so that the lookups below include the new country.
            CountryHelper.Refresh();

            // Lookups ignore case in both directions: "dk" finds the name and "DENMARK" finds the
            // code. A code with no row gives null.
            Assert.Equal("Denmark", CountryHelper.GetNameFromCode("dk"));
            Assert.Equal("DK", CountryHelper.GetCodeFromName("DENMARK"));
            Assert.Null(CountryHelper.GetNameFromCode("XX"));
            Assert.Equal("$1 $T$N$3 $2[U]$N$6[UD]", AddressFunctions.GetFormatByCountry("DK"));

            // The partner is loaded through the add-on's company object. GetByKey returning true
            // shows that the row added above is visible to it.
            var bp = (BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
            Assert.True(bp.GetByKey("AD-C1"));
            var text = AddressFunctions.GetAddressAsString(bp, new B1Address("Vestergade", "1", "Aarhus C", "8000", "", "", "", ""));
            // The text has three lines joined by Environment.NewLine: street and number, then
            // postcode and upper-cased city, then the upper-cased country name.
            Assert.Equal("Vestergade 1" + Environment.NewLine + "8000 AARHUS C" + Environment.NewLine + "DENMARK", text);

            // The account has three segments, and its code is the key used for the lookup below.
            Insert("INSERT INTO OACT (AcctCode, AcctName, Segment_0, Segment_1, Segment_2) VALUES (@p0, 'Sales', '1000', '01', '200')", "_SYS00000001");
            // With true the segments are joined by "-". With false they are simply run together:
            // "1000" + "01" + "200" = "100001200".
            Assert.Equal("1000-01-200", AccountSegmentationController.GetAccountSegmentsByCode("_SYS00000001", true));
            Assert.Equal("100001200", AccountSegmentationController.GetAccountSegmentsByCode("_SYS00000001", false));
        }

        [Fact]
        public void WeightAndLengthUnitsLanguagesAndFrozenPartner()
        {
            // 2.5 in unit 3 (Kilogram, per the map below) converted to unit 2 gives 2500, a factor
            // of 1000.
            Assert.Equal(2500, B1WeightHelper.GetWeightInSpecificUnit(3, 2.5, 2));
            // 250 in unit 2 (Centimetre, per the map below) converted to unit 3 gives 2.5, a
            // factor of 100.
            Assert.Equal(2.5, B1LengthAndVolumeHelper.GetLengthOrVolumeInSpecificUnit(2, 250, 3));
            // The trailing unit symbol and the space before it are removed, leaving only the
            // number.
            Assert.Equal("12", DynamicItemData.RemoveSymbolCodes("12 kg"));
            Assert.Equal("Kilogram", ValidValuesHelper.Common.WeightUoM["3"]);
            Assert.Equal("Centimetre", ValidValuesHelper.Common.LengthAndWidthUoM["2"]);

            // Entry 9 of the language list and key "9" of the valid-values map both name German.
            var languages = new LanguageHelper().GetLanguages();
            Assert.Equal("German", languages[9].Name);
            Assert.Equal("German", ValidValuesHelper.Common.Languages["9"]);
            Assert.Equal(new ObjectNameTranslation(9).FormTypes["139"], TranslationHelper.GetObjectNameFromFormTypeAndLangCode("139", 9));
            // Code 4 returns the text "Unknown langcode: 4" instead of failing.
            Assert.Equal("Unknown langcode: 4", TranslationHelper.GetObjectNameFromFormTypeAndLangCode("139", 4));

            // The partner is frozen for all of March 2024. validFor and the valid dates are left
            // unset.
            Insert("INSERT INTO OCRD (CardCode, CardName, frozenFor, frozenFrom, frozenTo) VALUES (@p0, 'Frozen customer', 'Y', @p1, @p2)",
                "FR-C1", new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            // The record is read with the six columns that IsBusinessPartnerActive takes, in the
            // order it takes them.
            var command = new DataLayerCommand("SELECT validFor, validFrom, validTo, frozenFor, frozenFrom, frozenTo FROM OCRD WHERE CardCode = @cardCode");
            command.AddParameter("@cardCode", "FR-C1");
            using (var partner = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command))
            {
                // The "Y" flags become booleans, and only the date being checked varies between
                // calls.
                Func<DateTime, bool> active = date => MasterDataLogic.IsBusinessPartnerActive(partner.GetValueAsString("validFor") == "Y",
                    partner.GetValueAsDateTime("validFrom"), partner.GetValueAsDateTime("validTo"), partner.GetValueAsString("frozenFor") == "Y",
                    partner.GetValueAsDateTime("frozenFrom"), partner.GetValueAsDateTime("frozenTo"), date);
                // The last day of the frozen range still counts as inactive, so frozenTo is
                // inclusive. The day after is active again.
                Assert.False(active(new DateTime(2024, 3, 31)));
                Assert.True(active(new DateTime(2024, 4, 1)));
            }
        }

        [Fact]
        public void AddressStateDescriptionComesFromTheFormattedAddress()
        {
            // Address format 8 is the one used by the Stateland country row below.
            Insert("INSERT INTO OADF (Code, Format) VALUES (8, @p0)", "$2 $5[D]");
            Insert("INSERT INTO OCRY (Code, Name, IsEC, AddrFormat, TaxIdDigts) VALUES (@p0, @p1, 'N', 8, 8)", "ZS", "Stateland");
            // The state row links code "NS" to country ZS with the name "North State". The address
            // below passes only the code.
            Insert("INSERT INTO OCST (Code, Country, Name) VALUES (@p0, @p1, @p2)", "NS", "ZS", "North State");
            Insert("INSERT INTO OCRD (CardCode, CardName, Country) VALUES (@p0, 'State customer', 'ZS')", "AD-C2");

            var bp = (BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
            Assert.True(bp.GetByKey("AD-C2"));
            // The text shows the city followed by the state's name from OCST, not the code given
            // in the address.
            Assert.Equal("Springfield North State",
                AddressFunctions.GetAddressAsString(bp, new B1Address("Main St", "1", "Springfield", "1000", "", "NS", "", "")));
        }

        [Fact]
        public void CurrencyIsEmptyWhenTheValueHasNone()
        {
            // A value with no currency prefix gives an empty string, not null. With a prefix, the
            // code before the space is returned.
            Assert.Equal(string.Empty, DynamicItemData.GetCurrencyFromFieldWithCurrencyAndAmount("100.00"));
            Assert.Equal("EUR", DynamicItemData.GetCurrencyFromFieldWithCurrencyAndAmount("EUR 100.00"));
        }
    }
}
