/*
 * Holds the shared Insert helper, which other test classes import statically, and two tests that
 * price one item for several partners. Each test inserts an item with a list price and partners on
 * price list 1. It adds special prices with a dated period and a volume step, plus discount-group
 * rows. It then asks a controller for prices on dates inside and outside the period, at quantities
 * below and above the step, and the expected numbers are worked out from those rows.
 */
using System;
using SBO.Businesslogic;
using SBO.Businesslogic.ItemPriceHelper.Control;
using SBO.DataAccess;
using SBO.Tests.Support;
using Xunit;

#pragma warning disable 618 // ItemPriceController is obsolete but still offered

namespace SBO.Tests.Businesslogic
{
    [Collection(AddonCollection.Name)]
    public class PriceTests
    {
        public PriceTests(AddonFixture addon)
        {
        }

        /// <summary>Runs an INSERT with its values as @p0, @p1, ... parameters through the project's data layer.</summary>
        internal static void Insert(string sql, params object[] values)
        {
            var command = new DataLayerCommand(sql);
            for (var i = 0; i < values.Length; i++)
            {
                // Each value becomes parameter @p plus its position, so the SQL's @p0, @p1 order
                // must match the argument order; int, double and DateTime go through their typed
                // AddParameter overloads.
                switch (values[i])
                {
                    case int n: command.AddParameter("@p" + i, n); break;
                    case double d: command.AddParameter("@p" + i, d); break;
                    case DateTime t: command.AddParameter("@p" + i, t); break;
                    // Anything else is cast to string: null passes through as a null string, while
                    // a boxed decimal or bool would throw InvalidCastException.
                    default: command.AddParameter("@p" + i, (string)values[i]); break;
                }
            }
            DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(command);
        }

        [Fact]
        public void ItemPriceFromListSpecialPricePeriodVolumeAndDiscountGroup()
        {
            Insert("INSERT INTO OITM (ItemCode, ItemName, QryGroup2, QryGroup5) VALUES (@p0, @p1, 'Y', 'Y')", "PR-I1", "Priced item");
            Insert("INSERT INTO ITM1 (ItemCode, LineNum, PriceList, Price, Currency) VALUES (@p0, 0, 1, @p1, 'DKK')", "PR-I1", 100.0);
            Insert("INSERT INTO OCRD (CardCode, CardName, ListNum) VALUES (@p0, 'Special', 1)", "PR-C1");
            Insert("INSERT INTO OCRD (CardCode, CardName, ListNum, DscntObjct, DscntRel) VALUES (@p0, 'Grouped', 1, 8, 'H')", "PR-C2");
            Insert("INSERT INTO OCRD (CardCode, CardName, ListNum) VALUES (@p0, 'Plain', 1)", "PR-C3");
            Insert("INSERT INTO OSPP (ItemCode, CardCode, Price, Currency, Discount, ListNum, AutoUpdt, EXPAND) VALUES (@p0, @p1, @p2, 'DKK', @p3, 1, 'N', 'Y')", "PR-I1", "PR-C1", 90.0, 10.0);
            Insert("INSERT INTO SPP1 (ItemCode, CardCode, LINENUM, Currency, Discount, ListNum, FromDate, ToDate, AutoUpdt, Expand) VALUES (@p0, @p1, 0, 'DKK', @p2, 1, @p3, @p4, 'N', 'Y')",
                "PR-I1", "PR-C1", 20.0, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            Insert("INSERT INTO SPP2 (ItemCode, CardCode, SPP1LNum, Amount, Discount) VALUES (@p0, @p1, 0, @p2, @p3)", "PR-I1", "PR-C1", 10.0, 50.0);
            Insert("INSERT INTO OSPG (CardCode, ObjType, ObjKey, Discount) VALUES (@p0, 8, 2, @p1)", "PR-C2", 5.0);
            Insert("INSERT INTO OSPG (CardCode, ObjType, ObjKey, Discount) VALUES (@p0, 8, 5, @p1)", "PR-C2", 15.0);
            // Cleared after the inserts so the controller reads the new price rows.
            ItemPriceController.ClearCache();

            var listPrice = ItemPriceController.GetItemPrice("PR-C3", "PR-I1", new DateTime(2024, 6, 1), 1);
            // PR-C3 has no special price, so it gets the plain list price 100 with no discount.
            Assert.Equal(new object[] { 100.0, 0.0, "DKK" }, new object[] { listPrice.Price, listPrice.Discount, listPrice.Currency });

            // Outside the 2024 period only the OSPP row applies: price 90, discount 10 and
            // original price 100.
            var special = ItemPriceController.GetItemPrice("PR-C1", "PR-I1", new DateTime(2025, 6, 1), 1);
            Assert.Equal(new[] { 90.0, 10.0, 100.0 }, new[] { special.Price, special.Discount, special.OriginalPrice });
            // Inside the period the 20 discount is expected on the special price, 90 × 0.8 = 72.
            // From quantity 12, above the step of 10, the 50 volume discount gives 72 × 0.5 = 36.
            var period = ItemPriceController.GetItemPrice("PR-C1", "PR-I1", new DateTime(2024, 6, 1), 1);
            Assert.Equal(new[] { 72.0, 20.0 }, new[] { period.Price, period.Discount });
            var volume = ItemPriceController.GetItemPrice("PR-C1", "PR-I1", new DateTime(2024, 6, 1), 12);
            Assert.Equal(new[] { 36.0, 50.0 }, new[] { volume.Price, volume.Discount });

            // PR-C2 matches two group rows, keys 2 and 5, which line up with the item's QryGroup2
            // and QryGroup5 flags; the larger discount, 15, is expected, giving 100 × 0.85 = 85.
            var grouped = ItemPriceController.GetItemPrice("PR-C2", "PR-I1", new DateTime(2024, 6, 1), 1);
            Assert.Equal(new[] { 85.0, 15.0 }, new[] { grouped.Price, grouped.Discount });

            // The overload with the extra argument is expected to throw ArgumentException for this
            // value.
            Assert.Throws<ArgumentException>(() => ItemPriceController.GetItemPrice("PR-C3", "PR-I1", DateTime.Today, 1, 7));

            // SpecialPricesController returns decimals and, for a partner with no special price,
            // equal before and after prices of 100.
            var viaService = new SpecialPricesController().GetItemPrice("PR-C3", "PR-I1", 1, DateTime.Today);
            Assert.Equal(new object[] { "DKK", 100m, 100m }, new object[] { viaService.Currency, viaService.UnitPriceBeforeDiscount, viaService.UnitPriceAfterDiscount });
        }

        [Fact]
        public void PartnerPriceFromSpecialPricePeriodVolumeAndPriceListWithDiscountGroup()
        {
            Insert("INSERT INTO OITM (ItemCode, ItemName) VALUES (@p0, 'Partner priced item')", "PS-I1");
            Insert("INSERT INTO ITM1 (ItemCode, LineNum, PriceList, Price, Currency) VALUES (@p0, 0, 1, @p1, 'DKK')", "PS-I1", 250.0);
            Insert("INSERT INTO OCRD (CardCode, CardName, ListNum) VALUES (@p0, 'Special partner', 1)", "PS-C1");
            Insert("INSERT INTO OCRD (CardCode, CardName, ListNum, DscntObjct) VALUES (@p0, 'Group partner', 1, 52)", "PS-C2");
            Insert("INSERT INTO OSPP (ItemCode, CardCode, Price, Currency, Discount, ListNum, EXPAND) VALUES (@p0, @p1, @p2, 'DKK', @p3, 1, 'Y')", "PS-I1", "PS-C1", 200.0, 20.0);
            Insert("INSERT INTO SPP1 (ItemCode, CardCode, LINENUM, Price, Currency, Discount, ListNum, FromDate, ToDate, Expand) VALUES (@p0, @p1, 0, @p2, 'DKK', @p3, 1, @p4, @p5, 'Y')",
                "PS-I1", "PS-C1", 225.0, 10.0, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            Insert("INSERT INTO SPP2 (ItemCode, CardCode, SPP1LNum, LINENUM, Amount, Price, Discount) VALUES (@p0, @p1, 0, 0, @p2, @p3, @p4)", "PS-I1", "PS-C1", 10.0, 187.5, 25.0);
            Insert("INSERT INTO OSPG (CardCode, ObjType, ObjKey, Discount) VALUES (@p0, 52, 100, @p1)", "PS-C2", 5.0);
            var prices = new SpecialPricesController();

            // Outside the period, four units at list price 250 make 1000 before discount, and the
            // 20 percent special price leaves 200 per unit.
            var special = prices.GetItemPrice("PS-C1", "PS-I1", 4, new DateTime(2025, 6, 1));
            Assert.Equal(new object[] { "DKK", 1000m, 250m, 20m, 200m }, new object[] { special.Currency, special.FullPriceForAllQuantityWithoutDiscount,
                special.UnitPriceBeforeDiscount, special.DiscountPercentage, special.UnitPriceAfterDiscount });
            // Inside the period the SPP1 price of 225 applies instead.
            Assert.Equal(225m, prices.GetItemPrice("PS-C1", "PS-I1", 4, new DateTime(2024, 6, 1)).UnitPriceAfterDiscount);
            // Twelve units pass the volume step of 10: 12 × 250 = 3000 before discount, and 25
            // percent off 250 gives 187.5.
            var volume = prices.GetItemPrice("PS-C1", "PS-I1", 12, new DateTime(2024, 6, 1));
            Assert.Equal(new[] { 3000m, 25m, 187.5m }, new[] { volume.FullPriceForAllQuantityWithoutDiscount, volume.DiscountPercentage, volume.UnitPriceAfterDiscount });

            // PS-C2 has no special price, so its 5 percent group discount on the 250 list price
            // gives 237.5, with the full price still 4 × 250 = 1000.
            var listed = prices.GetItemPrice("PS-C2", "PS-I1", 4, new DateTime(2024, 6, 1));
            Assert.Equal(new[] { 1000m, 5m, 237.5m }, new[] { listed.FullPriceForAllQuantityWithoutDiscount, listed.DiscountPercentage, listed.UnitPriceAfterDiscount });
        }
    }
}
