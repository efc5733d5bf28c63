/*
 * Holds string identifiers for menu entries, arranged as nested structs that mirror a menu tree,
 * plus a lookup that turns a form type string into the identifier of the menu entry for that form.
 * Every identifier is a public const string, so it is reached through its nested path, such as
 * Mainmenu.Sales.Invoice, without creating any struct instance. Const values are copied into
 * calling assemblies at compile time, so changing one here needs those callers rebuilt. Most
 * groups carry a _UID constant for the group node itself beside constants for its entries.
 * GetFromFormType reads only these constants and keeps no state, so calls need no particular
 * order.
 */
namespace SBO.ID
{
    /// <summary>
    /// Acts only as a container: it has no instance fields, so it and its nested structs serve as
    /// static namespaces for the constants and the lookup method.
    /// </summary>
    public struct Mainmenu
    {
        /// <summary>
        /// Maps a form type to a menu identifier with a switch, which compares whole strings
        /// exactly and case-sensitively; nothing is trimmed or parsed, so " 133" or "0133" matches
        /// no case. Several form types can share one result: "133", "60090" and "60091" all return
        /// Sales.Invoice, which is "2053". The result is always one of the constants below, except
        /// for one pass-through case and the null fallback.
        /// </summary>
        public static string GetFromFormType(string formType)
        {
            switch (formType)
            {
                // Credit Memo
                case "179":
                    // Sales and purchasing each have their own CreditMemo constant: form type
                    // "179" gets Sales.CreditMemo ("2055"), while "181" further down gets
                    // Purchasing.CreditMemo ("2309"), so a new case must name the right group
                    // path.
                    return Mainmenu.Sales.CreditMemo;

                // Delivery
                case "140":
                    return Mainmenu.Sales.Delivery;

                // Down Payment Invoice
                case "65300":
                // Either label returns Sales.DownPaymentInvoice, "2071"; the purchasing pair
                // "65301" and "65309" returns a different constant, "2317".
                case "65308":
                    return Mainmenu.Sales.DownPaymentInvoice;

                // Invoice
                case "133":
                case "60090":
                case "60091":
                    return Mainmenu.Sales.Invoice;

                // Sales Order
                case "139":
                    return Mainmenu.Sales.Order;

                // Sales Quotation
                case "149":
                    return Mainmenu.Sales.Quotation;

                // Return
                case "180":
                    return Mainmenu.Sales.Return;

                // Incoming Payment
                case "170":
                    // Returns the entry inside the group, "2817", and not the group's _UID,
                    // "2816", so callers get the item for the payment form itself.
                    return Mainmenu.Banking.IncommingPaymentsHeader.IncommingPayments;

                // Outgoing Payment
                case "426":
                    // Likewise returns OutgoingPayments, "2818", not the group's _UID, "43538".
                    return Mainmenu.Banking.OutgoingPaymentsHeader.OutgoingPayments;

                // Activity
                case "651":
                    return Mainmenu.BusinessPartners.Activity;

                // Business Partner Masterdata
                case "134":
                    return Mainmenu.BusinessPartners.BusinessPartnerMasterdata;

                // Journal Entry
                case "392":
                // Both labels are equal alternatives; either returns Financials.JournalEntry,
                // "1540", not any constant from Administration.
                case "390":
                    return Mainmenu.Financials.JournalEntry;

                // Employee
                case "60100":
                    return Mainmenu.HumanResources.EmployeeMasterData;

                // Item Master data
                case "150":
                    return Mainmenu.Inventory.ItemMasterData;

                // Goods Issue
                case "720":
                    return Mainmenu.Inventory.InventoryTransactions.GoodsIssue;

                // Goods Receipt
                case "721":
                    return Mainmenu.Inventory.InventoryTransactions.GoodsReceipt;

                // Inventory Transfer
                case "940":
                    return Mainmenu.Inventory.InventoryTransactions.InventoryTransfer;

                // Pick List
                case "60020":
                // Label order inside a group of cases has no effect; "60020" and "85" both resolve
                // to Inventory.PickAndPack.PickList, "16642".
                case "85":
                    return Mainmenu.Inventory.PickAndPack.PickList;

                // Production Order
                case "65211":
                    return Mainmenu.Production.ProductionOrder;

                // Purchase Credit Memo
                case "181":
                    return Mainmenu.Purchasing.CreditMemo;

                // Purchase Down Payment Invoice
                case "65301":
                case "65309":
                    return Mainmenu.Purchasing.DownPaymentInvoice;

                // GoodsReceiptPO
                case "143":
                    return Mainmenu.Purchasing.GoodsReceiptPo;

                // Goods Return
                case "182":
                    return Mainmenu.Purchasing.GoodsReturn;

                // Purchase Invoice
                case "141":
                case "60092":
                    return Mainmenu.Purchasing.Invoice;

                // Purchase Quotation
                case "540000988":
                    // Compared as a string like every other label, so its length does not matter.
                    return Mainmenu.Purchasing.Quotation;

                // Purchase Order
                case "142":
                    return Mainmenu.Purchasing.Order;

                // Sales Opportunity
                case "320":
                    return Mainmenu.SalesOpportunities.SalesOpportunity;

                // Service Call
                case "60110":
                    return Mainmenu.Service.ServiceCall;

                // Service Contract
                case "60126":
                    return Mainmenu.Service.ServiceContract;

                // Solution Knowledge Base
                case "60120":
                    return Mainmenu.Service.KnowledgeBase;

                // Customer Equipment Card
                case "60150":
                    return Mainmenu.Service.CustomerEquipmentCard;

                // BOM
                case "672":
                    // Listed after the service cases although it returns a production constant; a
                    // case's position has no effect on matching, and C# rejects a duplicate case
                    // label at compile time, so each form type can appear in only one case.
                    return Mainmenu.Production.BillOfMaterials;

                // The only case whose result is not a constant from the nested structs: the same
                // literal that was passed in is returned unchanged.
                case "BOY_SBO_FORMSPY":
                    return "BOY_SBO_FORMSPY";
            }

            // Reached by any form type that has no case, and by null, since a null string matches
            // no label; the method never throws for bad input, so callers must test the result for
            // null.
            return null;
        }

        /// <summary>
        /// Its own constants sit beside nested groups, and each nested group has a _UID that
        /// differs from the parent's, e.g. Administration is "3328" while Administration.AddOns is
        /// "43523".
        /// </summary>
        public struct Administration
        {
            public const string _UID = "3328";
            public const string ExchangeRatesAndIndexes = "3333";
            public const string WebClient = "43575";
            public const string AlertManagement = "3338";

            public struct AddOns
            {
                public const string _UID = "43523";
                public const string AddonManager = "8201";
                public const string AddonAdministration = "8202";
            }

            public struct Setup
            {
                public const string _UID = "43525";

                /// <summary>
                /// Shares the simple name Financials with the top-level Mainmenu.Financials; they
                /// are separate types with different values, so code must use the full path to pick
                /// the right one.
                /// </summary>
                public struct Financials
                {
                    public const string _UID = "43526";
                    public const string EditChartOfAccount = "4116";
                    public const string GlAccountDetermination = "8199";
                    public const string Currencies = "8450";
                    public const string Indexes = "8451";
                    public const string TransactionCodes = "8455";
                    public const string Projects = "8457";
                    public const string PeriodIndicators = "8210";
                    public const string DoubtFullDebts = "8464";

                    /// <summary>
                    /// Shares the simple name Tax with Financials.FinancialReports.Accounting.Tax;
                    /// the two hold different values, "15616" here versus "43532" there for _UID.
                    /// </summary>
                    public struct Tax
                    {
                        public const string _UID = "15616";
                        public const string TaxGroups = "8458";
                        public const string WithholdingTax = "8463" ;
                        public const string TaxDeclartionBoxes = "8466";
                    }
                }

                /// <summary>
                /// Declares only Warehouses and no _UID, unlike its sibling Setup.Financials.
                /// </summary>
                public struct Inventory
                {
                    public const string Warehouses = "11523";
                }
            }

            /// <summary>
            /// The _UID "8192" differs from every entry in this group, whose values run from "8193"
            /// to "8197" plus PostingPeriods "1596".
            /// </summary>
            public struct SystemInitialization
            {
                public const string _UID = "8192";
                public const string CompanyDetails = "8193";
                public const string GeneralSettings = "8194";
                public const string DocumentNumbering = "8195";
                public const string DocumentSettings = "8196";
                public const string PrintPreferences = "8197";
                public const string PostingPeriods = "1596";

                public struct Authorization
                {
                    public const string _UID = "43521";
                    public const string GeneralAuthorizations = "3332";
                    public const string AdditionalAuthorizationsCreator = "3342";
                    public const string DataOwnershipAuthorizations = "3340";
                    public const string DataOwnershipExceptions = "3341";
                }

                public struct OpeningBalances
                {
                    public const string _UID = "43522";
                    public const string GlAccountOpeningBalance = "8200";
                    public const string BusinessPartnerOpeningBalance = "2564";
                }
            }

            public struct Utilities
            {
                public const string _UID = "8704";
                public const string PeriodEndClosing = "8705";
            }
        }

        public struct Banking
        {
            public const string _UID = "43537";

            /// <summary>
            /// ObsoleteAttribute with only a message makes any use compile with a warning rather
            /// than an error. Its _UID equals the one in BankStatementsAndReconciliations, but its
            /// Reconciliation is "11010" where the replacement has "9457", so moving a caller to
            /// the replacement changes the value that caller sends.
            /// </summary>
            [System.Obsolete("XYZ20190330 - Use 'BankStatementsAndReconciliations' instead (Wrong Spelling and MenuUids are wrong so test functionality after moving)")]
            public struct BankStatementsAmdReconciliations
            {
                public const string _UID = "11008";
                public const string Reconciliation = "11010";
            }

            public struct BankStatementsAndReconciliations
            {
                public const string _UID = "11008"; // _UID for the Group.

                public const string Reconciliation = "9457";
                public const string ProcessExternalBankStatement = "11009";
            }

            /// <summary>
            /// Both report groups in banking keep the same layout: a group _UID plus one entry
            /// each.
            /// </summary>
            public struct BankingReports
            {
                public const string _UID = "51197";
                public const string PaymentDraftsReport = "2831";
            }

            /// <summary>
            /// GetFromFormType uses IncommingPayments from this group for form type "170", so these
            /// member names are part of that method's code.
            /// </summary>
            public struct IncommingPaymentsHeader
            {
                public const string _UID = "2816"; // This UID is for the IncommingPayment Grouping, NOT the IncommingPayment.
                public const string IncommingPayments = "2817";
            }

            /// <summary>
            /// Referenced by GetFromFormType for form type "426"; the group _UID and entry differ,
            /// as for incoming payments.
            /// </summary>
            public struct OutgoingPaymentsHeader
            {
                public const string _UID = "43538"; // This UID is for the OutgoingPayment Grouping, NOT the OutgoingPayment.
                public const string OutgoingPayments = "2818";
            }
        }

        /// <summary>
        /// Activity ("2563") and BusinessPartnerMasterdata ("2561") are both lookup results, for
        /// form types "651" and "134".
        /// </summary>
        public struct BusinessPartners
        {
            public const string _UID = "43535";
            public const string BusinessPartnerMasterdata = "2561";
            public const string Activity = "2563";

            public struct BusinessPartnerReports
            {
                public const string _UID = "43536";
                public const string MyActivities = "10771";
                public const string ActivitiesOverview = "2565";
                public const string InactiveCustomers = "14338";
                public const string DunningHistoryReport = "2068";
                public const string CustomerCreditLimitDeviation = "45089";

                /// <summary>
                /// Not the same as Financials.FinancialReports.Accounting.Aging: the values here
                /// are "4112" and "4113", there "4098" and "4099", so the two similarly named
                /// groups are not interchangeable.
                /// </summary>
                public struct Ageing
                {
                    public const string _UID = "43548";
                    public const string CustomerReceivablesAging = "4112";
                    public const string VendorLiabilitiesAging = "4113";
                }
            }
        }

        /// <summary>
        /// JournalEntry ("1540") is the lookup result for journal entry form types.
        /// EditChartOfAccounts here is "1538", while
        /// Administration.Setup.Financials.EditChartOfAccount is "4116", so the plural and singular
        /// names give different entries.
        /// </summary>
        public struct Financials
        {
            public const string _UID = "1536";
            public const string JournalEntry = "1540";
            public const string ChartOfAccount = "1537";
            public const string JournalVouchers = "1541";
            public const string JournalVoucherReport = "8501";
            public const string EditChartOfAccounts = "1538";
            public const string FinancialReportTemplates = "1551";
            public const string ExchangeRateDifferences = "1545";

            /// <summary>
            /// Declares a single entry and no _UID.
            /// </summary>
            public struct CostAccounting
            {
                public const string CostCenters = "1793";
            }

            public struct FinancialReports
            {
                public const string _UID = "43531";

                public struct Accounting
                {
                    public const string _UID = "13056";
                    public const string GlAccountsAndBusinessPartners = "13057";
                    public const string GeneralLedger = "13058";
                    public const string TransactionJournalReport = "1544";
                    public const string TransactionReportByProjects = "13064";
                    public const string DocumentJournal = "13065";

                    public struct Aging
                    {
                        public const string _UID = "4096";
                        public const string CustomersReceivablesAging = "4098";
                        public const string VendorLiabilityAging = "4099";
                    }

                    public struct Tax
                    {
                        public const string _UID = "43532";
                        public const string TaxReport = "13068";
                        public const string EuSalesReport = "13069";
                        public const string WithholdingTaxReport = "13074";
                        public const string TaxReconciliationReport = "13084";
                        public const string TaxDeclarationBoxReport = "13081";
                    }
                }

                /// <summary>
                /// BudgetRapport is "4608", outside the "10241"-"10243" run of its siblings and the
                /// group's own "10240".
                /// </summary>
                public struct BudgetSetup
                {
                    public const string _UID = "10240";
                    public const string BudgetRapport = "4608";
                    public const string BalanceSheetBudgetRapport = "10241";
                    public const string TrailBalanceBudgetRapport = "10242";
                    public const string ProfitAndLossStatementBudgetReport = "10243";
                }

                public struct Comparison
                {
                    public const string _UID = "1648";
                    public const string BalanceSheetComparison = "1649";
                    public const string TrialBalanceComparison = "1650";
                    public const string ProfitAndLossStatementComparison = "1651";
                }

                public struct Financial
                {
                    public const string _UID = "9728";
                    public const string BalanceSheet = "9729";
                    public const string TrialBalance = "9730";
                    public const string ProfitAndLossStatement = "9731";
                    public const string CashFlow = "4101";
                    public const string StatementOfCashFlows = "9733";
                }
            }

            /// <summary>
            /// Its Reconciliation, "9461", differs from
            /// Banking.BankStatementsAndReconciliations.Reconciliation, "9457"; both members share
            /// a name, so the enclosing struct decides which value is used.
            /// </summary>
            public struct InternalReconciliations
            {
                public const string _UID = "9460"; // _UID of the 'Internal Reconciliations' group in the 'financial account menu'
                public const string Reconciliation = "9461";
            }
        }

        public struct HumanResources
        {
            public const string _UID = "43544";
            public const string EmployeeMasterData = "3590";

            public struct HumanResourcesReports
            {
                public const string _UID = "16128";
                public const string EmployeeList = "7694";
                public const string AbsenceReport = "7696";
                public const string PhoneBook = "7695";
            }
        }

        /// <summary>
        /// ItemMasterData ("3073") is the lookup result for form type "150"; the
        /// InventoryTransactions and PickAndPack entries below are also lookup results.
        /// </summary>
        public struct Inventory
        {
            public const string _UID = "3072";
            public const string ItemMasterData = "3073";

            public struct BinLocations
            {
                public const string _UID = "49153";
                public const string BinLocationMasterData = "1611";
            }

            public struct InventoryManagement
            {
                public const string _UID = "15872";

                public struct ItemSerialNumbers
                {
                    public const string _UID = "12032";
                    public const string SerialNumberManagement = "12033";
                    public const string SerialNumberDetails = "12034";
                }
            }

            public struct InventoryReports
            {
                public const string _UID = "1760";
                public const string LastPriceReport = "1713";
                public const string InventoryStatus = "1763";
                public const string InventoryAuditReport = "1549";
                public const string PriceReport = "1690";
                public const string InventoryInWarehouseReport = "1764";
                public const string ItemsList = "1761";
                public const string InactiveItems = "1715";
                public const string InventoryPostingList = "1762";
            }

            /// <summary>
            /// GoodsReceipt ("3078"), GoodsIssue ("3079") and InventoryTransfer ("3080") are
            /// returned for form types "721", "720" and "940".
            /// </summary>
            public struct InventoryTransactions
            {
                public const string _UID = "43540";
                public const string GoodsReceipt = "3078";
                public const string GoodsIssue = "3079";
                public const string InventoryTransfer = "3080";
                public const string InventoryTransferRequest = "3088";

                public struct InventoryCountingTransaction
                {
                    public const string _UID = "43569";
                    public const string InventoryCounting = "3082";
                    public const string InventoryPosting = "3083";
                }
            }

            /// <summary>
            /// Has no _UID; PickList ("16642") is what the pick list form types resolve to.
            /// </summary>
            public struct PickAndPack
            {
                public const string PickAndPackManager = "16641";
                public const string PickList = "16642";
            }

            public struct PriceListsHeader
            {
                public const string _UID = "43541";
                public const string PriceLists = "3076";

                public struct SpecialPrices
                {
                    public const string _UID = "11776";
                    public const string SpecialPricesForBusinessPartners = "11777";
                    public const string DiscountGroups = "11780";
                }
            }
        }

        public struct Mrp
        {
            public const string _UID = "43543";
            public const string Forecasts = "4360";
            public const string MrpWizard = "4361";
            public const string OrderRecommendationReport = "4368";
        }

        /// <summary>
        /// The _UID is declared last here; the order of const declarations has no effect on their
        /// values or on the lookup. ProductionOrder and BillOfMaterials are both lookup results.
        /// </summary>
        public struct Production
        {
            public const string ProductionOrder = "4369";
            public const string BillOfMaterials = "4353";
            public const string IssueForProduction = "4371";
            public const string ReceiptForProduction = "4370";
            public const string _UID = "4352";
        }

        public struct ProjectManagement
        {
            public const string _UID = "48896";
            public const string Project = "48897";
        }

        /// <summary>
        /// Several names repeat those in Sales (Quotation, Order, Invoice, CreditMemo,
        /// DownPaymentInvoice) with different values; GetFromFormType picks the purchasing ones for
        /// form types such as "142", "141" and "540000988".
        /// </summary>
        public struct Purchasing
        {
            public const string _UID = "2304";
            public const string Quotation = "39698";
            public const string Request = "39724";
            public const string Order = "2305";
            public const string GoodsReceiptPo = "2306";
            public const string GoodsReturnRequest = "2474";
            public const string GoodsReturn = "2307";
            public const string DownPaymentRequest = "2330";
            public const string DownPaymentInvoice = "2317";
            public const string Invoice = "2308";
            public const string CreditMemo = "2309";
            public const string ReserveInvoice = "2314";
            public const string LandedCosts = "2310";
            public const string DocumentDraft = "2313";
            public const string DocumentPrinting = "2312";
            public const string BlanketAgreement = "39722";
            public const string ProcurementConfirmationWizard = "39697";

            public struct PurchasingReports
            {
                public const string _UID = "43534";
                public const string PurchaseAnalysis = "12802";
                public const string OpenItemsList = "1547";
                public const string PurchaseRequestReport = "39728";
            }
        }

        /// <summary>
        /// Declares only a group identifier, with no entries under it.
        /// </summary>
        public struct Reports
        {
            public const string _UID = "43545";
        }

        public struct Resources
        {
            public const string _UID = "13312";
            public const string ResourceMasterData = "4372";
            public const string ResourceCapacity = "4373";
            public const string SetDailyInternalCapacities = "4384";
        }

        /// <summary>
        /// Invoice ("2053") and InvoiceAndPayment ("2054") are separate entries; the invoice form
        /// types return only Invoice.
        /// </summary>
        public struct Sales
        {
            public const string _UID = "2048";
            public const string DocumentPrinting = "2058";
            public const string Quotation = "2049";
            public const string Invoice = "2053";
            public const string InvoiceAndPayment = "2054";
            public const string Order = "2050";
            public const string Delivery = "2051";
            public const string ReturnRequest = "2218";
            public const string CreditMemo = "2055";
            public const string Return = "2052";
            public const string DownPaymentRequest = "2079";
            public const string DownPaymentInvoice = "2071";
            public const string DunningWizard = "2063";
            public const string BlanketAgreement = "2705";
            public const string ReserveInvoice = "2056";
            public const string DocumentGenerationWizard = "2059";

            public struct SalesReports
            {
                public const string _UID = "12800";
                public const string SalesAnalysis = "12801";
                public const string BackOrder = "1562";
                public const string OpenItemsList = "4097";
                public const string DocumentDraftsReport = "2061";
            }
        }

        /// <summary>
        /// SalesOpportunity ("2566") is the lookup result for form type "320".
        /// </summary>
        public struct SalesOpportunities
        {
            public const string _UID = "2560";
            public const string SalesOpportunity = "2566";

            public struct SalesOpportunitiesreports
            {
                public const string _UID = "43533";
                public const string OpportunitiesForecastReport = "2578";
                public const string OpportunitiesForecastOverTimeReport = "2580";
                public const string OpportunitiesStatisticsReport = "2579";
                public const string OpportunitiesReport = "2577";
                public const string StageAnalysis = "2568";
                public const string InformationSourceDistributionOverTimeReport = "2574";
                public const string WonOpportunitiesReport = "2569";
                public const string LostOpportunitiesReport = "2573";
                public const string MyOpenOpportunitiesReport = "2575";
                public const string MyClosedOpportunitiesReport = "2576";
                public const string OpportunitiesPipeline = "2570";
            }
        }

        /// <summary>
        /// The _UID sits among the entries here; KnowledgeBase, ServiceContract, ServiceCall and
        /// CustomerEquipmentCard are all lookup results, for form types "60120", "60126", "60110"
        /// and "60150".
        /// </summary>
        public struct Service
        {
            public const string KnowledgeBase = "3589";
            public const string ServiceContract = "3585";
            public const string _UID = "3584";
            public const string ServiceCall = "3587";
            public const string CustomerEquipmentCard = "3591";

            /// <summary>
            /// Has no _UID, so there is no group identifier for these report entries.
            /// </summary>
            public struct ServiceReports
            {
                public const string ServiceCalls = "7684";
                public const string ServiceContracts = "7682";
                public const string ResponseTimeByAssignedTo = "7699";
                public const string ServiceMonitor = "7691";
                public const string MyServiceCalls = "7689";
                public const string MyOpenServiceCalls = "7688";
                public const string MyOverdueServiceCalls = "7690";
            }
        }
    }
}
