/*
 * Declares fixed document numbers and formatting options for dynamic item data. B1DocumentType
 * numbers sales documents 0–6 and purchase documents 7–13. DocumentTypeBanking starts at 15, so 14
 * falls in neither set and the two enums never share a value.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.DI;
using SBO.Logging;
using SBO.UI.FormItems;

namespace SBO.Businesslogic
{
    /// <summary>
    /// The numbers are fixed. The print form does not use 7, which the document generators use for
    /// purchase quotations.
    /// </summary>
    public enum B1DocumentType
    {
        SalesQuotation = 0,
        SalesOrder = 1,
        SalesDelivery = 2,
        SalesReturn = 3,
        SalesDownpayment = 4,
        SalesInvoice = 5,
        SalesCreditMemo = 6,
        PurchaseQuotation = 7,
        PurchaseOrder = 8,
        PurchaseDelivery = 9,
        PurchaseReturn = 10,
        PurchaseDownpayment = 11,
        PurchaseInvoice = 12,
        PurchaseCreditMemo = 13
    }

    /// <summary>
    /// Numbers continue after the purchase documents, leaving 14 unused.
    /// </summary>
    public enum DocumentTypeBanking
    {
        IncommingPayments = 15,
        OutgoingPayments = 16,
        Presentation = 17,
        ChecksForPayment = 18
    }

    /// <summary>
    /// NotDefined is last, so its implicit value is 4, not 0.
    /// </summary>
    public enum DynamicItemDataFormatType
    {
        String,
        Number,
        Date,
        Currency,
        NotDefined
    }

    public enum DynamicItemDataOutputStyle
    {
        SqlStyle,
        RawStyle
    }
}
