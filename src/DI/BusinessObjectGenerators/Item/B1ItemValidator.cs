/*
 * Checks an item business object and collects errors without throwing. Header fields are checked
 * first, then each warehouse row, then each price row. Every mapped field gets a data length
 * check. Fields that are marked for validation and name both a linked table and field also get a
 * lookup check. Errors carry a category such as "Header" or "Warehouses 2".
 */
using System.Collections.Generic;
using System.Linq;
using SBO.DI.BusinessObjectGenerators.Item.PropertyTypes;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Item
{
    /// <summary>
    /// Item Validator class.
    /// This one is generated.
    /// </summary>
    /// <remarks>
    /// Do not change this code. Create a new class that inherit from the generated one.
    /// In the new one you could change the behaviour adding or overriding methods in generated class
    /// </remarks>
    public class B1ItemValidator : B1BusinessObjectValidator
    {
        public override IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject)
        {
            // Must run first: the later steps read HeaderPropertyMaps and BusinessObject, not the
            // parameter.
            SetHeaderPropertyMaps(businessObject, typeof(B1ItemPropertyType));

            var errors = new List<BusinessObjectValidationError>();

            // The order of these calls sets the order of errors in the returned list.
            ValidateHeader(ref errors);
            
            ValidateWarehouses(ref errors);

            ValidatePrices(ref errors);

            return errors;
        }

        private void ValidateHeader(ref List<BusinessObjectValidationError> result)
        {
            foreach (IB1BusinessObjectPropertyMap header in HeaderPropertyMaps)
            {
                // Length checks run before the Validate flag test, so they apply even to fields
                // with validate set to false.
                B1BusinessObjectValidatorHelper.ValidateDataLenghts("Header", BusinessObject, header, ref result);

                if (header.Validate == false)
                {
                    continue;
                }

                // A lookup needs both a linked table and a linked field; if either is empty, only
                // the length check applies.
                if (string.IsNullOrEmpty(header.B1BusinessObjectPropertyInformation.LinkedTable)
                    || string.IsNullOrEmpty(header.B1BusinessObjectPropertyInformation.LinkedField))
                {
                    continue;
                }

                // Supplier codes get a card-code check filtered to suppliers; every other linked
                // field gets the generic lookup.
                if (header.TypeAsInteger == (int)B1ItemPropertyType.Supplier)
                {
                    CommonValidator.ValidateCardCodeExist("Header", header, BusinessObject, CardCodeFilter.Supplier, ref result);
                }
                else
                {
                    CommonValidator.ValidateDynamicData("Header", header, BusinessObject, ref result);
                }
            }
        }

        private void ValidatePrices(ref List<BusinessObjectValidationError> result)
        {
            // A null map entry means the item type maps no price list, so price rows are skipped
            // without error.
            B1BusinessObjectPropertyMap mapEntryPrices = HeaderPropertyMaps.GetPropertyMapEntry((int)B1ItemPropertyType.Prices);

            if (mapEntryPrices == null)
            {
                return;
            }

            var prices = mapEntryPrices.GetValueAsList(BusinessObject);

            if (prices == null)
            {
                return;
            }

            // Row fields are described by the price list enum, not the header enum.
            List<IB1BusinessObjectPropertyMap> propertyMaps = mapEntryPrices.GetPropertyMapFromMapEntry(typeof (B1ItemPropertyTypePricelist), true).ToList();

            // Positions are 1-based, so the first row reports as "Prices 1".
            int position = 1;
            foreach (IB1BusinessObject priceRow in prices)
            {
                string erroCategory = $"Prices {position}";

                foreach (IB1BusinessObjectPropertyMap propertyMap in propertyMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(erroCategory, priceRow, propertyMap, ref result);

                    if (propertyMap.Validate == false)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable)
                        || string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        continue;
                    }

                    CommonValidator.ValidateDynamicData(erroCategory, propertyMap, priceRow, ref result);
                }
                // Increments per row even when no error is found, so numbers match row order.
                position++;
            }
        }

        private void ValidateWarehouses(ref List<BusinessObjectValidationError> result)
        {
            // Same pattern as prices, using the warehouse enum and category.
            B1BusinessObjectPropertyMap mapEntryWarehouses = HeaderPropertyMaps.GetPropertyMapEntry((int)B1ItemPropertyType.Warehouses);

            if (mapEntryWarehouses == null)
            {
                return;
            }

            var warehouses = mapEntryWarehouses.GetValueAsList(BusinessObject);

            if (warehouses == null)
            {
                return;
            }

            List<IB1BusinessObjectPropertyMap> propertyMaps = mapEntryWarehouses.GetPropertyMapFromMapEntry(typeof(B1ItemPropertyTypeWarehouse), true).ToList();

            int position = 1;
            foreach (IB1BusinessObject warehouseRow in warehouses)
            {
                // For example, the third warehouse row reports as "Warehouses 3".
                string erroCategory = $"Warehouses {position}";

                foreach (IB1BusinessObjectPropertyMap propertyMap in propertyMaps)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(erroCategory, warehouseRow, propertyMap, ref result);

                    if (propertyMap.Validate == false)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) || string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField))
                    {
                        continue;
                    }

                    // Row-level lookups use the generic check only; there is no supplier case
                    // here.
                    CommonValidator.ValidateDynamicData(erroCategory, propertyMap, warehouseRow, ref result);
                }
                position++;
            }
        }
    }
}
