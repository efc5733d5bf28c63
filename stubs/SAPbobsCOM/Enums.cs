// Stand-in for the ERP's data API (SAPbobsCOM): the enumerations, with the numbers that the code and the database rely on.

namespace SAPbobsCOM
{
    public enum BoActivities { cn_Campaign = 0, cn_Conversation = 1, cn_Meeting = 2, cn_Note = 3, cn_Other = 4, cn_Task = 5 }
    public enum BoCardTypes { cCustomer = 0, cLid = 2, cSupplier = 1 }
    public enum BoCorInvItemStatus { ciis_ShouldBe = 1, ciis_Was = 0 }
    public enum BoDataServerTypes { dst_DB_2 = 2, dst_HANADB = 9, dst_MAXDB = 5, dst_MSSQL = 1, dst_MSSQL2005 = 4, dst_MSSQL2008 = 6, dst_MSSQL2012 = 7, dst_MSSQL2014 = 8, dst_MSSQL2016 = 10, dst_MSSQL2017 = 11, dst_MSSQL2019 = 15, dst_MSSQL2022 = 16, dst_SYBASE = 3 }
    public enum BoDocLineType { dlt_Alternative = 1, dlt_Regular = 0 }
    public enum BoDocSummaryTypes { dByDocuments = 2, dByItems = 1, dNoSummary = 0 }
    /// <summary>
    /// Unlike the real SAPbobsCOM enumeration, which also has dDocument_Service for service
    /// documents, this stub has only the item type, so only item documents can be named.
    /// </summary>
    public enum BoDocumentTypes { dDocument_Items = 0 }
    public enum BoDurations { du_Days = 0, du_Hours = 1, du_Minuts = 2 }
    public enum BoFieldTypes { db_Alpha = 0, db_Date = 3, db_Float = 4, db_Memo = 1, db_Numeric = 2 }
    public enum BoFldSubTypes { st_Address = 63, st_Image = 73, st_Link = 66, st_Measurement = 77, st_None = 0, st_Percentage = 37, st_Phone = 35, st_Price = 80, st_Quantity = 81, st_Rate = 82, st_Sum = 83, st_Time = 84 }
    public enum BoGLMethods { glm_ItemClass = 0, glm_ItemLevel = 1, glm_WH = 2 }
    public enum BoInventorySystem { bis_FIFO = 0, bis_MovingAverage = 1, bis_Standard = 2 }
    public enum BoIssueMethod { im_Backflush = 0, im_Manual = 1 }
    public enum BoManageMethod { bomm_OnEveryTransaction = 0, bomm_OnReleaseOnly = 1 }
    /// <summary>
    /// Unlike the real SAPbobsCOM enumeration, which has members such as mpt_Sum, mpt_Price,
    /// mpt_Rate and mpt_Quantity, this stub has none, so no precision type can be named by member.
    /// </summary>
    public enum BoMoneyPrecisionTypes {  }
    public enum BoMsgPriorities { pr_High = 0, pr_Low = 1, pr_Normal = 2 }
    public enum BoObjectTypes { BoBridge = 305, BoRecordset = 300, oAccountSegmentationCategories = 143, oAccountSegmentations = 142, oActivityLocations = 104, oActivityStatus = 217, oActivityTypes = 103, oAdditionalExpenses = 125, oAlternateCatNum = 73, oAttachments2 = 221, oBPPriorities = 150, oBankPages = 42, oBanks = 3, oBillOfExchangeTransactions = 182, oBudget = 77, oBudgetDistribution = 78, oBudgetScenarios = 91, oBusinessPartnerGroups = 10, oBusinessPartners = 2, oBusinessPlaces = 247, oChartOfAccounts = 1, oChecksforPayment = 57, oChooseFromList = 218, oClosingDateProcedure = 261, oCommissionGroups = 65, oContacts = 33, oContractTemplates = 170, oCorrectionInvoice = 165, oCorrectionInvoiceReversal = 166, oCorrectionPurchaseInvoice = 163, oCorrectionPurchaseInvoiceReversal = 164, oCreditCardPayments = 71, oCreditCards = 36, oCreditNotes = 14, oCreditPaymentMethods = 70, oCurrencyCodes = 37, oCustomerEquipmentCards = 176, oCustomsGroups = 56, oDeductionTaxGroups = 117, oDeductionTaxHierarchies = 116, oDeliveryNotes = 15, oDownPayments = 203, oDrafts = 112, oDunningLetters = 151, oDynamicSystemStrings = 229, oEmployeesInfo = 171, oFactoringIndicators = 138, oFormattedSearches = 219, oForms1099 = 145, oGoodsReturnRequest = 234000032, oHouseBankAccounts = 231, oIncomingPayments = 24, oIndustries = 201, oInternalMessages = 0, oInventoryCycles = 146, oInventoryGenEntry = 59, oInventoryGenExit = 60, oInventoryTransferRequest = 1250000001, oInvoices = 13, oItemGroups = 52, oItemProperties = 8, oItems = 4, oJournalEntries = 30, oJournalVouchers = 28, oKnowledgeBaseSolutions = 189, oLandedCostsCodes = 48, oLengthMeasures = 50, oLocalEra = 250, oManufacturers = 43, oMaterialRevaluation = 162, oMessages = 81, oMultiLanguageTranslations = 224, oNotaFiscalCFOP = 258, oNotaFiscalCST = 259, oNotaFiscalUsage = 260, oOrders = 17, oPackagesTypes = 205, oPaymentRunExport = 158, oPaymentTermsTypes = 40, oPaymentsDrafts = 140, oPickLists = 156, oPriceLists = 6, oProductTrees = 66, oProductionOrders = 202, oPurchaseCreditNotes = 19, oPurchaseDeliveryNotes = 20, oPurchaseDownPayments = 204, oPurchaseInvoices = 18, oPurchaseOrders = 22, oPurchaseQuotations = 540000006, oPurchaseRequest = 1470000113, oPurchaseReturns = 21, oPurchaseTaxInvoice = 281, oQueryCategories = 134, oQueue = 194, oQuotations = 23, oRelationships = 212, oReturnRequest = 234000031, oReturns = 16, oSalesForecast = 198, oSalesOpportunities = 97, oSalesPersons = 53, oSalesStages = 101, oSalesTaxAuthorities = 126, oSalesTaxAuthoritiesTypes = 127, oSalesTaxCodes = 128, oSalesTaxInvoice = 280, oServiceCalls = 191, oServiceContracts = 190, oShippingTypes = 49, oSpecialPrices = 7, oStockTaking = 9, oStockTransfer = 67, oTeams = 211, oTerritories = 200, oUserDefaultGroups = 93, oUserFields = 152, oUserKeys = 193, oUserLanguages = 223, oUserObjectsMD = 206, oUserPermissionTree = 214, oUserQueries = 160, oUserTables = 153, oUsers = 12, oVatGroups = 5, oVendorPayments = 46, oWarehouseLocations = 144, oWarehouses = 64, oWeightMeasures = 51, oWithholdingTaxCodes = 178, oWizardPaymentMethods = 147, oWorkOrders = 68 }
    public enum BoPermission { boPer_EditOnly = 0, boPer_Full = 1, boPer_None = 2, boPer_ReadOnly = 3, boPer_Selection = 4, boper_Full = 1 }
    public enum BoPlanningSystem { bop_MRP = 0, bop_None = 1 }
    public enum BoProcurementMethod { bom_Buy = 0, bom_Make = 1 }
    public enum BoProductionOrderStatusEnum { boposCancelled = 0, boposClosed = 1, boposPlanned = 2, boposReleased = 3 }
    public enum BoQueryConditions {  }
    public enum BoStatus { bost_Close = 1, bost_Delivered = 3, bost_Open = 0, bost_Paid = 2 }
    public enum BoSuppLangs { ln_Danish = 11, ln_English = 3, ln_English_Gb = 8, ln_French = 22, ln_German = 9, ln_Norwegian = 12, ln_Spanish = 23, ln_Swedish = 20 }
    public enum BoSvcCallPriorities { scp_High = 0, scp_Low = 1, scp_Medium = 2 }
    public enum BoTaxTypes { tt_No = 1, tt_UseTax = 2, tt_Yes = 0 }
    public enum BoTransactionTypeEnum { botrntComplete = 0, botrntReject = 1 }
    public enum BoUDOObjType { boud_Document = 3, boud_MasterData = 1 }
    public enum BoUPTOptions { bou_FullReadNone = 0 }
    public enum BoUTBTableType { bott_Document = 3, bott_DocumentLines = 4, bott_MasterData = 1, bott_MasterDataLines = 2, bott_NoObject = 0, bott_NoObjectAutoIncrement = 5 }
    public enum BoVatStatus { vEC = 0, vExempted = 1, vLiable = 2 }
    public enum BoWfTransOpt { wf_Commit = 0, wf_RollBack = 1 }
    public enum BoYesNoEnum { tNO = 0, tYES = 1 }
    public enum CompanyServiceDataInterfaces { csdiItemPriceParams = 0 }
    public enum DownPaymentTypeEnum { dptInvoice = 1, dptRequest = 0 }
    public enum GeneralServiceDataInterfaces { gsGeneralData = 0, gsGeneralDataParams = 1, gsInvokeParams = 2 }
    public enum ItemTypeEnum { itItems = 0, itLabor = 1, itTravel = 2 }
    public enum PrintStatusEnum { psDelivery = 2, psNo = 0, psYes = 1 }
    public enum ReportLayoutsServiceDataInterfaces { rlsdiDefaultReportParams = 0, rlsdiReportLayoutParams = 1, rlsdiReportParams = 2 }
    public enum ResourceAllocationEnum { raEndDateBackwards = 0, raOnEndDate = 1, raOnStartDate = 2, raStartDateForwards = 3 }
    public enum ResourceIssueMethodEnum { rimBackflush = 0, rimManually = 1 }
    public enum ResourceTypeEnum { rtLabor = 0, rtMachine = 1, rtOther = 2 }
    public enum ServiceTypes { ReportLayoutsService = 0 }
}
