/*
 * Asks the SAP Business One DI API company service for an item price, reusing one ItemPriceParams
 * object that each GetItemPrice call refills with card code, item, date and quantity.
 */
using System;
using SAPbobsCOM;

namespace SBO.Businesslogic.ItemPriceHelper.Control
{
    [Obsolete("20171020 - Pending Removal - Use new SBO.Businesslogic.SpecialPricesController().GetItemPrice() instead")]
    public class SboItemPriceController
    {
        private readonly CompanyService _companyService;
        private readonly ItemPriceParams _itemPriceParams;

        public SboItemPriceController()
        {
            // The company service and its params interface are fetched once per instance through
            // DI.Connection and kept for all later calls.
            _companyService = (CompanyService)DI.Connection.SboCompany.GetCompanyService();
            _itemPriceParams = (ItemPriceParams)_companyService.GetDataInterface(CompanyServiceDataInterfaces.csdiItemPriceParams);
        }

        public ItemPriceReturnParams GetItemPrice(string cardCode, string itemCode, DateTime date, double quantity)
        {
            // The shared params object is overwritten on every call, so only the values set here
            // reach the service.
            _itemPriceParams.CardCode = cardCode;
            _itemPriceParams.ItemCode = itemCode;
            _itemPriceParams.Date = date;
            _itemPriceParams.InventoryQuantity = quantity;

            var returnParams = _companyService.GetItemPrice(_itemPriceParams);

            // Memory optimization
            GC.Collect();

            return returnParams;
        }
    }
}
