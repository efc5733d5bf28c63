/*
 * Round-trips business partners and items through the generators, each test class mapping plain
 * properties onto B1 fields with attributes. TypedPartner sets the card type from a one-letter
 * string, and PricedItem carries a nested list of price-list rows. Results are read back through
 * the DI object or a COUNT query. The last test reuses the GeneratorTests Product and Order
 * classes: the item validator accepts a supplier code, but the sales order validator rejects the
 * same code as a customer.
 */
using System.Collections.Generic;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;
using SBO.DI.BusinessObjectGenerators.BusinessPartner;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Item;
using SBO.DI.BusinessObjectGenerators.Item.Attributes;
using SBO.DI.BusinessObjectGenerators.Item.PropertyTypes;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.Businesslogic
{
    [Collection(AddonCollection.Name)]
    public class GeneratorJobTests
    {
        public GeneratorJobTests(AddonFixture addon)
        {
        }

        public class TypedPartner : IB1BusinessObject
        {
            [B1BusinessPartnerProperty(B1BusinessPartnerPropertyType.CardCode)] public string Code { get; set; }
            [B1BusinessPartnerProperty(B1BusinessPartnerPropertyType.CardName)] public string Name { get; set; }
            [B1BusinessPartnerProperty(B1BusinessPartnerPropertyType.CardType)] public string Type { get; set; }
        }

        public class PricedItem : IB1BusinessObject
        {
            [B1ItemProperty(B1ItemPropertyType.ItemCode)] public string Code { get; set; }
            [B1ItemProperty(B1ItemPropertyType.ItemName)] public string Name { get; set; }
            /// <summary>
            /// Each ItemPrice in the list becomes a price-list row, which the test then finds in
            /// ITM1.
            /// </summary>
            [B1ItemProperty(B1ItemPropertyType.Prices)] public List<ItemPrice> Prices { get; set; }
        }

        public class ItemPrice : IB1BusinessObject
        {
            [B1ItemPropertyPricelist(B1ItemPropertyTypePricelist.PriceList)] public int List { get; set; }
            [B1ItemPropertyPricelist(B1ItemPropertyTypePricelist.Price)] public double Price { get; set; }
        }

        [Fact]
        public void PartnerWithCardTypeSupplierIsGeneratedAndReadBackAsSupplier()
        {
            new B1BusinessPartnerGenerator().Add(new TypedPartner { Code = "GJ-S1", Name = "Typed supplier", Type = "S" });
            // The string "S" is expected to come back from the DI object as BoCardTypes.cSupplier.
            Assert.Equal(BoCardTypes.cSupplier, B1BusinessObjects.BusinessPartners.GetByKey("GJ-S1").CardType);
        }

        [Fact]
        public void PartnerWithCardTypeCustomerValidates()
        {
            var validator = new B1BusinessPartnerValidator();
            // RefreshCache runs before Validate; an empty result means no errors were found.
            validator.RefreshCache();
            Assert.Empty(validator.Validate(new TypedPartner { Code = "GJ-C1", Name = "Typed customer", Type = "C" }));
        }

        [Fact]
        public void ItemIsGeneratedWithItsPriceOnList1()
        {
            new B1ItemGenerator().Add(new PricedItem { Code = "GJ-I1", Name = "Priced item", Prices = new List<ItemPrice> { new ItemPrice { List = 1, Price = 250 } } });
            Assert.Equal(1, DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM ITM1 WHERE ItemCode = 'GJ-I1' AND PriceList = 1 AND Price = 250"));
        }

        [Fact]
        public void SupplierPassesAsItemSupplierButNotAsSalesOrderCustomer()
        {
            new B1BusinessPartnerGenerator().Add(new TypedPartner { Code = "GJ-S2", Name = "Second supplier", Type = "S" });
            var itemValidator = new B1ItemValidator();
            // Refreshed after GJ-S2 is added, so the validator can see it as an existing partner.
            itemValidator.RefreshCache();
            Assert.Empty(itemValidator.Validate(new GeneratorTests.Product { Code = "GJ-I2", Name = "x", Supplier = "GJ-S2" }));

            // An empty Lines list keeps line errors out, leaving only the customer check.
            var order = new GeneratorTests.Order { Customer = "GJ-S2", Lines = new List<GeneratorTests.OrderLine>() };
            var errors = new SBO.DI.BusinessObjectGenerators.Documents.B1DocumentValidator(SBO.Businesslogic.B1DocumentType.SalesOrder).Validate(order);

            // Exactly one CardCodeDoesNotExist is expected although GJ-S2 exists, so a supplier
            // code fails the sales order customer check.
            Assert.Equal(ValidationErrorType.CardCodeDoesNotExist, Assert.Single(errors).Type);
        }
    }
}
