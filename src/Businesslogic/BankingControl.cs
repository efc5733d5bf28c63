using System;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.DI;
using SBO.Logging;
using SBO.UI.FormItems;

namespace SBO.Businesslogic
{
    /// <summary>
    /// 7 is not used, so the purchase values start at 8. The numbers are fixed.
    /// </summary>
    public enum DocumentTypeSalesAndPurchasing
    {
        SalesQuotation = 0,
        SalesOrder = 1,
        SalesDelivery = 2,
        SalesReturn = 3,
        SalesDownPayment = 4,
        SalesInvoice = 5,
        SalesCreditMemo = 6,

        PurchaseOrder = 8,
        PurchaseGoodsReceiptPo = 9,
        PurchaseGoodsReturn = 10,
        PurchaseDownPayments = 11,
        PurchaseInvoice = 12,
        PurchaseCreditMemo = 13
    }

    /// <summary>
    /// Values continue after the purchase documents, so both enums can share one numeric range.
    /// </summary>
    public enum DocumentTypeBanking
    {
        IncommingPayments = 15,
        OutgoingPayments = 16,
        Presentation = 17,
        ChecksForPayment = 18
    }

    /// <summary>
    /// NotDefined comes last, so String is the default zero value.
    /// </summary>
    public enum DynamicItemDataFormatType
    {
        String,
        Number,
        Date,
        Currency,
        NotDefined
    }

    /// <summary>
    /// SQL style quotes and formats values for a query; raw style leaves the text as it is.
    /// </summary>
    public enum DynamicItemDataOutputStyle
    {
        SqlStyle,
        RawStyle
    }
}
