// Stand-in for the ERP's data API (SAPbobsCOM): business objects, user tables and services, read from and written to the tables of the SQLite company database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace SAPbobsCOM
{
    public interface AddressExtension
    {
        string BillToAddressType { get; set; }
        string BillToBlock { get; set; }
        string BillToBuilding { get; set; }
        string BillToCity { get; set; }
        string BillToCountry { get; set; }
        string BillToCounty { get; set; }
        string BillToState { get; set; }
        string BillToStreet { get; set; }
        string BillToStreetNo { get; set; }
        string BillToZipCode { get; set; }
        string ShipToAddressType { get; set; }
        string ShipToBlock { get; set; }
        string ShipToBuilding { get; set; }
        string ShipToCity { get; set; }
        string ShipToCountry { get; set; }
        string ShipToCounty { get; set; }
        string ShipToState { get; set; }
        string ShipToStreet { get; set; }
        string ShipToStreetNo { get; set; }
        string ShipToZipCode { get; set; }
    }

    public interface IBPAddresses
    {
        void Add();
        UserFields UserFields { get; }
    }

    public interface BPAddresses : IBPAddresses { }

    public interface IBusinessPartners
    {
        int Add();
        BPAddresses Addresses { get; }
        string BillToState { get; }
        DataBrowser Browser { get; }
        string CardCode { get; }
        string CardName { get; }
        BoCardTypes CardType { get; }
        ContactEmployees ContactEmployees { get; }
        string Country { get; }
        bool GetByKey(string key);
        Properties_IndexedProperty Properties { get; }
        int Remove();
        int Update();
        UserFields UserFields { get; }
    }

    public interface BusinessPartners : IBusinessPartners { }

    public interface IContactEmployees
    {
        void Add();
        UserFields UserFields { get; }
    }

    public interface ContactEmployees : IContactEmployees { }

    public interface DataBrowser
    {
        Recordset Recordset { get; set; }
    }

    public interface DefaultReportParams
    {
        string CardCode { get; set; }
        string LayoutCode { get; set; }
        string ReportCode { get; set; }
        int UserID { get; set; }
    }

    public interface Document_Lines
    {
        string AccountCode { get; set; }
        DateTime ActualDeliveryDate { get; set; }
        void Add();
        string Address { get; set; }
        BoYesNoEnum BackOrder { get; set; }
        string BarCode { get; set; }
        int BaseEntry { get; set; }
        int BaseLine { get; set; }
        int BaseType { get; set; }
        string CFOPCode { get; set; }
        string ChangeAssemlyBoMWarehouse { get; set; }
        string COGSAccountCode { get; set; }
        string COGSCostingCode { get; set; }
        double CommisionPercent { get; set; }
        BoYesNoEnum ConsumerSalesForecast { get; set; }
        BoCorInvItemStatus CorrectionInvoiceItem { get; set; }
        double CorrInvAmountToDiffAcct { get; set; }
        double CorrInvAmountToStock { get; set; }
        string CostingCode { get; set; }
        string CostingCode2 { get; set; }
        string CostingCode3 { get; set; }
        string CostingCode4 { get; set; }
        string CostingCode5 { get; set; }
        string CountryOrg { get; set; }
        string CSTCode { get; set; }
        string Currency { get; set; }
        BoYesNoEnum DeferredTax { get; set; }
        double DiscountPercent { get; set; }
        BoYesNoEnum DistributeExpense { get; set; }
        double ExciseAmount { get; set; }
        string ExLineNo { get; set; }
        double Factor1 { get; set; }
        double Factor2 { get; set; }
        double Factor3 { get; set; }
        double Factor4 { get; set; }
        string FreeText { get; set; }
        int GrossBase { get; set; }
        double GrossBuyPrice { get; set; }
        double GrossProfitTotalBasePrice { get; set; }
        double Height1 { get; set; }
        double Height2 { get; set; }
        int Height2Unit { get; set; }
        int Hight1Unit { get; set; }
        string ItemCode { get; set; }
        string ItemDescription { get; set; }
        string ItemDetails { get; set; }
        double Lengh1 { get; set; }
        int Lengh1Unit { get; set; }
        double Lengh2 { get; set; }
        int Lengh2Unit { get; set; }
        BoStatus LineStatus { get; set; }
        double LineTotal { get; set; }
        BoDocLineType LineType { get; set; }
        int LocationCode { get; set; }
        string MeasureUnit { get; set; }
        double Price { get; set; }
        double PriceAfterVAT { get; set; }
        string ProjectCode { get; set; }
        double Quantity { get; set; }
        double Rate { get; set; }
        double RowTotalFC { get; set; }
        int SalesPersonCode { get; set; }
        string SerialNum { get; set; }
        DateTime ShipDate { get; set; }
        int ShippingMethod { get; set; }
        string ShipToCode { get; set; }
        string SupplierCatNum { get; set; }
        string SWW { get; set; }
        string TaxCode { get; set; }
        BoYesNoEnum TaxLiable { get; set; }
        BoYesNoEnum TaxOnly { get; set; }
        double TaxPercentagePerRow { get; set; }
        BoTaxTypes TaxType { get; set; }
        BoTransactionTypeEnum TransactionType { get; set; }
        double UnitPrice { get; set; }
        double UnitsOfMeasurment { get; set; }
        string Usage { get; set; }
        BoYesNoEnum UseBaseUnits { get; set; }
        UserFields UserFields { get; }
        string VatGroup { get; set; }
        string VendorNum { get; set; }
        double Volume { get; set; }
        int VolumeUnit { get; set; }
        string WarehouseCode { get; set; }
        double Weight1 { get; set; }
        int Weight1Unit { get; set; }
        double Weight2 { get; set; }
        int Weight2Unit { get; set; }
        double Width1 { get; set; }
        int Width1Unit { get; set; }
        double Width2 { get; set; }
        int Width2Unit { get; set; }
        BoYesNoEnum WTLiable { get; set; }
    }

    public interface Document_SpecialLines
    {
        void Add();
    }

    public interface IDocuments
    {
        int Add();
        string Address { get; set; }
        string Address2 { get; set; }
        AddressExtension AddressExtension { get; }
        string AgentCode { get; set; }
        BoYesNoEnum ApplyTaxOnFirstInstallment { get; set; }
        BoYesNoEnum ArchiveNonremovableSalesQuotation { get; set; }
        BoYesNoEnum BlockDunning { get; set; }
        string Box1099 { get; set; }
        string BPChannelCode { get; set; }
        int BPChannelContact { get; set; }
        int BPL_IDAssignedToInvoice { get; set; }
        int Cancel();
        DateTime CancelDate { get; set; }
        string CardCode { get; set; }
        string CardName { get; set; }
        string CentralBankIndicator { get; set; }
        int Close();
        DateTime ClosingDate { get; set; }
        string ClosingRemarks { get; set; }
        string Comments { get; set; }
        BoYesNoEnum Confirmed { get; set; }
        int ContactPersonCode { get; set; }
        string ControlAccount { get; set; }
        BoYesNoEnum DeferredTax { get; set; }
        double DiscountPercent { get; set; }
        string DocCurrency { get; set; }
        DateTime DocDate { get; set; }
        DateTime DocDueDate { get; set; }
        int DocNum { get; set; }
        string DocObjectCodeEx { get; set; }
        double DocRate { get; set; }
        DateTime DocTime { get; set; }
        double DocTotal { get; set; }
        double DocTotalFc { get; set; }
        BoDocumentTypes DocType { get; set; }
        int DocumentsOwner { get; set; }
        double DownPaymentAmount { get; set; }
        double DownPaymentAmountFC { get; set; }
        double DownPaymentAmountSC { get; set; }
        double DownPaymentPercentage { get; set; }
        DownPaymentTypeEnum DownPaymentType { get; set; }
        DateTime ExemptionValidityDateFrom { get; set; }
        DateTime ExemptionValidityDateTo { get; set; }
        DocumentsAdditionalExpenses Expenses { get; }
        string ExternalCorrectedDocNum { get; set; }
        int ExtraDays { get; set; }
        int ExtraMonth { get; set; }
        string FederalTaxID { get; set; }
        int FolioNumber { get; set; }
        string FolioPrefixString { get; set; }
        int Form1099 { get; set; }
        bool GetByKey(int key);
        int GTSChecker { get; set; }
        int GTSPayee { get; set; }
        BoYesNoEnum HandWritten { get; set; }
        int ImportFileNum { get; set; }
        string Indicator { get; set; }
        BoYesNoEnum InsuranceOperation347 { get; set; }
        BoYesNoEnum IsPayToBank { get; set; }
        string JournalMemo { get; set; }
        int LanguageCode { get; set; }
        Document_Lines Lines { get; }
        string ManualNumber { get; set; }
        BoYesNoEnum MaximumCashDiscount { get; set; }
        string NumAtCard { get; set; }
        int NumberOfInstallments { get; set; }
        string OpeningRemarks { get; set; }
        BoYesNoEnum PartialSupply { get; set; }
        BoYesNoEnum PaymentBlock { get; set; }
        int PaymentBlockEntry { get; set; }
        int PaymentGroupCode { get; set; }
        string PaymentMethod { get; set; }
        string PaymentReference { get; set; }
        string PayToBankAccountNo { get; set; }
        string PayToBankBranch { get; set; }
        string PayToBankCode { get; set; }
        string PayToBankCountry { get; set; }
        string PayToCode { get; set; }
        BoYesNoEnum Pick { get; set; }
        string PickRemark { get; set; }
        PrintStatusEnum Printed { get; set; }
        string Project { get; set; }
        string Reference1 { get; set; }
        string Reference2 { get; set; }
        int Remove();
        DateTime RequriedDate { get; set; }
        BoYesNoEnum ReserveInvoice { get; set; }
        BoYesNoEnum RevisionPo { get; set; }
        BoYesNoEnum Rounding { get; set; }
        double RoundingDiffAmount { get; set; }
        int SalesPersonCode { get; set; }
        int SequenceCode { get; set; }
        string SequenceModel { get; set; }
        int SequenceSerial { get; set; }
        int Series { get; set; }
        string SeriesString { get; set; }
        double ServiceGrossProfitPercent { get; set; }
        string ShipToCode { get; set; }
        BoYesNoEnum ShowSCN { get; set; }
        Document_SpecialLines SpecialLines { get; }
        string SubSeriesString { get; set; }
        BoDocSummaryTypes SummeryType { get; set; }
        DateTime TaxDate { get; set; }
        string TaxExemptionLetterNum { get; set; }
        string TrackingNumber { get; set; }
        int TransportationCode { get; set; }
        int Update();
        BoYesNoEnum UseCorrectionVATGroup { get; set; }
        UserFields UserFields { get; }
        BoYesNoEnum UseShpdGoodsAct { get; set; }
        DateTime VatDate { get; set; }
        double VatPercent { get; set; }
    }

    public interface Documents : IDocuments { }

    public interface DocumentsAdditionalExpenses
    {
        void Add();
        UserFields UserFields { get; }
    }

    public interface GeneralCollectionParams
    {
        GeneralDataParams Add();
        int Count { get; }
        GeneralDataParams Item(object index);
    }

    public interface GeneralData
    {
        GeneralDataCollection Child(string name);
        object GetProperty(string name);
        void SetProperty(string name, object value);
    }

    public interface GeneralDataCollection
    {
        GeneralData Add();
        int Count { get; }
        GeneralData Item(object index);
        void Remove(int index);
    }

    public interface IGeneralDataParams
    {
        object GetProperty(string name);
        void SetProperty(string name, string value);
    }

    public interface GeneralDataParams : IGeneralDataParams { }

    public interface GeneralService
    {
        GeneralDataParams Add(GeneralData data);
        void Cancel(GeneralDataParams dataParams);
        void Close(GeneralDataParams dataParams);
        void Delete(GeneralDataParams dataParams);
        GeneralData GetByParams(GeneralDataParams dataParams);
        object GetDataInterface(GeneralServiceDataInterfaces dataInterface);
        GeneralCollectionParams GetList();
        InvokeParams InvokeMethod(InvokeParams invokeParams, GeneralData data);
        void Update(GeneralData data);
    }

    public interface IItems
    {
        int Add();
        DataBrowser Browser { get; }
        bool GetByKey(string key);
        BoGLMethods GLMethod { get; }
        string ItemName { get; }
        int ItemsGroupCode { get; }
        Items_Prices PriceList { get; }
        Properties_IndexedProperty Properties { get; }
        int Remove();
        int Update();
        UserFields UserFields { get; }
        ItemWarehouseInfo WhsInfo { get; }
    }

    public interface Items : IItems { }

    public interface IUserFields
    {
        Fields Fields { get; }
    }

    public interface UserFields : IUserFields { }

    public interface InvokeParams
    {
        string Value { get; set; }
    }

    public interface ItemGroups
    {
        string CostAccount { get; }
        string DecreaseGLAccount { get; }
        string DecreasingAccount { get; }
        string EUExpensesAccount { get; }
        string EURevenuesAccount { get; }
        string ExchangeRateDifferencesAccount { get; }
        string ExpenseClearingAct { get; }
        string ExpensesAccount { get; }
        string ForeignExpensesAccount { get; }
        string ForeignRevenuesAccount { get; }
        bool GetByKey(int key);
        string GoodsClearingAccount { get; }
        string IncreaseGLAccount { get; }
        string IncreasingAccount { get; }
        string InventoryAccount { get; }
        string PriceDifferencesAccount { get; }
        string ReturningAccount { get; }
        string RevenuesAccount { get; }
        string TransfersAccount { get; }
        string VarianceAccount { get; }
        string WIPMaterialAccount { get; }
        string WIPMaterialVarianceAccount { get; }
    }

    public interface ItemPriceParams
    {
        string CardCode { get; set; }
        DateTime Date { get; set; }
        double InventoryQuantity { get; set; }
        string ItemCode { get; set; }
    }

    public interface ItemPriceReturnParams
    {
        string Currency { get; }
        double Discount { get; }
        double Price { get; }
    }

    public interface ItemWarehouseInfo
    {
        void Add();
        string CostAccount { get; }
        int Count { get; }
        string DecreasingAccount { get; }
        string EUExpensesAccount { get; }
        string EURevenuesAccount { get; }
        string ExpenseClearingAct { get; }
        string ExpensesAccount { get; }
        string ForeignExpensAcc { get; }
        string ForeignRevenueAcc { get; }
        string IncreasingAccount { get; }
        string InventoryAccount { get; }
        string PriceDifferenceAcc { get; }
        string ReturningAccount { get; }
        string RevenuesAccount { get; }
        void SetCurrentLine(int lineNum);
        string TransferAccount { get; }
        UserFields UserFields { get; }
        string VarienceAccount { get; }
        string WarehouseCode { get; }
    }

    public interface Items_Prices
    {
        int Count { get; }
        int PriceList { get; }
        void SetCurrentLine(int lineNum);
        UserFields UserFields { get; }
    }

    /// <summary>
    /// This stub declares no members, unlike the DI API's JournalVouchers, which has an Add method
    /// and a JournalEntries collection.
    /// </summary>
    public interface JournalVouchers
    {

    }

    public interface Messages
    {
        int Add();
        void AddDataColumn(string columnName, string linkText, BoObjectTypes objectType, string objectKey);
        string MessageText { get; set; }
        BoMsgPriorities Priority { get; set; }
        Recipients Recipients { get; }
        string Subject { get; set; }
    }

    public interface Properties_IndexedProperty
    {
        BoYesNoEnum this[int index] { get; set; }
    }

    public interface Recipients
    {
        void Add();
        BoYesNoEnum SendInternal { get; set; }
        string UserCode { get; set; }
    }

    public interface ReportLayout
    {

    }

    public interface ReportLayoutParams
    {
        string LayoutCode { get; set; }
    }

    public interface ReportLayoutsService
    {
        ReportLayoutParams AddReportLayout(ReportLayout layout);
        void DeleteReportLayout(ReportLayoutParams layoutParams);
        object GetDataInterface(ReportLayoutsServiceDataInterfaces dataInterface);
        object GetDataInterfaceFromXMLFile(string fileName);
        object GetDataInterfaceFromXMLString(string xml);
        ReportLayout GetDefaultReportLayout(ReportParams reportParams);
        ReportLayout GetReportLayout(ReportLayoutParams layoutParams);
        void SetDefaultReport(DefaultReportParams defaultParams);
    }

    public interface ReportParams
    {
        string CardCode { get; set; }
        string ReportCode { get; set; }
        int UserID { get; set; }
    }

    public interface UserPermission
    {
        void Add();
        int Count { get; }
        BoPermission Permission { get; set; }
        string PermissionID { get; set; }
        void SetCurrentLine(int lineNum);
    }

    public interface UserPermissionForms
    {
        void Add();
        string FormType { get; set; }
    }

    public interface UserPermissionTree
    {
        int Add();
        bool GetByKey(string key);
        string Name { get; set; }
        BoUPTOptions Options { get; set; }
        string ParentID { get; set; }
        string PermissionID { get; set; }
        int Update();
        UserPermissionForms UserPermissionForms { get; }
    }

    public interface UserTable
    {
        int Add();
        string Code { get; set; }
        string GetAsXML();
        bool GetByKey(string key);
        string Name { get; set; }
        int Remove();
        void SaveToFile(string fileName);
        void SaveXML(ref string xml);
        string TableDescription { get; }
        string TableName { get; }
        int Update();
        UserFields UserFields { get; }
    }

    public interface UserTables
    {
        int Count { get; }
        UserTable Item(object index);
    }

    public interface Users
    {
        bool GetByKey(int key);
        int Update();
        UserPermission UserPermission { get; }
    }

    public interface Warehouses
    {
        string CostOfGoodsSold { get; }
        string DecreaseGLAccount { get; }
        string DecreasingAccount { get; }
        string EUExpensesAccount { get; }
        string EURevenuesAccount { get; }
        string ExchangeRateDifferencesAccount { get; }
        string ExpenseAccount { get; }
        string ExpensesClearingAccount { get; }
        string ForeignExpensesAccount { get; }
        string ForeignRevenuesAcc { get; }
        bool GetByKey(string key);
        string GoodsClearingAcc { get; }
        string IncreaseGLAccount { get; }
        string IncreasingAcc { get; }
        string PriceDifferencesAccount { get; }
        string ReturningAccount { get; }
        string RevenuesAccount { get; }
        string StockAccount { get; }
        string TransfersAcc { get; }
        string VarianceAccount { get; }
        string WIPMaterialAccount { get; }
        string WIPMaterialVarianceAccount { get; }
    }

    /// <summary>
    /// Each of these offers only GetByKey in this stub; the DI API objects of the same names also
    /// carry their fields and their other methods.
    /// </summary>
    public interface AccountSegmentationCategories { bool GetByKey(int key, string key2); }
    public interface AccountSegmentations { bool GetByKey(int key); }
    public interface ActivityLocations { bool GetByKey(int key); }
    public interface ActivityStatus { bool GetByKey(int key); }
    public interface ActivityTypes { bool GetByKey(int key); }
    public interface AdditionalExpenses { bool GetByKey(int key); }
    public interface AlternateCatNum { bool GetByKey(string key, string key2, string key3); }
    public interface Attachments2 { bool GetByKey(int key); }
    public interface BPPriorities { bool GetByKey(int key); }
    public interface BankPages { bool GetByKey(string key, int key2); }
    public interface Banks { bool GetByKey(int key); }
    public interface BillOfExchangeTransaction { bool GetByKey(int key); }
    public interface Budget { bool GetByKey(int key); }
    public interface BudgetDistribution { bool GetByKey(int key); }
    public interface BudgetScenarios { bool GetByKey(int key); }
    public interface BusinessPartnerGroups { bool GetByKey(int key); }
    public interface BusinessPlaces { bool GetByKey(int key); }
    public interface ChartOfAccounts { bool GetByKey(string key); }
    public interface ChecksforPayment { bool GetByKey(int key); }
    public interface ChooseFromList { bool GetByKey(string key); }
    public interface ClosingDateProcedure { bool GetByKey(int key); }
    public interface CommissionGroups { bool GetByKey(int key); }
    public interface Contacts { bool GetByKey(int key); }
    public interface ContractTemplates { bool GetByKey(string key); }
    public interface CreditCardPayments { bool GetByKey(string key); }
    public interface CreditCards { bool GetByKey(int key); }
    public interface CreditPaymentMethods { bool GetByKey(int key); }
    public interface Currencies { bool GetByKey(string key); }
    public interface CustomerEquipmentCards { bool GetByKey(int key); }
    public interface CustomsGroups { bool GetByKey(int key); }
    public interface DeductionTaxGroups { bool GetByKey(int key); }
    public interface DeductionTaxHierarchies { bool GetByKey(int key); }
    public interface DunningLetters { bool GetByKey(int key); }
    public interface DynamicSystemStrings { bool GetByKey(string key, string key2, string key3); }
    public interface EmployeesInfo { bool GetByKey(int key); }
    public interface FactoringIndicators { bool GetByKey(string key); }
    public interface FormattedSearches { bool GetByKey(int key); }
    public interface Forms1099 { bool GetByKey(int key); }
    public interface HouseBankAccounts { bool GetByKey(int key); }
    public interface Industries { bool GetByKey(int key); }
    public interface InventoryCycles { bool GetByKey(int key); }
    public interface ItemProperties { bool GetByKey(int key); }
    public interface JournalEntries { bool GetByKey(int key); }
    public interface KnowledgeBaseSolutions { bool GetByKey(int key); }
    public interface LandedCostsCodes { bool GetByKey(string key); }
    public interface LengthMeasures { bool GetByKey(int key); }
    public interface LocalEra { bool GetByKey(string key); }
    public interface Manufacturers { bool GetByKey(int key); }
    public interface MaterialRevaluation { bool GetByKey(int key); }
    public interface MultiLanguageTranslations { bool GetByKey(int key); }
    public interface NotaFiscalCFOP { bool GetByKey(int key); }
    public interface NotaFiscalCST { bool GetByKey(int key); }
    public interface NotaFiscalUsage { bool GetByKey(int key); }
    public interface PackagesTypes { bool GetByKey(int key); }
    public interface PaymentRunExport { bool GetByKey(int key); }
    public interface PaymentTermsTypes { bool GetByKey(int key); }
    public interface Payments { bool GetByKey(int key); }
    public interface PickLists { bool GetByKey(int key); }
    public interface PriceLists { bool GetByKey(string key); }
    public interface ProductTrees { bool GetByKey(string key); }
    public interface ProductionOrders { bool GetByKey(int key); }
    public interface QueryCategories { bool GetByKey(int key); }
    public interface Queue { bool GetByKey(string key); }
    public interface Relationships { bool GetByKey(int key); }
    public interface SalesForecast { bool GetByKey(int key); }
    public interface SalesOpportunities { bool GetByKey(int key); }
    public interface SalesPersons { bool GetByKey(int key); }
    public interface SalesStages { bool GetByKey(int key); }
    public interface SalesTaxAuthorities { bool GetByKey(string key, int key2); }
    public interface SalesTaxAuthoritiesTypes { bool GetByKey(int key); }
    public interface SalesTaxCodes { bool GetByKey(string key); }
    public interface ServiceCalls { bool GetByKey(int key); }
    public interface ServiceContracts { bool GetByKey(int key); }
    public interface ShippingTypes { bool GetByKey(int key); }
    public interface SpecialPrices { bool GetByKey(string key, string key2); }
    public interface StockTaking { bool GetByKey(string key, string key2); }
    public interface StockTransfer { bool GetByKey(int key); }
    public interface TaxInvoices { bool GetByKey(int key); }
    public interface Teams { bool GetByKey(int key); }
    public interface Territories { bool GetByKey(int key); }
    public interface UserDefaultGroups { bool GetByKey(string key); }
    public interface UserLanguages { bool GetByKey(int key); }
    public interface UserQueries { bool GetByKey(int key, int key2); }
    public interface VatGroups { bool GetByKey(string key); }
    public interface WarehouseLocations { bool GetByKey(int key); }
    public interface WeightMeasures { bool GetByKey(int key); }
    public interface WithholdingTaxCodes { bool GetByKey(string key); }
    public interface WizardPaymentMethods { bool GetByKey(string key); }
    public interface WorkOrders { bool GetByKey(int key); }
    /// <summary>
    /// One table-backed object for every business object: a property reads and writes the column of
    /// the same name (or the name in ColumnNames); Add/Update/Remove write the columns the table has.
    /// </summary>
    public partial class BusinessObject
    {
        /// <summary>Object type: header table, key column(s) joined by ',', then child tables as Property=Table.</summary>
        private static readonly Dictionary<BoObjectTypes, string[]> Tables = new Dictionary<BoObjectTypes, string[]>
        {
            { BoObjectTypes.oBusinessPartners, new[] { "OCRD", "CardCode", "Addresses=CRD1", "ContactEmployees=OCPR" } },
            { BoObjectTypes.oItems, new[] { "OITM", "ItemCode", "WhsInfo=OITW", "PriceList=ITM1" } },
            { BoObjectTypes.oWarehouses, new[] { "OWHS", "WhsCode" } },
            { BoObjectTypes.oItemGroups, new[] { "OITB", "ItmsGrpCod" } },
            { BoObjectTypes.oUsers, new[] { "OUSR", "INTERNAL_K", "UserPermission=USR3" } },
            { BoObjectTypes.oUserPermissionTree, new[] { "OUPT", "PermId", "UserPermissionForms=UPT1" } },
            { BoObjectTypes.oCurrencyCodes, new[] { "OCRN", "CurrCode" } },
            { BoObjectTypes.oVatGroups, new[] { "OVTG", "Code" } },
            { BoObjectTypes.oSalesPersons, new[] { "OSLP", "SlpCode" } },
            { BoObjectTypes.oPaymentTermsTypes, new[] { "OCTG", "GroupNum" } },
            { BoObjectTypes.oPriceLists, new[] { "OPLN", "ListNum" } },
            { BoObjectTypes.oMessages, new[] { "OALR", "Code", "Recipients=OAIB" } },
            { BoObjectTypes.oInternalMessages, new[] { "OALR", "Code", "Recipients=OAIB" } },
            { BoObjectTypes.oInvoices, Document("OINV", "INV1") },
            { BoObjectTypes.oCreditNotes, Document("ORIN", "RIN1") },
            { BoObjectTypes.oDeliveryNotes, Document("ODLN", "DLN1") },
            { BoObjectTypes.oReturns, Document("ORDN", "RDN1") },
            { BoObjectTypes.oOrders, Document("ORDR", "RDR1") },
            { BoObjectTypes.oPurchaseInvoices, Document("OPCH", "PCH1") },
            { BoObjectTypes.oPurchaseCreditNotes, Document("ORPC", "RPC1") },
            { BoObjectTypes.oPurchaseDeliveryNotes, Document("OPDN", "PDN1") },
            { BoObjectTypes.oPurchaseReturns, Document("ORPD", "RPD1") },
            { BoObjectTypes.oPurchaseOrders, Document("OPOR", "POR1") },
            { BoObjectTypes.oQuotations, Document("OQUT", "QUT1") },
            { BoObjectTypes.oPurchaseQuotations, Document("OPQT", "PQT1") },
            { BoObjectTypes.oPurchaseRequest, Document("OPRQ", "PRQ1") },
            { BoObjectTypes.oDrafts, Document("ODRF", "DRF1") },
            { BoObjectTypes.oDownPayments, Document("ODPI", "DPI1") },
            { BoObjectTypes.oPurchaseDownPayments, Document("ODPO", "DPO1") },
            { BoObjectTypes.oInventoryGenEntry, Document("OIGN", "IGN1") },
            { BoObjectTypes.oInventoryGenExit, Document("OIGE", "IGE1") },
            { BoObjectTypes.oReturnRequest, Document("ORRR", "RRR1") },
            { BoObjectTypes.oGoodsReturnRequest, Document("OPRR", "PRR1") },
        };

        /// <summary>Property names that name another column.</summary>
        private static readonly Dictionary<string, string> ColumnNames = new Dictionary<string, string>
        {
            { "DocCurrency", "DocCur" }, { "ItemDescription", "Dscription" }, { "DiscountPercent", "DiscPrcnt" },
            { "WarehouseCode", "WhsCode" }, { "AccountCode", "AcctCode" }, { "SalesPersonCode", "SlpCode" },
            { "ContactPersonCode", "CntctCode" }, { "JournalMemo", "JrnlMemo" }, { "Reference1", "Ref1" }, { "Reference2", "Ref2" },
            { "ProjectCode", "Project" }, { "CostingCode", "OcrCode" }, { "ItemsGroupCode", "ItmsGrpCod" },
            { "PaymentGroupCode", "GroupNum" }, { "UnitPrice", "PriceBefDi" }, { "DocumentsOwner", "OwnerCode" },
            { "MessageText", "UserText" }, { "Permission", "Permission" }, { "PermissionID", "PermId" }, { "FormType", "FormId" },
        };

        /// <summary>Every document type gets the columns of the sales order tables (ORDR, RDR1) under its own names.</summary>
        internal static void CreateDocumentTables(Mono.Data.Sqlite.SqliteConnection db)
        {
            foreach (var map in Tables.Values.Where(m => m[1] == "DocEntry" && m[0] != "ORDR"))
            {
                using var cmd = new Mono.Data.Sqlite.SqliteCommand("SELECT sql FROM sqlite_master WHERE name = 'ORDR' UNION ALL SELECT sql FROM sqlite_master WHERE name = 'RDR1'", db);
                var sql = cmd.ExecuteReader();
                var statements = new List<string>();
                while (sql.Read()) statements.Add(sql.GetString(0));
                sql.Close();
                cmd.CommandText = statements[0].Replace("TABLE ORDR", "TABLE " + map[0]) + ";" + statements[1].Replace("TABLE RDR1", "TABLE " + map[2].Split('=')[1]);
                cmd.ExecuteNonQuery();
            }
        }

        private static string[] Document(string header, string lines) => new[] { header, "DocEntry", "Lines=" + lines };

        internal readonly CompanyClass Company;
        internal readonly BoObjectTypes ObjectType;
        internal readonly string Table;
        private readonly string[] _keys;
        internal Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, ChildLines> _children = new Dictionary<string, ChildLines>();
        private readonly Dictionary<string, string> _childTables = new Dictionary<string, string>();
        private bool _loaded;

        internal BusinessObject(CompanyClass company, BoObjectTypes objectType, string table, string keys, IEnumerable<string> children)
        {
            Company = company;
            ObjectType = objectType;
            Table = table;
            _keys = keys?.Split(',') ?? new string[0];
            foreach (var child in children) _childTables[child.Split('=')[0]] = child.Split('=')[1];
        }

        internal static BusinessObject Create(CompanyClass company, BoObjectTypes objectType)
        {
            Tables.TryGetValue(objectType, out var map);
            var created = new BusinessObject(company, objectType, map?[0], map?[1], map?.Skip(2) ?? new string[0]);
            // A new item has one price line for each price list.
            if (objectType == BoObjectTypes.oItems) created.Child("PriceList").Rows = company.Rows("SELECT ListNum AS PriceList FROM OPLN ORDER BY ListNum");
            return created;
        }

        internal static string Column(string property) => ColumnNames.TryGetValue(property, out var column) ? column : property;

        internal T Get<T>([System.Runtime.CompilerServices.CallerMemberName] string property = null)
        {
            Values.TryGetValue(Column(property), out var value);
            return (T)Sql.ToProperty(typeof(T), value);
        }

        internal override void Set(object value, [System.Runtime.CompilerServices.CallerMemberName] string property = null) => Values[Column(property)] = value;

        internal ChildLines Child(string property)
        {
            if (!_children.TryGetValue(property, out var lines))
            {
                _childTables.TryGetValue(property, out var table);
                _children[property] = lines = new ChildLines(this, table);
            }
            return lines;
        }

        public AddressExtension AddressExtension => this;
        public BPAddresses Addresses => Child("Addresses");
        public ContactEmployees ContactEmployees => Child("ContactEmployees");
        public DocumentsAdditionalExpenses Expenses => Child("Expenses");
        public Document_Lines Lines => Child("Lines");
        public Items_Prices PriceList => Child("PriceList");
        public Recipients Recipients => Child("Recipients");
        public Document_SpecialLines SpecialLines => Child("SpecialLines");
        public UserPermission UserPermission => Child("UserPermission");
        public UserPermissionForms UserPermissionForms => Child("UserPermissionForms");
        public ItemWarehouseInfo WhsInfo => Child("WhsInfo");
        public UserFields UserFields => new UserFieldsClass(Company, Table, () => Values);
        public DataBrowser Browser => new DataBrowserClass(this);
        public Properties_IndexedProperty Properties => new PropertiesClass(this);
        public string TableName => Table?.TrimStart('@');
        public string TableDescription => Convert.ToString(Company.Scalar("SELECT Descr FROM OUTB WHERE TableName = @p0", TableName ?? string.Empty));

        public bool GetByKey(int key) => Load(key);
        public bool GetByKey(string key) => Load(key);
        public bool GetByKey(int key, string key2) => Load(key, key2);
        public bool GetByKey(string key, int key2) => Load(key, key2);
        public bool GetByKey(int key, int key2) => Load(key, key2);
        public bool GetByKey(string key, string key2) => Load(key, key2);
        public bool GetByKey(string key, string key2, string key3) => Load(key, key2, key3);

        private string KeyWhere(int offset) => string.Join(" AND ", _keys.Select((k, i) => Sql.Quote(k) + " = @p" + (i + offset)));

        internal bool Load(params object[] key)
        {
            // An object type missing from Tables has no table here, so GetByKey always returns
            // false with -2028 and Add fails with -5002. The DI API, by contrast, reads and writes
            // these objects.
            if (Company.Columns(Table).Count == 0 || key.Length != _keys.Length)
            {
                Company.SetError(-2028, "No matching records found (object type " + (int)ObjectType + ")");
                return false;
            }
            var rows = Company.Rows("SELECT * FROM " + Sql.Quote(Table) + " WHERE " + KeyWhere(0), key);
            if (rows.Count == 0)
            {
                Company.SetError(-2028, "No matching records found in " + Table);
                return false;
            }
            Values = rows[0];
            _children.Clear();
            foreach (var child in _childTables.Keys) Child(child).Load();
            _loaded = true;
            Company.SetError(0, string.Empty);
            return true;
        }

        internal string[] Keys => _keys;

        internal object[] KeyValues => _keys.Select(k => Values.TryGetValue(k, out var v) ? v : null).ToArray();

        public int Add() => Company.Try(() =>
        {
            var columns = Company.Columns(Table);
            if (columns.Count == 0) throw new StandInException(-5002, "The object type " + (int)ObjectType + " has no table in the company database");
            foreach (var key in _keys.Where(k => !Values.ContainsKey(k) || Values[k] == null || Values[k] as string == string.Empty))
            {
                // An empty key gets the column's highest value plus one in this stub, unlike the
                // DI API, which numbers new documents through its own counters and series.
                var next = Convert.ToInt64(Company.Scalar("SELECT IFNULL(MAX(CAST(" + Sql.Quote(key) + " AS INTEGER)), 0) + 1 FROM " + Sql.Quote(Table)));
                Values[key] = columns[key].ToUpperInvariant().Contains("INT") ? (object)next : next.ToString(CultureInfo.InvariantCulture);
            }
            // DocNum copies DocEntry when unset here; the DI API takes DocNum from the document's
            // numbering series, so there the two can differ.
            if (columns.ContainsKey("DocNum") && !Values.ContainsKey("DocNum")) Values["DocNum"] = Values["DocEntry"];
            if (columns.ContainsKey("ObjType")) Values["ObjType"] = ((int)ObjectType).ToString(CultureInfo.InvariantCulture);
            // This CardCode lookup is the only validation in this stub, and no line totals, taxes
            // or DocTotal are computed, so values are stored exactly as set. The DI API validates
            // the object and calculates those amounts when it is added.
            if (columns.ContainsKey("CardCode") && Table != "OCRD" && Values.TryGetValue("CardCode", out var card) && card != null
                && Company.Scalar("SELECT CardCode FROM OCRD WHERE CardCode = @p0", card) == null)
            {
                throw new StandInException(-10, "Invalid BP code '" + card + "'");
            }
            Insert(Table, Values, columns);
            foreach (var child in _childTables.Keys) Child(child).Save();
            _loaded = true;
            Company.NewObjectKey = Convert.ToString(Values[_keys[0]], CultureInfo.InvariantCulture);
        });

        public int Update() => Company.Try(() =>
        {
            if (!_loaded) throw new StandInException(-5006, "The object was not read with GetByKey");
            var columns = Company.Columns(Table);
            var set = Values.Keys.Where(columns.ContainsKey).Where(c => !_keys.Contains(c, StringComparer.OrdinalIgnoreCase)).ToList();
            var args = set.Select(c => Values[c]).Concat(KeyValues).ToArray();
            if (set.Count > 0)
            {
                Company.Execute("UPDATE " + Sql.Quote(Table) + " SET " + string.Join(", ", set.Select((c, i) => Sql.Quote(c) + " = @p" + i))
                    + " WHERE " + KeyWhere(set.Count), args);
            }
            foreach (var child in _children.Keys.Where(_childTables.ContainsKey)) Child(child).Save();
        });

        public int Remove() => Company.Try(() =>
        {
            if (!_loaded) throw new StandInException(-5006, "The object was not read with GetByKey");
            foreach (var child in _childTables.Values) Company.Execute("DELETE FROM " + Sql.Quote(child) + " WHERE " + Sql.Quote(_keys[0]) + " = @p0", KeyValues[0]);
            Company.Execute("DELETE FROM " + Sql.Quote(Table) + " WHERE " + KeyWhere(0), KeyValues);
            _loaded = false;
        });

        public int Cancel() => SetAndUpdate("CANCELED", "Y");

        public int Close() => SetAndUpdate("DocStatus", "C");

        private int SetAndUpdate(string column, string value)
        {
            Values[column] = value;
            if (column == "CANCELED") Values["DocStatus"] = "C";
            return Update();
        }

        /// <summary>
        /// Only the column name is kept, on an in-memory line, since DataColumns is not a child
        /// table in Tables and is never saved. linkText, objectType and objectKey are ignored,
        /// unlike the DI API, where the column links to that object.
        /// </summary>
        public void AddDataColumn(string columnName, string linkText, BoObjectTypes objectType, string objectKey)
            => Child("DataColumns").Current["ColumnName"] = columnName;

        internal void Insert(string table, Dictionary<string, object> values, Dictionary<string, string> columns)
        {
            var names = values.Keys.Where(columns.ContainsKey).ToList();
            Company.Execute("INSERT INTO " + Sql.Quote(table) + " (" + string.Join(", ", names.Select(Sql.Quote)) + ") VALUES ("
                + string.Join(", ", names.Select((c, i) => "@p" + i)) + ")", names.Select(c => values[c]).ToArray());
        }

        /// <summary>
        /// Only the header row is written here, under the table name and without child lines,
        /// unlike the DI API, whose XML also holds the object's lines.
        /// </summary>
        public string GetAsXML()
        {
            var xml = new StringBuilder("<BO><AdmInfo><Object>" + (int)ObjectType + "</Object></AdmInfo><" + Table + "><row>");
            foreach (var pair in Values) xml.Append("<" + pair.Key + ">" + SecurityElement.Escape(Convert.ToString(Sql.ToDb(pair.Value), CultureInfo.InvariantCulture)) + "</" + pair.Key + ">");
            return xml.Append("</row></" + Table + "></BO>").ToString();
        }

        public void SaveXML(ref string xml) => xml = GetAsXML();
        public void SaveToFile(string fileName) => File.WriteAllText(fileName, GetAsXML());
    }

    /// <summary>The lines of a business object (document lines, addresses, ...), saved in their own table under the header key.</summary>
    public partial class ChildLines
    {
        private readonly BusinessObject _owner;
        private readonly string _table;
        internal List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>> { NewRow() };
        private int _current;

        internal ChildLines(BusinessObject owner, string table)
        {
            _owner = owner;
            _table = table;
        }

        private static Dictionary<string, object> NewRow() => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal Dictionary<string, object> Current => Rows[_current];

        internal T Get<T>([System.Runtime.CompilerServices.CallerMemberName] string property = null)
        {
            Current.TryGetValue(BusinessObject.Column(property), out var value);
            return (T)Sql.ToProperty(typeof(T), value);
        }

        internal override void Set(object value, [System.Runtime.CompilerServices.CallerMemberName] string property = null) => Current[BusinessObject.Column(property)] = value;

        public int Count => Rows.Count;
        public UserFields UserFields => new UserFieldsClass(_owner.Company, _table, () => Current);

        public void Add()
        {
            Rows.Add(NewRow());
            _current = Rows.Count - 1;
        }

        public void SetCurrentLine(int lineNum)
        {
            if (lineNum < 0 || lineNum >= Rows.Count) throw new COMException("Invalid row " + lineNum, -1);
            _current = lineNum;
        }

        /// <summary>The lines carry the header's (first) key column.</summary>
        private string KeyColumn => _owner.Keys.Length > 0 && _owner.Company.Columns(_table).ContainsKey(_owner.Keys[0]) ? _owner.Keys[0] : null;

        internal void Load()
        {
            var columns = _owner.Company.Columns(_table);
            var key = KeyColumn;
            if (columns.Count == 0 || key == null) return;
            var rows = _owner.Company.Rows("SELECT * FROM " + Sql.Quote(_table) + " WHERE " + Sql.Quote(key) + " = @p0"
                + (columns.ContainsKey("LineNum") ? " ORDER BY LineNum" : string.Empty), _owner.KeyValues[0]);
            Rows = rows.Count > 0 ? rows : new List<Dictionary<string, object>> { NewRow() };
            _current = 0;
        }

        /// <summary>Replaces the stored lines by the lines that carry a value; without a table they stay in memory.</summary>
        internal void Save()
        {
            var columns = _owner.Company.Columns(_table);
            var key = KeyColumn;
            if (columns.Count == 0 || key == null) return;
            _owner.Company.Execute("DELETE FROM " + Sql.Quote(_table) + " WHERE " + Sql.Quote(key) + " = @p0", _owner.KeyValues[0]);
            var lineNum = 0;
            foreach (var row in Rows.Where(r => r.Keys.Any(columns.ContainsKey)))
            {
                row[key] = _owner.KeyValues[0];
                if (columns.ContainsKey("LineNum")) row["LineNum"] = lineNum;
                if (columns.ContainsKey("ObjType")) row["ObjType"] = ((int)_owner.ObjectType).ToString(CultureInfo.InvariantCulture);
                lineNum++;
                _owner.Insert(_table, row, columns);
            }
        }
    }

    /// <summary>The user fields (U_ columns) of a table, bound to the row the object holds.</summary>
    public class UserFieldsClass : UserFields
    {
        private readonly CompanyClass _company;
        private readonly string _table;
        private readonly Func<Dictionary<string, object>> _row;

        public UserFieldsClass(CompanyClass company, string table, Func<Dictionary<string, object>> row)
        {
            _company = company;
            _table = table;
            _row = row;
        }

        public Fields Fields => new FieldsClass(_company.Columns(_table).Where(c => c.Key.StartsWith("U_", StringComparison.OrdinalIgnoreCase))
            .Select(c => (Field)new FieldClass(c.Key, Sql.TypeOf(c.Value, null), () => _row().TryGetValue(c.Key, out var v) ? v : null, v => _row()[c.Key] = v) { Size = SizeOf(c.Value) }).ToList());

        /// <summary>The size a column is declared with: 254 for NVARCHAR(254); 0 when it has none.</summary>
        private static int SizeOf(string type)
        {
            var open = type.IndexOf('(');
            return open >= 0 && int.TryParse(type.Substring(open + 1).TrimEnd(')').Split(',')[0], out var size) ? size : 0;
        }
    }

    public class DataBrowserClass : DataBrowser
    {
        private readonly BusinessObject _owner;
        private Recordset _recordset;

        public DataBrowserClass(BusinessObject owner) { _owner = owner; }

        /// <summary>Setting the recordset reads the object whose key is in the recordset's first field.</summary>
        public Recordset Recordset
        {
            get => _recordset;
            set
            {
                _recordset = value;
                if (!value.EoF) _owner.Load(value.Fields.Item(0).Value);
            }
        }
    }

    /// <summary>The numbered properties (QryGroup1, QryGroup2, ...) of business partners and items.</summary>
    public class PropertiesClass : Properties_IndexedProperty
    {
        private readonly BusinessObject _owner;

        public PropertiesClass(BusinessObject owner) { _owner = owner; }

        public BoYesNoEnum this[int index]
        {
            get => (BoYesNoEnum)Sql.ToProperty(typeof(BoYesNoEnum), _owner.Values.TryGetValue("QryGroup" + index, out var v) ? v : null);
            set => _owner.Values["QryGroup" + index] = value;
        }
    }

    /// <summary>The user tables of the company, each read as a UserTable over its @ table.</summary>
    public class UserTablesClass : UserTables
    {
        private readonly CompanyClass _company;

        public UserTablesClass(CompanyClass company) { _company = company; }

        private List<string> Names => _company.Rows("SELECT TableName FROM OUTB ORDER BY TableName").Select(r => (string)r["TableName"]).ToList();

        public int Count => Names.Count;

        public UserTable Item(object index)
        {
            var name = index is string s ? s.TrimStart('@') : Names.ElementAtOrDefault(Convert.ToInt32(index));
            if (name == null || !Names.Contains(name, StringComparer.OrdinalIgnoreCase)) throw new COMException("Invalid user table: " + index, -1);
            return new BusinessObject(_company, BoObjectTypes.oUserTables, "@" + name, "Code", new string[0]);
        }
    }

    /// <summary>
    /// The business-object generators write enum properties by late binding (Type.InvokeMember with SetProperty) with the
    /// enumeration's number, an int, as the data API takes it: each such property has an int setter here, which the objects' own
    /// properties hide.
    /// </summary>
    public abstract class LateBoundEnums
    {
        internal abstract void Set(object value, [System.Runtime.CompilerServices.CallerMemberName] string property = null);

        public int ApplyTaxOnFirstInstallment { set => Set((BoYesNoEnum)value); }
        public int ArchiveNonremovableSalesQuotation { set => Set((BoYesNoEnum)value); }
        public int BackOrder { set => Set((BoYesNoEnum)value); }
        public int BlockDunning { set => Set((BoYesNoEnum)value); }
        public int CardType { set => Set((BoCardTypes)value); }
        public int Confirmed { set => Set((BoYesNoEnum)value); }
        public int ConsumerSalesForecast { set => Set((BoYesNoEnum)value); }
        public int DeferredTax { set => Set((BoYesNoEnum)value); }
        public int DistributeExpense { set => Set((BoYesNoEnum)value); }
        public int DocType { set => Set((BoDocumentTypes)value); }
        public int GLMethod { set => Set((BoGLMethods)value); }
        public int HandWritten { set => Set((BoYesNoEnum)value); }
        public int InsuranceOperation347 { set => Set((BoYesNoEnum)value); }
        public int IsPayToBank { set => Set((BoYesNoEnum)value); }
        public int LineStatus { set => Set((BoStatus)value); }
        public int MaximumCashDiscount { set => Set((BoYesNoEnum)value); }
        public int PartialSupply { set => Set((BoYesNoEnum)value); }
        public int PaymentBlock { set => Set((BoYesNoEnum)value); }
        public int Pick { set => Set((BoYesNoEnum)value); }
        public int ReserveInvoice { set => Set((BoYesNoEnum)value); }
        public int RevisionPo { set => Set((BoYesNoEnum)value); }
        public int Rounding { set => Set((BoYesNoEnum)value); }
        public int SendInternal { set => Set((BoYesNoEnum)value); }
        public int ShowSCN { set => Set((BoYesNoEnum)value); }
        public int TaxLiable { set => Set((BoYesNoEnum)value); }
        public int TaxOnly { set => Set((BoYesNoEnum)value); }
        public int UseBaseUnits { set => Set((BoYesNoEnum)value); }
        public int UseCorrectionVATGroup { set => Set((BoYesNoEnum)value); }
        public int UseShpdGoodsAct { set => Set((BoYesNoEnum)value); }
        public int WTLiable { set => Set((BoYesNoEnum)value); }
    }

#pragma warning disable CS0108 // the enum properties below hide the int setters of LateBoundEnums on purpose
    public partial class BusinessObject :
        LateBoundEnums, Documents, BusinessPartners, Items, ItemGroups, Warehouses, Messages, Users, UserPermissionTree, AddressExtension,
        UserTable, JournalVouchers, AccountSegmentationCategories, AccountSegmentations, ActivityLocations, ActivityStatus,
        ActivityTypes, AdditionalExpenses, AlternateCatNum, Attachments2, BPPriorities, BankPages, Banks,
        BillOfExchangeTransaction, Budget, BudgetDistribution, BudgetScenarios, BusinessPartnerGroups, BusinessPlaces,
        ChartOfAccounts, ChecksforPayment, ChooseFromList, ClosingDateProcedure, CommissionGroups, Contacts, ContractTemplates,
        CreditCardPayments, CreditCards, CreditPaymentMethods, Currencies, CustomerEquipmentCards, CustomsGroups,
        DeductionTaxGroups, DeductionTaxHierarchies, DunningLetters, DynamicSystemStrings, EmployeesInfo, FactoringIndicators,
        FormattedSearches, Forms1099, HouseBankAccounts, Industries, InventoryCycles, ItemProperties, JournalEntries,
        KnowledgeBaseSolutions, LandedCostsCodes, LengthMeasures, LocalEra, Manufacturers, MaterialRevaluation,
        MultiLanguageTranslations, NotaFiscalCFOP, NotaFiscalCST, NotaFiscalUsage, PackagesTypes, PaymentRunExport,
        PaymentTermsTypes, Payments, PickLists, PriceLists, ProductTrees, ProductionOrders, QueryCategories, Queue,
        Relationships, SalesForecast, SalesOpportunities, SalesPersons, SalesStages, SalesTaxAuthorities,
        SalesTaxAuthoritiesTypes, SalesTaxCodes, ServiceCalls, ServiceContracts, ShippingTypes, SpecialPrices, StockTaking,
        StockTransfer, TaxInvoices, Teams, Territories, UserDefaultGroups, UserLanguages, UserQueries, VatGroups,
        WarehouseLocations, WeightMeasures, WithholdingTaxCodes, WizardPaymentMethods, WorkOrders
    {
        public string Address { get => Get<string>(); set => Set(value); }
        public string Address2 { get => Get<string>(); set => Set(value); }
        public string AgentCode { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum ApplyTaxOnFirstInstallment { get => Get<BoYesNoEnum>(); set => Set(value); }
        public BoYesNoEnum ArchiveNonremovableSalesQuotation { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string BPChannelCode { get => Get<string>(); set => Set(value); }
        public int BPChannelContact { get => Get<int>(); set => Set(value); }
        public int BPL_IDAssignedToInvoice { get => Get<int>(); set => Set(value); }
        public string BillToAddressType { get => Get<string>(); set => Set(value); }
        public string BillToBlock { get => Get<string>(); set => Set(value); }
        public string BillToBuilding { get => Get<string>(); set => Set(value); }
        public string BillToCity { get => Get<string>(); set => Set(value); }
        public string BillToCountry { get => Get<string>(); set => Set(value); }
        public string BillToCounty { get => Get<string>(); set => Set(value); }
        public string BillToState { get => Get<string>(); set => Set(value); }
        public string BillToStreet { get => Get<string>(); set => Set(value); }
        public string BillToStreetNo { get => Get<string>(); set => Set(value); }
        public string BillToZipCode { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum BlockDunning { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string Box1099 { get => Get<string>(); set => Set(value); }
        public DateTime CancelDate { get => Get<DateTime>(); set => Set(value); }
        public string CardCode { get => Get<string>(); set => Set(value); }
        public string CardName { get => Get<string>(); set => Set(value); }
        public string FatherCard { get => Get<string>(); set => Set(value); }
        public BoCardTypes CardType { get => Get<BoCardTypes>(); set => Set(value); }
        public string CentralBankIndicator { get => Get<string>(); set => Set(value); }
        public DateTime ClosingDate { get => Get<DateTime>(); set => Set(value); }
        public string ClosingRemarks { get => Get<string>(); set => Set(value); }
        public string Code { get => Get<string>(); set => Set(value); }
        public string Comments { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum Confirmed { get => Get<BoYesNoEnum>(); set => Set(value); }
        public int ContactPersonCode { get => Get<int>(); set => Set(value); }
        public string ControlAccount { get => Get<string>(); set => Set(value); }
        public string CostAccount { get => Get<string>(); set => Set(value); }
        public string CostOfGoodsSold { get => Get<string>(); set => Set(value); }
        public string Country { get => Get<string>(); set => Set(value); }
        public string DecreaseGLAccount { get => Get<string>(); set => Set(value); }
        public string DecreasingAccount { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum DeferredTax { get => Get<BoYesNoEnum>(); set => Set(value); }
        public double DiscountPercent { get => Get<double>(); set => Set(value); }
        public string DocCurrency { get => Get<string>(); set => Set(value); }
        public DateTime DocDate { get => Get<DateTime>(); set => Set(value); }
        public DateTime DocDueDate { get => Get<DateTime>(); set => Set(value); }
        public int DocNum { get => Get<int>(); set => Set(value); }
        public string DocObjectCodeEx { get => Get<string>(); set => Set(value); }
        public double DocRate { get => Get<double>(); set => Set(value); }
        public DateTime DocTime { get => Get<DateTime>(); set => Set(value); }
        public double DocTotal { get => Get<double>(); set => Set(value); }
        public double DocTotalFc { get => Get<double>(); set => Set(value); }
        public BoDocumentTypes DocType { get => Get<BoDocumentTypes>(); set => Set(value); }
        public int DocumentsOwner { get => Get<int>(); set => Set(value); }
        public double DownPaymentAmount { get => Get<double>(); set => Set(value); }
        public double DownPaymentAmountFC { get => Get<double>(); set => Set(value); }
        public double DownPaymentAmountSC { get => Get<double>(); set => Set(value); }
        public double DownPaymentPercentage { get => Get<double>(); set => Set(value); }
        public DownPaymentTypeEnum DownPaymentType { get => Get<DownPaymentTypeEnum>(); set => Set(value); }
        public string EUExpensesAccount { get => Get<string>(); set => Set(value); }
        public string EURevenuesAccount { get => Get<string>(); set => Set(value); }
        public string ExchangeRateDifferencesAccount { get => Get<string>(); set => Set(value); }
        public DateTime ExemptionValidityDateFrom { get => Get<DateTime>(); set => Set(value); }
        public DateTime ExemptionValidityDateTo { get => Get<DateTime>(); set => Set(value); }
        public string ExpenseAccount { get => Get<string>(); set => Set(value); }
        public string ExpenseClearingAct { get => Get<string>(); set => Set(value); }
        public string ExpensesAccount { get => Get<string>(); set => Set(value); }
        public string ExpensesClearingAccount { get => Get<string>(); set => Set(value); }
        public string ExternalCorrectedDocNum { get => Get<string>(); set => Set(value); }
        public int ExtraDays { get => Get<int>(); set => Set(value); }
        public int ExtraMonth { get => Get<int>(); set => Set(value); }
        public string FederalTaxID { get => Get<string>(); set => Set(value); }
        public int FolioNumber { get => Get<int>(); set => Set(value); }
        public string FolioPrefixString { get => Get<string>(); set => Set(value); }
        public string ForeignExpensesAccount { get => Get<string>(); set => Set(value); }
        public string ForeignRevenuesAcc { get => Get<string>(); set => Set(value); }
        public string ForeignRevenuesAccount { get => Get<string>(); set => Set(value); }
        public int Form1099 { get => Get<int>(); set => Set(value); }
        public BoGLMethods GLMethod { get => Get<BoGLMethods>(); set => Set(value); }
        public int GTSChecker { get => Get<int>(); set => Set(value); }
        public int GTSPayee { get => Get<int>(); set => Set(value); }
        public string GoodsClearingAcc { get => Get<string>(); set => Set(value); }
        public string GoodsClearingAccount { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum HandWritten { get => Get<BoYesNoEnum>(); set => Set(value); }
        public int ImportFileNum { get => Get<int>(); set => Set(value); }
        public string IncreaseGLAccount { get => Get<string>(); set => Set(value); }
        public string IncreasingAcc { get => Get<string>(); set => Set(value); }
        public string IncreasingAccount { get => Get<string>(); set => Set(value); }
        public string Indicator { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum InsuranceOperation347 { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string InventoryAccount { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum IsPayToBank { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string ItemCode { get => Get<string>(); set => Set(value); }
        public string ItemName { get => Get<string>(); set => Set(value); }
        public string Mainsupplier { get => Get<string>(); set => Set(value); }
        public int ItemsGroupCode { get => Get<int>(); set => Set(value); }
        public string JournalMemo { get => Get<string>(); set => Set(value); }
        public int LanguageCode { get => Get<int>(); set => Set(value); }
        public string ManualNumber { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum MaximumCashDiscount { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string MessageText { get => Get<string>(); set => Set(value); }
        public string Name { get => Get<string>(); set => Set(value); }
        public string NumAtCard { get => Get<string>(); set => Set(value); }
        public int NumberOfInstallments { get => Get<int>(); set => Set(value); }
        public string OpeningRemarks { get => Get<string>(); set => Set(value); }
        public BoUPTOptions Options { get => Get<BoUPTOptions>(); set => Set(value); }
        public string ParentID { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum PartialSupply { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string PayToBankAccountNo { get => Get<string>(); set => Set(value); }
        public string PayToBankBranch { get => Get<string>(); set => Set(value); }
        public string PayToBankCode { get => Get<string>(); set => Set(value); }
        public string PayToBankCountry { get => Get<string>(); set => Set(value); }
        public string PayToCode { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum PaymentBlock { get => Get<BoYesNoEnum>(); set => Set(value); }
        public int PaymentBlockEntry { get => Get<int>(); set => Set(value); }
        public int PaymentGroupCode { get => Get<int>(); set => Set(value); }
        public string PaymentMethod { get => Get<string>(); set => Set(value); }
        public string PaymentReference { get => Get<string>(); set => Set(value); }
        public string PermissionID { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum Pick { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string PickRemark { get => Get<string>(); set => Set(value); }
        public string PriceDifferencesAccount { get => Get<string>(); set => Set(value); }
        public PrintStatusEnum Printed { get => Get<PrintStatusEnum>(); set => Set(value); }
        public BoMsgPriorities Priority { get => Get<BoMsgPriorities>(); set => Set(value); }
        public string Project { get => Get<string>(); set => Set(value); }
        public string Reference1 { get => Get<string>(); set => Set(value); }
        public string Reference2 { get => Get<string>(); set => Set(value); }
        public DateTime RequriedDate { get => Get<DateTime>(); set => Set(value); }
        public BoYesNoEnum ReserveInvoice { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string ReturningAccount { get => Get<string>(); set => Set(value); }
        public string RevenuesAccount { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum RevisionPo { get => Get<BoYesNoEnum>(); set => Set(value); }
        public BoYesNoEnum Rounding { get => Get<BoYesNoEnum>(); set => Set(value); }
        public double RoundingDiffAmount { get => Get<double>(); set => Set(value); }
        public int SalesPersonCode { get => Get<int>(); set => Set(value); }
        public int SequenceCode { get => Get<int>(); set => Set(value); }
        public string SequenceModel { get => Get<string>(); set => Set(value); }
        public int SequenceSerial { get => Get<int>(); set => Set(value); }
        public int Series { get => Get<int>(); set => Set(value); }
        public string SeriesString { get => Get<string>(); set => Set(value); }
        public double ServiceGrossProfitPercent { get => Get<double>(); set => Set(value); }
        public string ShipToAddressType { get => Get<string>(); set => Set(value); }
        public string ShipToBlock { get => Get<string>(); set => Set(value); }
        public string ShipToBuilding { get => Get<string>(); set => Set(value); }
        public string ShipToCity { get => Get<string>(); set => Set(value); }
        public string ShipToCode { get => Get<string>(); set => Set(value); }
        public string ShipToCountry { get => Get<string>(); set => Set(value); }
        public string ShipToCounty { get => Get<string>(); set => Set(value); }
        public string ShipToState { get => Get<string>(); set => Set(value); }
        public string ShipToStreet { get => Get<string>(); set => Set(value); }
        public string ShipToStreetNo { get => Get<string>(); set => Set(value); }
        public string ShipToZipCode { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum ShowSCN { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string StockAccount { get => Get<string>(); set => Set(value); }
        public string SubSeriesString { get => Get<string>(); set => Set(value); }
        public string Subject { get => Get<string>(); set => Set(value); }
        public BoDocSummaryTypes SummeryType { get => Get<BoDocSummaryTypes>(); set => Set(value); }
        public DateTime TaxDate { get => Get<DateTime>(); set => Set(value); }
        public string TaxExemptionLetterNum { get => Get<string>(); set => Set(value); }
        public string TrackingNumber { get => Get<string>(); set => Set(value); }
        public string TransfersAcc { get => Get<string>(); set => Set(value); }
        public string TransfersAccount { get => Get<string>(); set => Set(value); }
        public int TransportationCode { get => Get<int>(); set => Set(value); }
        public BoYesNoEnum UseCorrectionVATGroup { get => Get<BoYesNoEnum>(); set => Set(value); }
        public BoYesNoEnum UseShpdGoodsAct { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string VarianceAccount { get => Get<string>(); set => Set(value); }
        public DateTime VatDate { get => Get<DateTime>(); set => Set(value); }
        public double VatPercent { get => Get<double>(); set => Set(value); }
        public string WIPMaterialAccount { get => Get<string>(); set => Set(value); }
        public string WIPMaterialVarianceAccount { get => Get<string>(); set => Set(value); }
    }

    public partial class ChildLines :
        LateBoundEnums, Document_Lines, Document_SpecialLines, DocumentsAdditionalExpenses, BPAddresses, ContactEmployees, ItemWarehouseInfo,
        Items_Prices, Recipients, UserPermission, UserPermissionForms
    {
        public string AccountCode { get => Get<string>(); set => Set(value); }
        public DateTime ActualDeliveryDate { get => Get<DateTime>(); set => Set(value); }
        public string Address { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum BackOrder { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string BarCode { get => Get<string>(); set => Set(value); }
        public int BaseEntry { get => Get<int>(); set => Set(value); }
        public int BaseLine { get => Get<int>(); set => Set(value); }
        public int BaseType { get => Get<int>(); set => Set(value); }
        public string CFOPCode { get => Get<string>(); set => Set(value); }
        public string COGSAccountCode { get => Get<string>(); set => Set(value); }
        public string COGSCostingCode { get => Get<string>(); set => Set(value); }
        public string CSTCode { get => Get<string>(); set => Set(value); }
        public string ChangeAssemlyBoMWarehouse { get => Get<string>(); set => Set(value); }
        public double CommisionPercent { get => Get<double>(); set => Set(value); }
        public BoYesNoEnum ConsumerSalesForecast { get => Get<BoYesNoEnum>(); set => Set(value); }
        public double CorrInvAmountToDiffAcct { get => Get<double>(); set => Set(value); }
        public double CorrInvAmountToStock { get => Get<double>(); set => Set(value); }
        public BoCorInvItemStatus CorrectionInvoiceItem { get => Get<BoCorInvItemStatus>(); set => Set(value); }
        public string CostAccount { get => Get<string>(); set => Set(value); }
        public string CostingCode { get => Get<string>(); set => Set(value); }
        public string CostingCode2 { get => Get<string>(); set => Set(value); }
        public string CostingCode3 { get => Get<string>(); set => Set(value); }
        public string CostingCode4 { get => Get<string>(); set => Set(value); }
        public string CostingCode5 { get => Get<string>(); set => Set(value); }
        public string CountryOrg { get => Get<string>(); set => Set(value); }
        public string Currency { get => Get<string>(); set => Set(value); }
        public string DecreasingAccount { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum DeferredTax { get => Get<BoYesNoEnum>(); set => Set(value); }
        public double DiscountPercent { get => Get<double>(); set => Set(value); }
        public BoYesNoEnum DistributeExpense { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string EUExpensesAccount { get => Get<string>(); set => Set(value); }
        public string EURevenuesAccount { get => Get<string>(); set => Set(value); }
        public string ExLineNo { get => Get<string>(); set => Set(value); }
        public double ExciseAmount { get => Get<double>(); set => Set(value); }
        public string ExpenseClearingAct { get => Get<string>(); set => Set(value); }
        public string ExpensesAccount { get => Get<string>(); set => Set(value); }
        public double Factor1 { get => Get<double>(); set => Set(value); }
        public double Factor2 { get => Get<double>(); set => Set(value); }
        public double Factor3 { get => Get<double>(); set => Set(value); }
        public double Factor4 { get => Get<double>(); set => Set(value); }
        public string ForeignExpensAcc { get => Get<string>(); set => Set(value); }
        public string ForeignRevenueAcc { get => Get<string>(); set => Set(value); }
        public string FormType { get => Get<string>(); set => Set(value); }
        public string FreeText { get => Get<string>(); set => Set(value); }
        public int GrossBase { get => Get<int>(); set => Set(value); }
        public double GrossBuyPrice { get => Get<double>(); set => Set(value); }
        public double GrossProfitTotalBasePrice { get => Get<double>(); set => Set(value); }
        public double Height1 { get => Get<double>(); set => Set(value); }
        public double Height2 { get => Get<double>(); set => Set(value); }
        public int Height2Unit { get => Get<int>(); set => Set(value); }
        public int Hight1Unit { get => Get<int>(); set => Set(value); }
        public string IncreasingAccount { get => Get<string>(); set => Set(value); }
        public string InventoryAccount { get => Get<string>(); set => Set(value); }
        public string ItemCode { get => Get<string>(); set => Set(value); }
        public string ItemDescription { get => Get<string>(); set => Set(value); }
        public string ItemDetails { get => Get<string>(); set => Set(value); }
        public double Lengh1 { get => Get<double>(); set => Set(value); }
        public int Lengh1Unit { get => Get<int>(); set => Set(value); }
        public double Lengh2 { get => Get<double>(); set => Set(value); }
        public int Lengh2Unit { get => Get<int>(); set => Set(value); }
        public BoStatus LineStatus { get => Get<BoStatus>(); set => Set(value); }
        public double LineTotal { get => Get<double>(); set => Set(value); }
        public BoDocLineType LineType { get => Get<BoDocLineType>(); set => Set(value); }
        public int LocationCode { get => Get<int>(); set => Set(value); }
        public string MeasureUnit { get => Get<string>(); set => Set(value); }
        public BoPermission Permission { get => Get<BoPermission>(); set => Set(value); }
        public string PermissionID { get => Get<string>(); set => Set(value); }
        public double Price { get => Get<double>(); set => Set(value); }
        public double PriceAfterVAT { get => Get<double>(); set => Set(value); }
        public string PriceDifferenceAcc { get => Get<string>(); set => Set(value); }
        public int PriceList { get => Get<int>(); set => Set(value); }
        public string ProjectCode { get => Get<string>(); set => Set(value); }
        public double Quantity { get => Get<double>(); set => Set(value); }
        public double Rate { get => Get<double>(); set => Set(value); }
        public string ReturningAccount { get => Get<string>(); set => Set(value); }
        public string RevenuesAccount { get => Get<string>(); set => Set(value); }
        public double RowTotalFC { get => Get<double>(); set => Set(value); }
        public string SWW { get => Get<string>(); set => Set(value); }
        public int SalesPersonCode { get => Get<int>(); set => Set(value); }
        public BoYesNoEnum SendInternal { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string SerialNum { get => Get<string>(); set => Set(value); }
        public DateTime ShipDate { get => Get<DateTime>(); set => Set(value); }
        public string ShipToCode { get => Get<string>(); set => Set(value); }
        public int ShippingMethod { get => Get<int>(); set => Set(value); }
        public string SupplierCatNum { get => Get<string>(); set => Set(value); }
        public string TaxCode { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum TaxLiable { get => Get<BoYesNoEnum>(); set => Set(value); }
        public BoYesNoEnum TaxOnly { get => Get<BoYesNoEnum>(); set => Set(value); }
        public double TaxPercentagePerRow { get => Get<double>(); set => Set(value); }
        public BoTaxTypes TaxType { get => Get<BoTaxTypes>(); set => Set(value); }
        public BoTransactionTypeEnum TransactionType { get => Get<BoTransactionTypeEnum>(); set => Set(value); }
        public string TransferAccount { get => Get<string>(); set => Set(value); }
        public double UnitPrice { get => Get<double>(); set => Set(value); }
        public double UnitsOfMeasurment { get => Get<double>(); set => Set(value); }
        public string Usage { get => Get<string>(); set => Set(value); }
        public BoYesNoEnum UseBaseUnits { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string UserCode { get => Get<string>(); set => Set(value); }
        public string VarienceAccount { get => Get<string>(); set => Set(value); }
        public string VatGroup { get => Get<string>(); set => Set(value); }
        public string VendorNum { get => Get<string>(); set => Set(value); }
        public double Volume { get => Get<double>(); set => Set(value); }
        public int VolumeUnit { get => Get<int>(); set => Set(value); }
        public BoYesNoEnum WTLiable { get => Get<BoYesNoEnum>(); set => Set(value); }
        public string WarehouseCode { get => Get<string>(); set => Set(value); }
        public double Weight1 { get => Get<double>(); set => Set(value); }
        public int Weight1Unit { get => Get<int>(); set => Set(value); }
        public double Weight2 { get => Get<double>(); set => Set(value); }
        public int Weight2Unit { get => Get<int>(); set => Set(value); }
        public double Width1 { get => Get<double>(); set => Set(value); }
        public int Width1Unit { get => Get<int>(); set => Set(value); }
        public double Width2 { get => Get<double>(); set => Set(value); }
        public int Width2Unit { get => Get<int>(); set => Set(value); }
    }

    /// <summary>The service of a user-defined object: reads and writes its @ table and the @ tables of its children.</summary>
    public class GeneralServiceClass : GeneralService
    {
        private readonly CompanyClass _company;
        private readonly string _code;
        private readonly string _table;
        private readonly bool _isDocument;
        private readonly List<string> _children;

        public GeneralServiceClass(CompanyClass company, string code)
        {
            _company = company;
            _code = code;
            var udo = company.Rows("SELECT TableName, TYPE FROM OUDO WHERE Code = @p0", code);
            if (udo.Count == 0) throw new StandInException(-2028, "No user-defined object " + code);
            _table = "@" + udo[0]["TableName"];
            _isDocument = Convert.ToInt32(udo[0]["TYPE"]) == (int)BoUDOObjType.boud_Document;
            _children = company.Rows("SELECT TableName FROM UDO1 WHERE Code = @p0 ORDER BY SonNum", code).Select(r => "@" + r["TableName"]).ToList();
        }

        private string Key => _isDocument ? "DocEntry" : "Code";

        public object GetDataInterface(GeneralServiceDataInterfaces dataInterface)
        {
            switch (dataInterface)
            {
                case GeneralServiceDataInterfaces.gsGeneralData: return new GeneralDataClass();
                case GeneralServiceDataInterfaces.gsGeneralDataParams: return new GeneralDataParamsClass();
                default: return new InvokeParamsClass();
            }
        }

        public GeneralDataParams Add(GeneralData data)
        {
            var values = ((GeneralDataClass)data).Values;
            Run(() =>
            {
                var next = Convert.ToInt32(_company.Scalar("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM " + Sql.Quote(_table)));
                values["DocEntry"] = next;
                if (_isDocument && !values.ContainsKey("DocNum")) values["DocNum"] = next;
                if (!_isDocument && !values.ContainsKey("Code")) throw new StandInException(-5002, "The code of the new " + _code + " is missing");
                values["Object"] = _code;
                values["CreateDate"] = DateTime.Today;
                Insert(_table, values);
                SaveChildren((GeneralDataClass)data);
            });
            _company.NewObjectKey = Convert.ToString(values[Key], CultureInfo.InvariantCulture);
            var result = new GeneralDataParamsClass();
            result.SetProperty(Key, _company.NewObjectKey);
            return result;
        }

        public GeneralData GetByParams(GeneralDataParams dataParams)
        {
            var key = dataParams.GetProperty(Key);
            var rows = _company.Rows("SELECT * FROM " + Sql.Quote(_table) + " WHERE " + Key + " = @p0", key);
            if (rows.Count == 0) throw new StandInException(-2028, "No matching records found in " + _table);
            var data = new GeneralDataClass { Values = rows[0] };
            foreach (var child in _children)
            {
                data.Children[child.TrimStart('@')] = new GeneralDataCollectionClass
                {
                    Items = _company.Rows("SELECT * FROM " + Sql.Quote(child) + " WHERE " + Key + " = @p0 ORDER BY LineId", key)
                        .Select(r => new GeneralDataClass { Values = r }).ToList()
                };
            }
            return data;
        }

        public void Update(GeneralData data)
        {
            var values = ((GeneralDataClass)data).Values;
            Run(() =>
            {
                values["UpdateDate"] = DateTime.Today;
                var columns = _company.Columns(_table);
                var set = values.Keys.Where(columns.ContainsKey).Where(c => !string.Equals(c, Key, StringComparison.OrdinalIgnoreCase)).ToList();
                _company.Execute("UPDATE " + Sql.Quote(_table) + " SET " + string.Join(", ", set.Select((c, i) => Sql.Quote(c) + " = @p" + i))
                    + " WHERE " + Key + " = @p" + set.Count, set.Select(c => values[c]).Concat(new[] { values[Key] }).ToArray());
                SaveChildren((GeneralDataClass)data);
            });
        }

        public void Delete(GeneralDataParams dataParams) => Run(() =>
        {
            var key = dataParams.GetProperty(Key);
            foreach (var child in _children) _company.Execute("DELETE FROM " + Sql.Quote(child) + " WHERE " + Key + " = @p0", key);
            if (_company.Execute("DELETE FROM " + Sql.Quote(_table) + " WHERE " + Key + " = @p0", key) == 0)
                throw new StandInException(-2028, "No matching records found in " + _table);
        });

        public void Cancel(GeneralDataParams dataParams) => SetColumn(dataParams, "Canceled", "Y");

        public void Close(GeneralDataParams dataParams) => SetColumn(dataParams, "Status", "C");

        public GeneralCollectionParams GetList()
        {
            var list = new GeneralCollectionParamsClass();
            foreach (var row in _company.Rows("SELECT " + Key + " FROM " + Sql.Quote(_table) + " ORDER BY " + Key))
                list.Add().SetProperty(Key, Convert.ToString(row[Key], CultureInfo.InvariantCulture));
            return list;
        }

        public InvokeParams InvokeMethod(InvokeParams invokeParams, GeneralData data)
            => throw new StandInException(-5002, "The object " + _code + " has no method " + invokeParams.Value);

        private void SetColumn(GeneralDataParams dataParams, string column, string value) => Run(() =>
        {
            if (_company.Execute("UPDATE " + Sql.Quote(_table) + " SET " + column + " = @p0 WHERE " + Key + " = @p1", value, dataParams.GetProperty(Key)) == 0)
                throw new StandInException(-2028, "No matching records found in " + _table);
        });

        private void SaveChildren(GeneralDataClass data)
        {
            foreach (var child in _children)
            {
                if (!data.Children.TryGetValue(child.TrimStart('@'), out var lines)) continue;
                _company.Execute("DELETE FROM " + Sql.Quote(child) + " WHERE " + Key + " = @p0", data.Values[Key]);
                var lineId = 1;
                foreach (var line in lines.Items)
                {
                    line.Values[Key] = data.Values[Key];
                    line.Values["LineId"] = lineId++;
                    line.Values["Object"] = _code;
                    Insert(child, line.Values);
                }
            }
        }

        private void Insert(string table, Dictionary<string, object> values)
        {
            var columns = _company.Columns(table);
            var unknown = values.Keys.FirstOrDefault(k => !columns.ContainsKey(k) && k != "Object" && k != "CreateDate" && k != "UpdateDate");
            if (unknown != null) throw new StandInException(-5002, "Invalid field " + unknown + " in " + table);
            var names = values.Keys.Where(columns.ContainsKey).ToList();
            _company.Execute("INSERT INTO " + Sql.Quote(table) + " (" + string.Join(", ", names.Select(Sql.Quote)) + ") VALUES ("
                + string.Join(", ", names.Select((c, i) => "@p" + i)) + ")", names.Select(c => values[c]).ToArray());
        }

        /// <summary>A failing call sets the last error and throws a COMException, as the service does.</summary>
        private void Run(Action action)
        {
            var code = _company.Try(action);
            if (code != 0) throw new COMException(_company.GetLastErrorDescription(), code);
        }
    }

    public class GeneralDataClass : GeneralData
    {
        internal Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        internal readonly Dictionary<string, GeneralDataCollectionClass> Children = new Dictionary<string, GeneralDataCollectionClass>(StringComparer.OrdinalIgnoreCase);

        public GeneralDataCollection Child(string name)
        {
            if (!Children.TryGetValue(name, out var child)) Children[name] = child = new GeneralDataCollectionClass();
            return child;
        }

        public object GetProperty(string name) => Values.TryGetValue(name, out var value) && value != null ? value : string.Empty;

        public void SetProperty(string name, object value) => Values[name] = value;
    }

    public class GeneralDataCollectionClass : GeneralDataCollection
    {
        internal List<GeneralDataClass> Items = new List<GeneralDataClass>();

        public int Count => Items.Count;

        public GeneralData Add()
        {
            var line = new GeneralDataClass();
            Items.Add(line);
            return line;
        }

        public GeneralData Item(object index) => Items[Convert.ToInt32(index)];

        public void Remove(int index) => Items.RemoveAt(index);
    }

    public class GeneralDataParamsClass : GeneralDataParams
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object GetProperty(string name) => _values.TryGetValue(name, out var value) ? value : throw new COMException("Invalid property " + name, -1);

        public void SetProperty(string name, string value) => _values[name] = value;
    }

    public class GeneralCollectionParamsClass : GeneralCollectionParams
    {
        private readonly List<GeneralDataParams> _items = new List<GeneralDataParams>();

        public int Count => _items.Count;

        public GeneralDataParams Add()
        {
            var item = new GeneralDataParamsClass();
            _items.Add(item);
            return item;
        }

        public GeneralDataParams Item(object index) => _items[Convert.ToInt32(index)];
    }

    public class InvokeParamsClass : InvokeParams
    {
        public string Value { get; set; }
    }

    /// <summary>Report layouts belong to the client's report designer, which the stand-in does not hold: the calls that need a layout refuse.</summary>
    public class ReportLayoutsServiceClass : ReportLayoutsService
    {
        private readonly CompanyClass _company;

        public ReportLayoutsServiceClass(CompanyClass company) { _company = company; }

        public object GetDataInterface(ReportLayoutsServiceDataInterfaces dataInterface)
        {
            switch (dataInterface)
            {
                case ReportLayoutsServiceDataInterfaces.rlsdiDefaultReportParams: return new ReportParamsClass();
                case ReportLayoutsServiceDataInterfaces.rlsdiReportParams: return new ReportParamsClass();
                default: return new ReportParamsClass();
            }
        }

        private Exception Refused() => new COMException("Report layouts are not available in the company database", _company.SetError(-5002, "Report layouts are not available in the company database"));

        public ReportLayoutParams AddReportLayout(ReportLayout layout) => throw Refused();
        public void DeleteReportLayout(ReportLayoutParams layoutParams) => throw Refused();
        public object GetDataInterfaceFromXMLFile(string fileName) => throw Refused();
        public object GetDataInterfaceFromXMLString(string xml) => throw Refused();
        public ReportLayout GetDefaultReportLayout(ReportParams reportParams) => throw Refused();
        public ReportLayout GetReportLayout(ReportLayoutParams layoutParams) => throw Refused();
        public void SetDefaultReport(DefaultReportParams defaultParams) => throw Refused();
    }

    public class ReportParamsClass : ReportParams, DefaultReportParams, ReportLayoutParams
    {
        public string CardCode { get; set; }
        public string LayoutCode { get; set; }
        public string ReportCode { get; set; }
        public int UserID { get; set; }
    }

    /// <summary>The bridge: helper queries over the company database.</summary>
    public class SBObobClass : SBObob
    {
        private readonly CompanyClass _company;

        public SBObobClass(CompanyClass company) { _company = company; }

        private Recordset Query(string sql, params object[] args) => new RecordsetClass(_company).Query(sql, args);

        private static Exception Refused(string name) => new COMException(name + " is not available in the company database", -5002);

        public Recordset GetLocalCurrency() => Query("SELECT MainCurncy FROM OADM");
        public Recordset GetSystemCurrency() => Query("SELECT SysCurrncy FROM OADM");
        public Recordset GetItemList() => Query("SELECT ItemCode, ItemName FROM OITM ORDER BY ItemCode");
        public Recordset GetUserList() => Query("SELECT USER_CODE, U_NAME FROM OUSR ORDER BY USER_CODE");
        public Recordset GetWareHouseList() => Query("SELECT WhsCode, WhsName FROM OWHS ORDER BY WhsCode");
        public Recordset GetTableList() => Query("SELECT TableName, Descr FROM OUTB ORDER BY TableName");
        public Recordset GetTableFieldList(string tableName) => Query("SELECT AliasID, Descr FROM CUFD WHERE TableID = @p0 ORDER BY FieldID", tableName);
        public Recordset GetContactEmployees(string cardCode) => Query("SELECT Name FROM OCPR WHERE CardCode = @p0", cardCode);
        public Recordset GetBPList(BoCardTypes cardType) => Query("SELECT CardCode, CardName FROM OCRD WHERE CardType = @p0 ORDER BY CardCode", cardType);

        public Recordset GetFieldValidValues(string tableName, string fieldName) => Query("SELECT T1.FldValue, T1.Descr FROM CUFD T0 JOIN UFD1 T1 ON "
            + "T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID WHERE T0.TableID = @p0 AND T0.AliasID = @p1 ORDER BY T1.IndexID", tableName, fieldName.Replace("U_", string.Empty));

        /// <summary>The rate of a foreign currency on a day; the local currency has rate 1, a missing rate is an error.</summary>
        public Recordset GetCurrencyRate(string currency, DateTime date)
        {
            if (currency == Convert.ToString(_company.Scalar("SELECT MainCurncy FROM OADM"))) return Query("SELECT 1.0 AS Rate");
            var rs = (RecordsetClass)Query("SELECT Rate FROM ORTT WHERE Currency = @p0 AND RateDate = @p1", currency, date.Date);
            if (rs.EoF) throw new COMException("No exchange rate for " + currency + " on " + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), _company.SetError(-1, "No exchange rate"));
            return rs;
        }

        public void SetCurrencyRate(string currency, DateTime date, double rate, bool ignoreErrors)
            => _company.Execute("INSERT OR REPLACE INTO ORTT (RateDate, Currency, Rate) VALUES (@p0, @p1, @p2)", date.Date, currency, rate);

        /// <summary>A super user has full permission; another user the one stored for the permission, else none.</summary>
        public Recordset GetSystemPermission(string userCode, string permissionId) => Query("SELECT CASE WHEN T0.SUPERUSER = 'Y' THEN 'F' "
            + "ELSE IFNULL((SELECT Permission FROM USR3 WHERE INTERNAL_K = T0.INTERNAL_K AND PermId = @p1), 'N') END AS Permission "
            + "FROM OUSR T0 WHERE T0.USER_CODE = @p0", userCode, permissionId);

        public void SetSystemPermission(string userCode, string permissionId, int permission)
            => _company.Execute("INSERT OR REPLACE INTO USR3 (INTERNAL_K, PermId, Permission) SELECT INTERNAL_K, @p1, @p2 FROM OUSR WHERE USER_CODE = @p0",
                userCode, permissionId, permission == (int)BoPermission.boPer_Full ? "F" : permission == (int)BoPermission.boPer_ReadOnly ? "R" : "N");

        public Recordset GetObjectPermission(BoObjectTypes objectType) => GetSystemPermission(_company.UserName, ((int)objectType).ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Both format helpers use the current culture's short date pattern in this stub, unlike
        /// the DI API, which follows the company's date format settings.
        /// </summary>
        public Recordset Format_DateToString(DateTime date) => Query("SELECT @p0 AS Date", date.ToString("d", CultureInfo.CurrentCulture));
        public Recordset Format_StringToDate(string date) => Query("SELECT @p0 AS Date", DateTime.Parse(date, CultureInfo.CurrentCulture));

        /// <summary>
        /// The precision argument is ignored: every amount gets the company's SumDec decimals, or 2
        /// when the query gives null. The DI API instead picks the decimals by precision type, for
        /// prices, rates, quantities and so on.
        /// </summary>
        public Recordset Format_MoneyToString(double money, BoMoneyPrecisionTypes precision)
            => Query("SELECT @p0 AS Money", money.ToString("N" + Convert.ToInt32(_company.Scalar("SELECT SumDec FROM OADM") ?? 2), CultureInfo.CurrentCulture));

        /// <summary>
        /// Only the payment term's ExtraDays are added to the date here, and 0 when the partner is
        /// not found; the DI API's due date also follows the term's month settings such as
        /// ExtraMonth.
        /// </summary>
        public Recordset GetDueDate(string cardCode, DateTime date) => Query("SELECT date(@p0, '+' || IFNULL((SELECT T1.ExtraDays FROM OCRD T0 JOIN OCTG T1 "
            + "ON T0.GroupNum = T1.GroupNum WHERE T0.CardCode = @p1), 0) || ' days') AS DueDate", date.Date, cardCode);

        public Recordset GetItemPrice(string cardCode, string itemCode, double quantity, DateTime date)
        {
            var price = new CompanyServiceClass(_company).UnitPrice(cardCode, itemCode, quantity, date);
            return Query("SELECT @p0 AS Price, @p1 AS Currency", price.Price * (100 - price.Discount) / 100, price.Currency);
        }

        /// <summary>
        /// These helpers always throw a COMException with -5002 in this stub, unlike the DI API,
        /// which answers them.
        /// </summary>
        public string ConvertEnumValueToValidValue(string enumName, int enumValue) => throw Refused("ConvertEnumValueToValidValue");
        public int ConvertValidValueToEnumValue(string enumName, string validValue) => throw Refused("ConvertValidValueToEnumValue");
        public Recordset GetAccountSegmentsByCode(string accountCode, bool isFormatCode) => throw Refused("GetAccountSegmentsByCode");
        public void GetEwaParameters(string name, out string value, out string description) => throw Refused("GetEwaParameters");
        public void PutEwaParameters(string name, string value, string description) => throw Refused("PutEwaParameters");
        public Recordset GetIndexRate(string index, DateTime date) => throw Refused("GetIndexRate");
        public Recordset GetObjectKeyBySingleValue(BoObjectTypes objectType, string field, string value, BoQueryConditions condition) => throw Refused("GetObjectKeyBySingleValue");
        public string GetValidValueDescription(BoObjectTypes objectType, string table, string field, int value) => throw Refused("GetValidValueDescription");
    }
}
