/*
 * Checks the attribute-driven generators and validators for business partners, items and sales
 * orders against the test database, then the UDF writer and the error text. The nested classes map
 * their properties to B1 fields through attributes. Each validator's RefreshCache is called before
 * validating, and again after the generators add rows that later checks depend on. Count reads
 * results back with a scalar query. Error lists are compared as joined strings, so their order is
 * part of what is asserted.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI.BusinessObjectGenerators.BusinessPartner;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.Attributes;
using SBO.DI.BusinessObjectGenerators.BusinessPartner.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents;
using SBO.DI.BusinessObjectGenerators.Documents.Attributes;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Item;
using SBO.DI.BusinessObjectGenerators.Item.Attributes;
using SBO.DI.BusinessObjectGenerators.Item.PropertyTypes;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.Businesslogic
{
    [Collection(AddonCollection.Name)]
    public class GeneratorTests
    {
        public GeneratorTests(AddonFixture addon)
        {
        }

        /// <summary>
        /// Father is the field the bad partner below uses to trigger CardCodeDoesNotExist.
        /// </summary>
        public class Partner : IB1BusinessObject
        {
            [B1BusinessPartnerProperty(B1BusinessPartnerPropertyType.CardCode)] public string Code { get; set; }
            [B1BusinessPartnerProperty(B1BusinessPartnerPropertyType.CardName)] public string Name { get; set; }
            [B1BusinessPartnerProperty(B1BusinessPartnerPropertyType.FatherCard)] public string Father { get; set; }
        }

        public class Product : IB1BusinessObject
        {
            [B1ItemProperty(B1ItemPropertyType.ItemCode)] public string Code { get; set; }
            [B1ItemProperty(B1ItemPropertyType.ItemName)] public string Name { get; set; }
            [B1ItemProperty(B1ItemPropertyType.Supplier)] public string Supplier { get; set; }
        }

        public class Order : IB1BusinessObject
        {
            [B1DocumentProperty(B1DocumentPropertyType.CardCode)] public string Customer { get; set; }
            [B1DocumentProperty(B1DocumentPropertyType.Lines)] public List<OrderLine> Lines { get; set; }
        }

        public class OrderLine : IB1BusinessObject
        {
            [B1DocumentPropertyLines(B1DocumentPropertyTypeLines.ItemCode)] public string Item { get; set; }
            [B1DocumentPropertyLines(B1DocumentPropertyTypeLines.Quantity)] public double Quantity { get; set; }
        }

        /// <summary>
        /// Runs a scalar query through the data layer and returns it as an int; used for the
        /// COUNT(*) checks.
        /// </summary>
        private static int Count(string sql) => DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sql);

        [Fact]
        public void GeneratorsAddValidObjectsAndValidatorsReportInvalidOnes()
        {
            var supplier = new Partner { Code = "GEN-S1", Name = "Supplier one" };
            var bpValidator = new B1BusinessPartnerValidator();
            bpValidator.RefreshCache();
            Assert.Empty(bpValidator.Validate(supplier));
            new B1BusinessPartnerGenerator().Add(supplier);
            Assert.Equal(1, Count("SELECT COUNT(*) FROM OCRD WHERE CardCode = 'GEN-S1' AND CardName = 'Supplier one'"));

            var badPartner = new Partner { Code = "GEN-C1-TOO-LONG-CODE", Name = "x", Father = "NOBODY" };
            // Refreshed again after GEN-S1 was added; the long code is expected to give
            // PropertyValueTooLong before the unknown father gives CardCodeDoesNotExist.
            bpValidator.RefreshCache();
            var bpErrors = bpValidator.Validate(badPartner).Select(e => e.Type).ToList();
            Assert.Equal("PropertyValueTooLong,CardCodeDoesNotExist", string.Join(",", bpErrors));

            var item = new Product { Code = "GEN-I1", Name = "Generated item" };
            var itemValidator = new B1ItemValidator();
            itemValidator.RefreshCache();
            Assert.Empty(itemValidator.Validate(item));
            new B1ItemGenerator().Add(item);
            Assert.Equal(1, Count("SELECT COUNT(*) FROM OITM WHERE ItemCode = 'GEN-I1' AND ItemName = 'Generated item'"));
            // No name and an unknown supplier: only the supplier is reported, so an empty ItemName
            // is not an error here.
            var itemErrors = itemValidator.Validate(new Product { Code = "GEN-I2", Supplier = "NOBODY" }).ToList();
            Assert.Equal(ValidationErrorType.CardCodeDoesNotExist, Assert.Single(itemErrors).Type);

            new B1BusinessPartnerGenerator().Add(new Partner { Code = "GEN-C1", Name = "Customer one" });
            var order = new Order { Customer = "GEN-C1", Lines = new List<OrderLine> { new OrderLine { Item = "GEN-I1", Quantity = 3 } } };
            var docValidator = new B1DocumentValidator(B1DocumentType.SalesOrder);
            // Refreshed after GEN-C1 and GEN-I1 exist, so the valid order passes.
            docValidator.RefreshCache();
            Assert.Empty(docValidator.Validate(order));
            new B1DocumentGenerator(B1DocumentType.SalesOrder).Add(order);
            // The join proves the header got the customer and the line got the item with quantity
            // 3.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM ORDR T0 JOIN RDR1 T1 ON T1.DocEntry = T0.DocEntry WHERE T0.CardCode = 'GEN-C1' AND T1.ItemCode = 'GEN-I1' AND T1.Quantity = 3"));

            var badOrder = new Order { Customer = "NOBODY", Lines = new List<OrderLine> { new OrderLine { Item = "NO-ITEM", Quantity = 1 } } };
            var docErrors = docValidator.Validate(badOrder).Select(e => e.Type).ToList();
            // Header errors come before line errors: first the unknown customer, then the unknown
            // item.
            Assert.Equal("CardCodeDoesNotExist,ItemCodeDoesNotExist", string.Join(",", docErrors));
        }

        /// <summary>
        /// Three CLR types, nullable int, decimal and bool, each bound to a user field by udfUid,
        /// to check how values are converted on write.
        /// </summary>
        public class UdfProduct : IB1BusinessObject
        {
            [B1ItemProperty(B1ItemPropertyType.UserDefinedField, udfUid: "U_QTY")] public int? Quantity { get; set; }
            [B1ItemProperty(B1ItemPropertyType.UserDefinedField, udfUid: "U_AMOUNT")] public decimal Amount { get; set; }
            [B1ItemProperty(B1ItemPropertyType.UserDefinedField, udfUid: "U_FLAG")] public bool Flag { get; set; }
        }

        [Fact]
        public void NullableDecimalAndBoolPropertiesAreWrittenToTheirUserFields()
        {
            object quantity = null, amount = null, flag = null;
            // Each FieldClass reads and writes a captured local through its lambdas, so the test
            // can inspect what SetUdfViaReflection stored without a live DI object.
            var fields = new FieldsClass(new List<Field>
            {
                new FieldClass("U_QTY", BoFieldTypes.db_Numeric, () => quantity, v => quantity = v),
                new FieldClass("U_AMOUNT", BoFieldTypes.db_Float, () => amount, v => amount = v),
                new FieldClass("U_FLAG", BoFieldTypes.db_Alpha, () => flag, v => flag = v),
            });
            var product = new UdfProduct { Quantity = 7, Amount = 2.5m, Flag = true };
            var information = B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(typeof(B1ItemPropertyType));

            // Property maps are built from the item property information, and each map writes its
            // property's value into the matching field.
            foreach (var map in B1BusinessObjectController.GetPropertyMaps(typeof(UdfProduct), information, typeof(B1ItemPropertyType), true))
            {
                B1BusinessObjectController.SetUdfViaReflection(product, map, fields);
            }

            // Convert is used because the stored object type is not fixed: 7 and 2.5m must come
            // through as 7 and 2.5, and true is written to the alpha field as "Y".
            Assert.Equal(7, System.Convert.ToInt32(quantity));
            Assert.Equal(2.5, System.Convert.ToDouble(amount));
            Assert.Equal("Y", flag);
        }

        [Fact]
        public void ValidationErrorWithBracesInItsValueConvertsToText()
        {
            // Braces in both values check that ToString prints them as text rather than reading
            // them as format placeholders; the validator is used without RefreshCache.
            var errors = new B1ItemValidator().Validate(new Product { Code = "GEN-{0}", Supplier = "NO{BODY}" }).ToList();

            Assert.Contains("'NO{BODY}'", Assert.Single(errors).ToString());
        }
    }
}
