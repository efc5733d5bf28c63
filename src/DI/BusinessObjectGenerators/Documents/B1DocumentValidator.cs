using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SBO.Businesslogic;
using SBO.DI.BusinessObjectGenerators.Common;
using SBO.DI.BusinessObjectGenerators.Documents.PropertyTypes;

namespace SBO.DI.BusinessObjectGenerators.Documents
{
    public class B1DocumentValidator : B1BusinessObjectValidator
    {
        /// <summary>
        /// Fixed at construction, this picks the card-code and item-code filters. A type missing
        /// from those switches throws only when a CardCode or ItemCode map actually reaches the
        /// existence check.
        /// </summary>
        private readonly B1DocumentType _documentType;

        public B1DocumentValidator(B1DocumentType documentType)
        {
            _documentType = documentType;
        }

        public override IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject)
        {
            // This must run first, because every later step reads HeaderPropertyMaps and
            // BusinessObject rather than the parameter.
            SetHeaderPropertyMaps(businessObject, typeof(B1DocumentPropertyType));

            var resultErrors = new List<BusinessObjectValidationError>();
            // The call order sets the order of errors in the result. An empty list means nothing
            // failed.
            ValidateHeader(ref resultErrors);
            ValidateLines(ref resultErrors);
            ValidateSpecialLines(ref resultErrors);
            ValidateAdditionalExpenses(ref resultErrors);

            return resultErrors;
        }

        private void ValidateHeader(ref List<BusinessObjectValidationError> result)
        {
            foreach (var propertyMap in HeaderPropertyMaps)
            {
                // The length check runs for every map, including those with Validate false or no
                // linked table.
                B1BusinessObjectValidatorHelper.ValidateDataLenghts("Header", BusinessObject, propertyMap, ref result);

                // Maps lacking the Validate flag, a linked table or a linked field get no
                // existence check.
                if (!propertyMap.Validate ||
                    string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) ||
                    string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField)
                ) continue;

                // CardCode is routed separately because its filter depends on the document type.
                // Every other linked header field goes through the generic dynamic-data check.
                if (propertyMap.TypeAsInteger == (int)B1DocumentPropertyType.CardCode)
                {
                    ValidateHeaderCardCode(propertyMap, ref result);
                }
                else
                {
                    CommonValidator.ValidateDynamicData("Header", propertyMap, BusinessObject, ref result);
                }
            }
        }

        private void ValidateHeaderCardCode(IB1BusinessObjectPropertyMap map, ref List<BusinessObjectValidationError> result)
        {
            CardCodeFilter cardCodeFilter;
            // For example, SalesOrder and SalesQuotation accept a lead or a customer, other sales
            // types accept only a customer, and purchase types accept only a supplier.
            switch (_documentType)
            {
                case B1DocumentType.SalesOrder:
                case B1DocumentType.SalesQuotation:
                    cardCodeFilter = CardCodeFilter.LeadOrCustomer;
                    break;
                case B1DocumentType.SalesInvoice:
                case B1DocumentType.SalesCreditMemo:
                case B1DocumentType.SalesDelivery:
                case B1DocumentType.SalesReturn:
                case B1DocumentType.SalesDownpayment:
                    cardCodeFilter = CardCodeFilter.Customer;
                    break;
                case B1DocumentType.PurchaseInvoice:
                case B1DocumentType.PurchaseCreditMemo:
                case B1DocumentType.PurchaseDelivery:
                case B1DocumentType.PurchaseReturn:
                case B1DocumentType.PurchaseOrder:
                case B1DocumentType.PurchaseDownpayment:
                case B1DocumentType.PurchaseQuotation:
                    cardCodeFilter = CardCodeFilter.Supplier;
                    break;
                default:
                    // Any document type not listed above, including one added to the enum later,
                    // throws here.
                    throw new System.ArgumentOutOfRangeException();
            }

            CommonValidator.ValidateCardCodeExist("Header", map, BusinessObject, cardCodeFilter, ref result);
        }

        private void ValidateLines(ref List<BusinessObjectValidationError> result)
        {
            // Lines are reached through the header's DocumentLines map entry. If that entry is
            // missing or its value is null, the method returns without adding errors.
            var documentLinesMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyType.DocumentLines);
            if (documentLinesMap == null)
            {
                return;
            }

            var lines = B1BusinessObjectController.GetValueAsList(documentLinesMap, BusinessObject);
            if (lines == null)
            {
                return;
            }

            // The line maps are built once from the lines enum and reused for each line.
            var lineMap =
                B1BusinessObjectController.GetPropertyMapFromMapEntry(documentLinesMap,
                    typeof(B1DocumentPropertyTypeLines), true).ToList();

            int index = 1;
            foreach (IB1BusinessObject line in lines)
            {
                string sourceLocation = $"Line {index}";
                foreach (var propertyMap in lineMap)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(sourceLocation, line, propertyMap, ref result);

                    if (!propertyMap.Validate ||
                        string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) ||
                        string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField)
                    ) continue;

                    // ItemCode gets a filter chosen by document type. Other linked line fields use
                    // the generic check.
                    if (propertyMap.TypeAsInteger == (int)B1DocumentPropertyTypeLines.ItemCode)
                    {
                        ValidateLinesItemCode(sourceLocation, propertyMap, line, ref result);
                    }
                    else
                    {
                        CommonValidator.ValidateDynamicData(sourceLocation, propertyMap, line, ref result);
                    }
                }

                index++;
            }
        }

        private void ValidateLinesItemCode(string sourceLocationDetails, IB1BusinessObjectPropertyMap map, IB1BusinessObject line, ref List<BusinessObjectValidationError> result)
        {
            ItemCodeFilter itemCodeFilter;
            // Every listed sales type, quotations and orders included, maps to the Sales filter,
            // and every listed purchase type maps to Purchase. This differs from the card-code
            // switch, which treats orders and quotations apart.
            switch (_documentType)
            {
                case B1DocumentType.SalesInvoice:
                case B1DocumentType.SalesCreditMemo:
                case B1DocumentType.SalesDelivery:
                case B1DocumentType.SalesReturn:
                case B1DocumentType.SalesOrder:
                case B1DocumentType.SalesQuotation:
                case B1DocumentType.SalesDownpayment:
                    itemCodeFilter = ItemCodeFilter.Sales;
                    break;
                case B1DocumentType.PurchaseInvoice:
                case B1DocumentType.PurchaseCreditMemo:
                case B1DocumentType.PurchaseDelivery:
                case B1DocumentType.PurchaseReturn:
                case B1DocumentType.PurchaseOrder:
                case B1DocumentType.PurchaseDownpayment:
                case B1DocumentType.PurchaseQuotation:
                    itemCodeFilter = ItemCodeFilter.Purchase;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            CommonValidator.ValidateItemCodeExist(sourceLocationDetails, map, line, itemCodeFilter, ref result);
        }

        private void ValidateSpecialLines(ref List<BusinessObjectValidationError> result)
        {
            // Special lines are found the same way as lines, through their own header map entry.
            var documentLinesMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyType.DocumentSpecialLines);
            if (documentLinesMap == null)
            {
                return;
            }

            var lines = B1BusinessObjectController.GetValueAsList(documentLinesMap, BusinessObject);
            if (lines == null)
            {
                return;
            }

            var lineMap =
                B1BusinessObjectController.GetPropertyMapFromMapEntry(documentLinesMap,
                    typeof(B1DocumentPropertyTypeSpecialLines), true).ToList();

            int index = 1;
            // Special lines only get length checks. No existence check runs, whatever a map's
            // Validate flag says.
            foreach (IB1BusinessObject line in lines)
            {
                foreach (var propertyMap in lineMap)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts($"Special Lines {index}", line, propertyMap, ref result);
                }

                index++;
            }
        }

        private void ValidateAdditionalExpenses(ref List<BusinessObjectValidationError> result)
        {
            // Additional expenses are read from the DocumentAdditionalExpenses header entry and
            // checked like lines, but no field has a special filter.
            var documentLinesMap = B1BusinessObjectController.GetPropertyMapEntry(HeaderPropertyMaps, (int)B1DocumentPropertyType.DocumentAdditionalExpenses);
            if (documentLinesMap == null)
            {
                return;
            }

            var lines = B1BusinessObjectController.GetValueAsList(documentLinesMap, BusinessObject);
            if (lines == null)
            {
                return;
            }

            var lineMap = B1BusinessObjectController
                .GetPropertyMapFromMapEntry(documentLinesMap, typeof(B1DocumentPropertyTypeAdditionalExpenses), true)
                .ToList();

            int index = 1;
            foreach (IB1BusinessObject line in lines)
            {
                var sourceLocation = $"Additional Expenses Line {index}";
                foreach (var propertyMap in lineMap)
                {
                    B1BusinessObjectValidatorHelper.ValidateDataLenghts(sourceLocation, line, propertyMap, ref result);


                    if (!propertyMap.Validate ||
                        string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedTable) ||
                        string.IsNullOrEmpty(propertyMap.B1BusinessObjectPropertyInformation.LinkedField)
                    ) continue;

                    // Every linked expense field that passes the filter above goes to the generic
                    // dynamic-data check.
                    CommonValidator.ValidateDynamicData(sourceLocation, propertyMap, line, ref result);
                }

                index++;
            }
        }
    }
}
