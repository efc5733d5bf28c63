/*
 * Central catalogue of form type identifiers as string constants, grouped in nested structs by
 * area, plus helpers that classify a form type and map a table name to one. The document-list
 * iterators feed IsSalesDocument, IsPurchaseDocument and IsSalesOrPurchaseDocument, which compare
 * whole strings, and GetFromTable returns the same constants, so its result can go straight into
 * those checks. Several constants in different groups share one value, so a form type string alone
 * cannot tell them apart. As public const fields, their values are copied into calling assemblies
 * at compile time, so a changed value only reaches callers that are rebuilt.
 */
using System.Collections.Generic;
using System.Linq;

namespace SBO.ID
{
    /// <summary>
    /// No instance state is needed: everything is reached by type path, for example
    /// FormType.Sales.Invoice, which is the string "133".
    /// </summary>
    public struct FormType
    {
        /// <summary>
        /// Company-choice, alert and add-on management forms sit directly or nested here; no
        /// Administration constant appears in the sales or purchase document lists.
        /// </summary>
        public struct Administration
        {
            /// <summary>
            /// The three company-choice forms carry separate values, so code reacting to any of
            /// them has to compare against all three.
            /// </summary>
            public const string ChooseCompany = "820";
            public const string ChooseCompanyNew = "70";
            public const string ChooseCompanyNewPostingPeriod = "636";
            public const string AlertManagement = "202";

            /// <summary>
            /// AddOnManager sits directly under AddOns while its administration header,
            /// registration and notification forms sit one level deeper, each with its own value.
            /// </summary>
            public struct AddOns
            {
                public const string AddOnManager = "60059";

                public struct AddOnAdministration
                {
                    public const string Header = "60058";
                    public const string Registration = "60057";
                    public const string SendNotification = "10060554";
                }
            }

            /// <summary>
            /// The approval values are not consecutive (50101, 50102, 50104, 50107), so no numeric
            /// range check can stand in for naming each one.
            /// </summary>
            public struct ApprovalProcedures
            {
                public const string ApprovalStages = "50101";
                public const string ApprovalTemplates = "50102";
                public const string ApprovalStatusReport = "50104";
                public const string ApprovalDecisionReport = "50107";
            }

            public struct ExchangeRatesAndIndexes
            {
                /// <summary>
                /// Matching is by whole string, so a form type of "8661" equals
                /// SetRateForSelectionCriteria and never Header, even though it begins with "866".
                /// </summary>
                public const string Header = "866";
                public const string SetRateForSelectionCriteria = "8661";
            }

            public struct License
            {
                public const string LicenseAdministration = "60070";
                public const string AddOnIdentifierGenerator = "60021";
            }

            /// <summary>
            /// Setup nests one more level by area; its Banking, Financials and Inventory groups
            /// reuse the names of top-level groups, so the full path must be written, e.g.
            /// FormType.Administration.Setup.Inventory.Warehouses.
            /// </summary>
            public struct Setup
            {
                public struct Banking
                {
                    /// <summary>
                    /// Banks ("705") and HouseBankAccounts ("60701") belong to this Setup group,
                    /// not to the top-level FormType.Banking.
                    /// </summary>
                    public const string Banks = "705";
                    public const string HouseBankAccounts = "60701";
                    public const string CreditCards = "424";
                    public const string CreditCardPayment = "436";
                    public const string CreditCardPaymentMethods = "435";
                    public const string CreditVendors = "878";
                    public const string BankChargesAllocationCodes = "10065047";
                    public const string PaymentMethods = "505";
                }

                public struct BusinessPartner
                {
                    public const string CustomerGroups = "174";
                    public const string Countries = "941";
                }
                
                public struct Financials
                {
                    /// <summary>
                    /// Same two values as FormType.Financials.EditChartOfAccounts.SelectionCriteria
                    /// and Result; either path yields an equal string.
                    /// </summary>
                    public const string EditChartOfAccountsSelectionCriteria = "751";
                    public const string EditChartOfAccounts = "750";
                    public const string GlAccountDetermination = "10000010";
                    public const string GlAccountDeterminationControlAccounts = "60200";
                    public const string AccountSegmentation = "64";
                    public const string Currencies = "148";
                    public const string TransactionCodes = "710";
                    public const string Projects = "711";
                    public const string PeriodIndicators = "65100";
                    public const string R1099Table = "779";
                    public const string DoubtfullDebts = "8018";

                    /// <summary>
                    /// US sales-tax forms: jurisdictions have a selection-criteria form ("50")
                    /// separate from the jurisdiction form itself ("712").
                    /// </summary>
                    public struct TaxUs
                    {
                        public const string SalesTaxJuristrictionTypes = "713";
                        public const string SalesTaxJuristrictionsSelectionCriteria = "50";
                        public const string SalesTaxJuristrictions = "712";
                        public const string SalesTaxCodes = "51";
                    }
                }

                public struct General
                {
                    public const string PasswordAdministration = "12000005";
                    public const string Users = "20700";
                    public const string UserDefaults = "153";
                    public const string ChangePassword = "20701";
                    public const string SalesEmployee = "666";
                    public const string Territories = "20605";
                    public const string CommissionGroups = "664";
                    public const string PredefinedText = "60071";
                    public const string Languages = "60421";
                    public const string Freight = "890";
                }

                public struct Inventory
                {
                    public const string ItemGroups = "63";
                    public const string ShippingTypes = "899";
                    public const string Warehouses = "62";
                }
            }

            public struct SystemInitialization
            {
                public const string CompanyDetails = "136";
                public const string PostingPeriods = "1596";
                public const string PrintPreferences = "183";

                public struct Authorisations
                {
                    public const string DataOwnershipAuthorisation = "60214";
                    public const string DataOwnershipExceptions = "60215";

                    public struct AdditionalAuthorizationCreator
                    {
                        public const string Header = "60750";
                        public const string AdditionalAuthorizationformId = "60751";
                    }
                    /// <summary>
                    /// GeneralAuthorisations and AdditionalAuthorizationCreator both expose a
                    /// Header constant with different values, so the enclosing struct must be
                    /// named.
                    /// </summary>
                    public struct GeneralAuthorisations
                    {
                        public const string Header = "951";
                        public const string EncryptionTable = "989";
                    }
                }

                public struct DocumentNumbering
                {
                    public const string Header = "138";
                    public const string NameChange = "427";
                    public const string SeriesSetup = "185";
                }
                public struct DocumentSettings
                {
                    public const string Header = "228";
                }
                public struct GeneralSettings
                {
                    /// <summary>
                    /// Shares the value "138" with DocumentNumbering.Header, so a form of that type
                    /// matches either constant.
                    /// </summary>
                    public const string Header = "138";
                }

                /// <summary>
                /// Each opening-balance form is paired with a separate selection-criteria form
                /// holding a different value, for GL accounts, business partners and 1099 balances.
                /// </summary>
                public struct OpeningBalances
                {
                    public const string GlAccountsOpeningBalances = "168";
                    public const string GlAccountsOpeningBalancesSelectionCriteria = "923";

                    public const string BpOpeningBalances = "430";
                    public const string BpOpeningBalancesSelectionCriteria = "922";

                    public const string OpeningBalance1099SelectionCriteria = "3907";
                    public const string R1099OpeningBalance = "3908";
                }
            }

            public struct Utilities
            {
                /// <summary>
                /// UpdateControlReport is a single form with no criteria/result split, unlike the
                /// two nested utility groups.
                /// </summary>
                public const string UpdateControlReport = "5003";

                /// <summary>
                /// The selection-criteria and result steps of each utility are distinct form types,
                /// so both must be handled when a feature spans the whole flow.
                /// </summary>
                public struct CheckDocumentNumbering
                {
                    public const string SelectionCriteria = "520";
                    public const string Result = "530";
                }
                public struct PeriodEndClosing
                {
                    public const string SelectionCriteria = "60410";
                    public const string Result = "60414";
                    public const string Settings = "60411";
                }
            }
        }

        public struct Banking
        {
            public struct BankStatementsAndReconciliations
            {
                public struct Reconciliation
                {
                    public const string SelectionCriteria = "386";
                }
            }

            public struct Deposits
            {
                /// <summary>
                /// Each deposit kind has its own form value; the post-dated cheque and credit
                /// voucher deposits do not match the plain Deposit value.
                /// </summary>
                public const string PostDatedChequeDeposit = "612";
                public const string PostDatedCreditVoucherDeposit = "614";
                public const string Deposit = "606";
            }

            /// <summary>
            /// Banking, Purchasing and Sales each define DocumentPrinting with the same two values,
            /// 184 and 191, so the form type cannot show which group it came from.
            /// </summary>
            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }

            /// <summary>
            /// Each UdfSidePanel constant is its main form's value with a leading minus, e.g.
            /// "-170" for "170". SystemFormController.IsSystemForm parses with NumberStyles.None,
            /// which allows no sign, so it returns false for every such side-panel value.
            /// </summary>
            public struct IncommingPaymentsHeader
            {
                public const string IncommingPayments = "170";
                public const string IncommingPaymentsUdfSidePanel = "-170";
            }

            public struct OutgoingPaymentsHeader
            {
                /// <summary>
                /// This group holds six form values plus one side panel; only OutgoingPayments
                /// (426) has that counterpart, as IncommingPayments does.
                /// </summary>
                public const string PaymentsDraftsReport = "655";
                public const string ChequesForPaymentDrafts = "850";
                public const string CheckAndRestorePreviousReconciliations = "841";
                public const string CheckForPayment = "854";
                public const string OutgoingPayments = "426";
                public const string OutgoingPaymentsUdfSidePanel = "-426";
                public const string ProcessExternalBankStatement = "385";
            }

            public struct PaymentSystem
            {
                public const string PaymentWizard = "504";
            }
        }

        public struct BusinessPartners
        {
            public struct InternalReconciliations
            {
                public const string Reconciliation = "9459";
            }
            /// <summary>
            /// GetFromTable maps table "OCRD" to this value, "134", and its side panel is "-134".
            /// </summary>
            public const string BusinessPartnersMasterData = "134";
            public const string BusinessPartnersMasterDataUdfSidePanel = "-134";
            public const string Activity = "651";
            /// <summary>
            /// Campaign has no side panel and no table mapping in GetFromTable.
            /// </summary>
            public const string Campaign = "1320000022";
        }

        /// <summary>
        /// Choose-from-list forms, one per kind of object picked; Projects here ("10062") differs
        /// from the setup Projects form ("711").
        /// </summary>
        public struct ChooseFromList
        {
            public const string Udo = "9999";
            public const string Account = "10000";
            public const string BusinessPartner = "10001";
            public const string Items = "10003";
            public const string DistributionRules = "10061";
            public const string Projects = "10062";
        }

        public struct Financials
        {
            public const string ReverseTransactions = "75";
            /// <summary>
            /// ChartOfAccount and ChartOfAccountSegmentated have different headers (804, 806) but
            /// the same AccountDetails value, 805, so the details form alone cannot show which
            /// variant opened it.
            /// </summary>
            public struct ChartOfAccount
            {
                public const string Header = "804";
                public const string AccountDetails = "805";
            }
            public struct ChartOfAccountSegmentated
            {
                public const string Header = "806";
                public const string AccountDetails = "805";
            }
            public struct CostAccounting
            {
                public const string CostCentersSetup = "810";
            }
            public struct EditChartOfAccounts
            {
                public const string Result = "750";
                public const string SelectionCriteria = "751";
            }
            /// <summary>
            /// GetFromTable maps "OBTF" to JournalVoucherEntry (393), never to Header (229).
            /// </summary>
            public struct JournalVouchers
            {
                public const string Header = "229";
                public const string JournalVoucherEntry = "393";
            }
            public struct FixedAssets
            {
                public const string AssetMasterData = "1473000075";
            }
            /// <summary>
            /// JournalEntry (392) and JournalEntryUs (390) are separate values;
            /// GetFromTable("OJDT") only ever returns JournalEntry.
            /// </summary>
            public const string JournalEntry = "392";
            public const string JournalEntryUs = "390";
            public const string PostingTemplates = "800";
            public const string RecurringPostings = "670";
        }

        /// <summary>
        /// Employee master data and its sub-forms use consecutive values 60100 to 60104; TimeSheet
        /// uses a nine-digit value.
        /// </summary>
        public struct HumanResources
        {
            public const string EmployeeMasterData = "60100";
            public const string EmployeeAbsenceinformation = "60101";
            public const string EmployeeEducation = "60102";
            public const string EmployeeReviews = "60103";
            public const string EmployeePreviousEmployment = "60104";

            public const string TimeSheet = "234000044";
        }

        public struct Inventory
        {
            /// <summary>
            /// Item master data, "150", is what GetFromTable returns for "OITM"; its side panel is
            /// "-150".
            /// </summary>
            public const string ItemMasterData = "150";
            public const string ItemMasterDataUdfSidePanel = "-150";
            public const string BatchDetails = "65053";

            public struct InventoryReports
            {
                public const string LastPriceReport = "96";
            }

            public struct InventoryTransactions
            {
                public const string GoodsReceipt = "721";
                public const string GoodsIssue = "720";
                public const string StockTransferRequest = "1250000940";
                public const string StockTransfer = "940";
                /// <summary>
                /// Recurring transactions and their templates are separate forms whose values
                /// differ by one.
                /// </summary>
                public const string RecurringTransactions = "540010036";
                public const string RecurringTransactionTemplates = "540010035";
                public const string InventoryOpeningBalance = "1474000005";
                public const string CycleCountRecommendations = "1474000013";
                public const string StockReevaluation = "70001";
                public const string OpeningBalanceTrackingPosting = "907";
                public const string InventoryTracking = "840";
                /// <summary>
                /// InventoryPosting here is "902", while
                /// InventoryCountingTransactions.InventoryPosting is "1474000006"; the two share a
                /// name, not a value.
                /// </summary>
                public const string InventoryPosting = "902";

                public struct InventoryCountingTransactions
                {
                    public const string InventoryCounting = "1474000001";
                    public const string InventoryPosting = "1474000006";
                }
            }

            public struct PickAndPack
            {
                /// <summary>
                /// PickListDetails and PickListCreationWindow are both "60020";
                /// GetFromTable("OPKL") returns PickList ("85") instead.
                /// </summary>
                public const string PickListDetails = "60020";
                public const string PickAndPackManagerSelectionCriteria = "80";
                public const string PickAndPackManager = "81";
                public const string PickList = "85";
                public const string PickListCreationWindow = "60020";
                public const string PickListGenerationWizard = "1470000152";
            }

            /// <summary>
            /// Price list forms; SpecialPrices nests a further group whose values are all distinct
            /// from the price list header values.
            /// </summary>
            public struct PriceListsHeader
            {
                public const string PriceLists = "155";
                public const string PeriodAndVolumeDiscounts = "640";
                public struct SpecialPrices
                {
                    public const string SpecialPricesForBusinessPartner = "668";
                    public const string CopySpecialPricesToSelectionCriteria = "336";
                    public const string UpdateSpecialPricesGlobally = "339";
                    public const string DiscountGroups = "958";
                    public const string UpdateParentItemPricesGlobally = "65018";
                }
            }
        }

        public struct Mrp
        {
            public const string Forecasts = "65201";
            public const string MrpWizard = "65000";
        }

        /// <summary>
        /// Each value here equals one in FormType.Tools.PrintLayoutDesigner under a longer name
        /// (Editor and PrintLayoutDesignerEditor are both "60500"); only LayoutSelectionWindow has
        /// no twin there.
        /// </summary>
        public struct PrintLayoutDesigner
        {
            public const string DocumentProperties = "60401";
            public const string LayoutSelectionWindow = "60213";
            public const string Editor = "60500";
            public const string EditorFieldIndex = "60550";
            public const string EditorProperties = "60551";
        }

        /// <summary>
        /// GetFromTable returns BillOfMaterials for "OITT" and ProductionOrder for "OWOR"; the
        /// receipt and issue forms have no table mapping.
        /// </summary>
        public struct Production
        {
            public const string BillOfMaterials = "672";
            public const string ProductionOrder = "65211";
            public const string ReceiptFromProduction = "65214";
            public const string IssueForProduction = "65213";
        }

        /// <summary>
        /// Project forms plus report selection criteria; all values are nine digits and fit in an
        /// int.
        /// </summary>
        public struct ProjectManagement
        {
            public const string Project = "234000045";
            public const string BillingDocumentGenerationWizard = "256000001";
            public struct ProjectReports
            {
                public const string StageAnalysisSelectionCriteria = "234000060";
                public const string OpenIssuesSelectionCriteria = "234000053";
                public const string ResourcesSelectionCriteria = "234000058";
                public const string TimeSheetReportSelectionCriteria = "234000076";
            }
        }

        public struct Purchasing
        {
            /// <summary>
            /// Purchasing and Sales share DocumentDraft (3001, 3002), DocumentPrinting (184, 191),
            /// AddressComponent (13000000) and OpenItemsList (152) values.
            /// </summary>
            public struct DocumentDraft
            {
                public const string SelectionCriteria = "3001";
                public const string Result = "3002";
            }
            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }

            /// <summary>
            /// Purchase quotation uses a nine-digit value, unlike Sales.Quotation ("149"); its side
            /// panel follows the minus pattern, "-540000988".
            /// </summary>
            public const string Quotation = "540000988";
            public const string QuotationUdfSidePanel = "-540000988";
            /// <summary>
            /// BlanketAgreement differs by side: "1250000102" here, "1250000100" under Sales.
            /// </summary>
            public const string BlanketAgreement = "1250000102";
            public const string AddressComponent = "13000000";
            public struct PurchasingReports
            {
                public const string OpenItemsList = "152";
                public struct PurchaseAnalysis
                {
                    public const string SelectionCriteria = "870";
                }
                public struct VendorLiabilitiesAging
                {
                    public const string SelectionCriteria = "963";
                    public const string Result = "965";
                }
            }
            /// <summary>
            /// Most purchase documents pair a form value with a UdfSidePanel value;
            /// GetPurchaseDocumentFormTypesAsList lists only the form values, so a side-panel form
            /// type never counts as a purchase document.
            /// </summary>
            public const string Order = "142";
            public const string OrderUdfSidePanel = "-142";

            public const string GoodsReceiptPo = "143";
            public const string GoodsReceiptPoUdfSidePanel = "-143";

            public const string GoodsReturnRequest = "234234568";
            public const string GoodsReturnRequestUdfSidePanel = "-234234568";

            public const string GoodsReturn = "182";
            public const string GoodsReturnUdfSidePanel = "-182";

            public const string DownPaymentRequest = "65309";
            public const string DownPaymentRequestUdfSidePanel = "-65309";

            public const string DownPaymentInvoice = "65301";
            public const string DownPaymentInvoiceUdfSidePanel = "-65301";

            public const string Invoice = "141";
            public const string InvoiceUdfSidePanel = "-141";

            public const string CreditMemo = "181";
            public const string CreditMemoUdfSidePanel = "-181";

            public const string ReserveInvoice = "60092";
            public const string ReserveInvoiceUdfSidePanel = "-60092";

            /// <summary>
            /// LandedCosts is not in GetPurchaseDocumentFormTypesAsList, so
            /// IsPurchaseDocument("992") returns false; Request and DebitMemo, which have no side
            /// panel, are in the list.
            /// </summary>
            public const string LandedCosts = "992";

            public const string Request = "1470000200";

            public const string DebitMemo = "65306";
        }

        public struct Resources
        {
            public const string ResourceMasterData = "90000";
            /// <summary>
            /// ResourceCapacity and SetDailyInternalCapacities are the largest values in this type
            /// and still fit in an int, whose maximum is 2147483647; every constant without a
            /// leading minus therefore parses in SystemFormController.IsSystemForm.
            /// </summary>
            public const string ResourceCapacity = "1880000000";
            public const string SetDailyInternalCapacities = "1880000001";
        }

        public struct Sales
        {
            public const string AddressComponent = "13000000";
            public const string BlanketAgreement = "1250000100";

            public struct DocumentDraft
            {
                public const string SelectionCriteria = "3001";
                public const string Result = "3002";
            }

            public struct DocumentPrinting
            {
                public const string SelectionCriteria = "184";
                public const string Result = "191";
            }

            public const string Quotation = "149";
            public const string QuotationUdfSidePanel = "-149";
            /// <summary>
            /// Sales report forms; Backorder and CustomerReceivablesAging each split into
            /// selection-criteria and result forms with separate values.
            /// </summary>
            public struct SalesReports
            {
                public const string OpenItemsList = "152";
                public struct Backorder
                {
                    public const string SelectionCriteria = "10065065";
                    public const string Result = "10065066";
                }
                public struct CustomerReceivablesAging
                {
                    public const string SelectionCriteria = "962";
                    public const string Result = "964";
                }
                public struct SalesAnalysis
                {
                    public const string SelectionCriteria = "857";
                }
            }

            /// <summary>
            /// The constants from here to ExportInvoice feed GetSalesDocumentFormTypesAsList,
            /// except DocumentGenerationWizard, DunningWizard, LineDetailsWindow and the side
            /// panels.
            /// </summary>
            public const string Order = "139";
            public const string OrderUdfSidePanel = "-139";

            public const string Delivery = "140";
            public const string DeliveryUdfSidePanel = "-140";

            public const string ReturnRequest = "234234567";
            public const string ReturnRequestUdfSidePanel = "-234234567";

            public const string Return = "180";
            public const string ReturnUdfSidePanel = "-180";

            public const string DownPaymentRequest = "65308";
            public const string DownPaymentRequestUdfSidePanel = "-65308";

            public const string DownPaymentInvoice = "65300";
            public const string DownPaymentInvoiceUdfSidePanel = "-65300";

            /// <summary>
            /// GetFromTable("OINV") returns this value, "133", and IsSalesDocument accepts it; its
            /// side panel "-133" is rejected by IsSalesDocument and by
            /// SystemFormController.IsSystemForm.
            /// </summary>
            public const string Invoice = "133";
            public const string InvoiceUdfSidePanel = "-133";

            public const string InvoiceAndPayments = "60090";
            public const string InvoiceAndPaymentsUdfSidePanel = "-60090";

            public const string CreditMemo = "179";
            public const string CreditMemoUdfSidePanel = "-179";

            public const string ReserveInvoice = "60091";
            public const string ReserveInvoiceUdfSidePanel = "-60091";

            /// <summary>
            /// These three wizard and detail forms are not sales documents, e.g.
            /// IsSalesDocument("953") returns false.
            /// </summary>
            public const string DocumentGenerationWizard = "953";

            public const string DunningWizard = "60014";

            public const string LineDetailsWindow = "65088";

            /// <summary>
            /// InvoiceExempt through ExportInvoice have no side-panel constants but are still in
            /// the sales document list.
            /// </summary>
            public const string InvoiceExempt = "65302";

            public const string DebitMemo = "65303";

            public const string Bill = "65304";

            public const string ExemptBill = "65305";

            public const string ExportInvoice = "65307";
        }

        public struct SalesOpportunities
        {
            /// <summary>
            /// GetFromTable returns SalesOpportunity for "OOPR"; it is not a sales document for
            /// IsSalesDocument.
            /// </summary>
            public const string SalesOpportunity = "320";
            public const string SalesOpportunityUdfSidePanel = "-320";
        }

        /// <summary>
        /// All four service forms are reached from GetFromTable ("OSCL", "OINS", "OCTR", "OSLT");
        /// only ServiceCall has a side panel.
        /// </summary>
        public struct Service
        {
            public const string ServiceCall = "60110";
            public const string ServiceCallUdfSidePanel = "-60110";

            public const string CustomerEquipmentCard = "60150";

            public const string ServiceContract = "60126";

            public const string SolutionsKnowledgeBase = "60120";
        }

        public struct Tools
        {
            public struct CustomizationTools
            {
                public const string UserDefinedTablesSetup = "8003";
                public const string UserDefinedFieldManagement = "31";
                /// <summary>
                /// ObjectRegistrationWizard and UserDefinedTablesSetup are separate customization
                /// forms; none of these is mapped by GetFromTable.
                /// </summary>
                public const string ObjectRegistrationWizard = "60601";
            }

            public struct PrintLayoutDesigner
            {
                public const string PrintLayoutDesignerEditor = "60500";
                public const string PrintLayoutDesignerIndex = "60550";
                public const string PrintLayoutDesignerItemProperties = "60551";
                public const string PrintLayoutDesignerDocumentProperties = "60401";
            }

            public struct Queries
            {
                public const string QueryGenerator = "115";
            }
        }

        /// <summary>
        /// These forms are not placed in any group; they are reached directly, as
        /// FormType.MainMenu, and none of them is a sales or purchase document.
        /// </summary>
        public const string SerialNumberSetup = "21";
        public const string SerialNumberSelection = "25";
        public const string BatchNumberSelection = "42";
        public const string FreightCharges = "3007";
        public const string Translations = "60422";
        /// <summary>
        /// MessageBox is "0", which IsSystemForm still accepts because NumberStyles.None allows
        /// plain digits.
        /// </summary>
        public const string MessageBox = "0";
        public const string MainMenu = "169";
        public const string LockScreen = "821";
        public const string FormSettingsNormal = "998";
        public const string MessagesAndAlerts = "198";
        public const string PaymentMeansIn = "146";
        public const string PaymentMeansOut = "196";
        public const string Calendar = "40005";
        public const string DocumentTransferWizard = "425";
        public const string OpeningAndClosingRemarks = "60072";
        public const string ProcurementConfirmationWizard = "540010007";
        public const string ChangeLog = "285";
        public const string SapSearchLookupResults = "1210020003";
        public const string FilterTable = "60268";
        /// <summary>
        /// FilterTable and SortTable are unrelated values (60268, 996) despite the similar names.
        /// </summary>
        public const string SortTable = "996";

        /// <summary>
        /// Scans the 12 purchase values with Any, which stops at the first ordinal, case-sensitive
        /// match; a null or unknown form type yields false. Example: "142" matches Order, the fifth
        /// entry, so the result is true.
        /// </summary>
        public static bool IsPurchaseDocument(string formType)
        {
            return GetPurchaseDocumentFormTypesAsList().Any(x => x == formType);
        }

        /// <summary>
        /// Yields the 16 sales values first, then the 12 purchase values, 28 in total; Concat
        /// evaluates nothing until the caller enumerates, and each enumeration starts over. No
        /// value appears in both halves, so the sequence has no duplicates.
        /// </summary>
        public static IEnumerable<string> GetSalesAndPurchaseDocumentFormTypesAsList()
        {
            return GetSalesDocumentFormTypesAsList().Concat(GetPurchaseDocumentFormTypesAsList());
        }

        /// <summary>
        /// Iterator method: each call builds a fresh sequence that yields these constants in this
        /// order on demand, so callers cannot add to it and nothing runs until it is enumerated.
        /// Side-panel, LandedCosts and BlanketAgreement values are left out.
        /// </summary>
        public static IEnumerable<string> GetPurchaseDocumentFormTypesAsList()
        {
            yield return FormType.Purchasing.ReserveInvoice;
            yield return FormType.Purchasing.DownPaymentRequest;
            yield return FormType.Purchasing.DownPaymentInvoice;
            yield return FormType.Purchasing.Invoice;
            yield return FormType.Purchasing.Order;
            yield return FormType.Purchasing.CreditMemo;
            yield return FormType.Purchasing.GoodsReturn;
            yield return FormType.Purchasing.GoodsReceiptPo;
            yield return FormType.Purchasing.GoodsReturnRequest;
            yield return FormType.Purchasing.Quotation;
            yield return FormType.Purchasing.Request;
            yield return FormType.Purchasing.DebitMemo;
        }

        /// <summary>
        /// Sixteen sales form values yielded lazily in this order; BlanketAgreement, side panels
        /// and the wizard forms are not included.
        /// </summary>
        public static IEnumerable<string> GetSalesDocumentFormTypesAsList()
        {
            yield return FormType.Sales.ReserveInvoice;
            yield return FormType.Sales.DownPaymentInvoice;
            yield return FormType.Sales.DownPaymentRequest;
            yield return FormType.Sales.Delivery;
            yield return FormType.Sales.ReturnRequest;
            yield return FormType.Sales.Order;
            yield return FormType.Sales.Return;
            yield return FormType.Sales.CreditMemo;
            yield return FormType.Sales.Quotation;
            yield return FormType.Sales.Invoice;
            yield return FormType.Sales.InvoiceAndPayments;
            yield return FormType.Sales.InvoiceExempt;
            yield return FormType.Sales.DebitMemo;
            yield return FormType.Sales.Bill;
            yield return FormType.Sales.ExemptBill;
            yield return FormType.Sales.ExportInvoice;
        }

        /// <summary>
        /// Linear, ordinal comparison against the sales list; e.g. "133" matches Invoice, the tenth
        /// entry, while "-133" matches nothing and returns false.
        /// </summary>
        public static bool IsSalesDocument(string formType)
        {
            return GetSalesDocumentFormTypesAsList().Any(x => x == formType);
        }

        /// <summary>
        /// Checks sales first and only then purchases, so a purchase form type walks all 16 sales
        /// entries before its own list; e.g. "141" fails every sales entry and matches purchase
        /// Invoice, giving true. The two lists share no value, so at most one of the two checks can
        /// be true.
        /// </summary>
        public static bool IsSalesOrPurchaseDocument(string formType)
        {
            return IsSalesDocument(formType) || IsPurchaseDocument(formType);
        }

        /// <summary>
        /// This method match the tabel to the formtype
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static string GetFromTable(string table)
        {
            // Exact, case-sensitive switch on the table name; "opch" or " OPCH" falls to default.
            // Every returned value is one of the constants above, so the result can go straight
            // into IsSalesOrPurchaseDocument, e.g. "OPCH" gives "141", which is a purchase
            // document.
            switch (table)
            {
                //A/R Credit Memo
                case "ORIN":
                    return FormType.Sales.CreditMemo;
                //Delivery
                case "ODLN":
                    return FormType.Sales.Delivery;
                //Return Request
                case "ORRR":
                    return FormType.Sales.ReturnRequest;
                //A/R Down Payment
                case "ODPI":
                    // ODPI maps to the down payment invoice form; no case returns a
                    // DownPaymentRequest value, and ODPO does the same for purchasing.
                    return FormType.Sales.DownPaymentInvoice;
                //A/R Invoice
                case "OINV":
                    return FormType.Sales.Invoice;
                //Sales Order
                case "ORDR":
                    return FormType.Sales.Order;
                //Sales Quotation
                case "OQUT":
                    return FormType.Sales.Quotation;
                //Return
                case "ORDN":
                    return FormType.Sales.Return;
                //Incoming Payment
                case "ORCT":
                    // Payment tables map to forms that are in neither document list, so
                    // IsSalesOrPurchaseDocument returns false for "170" and "426".
                    return FormType.Banking.IncommingPaymentsHeader.IncommingPayments;
                //Outgoing Payment
                case "OVPM":
                    return FormType.Banking.OutgoingPaymentsHeader.OutgoingPayments;
                //Activity
                case "OCLG":
                    return FormType.BusinessPartners.Activity;
                //Business Partner
                case "OCRD":
                    return FormType.BusinessPartners.BusinessPartnersMasterData;
                //Journal Entry
                case "OJDT":
                    return FormType.Financials.JournalEntry;
                //Recurring Postings
                case "ORCR":
                    return FormType.Financials.RecurringPostings;
                //Journal Voucher
                case "OBTF":
                    return FormType.Financials.JournalVouchers.JournalVoucherEntry;
                //Employee
                case "OHEM":
                    return FormType.HumanResources.EmployeeMasterData;
                //Item
                case "OITM":
                    return FormType.Inventory.ItemMasterData;
                //Goods Issue
                case "OIGE":
                    return FormType.Inventory.InventoryTransactions.GoodsIssue;
                //Goods Receipt
                case "OIGN":
                    return FormType.Inventory.InventoryTransactions.GoodsReceipt;
                //Stock Transfer
                case "OWTR":
                    return FormType.Inventory.InventoryTransactions.StockTransfer;
                //Pick List
                case "OPKL":
                    return FormType.Inventory.PickAndPack.PickList;
                //Production Order
                case "OWOR":
                    return FormType.Production.ProductionOrder;
                //A/P Credit Memo
                case "ORPC":
                    return FormType.Purchasing.CreditMemo;
                //A/P Down Payment
                case "ODPO":
                    return FormType.Purchasing.DownPaymentInvoice;
                //Goods Receipt PO
                case "OPDN":
                    return FormType.Purchasing.GoodsReceiptPo;
                //Goods Return Request
                case "OPRR":
                    return FormType.Purchasing.GoodsReturnRequest;
                //Goods Return
                case "ORPD":
                    return FormType.Purchasing.GoodsReturn;
                //A/P Invoice
                case "OPCH":
                    return FormType.Purchasing.Invoice;
                //Purchase Order
                case "OPOR":
                    return FormType.Purchasing.Order;
                //Purchase Request
                case "OPRQ":
                    // OPRQ yields Purchasing.Request, which the purchase list includes, so the
                    // result counts as a purchase document.
                    return FormType.Purchasing.Request;
                //Purchase Quotation
                case "OPQT":
                    return FormType.Purchasing.Quotation;
                //Sales Opportunity
                case "OOPR":
                    return FormType.SalesOpportunities.SalesOpportunity;
                //Service Call
                case "OSCL":
                    return FormType.Service.ServiceCall;
                //Service Contract
                case "OCTR":
                    return FormType.Service.ServiceContract;
                //Solution Letter
                case "OSLT":
                    return FormType.Service.SolutionsKnowledgeBase;
                //Installed Serial Number Details
                case "OINS":
                    return FormType.Service.CustomerEquipmentCard;
                //Bill of Materials
                case "OITT":
                    return FormType.Production.BillOfMaterials;
                //Resource
                case "ORSC":
                    return FormType.Resources.ResourceMasterData;
                //Inventory Transfer Request
                case "OWTQ":
                    // OWTQ and OWTR map to separate values, StockTransferRequest and
                    // StockTransfer.
                    return FormType.Inventory.InventoryTransactions.StockTransferRequest;

                // A null table or any name not listed returns null, and form types such as
                // ReserveInvoice or DebitMemo are never returned, so callers must check for null
                // before using the result.
                default:
                    return null;
            }
        }
    }
}
