/*
 * Loads one header row of a business document from a caller-named database table and copies its
 * columns into a Document model, then appends that table's user-defined fields as Udf entries. The
 * single public method first checks the characters of the table name and asks DataLayerHelper for
 * a data layer instance. It then runs one SELECT keyed by DocEntry and maps over two hundred
 * columns by name onto typed properties. Finally it asks UdfHelper for the table's field aliases
 * and reads the matching "U_" columns from the same open record. A null result means either a
 * rejected table name or no matching row, and nothing is kept between calls.
 */
using System;
using System.Linq;
using SBO.Businesslogic.DocumentsHandler.Model;
using SBO.DataAccess;

namespace SBO.Businesslogic.DocumentsHandler.Control
{
    /// <summary>
    /// Stateless helper with no fields, so concurrent calls share nothing here beyond whatever
    /// DataLayerHelper and UdfHelper keep themselves.
    /// </summary>
    public static class DocumentHeaderDataExtractor
    {
        /// <summary>
        /// Returns a populated Document for the row whose DocEntry equals docEntry in the given
        /// table, or null. The table text is spliced directly into the SQL string, so it must be a
        /// bare table name. For example, table "DOCS" with docEntry 15 yields the query "SELECT *
        /// FROM DOCS WHERE DocEntry = 15". Both failure cases return the same null, so a caller
        /// cannot tell a bad name from a missing row.
        /// </summary>
        public static Document GetDocumentHeaderData(string table, int docEntry)
        {
            // The name is concatenated into SQL, so only letters, digits, '_' and '@' are
            // accepted, and anything else returns null instead of reaching the database. For
            // example, "@X_1" passes, while "A B" (space), "x;y" or "dbo.T" (dot) fail. Null and
            // empty are caught first by the short-circuit, so All never runs on null.
            // char.IsLetterOrDigit also accepts non-ASCII letters. docEntry needs no such check:
            // as an int its text is only an optional minus sign and digits.
            if (string.IsNullOrEmpty(table) || !table.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '@')) return null;

            // A fresh instance is requested on each call and used only for the one record query
            // below. This method does not dispose it.
            DataLayerInstance dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();

            // The using block disposes the record on every exit path: the early null return, the
            // final return, or an exception thrown by any getter. SELECT * matters here because
            // the UDF step further down reads "U_" columns from this same record. If the column
            // list is narrowed, those columns must still be selected. Everything that reads
            // dataLayerRecord, including the lazily evaluated UDF query, has to stay inside this
            // block.
            using (IDataLayerRecord dataLayerRecord = dataLayerInstance.GetRecord("SELECT * FROM " + table + " WHERE DocEntry = " + docEntry, QueryParsingOptions._configDefault))
            {
                // A query that matches no row gives a null result rather than an empty Document,
                // so callers must null-check before using the result.
                if (!dataLayerRecord.HasRow) return null;

                Document document = new Document
                {
                    Address = dataLayerRecord.GetValueAsString("Address"),
                    Address2 = dataLayerRecord.GetValueAsString("Address2"),
                    AgentCode = dataLayerRecord.GetValueAsString("AgentCode"),
                    ApplyTaxOnFirstInstallment = dataLayerRecord.GetValueAsString("VATFirst"),
                    AqcsTax = dataLayerRecord.GetValueAsDouble("AqcsTax"),
                    AqcsTaxFc = dataLayerRecord.GetValueAsDouble("AqcsTaxFC"),
                    AqcsTaxSc = dataLayerRecord.GetValueAsDouble("AqcsTaxSC"),
                    ArchiveNonremovableSalesQuotation = dataLayerRecord.GetValueAsString("IgnRelDoc"),
                    AutoCrtFlw = dataLayerRecord.GetValueAsString("AutoCrtFlw"),
                    BaseAmount = dataLayerRecord.GetValueAsDouble("BaseAmnt"),
                    BaseAmountFc = dataLayerRecord.GetValueAsDouble("BaseAmntFC"),
                    BaseAmountSc = dataLayerRecord.GetValueAsDouble("BaseAmntSC"),
                    BaseVtAt = dataLayerRecord.GetValueAsDouble("BaseVtAt"),
                    BaseVtAtFc = dataLayerRecord.GetValueAsDouble("BaseVtAtFC"),
                    BaseVtAtSc = dataLayerRecord.GetValueAsDouble("BaseVtAtSC"),
                    BillOfExchangeReserved = dataLayerRecord.GetValueAsString("BoeReserev"),
                    BillToOw = dataLayerRecord.GetValueAsString("BillToOW"),
                    BlkCredMmo = dataLayerRecord.GetValueAsString("BlkCredMmo"),
                    BlockDunning = dataLayerRecord.GetValueAsString("BlockDunn"),
                    Box1099 = dataLayerRecord.GetValueAsString("Box1099"),
                    BpChannelCode = dataLayerRecord.GetValueAsString("BPChCode"),
                    BpChannelContact = dataLayerRecord.GetValueAsInteger("BPChCntc"),
                    BpLIdAssignedToInvoice = dataLayerRecord.GetValueAsInteger("BPLId"),
                    BpLName = dataLayerRecord.GetValueAsString("BPLName"),
                    BpNameOw = dataLayerRecord.GetValueAsString("BPNameOW"),
                    BuildDesc = dataLayerRecord.GetValueAsString("BuildDesc"),
                    CancelDate = dataLayerRecord.GetValueAsDateTime("CancelDate"),
                    CardCode = dataLayerRecord.GetValueAsString("CardCode"),
                    CardName = dataLayerRecord.GetValueAsString("CardName"),
                    Canceled = dataLayerRecord.GetValueAsString("Canceled"),
                    CashDiscFc = dataLayerRecord.GetValueAsDouble("CashDiscFC"),
                    CashDiscNt = dataLayerRecord.GetValueAsDouble("CashDiscnt"),
                    CashDiscPr = dataLayerRecord.GetValueAsDouble("CashDiscPr"),
                    CashDiscSc = dataLayerRecord.GetValueAsDouble("CashDiscSC"),
                    CdcOffset = dataLayerRecord.GetValueAsInteger("CdcOffset"),
                    CeecFlag = dataLayerRecord.GetValueAsString("CEECFlag"),
                    CentralBankIndicator = dataLayerRecord.GetValueAsString("CntrlBnk"),
                    CertNum = dataLayerRecord.GetValueAsString("CertNum"),
                    CheckDigit = dataLayerRecord.GetValueAsString("CheckDigit"),
                    ClosingDate = dataLayerRecord.GetValueAsDateTime("ClsDate"),
                    ClosingRemarks = dataLayerRecord.GetValueAsString("Footer"),
                    Comments = dataLayerRecord.GetValueAsString("Comments"),
                    Confirmed = dataLayerRecord.GetValueAsString("Confirmed"),
                    ContactPersonCode = dataLayerRecord.GetValueAsInteger("CntctCode"),
                    ControlAccount = dataLayerRecord.GetValueAsString("CtlAccount"),
                    CopyNumber = dataLayerRecord.GetValueAsInteger("CopyNumber"),
                    CorrInv = dataLayerRecord.GetValueAsInteger("CorrInv"),
                    CreateTran = dataLayerRecord.GetValueAsString("CreateTran"),
                    CreationDate = dataLayerRecord.GetValueAsDateTime("CreateDate"),
                    CurSource = dataLayerRecord.GetValueAsString("CurSource"),
                    DataSource = dataLayerRecord.GetValueAsString("DataSource"),
                    DeferredTax = dataLayerRecord.GetValueAsString("DeferrTax"),
                    DepositNum = dataLayerRecord.GetValueAsInteger("DepositNum"),
                    DiscountPercent = dataLayerRecord.GetValueAsDouble("DiscPrcnt"),
                    DiscSumFc = dataLayerRecord.GetValueAsDouble("DiscSumFC"),
                    DiscSumSc = dataLayerRecord.GetValueAsDouble("DiscSumSy"),
                    DocCurrency = dataLayerRecord.GetValueAsString("DocCur"),
                    DocDate = dataLayerRecord.GetValueAsDateTime("DocDate"),
                    DocDueDate = dataLayerRecord.GetValueAsDateTime("DocDueDate"),
                    DocEntry = dataLayerRecord.GetValueAsInteger("DocEntry"),
                    DocNum = dataLayerRecord.GetValueAsInteger("DocNum"),
                    DocRate = dataLayerRecord.GetValueAsDouble("DocRate"),
                    DocTime = dataLayerRecord.GetValueAsInteger("DocTime"),
                    DocTotal = dataLayerRecord.GetValueAsDouble("DocTotal"),
                    DocTotalFc = dataLayerRecord.GetValueAsDouble("DocTotalFC"),
                    DocTotalSc = dataLayerRecord.GetValueAsDouble("DocTotalSy"),
                    DocType = dataLayerRecord.GetValueAsString("DocType"),
                    DocumentsOwner = dataLayerRecord.GetValueAsInteger("OwnerCode"),
                    DocumentStatus = dataLayerRecord.GetValueAsString("DocStatus"),
                    DocumentSubType = dataLayerRecord.GetValueAsString("DocSubType"),
                    DownPaymentAmount = dataLayerRecord.GetValueAsDouble("DpmAmnt"),
                    DownpaymentAmountFc = dataLayerRecord.GetValueAsDouble("DpmAmntFC"),
                    DownpaymentAmountSc = dataLayerRecord.GetValueAsDouble("DpmAmntSC"),
                    DownPaymentPercentage = dataLayerRecord.GetValueAsDouble("DpmPrcnt"),
                    DownPaymentType = dataLayerRecord.GetValueAsString("Posted"),
                    DpmAppl = dataLayerRecord.GetValueAsDouble("DpmAppl"),
                    DpmApplFc = dataLayerRecord.GetValueAsDouble("DpmApplFC"),
                    DpmApplSc = dataLayerRecord.GetValueAsDouble("DpmApplSC"),
                    DpmAppVat = dataLayerRecord.GetValueAsDouble("DpmAppVat"),
                    DpmAppVatF = dataLayerRecord.GetValueAsDouble("DpmAppVatF"),
                    DpmAppVatS = dataLayerRecord.GetValueAsDouble("DpmAppVatS"),
                    DpmDrawn = dataLayerRecord.GetValueAsString("DpmDrawn"),
                    DpmStatus = dataLayerRecord.GetValueAsString("DpmStatus"),
                    DpmVat = dataLayerRecord.GetValueAsDouble("DpmVat"),
                    DpmVatFc = dataLayerRecord.GetValueAsDouble("DpmVatFC"),
                    DpmVatSc = dataLayerRecord.GetValueAsDouble("DpmVatSC"),
                    DraftKey = dataLayerRecord.GetValueAsInteger("draftKey"),
                    DunnLevel = dataLayerRecord.GetValueAsInteger("DunnLevel"),
                    DutyStatus = dataLayerRecord.GetValueAsString("DutyStatus"),
                    Excised = dataLayerRecord.GetValueAsString("Excised"),
                    ExcRefDate = dataLayerRecord.GetValueAsDateTime("ExcRefDate"),
                    ExcRmvTime = dataLayerRecord.GetValueAsString("ExcRmvTime"),
                    ExemptionValidityDateFrom = dataLayerRecord.GetValueAsDateTime("FromDate"),
                    ExemptionValidityDateTo = dataLayerRecord.GetValueAsDateTime("ToDate"),
                    ExpAn = dataLayerRecord.GetValueAsDouble("ExpAnSum"),
                    ExpAnFc = dataLayerRecord.GetValueAsDouble("ExpAnFrgn"),
                    ExpAnSc = dataLayerRecord.GetValueAsDouble("ExpAnSys"),
                    ExpAppl = dataLayerRecord.GetValueAsDouble("ExpAppl"),
                    ExpApplFc = dataLayerRecord.GetValueAsDouble("ExpApplFC"),
                    ExpApplSc = dataLayerRecord.GetValueAsDouble("ExpApplSC"),
                    Exported = dataLayerRecord.GetValueAsString("Exported"),
                    ExptVat = dataLayerRecord.GetValueAsDouble("ExptVat"),
                    ExptVatFc = dataLayerRecord.GetValueAsDouble("ExptVAtFC"),
                    ExptVatSc = dataLayerRecord.GetValueAsDouble("ExptVAtSC"),
                    ExternalCorrectedDocNum = dataLayerRecord.GetValueAsString("CorrExt"),
                    ExtraDays = dataLayerRecord.GetValueAsInteger("ExtraDays"),
                    ExtraMonth = dataLayerRecord.GetValueAsInteger("ExtraMonth"),
                    FatherCard = dataLayerRecord.GetValueAsString("FatherCard"),
                    FatherType = dataLayerRecord.GetValueAsString("FatherType"),
                    FederalTaxId = dataLayerRecord.GetValueAsString("LicTradNum"),
                    Filler = dataLayerRecord.GetValueAsString("Filler"),
                    FinancialPeriod = dataLayerRecord.GetValueAsInteger("FinncPriod"),
                    Flags = dataLayerRecord.GetValueAsInteger("Flags"),
                    FlwRefDate = dataLayerRecord.GetValueAsDateTime("FlwRefDate"),
                    FlwRefNum = dataLayerRecord.GetValueAsString("FlwRefNum"),
                    FolioNumber = dataLayerRecord.GetValueAsInteger("FolioNum"),
                    FolioPrefixString = dataLayerRecord.GetValueAsString("FolioPref"),
                    Form1099 = dataLayerRecord.GetValueAsInteger("Form1099"),
                    GrossBase = dataLayerRecord.GetValueAsInteger("GrossBase"),
                    GrossProfit = dataLayerRecord.GetValueAsDouble("GrosProfit"),
                    GrossProfitFc = dataLayerRecord.GetValueAsDouble("GrosProfFC"),
                    GrossProfSy = dataLayerRecord.GetValueAsDouble("GrosProfSy"),
                    GtsChecker = dataLayerRecord.GetValueAsInteger("Checker"),
                    GtsPayee = dataLayerRecord.GetValueAsInteger("Payee"),
                    HandWritten = dataLayerRecord.GetValueAsString("Handwrtten"),
                    ImportEnt = dataLayerRecord.GetValueAsInteger("ImportEnt"),
                    ImportFileNum = dataLayerRecord.GetValueAsInteger("LndCstNum"),
                    Indicator = dataLayerRecord.GetValueAsString("Indicator"),
                    Instance = dataLayerRecord.GetValueAsInteger("Instance"),
                    InsuranceOperation347 = dataLayerRecord.GetValueAsString("InsurOp347"),
                    InvntDirec = dataLayerRecord.GetValueAsString("InvntDirec"),
                    JournalMemo = dataLayerRecord.GetValueAsString("JrnlMemo"),
                    KvVatCode = dataLayerRecord.GetValueAsString("KVVATCode"),
                    LanguageCode = dataLayerRecord.GetValueAsInteger("LangCode"),
                    LastPmnTyp = dataLayerRecord.GetValueAsString("LastPmnTyp"),
                    LogInstanc = dataLayerRecord.GetValueAsInteger("LogInstanc"),
                    LpgFolioN = dataLayerRecord.GetValueAsInteger("LPgFolioN"),
                    LyPmtAt = dataLayerRecord.GetValueAsDouble("LYPmtAt"),
                    LyPmtAtFc = dataLayerRecord.GetValueAsDouble("LYPmtAtFC"),
                    LyPmtAtSc = dataLayerRecord.GetValueAsDouble("LYPmtAtSC"),
                    ManualNumber = dataLayerRecord.GetValueAsString("ManualNum"),
                    Max1099 = dataLayerRecord.GetValueAsDouble("Max1099"),
                    MaximumCashDiscount = dataLayerRecord.GetValueAsString("MaxDscn"),
                    MInvDate = dataLayerRecord.GetValueAsDateTime("MInvDate"),
                    MInvNum = dataLayerRecord.GetValueAsInteger("MInvNum"),
                    NbSbVatFc = dataLayerRecord.GetValueAsDouble("NbSbVATFC"),
                    NCorrInv = dataLayerRecord.GetValueAsInteger("NCorrInv"),
                    NetProcedure = dataLayerRecord.GetValueAsString("NetProc"),
                    NnSbVat = dataLayerRecord.GetValueAsDouble("NnSbVAt"),
                    NnSbVatSc = dataLayerRecord.GetValueAsDouble("NnSbVAtSc"),
                    NtsApprNo = dataLayerRecord.GetValueAsString("NTSApprNo"),
                    NtsApprov = dataLayerRecord.GetValueAsString("NTSApprov"),
                    NtseTaxNo = dataLayerRecord.GetValueAsString("NTSeTaxNo"),
                    NtsWebSite = dataLayerRecord.GetValueAsInteger("NTSWebsite"),
                    ObjectType = dataLayerRecord.GetValueAsString("ObjType"),
                    OpenForLaC = dataLayerRecord.GetValueAsString("OpenForLaC"),
                    OpeningRemarks = dataLayerRecord.GetValueAsString("Header"),
                    PaidSum = dataLayerRecord.GetValueAsDouble("PaidSum"),
                    PaidSumFc = dataLayerRecord.GetValueAsDouble("PaidSumFc"),
                    PaidSumSc = dataLayerRecord.GetValueAsDouble("PaidSumSc"),
                    PaidToDate = dataLayerRecord.GetValueAsDouble("PaidToDate"),
                    PaidToDateFc = dataLayerRecord.GetValueAsDouble("PaidFC"),
                    PaidToDateSc = dataLayerRecord.GetValueAsDouble("PaidSys"),
                    PartialSupply = dataLayerRecord.GetValueAsString("PartSupply"),
                    PayDuMonth = dataLayerRecord.GetValueAsString("PayDuMonth"),
                    PaymentBlockEntry = dataLayerRecord.GetValueAsInteger("PayBlckRef"),
                    PaymentBlock = dataLayerRecord.GetValueAsString("PayBlock"),
                    PaymentGroupCode = dataLayerRecord.GetValueAsInteger("GroupNum"),
                    PaymentMethod = dataLayerRecord.GetValueAsString("PeyMethod"),
                    PaymentReference = dataLayerRecord.GetValueAsString("PaymentRef"),
                    PayToBankAccountNo = dataLayerRecord.GetValueAsString("BnkAccount"),
                    PayToBankBranch = dataLayerRecord.GetValueAsString("BnkBranch"),
                    PayToBankCode = dataLayerRecord.GetValueAsString("BankCode"),
                    PayToBankCountry = dataLayerRecord.GetValueAsString("BnkCntry"),
                    PayToCode = dataLayerRecord.GetValueAsString("PayToCode"),
                    PeriodIndicator = dataLayerRecord.GetValueAsString("PIndicator"),
                    Pick = dataLayerRecord.GetValueAsString("Pick"),
                    PickRemark = dataLayerRecord.GetValueAsString("PickRmrk"),
                    PickStatus = dataLayerRecord.GetValueAsString("PickStatus"),
                    PoPrss = dataLayerRecord.GetValueAsString("PoPrss"),
                    Printed = dataLayerRecord.GetValueAsString("Printed"),
                    Project = dataLayerRecord.GetValueAsString("Project"),
                    ReceiptNum = dataLayerRecord.GetValueAsInteger("ReceiptNum"),
                    Reference1 = dataLayerRecord.GetValueAsString("Ref1"),
                    Reference2 = dataLayerRecord.GetValueAsString("Ref2"),
                    RequriedDate = dataLayerRecord.GetValueAsDateTime("ReqDate"),
                    Reserve = dataLayerRecord.GetValueAsString("Reserve"),
                    ReserveInvoice = dataLayerRecord.GetValueAsString("isIns"),
                    ResidenNum = dataLayerRecord.GetValueAsString("ResidenNum"),
                    RetInvoice = dataLayerRecord.GetValueAsString("RetInvoice"),
                    RevisionPo = dataLayerRecord.GetValueAsString("RevisionPo"),
                    Rounding = dataLayerRecord.GetValueAsString("Rounding"),
                    RoundingDiffAmount = dataLayerRecord.GetValueAsDouble("RoundDif"),
                    RoundingDiffAmountFc = dataLayerRecord.GetValueAsDouble("RoundDifFC"),
                    RoundingDiffAmountSc = dataLayerRecord.GetValueAsDouble("RoundDifSy"),
                    SalesPersonCode = dataLayerRecord.GetValueAsInteger("SlpCode"),
                    Segment = dataLayerRecord.GetValueAsInteger("Segment"),
                    SelfInv = dataLayerRecord.GetValueAsString("selfInv"),
                    SequenceCode = dataLayerRecord.GetValueAsInteger("SeqCode"),
                    SequenceModel = dataLayerRecord.GetValueAsString("Model"),
                    SequenceSerial = dataLayerRecord.GetValueAsInteger("Serial"),
                    Series = dataLayerRecord.GetValueAsInteger("Series"),
                    SeriesString = dataLayerRecord.GetValueAsString("SeriesStr"),
                    ServiceGrossProfitPercent = dataLayerRecord.GetValueAsDouble("SrvGpPrcnt"),
                    ShipToCode = dataLayerRecord.GetValueAsString("ShipToCode"),
                    ShipToOw = dataLayerRecord.GetValueAsString("ShipToOW"),
                    ShowScn = dataLayerRecord.GetValueAsString("ShowSCN"),
                    StampNum = dataLayerRecord.GetValueAsString("StampNum"),
                    StationId = dataLayerRecord.GetValueAsInteger("StationId"),
                    Submitted = dataLayerRecord.GetValueAsString("submitted"),
                    SubSeriesString = dataLayerRecord.GetValueAsString("SubStr"),
                    SumAbsId = dataLayerRecord.GetValueAsInteger("SumAbsId"),
                    SummeryType = dataLayerRecord.GetValueAsString("SummryType"),
                    SumRptDate = dataLayerRecord.GetValueAsDateTime("SumRptDate"),
                    SysRate = dataLayerRecord.GetValueAsDouble("SysRate"),
                    TaxDate = dataLayerRecord.GetValueAsDateTime("TaxDate"),
                    TaxExemptionLetterNum = dataLayerRecord.GetValueAsString("LetterNum"),
                    TrackingNumber = dataLayerRecord.GetValueAsString("TrackNo"),
                    TaxOnExAp = dataLayerRecord.GetValueAsDouble("TaxOnExAp"),
                    TaxOnExApF = dataLayerRecord.GetValueAsDouble("TaxOnExApF"),
                    TaxOnExApS = dataLayerRecord.GetValueAsDouble("TaxOnExApS"),
                    TaxOnExp = dataLayerRecord.GetValueAsDouble("TaxOnExp"),
                    TaxOnExpFc = dataLayerRecord.GetValueAsDouble("TaxOnExpFc"),
                    TaxOnExpSc = dataLayerRecord.GetValueAsDouble("TaxOnExpSc"),
                    TotalDiscount = dataLayerRecord.GetValueAsDouble("DiscSum"),
                    TotalEqualizationTax = dataLayerRecord.GetValueAsDouble("EquVatSum"),
                    TotalEqualizationTaxFc = dataLayerRecord.GetValueAsDouble("EquVatSumF"),
                    TotalEqualizationTaxSc = dataLayerRecord.GetValueAsDouble("EquVatSumS"),
                    TotalExpFc = dataLayerRecord.GetValueAsDouble("TotalExpFC"),
                    TotalExpns = dataLayerRecord.GetValueAsDouble("TotalExpns"),
                    TotalExpSc = dataLayerRecord.GetValueAsDouble("TotalExpSC"),
                    Transfered = dataLayerRecord.GetValueAsString("Transfered"),
                    TransNum = dataLayerRecord.GetValueAsInteger("TransId"),
                    TransportationsCode = dataLayerRecord.GetValueAsInteger("TrnspCode"),
                    TxInvRptDt = dataLayerRecord.GetValueAsDateTime("TxInvRptDt"),
                    TxInvRptNo = dataLayerRecord.GetValueAsString("TxInvRptNo"),
                    VatDate = dataLayerRecord.GetValueAsDateTime("VatDate"),
                    VatJeNum = dataLayerRecord.GetValueAsInteger("VatJENum"),
                    VatPaid = dataLayerRecord.GetValueAsDouble("VatPaid"),
                    VatPaidFc = dataLayerRecord.GetValueAsDouble("VatPaidFC"),
                    VatPaidSc = dataLayerRecord.GetValueAsDouble("VatPaidSys"),
                    VatPercent = dataLayerRecord.GetValueAsDouble("VatPercent"),
                    VatRegNum = dataLayerRecord.GetValueAsString("VATRegNum"),
                    VatSum = dataLayerRecord.GetValueAsDouble("VatSum"),
                    VatSumFc = dataLayerRecord.GetValueAsDouble("VatSumFC"),
                    VatSumSys = dataLayerRecord.GetValueAsDouble("VatSumSy"),
                    VersionNum = dataLayerRecord.GetValueAsString("VersionNum"),
                    Volume = dataLayerRecord.GetValueAsDouble("Volume"),
                    VolumeUnit = dataLayerRecord.GetValueAsInteger("VolUnit"),
                    WarehouseUpdateType = dataLayerRecord.GetValueAsString("InvntSttus"),
                    WddStatus = dataLayerRecord.GetValueAsString("WddStatus"),
                    Weight = dataLayerRecord.GetValueAsDouble("Weight"),
                    WeightUnit = dataLayerRecord.GetValueAsInteger("WeightUnit"),
                    WtAmount = dataLayerRecord.GetValueAsDouble("WTSum"),
                    WtAmountFc = dataLayerRecord.GetValueAsDouble("WTSumFC"),
                    WtAmountSc = dataLayerRecord.GetValueAsDouble("WTSumSC"),
                    WtApplied = dataLayerRecord.GetValueAsDouble("WtApplied"),
                    WtAppliedFc = dataLayerRecord.GetValueAsDouble("WtAppliedF"),
                    WtAppliedSc = dataLayerRecord.GetValueAsDouble("WtAppliedS"),
                    WtDetails = dataLayerRecord.GetValueAsString("WtDetails"),
                    WtExemptedAmount = dataLayerRecord.GetValueAsDouble("ExepAmnt"),
                    WtExemptedAmountFc = dataLayerRecord.GetValueAsDouble("ExepAmntFC"),
                    WtExemptedAmountSc = dataLayerRecord.GetValueAsDouble("ExepAmntSC"),
                    WtNonSubjectAmount = dataLayerRecord.GetValueAsDouble("NnSbAmnt"),
                    WtNonSubjectAmountFc = dataLayerRecord.GetValueAsDouble("NbSbAmntFC"),
                    WtNonSubjectAmountSc = dataLayerRecord.GetValueAsDouble("NnSbAmntSC")
                };

                // Builds the user-defined fields in two LINQ projections over the aliases
                // UdfHelper returns for the same validated table name. The first projection reads
                // each raw value with GetValueAsObject from column "U_" + Alias, because field
                // types vary. The second wraps the value in a Udf whose Id carries the same
                // prefix. For example, alias "Region" reads column "U_Region" and produces a Udf
                // with Id "U_Region". The LINQ chain is deferred, so each column read happens as
                // the foreach advances, while the record is still open. If UdfHelper returns no
                // aliases, the loop body never runs and the Document keeps whatever Udfs content
                // it was constructed with. Repeated aliases would be read and added once per
                // occurrence.
                foreach (var udf in UdfHelper.GetUdfsFromTable(table).Select(sboFunctionsUdf => new
                {
                    sboFunctionsUdf.Alias,
                    Value = dataLayerRecord.GetValueAsObject("U_" + sboFunctionsUdf.Alias)
                }).Select(x => new Udf
                {
                    Id = "U_" + x.Alias,
                    Value = new UdfValue(x.Value)
                }))
                {
                    // Relies on Document having created its Udfs collection itself, since the
                    // initializer above never assigns it. Entries are appended in the order
                    // UdfHelper yields the aliases.
                    document.Udfs.Add(udf);
                }

                // The return sits inside the using block, so the record is disposed right after
                // the Document is handed back. The header properties already hold strings, numbers
                // and dates copied out of the record.
                return document;
            }
        }
    }
}
