/*
 * Names the numeric string codes that identify business object types and translates form types and
 * table names into those codes. GetFromFormType and GetFromTable each return a code, or null when
 * nothing matches. A returned code can then be classified with IsSalesDocument, IsPurchaseDocument
 * or IsSalesOrPurchaseDocument, or converted to a SAPbouiCOM.BoFormObjectEnum with
 * GetAsBoFormObjectEnum. The nested Sales and Purchase structs hold the document codes for each
 * direction, and the two Is checks test against exactly those sets. No state is kept: every member
 * is a constant or a static method.
 */
using System.Diagnostics.CodeAnalysis;

namespace SBO.ID
{
    /// <summary>
    /// The struct has no instance fields, so a value of it carries no data; it only groups
    /// constants and static helpers. Several names share one code, for example Opportunity and
    /// SalesOpportunity are both "97", so comparing a code against either name gives the same
    /// answer.
    /// </summary>
    public struct ObjectType
    {
        /// <summary>
        /// Codes are compared as exact strings throughout this struct, so "-2" matches only that
        /// text; a leading zero or a space makes a value miss every check.
        /// </summary>
        public const string OpeningBalance = "-2";
        public const string ClosingBalance = "-3";
        public const string None = "-1";
        public const string UserDefinedObject = "0";
        public const string GlAccounts = "1";
        public const string BusinessPartner = "2"; // A2 = 134
        public const string Items = "4"; // A4 = 150
        public const string SalesEmployee = "53";
        public const string TransactionTemplates = "55";
        /// <summary>
        /// GetFromFormType maps both form types in the trailing note back to this code.
        /// </summary>
        public const string JournalEntry = "30"; // oJournalEntries = 392 (Payment form) / A22 = 390 (Standard)
        public const string LoadingFactors = "62";
        public const string RecurringTransactions = "34"; // oRecurringTransactions = 670
        public const string ProductTree = "66"; // ODITProductTree = 672
        public const string CheckForPayment = "57";
        public const string PaymentTermsTypes = "40";
        public const string Deposit = "25";
        public const string PreDatedDeposit = "76";
        public const string Warehouse = "64";
        public const string ImportFile = "69";
        public const string BudgetSystem = "78";
        public const string SalesTaxCodes = "128";
        public const string RunExternalApplications = "86";
        public const string DueDates = "71";
        public const string UserDefaults = "93";
        public const string FinancePeriod = "111";
        /// <summary>
        /// Same value as Opportunity; using this name only adds a compiler warning with the given
        /// message, and the code it yields is unchanged.
        /// </summary>
        [System.Obsolete("SalesOpportunity is Obsolete use Opportunity")]
        public const string SalesOpportunity = "97";
        public const string Opportunity = "97"; // OpportunityLine = 320
        public const string ConfirmationLevel = "120";
        public const string ConfirmationTemplates = "121";
        public const string ConfirmationDocuments = "122";
        public const string Drafts = "112";

        // Inventory
        public const string GoodsIssue = "60";
        public const string GoodsReceipt = "59"; // aka OIGN
        public const string ProjectCodes = "63";
        public const string ContactWithCustAndVend = "33";
        /// <summary>
        /// Shares "33" with ContactWithCustAndVend, which is also what GetFromFormType returns for
        /// "651" and GetFromTable returns for "OCLG".
        /// </summary>
        public const string Activities = "33"; // Activity
        public const string JournalVoucher = "28"; // J/D TRANSFER = oAcctTransferFormType 393
        public const string ProfitCenter = "61";
        /// <summary>
        /// Shares "62" with LoadingFactors, so a check on one name also accepts the other.
        /// </summary>
        public const string DistributionRules = "62";

        // Inpayment/Deposit
        public const string OutgoingPayment = "46"; // PaymentFormType = 426
        /// <summary>
        /// Alias of OutgoingPayment, just as IncomingPayment below aliases Receipt; the switch
        /// methods return these codes as the literals "46" and "24".
        /// </summary>
        public const string VendorPayment = "46";
        public const string Receipt = "24";
        public const string IncomingPayment = "24";

        public const string Quotation = "23"; // oQuotationsFormType = 149
        public const string Order = "17"; // oOrderFormType = 139
        public const string DeliveryNotes = "15"; // oDeliveryFormType = 140
        /// <summary>
        /// Nine-digit codes like this one still fit in an int, so GetAsBoFormObjectEnum can convert
        /// them.
        /// </summary>
        public const string ReturnRequest = "234000031";
        public const string DeliveryNoteReturns = "16"; // oReturnsFormType = 180
        public const string Invoice = "13"; // oInvoiceFormType = 133
        public const string CreditMemo = "14"; // oCreditNoteFormType = 179
        /// <summary>
        /// Alias of CreditMemo with the same value; IsSalesDocument accepts either name's code.
        /// </summary>
        public const string InvoiceCreditMemo = "14";

        public const string PurchaseQuotation = "540000006"; // oPurchaseQuotationsFormType = 540000988
        public const string PurchaseOrder = "22"; // oPurchaseOrderFormType = 142
        public const string GoodsReceiptPo = "20"; // oPurchaseDeliveryNotesFormType = 143
        public const string GoodsReturnRequest = "234000032";
        public const string GoodsReturns = "21";
        public const string PurchaseInvoice = "18"; // oPurchaseInvoiceFormType = 141
        /// <summary>
        /// Same value as PurchaseCreditMemo; using this name only raises a compiler warning.
        /// </summary>
        [System.Obsolete("Use PurchaseCreditMemo instead (this one have wrong naming)")]
        public const string PurchaseInvoiceCreditMemo = "19";
        public const string PurchaseCreditMemo = "19"; // oPurchaseCreditNotesFormType = 181
        public const string CorrectionInvoice = "132";

        // Inventory
        public const string StockTransfers = "67";
        public const string WorkInstructions = "68";
        public const string AlertsTemplate = "80";
        public const string SpecialPricesForGroups = "85";
        public const string CustomerVendorCatalogNumber = "73";
        public const string SpecialPrices = "7";
        public const string SerialNumbersForItems = "94";
        public const string ItemBatchNumber = "106";
        public const string UserValidValues = "110";
        public const string UserDisplayCategories= "114";
        public const string AddressFormats = "113";
        public const string Indicator = "138";
        public const string CashDiscount = "133";
        public const string DeliveryTypes = "49";
        public const string VatGroup = "5";
        public const string VatIndicator = "135";
        public const string GoodsShipment = "139";
        public const string Expensesdefinition = "125";
        public const string CreditCards = "36";
        public const string CentralBankIndicator = "161"; 
        public const string BpBankAccount = "187";
        public const string DiscountCodes = "3";
        public const string PaymentBlock = "159";
        public const string AgentPerson = "177";
        public const string PeriodIndicator = "184";
        public const string HolidaysTable = "186";
        public const string Employee = "171"; // oHumanResourcesFormType  = 60100
        public const string PredefinedText = "215";
        public const string Territory = "200";

        public const string User = "12";
        public const string ProductionOrder = "202"; // oProductionFormType = 65211
        public const string BillOfExchange = "181";
        public const string BillOfExchangeTransaction = "182";
        public const string AdressFormat = "131";
        public const string AccountsegmentationCode = "143";
        public const string FileFormat = "183";
        public const string StockRevaluation = "162";
        public const string PickList = "156";
        public const string DunningTerms = "196";

        // Service
        public const string ServiceContract = "190";
        public const string ContractTemplate = "170";
        /// <summary>
        /// Same value as CustomerEquipmentCard, which GetFromFormType and GetFromTable return as
        /// the literal "176".
        /// </summary>
        [System.Obsolete("AB 06-11-2015: Use CustomerEquipmentCard instead")]
        public const string InstallBase = "176";
        public const string CustomerEquipmentCard = "176";
        public const string ServiceCall = "191";
        public const string ServiceCallSolution = "189";

        public const string ItemGroups = "52";
        public const string PackageType = "206";
        public const string SalesForecast = "198"; 
        public const string PaymentMethod = "147";
        public const string WithHoldingTax = "178";
        /// <summary>
        /// The largest codes here, such as "1470000065", are still below int.MaxValue, so the int
        /// conversion in GetAsBoFormObjectEnum does not overflow for them.
        /// </summary>
        public const string Campaign = "1320000012";
        public const string BinLocation = "10000206";
        public const string SerialNumbers = "10000045";
        public const string StockTransferRequest = "1250000001";
        public const string Resources = "290";
        public const string InventoryCounting = "1470000065";
        public const string InventoryPosting = "10000071";
        public const string BlanketAgreement = "1250000025";

        public const string ProjectManagement = "234000021";
        public const string ProjectManagementSubProject = "234000022";
        public const string Countries = "129";

        public const string BatchNumberDetails = "10000044";
        /// <summary>
        /// Same code as SerialNumbers.
        /// </summary>
        public const string SerialNumberDetails = "10000045";

        public const string ContactEmployees = "11";

        /// <summary>
        /// Translates a form type into the object type code of the object the form shows, returning
        /// null for any form type not listed, including a null argument, because a string switch
        /// sends null to default. A case written with a constant name matches that constant's
        /// string and nothing else, so case CashDiscount matches "133". Example: "65308" gives
        /// "203", which IsSalesDocument accepts.
        /// </summary>
        public static string GetFromFormType(string formType)
        {
            switch (formType)
            {
                case "179":
                    return "14";

                case "140":
                    return DeliveryNotes;

                case "234234567":
                    return ReturnRequest;

                // Returns the same code as Sales.DownPayment; no top-level constant holds it.
                case "65300":
                case "65308": // A/R Down Payment Invoice form
                    return "203";

                // CashDiscount is "133" and GoodsShipment below is "139", the numbers noted beside
                // Invoice and Order as their form types.
                case CashDiscount:
                case "60090":
                case "60091":
                    return Invoice;

                case GoodsShipment:
                    return Order;

                case "149":
                    return Quotation;

                case "180":
                    return DeliveryNoteReturns;

                // ContractTemplate contributes only its value "170" here; the result is the code
                // shared by Receipt and IncomingPayment.
                case ContractTemplate:
                    return "24";

                case "426":
                    return "46";

                case "651":
                    return "33";

                case "134":
                    return "2";

                case "392":
                case "390":
                    return JournalEntry;

                case "670":
                    return RecurringTransactions;

                case "393":
                    return JournalVoucher;

                case "60100":
                    return Employee;

                case "150":
                    return "4";

                case "720":
                case "65213":
                    return GoodsIssue;

                case "721":
                case "65214":
                    return GoodsReceipt;

                case "940":
                    return StockTransfers;

                case "1250000940":
                    return StockTransferRequest;

                case "60020":
                case "85":
                    return PickList;

                case "65211":
                    return ProductionOrder;

                case "181":
                    return "19";

                // Returns the same code as Purchase.DownPayment, so the result passes
                // IsPurchaseDocument.
                case "65301":
                case "65309": // P1/P1D.srf AP Down Payment Invoice forms
                    return "204";

                case "143":
                    return GoodsReceiptPo;

                case "234234568":
                    return GoodsReturnRequest;

                case "182":
                    return GoodsReturns;

                case "141":
                case "60092":
                    return PurchaseInvoice;

                case "540000988":
                    return PurchaseQuotation;

                case "142":
                    return PurchaseOrder;

                case "320":
                    return "97";

                case "60110":
                    return ServiceCall;

                case "60126":
                    return ServiceContract;

                case "60120":
                    return ServiceCallSolution;

                case "60150":
                    return "176";

                case "672":
                    return ProductTree;

                // "1470000113" equals Purchase.Request, the same result GetFromTable gives for
                // "OPRQ".
                case "1470000200":
                    return "1470000113";

                // These form types fold onto Invoice, and "65306" onto PurchaseInvoice, so the
                // result alone cannot tell them apart from the standard invoice forms.
                case "65304":
                case "65302":
                case "65303":
                case "65305":
                case "65307":
                    return Invoice;

                case "65306":
                    return PurchaseInvoice;

                // Callers must check for null: a null passed on to GetAsBoFormObjectEnum converts
                // to 0 instead of failing.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Translates a header table name into its object type code, with exact, case-sensitive
        /// matching, so "oinv" or "OINV " give null. OCPR, which gives ContactEmployees, is the one
        /// result this method can return that GetFromFormType never does.
        /// </summary>
        public static string GetFromTable(string table)
        {
            switch (table)
            {
                case "ORIN":
                    return "14";

                case "ODLN":
                    return DeliveryNotes;

                case "ORRR":
                    return ReturnRequest;

                // Down payment tables map to codes written as literals: "203" here and "204" for
                // ODPO, matching Sales.DownPayment and Purchase.DownPayment.
                case "ODPI":
                    return "203";

                case "OINV":
                    return Invoice;

                case "ORDR":
                    return Order;

                case "OQUT":
                    return Quotation;

                case "ORDN":
                    return DeliveryNoteReturns;

                case "ORCT":
                    return "24";

                case "OVPM":
                    return "46";

                case "OCLG":
                    return "33";

                case "OCRD":
                    return "2";

                case "OJDT":
                    return JournalEntry;

                case "ORCR":
                    return RecurringTransactions;

                case "OBTF":
                    return JournalVoucher;

                case "OHEM":
                    return Employee;

                case "OITM":
                    return "4";

                case "OIGE":
                    return GoodsIssue;

                case "OIGN":
                    return GoodsReceipt;

                case "OWTR":
                    return StockTransfers;

                case "OWTQ":
                    return StockTransferRequest;

                case "OPKL":
                    return PickList;

                case "OWOR":
                    return ProductionOrder;

                case "ORPC":
                    return "19";

                case "ODPO":
                    return "204";

                case "OPDN":
                    return GoodsReceiptPo;

                case "OPRR":
                    return GoodsReturnRequest;

                case "ORPD":
                    return GoodsReturns;

                case "OPCH":
                    return PurchaseInvoice;

                case "OPOR":
                    return PurchaseOrder;

                case "OPQT":
                    return PurchaseQuotation;

                // Yields Purchase.Request's code, so a document from this table counts as a
                // purchase document.
                case "OPRQ":
                    return "1470000113";

                case "OOPR":
                    return "97";

                case "OSCL":
                    return ServiceCall;

                case "OCTR":
                    return ServiceContract;

                case "OINS":
                    return "176";

                case "OSLT":
                    return ServiceCallSolution;

                case "OITT":
                    return ProductTree;

                case "OCPR":
                    return ContactEmployees;

                // Unknown or null table names fall through to null, the same contract as
                // GetFromFormType.
                default:
                    return null;
            }
        }

        /// <summary>
        /// True only for the nine codes in the nested Purchase struct; anything else, including
        /// null, an empty string or a sales code, gives false. Example: GetFromTable("ODPO")
        /// returns "204", which matches Purchase.DownPayment and yields true.
        /// </summary>
        public static bool IsPurchaseDocument(string objectType)
        {
            switch (objectType)
            {
                case Purchase.Quotation:
                case Purchase.Order:
                case Purchase.Returns:
                case Purchase.GoodsReceiptPo:
                case Purchase.GoodsReturnRequest:
                case Purchase.Invoice:
                case Purchase.CreditMemo:
                case Purchase.DownPayment:
                case Purchase.Request:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True for exactly the eight codes held in the nested Sales struct, written here as a
        /// literal "203" plus top-level constants with the same values. Sales.Returns "16" is
        /// matched through DeliveryNoteReturns.
        /// </summary>
        public static bool IsSalesDocument(string objectType)
        {
            switch (objectType)
            {
                case "203":
                case CreditMemo:
                case DeliveryNotes:
                case ReturnRequest:
                case Order:
                case DeliveryNoteReturns:
                case Quotation:
                case Invoice:
                return true;
            }

            return false;
        }

        /// <summary>
        /// No code appears in both sets, so at most one check can be true; the purchase check runs
        /// only when the sales check is false.
        /// </summary>
        public static bool IsSalesOrPurchaseDocument(string objectType) => (IsSalesDocument(objectType) || IsPurchaseDocument(objectType));

        /// <summary>
        /// Parses the code as a decimal int and casts it; the enum cast does not check that the
        /// number is a defined member, so any int is accepted. A non-numeric string throws
        /// FormatException, a number outside int range throws OverflowException, and null becomes
        /// 0.
        /// </summary>
        public static SAPbouiCOM.BoFormObjectEnum GetAsBoFormObjectEnum(string objectType)
        {
            return (SAPbouiCOM.BoFormObjectEnum)System.Convert.ToInt32(objectType);
        }

        /// <summary>
        /// Purchase document codes, matched one-to-one by IsPurchaseDocument. Most repeat a
        /// top-level constant (Returns equals GoodsReturns), while DownPayment and Request appear
        /// elsewhere only as literals.
        /// </summary>
        public struct Purchase {
            public const string Quotation = "540000006";
            public const string Order = "22";
            public const string Returns = "21";
            public const string GoodsReceiptPo = "20";
            public const string GoodsReturnRequest = "234000032";
            public const string Invoice = "18";
            public const string CreditMemo = "19";
            public const string DownPayment = "204";
            public const string Request = "1470000113";
        }

        /// <summary>
        /// Sales document codes, matched one-to-one by IsSalesDocument. DownPayment "203" has no
        /// top-level constant and appears as a literal in GetFromFormType, GetFromTable and
        /// IsSalesDocument.
        /// </summary>
        public struct Sales {
            public const string Quotation = "23";
            public const string Order = "17";
            public const string Returns = "16";
            public const string Delivery = "15";
            public const string ReturnRequest = "234000031";
            public const string Invoice = "13";
            public const string CreditMemo = "14";
            public const string DownPayment = "203";
        }
    }
}
